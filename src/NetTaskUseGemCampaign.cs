
// ジェム消費キャンペーン情報要求
public class NetTaskUseGemCampaign : NetTask
{
	public NetTaskUseGemCampaign(ZnCallback.NetResultCallback cbRecv, int campaignId) : base(cbRecv, true)
	{
		// The campaign id is the only request parameter, sent under the key campaignId.
		_param["campaignId"] = campaignId;
	}
	
	public override int m_protocolId { get { return 100400; } }
	
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}
	
	public override bool receive(NetResult res)
	{
		// Success is errorCode 0 alone; the result is only passed to _receiveCommon, and any other
		// code returns false.
		if (res.errorCode == 0)
		{
			_receiveCommon(res);
			
			return true;
		}
		
		return false;
	}
}
