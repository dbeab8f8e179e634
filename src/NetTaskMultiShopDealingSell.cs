/*
 * Sends a multi-shop sell request naming the item by category, item category, id and count. A zero
 * error code makes it copy the returned item count and multi point total into the user profile
 * before the common receive step.
 */
using static ZnCallback;

public class NetTaskMultiShopDealingSell : NetTask
{
	public NetTaskMultiShopDealingSell(NetResultCallback cbRecv, MultiShopData selectData)
		: base(cbRecv, true)
	{
		// Unlike the buy request, the item is identified by its category fields rather than by a
		// shop entry id.
		_param["category"] = selectData.m_category;
		_param["itemCategory"] = selectData.m_categoryId;
		_param["itemId"] = selectData.m_itemId;
		_param["num"] = selectData.m_num;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 7825; }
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
