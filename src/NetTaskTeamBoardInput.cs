/*
 * Posts a message to the team board; the constructor fills the parameters, request sends them with
 * retry, and receive handles the reply.
 */
using System.Collections;

/// <summary>
/// チームの掲示板に書き込む (type はメッセージの種類: 0 は手入力、3 は協力対戦の募集)
/// </summary>
public class NetTaskTeamBoardInput : NetTask
{
	public NetTaskTeamBoardInput(ZnCallback.NetResultCallback cbRecv, string message, int type)
		: base(cbRecv, true)
	{
		_param["message"] = message;
		_param["type"] = type;
	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_TEAM_BBS_SEND; } }

	//リトライ付きJson要求
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	//受信
	public override bool receive(NetResult res)
	{
		// Only a reply with error code 0 reaches the common handling; any other code makes receive
		// return false.
		if (res.errorCode == 0)
		{
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
