using System.Collections;

/// <summary>
/// Stands in for the missing request: fetches the team board messages after (type 0) or before (other types) a message index, and keeps them in the team profile (TeamMemberBoard).
/// </summary>
public class NetTaskTeamBoardList : NetTask
{
	public NetTaskTeamBoardList(ZnCallback.NetResultCallback cbRecv, TeamMessageIndex index, int requestType)
		: base(cbRecv, true)
	{
		_param["index"] = index.getHash();
		_param["requestType"] = requestType;
	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_TEAM_BBS_LOOK; } }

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
				ProfileSystem.m_profileUser.m_team.addBoardMessage(res.data["aMessage"] as ArrayList);
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
