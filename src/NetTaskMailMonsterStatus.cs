/// <summary>
/// Requests the monster status attached to one mail, sending its id under mailIdx. On a zero error
/// code, receive runs the shared result handling and returns true; otherwise it returns false and
/// touches no state.
/// </summary>
public class NetTaskMailMonsterStatus : NetTask
{
    public NetTaskMailMonsterStatus(ZnCallback.NetResultCallback cbRecv, int mailid)
        : base(cbRecv, true)
    {
        _param["mailIdx"] = mailid;
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 4005; } }
	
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
