/*
 * Nothing from this reply is stored locally. A zero error code goes straight to the shared
 * handling and returns true, while any other code returns false.
 */
using static ZnCallback;

/// <summary>
/// Requests the shop age limit with no parameters.
/// </summary>
public class NetTaskShopAgeLimit : NetTask
{
	public NetTaskShopAgeLimit(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
    }

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 2917; }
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
