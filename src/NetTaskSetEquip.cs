using static ZnCallback;

/// <summary>
/// Asks the server to put an equipment on a monster and keeps both ids, so that on error code zero
/// the local profile is updated from them, since the reply is not read for this.
/// </summary>
public class NetTaskSetEquip : NetTask
{
	private int _monsId;
	private int _equipId;

	public NetTaskSetEquip(NetResultCallback cbRecv, int monsId, int equipId)
		: base(cbRecv, true)
	{
		_param["monsId"] = monsId;
		_param["equipId"] = equipId;
		_monsId = monsId;
		_equipId = equipId;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 2902; }
	}
 
	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			ProfileSystem.m_profileUser.setMonsterEquip(_monsId,_equipId, false);
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
