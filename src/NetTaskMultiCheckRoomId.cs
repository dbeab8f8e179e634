/*
 * Checks a room code with the server by sending it as code. A zero error code makes receive run
 * the shared result handling and return true; anything else returns false.
 */
using UnityEngine;

public class NetTaskMultiCheckRoomId : NetTask
{
    public NetTaskMultiCheckRoomId(ZnCallback.NetResultCallback cbRecv, string code)
        : base(cbRecv, true)
    {
        _param["code"] = code;
    }

    public override void release()
    {
        base.release();
    }

    //通信プロトコルID
    public override int m_protocolId { get { return 7810; } }
	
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
