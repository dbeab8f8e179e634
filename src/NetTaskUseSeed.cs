/*
 * Sends protocol 1700 with a monster id and an item's category, id and count. On a zero error code
 * it refreshes the user's item data from the returned usedItem table and then runs the shared base
 * handling.
 */
using System.Collections;

// もぐもぐ栽培
public class NetTaskUseSeed : NetTask
{
	public NetTaskUseSeed(ZnCallback.NetResultCallback cbRecv, int monsId, int itemCategory, int itemId, int itemNum) : base(cbRecv, true)
	{
		_param["monsId"] = monsId;
		_param["itemCategory"] = itemCategory;
		_param["itemId"] = itemId;
		_param["itemNum"] = itemNum;
	}
	
	public override void release()
	{
		base.release();
	}
	
	public override int m_protocolId { get { return 1700; } }
	
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}
	
	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			// The as cast yields null when usedItem is missing or is not a Hashtable.
			Hashtable usedItemData = res.data["usedItem"] as Hashtable;
			ProfileSystem.m_profileUser.verifyItemByNetItemInfo(usedItemData);

			_receiveCommon(res);
			
			return true;
		}
		
		return false;
	}
}
