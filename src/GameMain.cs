/// <summary>
/// Stands in for the missing event kinds (ProfileEventList): the kinds of ConstDefine.EVENT_KIND_*,
/// and NONE for an event list entry that has not read its kind.
/// </summary>
public static class GameMain
{
	public enum EVENT_KIND
	{
		NONE = -1,
		SEED = ConstDefine.EVENT_KIND_SEED,
		EXP = ConstDefine.EVENT_KIND_EXP,
		GOLD = ConstDefine.EVENT_KIND_GOLD,
		MONSTER = ConstDefine.EVENT_KIND_MONSTER,
		ITEM = ConstDefine.EVENT_KIND_ITEM,
		EXP_MONSTER_ONLY = ConstDefine.EVENT_KIND_EXP_MONSTER_ONLY,
	}
}
