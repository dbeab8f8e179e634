/// <summary>
/// Settings of one monster's thinking. The defaults are the player side's; AIThinkNormal turns
/// on the enemy-side ones, and AIManager2 forces the settings that the battle sets for a side.
/// </summary>
public class AIConfigData
{
	// マホトラ系スキルの対象 MP 割合(%)：これ未満なら優先、MP2 を超えると対象外
	public const int AI_MAHOYARU_TARGET_MP_RATE = 30;
	public const int AI_MAHOYARU_TARGET_MP2_RATE = 80;

	public bool m_searchTarget = true;				// ターゲットを探す
	public bool m_searchTargetForStadium = false;	// スタジアム用のサーチ
	public bool m_searchCarriage = false;			// 馬車を狙う
	public bool m_searchGroundFromSky = false;		// 空から地上も狙う
	public bool m_collisionTarget = true;			// 当たり判定
	public bool m_againstTarget = true;				// 攻撃判定の wait
	public bool m_denyMultiSkillAttack = false;		// 複数スキル攻撃を禁止
	public bool m_ignoreBackwardDistance = false;	// バックステップ距離で判定
	public bool m_allowEscape = true;				// 逃走を許可
	public int m_adjustFullThinkRate = 0;			// 全力思考率の低下(%)
}
