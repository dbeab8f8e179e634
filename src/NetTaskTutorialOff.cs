
// チュートリアル終了
public class NetTaskTutorialOff : NetTask
{
    /// <summary>
    /// The true passed to the base constructor is shared by every request task in this document; no
    /// parameters are added here.
    /// </summary>
    public NetTaskTutorialOff(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true) { }
    public override void release() { base.release(); }

    public override int m_protocolId { get { return 1007; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        // Only errorCode 0 counts as success: _receiveCommon processes the result and true is
        // returned; any other code returns false without applying anything.
        if (res.errorCode == 0)
        {
            _receiveCommon(res);

            return true;
        }

        return false;
    }
}
