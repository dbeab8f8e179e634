/*
 * Sends a room-close request with no parameters. A zero error code runs the shared result handling
 * and returns true; any other code returns false.
 */
using UnityEngine;

public class NetTaskMultiRoomClose : NetTask
{
    public NetTaskMultiRoomClose(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 7823; } }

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
