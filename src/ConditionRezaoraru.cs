/*
 * Static helpers for condition 20: checkValid tests whether a monster has it and its m_killType
 * isn't 2, createDirectParam builds a one-monster DirectQuestReviveParam whose heal comes from
 * calcHealValue, and conditionRemoveMessage prints the condition's recovery message.
 */
using UnityEngine;

public class ConditionRezaoraru : Condition {
	// リザオラルの回復率
	private const float _REZAORARU_HEAL_RATIO = 0.5f;
	// リザオラルの回復上限
	private const int _REZAORARU_HEAL_MAX = 999;

	public ConditionRezaoraru( ConditionManager manager, int conditionId ) :
		base( manager, conditionId ) {
	}

	//--------------------------------------------------
	// リザオラル
	//--------------------------------------------------
	// 有効なリザオラルか
	public static bool checkValid( BattleMonster mons ) {
		return (mons.isCondition( 20 ) &&
			mons.m_killType != 2);
	}

	// 指定したHP最大値分のリザオラル時の回復量を求める
	public static int calcHealValue( int hpMax ) {
		// Half the max HP, rounded up, then capped at 999. For example, 301 gives 150.5, which
		// becomes 151, and 2500 gives 1250, which becomes 999.
		return AScomp.toInt( Mathf.Min(
			Mathf.Ceil( hpMax * _REZAORARU_HEAL_RATIO ),
			_REZAORARU_HEAL_MAX ) );
	}

	// リザオラル情報から、クエスト離脱情報を作成
	public static DirectQuestReviveParam createDirectParam( BattleMonster mons ) {
		DirectQuestReviveParam result = new DirectQuestReviveParam(
			mons, 1, // 1=この子のみ
			-1, -1, -1 ); // 使用しない
		result.m_roots = 0; // 身代わり利用不可
		// 状態変化の設定
		result.m_conditionId = 20;
		result.m_healVal = calcHealValue( mons.m_status.m_hpmax );

		return result;
	}

	// リザオラルの状態異常解除のメッセージ
	public static void conditionRemoveMessage( BattleMonster mons ) {
		if( mons.m_division == 0 ) {
			// リザオラルの場合はダメージ処理後に解除するので、ここでメッセージ出力する
			ConditionData cond = ConditionDataManager.getInstance().getConditionData(
				20 );
			DebugUtil.assert( cond != null, "リザオラルの状態変化データがない" );
			// The nick is formatted into the condition data's recovery message text.
			mons.m_manager.addMessage( Printf.printf(
				cond.m_recoveryMessage, mons.m_nick ) );
		}
	}
}
