/*
 * Sends a rank-up request for one monster together with the items to consume, and on success only
 * runs the common receive step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static ZnCallback;

public class NetTaskRankup : NetTask
{
	public NetTaskRankup(NetResultCallback cbRecv, ProfileMonster target, List<RankupItemInfo> aUseItem)
		: base(cbRecv, true)
	{
		_param["monsId"] = target.m_uniqId;
		// Each RankupItemInfo becomes a table of category, id and num, and the list is wrapped in
		// an ArrayList; an empty list sends an empty aItem.
		List<Hashtable> result = aUseItem.Select(p =>
		{
			var item = new Hashtable();
			item["category"] = p.m_category;
			item["id"] = p.m_id;
			item["num"] = p.m_num;
			return item;
		}).ToList();
		_param["aItem"] = new ArrayList(result);
	}

	public override int m_protocolId
	{
		get { return 2310; }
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
