/*
 * Runs the login bonus screen as a phase machine that the owner advances by calling control() each
 * frame. The screen loads its assets, builds a grid of reward days from the profile's login bonus
 * data, stamps the day being claimed and shows a received message. It may then switch to the next
 * month's grid and play out. _step runs a phase's one-time setup when the phase changes, and
 * control dispatches to that phase's per-frame handler. Taps arrive through _cbSkip, and closing a
 * message moves on to the phase setMessage stored. The owner polls isEnd, and release unregisters
 * input and clears the profile's held login bonus.
 */
using pumpkin.display;
using pumpkin.events;
using System.Collections;

// *
// * ログインボーナスイベント
// *
// * _Scripts/_GameSystem/_Sequence/GameMain/LoginBonus.cs

public class LoginBonus : EventDispatcherEx
{
	/// <summary>
	/// Phase IDs in the order the screen normally passes through them; _step and control switch on
	/// these values, and isEnd reports _PHASE_END.
	/// </summary>
	const int _PHASE_NONE = 0;
	const int _PHASE_LOADING = 1;
	const int _PHASE_IN = 2;
	const int _PHASE_STAMP = 3;
	const int _PHASE_MESSAGE = 4;
	const int _PHASE_NEXT = 5;
	const int _PHASE_OUT = 6;
	const int _PHASE_END = 7;
	
	/// <summary>
	/// Size handed to createPng for each reward icon placed in a day slot.
	/// </summary>
	const int _ICON_SIZE = 64;													// アイコンの大きさ
	/// <summary>
	/// Highest item slot number in a sheet clip; slots after the last reward up to this one are
	/// hidden by toHideNotUsedDate.
	/// </summary>
	const int _BONUS_PAGE_MAX = 31;

	/// <summary>
	/// Number of reward entries in the current sheet, taken from the profile list in _stepIn;
	/// _stepNext and _stepOut compare the claimed day against it to decide whether the next month's
	/// sheet is shown.
	/// </summary>
	int _currentMonthLastDay;
	int _phase = _PHASE_NONE;													// 画面のフェーズ
	DisplayObjectContainer _parent;
	MovieClip _baseMc = null;
	AndroidBackKey _backkey = null;		// アンドロイドのバックキー判定オブジェクト
	int _seCount = 0;			// スタンプ音再生用カウンター
	int _count = 0;															// カウント
	MovieClip _stampMc;
	/// <summary>
	/// Phase to enter once the current message has played out; set by setMessage and read by
	/// _cbStartOut.
	/// </summary>
	int _nextPhase = 0;
	InStayOutClip _mesAnime = null;											// メッセージ用アニメーション

	const string _swfFile = "UserInterface/UI_LoginBonus.swf";

	public LoginBonus(
		DisplayObjectContainer	parent)
	{
		_parent		= parent;

		// 描画順変更のためにここで呼ぶ
		InputManager.getInstance().addMouseCallback(
			this,														// 第１引数：コールバック関数に渡してほしいオブジェクト(使わない場合はnull指定)
			0,															// 第２引数：入力状態の指定
			null,																// 第３引数：フリック開始コールバック関数(なしのため、null指定)
			_cbSkip,							// 第４引数：タッチ時コールバック関数
			null,																// 第５引数：フリック終了コールバック関数(なし)
			null,																// 第６引数：キャンセル時のコールバック関数(なし)
			0);																// 第７引数：コールバック関数を呼ぶときに引数に渡す値(なし)

		// Loading starts from the constructor, so assets are requested as soon as the object
		// exists; _step runs _stepLoading immediately.
		_step(_PHASE_LOADING);
	}

	//==========================================================================
	// イベント登録の削除処理まわり
	//==========================================================================

