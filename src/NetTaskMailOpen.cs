/// <summary>
/// Opens a single mail by sending its id under mailIdx with the shared retry handler. Receive
/// reports success only for a zero error code, running the shared result handling; any other code
/// returns false and leaves state alone.
/// </summary>
public class NetTaskMailOpen : NetTask
{
    protected MailboxManager _mailman;
    public NetTaskMailOpen(ZnCallback.NetResultCallback cbRecv, int mailid, MailboxManager mailman)
        : base(cbRecv, true)
    {
        _mailman = mailman;
        _param["mailIdx"] = mailid;
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 4002; } }
	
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
