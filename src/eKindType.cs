/// <summary>
/// 所持品の種類(値はアイテムカテゴリ)
/// </summary>
public enum eKindType
{
	ITEM_CONSUME	= ConstDefine.ITEM_CATEGORY_CONSUME,	// 消費アイテム
	ITEM_OTOMO_ORB	= ConstDefine.ITEM_CATEGORY_RANKUP,		// ランクアップモンスターチップス(上限999)
}
