/*
 * Opens a gem purchase by sending the item id, currency code, yen price, paid and free coin counts
 * and an optional developer payload; the reply only passes through the common receive step.
 */
using static ZnCallback;

public class NetTaskPurchaseGemStart : NetTask
{
	public NetTaskPurchaseGemStart(NetResultCallback cbRecv, string itemId, string currencyCode, int yen, int coin, int coinFree, string developerPayload = null)
		: base(cbRecv, true)
	{
		_param["itemId"] = itemId;
		_param["currencyCode"] = currencyCode;
		_param["yen"] = yen;
		_param["coin"] = coin;
		_param["coinFree"] = coinFree;
		// When no payload is given the key is still set, with a null value.
		_param["developerPayload"] = developerPayload;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 2921; }
	}
 
	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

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
