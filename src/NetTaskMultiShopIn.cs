/*
 * Sends the multi-shop entry request with no parameters and, on error code zero, only runs the
 * common receive step; any other code makes receive return false.
 */
using static ZnCallback;

class NetTaskMultiShopIn : NetTask
{
	public NetTaskMultiShopIn(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 7821; }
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
