/// <summary>
/// Requests parade data for the host whose id is sent as hostInquiryId. Unlike most tasks here, it
/// takes the callback second. Success only runs the shared result handling.
/// </summary>
public class NetTaskMultiGetParadeData : NetTask
{
    public NetTaskMultiGetParadeData(string hostId, ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
    {
        _param["hostInquiryId"] = hostId;
    }

    public override int m_protocolId
    {
        get { return 7817; }
    }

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
