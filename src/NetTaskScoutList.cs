/*
 * Sends its parameter table unchanged. A zero error code passes the reply to the shared handling
 * and returns true; a nonzero code returns false.
 */
using System;
using UnityEngine;
using static ZnCallback;

/// <summary>
/// Fetches the scout list with no parameters.
/// </summary>
public class NetTaskScoutList : NetTask
{
    /// <summary>
    /// Static, so one value is shared by every instance of this task; it starts as null.
    /// </summary>
    protected static UnityEngine.Object _resultCashData          = null;
	public NetTaskScoutList(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 3400; }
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
