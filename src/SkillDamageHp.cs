/*
 * Applies HP damage from one skill hit to a target monster, and predicts the outcome for
 * simulation without applying it. hit takes the base result and computes damage with _calcDamage,
 * which also marks area-of-effect when the bound target is plural. _hitCore then rolls the
 * condition add-on, posts a reflect message when the hit was reflected, registers the damage on
 * the target and picks a praise type from the HP held before the damage. _simulationHit runs the
 * same calculation in simulation mode, scales it by combo and reports heal, kill, zero and
 * reflect-add flags.
 */
using UnityEngine;

/// <summary>
/// 単体hpダメージ.
/// 
/// 最もシンプルな効果。<br />
/// 単体または全体に数値化されたダメージを与えます。
/// </summary>
public class SkillDamageHp : SkillBase
{
	public SkillDamageHp(int skillId, BattleMonster mons) :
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
	//とりあえず継承先でhitメソッドを呼ぶと複雑だったので。。
	protected SkillHitResult _hitCore(SkillHitResult ret, DamageInfo dmg, BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
	{
		//ダメージ前のHP
		int initHp = targetMons.m_hp;

		//反射かどうか
		bool bReflect = refMonsId != -1;

		//効果付与判定
		if (dmg.m_value > 0 && _param.m_aConditionId.Count > 0)
		{
			// Reached only when damage is positive and the skill has conditions; 0 attaches the
			// skill's conditions to the damage, 2 flags a reflected add-on on the result, and
			// other values add nothing.
			int tblIdx = _checkSuccessCondition(targetMons, bReflect);
			if (tblIdx == 0)
			{
				dmg.addConditionArray(getConditionAry());
			}
			else if (tblIdx == 2)
			{
				ret.m_bReflectAdd = true;
			}
		}

		//反射通知情報
		if (bReflect == true)//追加で反射時の通知情報
		{
			// The sender's nick is fetched from the manager by refMonsId, so this runs only for
			// reflected hits.
			targetMons.setReflectMessage(_mons, _mons.m_manager.getMonster(refMonsId).m_nick, dmg);
		}

		//結果登録
		targetMons.addDamage(_mons, dmg, tension, false, false, _param.m_hierarchy, _calcNumHit(numHit), !bReflect, false, false, true);

		//賞賛種別
		ret.m_praise = _decidePraiseTypeInHpDamage(targetMons, dmg, initHp);

		return ret;
	}

	//ダメージ計算。範囲攻撃かどうかを設定する
	protected override DamageInfo _calcDamage(BattleMonster mons, BattleMonster targetMons, int tension, int reflectId, bool bSimulation)
	{
		DamageInfo ret = base._calcDamage(mons, targetMons, tension, reflectId, bSimulation);
		// Set after the base calculation, so this flag replaces whatever the base produced.
		ret.m_bAreaOfEffect = isBoundTargetPlural();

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
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1)
	{
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, true);	//計算
		bool refMons = refMonsId != -1;												//リフレクター

		// Damage scales linearly with combo: 30 per hit with combo 3 predicts 90.
		dmg.m_value *= combo;

		if (dmg.m_type == DamageInfo.TYPE_HP_HEAL)
		{
			// Healing is capped at missing HP: 50 healing on a monster at 80 of 100 reports 20.
			ret.healHp = Mathf.Min(dmg.m_value, targetMons.m_hpMax - targetMons.m_hp);
			ret.bAbsorb = true;
		}
		else
		{
			ret.damageHp = dmg.m_value;
			// A kill is predicted when damage reaches current HP exactly, e.g. 40 against 40 HP.
			ret.bKill = dmg.m_value >= targetMons.m_hp;//倒せる
			ret.bZero = ret.damageHp == 0;
		}

		//条件付きダメージの場合
		if (dmg.m_value > 0 && _param.m_aConditionId.Count > 0)
		{
			// Only result 2 is recorded here; a successful condition roll (0) leaves no trace in
			// the prediction.
			int tblIdx = _checkSuccessCondition(targetMons, refMons);
			if (tblIdx == 2)//反射デバフ用フラグ見るのでFixの値は返さない
			{
				ret.bReflectAdd = true;
			}
		}

		//ダメージで倒せる場合は、反射付与をキャンセル
		if (dmg.m_value >= targetMons.m_hp)
			ret.bReflectAdd = false;

		return ret;
	}

	/// <summary>
	/// 継続した敵の数.
	/// <para>ブレス用に継承する</para>
	/// </summary>
	protected virtual int _calcNumHit(int hitNum)
	{
		// Plain HP damage counts as one hit whatever hitNum is; SkillBreath returns hitNum
		// instead.
		return 1;
	}
	#endregion
}
