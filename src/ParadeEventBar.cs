/*
 * Builds and drives one event bar. ParadeEventBar fills a movie clip from a ProfileEventList with
 * the title, colors, target name, buttons, team and special-rule marks, banner and bonus monsters,
 * and hands the time text to ParadeEventDispTime. The owner calls updateTime repeatedly so the
 * text follows the event's phase, and calls release when done. ParadeEventDispTime picks one of
 * three text areas and shows the start date, the remaining time or the ended text.
 * ParadeEventItemSub is a scroll-list row for one level of an event; its enabled state sets its
 * label and whether a tap counts.
 */
using System;
using System.Collections.Generic;

using pumpkin;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;
using pumpkin.tween;
using pumpkin.geom;

using UnityEngine;

/// <summary>
/// イベントバー
/// </summary>
public class ParadeEventBar {
    private ProfileEventList                                        _profile = null;
	private ButtonBase												_btnDetail = null;
	private ButtonBase												_btnPush = null;
	private PngImageLoader											_banner = null;
    private ParadeEventListView.callbackEventDetail _cbEventDetail = null;
    private MovieClip                                               _mc = null;                 // 一覧用表示エリア
	private ParadeEventDispTime										_dispTime = null;			// 残り時間等
	protected SlayerMonsterIconView									_slayerView = null;
	private string													_restText = null;
	private ParadeEventSpecialEventComponent						_specialEventComponent = null;

    /// <summary>
    /// Label names indexed by m_eventKind, so only kinds 0 to 5 are valid; any other kind makes the
    /// list index throw in _setInit.
    /// </summary>
    private List<string>                                            _LABEL_COLOR = new List<string>(){ "color4", "color1", "color3", "color5", "color2", "color1" };

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ParadeEventBar( MovieClip mc, ProfileEventList profile, ParadeEventListView.callbackEventDetail cbEventDetail, bool bDecoration = false )
    {
        _profile = profile;
        _mc = mc;
        _cbEventDetail = cbEventDetail;

        _dispTime = null;
        _specialEventComponent = new ParadeEventSpecialEventComponent();

        // _setInit needs _profile and _mc already set, and it creates _dispTime last, which the
        // updateTime call below requires.
        _setInit( bDecoration );

		updateTime();
    }
	
	/// <summary>プロファイルイベントリストの取得</summary>
	public ProfileEventList m_profile {
		get{ return _profile; }
    }
	/// <summary>ボタンの取得</summary>
	public ButtonBase m_btnDetail {
		get{ return _btnDetail; }
    }
	/// <summary>プッシュボタンの取得</summary>
	public ButtonBase m_btnPush {
		get{ return _btnPush; }
    }
	/// <summary>タイム</summary>
	public int m_time {
		// Gives the remaining seconds last computed while the event was running, or 0 before any
		// such update; the value is not reset when the event ends.
		get{ return (_dispTime != null ? _dispTime.m_time : 0); }
    }

	/// <summary>
	/// Releases the owned parts, then detaches _mc from its parent. After this, updateTime and
	/// setImage must not be called because _dispTime and _mc are null.
	/// </summary>
	public void release()
	{
        if( _slayerView != null ) { _slayerView.release(); }
        _slayerView = null;

		if( _dispTime != null ) { _dispTime.release(); }
		_dispTime = null;

		if( _btnDetail != null ) { _btnDetail.release(); }
		_btnDetail = null;

		if( _btnPush != null ) { _btnPush.release(); }
		_btnPush = null;

		if( _banner != null ) { _banner.release(); }
		_banner = null;

		ZnUtils.removeParent( _mc );
		_mc = null;
	}

