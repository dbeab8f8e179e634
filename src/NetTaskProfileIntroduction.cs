/*
 * Sends the user's introduction text; on error code zero the common receive step runs and receive
 * returns true, otherwise it returns false with no local change.
 */
using static ZnCallback;

public class NetTaskProfileIntroduction : NetTask
{
	public NetTaskProfileIntroduction(NetResultCallback cbRecv, string introduction)
		: base(cbRecv, true)
	{
		_param["introduction"] = introduction;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 3801; }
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
