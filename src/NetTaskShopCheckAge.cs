/*
 * The request carries no added parameters. On a zero error code the reply's age is converted with
 * AScomp.toInt and written to the user profile, then the shared handling runs and true is
 * returned.
 */
using static ZnCallback;

/// <summary>
/// Reads the player's registered age and overwrites the local value.
/// </summary>
public class NetTaskShopCheckAge : NetTask
{
	public NetTaskShopCheckAge(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
    }

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 2915; }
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
