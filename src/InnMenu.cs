/// <summary>
/// Runs the inn screen as a phase machine: the owner calls start once, then control every frame
/// until m_bEnd is true, then release. _setPhase runs a phase's _step method once when the phase
/// changes, and control runs the matching _control method on every frame. Loading builds the
/// background, character, title bar, back button and gold counter, then shows the greeting and
/// opens a yes/no window that states the price. Choosing yes sends a NetTaskInn request and fades
/// to black. A jingle plays, and the screen fades back in only after both the jingle has ended and
/// the reply has arrived. Choosing no, or pressing back, leads to a checkout message instead. Both
/// paths end in PHASE_CLOSE, which waits for the closing animations and then sets PHASE_NONE.
/// </summary>
public class InnMenu : CampFacilities
{
	protected enum _PHASE
	{
		PHASE_NONE		,
		PHASE_WAIT		,
		PHASE_MESSAGE	,
		PHASE_LOADING	,
		PHASE_INN_YN	,
		PHASE_FADE_OUT	,
		PHASE_JINGLE	,
		PHASE_FADE_IN	,
		PHASE_CHECKOUT	,
		PHASE_RECOVERY	,
		PHASE_NETWORK_COUNT	,
		PHASE_CLOSE		,
	}
	
	/// <summary>
	/// The character's x position. _controlLoading pairs it with y 288.
	/// </summary>
	protected const float	_CHAR_X = 792f;
	/// <summary>
	/// The frame count is used for both the background and character fade-in when loading ends and
	/// the fade-out in _stepClose.
	/// </summary>
	protected const int	_BACKCHAR_FADE_FRAME = 6;
	/// <summary>
	/// _stepJingle copies this value into _count.
	/// </summary>
	protected const int	_JINGLE_WAIT = 60;
	
	/// <summary>
	/// The character labels are passed with each message. _CHAR_LABEL_SP is used only for the
	/// check-in message, and the normal label for all others.
	/// </summary>
	protected const string	_CHAR_LABEL_NORMAL = "_normal";
	protected const string	_CHAR_LABEL_SP = "_sp";
	
	protected const float	_TEXT_FONT_SIZE = 0.75f;
	protected static AsPoint	_YN_MENU_POS = new AsPoint(1008, 560);

	protected pumpkin.display.DisplayObjectContainer	_parent ;
	protected pumpkin.display.Sprite					_parentTitle ;
	protected pumpkin.display.Sprite					_parentBackChar;
	protected pumpkin.display.Sprite					_parentMesWnd;
	protected pumpkin.display.Sprite					_parentYnWnd;

	/// <summary>
	/// The gold counter is created in _controlLoading, so it is null until loading finishes.
	/// control and release check it for that reason.
	/// </summary>
	protected StatusGoldCounter	_goldCounter;
	/// <summary>
	/// The price is copied from the profile in start. It is shown in the yes/no text and compared
	/// with the player's gold in _onOpened.
	/// </summary>
	protected int				_innPrice;
	protected _PHASE			_phase = _PHASE.PHASE_NONE;
	protected pumpkin.display.MovieClip	_titleMc = null;
	protected ButtonBase 				_outBtn = null;

	protected WindowYesNoWindow						_ynWnd = null;
	protected WindowYesNoWindowConfig				_config = null;

	protected int[]								_aMsgNoId;
	/// <summary>
	/// The phase to enter when the current message finishes. _procEndDispMessage reads it.
	/// </summary>
	protected _PHASE							_msgNextPhase = _PHASE.PHASE_NONE;
	/// <summary>
	/// The id of the background music playing before the fade-out. _controlFadeIn resumes this
	/// track.
	/// </summary>
	protected int								_playBgm;

	protected int								_count;
	/// <summary>
	/// Set only by _cbRecvInn. _controlJingle will not leave the jingle until it is true.
	/// </summary>
	protected bool								_bReceiveStayed = false;
	protected bool								_bStay = false;
	protected MessageWindow2					_messageWindow = null;

	protected NewsEnableController	_newsEnableController;

    private AndroidBackKey _backkey = null;

