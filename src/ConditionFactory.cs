/*
 * Maps a condition id to the Condition subclass that implements it, so
 * ConditionManager._createCondition gets the right behavior for each id. Ids with no special
 * behavior get the base Condition.
 */
using UnityEngine;


public class ConditionFactory
{
	public ConditionFactory(){}
	
	public virtual Condition	create(ConditionManager cm, int conditionId)
	{
		Condition cond;
		// ステータス変化系の状態異常
		switch(conditionId) {
		case 1:		// 毒
		case 2:		// 猛毒
			cond = new ConditionPoison(cm, conditionId);
			break;
		case 5:		// 睡眠
			cond = new ConditionSleep(cm, conditionId);
			break;
		case 3:		// 麻痺
			cond = new ConditionParalyze(cm, conditionId);
			break;
		case 18:
		case 28:
			cond = new ConditionMagicDamageScale(cm, conditionId);
			break;
		case 25:
			cond = new ConditionMahocanta(cm, conditionId);
			break;
		case 19:
			cond = new ConditionRehoimi(cm, conditionId);
			break;
		case 31:
			cond = new ConditionDaibougyo(cm, conditionId);
			break;
		case 32:
			cond = new ConditionMamorinokiri(cm, conditionId);
			break;
		case 12:
		case 13:
		case 14:
		case 15:
		case 21:
		case 22:
		case 23:
		case 24:
			cond = new ConditionStage(cm, conditionId);
			break;
		case 27:
			cond = new ConditionFubaha(cm, conditionId);
			break;
		case 20:
			cond = new ConditionRezaoraru(cm, conditionId);
			break;
		// 特殊効果系の状態異常
		case 0:
		case 4:			// 混乱
		case 6:
		case 7:
		case 8:
		case 9:
		case 16:		// 凍結
		case 17:
		case 26:
		case 29:
		case 30:
		case 33:
		case 34:
			cond = new Condition(cm, conditionId);
			break;
		default:
			// An unlisted id becomes a ConditionMind if it is a mind condition. Any other id trips
			// the assertion but still falls back to a base Condition, so callers get an object.
			if(ConditionDataManager.getInstance().isMindCondition(conditionId)){
				cond = new ConditionMind(cm, conditionId);
				break;
			}else{
				DebugUtil.assert(false, "管理外のコンディションID");
			}
			cond = new Condition(cm, conditionId);
			break;
		}
		return cond;
	}
}