    // 初期化
    private void _setInit( bool bDecoration )
    {
		// イベント名
        TextControl.setText( _mc.getChildByTree("baseMc.seedNameMc.textDt"), _profile.getTitle() );

		// 説明色の設定
        ZnUtils.StopLabel( _mc.getChildByTree("baseMc.mainListSeatMc"), _LABEL_COLOR[_profile.m_eventKind] );

        // 絵文字
        ZnUtils.StopLabel(_mc.getChildByName("BarIcon"), _LABEL_COLOR[_profile.m_eventKind]);

		// 説明
        TextControl.setText( _mc.getChildByTree("InformationTextMc.textDt"), _profile.m_comment );

		// 対象名
		string objectName = string.Empty;
		// Only kinds 0 and 4 (an item) and kind 3 (a monster) have a target name; any other kind,
		// or a missing item or monster, leaves the text empty.
		switch( _profile.m_eventKind ) {
		case 0:
		case 4:
			if( _profile.m_itemInfo != null ) {
                ProfileItemData item = ProfileSystem.m_pItemDataManager.getItemObject( _profile.m_itemInfo );
                objectName = item.m_name;
			}
			break;
		case 3:
			if( _profile.m_mons != null ) {
				objectName = _profile.m_mons.m_nick;
			}
			break;
		}
        // The detail button is created under the same conditions that produced a name here; in
        // every other case it is hidden.
        TextControl.setText( _mc.getChildByTree("detailsMc.textDt"), objectName );

        // 詳細ボタン
        if( (( _profile.m_eventKind == 4 || _profile.m_eventKind == 0 ) && _profile.m_itemInfo != null) ||
            ( _profile.m_eventKind == 3 && _profile.m_mons != null) ) { _btnDetail = new ButtonBase( _mc.getChildByName("detailBtn"), _cbClickDetail ); }
        else { _mc.getChildByName("detailBtn").visible = false; }
		
		// PUSHボタン
		if( _profile.isNotStart() == true )
		{
			// The notification toggle exists only before the event starts, and its check icon
			// mirrors whether a local notification is registered for this event.
			_btnPush = new ButtonBase( _mc.getChildByTree("checkBtn"), _cbClickPush );
			TextControl.setIdText( _btnPush.movie.getChildByTree("textMc.textDt"), 1912, false, true );

            // The notification id is the event id plus the start time. For example, event 7
            // starting at 1000 gives 1007. _cbClickPush builds the id the same way, so the icon
            // and the registration agree.
            int registerPushId = _profile.m_eventId + _profile.m_startTime;

            if ( PushNotificationPlugin.IsRegisteredLocalPushNotification( registerPushId )) {
                _btnPush.movie.getChildByTree( "checkIcon" ).visible = true;
            }
            else {
                _btnPush.movie.getChildByTree( "checkIcon" ).visible = false;
            }
		}
		else
		{
			_mc.getChildByTree("checkBtn").visible = false;
		}

        // チーム戦のアイコン表示設定
        DisplayObject teamIconMc = _mc.getChildByTree("baseMc.mainListSeatMc.teamIconMc");
		// Special team events get the "teamSP" label and plain team events get "term"; all other
		// events hide the icon.
		if( _profile.m_bSpecialEvent == true && _profile.m_bTeamEvent == true ) {
			ZnUtils.StopLabel( teamIconMc, "teamSP" );
			teamIconMc.visible = true;
		}
		else if( _profile.m_bTeamEvent == true ) {
			ZnUtils.StopLabel( teamIconMc, "term" );
			teamIconMc.visible = true;
		}
		else {
			teamIconMc.visible = false;
		}

		// 特別ルールの有無を識別
		if( _profile.m_bSpecialEvent == true ) {
			DisplayObjectContainer sMc = _mc.getChildByName( "teamSPInfoMc" ) as DisplayObjectContainer;
			// The special-rule panel is shown only when the component accepts the grade info; for
			// non-special events it is left untouched.
			if( _specialEventComponent.setDataToDiplayObject( sMc, _profile.m_gradeInfo ) == true ) {
				sMc.visible = true;
			}
			else {
				sMc.visible = false;
			}
		}

		// デコレーションの有無
        _mc.getChildByTree("baseMc.DecorationMc").visible = bDecoration;

        // ボーナスモンスター
        _slayerView = new SlayerMonsterIconView( _mc.getChildByTree("bonusMonsterMc") as MovieClip, _profile.m_slayerParam );

		// Created last because updateTime, which the constructor calls right after _setInit, reads
		// it.
		_dispTime = new ParadeEventDispTime( _profile.m_startTime, _profile.m_endTime, _mc );
    }

	/// <summary>
	/// 詳細ボタンのクリックコールバック
	/// </summary>
	private void _cbClickDetail( ButtonBase btn, AsPoint pos )
	{
		// Hands the whole profile to the owner's callback.
		_cbEventDetail( _profile );
	}

