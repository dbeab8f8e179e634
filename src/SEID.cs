/// <summary>
/// 遠征 (スカウト) 演出の効果音の番号
/// Written from ExpeditionDirect, which names them without AsSoundManager's prefix; numbered
/// after AsSoundManager.SEID's expedition sounds.
/// </summary>
public enum SEID
{
	EXT_MOVE		= 122,
	EXT_DASH		= 123,
	COLLECTION_OPEN	= 124,
}
