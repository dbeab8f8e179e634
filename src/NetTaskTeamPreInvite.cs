/*
 * Posts the other player's inquiry id under the pre-invitation protocol; the task keeps nothing
 * itself beyond the common reply data, so the caller's callback reads result and playerProfile.
 */
using System.Collections;

/// <summary>
/// チームへ誘う前の確認: 相手 (問い合わせ番号) を誘えるかの result と、相手の playerProfile を受ける
/// </summary>
public class NetTaskTeamPreInvite : NetTask
{
	public NetTaskTeamPreInvite(ZnCallback.NetResultCallback cbRecv, int inquiryId)
		: base(cbRecv, true)
	{
		_param["inquiryId"] = inquiryId;
	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_TEAM_PRE_INVITATION; } }

	//リトライ付きJson要求
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	//受信
	public override bool receive(NetResult res)
	{
		// Any non-zero error code skips _receiveCommon, so the server time and profile data in a
		// failed reply are not applied.
		if (res.errorCode == 0)
		{
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
