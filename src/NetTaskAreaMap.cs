using System.Collections;

/// <summary>
/// ネットタスク：エリアマップ
/// Stands in for the missing request for the area the party is in: the reply holds the area, its
/// camps, roads, dungeons, moves and recovery points (AreaProfile.setProfile reads them), and the
/// user data with the camp where the party is.
/// </summary>
public class NetTaskAreaMap : NetTask
{
	public NetTaskAreaMap(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{
		_param["worldId"] = ProfileSystem.m_profileUser.m_worldId;
		_param["areaId"] = ProfileSystem.m_profileUser.m_areaId;
		_param["baseId"] = ProfileSystem.m_profileUser.m_baseId;
	}

	public override void release() { base.release(); }

	public override int m_protocolId { get { return 2600; } }

	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			// 馬車のいる所 (旅の終わりで着いた拠点) は、翼の移動と同じく返事のユーザー情報から
			if (res.data["userData"] != null) ProfileSystem.m_profileUser.setCarriageProfile(res.data["userData"] as Hashtable);
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
