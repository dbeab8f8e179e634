/// <summary>
/// Stands in for the missing monster reward of a quest.
/// </summary>
public class EquestRewardMonsterData : EquestRewardData
{
	public EquestRewardMonsterData(int monsId)
	{
		m_rewardType = RType.REWARD_DATA_RTYPE_MONSTER;
		m_monsId = monsId;
	}

	public int m_monsId { get; private set; }
}
