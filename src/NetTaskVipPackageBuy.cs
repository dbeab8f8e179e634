
/// <summary>
/// ネット：VIP特典品購入
/// </summary>
public class NetTaskVipPackageBuy : NetTask
{
    public NetTaskVipPackageBuy(ZnCallback.NetResultCallback cbRecv, int vipRank) : base(cbRecv, true)
    {
        // The VIP rank is the only parameter, sent under the key vipRank.
        _param["vipRank"] = vipRank;
    }

    public override int m_protocolId { get { return 100002; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        // A zero error code is the sole success case: base handling runs and true is returned;
        // otherwise false is returned and the result is not applied here.
        if (res.errorCode == 0)
        {
            _receiveCommon(res);

            return true;
        }

        return false;
    }
}
