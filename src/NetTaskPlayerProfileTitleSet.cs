using static ZnCallback;

/// <summary>
/// Sends the chosen title id and keeps it; on error code zero that same id is written back into the
/// reply data before the common receive step, so the result carries the requested title.
/// </summary>
public class NetTaskPlayerProfileTitleSet : NetTask
{
	private int _titleId;

	public NetTaskPlayerProfileTitleSet(NetResultCallback cbRecv, int titleId)
		: base(cbRecv, true)
	{
		_titleId = titleId;
		_param["titleId"] = titleId;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 3821; }
	}

	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			res.data["titleId"] = _titleId;
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
