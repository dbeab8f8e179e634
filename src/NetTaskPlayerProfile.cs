using static ZnCallback;


/// <summary>
/// The user id is sent and also kept so it can be put back into the reply.
/// </summary>
public class NetTaskPlayerProfile : NetTask
{
	private string _profileUserId;
	public NetTaskPlayerProfile(NetResultCallback cbRecv, string userId)
		: base(cbRecv, true)
	{
		_profileUserId = userId;
		_param["userId"] = userId;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 3800; }
	}

	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			// The requested user id is put into the reply so later handlers can tell whose profile
			// it is.
			res.data["profileUserId"] = _profileUserId;
			if (res.data["limitMultiLv"] != null)
			{
				ProfileSystem.m_profileUser.setMultiRankLimit(AScomp.toInt(res.data["limitMultiLv"]));
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
