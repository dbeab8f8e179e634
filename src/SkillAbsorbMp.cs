/*************************************************************
 *       モンスターＭＰ吸収
 */

public class SkillAbsorbMp : SkillBase {
	// コンストラクタ
	public SkillAbsorbMp(int skillId, BattleMonster mons) : base(skillId, mons) {
	}
	// Skillリリース
	override public void release() {
		base.release();
	}
	/**
	 *  ヒット
	 *  @param  targetMons  対象モンスター
	 *  @param  tension     テンション
	 *  @param  targetNum   複数対象時のターゲット番号
	 *  @param  refMonsId     反撃標的モンスタID
	 */
	override public SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit) {
		SkillHitResult ret = base.hit(targetMons, tension, targetNum, refMonsId, numHit);
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, false);
		return _hitCore(ret, dmg, targetMons, tension, targetNum, refMonsId, numHit);
	}
	/// <summary>
	/// Drains the target's MP by the damage value, then heals the caster by that same value,
	/// clamped to the caster's missing MP; any praise is cleared when something was drained.
	/// </summary>
	protected SkillHitResult _hitCore(SkillHitResult ret, DamageInfo dmg, BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit) {
		// もらダメ展開
		targetMons.addDamage(_mons, dmg, tension, false, false, _param.m_hierarchy, numHit);
		if (dmg.m_value > 0) {
			ret.m_praise = 0;
		}

		// ダメ情報取得
		DamageInfo addDamage = new DamageInfo(targetMons.m_uniqId, _mons.m_uniqId, DamageInfo.TYPE_MP_HEAL, dmg.m_value, 1);
		addDamage.m_useSkillId = _id;
		// Caps the MP heal at the room left in the caster's MP: for example, a 30 MP drain with
		// the caster at 90 of 100 MP heals only 10.
		if (addDamage.m_value > (_mons.m_status.m_mpmax - _mons.m_status.m_mp)) {															// 最大mpが現在mpを超えて回復する場合
			addDamage.m_value = (_mons.m_status.m_mpmax - _mons.m_status.m_mp);  																// 残り回復できる値をセットする
		}

		// MP回復展開
		_mons.addDamage(targetMons, addDamage, tension, false, false, _param.m_hierarchy, numHit);
		return ret;
	}
	/// <summary>
	/// The base damage becomes MP damage and is capped at the target's current MP: a base value of
	/// 50 against a target with 20 MP drains 20.
	/// </summary>
	override protected DamageInfo _calcDamage(BattleMonster mons, BattleMonster targetMons, int tension, int reflectId, bool bSimulation) {
		DamageInfo dmg = base._calcDamage(mons, targetMons, tension, reflectId, bSimulation);
		// MP固定ダメージにする
		dmg.m_type = DamageInfo.TYPE_MP_DAMAGE;
		if (dmg.m_value > targetMons.m_status.m_mp) {
			dmg.m_value = targetMons.m_status.m_mp;
		}
		return dmg;
	}
	/// <summary>
	/// Previews a hit with bSimulation true: damageMp is the MP drained from the target, and healMp
	/// is that amount capped at the caster's missing MP, as in _hitCore.
	/// </summary>
	override protected SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId=-1) {
		SkillSimulationHitInfo ret = new SkillSimulationHitInfo();
		DamageInfo dmg = _calcDamage(_mons, targetMons, tension, refMonsId, true);
		ret.damageMp = dmg.m_value;
		if (dmg.m_value > (_mons.m_status.m_mpmax - _mons.m_status.m_mp)) {																// 最大mpが現在mpを超えて回復する場合
			dmg.m_value = (_mons.m_status.m_mpmax - _mons.m_status.m_mp);  																// 残り回復できる値をセットする
		}
		ret.healMp = dmg.m_value;
		return ret;
	}
}