	/// <summary>
	/// 通知クリックコールバック
	/// </summary>
	private void _cbClickPush( ButtonBase btn, AsPoint pos )
	{
		// Current time in epoch seconds, so it can be compared with m_startTime.
		int nowTime = AScomp.toInt( new AsDate().time/1000 );
		// Once the start time has passed, only the check icon is flipped; no notification is added
		// or removed.
		if( nowTime > _profile.m_startTime )
		{
			// イベント時間を過ぎている
			if( _btnPush.movie.getChildByTree( "checkIcon" ).visible == false )
			{
				_btnPush.movie.getChildByTree( "checkIcon" ).visible = true;
			}
			else
			{
				if( _btnPush.movie.getChildByTree( "checkIcon" ).visible == true )
				{
					_btnPush.movie.getChildByTree( "checkIcon" ).visible = false;
				}
			}
		}
		else
		{
			// Uses the same id as _setInit. If no notification is registered, one is scheduled for
			// the start time with messages 2158 and 2159 (the latter filled with the event name)
			// and the icon is shown. Otherwise the notification is removed and the icon is hidden.
			int registerPushId = _profile.m_eventId + _profile.m_startTime;
            if( PushNotificationPlugin.IsRegisteredLocalPushNotification( registerPushId ) == false ) {
				// OFF
				string title		= MessageManager.getInstance().getMessage( 2158 );
				string message		= Printf.printf( MessageManager.getInstance().getMessage( 2159 ), _profile.m_name );
				
				AsDate paradeOpenDate = ZnUtils.unixTime2Date( _profile.m_startTime );
				title		= MessageManager.getInstance().getMessage( 2158 );
				message		= Printf.printf( MessageManager.getInstance().getMessage( 2159 ), _profile.m_name );
				// The month gets +1 because System.DateTime takes months 1 to 12; the date
				// formatting below applies the same shift.
				PushNotificationPlugin.RegistLocalPushNotification(
					registerPushId,
					new System.DateTime(
						paradeOpenDate.fullYear, 
						paradeOpenDate.month+1, 
						paradeOpenDate.date,
						paradeOpenDate.hours,
						paradeOpenDate.minutes,
						paradeOpenDate.seconds),
					title, 
					message 
				);
				_btnPush.movie.getChildByTree( "checkIcon" ).visible = true;
            }
            else {
				// ON
				PushNotificationPlugin.UnregistLocalPushNotification( registerPushId );
				_btnPush.movie.getChildByTree( "checkIcon" ).visible = false;
			}
		}
	}

	public void setImage()
	{
		// Loads a banner only when the profile names an image and places it under the imageNull
		// holder. The constructor does not call this, so the owner must call it.
		if( _profile.m_image != string.Empty ) {
			_banner = new PngImageLoader( _profile.m_image );
            (_mc.getChildByTree("baseMc.mainListSeatMc.imageNull") as DisplayObjectContainer).addChild( _banner );
		}
	}

	/// <summary>
	/// 時間の更新
	/// </summary>
	public void updateTime()
	{
		// Requires _dispTime, so it must not be called after release.
		_dispTime.updateTime();
	}
}

/// <summary>
/// 時間の表示
/// </summary>
class ParadeEventDispTime {
	/// <summary>
	/// Start and end are epoch seconds, compared with ProfileSystem's current epoch time.
	/// </summary>
	protected int			_startTime = -1;
	protected int			_endTime = -1;
	protected MovieClip		_mc = null;
	/// <summary>
	/// Remaining seconds from the last running-phase update, used to skip rebuilding text when
	/// nothing changed.
	/// </summary>
	protected int			_time = 0;
	/// <summary>
	/// Last text written, so _setRestTimeText touches the display only when the text changes.
	/// </summary>
	protected string		_restText = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ParadeEventDispTime( int startTime, int endTime, MovieClip mc )
    {
        _startTime	= startTime;
        _endTime	= endTime;
        _mc = mc;
		_time = 0;
		// Starting from an empty string means the first non-empty text is always written.
		_restText = string.Empty;
    }

    /// <summary>
    /// 現在のタイム
    /// </summary>
    public int m_time {
		get{ return( _time ); }
    }

	/// <summary>
	/// 破棄
	/// </summary>
    public void release() {}

