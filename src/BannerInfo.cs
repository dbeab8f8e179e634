using System.Collections;

/// <summary>
/// バナー 1 枚の情報
/// Written from ExpeditionProcess (which makes one from each table of the server's "aBanner") and
/// ExpeditionBannerItem (which loads m_bannerImg): the image, the link it leads to and its title.
/// </summary>
public class BannerInfo
{
	public string m_bannerImg { get; private set; }
	public string m_url { get; private set; }
	public string m_title { get; private set; }

	public BannerInfo(string bannerImg, string url, string title)
	{
		m_bannerImg = bannerImg;
		m_url = url;
		m_title = title;
	}

	public void setInfo(Hashtable data)
	{
		if (data.ContainsKey("bannerImg")) m_bannerImg = data["bannerImg"] as string;
		if (data.ContainsKey("url")) m_url = data["url"] as string;
		if (data.ContainsKey("title")) m_title = data["title"] as string;
	}
}
