/*
 * Sends the net manager's current native session id and, on error code zero, stores the reply's
 * newGame flag in the user profile before the common receive step.
 */
using UnityEngine;
using System;
using static ZnCallback;

public class NetTaskNativeSessionUpdate : NetTask
{
	public NetTaskNativeSessionUpdate(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
    }

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 1009; }
	}

	override public void request(NetSender.EndCallback cbResult)
	{

		{
			// The id is read when the request is sent, not when the task is built.
			_param["nativeSessionId"] = NetManager.getInstance().m_nativeSessionId;
			NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
		}
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			ProfileSystem.m_profileUser.m_bNewGame  = Convert.ToBoolean(res.data["newGame"]);
            _receiveCommon(res);
			return true;
		}
		return false;
	}
}
