/*
 * Locks or unlocks the room by sending the bLock flag. Receive returns true after the shared
 * result handling when the error code is zero and false otherwise, changing no state itself.
 */
using UnityEngine;

public class NetTaskMultiSetRoomLock : NetTask
{
    public NetTaskMultiSetRoomLock(ZnCallback.NetResultCallback cbRecv
                , bool bLock )
        : base(cbRecv, true)
    {
        _param["bLock"] = bLock;
    }

    public override void release()
    {
        base.release();
    }

    //通信プロトコルID
    public override int m_protocolId { get { return 7813; } }
	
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
