/// <summary>
/// ProfileSystem のうち、拠点一覧とパレード作戦会議
/// </summary>
public partial class ProfileSystem
{
	public AreaCampList m_areaCampList { get; private set; }
	public ProfileBriefing m_paradeBriefingInfo { get; private set; }
	public int m_paradeBriefingBaseId { get; private set; }

	/// <summary>
	/// Run by ProfileSystem.reset, so each reset gives a new camp list and no briefing.
	/// </summary>
	partial void _resetMap()
	{
		m_areaCampList = new AreaCampList();
		clearParadeBriefingData();
	}

	public void setParadeBriefingData( ProfileBriefing info, int baseId, string notice )
	{
		m_paradeBriefingInfo = info;
		m_paradeBriefingBaseId = baseId;
	}

	public void clearParadeBriefingData()
	{
		m_paradeBriefingInfo = null;
		// A null info with base id 0 means no briefing is set.
		m_paradeBriefingBaseId = 0;
	}
}
