/*
 * Counter trait variant that collects the status conditions its owner currently has into
 * _aCondition for the counter. Each instance holds its own list of condition ids. The execute
 * check needs at least one of them on the owner, and _doCounter rebuilds _aCondition from those
 * still present when the counter fires.
 */
using System.Collections;
using UnityEngine;

// トレイト：カウンター[特殊版]
public class TraitSpecialCounterAttack : TraitCounterAttack
{
	// parivate
	private ArrayList _aContagionConditionId = new ArrayList();	// 帯電：追加状態異常ID[A]

	// 構築
	public TraitSpecialCounterAttack(int traitId, BattleMonster mons, ArrayList aContagionConditionId)
		: base(traitId, mons)
	{
		// Copied so later changes to the caller's list do not alter this trait.
		_aContagionConditionId = aContagionConditionId.Clone() as ArrayList;
	}
	
	// 帯電体質
	public static TraitSpecialCounterAttack generateTaidentaishitsu(int skillId, BattleMonster mons)
	{
		return new TraitSpecialCounterAttack(skillId, mons, new ArrayList() {3,});
	}

	// 瘟疫
	public static TraitSpecialCounterAttack generatePandemic(int skillId, BattleMonster mons)
	{
		return new TraitSpecialCounterAttack(skillId, mons, new ArrayList() {1,2,});	// 混乱,誘惑
	}
	
	///////////////////////////////////////////////////////////////////////////
	// protected

	// カウンターで状態異常を追加する
	protected override void _doCounter(BattleMonster fromMons, DamageInfo damageInfo)
	{
		// Rebuilt on each counter so conditions the owner has lost are dropped.
		_aCondition = new ArrayList();

		// 対象の状態異常のみにかける
		foreach (int conditionId in _aContagionConditionId)
		{
			// セットされていない状態異常であればなにもしない
			if (!_mons.isCondition(conditionId))
			{
				continue;
			}
			
			_aCondition.Add(conditionId);
		}
	}

	protected override bool _checkTraitExecute(DamageInfo dmg)
	{
		if (base._checkTraitExecute(dmg))
		{
			// 対象が追加状態異常になっていればOK!
			foreach (int conditionId in _aContagionConditionId)
			{
				// セットされている状態異常であればOK
				if (_mons.isCondition(conditionId))
				{
					return true;
				}
			}
		}
		return false;
	}
}
