using System.Collections;

/// <summary>
/// Stands in for the missing request: invites a player, by inquiry id, to the player's team (TeamInviteConfirmWindow).
/// </summary>
public class NetTaskTeamInvite : NetTask
{
	public NetTaskTeamInvite(ZnCallback.NetResultCallback cbRecv, int inquiryId)
		: base(cbRecv, true)
	{
		_param["inquiryId"] = inquiryId;
	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_TEAM_INVITATION; } }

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
