using System.Collections;

/// <summary>
/// ネットタスク：イベント一覧の戦闘終了
/// Stands in for the missing end request of this battle: the same result and reply as
/// NetTaskJourneyEnd, under its own protocol.
/// </summary>
public class NetTaskEventListBossEnd : NetTaskJourneyEnd
{
	public NetTaskEventListBossEnd(ZnCallback.NetResultCallback cbRecv, Hashtable sendObj) : base(cbRecv, sendObj)
	{
	}

	public override int m_protocolId { get { return 7809; } }
}
