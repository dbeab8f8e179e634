using System.Collections;

/// <summary>
/// Opens the skill synthesis screen, asking for the full monster list only if it has not yet
/// been received; the screen reads its buffs and couple numbers from the answer.
/// </summary>
public class NetTaskSkillSynthesizeIn : NetTask
{
	public NetTaskSkillSynthesizeIn(ZnCallback.NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
		if (ProfileSystem.getInstance().m_bAllMonsterRecieve == false)
		{
			_param["bAllMonster"] = true;
		}
	}

	//通信プロトコルID (合成 6500 の入場)
	public override int m_protocolId { get { return 6501; } }

	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			if (res.data["aMonsterList"] != null)
			{
				ProfileSystem.getInstance().m_bAllMonsterRecieve = true;
				ProfileSystem.m_profileUser.setMonsterProfileAll(res.data["aMonsterList"] as ArrayList);
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
