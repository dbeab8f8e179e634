/*
 * Caches notice pages and banner data received from the server. Each setProfile call appends one
 * page of notices, drops any notice whose id appeared on an earlier page, replaces the banner list
 * if one was sent, and records the request time. getInformarionCache reads pages by index and
 * returns copies. clearCache resets the pages, the seen ids and the banners together.
 */
using System.Collections;

/// <summary>
/// お知らせプロフィール
/// </summary>
public class ProfileInformation
{
	// 初回倉庫ガチャアイコン触ったかどうか
	private bool _isFirst;
	public bool m_isFirst {
		get {
			return _isFirst;
		}
	}
	
	public void validateFirst() {
		// The flag can only be set to false; the constructor also starts it at false.
		_isFirst = false;
	}
	
	// お知らせ取得時間
	private int _requestTime;
	public int m_requestTime {
		get {
			return _requestTime;
		}
	}
	
	// 時間セット
	public void setRequest()
	{
		this._requestTime = ProfileSystem.getInstance().getNowEpochTime();
	}
	
	// お知らせ最大ページ
	private int _pageNumMax;
	public int m_pageNumMax{
		get{
			return _pageNumMax;
		}
		set{
			_pageNumMax = value;
		}
	}

	// お知らせ配列
	private ArrayList _aInfoCache;
	private Hashtable _infoIdList;
	public ArrayList m_aInformation{
		get{
			// The clone is shallow: callers get a new outer list, but the page lists inside are
			// the cached objects themselves.
			return _aInfoCache.Clone() as ArrayList;
		}
	}

	// バナー配列
	private ArrayList _aBannerCache;
	public ArrayList m_aBannerCache{
		get{
			return _aBannerCache;
		}
		set{
			// The setter keeps a shallow copy, while setProfile stores the received list itself.
			_aBannerCache = (ArrayList)value.Clone();
		}
	}
	
	// Constructor.
	public ProfileInformation()
	{
		this._isFirst = false;
		this._requestTime = 0;
		this._aInfoCache = new ArrayList();
		this._infoIdList = new Hashtable();
		this._aBannerCache = new ArrayList();
	}
	
	public virtual void	setProfile(Hashtable objectData)
	{
		//お知らせ情報
		_pageNumMax = AScomp.toInt(objectData["numBridgeInfoPages"]);
		ArrayList wNewInfo = objectData["aBridgeInfomation"] as ArrayList;
		// A missing aBridgeInfomation entry makes wNewInfo null, and the loop in cacheInformation
		// then throws.
		cacheInformation(wNewInfo);

		ArrayList wBannerInfo = objectData["aBannerInfo"] as ArrayList;
		if (wBannerInfo != null) {
			_aBannerCache = wBannerInfo;
		}

		//取得時間セット
		setRequest();
	}

	public void clearCache(){
		this._aInfoCache = new ArrayList();
		this._infoIdList = new Hashtable();
		this._aBannerCache = new ArrayList();
	}

	public ArrayList cacheInformation(ArrayList aInfo){
		ArrayList cacheList = new ArrayList();
		foreach( Hashtable item in aInfo ){
			// Ids are remembered across pages: if page 0 held ids 1 and 2 and the next call brings
			// 2 and 3, page 1 holds only 3.
			if( !_infoIdList.ContainsKey( item["id"] )){
				cacheList.Add(item);
				_infoIdList[ item["id"] ] = true;
			}
		}
		//キャッシュ
		_aInfoCache.Add( cacheList );
		// The page is appended even when empty, so page indexes follow the number of calls since
		// the last clear.
		return cacheList.Clone() as ArrayList;
	}
	
	public ArrayList getInformarionCache(int page){
		// A negative page passes this check, and the indexer below then throws
		// ArgumentOutOfRangeException.
		if( page < _aInfoCache.Count ){
			return (_aInfoCache[page] as ArrayList).Clone() as ArrayList;
		}
		else{
			return null;
		}
	}
}
