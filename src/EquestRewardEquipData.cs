/// <summary>
/// Stands in for the missing equip reward of a quest.
/// </summary>
public class EquestRewardEquipData : EquestRewardData
{
	public EquestRewardEquipData(ItemSpecNum itemData)
	{
		m_rewardType = RType.REWARD_DATA_RTYPE_EQUIP;
		m_itemData = itemData;
	}

	public ItemSpecNum m_itemData { get; private set; }
}
