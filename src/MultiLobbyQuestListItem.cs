/*
 * Builds one list entry for a multiplayer quest event from a MultiQuestEventData. It picks a small
 * or big banner layout, then fills in the title, stamina cost, first reward icon, banner image,
 * clear marks and an optional required-item panel. Outside the event's start–end window the entry
 * is disabled, and a push button lets the player register or remove a local notification for the
 * start time instead. control is polled to turn the entry on once the window opens and to refresh
 * the time display. Every image loader is kept in _aLoader so release can free them along with the
 * push button and time display.
 */
using pumpkin.display;

using pumpkin.geom;

using System.Collections.Generic;



/**

 * 	MultiLobbyQuestListItem

 */

public class MultiLobbyQuestListItem	: ScrollViewItemBase {

	//===============================================================



	// con、dis

	//===============================================================

	public MultiLobbyQuestListItem( MultiQuestEventData profile )

	{

		_profile = profile;



		// Banner type 0 uses the small button layout. Any other value uses the big banner layout,
		// and only that layout creates _pngAccessSpr, so for type 0 the banner loader below
		// receives a null sprite.
		if ( _profile.m_bannerType == 0 ) {

			construct( ResourceManager.getInstance().createResource( "MultiParadeListBtn", MultiLobbyProcessMain.m_swfName ) );

		}

		else {

			construct( ResourceManager.getInstance().createResource( "MultiParadeListBigBannerBtn", MultiLobbyProcessMain.m_swfName ) );



			_pngAccessSpr = new Sprite();

			MovieClip loadingImage = _mc.getChildByTree("loadingIconNull") as MovieClip;

			loadingImage.addChild( _pngAccessSpr );

		}



		// ドバンクルイベント時間系

		_dispTime	= new ParadeEventDispTime( _profile.m_startTime, _profile.m_endTime, _mc );



		// テキスト

		TextControl.setText( _mc.getChildByTree( "questTitleMc.textDt" ),					_profile.m_title,							false,  true );

		TextControl.setIdText( _mc.getChildByTree( "staminaCostMc.titleMc.textDt" ),		2494,		false, true );

		TextControl.setText( _mc.getChildByTree( "staminaCostMc.numMc.textDt" ),			_profile.m_stamina.ToString(),				false,  true );



		_aLoader = new List<PngImageLoader>();

		

		// 祝砲報酬アイテム

		var rewardItemSetMc = _mc.getChildByTree("rewardItemSetMc") as MovieClip;

		// The reward set is held on frame 1, and only slot rewardItemMc1 is filled.
		ZnUtils.StopLabel(rewardItemSetMc, 1 );



		// 祝砲で貰えるアイテムの画像はリストの最初だけに限る

		ProfileRewardItem rewardItem = profile.m_aReward[0] as ProfileRewardItem;

		// Index 0 is read without a check, so the event must carry at least one reward. m_aReward
		// returns a copy of the list, and the item objects in it are the same ones the event
		// holds.
		MovieClip itemMc = rewardItemSetMc.getChildByTree( "rewardItemMc1" ) as MovieClip;

		ZnUtils.StopLabel(itemMc, "gold");



		PngImageLoader itemLoader = rewardItem.createPng( _ICON_SIZE );

		_aLoader.Add( itemLoader );

		( itemMc.getChildByTree( "itemNull" ) as MovieClip ).addChild( itemLoader );





		// イベント告知バナーの画像

		PngImageLoader bannerLoader	= new PngImageLoader( profile.m_image, null, _pngAccessSpr );

		( _mc.getChildByTree( "imageNull" ) as MovieClip ).addChild( bannerLoader );

		_aLoader.Add( bannerLoader );



		// 開催前の場合はボタンを初期化し、プッシュ通知ボタンにします。

		_bPreEvent = _isNotStart();

		// checkBtn and openMc are opposites: the push button shows only before the window opens,
		// and openMc shows only inside it.
		_mc.getChildByTree( "checkBtn" ).visible			= _bPreEvent;

		_mc.getChildByTree( "openMc" ).visible				= !_bPreEvent;



		// クリア状況の初期化

		List<bool> clearList		= new List<bool>(){ profile.m_bClear, profile.m_bSpeedClear, profile.m_bPerfectClear };

		MovieClip clearSetMc		= _mc.getChildByName( "firstClearSetMc" ) as MovieClip;

		// The three flags map in order to firstClear1Mc..firstClear3Mc. Example: bClear true and
		// bSpeedClear false give firstClear1Mc "clearAlready" and firstClear2Mc "noClear".
		for(int i = 0; i < clearList.Count; i++) {

			MovieClip itemMovie		= clearSetMc.getChildByName( string.Format( "firstClear{0}Mc", i + 1 ) ) as MovieClip;

			string clearLabel	= clearList[i] ? "clearAlready" : "noClear";

			ZnUtils.StopLabel( itemMovie, clearLabel );

		}



		// ドバンクルイベント開始前はプッシュ通知ボタンを表示する

		if ( _bPreEvent == true ) {

			_btnPush			= new ButtonBase( _mc.getChildByTree( "checkBtn" ), _cbClickPush, null, null, null );



			TextControl.setIdText( _btnPush.movie.getChildByTree( "textMc.textDt" ), 1912,	false,  true );



			// ローカルプッシュ通知の有効状態を初期化する

			int signal_unique_id = _profile.m_eventId + _profile.m_startTime;

			// The id is built the same way as in _cbClickPush. Example: eventId 5 and startTime
			// 1000 give id 1005, so the check icon reflects a notification that is already
			// registered.
			if (PushNotificationPlugin.IsRegisteredLocalPushNotification(signal_unique_id) == true) {

				_btnPush.movie.getChildByTree( "checkIcon" ).visible = true;

			}

			else {

				_btnPush.movie.getChildByTree( "checkIcon" ).visible = false;

			}



			// Adding the button to the item lets _getHitButton in touch find it while the entry
			// itself is disabled.
			this._addButton( _btnPush );

		}



		// クエスト受注に追加アイテムが必要か？

		if(_profile.m_requireItem != null) {

			// m_requireItem returns a fresh clone on each read, so it is read once and kept in
			// info.
			MultiRequireItemInfo info = _profile.m_requireItem;



			string itemName		= ProfileSystem.m_pItemDataManager.getItemNameFromId(info.m_category, info.m_id);

			int haveNum			= ProfileSystem.m_profileUser.getItemNum(info.m_category, info.m_id);



			string iconName		= ProfileSystem.m_pItemDataManager.getFileNameFromItemBase( info.m_itemData, 0, true );

			PngImageLoader iconLoader = new PngImageLoader(iconName, null, null);

			(_mc.getChildByTree("keyItemMc.itemNull") as MovieClip).addChild( iconLoader );

			_aLoader.Add( iconLoader );



			string message		= MessageManager.getInstance().getMessage(2491);

			message				= Printf.printf(message, itemName, info.m_num );

			TextControl.setText( _mc.getChildByTree( "keyItemMc.titleMc.textDt" ),		message,	false, true );

			TextControl.setIdText( _mc.getChildByTree( "keyItemMc.numTitleMc.textDt" ),	2492, false, true );

			TextControl.setText( _mc.getChildByTree( "keyItemMc.numMc.textDt" ),		haveNum.ToString(), false, true );



			_mc.getChildByName("lockMc").visible = true;

			string lockLabel = "lock";

			// The lock opens when the player holds at least the required count. Example: need 3,
			// hold 5 gives "unlock"; need 3, hold 2 gives "lock".
			if(info.m_num <= haveNum ) {

				lockLabel = "unlock";

			}

			ZnUtils.StopLabel( _mc.getChildByName("lockMc"), lockLabel );

		}

		else {

			_mc.getChildByName("keyItemMc").visible = false;

			_mc.getChildByName("lockMc").visible = false;

		}



		// The item is disabled before the window opens. Through the enable override this also
		// turns the push button on, because the two are always set to opposite states.
		this.enable( ! _bPreEvent );

		_dispTime.updateTime();

	}



	

