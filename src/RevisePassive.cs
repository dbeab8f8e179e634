/*
 * Adjusts a damage value using the passive-skill helpers of the attacking and defending monsters.
 * setParam records an ability and a condition, and reset clears both to null. _reviseDamageCore
 * picks one calculation from them, may then apply the defender's damage cut, and clamps the result
 * at zero.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// パッシブスキルによる修正
/// </summary>
public class RevisePassive : ReviseBase {
	/// <summary>
	/// 識別するアビリティID
	/// </summary>
	protected		AbilityParam	_ability;
	/// <summary>
	/// 識別する状態異常ID
	/// </summary>
	protected		ConditionData	_condition;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public RevisePassive() {
		// 初期値
		setParam(null, null);
	}

	/// <summary>
	/// 識別IDの設定
	/// </summary>
	/// <param name="ability"></param>
	/// <param name="condition"></param>
	/// <returns></returns>
	public void		setParam(AbilityParam ability, ConditionData condition) {
		// Either argument may be null; when both are null the physical-attack branch is used.
		_ability = ability;
		_condition = condition;
	}


	/// <summary>
	/// リセット
	/// </summary>
	/// <returns></returns>
	override public void		reset() {
		// 継承元
		base.reset();
		// 初期値
		setParam(null, null);
	}
	
	/// <summary>
	/// ダメージを修正する
	/// </summary>
	/// <returns></returns>
	protected override DamageInfo	_reviseDamageCore(DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info) {
		// ダメージ計算
		BattleMonster	mons = fromMons.m_manager.getMonster(dmg.m_defenceMonsterId);
		// aFriend holds the attacker's living allies and aFriendR the defender's; the cut call
		// later passes them in swapped order.
		ArrayList		aFriend = fromMons.m_manager.getAliveMonsters(fromMons.m_division);
		ArrayList		aFriendR = fromMons.m_manager.getAliveMonsters(mons.m_division);
		int				dmgvalue = dmg.m_value;

		// An ability that is not a SkillParam yields null here, so no passive branch matches and
		// only the zero clamp applies.
		SkillParam		skill = (_ability != null) ? _ability as SkillParam : null;

		// 攻撃側のパッシブ係数を取得
		PassiveSkillHelper			passiveOff = fromMons.m_profMons.m_passiveSkill;
		// 守備側のパッシブ係数を取得
		PassiveSkillHelper			passiveDef = mons.m_profMons.m_passiveSkill;
		bool		bCut = false;
		// A condition takes precedence over the ability. Condition ids 1 and 2 use the defender's
		// poison calculation followed by the cut, id 19 uses the rihoimi calculation without the
		// cut, and any other id leaves the value unchanged.
		if(_condition != null) {
			if(_condition.m_id == 1 || _condition.m_id == 2) {
				// 攻撃側の毒の相手のリストを取得
				ArrayList		aEnemy = fromMons.m_manager.getAliveMonsters(mons.m_rivalDivision);
				dmgvalue = passiveDef.calcPoisonDamage(dmgvalue, mons, aEnemy);
				// カット計算を行う
				bCut = true;
			}
			else if(_condition.m_id == 19) {
				dmgvalue = passiveDef.calcRihoimiDamage(dmgvalue, mons, aFriendR);
			}
		}
		else if(_ability == null) {
			// 物理攻撃ダメージ計算
			dmgvalue = passiveOff.calcPhysicalDamage(dmgvalue, fromMons, aFriend, mons, aFriendR);
			// カット計算を行う
			bCut = true;
		}
		else if(skill != null && skill.m_bPassiveValid == true) {
			// Category 0 always turns the cut on, even when the hierarchy is not 1, 2, 3 or 5 and
			// the value itself is left unchanged.
			if(skill.m_category == 0) {
				if(_ability.m_hierarchy == 1) {
					// 魔法
					dmgvalue = passiveOff.calcSpellDamage(dmgvalue, fromMons, aFriend, mons, aFriendR);
				}
				else if(_ability.m_hierarchy == 2) {
					// 斬撃
					dmgvalue = passiveOff.calcZangekiDamage(dmgvalue, fromMons, aFriend, mons, aFriendR);
				}
				else if(_ability.m_hierarchy == 3) {
					// ブレス
					dmgvalue = passiveOff.calcBreathDamage(dmgvalue, fromMons, aFriend, mons, aFriendR);
				}
				else if(_ability.m_hierarchy == 5) {
					// 体技
					dmgvalue = passiveOff.calcTaigiDamage(dmgvalue, fromMons, aFriend, mons, aFriendR);
				}
				// カット計算を行う
				bCut = true;
			}
			else if(skill.m_category == 2 ||
					skill.m_category == 3 ||
					skill.m_category == 4) {
				// For categories 2 to 4, only hierarchy 1 changes the value.
				if(_ability.m_hierarchy == 1) {
					// 回復
					dmgvalue = passiveOff.calcHealDamage(dmgvalue, fromMons, aFriend, mons, aFriendR);
				}
				// カット計算は行わない
			}
		}
		// カット計算
		if(bCut == false && skill != null) {
			// カットの計算は物理か魔法の時のみ行いたい
			if(skill.m_category != 1)	bCut = false;
		}
		if(bCut == true) {
			// 被ダメ計算
			dmgvalue = passiveDef.calcDamageCut(dmgvalue, fromMons, aFriendR, mons, aFriend);
		}
		// 戻り値の作成
		dmg.m_value = Mathf.Max(dmgvalue, 0);
		return dmg;
	}
}
