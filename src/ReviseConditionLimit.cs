using UnityEngine;

/// <summary>
/// 状態異常によるダメージ上限の修正
/// </summary>
public class ReviseConditionLimit : ReviseBase {

	/// <summary>
	/// 状態異常データ
	/// </summary>
	protected		ConditionData	_data;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ReviseConditionLimit() {
		// 初期値
		setParam(null);
	}

	/// <summary>
	/// 設定
	/// </summary>
	/// <param name="data"></param>
	/// <returns></returns>
	public void		setParam(ConditionData data) {
		_data = data;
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
		if(_data.m_powerLimit > 0) {
			// A power limit of zero or less means no cap.
			dmg.m_value = Mathf.Min(dmg.m_value, _data.m_powerLimit);
		}
		// The base damage is overwritten with the capped value so later steps treat the cap as the
		// starting amount.
		dmg.m_baseDamage = dmg.m_value;
		// 戻り値の作成
		return dmg;
	}
}
