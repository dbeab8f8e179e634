/// <summary>
/// Stands in for the missing gold reward of a quest.
/// </summary>
public class EquestRewardGoldData : EquestRewardData
{
	public EquestRewardGoldData(int gold)
	{
		m_rewardType = RType.REWARD_DATA_RTYPE_GOLD;
		m_gold = gold;
	}

	public int m_gold { get; private set; }
}