	/// <summary>
	/// 時間の更新
	/// </summary>
	public virtual void updateTime()
	{
		MessageManager mm = MessageManager.getInstance();
		// Phases: now at or before the start shows the schedule on the second line; now at or
		// after the end shows the ended text; otherwise the remaining seconds are shown.
		if( ProfileSystem.getInstance().getNowEpochTime() <= _startTime )
		{
			// イベント開始前
			// 開催時間
			_setRestTimeText( _beforeHoldingDate( mm ), _DISP_TYPE.LINE2 );
		}
		else
		if( ProfileSystem.getInstance().getNowEpochTime() >= _endTime )
		{
			// イベント終了
			_setRestTimeText( _afterHoldingDate( mm ), _DISP_TYPE.LINE1 );
		}
		else
		{
			// イベント中
			int time = _endTime - ProfileSystem.getInstance().getNowEpochTime();
			// Texts are rebuilt only when the remaining seconds differ from the last call.
			if( _time != time )
			{
				// In the same units as time. For example, 6,000,000 remaining exceeds 5,184,000
				// and uses message 1905 in the center area, while 100,000 uses message 1906 on the
				// first line.
				int endlessTime = 5184000;
				if( endlessTime < time ) {
					// 一定期間以上ならエンドレス
					_setRestTimeText( Printf.printf( mm.getMessage( 1905 ), _restDay( time ) )
                        , _DISP_TYPE.ENDLESS );
				}
				else {
					_setRestTimeText( Printf.printf( mm.getMessage( 1906 ), _restDay( time ) ), _DISP_TYPE.LINE1 );
				}
				_time = time;
			}
		}
	}

	/// <summary>
	/// 開催前
	/// </summary>
	protected virtual string _beforeHoldingDate( MessageManager mm )
	{
		// Epoch seconds are multiplied by 1000 for AsDate.
		AsDate startTime	= new AsDate( AScomp.toDouble( _startTime )*1000 );
		AsDate endTime		= new AsDate( AScomp.toDouble( _endTime )*1000 );
		string restText		= string.Empty;
		// If start and end fall on the same calendar day, message 1902 gets one date with both
		// times; otherwise message 1903 gets two full dates. Months are shown +1.
		if( startTime.fullYear == endTime.fullYear && startTime.month == endTime.month && startTime.date == endTime.date ) {
			restText = Printf.printf( mm.getMessage( 1902 ), 
						startTime.fullYear, startTime.month+1, startTime.date, 
						startTime.hours, startTime.minutes, endTime.hours, endTime.minutes );
		}
		else {
			restText = Printf.printf( mm.getMessage( 1903 ), 
						startTime.fullYear, startTime.month+1, startTime.date, startTime.hours, startTime.minutes, 
						endTime.fullYear, endTime.month+1, endTime.date, endTime.hours, endTime.minutes );
		}
		return( restText );
	}

	/// <summary>
	/// 開催後
	/// </summary>
	protected virtual string _afterHoldingDate( MessageManager mm )
	{
		return mm.getMessage( 1908 );
	}

	/// <summary>
	/// 開催中
	/// </summary>
	protected virtual string _holdingDate( MessageManager mm, int time )
	{
		return Printf.printf( mm.getMessage( 1906 ), _restDay( time ));
	}

	/// <summary>
	/// 開催中
	/// </summary>
	protected virtual string _endlessText( MessageManager mm, int time )
	{
		return Printf.printf( mm.getMessage( 1905 ), _restDay( time ));
	}

	/// <summary>
	/// 日付設定
	/// </summary>
	protected void _setRestTimeText( string restText, _DISP_TYPE type )
	{
		// Runs only when the text differs. It clears all three areas first so only one shows text,
		// then chooses the area by type.
		if( _restText != restText )
		{
			_resetRestTimeText();

			// 表示エリアの選択
			DisplayObject text = null;
			if( type == _DISP_TYPE.LINE1 ) {
				text = _mc.getChildByTreeNullable( "timeMc.textDt" );
			}
			else if( type == _DISP_TYPE.LINE2 ) {
				text = _mc.getChildByTreeNullable( "time2Mc.textDt" );
			}
			else {
				text = _mc.getChildByTreeNullable( "timeCenterMc.textDt" );
			}
			//予備で探す
			if(text == null){
				text = _mc.getChildByTree( "timeMc.textDt" );
			}
			if(text == null){
				text = _mc.getChildByTree( "time2Mc.textDt" );
			}
			if(text == null){
				text = _mc.getChildByTree( "timeCenterMc.textDt" );
			}
			DebugUtil.assert( text != null, "テキストの表示エリアが無い - ParadeEventTispTime" );
			// When no area is found the text is not recorded, so the next call tries again.
			if(text == null)
			{
				return;
			}

			// 設定
			TextControl.setText( text, restText );
			_restText = restText;
		}
	}