	// メンバ

	//===============================================================

	private static int _ICON_SIZE = 64;



	public MultiQuestEventData m_profile {

		get{ return _profile; }

	}





	public override void release()

	{

		this._delButton( _btnPush );



		foreach( PngImageLoader l in _aLoader ) {

			l.release();

		}



		_dispTime.release();



		base.release();

	}



	// まだ開催中でないかどうか

	private bool _isNotStart() {

		int now = ProfileSystem.getInstance().getNowEpochTime();

		// True both before the event starts and after it ends. Example: start 1000 and end 2000
		// give false for now 1500, and true for now 1000 or 2001.
		return	(_profile.m_startTime >= now || _profile.m_endTime < now);

	}



	/// <summary>
	/// Polled each update. It switches the entry from pre-event to enabled only once, because
	/// _bPreEvent is cleared afterwards.
	/// </summary>
	public override void control()

	{

		// 開催前だったが開始した場合はボタンを有効にする

		if(_bPreEvent == true && _isNotStart() == false) {

			// enable(true) also disables the push button through the override, and then the button
			// is hidden.
			this.enable( true );

			_bPreEvent = false;

			_btnPush.visible( false );

		}



		_dispTime.updateTime();

	}



	public override void onMouse( AsPoint pos )

	{

		// While disabled, hover and release keep the "disable" frame, so pointer states cannot
		// overwrite it.
		if(_bEnable == true) {

			base.onMouse( pos );

		}

		else {

			ZnUtils.StopLabel( _mc, "disable", null );

		}

	}



