/// <summary>
/// ネットタスク：イベント一覧の戦闘開始
/// Stands in for the missing start request of this battle; the reply sets up the quest as
/// NetTaskJourneyStart's does.
/// </summary>
public class NetTaskEventListBossStart : NetTask
{
	public NetTaskEventListBossStart(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{
	}

	public override void release() { base.release(); }

	public override int m_protocolId { get { return 7808; } }

	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			_receiveCommon(res);
			ProfileSystem.m_profileUser.setQuestProfile(res.data, true);
			return true;
		}
		return false;
	}
}
