/*
 * Reports an event hash and value, then applies the reply to local state. System switches are
 * verified, listed monsters are refreshed or added, deleted ids are removed, accepted quests are
 * overwritten, the passenger list is replaced and positive item decrements are applied. Last, the
 * tutorial resource flag is set from system switch 5.
 */
using System.Collections;
using static ZnCallback;

public class NetTaskPairingEvent : NetTask
{
	public NetTaskPairingEvent(NetResultCallback cbRecv, uint eventId, int value)
		: base(cbRecv, true)
	{
		_param["hash"] = eventId;
		_param["value"] = value;
	}

	override public void release()
	{
		base.release();
	}
	public override int m_protocolId
	{
		get { return 3000; }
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
			// システムプロフィールを更新する。
			ProfileSystem.getInstance().varifySystemSwitch(res.data["aSystemSwitch"] as ArrayList);
			// 残りはパーティのモンスターと同じ要領で。
			if ((res.data["aVerifyMons"] as ArrayList).Count > 0)
			{
				foreach(Hashtable dataMons in res.data["aVerifyMons"] as ArrayList)
				{
					ProfileMonster target = null;
					// Matching compares the reply's id with each uniq id; the first match is
					// refreshed in place, and a monster with no match is added as new.
					foreach(ProfileMonster item in ProfileSystem.m_profileUser.m_aMonsterList)
					{
						if(AScomp.toInt(dataMons["id"]) == item.m_uniqId)
						{
							item.setProfile(dataMons);
							target = item;
							break;
						}
					}
					if(target == null)
						ProfileSystem.m_profileUser.addMonster(dataMons);
				}
			}
			if((res.data["aDelMons"] as ArrayList).Count > 0)
			{
				foreach(int dataMonId in res.data["aDelMons"] as ArrayList)
					ProfileSystem.m_profileUser.removeMonster(dataMonId);
			}
			if(res.data["aAddQuestInfo"] != null && (res.data["aAddQuestInfo"] as ArrayList).Count > 0)
			{
                foreach (Hashtable data in res.data["aAddQuestInfo"] as ArrayList){
                    EquestManager.getInstance().overwriteAcceptEquest(data);
                }
			}
			if(res.data["aPassenger"] != null)
				ProfileSystem.m_profileUser.m_aPassenger = res.data["aPassenger"] as ArrayList;
			if(res.data["aDecrementItem"] != null)
			{
				foreach (Hashtable item in res.data["aDecrementItem"] as ArrayList){
					if(AScomp.toInt(item["num"]) > 0)
					{
						// The count is negated in the table itself, so a num of 3 reaches
						// addItemProfile as -3; zero or negative counts are skipped.
						item["num"] = -AScomp.toInt(item["num"]);
						ProfileSystem.m_profileUser.addItemProfile(item);
					}
				}
			}
			ResourceManager.getInstance().m_bTutorialResourceLoad = ProfileSystem.getInstance().isSystemSwitch(5);
			return true;
		}
		return false;
	}
}
