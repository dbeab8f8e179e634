using System.Collections;

/// <summary>
/// ネットタスク：EQUEST受注
/// Stands in for the missing request that enters a quest (bFinish false) or reports its delivery
/// finished (bFinish true); the quest tables of the reply update EquestManager.
/// </summary>
public class NetTaskEQuestOrderEntry : NetTask
{
	public NetTaskEQuestOrderEntry(ZnCallback.NetResultCallback cbRecv, int questId, bool bFinish) : base(cbRecv, true)
	{
		_param["questId"] = questId;
		_param["bFinish"] = bFinish;
	}

	public override void release() { base.release(); }

	public override int m_protocolId { get { return 2800; } }

	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			_receiveCommon(res);
			if (res.data["aQuestInfo"] != null)
			{
				foreach (Hashtable quest in res.data["aQuestInfo"] as ArrayList)
				{
					EquestManager.getInstance().updateAcceptEquest(quest);
				}
			}
			return true;
		}
		return false;
	}
}
