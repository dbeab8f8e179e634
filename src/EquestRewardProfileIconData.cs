/// <summary>
/// Stands in for the missing profileicon reward of a quest.
/// </summary>
public class EquestRewardProfileIconData : EquestRewardData
{
	public EquestRewardProfileIconData(int iconId)
	{
		m_rewardType = RType.REWARD_DATA_RTYPE_CHARACTER_ICON;
		m_iconId = iconId;
	}

	public int m_iconId { get; private set; }
}
