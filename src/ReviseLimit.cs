using UnityEngine;

/// <summary>
/// 上限値の修正
/// </summary>
public class ReviseLimit : ReviseBase {
	/// <summary>
	/// 識別するアビリティパラメータ
	/// </summary>
	protected		AbilityParam	_ability;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ReviseLimit() {
		// 初期値
		setParam(null);
	}

	/// <summary>
	/// アビリティ設定
	/// </summary>
	/// <param name="ability"></param>
	/// <returns></returns>
	public void setParam(AbilityParam ability) {
		_ability = ability;
	}

	/// <summary>
	/// リセット
	/// </summary>
	/// <returns></returns>
	override public void		reset() {
		// 継承元
		base.reset();
		// 初期値
		setParam(null);
	}
	
	/// <summary>
	/// ダメージを修正する
	/// </summary>
	/// <returns></returns>
	protected override DamageInfo	_reviseDamageCore(DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info) {
		// ダメージ計算
		BattleMonster	mons = fromMons.m_manager.getMonster(dmg.m_defenceMonsterId);
		// ダメージ上限処理
		dmg = mons.m_abilityManager.calcDamageLimit(dmg, _ability);
		// The display base value is refreshed after the ability manager's cap but before the
		// skill's own limit, so the shown base ignores that limit.
		dmg.updateDispBaseDamageValue();
		// A damage limit of -1 means the skill has no cap of its own.
		if(_ability != null && _ability.m_damageLimit != -1) {
			dmg.m_value = Mathf.Min(dmg.m_value, _ability.m_damageLimit);
		}
		// 戻り値の作成
		dmg.m_value = Mathf.Max(dmg.m_value, 0);
		return dmg;
	}
}
