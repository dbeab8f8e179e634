/// <summary>
/// Sets or clears the lock on one monster by sending its id and the bLock flag. A zero error code
/// runs the shared result handling and returns true; any other code returns false and changes no
/// state.
/// </summary>
public class NetTaskMonsterLock : NetTask
{
    public NetTaskMonsterLock(ZnCallback.NetResultCallback cbRecv, int id, bool bLock)
            : base(cbRecv, true)
    {
        _param["id"] = id;
        _param["bLock"] = bLock;
    }

    public override void release()
    {
        base.release();
    }


    //通信プロトコルID
    public override int m_protocolId { get { return 5903; } }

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
