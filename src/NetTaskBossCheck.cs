using System.Collections;

/// <summary>
/// ネットタスク：ボス確認
/// Stands in for the missing request that asks whether the boss of a road ("bossId", toward
/// "toId") can still be fought; the reply's "status", and the area's roads when it cannot.
/// </summary>
public class NetTaskBossCheck : NetTask
{
	public NetTaskBossCheck(ZnCallback.NetResultCallback cbRecv, Hashtable param) : base(cbRecv, true)
	{
		_param["bossId"] = param["bossId"];
		_param["toId"] = param["toId"];
	}

	public override void release() { base.release(); }

	public override int m_protocolId { get { return 2601; } }

	public override void request(NetSender.EndCallback cbResult)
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
