/*
 * Requests the title list with empty parameters and on error code zero just runs the common
 * receive step; any other code returns false.
 */
using static ZnCallback;

public class NetTaskPlayerProfileTitleList : NetTask
{
	public NetTaskPlayerProfileTitleList(NetResultCallback cbRecv, string userId)
		: base(cbRecv, true)
	{
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 3820; }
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
