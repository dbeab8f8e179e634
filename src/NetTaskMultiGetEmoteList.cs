/// <summary>
/// Requests the emote list with no parameters. Receive updates nothing itself: it runs only the
/// shared result handling and returns true on a zero error code, or returns false on any other.
/// </summary>
public class NetTaskMultiGetEmoteList : NetTask
{
    public NetTaskMultiGetEmoteList(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 7819; } }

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