	public override void offMouse()

	{

		if(_bEnable == true) {

			base.offMouse();

		}

		else {

			ZnUtils.StopLabel( _mc, "disable", null );

		}

	}



	public override void enable( bool bEnable )

	{

		// The base updates _bEnable, which this method then reads to pick the frame label. The
		// push button is always set to the opposite state of the item.
		base.enable( bEnable );

		

		if(this._bEnable == true){

			ZnUtils.StopLabel( _mc, "offMouse", null );

		}

		else {

			ZnUtils.StopLabel( _mc, "disable", null );

		}



		if(_btnPush != null) {

			_btnPush.enable( ! bEnable );

		}

	}



	public override bool touch( AsPoint pos )

	{

		// _bCallback is cleared here and set again in _checkHitButton only when the touch misses
		// every button.
		_bCallback = false;



		// ドバンクルイベント開始前はプッシュボタンのみ判定する

		if(_isNotStart() == true && this._getHitButton( pos ) == null) {

			return false;

		}

		

		return base.touch( pos );

	}


	public void resetTouch()

	{

		// Passing null ends any touch in progress without a target. The list calls this before it
		// is re-enabled.
		this._touchEnd( null );

	}

	

	protected override bool _touch()

	{

		// ドバンクルイベント開始前は押せない

		if(_isNotStart() == true) {

			return false;

		}



		// Even inside the window, the touch counts only while _dispTime.m_time is positive.
		if ( _dispTime.m_time > 0 )

		{

			return true;

		}



		return false;

	}

	

	protected override bool _longTouch()

	{

		return false;

	}

	

	protected override bool _touchDown()

	{

		return false;

	}

	

	/// <summary>
	/// The scroll step is the height of this item's base sprite.
	/// </summary>
	protected override float _getScrollSize()

	{

		return _baseSpr.height;

	}

	

	protected override bool _checkHitButton( AsPoint pos )

	{

		bool ret = base._checkHitButton( pos );

		// If no button was hit, the touch is flagged for the item callback instead of a button.
		if ( ! ret )

		{

			_bCallback = true;

		}

		return ret;



	}



	// プッシュ通知ボタン押下時の処理

	private void _cbClickPush( ButtonBase btn, AsPoint pos)

	{

		// The current time comes from AsDate in seconds here, while _isNotStart uses
		// ProfileSystem's epoch time.
		int now_timestamp = AScomp.toInt( new AsDate().time / 1000L );



		// Once the start time has passed, the press only flips the check icon and does not
		// register or remove any notification.
		if ( now_timestamp > _profile.m_startTime ) {

			if ( ! _btnPush.movie.getChildByTree( "checkIcon" ).visible ) {

				_btnPush.movie.getChildByTree( "checkIcon" ).visible = true;

			}

			else if( _btnPush.movie.getChildByTree( "checkIcon" ).visible ) {

				_btnPush.movie.getChildByTree( "checkIcon" ).visible = false;

			}

		}

		else {

			// 開催開始時間に因んでユニークIDを作る(複数のローカルプッシュ通知がかちあうのは回避する)

			int signal_unique_id = _profile.m_eventId + _profile.m_startTime;

			// The press toggles the notification: it registers one if none is set under this id,
			// and otherwise removes it.
			if (PushNotificationPlugin.IsRegisteredLocalPushNotification(signal_unique_id) == false) {



				// 開催開始時間にプッシュ通知させる

				string message = MessageManager.getInstance().getMessage(2158);

				string body = Printf.printf(MessageManager.getInstance().getMessage(2159), _profile.m_title);





				// タイムスタンプから日付と時刻に直す

				AsDate date = ZnUtils.unixTime2Date( _profile.m_startTime );



				message = MessageManager.getInstance().getMessage(2158);

				string push_body = Printf.printf(MessageManager.getInstance().getMessage(2159), _profile.m_title);



				// One is added to date.month, so the code treats AsDate months as zero-based,
				// while System.DateTime expects 1–12.
				PushNotificationPlugin.RegistLocalPushNotification(signal_unique_id, new System.DateTime(date.fullYear, date.month + 1, date.date, date.hours, date.minutes, date.seconds) , message, push_body);



				// OSのプッシュ通知に登録された

				_btnPush.movie.getChildByTree("checkIcon").visible = true;

			}

			else {

				// OSのプッシュ通知から削除された

				PushNotificationPlugin.UnregistLocalPushNotification(signal_unique_id);

				_btnPush.movie.getChildByTree("checkIcon").visible = false;

			}

		}

	}



	private Sprite _pngAccessSpr;

	

	private MultiQuestEventData _profile;

	private ParadeEventDispTime _dispTime;

	private bool			_bPreEvent;

	private List<PngImageLoader> _aLoader;

	private ButtonBase	_btnPush;

}
