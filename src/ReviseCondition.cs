using UnityEngine;

/// <summary>
/// ダメージ計算の状態異常の修正
/// </summary>
/// <remarks>
/// リフレクト計算が入らないように特例対応するため、クラスを分けている。
/// とりあえずこの状態では特技のみの対応なので、特別な計算処理は行わない。
/// </remarks>
public class ReviseCondition : ReviseBase {
	/// <summary>
	/// 識別テスト用アビリティID
	/// </summary>
	protected		AbilityParam	_ability;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ReviseCondition() {
		// 初期値
		setParam(null);
	}

	/// <summary>
	/// 識別IDの設定
	/// </summary>
	/// <param name="ability"></param>
	/// <returns></returns>
	public void		setParam(AbilityParam ability) {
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
		// Simulations and reflected hits skip the defender's condition handling, so previews never
		// consume or trigger condition effects.
		if(dmg.m_bSimulation == true || dmg.m_bReflect == true)	return dmg;
		// ダメージ計算
		BattleMonster	mons = fromMons.m_manager.getMonster(dmg.m_defenceMonsterId);
		// 状態異常処理
		dmg = mons.m_conditionManager.calcDamageDeffence(dmg, _ability);
		// 戻り値の作成
		dmg.m_value = Mathf.Max(dmg.m_value, 0);
		// Floored at zero because condition handling may reduce the value below it.
		return dmg;
	}
}
