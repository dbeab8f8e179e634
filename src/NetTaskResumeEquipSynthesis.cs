/*
 * Sends the resume request for equipment synthesis with no parameters and clears the profile's
 * resume type as soon as the request goes out.
 */
using static ZnCallback;

public class NetTaskResumeEquipSynthesis : NetTask
{
	public NetTaskResumeEquipSynthesis(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 3302; }
	}
 
	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
		// The reset happens at send time, before any reply or error is known.
		ProfileSystem.getInstance().m_resumeType = 0;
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
