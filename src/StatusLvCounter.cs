using pumpkin.display;
using pumpkin.events;

/// <summary>
/// レベルカウンタークラス
/// </summary>
public class StatusLvCounter
{
	/// <summary>
	/// 表示設定
	/// </summary>
	private	MovieClip	_mc;									// 表示設定

	/// <summary>
	/// レベル
	/// </summary>
	private	int			_lv;									// レベル
	
	/// <summary>
	/// 別人ならそのレベル
	/// </summary>
	private	int			_otherLv;								// 別人ならそのレベル
	
	/// <summary>
	/// 別人か
	/// </summary>
	private	bool		_bOther;								// 別人か
	
	/// <summary>
	/// 数値カウンター
	/// </summary>
	private	MCNumeric	_counter;								// 数値カウンター
	
	// <summary>
	/// Constructor
	/// </summary>
	public StatusLvCounter(DisplayObjectContainer parent, int otherLv = -1)
	{
		// リソース読み込み
		_mc			= (MovieClip)ResourceManager.getInstance().createResource("MyLvMc", StatusBar.m_swfPath);
		parent.addChild(_mc);
		
		_counter	= new MCNumeric(_mc, 0, false, 0, null);
		_lv			= -1;
		_otherLv	= otherLv;
		// An otherLv of -1 means the level is taken from the user's own profile.
		_bOther		= _otherLv == -1 ? false : true;

		update();
	}

	/// <summary>
	/// 解放
	/// </summary>
	public	void	release()
	{
		if (_mc != null && _mc.parent != null) { _mc.parent.removeChild(_mc); }		_mc	= null;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public	void	update()
	{
		int lv	= _bOther == false ? ProfileSystem.m_profileUser.m_level : _otherLv;
		if (_lv != lv)
		{
			// Levels outside 0 to 999 are ignored and the last valid level stays on screen.
			if (lv < 0 || lv > 999) { return; }
			_lv				= lv;
			
			// レベルのゼロを見えないようにする為に
			// 描画を何桁にするか設定
			int	columns	= _lv.ToString().Length;
			if (columns < 1) { columns = 1; }
			if (columns > 3) { columns = 3; }
			ZnUtils.StopLabel(_mc, "level" + columns + "column");

			_counter.SetNumeric((float)_lv, null, -1);
		}
	}
	
    /// <summary>
    /// アニメーション終了チェック
    /// </summary>
    /// <returns></returns>
	public	bool	isAnimDone()
	{
		return true;
	}
}
