/*
 * Nothing is added to the parameter table before sending. A zero error code hands the reply to the
 * shared handling and returns true, while any other code returns false without that handling.
 */
using static ZnCallback;

/// <summary>
/// Sends no parameters; success runs only the shared handling.
/// </summary>
public class NetTaskResetPassword : NetTask
{
	public NetTaskResetPassword(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 1091; }
	}
 
	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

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
