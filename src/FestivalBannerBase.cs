using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// お祭り (イベント) バナーの基底
/// Written from its callers (the grand menu's parade sub menu): a banner clip with a session
/// icon clip beside it, showing the banners of m_aBannerInfo; the icon is shown while there is
/// a banner. The banners' own art is not in the files.
/// </summary>
public class FestivalBannerBase {
	protected MovieClip _bannerMc;
	protected MovieClip _sessionIconMc;

	public FestivalBannerBase(MovieClip bannerMc, MovieClip sessionIconMc) {
		_bannerMc = bannerMc;
		_sessionIconMc = sessionIconMc;
		control();
	}

	protected virtual List<FestivalBannerInfo> m_aBannerInfo {
		get { return new List<FestivalBannerInfo>(); }
	}

	/// <summary>チームイベントの開催中か</summary>
	public bool m_bHasTeamEvent { get; protected set; }

	public virtual void control() {
		if (_sessionIconMc != null) _sessionIconMc.visible = m_aBannerInfo.Count > 0;
	}

	public virtual void release() {
		_bannerMc = null;
		_sessionIconMc = null;
	}
}
