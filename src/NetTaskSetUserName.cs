/*
 * Sends the new user name; on error code zero only the common receive step runs, and any other
 * code returns false without touching the profile.
 */
using static ZnCallback;

public class NetTaskSetUserName : NetTask
{
	public NetTaskSetUserName(NetResultCallback cbRecv, string name)
		: base(cbRecv, true)
	{
		_param["name"] = name;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 1001; }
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
