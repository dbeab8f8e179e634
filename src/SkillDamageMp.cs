/*
 * Applies MP damage from one skill hit to a target monster, and predicts it for simulation. hit
 * takes the base result and computes damage with _calcDamage, which forces the MP-damage type and
 * caps the value at the target's m_status.m_mp. _hitCore then posts a reflect message when
 * reflected and registers the damage with addDamage. Unlike the HP variant it rolls no condition
 * add-on and passes numHit through unchanged. _simulationHit repeats the calculation in simulation
 * mode, scaled by combo.
 */
using UnityEngine;

/// <summary>
/// 単体mpダメージ.
/// </summary>
public class SkillDamageMp : SkillBase
{
	public SkillDamageMp(int skillId, BattleMonster mons) :
		base(skillId, mons)
	{
	}

	/// <summary>
	/// 開放.
	/// </summary>
	public override void release()
	{
		base.release();
	}

	/// <summary>
	/// 命中処理.
	/// </summary>
	public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		//基本の結果をもらう
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);
		//結果を作る
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, false);
		return _hitCore(ret, dmg, targetMons, tension, targetNum, refMonsId, numHit);
	}
	protected SkillHitResult _hitCore(SkillHitResult ret, DamageInfo dmg, BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		//反射かどうか
		bool bReflect = refMonsId != -1;

		if (dmg.m_value > 0)
		{
			// Any positive MP damage resets praise to NONE, replacing what base.hit set; zero
			// damage keeps it.
			ret.m_praise = PARAISE.NONE;
		}

		//反射通知情報
		if (bReflect == true)
		{
			targetMons.setReflectMessage(_mons, _mons.m_manager.getMonster(refMonsId).m_nick, dmg);
		}

		//結果登録
		targetMons.addDamage(_mons, dmg, tension, false, false, _param.m_hierarchy, numHit, !bReflect, false, false, false);

		return ret;
	}

	//指定したモンスター対してのダメージ計算。
	protected override DamageInfo _calcDamage(BattleMonster mons, BattleMonster targetMons, int tension, int reflectId, bool bSimulation)
	{
		DamageInfo ret = base._calcDamage(mons, targetMons, tension, reflectId, bSimulation);
		//MPダメージ固定
		ret.m_type = DamageInfo.TYPE_MP_DAMAGE;

		//対象mpを超えてる場合は、対象MPに収める
		if (ret.m_value > targetMons.m_status.m_mp)
		{
			// Cap example: 40 computed against 25 MP becomes 25.
			ret.m_value = targetMons.m_status.m_mp;
		}

		return ret;
	}

	//-------------------------------------------------------------------------
	#region シミュレーション

	/// <summary>
	/// 単体ヒット時の処理.
	/// </summary>
	/// <param name="targetMons">被弾モンスター</param>
	/// <param name="tension">現在のテンション(バトルマネージャーから取得減らす可能性が高いがDamageInfoは値そのもの)</param>
	/// <param name="combo">継ぎヒット数</param>
	/// <param name="refMonsId">反射元モンスターID(反射でなければ-1)</param>
	protected override SkillSimulationHitInfo _simulationHit(
		BattleMonster targetMons,
		int tension,
		int combo,
		int refMonsId = -1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, true);	//計算

		// The per-hit cap from _calcDamage does not bound the product, so the cap is applied again
		// below: 20 × 3 = 60 against 45 MP becomes 45.
		dmg.m_value *= combo;		//連撃数分ダメージ

		//対象mpを超えてる場合は、対象MPに収める
		if (dmg.m_value > targetMons.m_status.m_mp)
		{
			dmg.m_value = targetMons.m_status.m_mp;
		}

		//ダメージ設定
		ret.damageMp = Mathf.Min(dmg.m_value, targetMons.m_mp);

		// The reported value is also clamped to m_mp, a separate field from the m_status.m_mp used
		// above.
		ret.bZero = ret.damageMp == 0;

		return ret;
	}
	#endregion
}
