/*
 * Sends a multi-shop buy request with the selected entry's id and count. On error code zero it
 * writes the reply's item count and multi point total into the user profile, then runs the common
 * receive step.
 */
using static ZnCallback;

public class NetTaskMultiShopDealingBuy : NetTask
{
	public NetTaskMultiShopDealingBuy(NetResultCallback cbRecv, MultiShopData selectData)
		: base(cbRecv, true)
	{
		_param["id"] = selectData.m_id;
		_param["num"] = selectData.m_num;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 7824; }
	}

	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			if (res.data["dealingItem"] != null)
			{
				var node = res.data["dealingItem"] as System.Collections.Hashtable;
				// Only a category 1 dealing item sets an item count; the `as` cast gives null for
				// a non-table node, which skips the update.
				if (node != null && (int)node["category"] == 1)
				{
					ProfileSystem.m_profileUser.setItemNum(AScomp.toInt(node["itemCategory"]), AScomp.toInt(node["itemId"]), AScomp.toInt(node["num"]));
				}
			}
			if (res.data["point"] != null)
			{
				ProfileSystem.m_profileUser.m_multiPoint = AScomp.toInt(res.data["point"]);
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
