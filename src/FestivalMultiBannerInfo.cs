using System.Collections.Generic;

/// <summary>
/// マルチクエストのお祭りバナー情報
/// Written from its caller (the grand menu's multi quest banner): the banners of the multi
/// quests; nothing in the files fills it, so it stays empty.
/// </summary>
public class FestivalMultiBannerInfo {
	private static FestivalMultiBannerInfo _instance = null;
	public static FestivalMultiBannerInfo getInstance() {
		if (_instance == null) _instance = new FestivalMultiBannerInfo();
		return _instance;
	}

	public List<FestivalBannerInfo> m_aBannerInfo { get; private set; }

	private FestivalMultiBannerInfo() {
		m_aBannerInfo = new List<FestivalBannerInfo>();
	}
}