	/**
	 * イベント登録したものの削除
	 */
	public override void release()
	{
		// Unregisters the tap handler added in the constructor before the clips it works on are
		// dropped.
		InputManager.getInstance().delMouseCallback(this);
		ProfileSystem.getInstance().clearLoginBonus();		// ログインボーナス一時退避のクリア

		// The base clip exists only once the in phase has run, so a release during loading skips
		// the removal.
		if(_baseMc != null && _baseMc.parent != null){
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;

		_releaseMes();

		// 終始の前に、中で破棄するものは破棄しておく。
		if (_backkey != null) { _backkey.release(); }
		_backkey = null;

		// 親クラスの終了処理を呼ぶ
		base.release();
	}

	/**
	 * 終了状態取得
	 * @return	状態(_PHASE_ENDで true)
	 */
	public bool isEnd()
	{
		return (_phase == _PHASE_END);
	}

	//==========================================================================
	// フェーズ制御
	//==========================================================================
	
	/**
	 * フェーズ変更
	 * @param	phase	変更先ID
	 */
	void _step(int phase)
	{
		// Setting the same phase again does nothing, so each setup method runs once per entry; a
		// setup method may itself call _step and chain into another phase within the same call.
		if(_phase != phase){
			_phase = phase;

			switch (phase) {
			case _PHASE_LOADING:	_stepLoading();	break;
			case _PHASE_IN:			_stepIn();			break;
			case _PHASE_STAMP:		_stepStamp();		break;
			case _PHASE_MESSAGE:	_stepMessage();		break;
			case _PHASE_NEXT:		_stepNext();		break;
			case _PHASE_OUT:		_stepOut();			break;
			case _PHASE_END:		_stepEnd();			break;
			}
		}
	}
	
	 /**
	 * 制御処理
	 */
	public bool control()
	{
		// フェーズ別処理
		switch(_phase){
		case _PHASE_LOADING:	_controlLoading();	break;
		case _PHASE_IN:			_controlIn();		break;
		case _PHASE_STAMP:		_controlStamp();	break;
		case _PHASE_MESSAGE:	_controlMessage();	break;
		case _PHASE_NEXT:		_controlNext();		break;
		case _PHASE_OUT:		_controlOut();		break;
		case _PHASE_END:		_controlEnd();		break;
		}
		
		// Returns true in every case; completion is read through isEnd instead.
		return true;
	}

	//==========================================================================
	// フェーズ別処理
	//==========================================================================

	/**
	 * 画面をタッチしたら出る
	 */
	bool _cbSkip(
		CEvent			cEvent     				// コールバック引数
	){
		// Taps in any other phase are ignored, and the handler returns false in every case.
		switch(_phase){
		// A tap during the fade-in moves to the stamp phase and finishes the stamp at once, so the
		// message is still shown.
		case _PHASE_IN:			_skipIn();				break;
		case _PHASE_STAMP:		_skipStamp();			break;
		case _PHASE_MESSAGE:	_skipMessage();			break;
		}
		return false;
	}
	
	/**
	 * ロードフェーズ：開始
	 */
	void _stepLoading()
	{
		// Requests are made with no callbacks; _controlLoading polls for completion each frame.
		ResourceManager.getInstance().load("Event/Chr/Hand.swf", null, null, false);
		ResourceManager.getInstance().load(_swfFile, null, null, false);
		// システムSEの先頭はログインボーナスSEの予定
		AsSoundManager.getInstance().loadSeResource(29, false);		// ログインボーナスSE１
		AsSoundManager.getInstance().loadSeResource(31, false);		// ログインボーナスSE２
	}

	/**
	 * ロードフェーズ：メイン
	 */
	void _controlLoading()
	{
		// Polled each frame until the resource manager's isLoaded check passes, then the in phase
		// builds the screen.
		if 	(ResourceManager.getInstance().isLoaded("")){
			_step(_PHASE_IN);
		}
	}

	/**
	 * インフェーズ：開始
	 */
	void _stepIn()
	{

		// The claimed day, the sheet labels and both reward lists all come from the profile's
		// login bonus data.
		ProfileLoginBonus profile = ProfileSystem.getInstance().m_profileLoginBonus;
		_baseMc = ResourceManager.getInstance().createResource("loginBonusMc" , _swfFile);
		_parent.addChild(_baseMc);

		_currentMonthLastDay = profile.m_aList.Count;

		// getDay is the day being claimed; _createSheet marks its slot as today and earlier slots
		// as already stamped.
		int getDay = profile.m_getDay;

		// 表ラベルの設定
		ZnUtils.StopLabel(_baseMc.getChildByName("baseMc"), profile.m_sheetName);

		// 表に中身を詰める
		ArrayList aImageLoader = _createSheet(profile.m_aList, _baseMc.getChildByTree("baseMc.itemListMc") as MovieClip, getDay);

		// 今月最後の日であれば次の表を設定
		if(profile.isCurrentMonthLastDay){
			// 表ラベルの設定
			ZnUtils.StopLabel(_baseMc.getChildByName("nextBaseMc"), profile.m_nextSheetName);

			// 表に中身を詰める
			ArrayList aImageLoader2 = _createSheet(profile.m_aNextList, _baseMc.getChildByTree("nextBaseMc.itemListMc") as MovieClip, -1);
		}

		// Nothing advances from here on its own, because _controlIn is empty; the stamp phase is
		// entered through _skipIn when the screen is tapped.
		ZnUtils.playLabel(_baseMc, "in");
		_count = 30;

	}
	/**
	 * インフェーズ：メイン
	 */
	void _controlIn()
	{
	}
	/**
	 * インフェーズ：スキップ
	 */
	void _skipIn()
	{
		// Entering the stamp phase first sets _stampMc, which _skipStamp needs.
		_step(_PHASE_STAMP);
		_skipStamp();
	}
	
	/**
	 * 表の中身を作る
	 */
	ArrayList _createSheet(ArrayList aList, MovieClip sheetMc, int index)
	{
		// Writes the header text into the sheet's parent clip before the day slots are filled.
		TextControl.setText(sheetMc.parent.getChildByTree("textMc.textDt"), MessageManager.getInstance().getMessage(1041), false, true);	// １ヶ月アクセス中
		// ラベルを止める
		if(index != -1){
			ZnUtils.StopLabel(sheetMc, index.ToString());		// ラベルは1始まり
		}

		// Slot numbers start at 1 and follow the list order, so the first reward goes into
		// item1Mc.
		int i = 1;
		ArrayList aImage = new ArrayList();
		foreach(ProfileRewardItem item in aList){
			PngImageLoader pngImage = item.createPng(_ICON_SIZE);
			pngImage.setIconCenter();

			string childName = "item" + i + "Mc";
			MovieClip itemMc = sheetMc.getChildByTree(childName) as MovieClip;

			// 当日であれば目印（受け取っていれば何も追加しなくても良い）
			if(i == index){ 
				// Example: with index 5, slot 5 stops at today and slots 1 to 4 stop at got; later
				// slots keep their default frame.
				ZnUtils.StopLabel(itemMc, "today"); 
			}
			else if(i < index){
				// 受け取り済みだった場合、スタンプを表示する
				ZnUtils.StopLabel(itemMc, "got");
			}

			(itemMc.getChildByTree("iconMc") as DisplayObjectContainer).addChild(pngImage);	
			TextControl.setText(itemMc.getChildByTree("dateTextMc.textDt"), i.ToString());	
			
			aImage.Add(pngImage);
			i++;
		}

		// After the loop i is one past the last filled slot; with 30 rewards it is 31, so only
		// item31Mc is hidden.
		toHideNotUsedDate(sheetMc, i);

		// Returns the icon loaders in slot order.
		return aImage;
	}

	void toHideNotUsedDate(MovieClip sheetMc, int day)
	{
		// Runs up to and including _BONUS_PAGE_MAX, so a start day of 32 or more hides nothing.
		for( int i = day ; i <= _BONUS_PAGE_MAX; i++){
			string childName = "item" + i + "Mc";
			MovieClip itemMc = sheetMc.getChildByTree(childName) as MovieClip;
			itemMc.visible = false;
		}
	}


	/**
	 * スタンプフェーズ：開始
	 */
	void _stepStamp()
	{
		int day = ProfileSystem.getInstance().m_profileLoginBonus.m_getDay;
		// The stamp clip sits inside the claimed day's slot on the current sheet.
		_stampMc = _baseMc.getChildByTree("baseMc.itemListMc.item" + day + "Mc.stampMc") as MovieClip;
		ZnUtils.playLabel(_stampMc, "in");

		// Frame budget is the stamp animation's length plus 30 frames of hold; with a 20-frame
		// stamp the message appears on the 50th control tick.
		_count = _stampMc.getTotalFrames() + 30;
		_seCount = 0;
	}
	/**
	 * スタンプフェーズ：メイン
	 */
	void _controlStamp()
	{
		// The message check comes before the sound check, so setting _count to 1 makes the next
		// call show the message at once.
		_count--;
		if(_count == 0){
			ProfileRewardItem item = ProfileSystem.getInstance().m_profileLoginBonus.getDayItem();

			// A single item, or any item whose type is not 0, uses the name-only message;
			// otherwise the count is formatted in front of the name.
			if(item.m_num == 1 || item.m_type != 0){
				string mes = Printf.printf(MessageManager.getInstance().getMessage(1043), item.getName(false));		// {0}を受け取りました
				// setMessage moves to the message phase, so this branch runs once.
				setMessage( mes, _PHASE_NEXT);
			}else{
				string mes = Printf.printf(MessageManager.getInstance().getMessage(1044), item.m_num, item.getName(false));	// {0}{1}を受け取りました
				setMessage( mes, _PHASE_NEXT);
			}
		}else{
			_seCount++;
			// On the fifth tick of the stamp phase both stamp sounds play and the stamp is moved
			// to its final place.
			if(_seCount == 5){
				AsSoundManager.getInstance().playSe(31, 1.0f, 2, 0);
				AsSoundManager.getInstance().playSe(29, 1.0f, 2, 0);	// ログインボーナスSE
				_stampEnd();
			}
		}
	}

	/**
	 * スタンプを最後のスタンプの位置に移動（押された時）
	 */
	void _stampEnd()
	{
		// Moves the stamp out of its slot into a new sprite placed at the position of the stampNMc
		// template for the claimed day.
		MovieClip itemListMc = (_baseMc.getChildByTree("baseMc.itemListMc") as MovieClip);
		MovieClip stampTemplateMc = (itemListMc.getChildByName("stamp" + ProfileSystem.getInstance().m_profileLoginBonus.m_getDay + "Mc") as MovieClip);
		MovieClip itemTemplateMc = (itemListMc.getChildByName("item" + ProfileSystem.getInstance().m_profileLoginBonus.m_getDay + "Mc") as MovieClip);
		int itemIndex = itemListMc.getChildIndex(itemTemplateMc);

		Sprite swapSprite = new Sprite();
		// Inserted at the index just before the day's item clip in itemListMc's child list.
		itemListMc.addChildAt(swapSprite, itemIndex - 1);
		swapSprite.addChild(_stampMc);

		swapSprite.x = stampTemplateMc.x;
		swapSprite.y = stampTemplateMc.y;
	}


	/**
	 * スタンプフェーズ：スキップ
	 */
	void _skipStamp()
	{
		// Jumps the stamp to its end frame and moves it into place, then runs one tick with _count
		// at 1 so the message shows straight away; the stamp sounds play only if the fifth tick
		// had already been reached.
		ZnUtils.playLabel(_stampMc, "end");
		_stampEnd();
		_count = 1;
		_controlStamp();		// 表示を整えるためにもう一回呼んでおく
	}

	/**
	 * メッセージフェーズ：開始
	 */
	void _stepMessage()
	{
	}
	/**
	 * メッセージフェーズ：メイン
	 */
	void _controlMessage()
	{
	}

	/**
	 * メッセージを画面に表示する
	 * @param mes		表示するメッセージ
	 */
	void setMessage(string mes, int nextPhase)
	{
		// Stored so _cbStartOut knows where to go after the message's out animation.
		_nextPhase = nextPhase;

		// The message clip is created on the first call and reused for later messages, with only
		// its text replaced.
		if( _mesAnime == null) {
			_mesAnime = new InStayOutClip(ResourceManager.getInstance().createResource("systemMessageMc" , _swfFile), false);
		}
		TextControl.setText(_mesAnime.m_mc.getChildByTree("textMc.textDt"), mes, false, true);
		_parent.addChild(_mesAnime.m_mc);
		_mesAnime.startIn(null, false);
		// Entering the message phase stops the stamp and next handlers from firing again while the
		// message is up.
		_step(_PHASE_MESSAGE);
	}

	/**
	 * メッセージフェーズ：スキップ
	 */
	void _skipMessage()
	{
		// 段階入力
		// ステイかつ入力待ちの段階なら、次へ進む
		if(_mesAnime.m_bStay == true){
			// Taps during the message's in or out animation are ignored; the click sound and out
			// animation start only in the stay state.
			AsSoundManager.getInstance().playSe(17, 1.0f, 2, 0);
			_mesAnime.startOut(new InStayOutClip.EndCallback(_cbStartOut), false);
		}
	}

	//------------------------------------------------------
	/// アウトアニメーション終了時に呼ばれるコールバック
	//------------------------------------------------------
	protected void _cbStartOut(InStayOutClip wnd)
	{
		// Runs when the out animation ends; the clip is detached but kept in _mesAnime for reuse.
		_parent.removeChild(_mesAnime.m_mc);
		// Either the next phase after the stamp message or the out phase after the next-month
		// message.
		_step(_nextPhase);
	}

	/**
	 * メッセージ関連を閉じる
	 */
	private void _releaseMes()
	{
		if(_mesAnime != null){
			_mesAnime.release();
			_mesAnime = null;
		}
	}

	/**
	 * ネクストフェーズ：開始
	 */
	void _stepNext()
	{
		// Claiming a day before the sheet's last entry goes straight to the out phase; on the last
		// entry the base clip plays next to bring in the next month's sheet. Example: with 30
		// entries, day 12 goes out and day 30 plays next.
		if(ProfileSystem.getInstance().m_profileLoginBonus.m_getDay < _currentMonthLastDay){
			_step(_PHASE_OUT);
		}else{
			ZnUtils.playLabel(_baseMc, "next");
		}
	}

	
	/**
	 * ネクストフェーズ：メイン
	 */
	void _controlNext()
	{
		// Polled each frame until the next animation reaches stay2, then shows the follow-up
		// message, which leads to the out phase.
		if(_baseMc.currentLabel == "stay2"){
			setMessage(MessageManager.getInstance().getMessage(1045), _PHASE_OUT);
		}

	}

	//------------------------------------------------------
	
	/**
	 * アウトフェーズ：開始
	 */
	void _stepOut()
	{
		// Uses the same day test as _stepNext to pick the out animation that matches the sheet on
		// screen.
		if(ProfileSystem.getInstance().m_profileLoginBonus.m_getDay < _currentMonthLastDay){
			ZnUtils.playLabel(_baseMc, "out");
		}else{
			ZnUtils.playLabel(_baseMc, "out2");
		}
	}
	/**
	 * アウトフェーズ：メイン
	 */
	void _controlOut()
	{
		// The final label of either out animation ends the screen.
		if(_baseMc.currentLabel == "end" || _baseMc.currentLabel == "end2"){
			_step(_PHASE_END);
		}
	}

	//------------------------------------------------------
	
	/**
	 * エンドフェーズ：開始
	 */
	void _stepEnd()
	{
	}
	/**
	 * エンドフェーズ：メイン
	 */
	void _controlEnd()
	{
	}
}
