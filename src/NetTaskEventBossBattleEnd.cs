using System.Collections;

/// <summary>
/// ネットタスク：イベントボス戦闘終了
/// Stands in for the missing end request of this battle: the same result and reply as
/// NetTaskJourneyEnd, under its own protocol.
/// </summary>
public class NetTaskEventBossBattleEnd : NetTaskJourneyEnd
{
	public NetTaskEventBossBattleEnd(ZnCallback.NetResultCallback cbRecv, Hashtable sendObj) : base(cbRecv, sendObj)
	{
	}

	public override int m_protocolId { get { return 3501; } }
}
