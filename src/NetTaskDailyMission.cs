using System.Collections;

/// <summary>
/// Stands in for the missing request: fetches the daily missions, which DailyMissionContentView reads from the reply (ProfileDailyMission).
/// </summary>
public class NetTaskDailyMission : NetTask
{
	public NetTaskDailyMission(ZnCallback.NetResultCallback cbRecv)
		: base(cbRecv, true)
	{

	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_DAILY_MISSION_LIST; } }

	//リトライ付きJson要求
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	//受信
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
