/// <summary>
/// チームをIDで探す (招待から開いたとき、ProcessMain)。答えの "aTeamInfo" が見つかったチームの一覧。
/// </summary>
public class NetTaskTeamSearch : NetTask
{
	public NetTaskTeamSearch(ZnCallback.NetResultCallback cbRecv, string teamId)
		: base(cbRecv, true)
	{
		// The id is the only parameter this task adds to the request.
		_param["teamId"] = teamId;
	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_TEAM_SEARCH; } }

	//リトライ付きJson要求
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	//受信
	public override bool receive(NetResult res)
	{
		// A non-zero error code skips _receiveCommon and returns false; receive itself stores
		// nothing from the reply.
		if (res.errorCode == 0)
		{
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
