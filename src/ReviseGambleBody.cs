using UnityEngine;

/// <summary>
/// ヤバい体の修正
/// </summary>
public class ReviseGambleBody : ReviseBase {

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ReviseGambleBody() {
	}

	/// <summary>
	/// パラメータ設定
	/// </summary>
	/// <returns></returns>
	public void		setParam() {
	}

	/// <summary>
	/// リセット
	/// </summary>
	/// <returns></returns>
	override public void		reset() {
		// Nothing of its own is held, so only the base state is cleared.
		base.reset();
	}

	/// <summary>
	/// ダメージを修正する
	/// </summary>
	/// <returns></returns>
	protected override DamageInfo	_reviseDamageCore(DamageInfo dmg, BattleMonster fromMons, ZnRandom random, HitResultInfo info) {
		// 反射時は無効
		if(dmg.m_bReflect == true)	return dmg;
		// ダメージ計算
		BattleMonster	mons = fromMons.m_manager.getMonster(dmg.m_defenceMonsterId);
		// ヤバい体処理
		dmg = mons.m_abilityManager.calcGambleBodyDamage(dmg);
		// 戻り値の作成
		return dmg;
	}
}
