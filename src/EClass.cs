/// <summary>
/// Stand-in for the game's missing skill class table: the skill types that AbilityFactory reads
/// from SkillParam.m_hierarchy when no specific skill class matches.
/// </summary>
public static class EClass
{
	public enum SKILL_TYPE : int {
		ATTACK_SINGLE	= 100,	// 単体攻撃
		ATTACK_GROUP,			// 範囲攻撃
		BREATH,					// ブレス
		BREATH_GROUP,			// ブレス(全体)
		SUPPORT,				// サポート
		HARMLESS,				// 効果なし
	}
}
