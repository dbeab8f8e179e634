/*
 * Saves the player's emote sets. Each MultiEmoteSetList is turned into request form by its
 * createNetData, in list order, and the collected ArrayList is sent as aSetList. Success only runs
 * the shared result handling.
 */
using System.Collections;
using System.Collections.Generic;

public class NetTaskMultiChangeEmote : NetTask
{
    public NetTaskMultiChangeEmote(ZnCallback.NetResultCallback cbRecv, List<MultiEmoteSetList> aEmoteSetList)
        : base(cbRecv, true)
    {
        ArrayList aSetList = new ArrayList();
        // An empty list sends an empty aSetList; the caller's list itself is never placed in the
        // request.
        aEmoteSetList.ForEach((MultiEmoteSetList setList) => { aSetList.Add(setList.createNetData()); });
        _param["aSetList"] = aSetList;
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 7820; } }

    //リトライ付きJson要求
    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }
    //受信
    public override bool receive(NetResult res)
    {
        if (res.errorCode == 0)
        {
            _receiveCommon(res);
            return true;
        }
        return false;
    }
};
