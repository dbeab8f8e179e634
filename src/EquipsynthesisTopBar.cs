/*
 * Builds the equipment-synthesis title bar from the "titleBarMc" resource under the given parent,
 * and wraps it in an InStayOutClip that slides it in and out. The back button and the Android back
 * key both lead to the caller's callback. open slides in and enables the button, and close slides
 * out and disables it. m_bEnd and m_bStay expose the slide state, and release tears everything
 * down.
 */
using pumpkin.display;

public class EquipsynthesisTopBar
{
	//Android用バックキー
	private AndroidBackKey _backkey = null;
	
	//----------------------------------------
	// ベースムービー.
	//----------------------------------------
	MovieClip _baseMc = null;
	
	//----------------------------------------
	// スライド.
	//----------------------------------------
	InStayOutClip _isoMc = null;
	
	//----------------------------------------
	// ボタン.
	//----------------------------------------
	ButtonBase	_backBtn = null;
	
	//----------------------------------------
	// コールバック
	//----------------------------------------
	// ボタン.
	ZnCallback.DefaultCallback _cbBackButton = null;
	
	/// <summary>
	/// バー初期化
	/// </summary>
	/// <param name="parent"></param>
	public EquipsynthesisTopBar(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbBackButtonFunction)
	{
		_baseMc = ResourceManager.getInstance().createResource("titleBarMc" , EquipSynthesizeMain.fileName );
		parent.addChild( _baseMc );
		
		// スライド.
		_isoMc = new InStayOutClip( _baseMc, false );
		
		//ボタンを作成
		_backBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("titleMc.backBtn"),
			             new ZnCallback.ButtonCallback(cbBackButton), null, null);
		// The button stays disabled until open() runs.
		setEnable(false);
		
		//タイトル文言
		TextControl.setIdText(_baseMc.getChildByTree("titleMc.titleMc.textDt"), 2014, false, true);
		
		// ボタン文言
		TextControl.setIdText(_baseMc.getChildByTree("titleMc.backBtn.textMc.textDt") , 3  , false, true );
		setBackBtntextById( 3 );
		
		//コールバック
		_cbBackButton = cbBackButtonFunction;
		
		//デフォルトの戻るボタンを非表示
		ProcessMain.getInstance().openStatusBar(_baseMc.getChildByTree("titleMc"));
		
		//Android用バックキーイベント登録
		_backkey = new AndroidBackKey(this, 0);
		//戻るボタン登録
		_backkey.addBackKeyButton(_backBtn);
	}
	
	/// <summary>
	/// バー内開放
	/// </summary>
	public void release()
	{
		// Undoes construction: back key, status bar, button, slide, then the movie.
		if(_backkey != null)
		{
			_backkey.release();
		}
		_backkey= null;
	
		//デフォルトの戻るボタンを表示に戻す
		ProcessMain.getInstance().closeStatusBar();
		
		//ボタン破棄
		if(_backBtn != null)
		{
			ButtonManager.getInstance().delButton(_backBtn , true );
			_backBtn = null ;
		}
		
		//スライド破棄
		if ( _isoMc != null )
		{
			_isoMc.release() ;
		}
		_isoMc = null ;
		
		//ムービー破棄
		if(_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
	}
	
	/// <summary>
	/// 画面クリック操作
	/// </summary>
	/// <param name="bEnable"></param>
	public void setEnable( bool bEnable ) 
	{
		// Does nothing once release has nulled the button.
		if ( _backBtn != null ) _backBtn.enable( bEnable ) ;
	}
	
	// スライドを開く.
	public void open()
	{
		// スライド.
		_isoMc.startIn( null, false ) ;
		setEnable( true ) ;
	}
	// スライドを閉じる.
	public void close()
	{
		// スライド.
		_isoMc.startOut( null, false ) ;
		setEnable( false ) ;
	}
	
	//----------------------------------------
	// 戻るボタン文言を IDで設定
	//----------------------------------------
	public void setBackBtntextById(int msgId)
	{
		if ( _backBtn != null )
		{
			TextControl.setIdText(_backBtn.movie.getChildByTree("textMc.textDt"), msgId, false, true);
		}
	}
	
	public bool m_bEnd
	{
		get
		{
			// Reads _isoMc without a check, so neither property may be read after release.
			return ( _isoMc.m_bEnd ) ;
		}
	}
	public bool m_bStay
	{
		get
		{
			return ( _isoMc.m_bStay ) ;
		}
	}
	
	public AsPoint getBackButtonCenterPos()
	{
		// Global origin of the button clip plus half its size; at (40,10) with size 120×60 this
		// gives (100,40).
		AsPoint pos = new AsPoint(_backBtn.getMc().localToGlobal());

		pos.x += _backBtn.getMc().width / 2f;
		pos.y += _backBtn.getMc().height / 2f;
		return pos;
	}

	//----------------------------
	// コールバック処理
	//----------------------------

	/// <summary>
	/// 戻るボタンを押した時
	/// </summary>
	/// <param name="btn"></param>
	/// <param name="pos"></param>
	private void cbBackButton(ButtonBase btn,AsPoint pos)
	{
		// Forwards to the caller's callback when one was given; the button and position arguments
		// are not passed on.
		if(_cbBackButton != null)
		{
			_cbBackButton();
		}
	}
}
