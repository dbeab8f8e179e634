/// <summary>
/// Reports a mission as cleared by sending its id. A zero error code runs the shared result
/// handling and returns true; any other code returns false and leaves the profile untouched.
/// </summary>
public class NetTaskMissionClear : NetTask
{
    protected LotteryManager _lotoman;

    public NetTaskMissionClear(ZnCallback.NetResultCallback cbRecv, int id)
        : base(cbRecv, true)
    {
        _param["id"] = id;
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 1061; } }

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
}
