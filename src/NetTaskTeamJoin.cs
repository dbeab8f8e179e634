using System.Collections;

/// <summary>
/// Stands in for the missing request: joins a team by its id, with the password of a team that asks for one and the invite mail it comes from (-1 for none) (TeamJoinConfirmWindow).
/// </summary>
public class NetTaskTeamJoin : NetTask
{
	public NetTaskTeamJoin(ZnCallback.NetResultCallback cbRecv, string teamId, int mailId, string password)
		: base(cbRecv, true)
	{
		_param["teamId"] = teamId;
		_param["mailId"] = mailId;
		_param["password"] = password;
	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_TEAM_JOIN; } }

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
