/*
 * Holds one lazily created instance whose ongoing and upcoming event lists are untyped ArrayLists.
 * normalizeEventBanner replaces both lists whole.
 */
using System.Collections;

/// <summary>
/// 開催中・開催予定のイベントのバナー情報(NetTaskParadeEventList が受け取る)
/// </summary>
public class FestivalEventBannerInfo
{
	private static FestivalEventBannerInfo _inscance = null;
	public static FestivalEventBannerInfo getInstance()
	{
		if( _inscance == null )
		{
			_inscance = new FestivalEventBannerInfo();
		}
		return _inscance;
	}

	public ArrayList m_aEventList { get; private set; }
	public ArrayList m_aPreEventList { get; private set; }

	private FestivalEventBannerInfo()
	{
		m_aEventList = new ArrayList();
		m_aPreEventList = new ArrayList();
	}

	// 届いた一覧で置き換える(届かなかった方は空にする)
	public void normalizeEventBanner( ArrayList aEventList, ArrayList aPreEventList )
	{
		// Stores the received list itself rather than a copy. A null becomes an empty list, so
		// readers such as FestivalButton can use Count without checking for null.
		m_aEventList = ( aEventList != null ) ? aEventList : new ArrayList();
		m_aPreEventList = ( aPreEventList != null ) ? aPreEventList : new ArrayList();
	}
}
