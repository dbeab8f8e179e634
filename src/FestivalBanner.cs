using pumpkin.display;

/// <summary>
/// イベントのお祭りバナー
/// Written from its caller (the grand menu's event entry): the festival banner for events; no
/// event banner information reaches the client in the files, so its list stays empty.
/// </summary>
public class FestivalBanner : FestivalBannerBase {
	public FestivalBanner(MovieClip bannerMc, MovieClip sessionIconMc) : base(bannerMc, sessionIconMc) {
	}
}
