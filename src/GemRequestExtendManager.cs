/// <summary>
/// Stands in for the missing extend types of the gem slot extension (GemRequestExtend): the same
/// values as ConstDefine's EXTEND_TYPE_*, which the callers pass (0 for the monster farm, 2 for the
/// equipment box).
/// </summary>
public static class GemRequestExtendManager
{
	public const int EXTEND_TYPE_MONSTER = ConstDefine.EXTEND_TYPE_FARM;	// 育成所
	public const int EXTEND_TYPE_COSTUME = ConstDefine.EXTEND_TYPE_EQUIP;	// 装備所得数
}
