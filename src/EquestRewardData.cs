/*
 * Turns a server reward table into one subclass per reward kind. create reads type, id and num,
 * and each subclass constructor records its RType in m_rewardType, so callers can switch on the
 * kind before casting.
 */
using System.Collections;

/// <summary>
/// Stands in for the missing reward of a quest; the kind (RType) picks the class that holds it.
/// </summary>
public class EquestRewardData
{
	public static class RType
	{
		public const int REWARD_DATA_RTYPE_ITEM = 0;
		public const int REWARD_DATA_RTYPE_GOLD = 1;
		public const int REWARD_DATA_RTYPE_MONSTER = 2;
		public const int REWARD_DATA_RTYPE_CHARACTER_ICON = 3;
		public const int REWARD_DATA_RTYPE_GEM = 4;
		public const int REWARD_DATA_RTYPE_EQUIP = 5;
	}

	public int m_rewardType { get; protected set; }

	//! サーバーの報酬情報から(無ければ null)
	public static EquestRewardData create(Hashtable o)
	{
		// A missing table gives null, and so does an unknown type.
		if (o == null) return null;
		int num = AScomp.toInt(o["num"]);
		int id = AScomp.toInt(o["id"]);
		switch (AScomp.toInt(o["type"])) {
		// Item and equip rewards pair the spec looked up by id with num; gold and gem keep only
		// num, while monster and icon keep only id.
		case RType.REWARD_DATA_RTYPE_ITEM: return new EquestRewardItemData(new ItemSpecNum(ItemSpec.getSpecFromId(id), num));
		case RType.REWARD_DATA_RTYPE_GOLD: return new EquestRewardGoldData(num);
		case RType.REWARD_DATA_RTYPE_MONSTER: return new EquestRewardMonsterData(id);
		case RType.REWARD_DATA_RTYPE_CHARACTER_ICON: return new EquestRewardProfileIconData(id);
		case RType.REWARD_DATA_RTYPE_GEM: return new EquestRewardGemData(num);
		case RType.REWARD_DATA_RTYPE_EQUIP: return new EquestRewardEquipData(new ItemSpecNum(ItemSpec.getSpecFromId(id), num));
		}
		return null;
	}
}
