using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stands in for the missing request: fetches the character icons the player holds; the reply's aCharacterIcon is handed on as a list of PlayerProfileCharacterIconData, as PlayerProfileControl reads it.
/// </summary>
public class NetTaskCharacterIconList : NetTask
{
	public NetTaskCharacterIconList(ZnCallback.NetResultCallback cbRecv)
		: base(cbRecv, true)
	{

	}

	//通信プロトコルID
	public override int m_protocolId { get { return ConstDefine.P_CHARACTER_ICON_LIST; } }

	//リトライ付きJson要求
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	//受信
	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			ArrayList aIcon = res.data["aCharacterIcon"] as ArrayList;
			if (aIcon != null)
			{
				List<PlayerProfileCharacterIconData> list = new List<PlayerProfileCharacterIconData>();
				foreach (Hashtable obj in aIcon)
				{
					PlayerProfileCharacterIconData data = new PlayerProfileCharacterIconData();
					data.setCharacterIcon(obj);
					list.Add(data);
				}
				res.data["aCharacterIcon"] = list;
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
