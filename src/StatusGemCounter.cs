using pumpkin.display;
using pumpkin.text;

/// <summary>
/// エメラカウンタークラス
/// </summary>
public class StatusGemCounter
{
	/// <summary>
	/// 変化が終了するまでのフレーム数
	/// </summary>
	private	const	int		_CHANGE_FRAME		= 3;				// 変化が終了するまでのフレーム数

	/// <summary>
	/// 表示設定
	/// </summary>
	private	MovieClip	_mc;									// 表示設定

	/// <summary>
	/// エメラ
	/// </summary>
	private	int			_gem;									// エメラ
	
	/// <summary>
	/// 数値カウンター
	/// </summary>
	private	NumericCount	_counter;								// 数値カウンター
	
	/// <summary>
	/// 更新しているか
	/// </summary>
	private	bool			_isUpdate;								// 更新しているか
	
	// <summary>
	/// Constructor
	/// </summary>
	public StatusGemCounter(DisplayObject dispObjParent)
	{
        DisplayObjectContainer parent = dispObjParent as DisplayObjectContainer;
		
		// リソース読み込み
		_mc			= (MovieClip)ResourceManager.getInstance().createResource("gemMc", StatusBar.m_swfPath);
		parent.addChild(_mc);
		
		// 初期化
		_gem			= ProfileSystem.m_profileUser.m_gem;
		
		{
			// The counter's range is 0 to 99999999.
			_counter	= new NumericCount(0, 99999999);
			_counter.SetNumeric(_gem);
			
			_setCountNum(AScomp.toInt(_counter.GetNumeric()));
		}

		update();
	}

	/// <summary>
	/// 解放
	/// </summary>
	public	void	release()
	{
		if (_counter != null)
		{
			_counter.Release();
		}
		
		_counter	= null;
		if (_mc != null && _mc.parent != null) { _mc.parent.removeChild(_mc); }		_mc	= null;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public	void	update()
	{
		// エメラ更新監視
		int	gem			= ProfileSystem.m_profileUser.m_gem;
		// ResetAnimation runs first, so a change in mid-tween restarts from the last target rather
		// than from the value on screen.
		if (_gem != gem)
		{
			_counter.ResetAnimation();
			_counter.AddAnimation(_gem, gem, _CHANGE_FRAME);
			_gem	= gem;
		}

		// 処理
		_isUpdate			= _counter.Step();
		
		// エメラ表示設定
		if (_isUpdate == true)
		{
			_setCountNum(AScomp.toInt(_counter.GetNumeric()));
		}
	}
	
	/// <summary>
	/// カウント数設定
	/// </summary>
	private void _setCountNum(int val)
	{
		{
			TextControl.setText(_mc.getChildByName("numDt") as TextField, "" + val, false);
		}
	}
	
    /// <summary>
    /// アニメーション終了チェック
    /// </summary>
    /// <returns></returns>
	public	bool	isAnimDone()
	{
		// This always returns true, even while the count is still animating.
		return true;
	}
}
