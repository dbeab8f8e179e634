using pumpkin.display;

/// <summary>
/// Stands in for the missing telop of the home mission banner (MissionBannerBtn): it shows the
/// title of the first mission not cleared yet in the banner's text.
/// </summary>
public class MissionBannerTelop
{
	private MovieClip _mc;

	public MissionBannerTelop(MovieClip missionInfoMc, ProfileMissionData missionData)
	{
		_mc = missionInfoMc;
		update(missionData);
	}

	public void update(ProfileMissionData missionData)
	{
		if (_mc == null || missionData == null)
		{
			return;
		}
		TextControl.setText(_mc.getChildByTree("telopMc.textDt"), missionData.m_title, false, true);
	}

	public void control()
	{
	}

	public void release()
	{
		_mc = null;
	}
}
