/*
 * Completes a gem purchase by sending the receipt data, signature, bridge transaction id and sync
 * flag. On error code zero it verifies the gem total against the reply's money field and stores
 * the VIP rank, then runs the common receive step.
 */
using static ZnCallback;

public class NetTaskPurchaseGemEnd : NetTask
{
	public NetTaskPurchaseGemEnd(NetResultCallback cbRecv, InAppPaymentPurchaseInfo pInfo, bool bSync)
		: base(cbRecv, true)
	{
		_param["purchaseData"] = pInfo.receiptData;
		_param["dataSignature"] = pInfo.signature;
		_param["bSync"] = bSync;
		_param["bridgeTransId"] = pInfo.bridgeTransId;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 2922; }
	}

	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(res.data["money"]));
			ProfileSystem.m_profileUser.m_vipRank = AScomp.toInt(res.data["vipRank"]);
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
