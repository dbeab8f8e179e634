
// ジェム消費キャンペーン報酬受け取り
public class NetTaskUseGemCampaignReceive : NetTask
{
	public NetTaskUseGemCampaignReceive(ZnCallback.NetResultCallback cbRecv, int campaignId, int itemId) : base(cbRecv, true)
	{
		// Both ids travel in _param under the keys campaignId and itemId, which request() hands to
		// sendProtocol unchanged.
		_param["campaignId"] = campaignId;
		_param["itemId"] = itemId;
	}
	
	public override int m_protocolId { get { return 100401; } }
	
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}
	
	public override bool receive(NetResult res)
	{
		// On errorCode 0 the base handling runs and true is returned; any other code gives false
		// and leaves local state alone.
		if (res.errorCode == 0)
		{
			_receiveCommon(res);
			
			return true;
		}
		
		return false;
	}
}
