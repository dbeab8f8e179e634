/*
 * Sends a synthesis request for one base monster and its material monsters, together with the
 * event, team and great-success modifiers. Receive only runs the shared result handling on
 * success.
 */
using System.Collections;

public class NetTaskMonsterSynthesize : NetTask
{
    public NetTaskMonsterSynthesize(ZnCallback.NetResultCallback cbRecv
                , int baseId
                , ArrayList aAddId
                , double eventRatio
                , double teamRatio
                , double teamGreatSuccessAddProb
                , Hashtable debugInfo)
        : base(cbRecv, true)
    {
        _param["baseId"] = baseId;
        // aAddId must hold at least one id: the first is sent alone as addId. A shallow copy of
        // the whole list is sent as aAddId, so later edits to the caller's list do not alter the
        // request.
        _param["addId"] = aAddId[0];
        _param["aAddId"] = aAddId.Clone();

        _param["eventRatio"] = eventRatio;
        _param["teamRatio"] = teamRatio;
        _param["teamGreatSuccessProb"] = teamGreatSuccessAddProb;

    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 2300; } }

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
