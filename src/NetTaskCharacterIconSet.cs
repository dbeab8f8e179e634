using System.Collections;

/// <summary>
/// Stands in for the missing request: sets the player's character icon; the reply's characterIconId is kept in the profile (PlayerProfileControl).
/// </summary>
public class NetTaskCharacterIconSet : NetTask
{
	public NetTaskCharacterIconSet(ZnCallback.NetResultCallback cbRecv, int characterIconId)
		: base(cbRecv, true)
	{
		_param["characterIconId"] = characterIconId;
	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_SET_CHARACTER_ICON; } }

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
			if (res.data["characterIconId"] != null)
			{
				ProfileSystem.m_profileUser.m_characterIconId = AScomp.toInt(res.data["characterIconId"]);
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
