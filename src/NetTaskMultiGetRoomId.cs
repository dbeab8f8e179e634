/*
 * Searches for a room in an event: the order argument is sent under the key searchType alongside
 * the event id. A zero error code leads to the shared result handling and a true return.
 */
using UnityEngine;

public class NetTaskMultiGetRoomId : NetTask
{
    public NetTaskMultiGetRoomId(ZnCallback.NetResultCallback cbRecv
                , int eventId
                , int order )
        : base(cbRecv, true)
    {
        _param["eventId"] = eventId;
        _param["searchType"] = order;
    }

    public override void release()
    {
        base.release();
    }

    //通信プロトコルID
    public override int m_protocolId { get { return 7811; } }
	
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
