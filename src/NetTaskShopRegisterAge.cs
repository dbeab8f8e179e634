/*
 * Registers the user's birth year and month and, on error code zero, stores the reply's age value
 * in the user profile before the common receive step.
 */
using static ZnCallback;

public class NetTaskShopRegisterAge : NetTask
{
	public NetTaskShopRegisterAge(NetResultCallback cbRecv, string birth)
		: base(cbRecv, true)
	{
		_param["birthYearMonth"] = birth;
    }

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 2916; }
	}

	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			ProfileSystem.m_profileUser.m_age = AScomp.toInt(res.data["age"]);
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
