/// <summary>
/// Stands in for the missing gem reward of a quest.
/// </summary>
public class EquestRewardGemData : EquestRewardData
{
	public EquestRewardGemData(int gem)
	{
		m_rewardType = RType.REWARD_DATA_RTYPE_GEM;
		m_Gem = gem;
	}

	public int m_Gem { get; private set; }
}
