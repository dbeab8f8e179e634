/*
 * Requests the event list and, on error code zero, passes the current and pre-event lists from the
 * reply to the festival banner info for normalizing, then runs the common receive step.
 */
using System;
using UnityEngine;
using static ZnCallback;

public class NetTaskParadeEventList : NetTask
{
    protected static UnityEngine.Object _resultCashData          = null;
	public NetTaskParadeEventList(NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 2100; }
	}
 
	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			FestivalEventBannerInfo.getInstance().normalizeEventBanner(res.data["aEventList"] as System.Collections.ArrayList, res.data["aPreEventList"] as System.Collections.ArrayList);
            _receiveCommon(res);
			return true;
		}
		return false;
	}
}
