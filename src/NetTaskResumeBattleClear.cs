/*
 * The request goes to the network manager with the retry callback attached. Only a reply whose
 * error code is zero reaches the shared handling; otherwise this task just returns false.
 */
using static ZnCallback;

/// <summary>
/// Sends no parameters to clear the resumable battle.
/// </summary>
public class NetTaskResumeBattleClear : NetTask
{
	public NetTaskResumeBattleClear(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 1018; }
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