	/// <summary>
	/// The four layer sprites are added to parent in this order and removed together in release.
	/// The background-and-character and message-window objects are built on their layers right
	/// away; the title bar and gold counter wait until loading ends.
	/// </summary>
	public InnMenu(pumpkin.display.DisplayObjectContainer parent)
	{
		_parent = parent;
		_phase = _PHASE.PHASE_NONE;
		
		_parentBackChar = new pumpkin.display.Sprite();
		_parentMesWnd = new pumpkin.display.Sprite();
		_parentYnWnd = new pumpkin.display.Sprite();
		_parentTitle = new pumpkin.display.Sprite();
		
		_parent.addChild(_parentBackChar);
		_parent.addChild(_parentMesWnd);
		_parent.addChild(_parentYnWnd);
		_parent.addChild(_parentTitle);
		
		_backChar = new BackAndChar(_parentBackChar);
		_mesWnd = new MessageWindow2(_parentMesWnd);

		_bReceiveStayed = false;
		_bStay = false;
		
		_newsEnableController = new NewsEnableController();
	}
	
	/// <summary>
	/// Tears down everything the screen created. The news display is re-enabled in case the screen
	/// closes while _stepInnYn has it turned off. The back button is removed from ButtonManager
	/// before it is released. Child objects are released before their layer sprites are detached
	/// from _parent, and base.release runs last.
	/// </summary>
	public override void release()
	{
        if (_backkey != null)
        {
            _backkey.release();
        }
        _backkey = null;

		if( _newsEnableController != null )
		{
			_newsEnableController.enableNews(true);
			_newsEnableController = null;
		}
		if(_messageWindow!=null){
			_messageWindow.release();
			_messageWindow = null;
		}
		if( _titleMc != null )
		{
			if(_titleMc.parent != null){
				_titleMc.parent.removeChild(_titleMc);
			}
			_titleMc = null;
		}
		if( _outBtn != null)
		{
			ButtonManager.getInstance().delButton(_outBtn, true);	_outBtn.release();		_outBtn = null;
		}
		if( _ynWnd != null )
		{
			_ynWnd.release();	_ynWnd = null;
		}
		if( _mesWnd != null )
		{
			_mesWnd.release();	_mesWnd = null;
		}
		if( _backChar != null )
		{
			_backChar.release();	_backChar = null;
		}
		if( _goldCounter != null )
		{
			_goldCounter.release();	_goldCounter = null;
		}
		if( _parent != null )
		{
			_parent.removeChild(_parentBackChar);
			_parent.removeChild(_parentMesWnd);
			_parent.removeChild(_parentYnWnd);
			_parent.removeChild(_parentTitle);
		}
		
		InputManager.getInstance().delMouseCallback(this);
		base.release();
	}

