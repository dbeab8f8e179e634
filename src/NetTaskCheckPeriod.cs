/// <summary>
/// ネットタスク：期間チェック
/// Stands in for the missing request that asks the server whether its time lies between start
/// and end (seconds since 1970, UTC); the reply's "result" goes back to the script.
/// </summary>
public class NetTaskCheckPeriod : NetTask
{
	public NetTaskCheckPeriod(ZnCallback.NetResultCallback cbRecv, uint start, uint end) : base(cbRecv, true)
	{
		_param["start"] = start;
		_param["end"] = end;
	}

	public override void release() { base.release(); }

	public override int m_protocolId { get { return 3200; } }

	public override void request(NetSender.EndCallback cbResult)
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
