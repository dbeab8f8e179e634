
/// <summary>
/// ネット: VIP称号報酬受け取り
/// </summary>
public class NetTaskVipRewardReceive : NetTask
{
    public NetTaskVipRewardReceive(ZnCallback.NetResultCallback cbRecv, int vipRank) : base(cbRecv, true)
    {
        // This is the same vipRank key as the package purchase task, but it is sent under protocol
        // 100001.
        _param["vipRank"] = vipRank;
    }

    public override int m_protocolId { get { return 100001; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        // Only errorCode 0 is handled, via _receiveCommon, and returns true; any other code
        // returns false.
        if (res.errorCode == 0)
        {
            _receiveCommon(res);

            return true;
        }

        return false;
    }
}
