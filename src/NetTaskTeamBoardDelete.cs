using System.Collections;

/// <summary>
/// Stands in for the missing request: deletes one team board message, and marks it deleted in the team profile (TeamMemberBoard).
/// </summary>
public class NetTaskTeamBoardDelete : NetTask
{
	private TeamMessageIndex _index;

	public NetTaskTeamBoardDelete(ZnCallback.NetResultCallback cbRecv, TeamMessageIndex index)
		: base(cbRecv, true)
	{
		_index = index;
		_param["index"] = index.getHash();
	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_TEAM_BBS_DELETE; } }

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
			if (AScomp.toInt(res.data["result"]) == 0)
			{
				ProfileSystem.m_profileUser.m_team.deleteBoardMessage(_index);
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
