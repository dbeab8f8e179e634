/// <summary>
/// 報酬の種類(ConstDefine.EQUEST_REWARD_TYPE_* と同じ名前のものは同じ値)
/// </summary>
public class QuestBonus
{
	public const int TYPE_ITEM						= ConstDefine.EQUEST_REWARD_TYPE_ITEM;		// アイテム
	public const int TYPE_MONSTER					= ConstDefine.EQUEST_REWARD_TYPE_MONSTER;	// モンスター
	public const int TYPE_TITLE						= ConstDefine.EQUEST_REWARD_TYPE_TITLE;		// 称号
	public const int TYPE_GEM						= ConstDefine.EQUEST_REWARD_TYPE_GEM;		// ジェム
	public const int TYPE_EXP_NAPK					= 6;	// 経験値
	public const int TYPE_VIP_POINT					= 7;	// VIPポイント
	public const int TYPE_ENHANCED_TEAM_MEMBERS		= 8;	// チーム人数拡張
	public const int TYPE_MYSTERY_BOX				= 9;	// ふしぎな箱
}
