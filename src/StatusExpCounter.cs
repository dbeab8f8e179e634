using pumpkin.display;
using pumpkin.events;

/// <summary>
/// 経験値カウンタークラス
/// </summary>
public class StatusExpCounter
{
	/// <summary>
	/// 変化が終了するまでのフレーム数
	/// </summary>
	private	const	int		_CHANGE_FRAME		= 30;				// 変化が終了するまでのフレーム数

	/// <summary>
	/// 親
	/// </summary>
	private Sprite _sprParent = null;

	/// <summary>
	/// 表示設定
	/// </summary>
	private	MovieClip	_mc;									// 表示設定

	/// <summary>
	/// 変化開始時の経験値
	/// </summary>
	private	int			_startVal;								// 変化開始時の経験値

	/// <summary>
	/// 目的の経験値
	/// </summary>
	private	int			_endVal;								// 目的の経験値

	/// <summary>
	/// 何フレーム目か
	/// </summary>
	private	int			_frame;									// 何フレーム目か
	
	/// <summary>
	/// 経験値クリックの有効かの設定
	/// </summary>
	private bool _bEnableRestExpClick;								// 経験値クリックの有効かの設定
	
	// <summary>
	/// Constructor
	/// </summary>
	public StatusExpCounter(DisplayObjectContainer parent)
	{
		_sprParent = new Sprite();
		parent.addChild(_sprParent);

		// リソース読み込み
		_mc			= (MovieClip)ResourceManager.getInstance().createResource("ExpBarSetMc", StatusBar.m_swfPath);
		_sprParent.addChild(_mc);

		// 監視追加
		InputManager.getInstance().addMouseCallback(this, 0, null, null, _cbMouseUp, _cbMouseDown, 0);
		
		// 初期化
		_startVal	= _endVal	= _getExpNow();
		// Starting at _CHANGE_FRAME means the first _update draws the bar at its final value with
		// no tween.
		_frame		= _CHANGE_FRAME;
		
		_update();
		
		// 経験値クリックの有効にする
		_bEnableRestExpClick = true;
	}
	
	/// <summary>
	/// 経験値クリックの有効取得・設定
	/// </summary>
	public bool m_bEnableRestExpClick
	{
		get { return _bEnableRestExpClick; }
		set { _bEnableRestExpClick = value; }
	}

	/// <summary>
	/// 解放
	/// </summary>
	public	void	release()
	{
		InputManager.getInstance().delMouseCallback(this);
		
		if (_mc != null && _mc.parent != null) { _mc.parent.removeChild(_mc); }		_mc	= null;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	private void	_update()
	{
		int exp_size	= _getExpSize();
		int exp_now		= _getExpNow();
		// A new target restarts the 30-frame tween from the previous target. For example, 40 → 25
		// animates over 30 frames.
		if (exp_now != _endVal)
		{
			if (_endVal != _startVal)
			{
				_startVal	= _endVal;
			}
			_endVal		= exp_now;
			_frame		= 0;
		}

		if (_frame <= _CHANGE_FRAME)
		{
			var	barMc		= _mc.getChildByName("barMc") as MovieClip;
			float exp	= Interpolate.GetF(0, _CHANGE_FRAME,
					_startVal, _endVal,
					0.0f, _frame);
			// The value tweened is the exp still needed, so 25 left of a 100 span gives 0.25. The
			// bar's scaleX is then 0.75, the filled share.
			float scl_x	= (float)exp / (float)exp_size;
			// The clamp keeps the bar within its width when the profile values fall outside the
			// level span.
			if (scl_x < 0.0f) { scl_x = 0.0f; }
			if (scl_x > 1.0f) { scl_x = 1.0f; }
			barMc.scaleX	= 1.0f - scl_x;

			// The frame runs to _CHANGE_FRAME + 1, which stops further redraws until the target
			// changes again.
			_frame++;
		}
	}

	/// <summary>
	/// 制御
	/// </summary>
	public	void	control()
	{
		_update();
	}

	/// <summary>
	/// アニメーション終了チェック
	/// </summary>
	/// <returns></returns>
	public	bool	isAnimDone()
	{
		return (_frame > _CHANGE_FRAME);
	}

	/// <summary>
	/// 経験値の最大値取得
	/// </summary>
	/// <returns></returns>
	private int _getExpSize()
	{
		return ProfileSystem.m_profileUser.m_nextLevelExp - ProfileSystem.m_profileUser.m_prevLevelExp;
	}
	/// <summary>
	/// 現在経験値取得
	/// </summary>
	/// <returns></returns>
	private int _getExpNow()
	{
		return ProfileSystem.m_profileUser.m_nextLevelExp - ProfileSystem.m_profileUser.m_exp;
	}
	
	/// <summary>
	/// 残り経験値メッセージ作成
	/// </summary>
	/// <param name="sw">メッセージ表示切り替え</param>
	private void _dispRestExp(bool sw)
	{
		// This is the exp already gained in this level, the span minus what remains.
		int exp = _getExpSize() - _getExpNow();
		string text = MessageManager.getInstance().getMessage(1989) + "\n";
		string text2 = Printf.printf(MessageManager.getInstance().getMessage(1990), exp);
		text += text2;
	}
	
    /// <summary>
    /// マウスアップコールバック
    /// </summary>
    /// <param name="cevent"></param>
    /// <returns></returns> 
	private	bool	_cbMouseUp(CEvent cevent)
	{
		_dispRestExp(false);
		return false;
	}
	
    /// <summary>
    /// マウスダウンコールバック
    /// </summary>
    /// <param name="cevent"></param>
    /// <returns></returns> 
	private	bool	_cbMouseDown(CEvent cevent)
	{
		_dispRestExp(_bEnableRestExpClick);
		return false;
	}
}
