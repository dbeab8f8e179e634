/// <summary>
/// スカウトに使うお肉 1 つ
/// Written from ScoutMonster, which keeps one per meat given and reads the meat back from it.
/// </summary>
public class ScoutItemMeat
{
	public ProfileItemMeat m_profile { get; private set; }
	//! イベントスクリプトが加えたお肉か
	public bool m_bScriptAdd { get; private set; }

	public ScoutItemMeat(ProfileItemMeat profile, bool bScriptAdd)
	{
		m_profile = profile;
		m_bScriptAdd = bScriptAdd;
	}
}
