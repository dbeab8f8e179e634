/*
 * Sends the account type, mail address and both passwords. On error code zero it stores the mail
 * address from the reply, not the one sent, in the user profile before the common receive step.
 */
using static ZnCallback;

public class NetTaskSetAccount : NetTask
{
	public NetTaskSetAccount(NetResultCallback cbRecv, int type, string mailAddress, string password, string signInPassword)
		: base(cbRecv, true)
	{
		_param["type"] = type;
		_param["mailAddress"] = mailAddress;
		_param["password"] = password;
		_param["signInPassword"] = signInPassword;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 1090; }
	}

	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			ProfileSystem.m_profileUser.m_mailAddress = AScomp.toString(res.data["mailAddress"]);
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
