/*
 * Sends a list of user ids to be added to the blacklist, showing the usual retry dialog when the
 * connection fails; any nonzero error code makes receive return false.
 */
using System.Collections;

/// <summary>
/// 協力対戦で一緒になったプレイヤー (ユーザーID の並び) をブラックリストに入れる
/// </summary>
public class NetTaskBlackListSend : NetTask
{
	public NetTaskBlackListSend(ZnCallback.NetResultCallback cbRecv, ArrayList aUserId)
		: base(cbRecv, true)
	{
		_param["aUserId"] = aUserId;
	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_MULTI_ADD_BRACK_LIST; } }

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
