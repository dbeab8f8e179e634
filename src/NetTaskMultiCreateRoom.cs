/*
 * Creates a room for an event, sending the event id and the accept value as given. On a zero error
 * code, the shared result handling runs and receive returns true; otherwise it returns false.
 */
using UnityEngine;

public class NetTaskMultiCreateRoom : NetTask
{
    public NetTaskMultiCreateRoom(ZnCallback.NetResultCallback cbRecv
                , int eventId
                , int accept )
        : base(cbRecv, true)
    {
        _param["eventId"] = eventId;
        _param["accept"] = accept;
    }

    public override void release()
    {
        base.release();
    }

    //通信プロトコルID
    public override int m_protocolId { get { return 7815; } }
	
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
