/*
 * Sends a skill synthesis request built from the selection status: the base monster's and
 * instructor's uniq ids, the supporters' uniq ids, the success probability, the slot, the team and
 * event bonuses and the couple limit. The reply only passes through the common receive step.
 */
using System.Collections;
using System.Linq;
using static ZnCallback;

public class NetTaskSkillSynthesize : NetTask
{
	public NetTaskSkillSynthesize(NetResultCallback cbRecv, SkillSynthesizeSelectMonsterStatus _status, float percentage, SkillSynthesizeBuff buff, int coupleMax)
		: base(cbRecv, true)
	{
		_param["baseId"] = _status.m_baseMonster.m_uniqId;
		_param["addId"] = _status.m_instructor.m_uniqId;
        // Supporter ids keep the order of m_aSupporter, and an empty supporter list sends an empty
        // aSupporterId.
        ArrayList resultIdList = new ArrayList(_status.m_aSupporter.Select(p => p.m_uniqId).ToList());
		_param["aSupporterId"] = resultIdList;
		_param["successProb"] = percentage;
		_param["slot"] = SkillSynthesizeSkillSlotHelper.toDefineInt(_status.m_skillSlot.Value);
		_param["teamAddVal"] = buff.m_teamAddVal;
		// The buff's campaign value is sent under the key eventAddVal.
		_param["eventAddVal"] = buff.m_campaignAddVal;
		_param["coupleMax"] = coupleMax;
	}

	public override int m_protocolId
	{
		get { return 6500; }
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