	/// <summary>
	/// Runs one frame. The current phase's handler runs first, and then the background and
	/// character, the message window, the yes/no window and the gold counter are updated. Each of
	/// those is checked for null because it is created later or cleared by release.
	/// </summary>
	public override void control()
	{
		switch(_phase)
		{
		// メッセージ中
		case _PHASE.PHASE_MESSAGE		:	_controlMessage();		break;
		// ロード中
		case _PHASE.PHASE_LOADING		:	_controlLoading();		break;
		// なとく
		case _PHASE.PHASE_INN_YN		:	_controlInnYn();		break;
		// フェードアウト待ち
		case _PHASE.PHASE_FADE_OUT		:	_controlFadeOut();		break;
		// ジングル
		case _PHASE.PHASE_JINGLE		:	_controlJingle();		break;
		// フェードイン待ち
		case _PHASE.PHASE_FADE_IN		:	_controlFadeIn();		break;
		// チェックアウト
		case _PHASE.PHASE_CHECKOUT		:	_controlCheckOut();		break;
		// 回復処理
		case _PHASE.PHASE_RECOVERY		:	_controlRecovery();		break;
		case _PHASE.PHASE_NETWORK_COUNT	:	_controlNetworkCount();	break;
		// 終了
		case _PHASE.PHASE_CLOSE			:	_controlClose();		break;
		}

		if( _backChar != null ){	_backChar.control();	}
		if( _mesWnd != null ){		_mesWnd.control();		}
		if( _ynWnd != null ){		_ynWnd.control();		}
		
		if( _goldCounter != null ){	_goldCounter.update();	}
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="profFac"></param>
	//--------------------------------------------------------------------
	public override void start(AreaCampFacilitiesProfile profFac)
	{
		// This push is matched by the pop in _controlClose, so the buttons this screen creates are
		// handled separately from those of the screen underneath.
		ButtonManager.getInstance().push();
		
		_profFac = profFac;
		_innPrice = _profFac.m_innPrice;
		
		_setPhase(_PHASE.PHASE_LOADING);
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// 終了したかどうか
	/// </summary>
	//--------------------------------------------------------------------
	public override bool m_bEnd{									get { return _phase == _PHASE.PHASE_NONE;	} }
	
	//--------------------------------------------------------------------
	/// <summary>
	/// AreaFacilitiesProfileから読み込むファイル名リストを作成する
	/// </summary>
	/// <param name="profFac"></param>
	//--------------------------------------------------------------------
	public static System.Collections.ArrayList getRegistFileNameAry(AreaCampFacilitiesProfile profFac)
	{
		// A null profile gives an empty list. Otherwise the list holds the background swf, then
		// the character swf, then the files BackAndChar registers.
		if(profFac != null)
		{
			System.Collections.ArrayList aryFileName = new System.Collections.ArrayList(
				new string[]	{	profFac.m_backSwf,
									profFac.m_charSwf,
							}
			);
			aryFileName.AddRange(BackAndChar.getRegistFileNameArray());
			
			return aryFileName;
		}
		
		return new System.Collections.ArrayList();
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// フェーズの開始
	/// </summary>
	/// <param name="phase"></param>
	//--------------------------------------------------------------------
	protected void _setPhase(_PHASE phase)
	{
		// Setting the phase it already has does nothing, so a _step method runs only once on
		// entry. For example, calling _startMessage while already in PHASE_MESSAGE would not start
		// the new text. PHASE_NONE and PHASE_WAIT have no case and run no step.
		if(_phase != phase)
		{
			_phase = phase;

			switch(_phase)
			{
			// メッセージ中
			case _PHASE.PHASE_MESSAGE		:	_stepMessage();		break;
			// ロード中
			case _PHASE.PHASE_LOADING		:	_stepLoading();		break;
			// なとく
			case _PHASE.PHASE_INN_YN		:	_stepInnYn();		break;
			// フェードアウト待ち
			case _PHASE.PHASE_FADE_OUT		:	_stepFadeOut();		break;
			// ジングル
			case _PHASE.PHASE_JINGLE		:	_stepJingle();		break;
			// フェードイン待ち
			case _PHASE.PHASE_FADE_IN		:	_stepFadeIn();		break;
			// チェックアウト
			case _PHASE.PHASE_CHECKOUT		:	_stepCheckOut();	break;
			// 回復処理
			case _PHASE.PHASE_RECOVERY		:	_stepRecovery();	break;
			case _PHASE.PHASE_NETWORK_COUNT	:	_stepNetworkCount();break;
			// 終了
			case _PHASE.PHASE_CLOSE			:	_stepClose();		break;
			}
		}
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// メッセージNoからラベル付きメッセージを生成する
	/// </summary>
	/// <param name="msgNo"></param>
	/// <param name="label"></param>
	//--------------------------------------------------------------------
	protected System.Collections.ArrayList _createMessageLabelAryByMsgNo(int msgNo, string label)
	{
		// Looks up the text by number in the message set loaded in _stepLoading. MessageUtil then
		// pairs it with the character label, giving entries that can be joined with AddRange.
		string	message = _messageSet.getMessage(msgNo);
	
		return MessageUtil.createMessageLabelAry(message, label);
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// メッセージの表示を開始する
	/// </summary>
	/// <param name="ml"></param>
	//--------------------------------------------------------------------
	protected void _startMessage(System.Collections.ArrayList aML, bool bWaitKey, _PHASE nextPhase)
	{
		// bWaitKey is passed through to the message window. _startSelect passes false, and the
		// check-in, check-in-end and checkout messages pass true.
		_setMessageParam(aML, bWaitKey, _profFac.m_charName, _profFac.m_seMessage);
		// Stored before PHASE_MESSAGE is entered, because _procEndDispMessage moves to this phase
		// when the display ends.
		_msgNextPhase = nextPhase;
		_setPhase(_PHASE.PHASE_MESSAGE);
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// メッセージ表示した時の初期化
	/// </summary>
	//--------------------------------------------------------------------
	protected void _stepMessage()
	{
   		 _startDispMessage();
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// メッセージを表示しているときのコントロール
	/// </summary>
	//--------------------------------------------------------------------
	protected void _controlMessage()
	{
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// メッセージの表示終了したときに呼ばれる
	/// </summary>
	//--------------------------------------------------------------------
	protected override void _procEndDispMessage()
	{
		_setPhase(_msgNextPhase);
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// ロード開始
	/// </summary>
	//--------------------------------------------------------------------
	protected void _stepLoading()
	{
		CommonIndicator.getInstance().show();
		_loadMessage("msg_inn_jpn.xml");
		// Loads the title-bar swf as well as the profile files, because _controlLoading creates
		// TopBarMc from it.
		ResourceManager.getInstance().loadArray(getRegistFileNameAry(_profFac));
		ResourceManager.getInstance().load("main/areamap_ItemShop.swf");
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// ロード中
	/// </summary>
	//--------------------------------------------------------------------
	protected void _controlLoading()
	{
		// Polled every frame. Nothing on screen is built until ResourceManager reports the load
		// complete, and the loading indicator stays up until then.
		if(ResourceManager.getInstance().isLoaded(""))
		{
			CommonIndicator.getInstance().hide();

			AsPoint charPos = new AsPoint(_CHAR_X, 288f);
			_backChar.setBack(_profFac.m_backSwf);
			_backChar.setChar(_profFac.m_charSwf, charPos, null, false);
			_backChar.startFadeIn(_BACKCHAR_FADE_FRAME, null);

			_titleMc = ResourceManager.getInstance().createResource("TopBarMc", "main/areamap_ItemShop.swf");
			_parentTitle.addChild(_titleMc);

			ZnUtils.playLabel(_titleMc, "in");
			TextControl.setText(_titleMc.getChildByTree("titleBarMc.titleMc.textDt"), _commonMessage.getMessage(0));
			// The back button is created disabled. _cbOut acts on a press only while in
			// PHASE_INN_YN.
			_outBtn = ButtonManager.getInstance().createButton(_titleMc.getChildByTree("titleBarMc.backBtn") as pumpkin.display.MovieClip, _cbOut, null );	_outBtn.enable( false );
			TextControl.setIdText(_titleMc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 16, false, true);

			_goldCounter = new StatusGoldCounter(_titleMc.getChildByTree("titleBarMc.goldLayNull"));
			// The device back key is tied to _outBtn, so it goes through the same _cbOut handler.
			_backkey = new AndroidBackKey(this, 0);
			_backkey.addBackKeyButton(_outBtn);
			_startSelect();
		}
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// ロード後初期化
	/// </summary>
	//--------------------------------------------------------------------
	protected void _stepNetworkCount()
	{
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// ロード後処理
	/// </summary>
	//--------------------------------------------------------------------
	protected void _controlNetworkCount()
	{
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// なとく決定
	/// </summary>
	//--------------------------------------------------------------------
	protected void _startSelect()
	{
		// Message 0 and message 2 are joined into one sequence with no key wait. When the sequence
		// ends, the machine moves to PHASE_INN_YN.
		System.Collections.ArrayList	aML = _createMessageLabelAryByMsgNo(0, _CHAR_LABEL_NORMAL);
		aML.AddRange(_createMessageLabelAryByMsgNo(2, _CHAR_LABEL_NORMAL));
		_startMessage(aML, false, _PHASE.PHASE_INN_YN);
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// なとく決定初期化
	/// </summary>
	//--------------------------------------------------------------------
	protected void _stepInnYn()
	{
		// News stays off while the player decides. _stepFadeIn, _stepCheckOut and release turn it
		// back on.
		_newsEnableController.enableNews(false);
		
		_outBtn.enable( false );

		{
			string strYn = MessageManager.getInstance().getMessage(1452);
			// The window text is message 1452 followed by the price and message 110. For example,
			// with a price of 50 the text is message 1452, then "50", then message 110, converted
			// as a whole by str2zenkaku.
			string strGold =  _innPrice + MessageManager.getInstance().getMessage(110);//ゴールド
			string MessageText = ZnUtils.str2zenkaku (strYn + strGold);
			_config = new WindowYesNoWindowConfig();
			_config.addYesNoButton(1, 2);
			_config.addClosedCallback(_onEndCloseInnYn);
			_config.addTexts(new string[]{MessageText});
			_config.addOffsetXY(0f, -90f);
			_ynWnd = new WindowYesNoWindow(_config);
			// The gold check waits until the window has finished opening, so its buttons exist
			// when _onOpened runs.
			_ynWnd.addEventListener("APPEVENT_WND_END_OPEN", _onOpened);
		}
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// ウィンドウ開放終了時処理
	/// </summary>
	//--------------------------------------------------------------------
	protected void	_onOpened( pumpkin.events.CEvent cevent )
	{
		// Disables button 1, the first id given to addYesNoButton, when the player cannot pay.
		// With 40 gold and a price of 50 the button is disabled. With exactly 50 gold it stays
		// enabled, because the test is >=.
		if( ProfileSystem.m_profileUser.m_gold >= _innPrice ){	return;	}
		
		_ynWnd.changeButtonEnableSingle(1, false);
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// なとく決定中
	/// </summary>
	//--------------------------------------------------------------------
	protected void _controlInnYn()
	{
	}
	

	//--------------------------------------------------------------------
	/// <summary>
	/// なとく決定　選択終了
	/// </summary>
	//--------------------------------------------------------------------
	protected void _onEndCloseInnYn(WindowYesNoWindow window)
	{
		// Runs when the yes/no window closes. Yes sends the inn request and then shows message 4
		// while moving toward the fade-out. No moves to checkout right away. In both cases the
		// window is released only at the end, so _stepCheckOut can still check _ynWnd.
		_outBtn.enable( false );
		
		// はい
		if(_ynWnd.m_bWasYes)
		{
			// 回復通信
			NetMediator.getInstance().request(new NetTaskInn(_cbRecvInn));
			System.Collections.ArrayList aML = _createMessageLabelAryByMsgNo(4, _CHAR_LABEL_SP);
			_startMessage(aML, true, _PHASE.PHASE_FADE_OUT);
		}
		// いいえ
		else
		{
			_setPhase(_PHASE.PHASE_CHECKOUT);
		}
		_ynWnd.release();
		_ynWnd = null;
	}
    //--------------------------------------------------------------------
	/// <summary>
	/// 回復通信が返ってきた時
	/// </summary>
	//--------------------------------------------------------------------
	protected void _cbRecvInn(NetResult ret)
	{
		// Records only that a reply came back; the result itself is not examined here.
		_bReceiveStayed = true;
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// なとく中フェードアウト開始時
	/// </summary>
	//--------------------------------------------------------------------
	protected void _stepFadeOut()
	{
		ProcessMain.getInstance().fadeOut(30, Fade.FadeType.Black);
		// The current music id is saved before the music fades, so _controlFadeIn can restart the
		// same track.
		_playBgm = AsSoundManager.getInstance().m_playingBgmId;
		AsSoundManager.getInstance().fadeOutBgm(30);
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// なとく中フェードアウト待ち
	/// </summary>
	//--------------------------------------------------------------------
	protected void _controlFadeOut()
	{
		// Waits for the screen fade to end, then records where the music should resume before the
		// jingle plays.
		if( ProcessMain.getInstance().isFadeStop() )
		{
			AsSoundManager.getInstance().recordResumeBgm();
			_setPhase(_PHASE.PHASE_JINGLE);
		}
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// ジングル中　初期化
	/// </summary>
	//--------------------------------------------------------------------
	protected void _stepJingle()
	{
		AsSoundManager.getInstance().playMe(12, 1f, false, true);
		// The message window is closed here, while the screen is black.
		_count = _JINGLE_WAIT;
		_mesWnd.close(null);
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// ジングル中
	/// </summary>
	//--------------------------------------------------------------------
	protected void _controlJingle()
	{
		// Both conditions must hold: the jingle has finished and the server reply has arrived. If
		// the reply is slower, the screen stays black in this phase.
		if( !AsSoundManager.getInstance().isPlayMe() && _bReceiveStayed )
		{
			_setPhase(_PHASE.PHASE_RECOVERY);
			return;
		}
		
		_count--;
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// 回復処理
	/// </summary>
	//--------------------------------------------------------------------
	protected void _stepRecovery()
	{
		if( _bStay )
		{
		}
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// 回復処理
	/// </summary>
	//--------------------------------------------------------------------
	protected void _controlRecovery()
	{
		// Moves straight on to the fade-in on the first frame of this phase.
		_setPhase(_PHASE.PHASE_FADE_IN);
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// フェードイン開始時
	/// </summary>
	//--------------------------------------------------------------------
	protected void _stepFadeIn()
	{
		_newsEnableController.enableNews(true);
		ProcessMain.getInstance().fadeIn(30);
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// フェードイン待ち
	/// </summary>
	//--------------------------------------------------------------------
	protected void _controlFadeIn()
	{
		// Once the fade-in ends, the saved music restarts and message 5 is shown, after which the
		// screen closes.
		if( ProcessMain.getInstance().isFadeStop() )
		{
			AsSoundManager.getInstance().playBgm( _playBgm, 1000 );
			System.Collections.ArrayList	aML = _createMessageLabelAryByMsgNo(5, _CHAR_LABEL_NORMAL);
			_startMessage(aML, true, _PHASE.PHASE_CLOSE);
		}
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// チェックアウト
	/// </summary>
	//--------------------------------------------------------------------
	protected void _stepCheckOut()
	{
		// This step is entered from _onEndCloseInnYn or from _cbOut. The window is closed only if
		// it exists and is open. Then message 1 is shown before the screen closes.
		if( _ynWnd != null && _ynWnd.m_bOpened )
		{
			_ynWnd.close();
		}
		_newsEnableController.enableNews(true);
		System.Collections.ArrayList	aML = _createMessageLabelAryByMsgNo(1, _CHAR_LABEL_NORMAL);
		_startMessage(aML, true, _PHASE.PHASE_CLOSE);
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// チェックアウト
	/// </summary>
	//--------------------------------------------------------------------
	protected void _controlCheckOut()
	{
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// 終了初期化
	/// </summary>
	//--------------------------------------------------------------------
	protected void _stepClose()
	{
		// Starts the three closing animations together: the message window, the background and
		// character fade, and the title bar's "out" label.
		_mesWnd.close(null);
		_backChar.startFadeOut(_BACKCHAR_FADE_FRAME, null);
		
		ZnUtils.playLabel(_titleMc, "out");
	}

	//--------------------------------------------------------------------
	/// <summary>
	/// 終了control
	/// </summary>
	//--------------------------------------------------------------------
	protected void _controlClose()
	{
		// Finishes only when the background and character fade has ended and the title clip has
		// reached its "end" frame. The ButtonManager state from start is then restored, and
		// PHASE_NONE makes m_bEnd true.
		if(	_backChar.m_bEnd && (AScomp.currentFrameLabel(_titleMc) == "end") )
		{
			ButtonManager.getInstance().pop();
			_setPhase(_PHASE.PHASE_NONE);
		}
	}
	
	//--------------------------------------------------------------------
	/// <summary>
	/// 抜ける
	/// （決定確認から選択可能）
	/// </summary>
	//--------------------------------------------------------------------
	protected void _cbOut(ButtonBase btn, AsPoint pos)
	{
		// Back presses in any other phase are ignored. During the yes/no choice, a press goes to
		// checkout the same way as choosing no.
		switch( _phase )
		{
		// なとくを確認しているときにキャンセルしたら抜ける
		case _PHASE.PHASE_INN_YN:
			_setPhase(_PHASE.PHASE_CHECKOUT);
			break;
		}
	}
}
