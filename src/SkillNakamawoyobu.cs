/*
 * Leaves the calling of allies to whoever handles BATEVENT_CALL_MONSTER, which the caster
 * dispatches. exec sends it with no payload. multiDecide forwards its parameter table, whose keys
 * are named by the PARAM_ constants.
 */
using UnityEngine;
using System.Collections;

#region Skill
//--------------------------------------------
// 仲間を呼ぶ
//--------------------------------------------
public class SkillNakamawoyobu : SkillBase
{
	public static string PARAM_CALL_IDX = "callIdx";
	public static string PARAM_CALL_POS_X = "x";
	public static string PARAM_CALL_POS_Y = "y";

	public SkillNakamawoyobu(int skillId, BattleMonster mons) : base (skillId, mons)
	{}
	
	public override void release()
	{
		base.release ();
	}
	
	public override bool exec()
	{
		_mons.dispatchEvent(new BattleEvent("BATEVENT_CALL_MONSTER", _mons, null));
		return true;
	}//exec

	public override void multiDecide(System.Collections.Hashtable param)
	{
		_mons.dispatchEvent(new BattleEvent("BATEVENT_CALL_MONSTER", _mons, param));
	}
};
#endregion
