/*
 * Wraps a ParadeEventBar in a scroll-list row. The bar's detail and push buttons are registered
 * with the row so presses on them go to the buttons. A tap elsewhere counts only while the event
 * has started and has time left. control runs repeatedly: it enables a pre-event once it starts
 * and refreshes the time text.
 */
using pumpkin;
using pumpkin.events;
using pumpkin.display;

using Hashtable = System.Collections.Hashtable;

public class ParadeEventItemBase : ScrollViewItemBase {
	protected ParadeEventBar						_bar = null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
    public ParadeEventItemBase( ProfileEventList profile, ParadeEventListView.callbackEventDetail cbEventDetail ) : base( ResourceManager.getInstance().createResource("eventSeedListBaseBtn", "UserInterface/UI_ParadeEvent.swf") )
	{
		_bar = new ParadeEventBar( _mc, profile, cbEventDetail );

		// Bar buttons exist only in some cases, so each is added only when it was created.
		if( _bar.m_btnDetail != null ) { _addButton( _bar.m_btnDetail ); }
		if( _bar.m_btnPush != null ) { _addButton( _bar.m_btnPush ); }

		// A pre-event that has not started begins disabled; control enables it once it starts.
		if( _bar.m_profile.m_bPreEvent == true && _bar.m_profile.isNotStart() == true ) { enable( false ); }
		else { enable( true ); }

		// 時間の反映
		_bar.updateTime();
	}

	public ProfileEventList m_profile {
		get{ return _bar.m_profile; }
	}

	private void _cbClick( ButtonBase btn, AsPoint pos )
	{
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void release()
	{
		// Buttons are removed before the bar is released, because the bar's release nulls them.
		_delButton( _bar.m_btnDetail );
		_delButton( _bar.m_btnPush );
		_bar.release();
		_bar = null;

		base.release();
	}

	//########################
	// 通常処理
	//########################
	/// <summary>
	/// コントローラ
	/// </summary>
	public override void control()
	{
		ProfileEventList profile = _bar.m_profile;
		if( profile.m_bPreEvent == true && profile.isNotStart() == false ) {
			// 事前開始のものが、通常開始になった
			// ボタンを有効にする
			enable( true );
			// Clearing the flag makes this enabling happen only once.
			profile.m_bPreEvent = false;
		}
		_bar.updateTime();
	}

	/// <summary>
	/// 読み込み後
	/// </summary>
	protected override void _afterLoad()
	{
		_bar.setImage();
		
		base._afterLoad();
	}

    public override void onMouse(AsPoint pos )
    {
		if( _bEnable == true )
		{
			base.onMouse( pos );
		}
		else
		{
			ZnUtils.StopLabel( _mc, "disable" );
		}
    }

    public override void offMouse()
	{
		if( _bEnable == true )
		{
			base.offMouse();
		}
		else
		{
			ZnUtils.StopLabel( _mc, "disable" );
		}
	}

	public override void enable(bool bEnable)
	{
		base.enable( bEnable );

		if( _bEnable == true )
		{
			ZnUtils.StopLabel( _mc, "offMouse" );
		}
		else
		{
			ZnUtils.StopLabel( _mc, "disable" );
		}

		if( _bar.m_btnPush != null )
		{
			_bar.m_btnPush.enable( !bEnable );
		}
	}

	public override bool isTouch( AsPoint pos )
	{
		if( _bar.m_profile.isNotStart() == true )
		{
			return false;
		}

		return base.isTouch( pos );
	}

	public override bool touch( AsPoint pos )
	{
		// The flag starts false for each touch; _checkHitButton sets it true only when no
		// registered button was hit.
		_bCallback = false;

		return base.touch( pos );
	}

	/// <summary>
	/// タッチ
	/// </summary>
	protected override bool _touch()
	{
		if( _bar.m_profile.isNotStart() == true )
		{
			return false;
		}

		// Requires time left. m_time stays 0 until the bar has seen the event running.
		if( _bar.m_time > 0 ) { return true; }
		return false;
	}

	/// <summary>
	/// 長押し
	/// </summary>
	protected override bool _longTouch()
	{
		return false;
	}

	/// <summary>
	/// タッチダウン
	/// </summary>
	protected override bool _touchDown()
	{
		return false;
	}

	/// <summary>
	/// スクロールサイズ
	/// </summary>
	protected override float _getScrollSize()
	{
        return _baseSpr.height;
	}

	protected override bool _checkHitButton( AsPoint pos )
	{
		bool bHit = base._checkHitButton( pos );
		if( bHit == false ) {
			_bCallback = true;
		}
		return bHit;
	}

	public void resetTouch()
	{
		_touchEnd( null );
	}
}