	/// <summary>
	/// 開催時間テキストリセット
	/// </summary>
	private void _resetRestTimeText()
	{
		// Clears only the areas that exist in this clip.
		if(_mc.getChildByTreeNullable( "timeMc.textDt" ) != null){
			TextControl.setText( _mc.getChildByTree( "timeMc.textDt" ), string.Empty );
		}
		if(_mc.getChildByTreeNullable( "time2Mc.textDt" ) != null){
			TextControl.setText( _mc.getChildByTree( "time2Mc.textDt" ), string.Empty );
		}
		if(_mc.getChildByTreeNullable( "timeCenterMc.textDt" ) != null){
			TextControl.setText( _mc.getChildByTree( "timeCenterMc.textDt" ), string.Empty );
		}
	}
	
	/// <summary>
	/// 日数
	/// </summary>
	protected virtual string _restDay( int time )
	{
		MessageManager mm = MessageManager.getInstance();

		string restText = string.Empty;
		// Uses the first positive element among the first two of the array from ZnUtils.sec2date,
		// else the third, each with its own message. For example, an array of 0, 5, 30 uses
		// message 1900 with 5.
		int[] date = ZnUtils.sec2date( time );

		if( date[0] > 0 )
		{
			restText = Printf.printf( mm.getMessage( 1899 ), date[0] );
		}
		else
		if( date[1] > 0 )
		{
			restText = Printf.printf( mm.getMessage( 1900 ), date[1] );
		}
		else
		{
			restText = Printf.printf( mm.getMessage( 1901 ), date[2] );
		}

		return( restText );
	}

	/// <summary>
	/// タイプ
	/// </summary>
	protected enum _DISP_TYPE {
		LINE1,
		LINE2,
		ENDLESS,
	}
}

/// <summary>
/// サブーアイテム
/// </summary>
public class ParadeEventItemSub : ScrollViewItemBase {
	private ProfileEventList _profile = null;
	private ProfileEventLevel _level = null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ParadeEventItemSub( ProfileEventList profile, ProfileEventLevel level ) : base( ResourceManager.getInstance().createResource( "eventSeedListSubBtn", "UserInterface/UI_ParadeEvent.swf" ) )
	{
		_profile	= profile;
		_level		= level;

		// The row shows the level name, the stamina after message 2098, the needed level through
		// message 1909 in full-width digits, and the clear stamp when m_bClear is set.
		TextControl.setText(_mc.getChildByTree( "classNameMc.textDt" ),	_level.m_name );
		TextControl.setText(_mc.getChildByTree( "staminaNumMc.textDt" ), MessageManager.getInstance().getMessage( 2098 ) + _level.m_stamina);
		TextControl.setText(_mc.getChildByTree( "textMc.textDt" ), Printf.printf( MessageManager.getInstance().getMessage( 1909 ), ZnUtils.str2zenkaku( "" + _level.m_needLevel ) ));

		MovieClip imgMc = _mc.getChildByName( "clearStampMc" ) as MovieClip;
		imgMc.visible	= _level.m_bClear;
	}

	public ProfileEventList		m_profile	{ get{ return _profile;	} }
	public ProfileEventLevel	m_level		{ get{ return _level;	} }

	public override void release()
	{
		base.release();
	}

	/// <summary>
	/// タッチ
	/// </summary>
	protected override bool _touch()
	{
		// A tap counts only while the row is enabled; long press and touch-down never count.
		return _bEnable;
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
		// The scroll size is the height of the row clip.
		return _mc.height;
	}

	public void touchEnd()
	{
		// Ends any touch in progress; ParadeEventListSub calls this on each row before
		// re-enabling.
		_touchEnd( null );
	}

	public override void enable( bool bEnable )
	{
		base.enable( bEnable );

		// Label "offMouse" when enabled, "disable" otherwise.
		if( _bEnable == true ) {
			ZnUtils.StopLabel( _mc, "offMouse" );
		}
		else {
			ZnUtils.StopLabel( _mc, "disable" );
		}
	}

	protected override void _onMouseItem( AsPoint pos )
	{
		// Hover effects run only while enabled, so a disabled row keeps its "disable" look.
		if( _bEnable == true ) {
			base._onMouseItem( pos );
		}
	}
	
	protected override void _offMouseItem()
	{
		if( _bEnable == true ) {
			base._offMouseItem();
		}
	}
}
