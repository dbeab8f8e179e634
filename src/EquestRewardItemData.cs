/// <summary>
/// Stands in for the missing item reward of a quest.
/// </summary>
public class EquestRewardItemData : EquestRewardData
{
	public EquestRewardItemData(ItemSpecNum itemData)
	{
		m_rewardType = RType.REWARD_DATA_RTYPE_ITEM;
		m_itemData = itemData;
	}

	public ItemSpecNum m_itemData { get; private set; }
}
