
/// <summary>
/// ネット: VIP設定一覧要求
/// </summary>
public class NetTaskVipRankList : NetTask
{
    public NetTaskVipRankList(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true) { }

    public override int m_protocolId { get { return 100000; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        // The constructor adds no parameters, so this request carries only what _param already
        // holds.
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        // Success means errorCode 0; then _receiveCommon processes the result and true is
        // returned, otherwise false.
        if (res.errorCode == 0)
        {
            _receiveCommon(res);

            return true;
        }

        return false;
    }
}
