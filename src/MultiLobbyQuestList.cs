/*
 * Runs the multiplayer recruitment lobby screen as a phase state machine. Construction requests
 * the quest list from the server, and each call to control() forwards to the current phase's
 * control method and also ticks the ticket counter. Phases change only through _setPhase, which
 * runs the old phase's exit method and then the new phase's start method, so sub-screens such as
 * detail, ID input, stamp editing, shop, start check and the room-order menu are created on entry
 * and released on exit. Every join goes through CHECKSTART first, and _nextPhase records whether a
 * typed room ID is checked or a random room is fetched afterwards. isEnd() reports completion,
 * m_result, m_selectProfile, m_roomIdName and m_makeRoomOrder carry the outcome, and release()
 * pops the ButtonManager state pushed in the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.filters;
using pumpkin.net;
using pumpkin.text;
using pumpkin.ui;
using pumpkin.ui.tooltips;
using pumpkin.utils;

//==============================================================
// <T>マルチ募集画面クラス。</T>
//
// @date 2013/10/18
//==============================================================
public class MultiLobbyQuestList : EventDispatcherEx
{
	/** フェーズ */
	protected enum _PHASE
	{
		/// <summary>
		/// Default value of _phase, so the constructor's first _setPhase(NETWORK) finds no exit
		/// method to run.
		/// </summary>
		NONE,
		NETWORK,
		IN,
		SCRIPT,
		NEWTITLECHECK,
		SELECT,
		DETAIL,
		INPUT,
		CUSTOMIZE,
		MULTI_SHOP,
		CHECKROOMID,
		GETRANDOMID,
		CHECKSTART,
		NORMAL_OUT,
		CANCEL_OUT,
		RANDOM_JOIN_ORDER,
		/// <summary>
		/// Terminal phase with no start, control or exit handler; isEnd() checks for it.
		/// </summary>
		END,
	}

	// 選択結果
	public enum RESULT : int
	{
		CANCEL		= 0,	// 選択キャンセル
		CREATE		= 1,	// 作成ボタン
		JOIN		= 2,	// 参加ボタン
		RANDOM		= 3,	// 募集ボタン
		INPUT		= 4,	// 入力ボタン
		/// <summary>
		/// The values after INPUT take the implicit numbers 5, 6, 7 and 8.
		/// </summary>
		SYNTH_MONSTER,	//該当なし
		SYNTH_EQUIP,	//該当なし
		SELL,	//該当なし
		/// <summary>
		/// Set when a room callback reports serverState 1.
		/// </summary>
		MAINTENANCE,
	}

	public RESULT m_result { get { return _result; } }
	public MultiQuestEventData m_selectProfile { get { return _selectProfile; } }

	/// <summary>
	/// Copied from the detail screen when it ends; stays 0 on paths that never open the detail
	/// screen.
	/// </summary>
	public int m_makeRoomOrder { get; private set; }

	/// <summary>
	/// Replaced in _initialize by the centre of the back button, which is the point the cancel
	/// wipe-out closes toward.
	/// </summary>
	private AsPoint	_pointWipeOut = Config.SCREEN_CENTER_POS;

	protected _PHASE _phase;			// フェーズ.
	/// <summary>
	/// Phase entered after CHECKSTART returns JOIN: CHECKROOMID when a room ID was typed or passed
	/// to joinRoom, GETRANDOMID when the room-order menu was confirmed.
	/// </summary>
	protected _PHASE _nextPhase;		// フェーズ終了後に映る状態.
	/// <summary>
	/// The constructor overwrites this initial value with its bDoWipeIn argument.
	/// </summary>
	private bool _bDoWipeIn = false;	// 初回にワイプ表示するかどうか.

	protected pumpkin.display.Sprite	_parentMc;		// 親.
	protected List<MultiQuestEventData>	_aEventData;	// 募集情報リスト.
	protected MovieClip	_baseMc;		// ベース.
	// 一覧
	protected MultiLobbyQuestListCore	_listCore;
	protected RESULT _result;
	protected MultiQuestEventData _selectProfile;

	protected ButtonBase	_cancelButton;	// 戻る.
	protected List<ButtonBase>	_aButton;	// ボタン.

	/// <summary>
	/// Depends on the order in which _initialize adds buttons: index 0 is the back button and index
	/// 1 is the random matching button. Returns null while fewer than two buttons exist, for
	/// example before _initialize has run.
	/// </summary>
	protected ButtonBase	_randomJoinButton { get { if (_aButton.Count <= 1) { return null; } return _aButton[1]; } }

	private MultiShopControl _multiShop = null;

	// Network通信確立後に使用する
	public string m_roomIdName { get { return _roomIdName; } }
	/// <summary>
	/// Starts as the network manager's code, takes the server room ID on a successful join, and is
	/// cleared to empty whenever an error window closes.
	/// </summary>
	protected string _roomIdName;
	/// <summary>
	/// Room ID text that CHECKROOMID sends to the network manager.
	/// </summary>
	protected string _code;
	private FestivalCostCounter _staminaCounter;
	/// <summary>
	/// Invoked each time SELECT is entered, not only the first time.
	/// </summary>
	private ZnCallback.DefaultCallback _cbOnQuestSelecting;

	// 招待からの参加かどうか.
	private bool		_bInvite;

	// 詳細.
	protected MultiLobbyQuestDetail	_detail;
	// ID入力.
	private MultiLobbyCodeInput	_input;
	// スタンプ編集.
	protected MultiEmoteCustomizeMain	_emoteCustom;
	// エラーウィンドウ.
	private WindowYesNoWindow	_inputErrorWindow;
	// 開始チェック.
	private MultiLobbyQuestCheckStart	_checker;
	// ランダム参加の順序メニュー.
	private MultiLobbyRoomOrderMenu	_roomOrderMenu;
	/// <summary>
	/// Order value chosen in the room-order menu and passed to getRandomRoom. It stays 0 until the
	/// menu is confirmed, and a JOIN from the detail screen reuses whatever value was last stored.
	/// </summary>
	private int	_randomJoinOrder;

	/// <summary>
	/// Entry point for joining a known room. It follows the same route as a typed ID: the start
	/// check first, then the room ID check. It does not test canJoinRoom itself.
	/// </summary>
	public void joinRoom(string code)
	{
		_code = code;
		_result = RESULT.INPUT;
		_nextPhase = _PHASE.CHECKROOMID;
		_setPhase(_PHASE.CHECKSTART);
	}

	/// <summary>
	/// Sets _bInvite first so that an error window opened during this join returns to IN instead of
	/// SELECT.
	/// </summary>
	public void inviteRoom(string code)
	{
		_bInvite = true;
		joinRoom(code);
	}

	/// <summary>
	/// True only while the list is waiting for input.
	/// </summary>
	public bool canJoinRoom() { return (_phase == _PHASE.SELECT); }

	protected AndroidBackKey _backkey = null;

	//============================================================
	// コンストラクタ.
	//============================================================
	public MultiLobbyQuestList(pumpkin.display.Sprite parentMc, ZnCallback.DefaultCallback cbOnQuestSelecting, bool bDoWipeIn = true)
	{
		// The button manager state is pushed and everything is disabled here, so no button
		// responds until SELECT enables them; release() pops this state.
		_parentMc = parentMc;
		_selectProfile = null;
		_result = RESULT.CANCEL;
		ButtonManager.getInstance().push();
		ButtonManager.getInstance().enable(false);

		// コールバック.
		_cbOnQuestSelecting = cbOnQuestSelecting;

		// Initial room name taken from the network manager; later replaced or cleared by the room
		// callbacks and the error window.
		_roomIdName = MultiNetworkManager.getInstance().m_code;

		_aButton = new List<ButtonBase>();

		// ワイプイン表示状態.
		_bDoWipeIn = bDoWipeIn;
		// Invite判定.
		_bInvite = false;

		// 受信.
		_setPhase(_PHASE.NETWORK);
	}

	//============================================================
	// 解放.
	//============================================================
	public override void release()
	{
		// The back key is released first so it cannot call back into this object while the rest is
		// torn down.
		if (_backkey != null) { _backkey.release(); }
		_backkey = null;
		_releaseRandomJoinOrderItems();

		if (_emoteCustom != null)
		{
			_emoteCustom.release();
			_emoteCustom = null;
		}

		_releaseInputErrorWindow();

		if(_staminaCounter != null)
		{
			_staminaCounter.release();
			_staminaCounter = null;
		}

		if (_listCore != null)
		{
			_listCore.release();
		}
		_listCore = null;

		// Detaches the base clip only when it is still attached, which also covers the case where
		// _initialize never ran and _baseMc is null.
		if (_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);
		}

		// コールバック.
		_cbOnQuestSelecting = null;

		// Each button registered in _initialize is removed from the manager before pop(), pairing
		// with the push() in the constructor.
		_aButton.ForEach((ButtonBase button) => { ButtonManager.getInstance().delButton(button); });
		_aButton.Clear();
		ButtonManager.getInstance().pop();

		base.release();
	}

	//============================================================
	// フェーズ管理.
	//============================================================
	public bool isEnd()
	{
		return (_phase == _PHASE.END);
	}

	//============================================================
	// フェーズ管理.
	//============================================================
	protected void _setPhase(_PHASE phase)
	{
		// Requests for the current phase are ignored, so neither its exit nor its start method
		// runs again. For example, _setPhase(SELECT) while already in SELECT does not fire
		// _cbOnQuestSelecting twice.
		if (_phase != phase)
		{
			// フェーズ終了.
			switch (_phase)
			{
			case _PHASE.NETWORK:		_exitNetwork();		break;
			case _PHASE.IN:				_exitIn();			break;
			case _PHASE.SCRIPT:			_exitScript();		break;
			case _PHASE.NEWTITLECHECK:	_exitNewTitleCheck();	break;
			case _PHASE.SELECT:			_exitSelect();		break;
			case _PHASE.DETAIL:			_exitDetail();		break;
			case _PHASE.INPUT:			_exitInput();		break;
			case _PHASE.CUSTOMIZE:		_exitCustomize();		break;
			case _PHASE.MULTI_SHOP:		_exitMultiShop();		break;
			case _PHASE.CHECKROOMID:	_exitCheckRoomId();		break;
			case _PHASE.GETRANDOMID:	_exitGetRandomId();		break;
			case _PHASE.CHECKSTART:		_exitCheckStart();	break;
			case _PHASE.NORMAL_OUT:		_exitNormalOut();	break;
			case _PHASE.CANCEL_OUT:		_exitCancelOut();	break;
			case _PHASE.RANDOM_JOIN_ORDER:	_exitRandomJoinOrder();	break;
			}
			// _phase is assigned before the start method runs, so a start method that calls
			// _setPhase itself, as _phaseScript does, exits the right phase.
			_phase = phase;
			// フェーズ開始.
			switch (_phase)
			{
			case _PHASE.NETWORK:		_phaseNetwork();	break;
			case _PHASE.IN:				_phaseIn();			break;
			case _PHASE.SCRIPT:			_phaseScript();		break;
			case _PHASE.NEWTITLECHECK:	_phaseNewTitleCheck();	break;
			case _PHASE.SELECT:			_phaseSelect();		break;
			case _PHASE.DETAIL:			_phaseDetail();		break;
			case _PHASE.INPUT:			_phaseInput();		break;
			case _PHASE.CUSTOMIZE:		_phaseCustomize();	break;
			case _PHASE.MULTI_SHOP:		_phaseMultiShop();	break;
			case _PHASE.CHECKROOMID:	_phaseCheckRoomId();		break;
			case _PHASE.GETRANDOMID:	_phaseGetRandomId();		break;
			case _PHASE.CHECKSTART:		_phaseCheckStart();	break;
			case _PHASE.NORMAL_OUT:		_phaseNormalOut();	break;
			case _PHASE.CANCEL_OUT:		_phaseCancelOut();	break;
			case _PHASE.RANDOM_JOIN_ORDER:	_phaseRandomJoinOrder();	break;
			}
		}
	}

	//============================================================
	// 制御.
	//============================================================
	public void control()
	{
		// Phases whose control method is empty, such as NETWORK, CHECKROOMID and GETRANDOMID, are
		// waiting for a network callback to call _setPhase.
		switch (_phase)
		{
		case _PHASE.NETWORK:		_controlNetwork();		break;
		case _PHASE.IN:				_controlIn();		break;
		case _PHASE.SCRIPT:			_controlScript();	break;
		case _PHASE.NEWTITLECHECK:	_controlNewTitleCheck();	break;
		case _PHASE.SELECT:			_controlSelect();	break;
		case _PHASE.DETAIL:			_controlDetail();	break;
		case _PHASE.INPUT:			_controlInput();	break;
		case _PHASE.CUSTOMIZE:		_controlCustomize();	break;
		case _PHASE.MULTI_SHOP:		_controlMultiShop();	break;
		case _PHASE.CHECKROOMID:	_controlCheckRoomId();		break;
		case _PHASE.GETRANDOMID:	_controlGetRandomId();		break;
		case _PHASE.CHECKSTART:		_controlCheckStart();	break;
		case _PHASE.NORMAL_OUT:		_controlNormalOut();	break;
		case _PHASE.CANCEL_OUT:		_controlCancelOut();	break;
		case _PHASE.RANDOM_JOIN_ORDER:	_controlRandomJoinOrder();	break;
		}
		// The ticket counter ticks on every call once _initialize has created it, whatever the
		// phase.
		if(_staminaCounter != null)
		{
			_staminaCounter.control();
		}
	}

	//============================================================
	// ネット受信.
	//============================================================
	// 開始
	protected void _phaseNetwork()
	{
		// ネット通信を取得.
		NetMediator.getInstance().request(new NetTaskMultiQuestList(new ZnCallback.NetResultCallback(_cbRecieve)));
	}

	// 制御
	protected void _controlNetwork()
	{
	}

	// 終了.
	protected void _exitNetwork()
	{
	}

	//============================================================
	/**
	 * 受信.
	 */
	//============================================================
	protected void _cbRecieve(NetResult result)
	{
		// 成功.
		int ret	= (int)result.data["result"];
		// A result of 0 means success. Entries from aEventList are added first and entries from
		// aPreList after them, so pre-recruitment items follow the events in the list.
		if( ret == 0 )
		{
			_aEventData = new List<MultiQuestEventData>();
			{
				ArrayList l_aList = result.data["aEventList"]as ArrayList;
				foreach( Hashtable each in l_aList )
				{
					_aEventData.Add(new MultiQuestEventData(each) );
				}
			}
			// 事前募集リスト.
			{
				ArrayList l_aList = result.data["aPreList"]as ArrayList;
				foreach( Hashtable each in l_aList )
				{
					_aEventData.Add(new MultiQuestEventData(each) );
				}
			}
			// The UI is built only after the data exists, because the list core is constructed
			// from _aEventData; its buttons start disabled until SELECT.
			_initialize();

			// ボタン無効化.
			_enableButton(false);

			// マルチ招待時以外は、次のステップに移行する.
			if (!ProcessMain.getInstance().multiInvite())
			{
				// 次のステップへ.
				_setPhase(_PHASE.IN);
			}
		}
		// エラー.
		else
		{
			// アラート.
			_openInputErrorWindow(2471, _PHASE.CANCEL_OUT);
		}

		// ワイプイン表示.
		if (_bDoWipeIn)
		{
			// The wipe-in runs on both the success and the error branch.
			ProcessMain.getInstance().wipeIn();
		}
	}

	//============================================================
	// ボタンアクティブ切り替え.
	//============================================================
	protected void _enableButton(bool bEnable)
	{
		// Requires _listCore, so this may only be called after _initialize has run.
		_listCore.enable(bEnable);
		foreach(ButtonBase button in _aButton) { button.enable(bEnable); }
	}

	//============================================================
	// 登場.
	//============================================================
	protected void _phaseIn()
	{
		// IN ends when the clip's "in" animation reaches the "stay" label, which _controlIn polls.
		ZnUtils.playLabel(_baseMc, "in");
	}

	//============================================================
	// 制御.
	//============================================================
	protected void _controlIn()
	{
		if (_baseMc.currentLabel == "stay") { _setPhase(_PHASE.SCRIPT); }
	}

	//============================================================
	// 登場.
	//============================================================
	protected void _exitIn()
	{
	}

	//============================================================
	// スクリプト.
	//============================================================
	// 開始.
	private void _phaseScript()
	{
		// トリガー条件.
		EventScriptManager.TriggerCallbackFunc cbTrigger = (uint eventId, ArrayList aArg) =>
		{
			// Accepts every trigger, so only checkStart's own conditions decide whether the script
			// runs.
			return true;
		};

		// スクリプト開始(引数チェック付き).
		if (EventScriptManager.getInstance().checkStart(new ZnCallback.IntCallback(_cbEndEventScript), 2300, cbTrigger))
		{
			// When a script starts, the phase stays SCRIPT until _cbEndEventScript moves it on.
			ProcessMain.getInstance().wipeIn();
			return;
		}

		// Reached when no script started, which skips straight to the new-title check.
		_setPhase(_PHASE.NEWTITLECHECK);
	}

	// 制御.
	private void _controlScript()
	{
	}

	// 完了.
	private void _exitScript()
	{
	}

	// スクリプト終了コールバック.
	protected void _cbEndEventScript(int value)
	{
		_setPhase(_PHASE.NEWTITLECHECK);
	}

	//============================================================
	// NewTitleCheck
	//============================================================
	// 開始.
	protected void _phaseNewTitleCheck()
	{
		// The title popup is opened on the parent sprite; _controlNewTitleCheck polls
		// newTitleEnd() each frame.
		PlayerProfileManager.getInstance().openNewTitle(_parentMc, null);
	}

	// 制御.
	protected void _controlNewTitleCheck()
	{
		if( PlayerProfileManager.getInstance().newTitleEnd() )
		{
			_setPhase(_PHASE.SELECT);
		}
	}

	// 完了.
	protected void _exitNewTitleCheck()
	{
	}

	//============================================================
	// 待機.
	//============================================================
	// 開始.
	protected void _phaseSelect()
	{
		// Clears any earlier choice so that a later join without a fresh selection does not carry
		// an old profile.
		_selectProfile = null;

		// Both the global manager and this screen's own buttons are enabled, because the
		// constructor disabled the manager and _cbRecieve disabled the buttons.
		ButtonManager.getInstance().enable(true);
		_enableButton(true);

		if(_cbOnQuestSelecting != null)
		{
			_cbOnQuestSelecting();
		}
	}

	// 制御.
	protected void _controlSelect()
	{
		_listCore.control();
	}

	// 完了.
	protected void _exitSelect()
	{
		// The grand menu is disabled on every exit from SELECT; this class never re-enables it.
		ProcessMain.getInstance().m_grandmenu.enable(false);
		_enableButton(false);	// ボタンの一定時間押せないやつがしゅっかされてしまうため、もう一度無効化しておく
	}

	//============================================================
	// 詳細画面.
	//============================================================
	// 開始.
	protected virtual void _phaseDetail()
	{
		// The profile set by _cbEventDetail is passed in, so _selectProfile must be non-null here.
		_detail = new MultiLobbyQuestDetail(_parentMc, _selectProfile, MultiLobbyQuestDetail.TYPE.SELECT);
	}

	// 制御.
	protected void _controlDetail()
	{
		_detail.control();
		if(_detail.isEnd())
		{
			// Results are read before the phase change because _exitDetail releases the detail
			// screen.
			_result = _detail.m_result;
			m_makeRoomOrder = _detail.m_makeRoomOrder;

			// 詳細画面おわりとして情報伝達.
			_listCore.detailEnd(_selectProfile);

			// CANCEL returns to the list, JOIN fetches a random room for the selected event, and
			// any other result, such as CREATE, ends the screen through NORMAL_OUT.
			switch(_result)
			{
			// 戻るボタン.
			case RESULT.CANCEL:		_setPhase(_PHASE.SELECT);	break;
			// 参加はランダムマッチで部屋を取得する
			case RESULT.JOIN:		_setPhase(_PHASE.GETRANDOMID);	break;
			default:				_setPhase(_PHASE.NORMAL_OUT);	break;
			}
		}
	}

	// 詳細画面から出る予約.
	protected void _cbCheckCreate(NetResult res)
	{
		// A result of 0 ends the screen. Any other value resets the result to CANCEL and shows
		// message 2473, whose window returns to SELECT.
		int	ret	= AScomp.toInt(res.data["result"]);
		// 成功.
		if(ret == 0) { _setPhase(_PHASE.NORMAL_OUT); }
		// エラー.
		else
		{
			_result = RESULT.CANCEL;
			_openInputErrorWindow(2473, _PHASE.SELECT);
		}
	}

	// 完了.
	protected void _exitDetail()
	{
		_detail.release();
		_detail = null;
	}

	//========================================
	// ID入力.
	//========================================
	// 開始.
	protected void _phaseInput()
	{
		_input = new MultiLobbyCodeInput(_parentMc);
	}

	// 制御.
	protected void _controlInput()
	{
		_input.control();
		if(_input.m_bEnd)
		{
			// キャンセルまたは入力なしなら待機に戻る.
			if(_input.m_bCancel || _input.m_inputText.Length == 0) { _setPhase(_PHASE.SELECT); }
			else
			{
				// Same route as joinRoom: start check first, then the room ID check with the typed
				// text.
				_result = RESULT.INPUT;
				_code = _input.m_inputText;
				_nextPhase = _PHASE.CHECKROOMID;
				_setPhase(_PHASE.CHECKSTART);
			}
		}
	}

	// 完了.
	protected void _exitInput()
	{
		_input.release();
		_input = null;
	}

	//========================================
	// クエストにもらったスタンプの編集画面
	//========================================
	// 開始.
	protected void _phaseCustomize()
	{
		// The editor is created on entry and released in _exitCustomize, so each visit gets a
		// fresh instance.
		_emoteCustom = new MultiEmoteCustomizeMain(_parentMc);
	}

	// 制御.
	protected void _controlCustomize()
	{
		_emoteCustom.control();
		if (_emoteCustom.m_bEnd)
		{
			_setPhase(_PHASE.SELECT);
		}
	}

	// 完了.
	protected void _exitCustomize()
	{
		_emoteCustom.release();
		_emoteCustom = null;
	}

	//========================================
	// マルチショップ画面
	//========================================
	// 開始.
	private void _phaseMultiShop()
	{
		// A new shop is opened on each visit and released when leaving the phase.
		_multiShop = new MultiShopControl();
		_multiShop.open(_parentMc);
	}

	// 制御.
	private void _controlMultiShop()
	{
		_multiShop.control();

		if (_multiShop.m_bEnd)
		{
			_setPhase(_PHASE.SELECT);
		}
	}

	// 終了.
	private void _exitMultiShop()
	{
		_multiShop.release();
		_multiShop = null;
	}

	//============================================================
	// ルームIDチェック.
	//============================================================
	protected void _phaseCheckRoomId()
	{
		// The phase waits in CHECKROOMID until _cbCheckResult calls _setPhase or opens an error
		// window.
		MultiNetworkManager.getInstance().checkRoomId(_code, new MultiNetworkManager.RoomIdCallback(_cbCheckResult));
	}

	// 制御.
	protected void _controlCheckRoomId()
	{
	}

	// 完了.
	protected void _exitCheckRoomId()
	{
	}

	// 受信.
	protected void _cbCheckResult(int serverState, string roomId, int eventId, int result, MultiQuestEventData eventData)
	{
		// メンテ中.
		if (serverState == 1)
		{
			// Under maintenance the screen ends with the MAINTENANCE result once the error window
			// is closed.
			_result = RESULT.MAINTENANCE;
			_openInputErrorWindow(MultiLobbyUtil.getMessageId(serverState, result), _PHASE.NORMAL_OUT);
			return;
		}

		switch(result)
		{
		// 0の時のみ参加する.
		case 0:
			// 番組情報を保持する.
			_roomIdName	= roomId;
			// Event data from the server is preferred; otherwise the event is looked up by ID in
			// the downloaded list.
			if (eventData != null)
			{
				_selectProfile = eventData;
			}
			else
			{
				_setEventProfile(eventId);
			}
			_result = RESULT.JOIN;
			_setPhase(_PHASE.NORMAL_OUT);
			break;
		// エラー詳細表示.
		default:
			// 警告ウィンドウ.
			int messageId = MultiLobbyUtil.getMessageId(serverState, result);
			// Uses the default target phase SELECT, or IN for an invite; _result keeps its earlier
			// value.
			_openInputErrorWindow(messageId);
			break;
		}
	}

	// インプットにエラー発生したときに出すやつ
	protected void _openInputErrorWindow(int messageId, _PHASE phase = _PHASE.SELECT)
	{
		// The invite flag is cleared here, so only the first error after an invite is sent back to
		// IN.
		if (_bInvite)
		{
			phase = _PHASE.IN;
			_bInvite = false;
		}
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addTexts(MessageManager.getInstance().getMessage(messageId));
		config.addCloseButton(MessageManager.getInstance().getMessage(10));
		// The phase change happens only when the window is closed, so the current phase keeps
		// running until then; the target phase is captured when the window opens.
		config.addClosedCallback((window) => { _releaseInputErrorWindow(); _roomIdName = string.Empty; _setPhase(phase); });
		_inputErrorWindow = new WindowYesNoWindow(config);
	}
	// インプットにエラー発生したとき表示してたウィンドウを解放する
	protected void _releaseInputErrorWindow()
	{
		if (_inputErrorWindow != null)
		{
			_inputErrorWindow.release();
			_inputErrorWindow = null;
		}
	}

	/// <summary>
	/// Linear search where the first matching event wins. If nothing matches, _selectProfile keeps
	/// its value, which may be null after the input or order-menu paths cleared it.
	/// </summary>
	void _setEventProfile(int eventId)
	{
		foreach (MultiQuestEventData data in _aEventData)
		{
			if(data.m_eventId == eventId)
			{
				_selectProfile = data;
				break;
			}
		}
	}
	//============================================================
	// 取得.
	//============================================================
	protected void _phaseGetRandomId()
	{
		// -1 is sent when no profile is selected, which is the case after the room-order menu
		// cleared it.
		int eventId = (_selectProfile != null) ? _selectProfile.m_eventId : -1;
		MultiNetworkManager.getInstance().getRandomRoom(eventId, _randomJoinOrder,new MultiNetworkManager.RoomIdCallback(_cbGetRandomRoomId));
	}

	// 制御.
	protected void _controlGetRandomId()
	{
	}

	// 完了.
	protected void _exitGetRandomId()
	{
	}

	// 受信.
	protected void _cbGetRandomRoomId(int serverState , string roomId, int eventId, int result , MultiQuestEventData eventData)
	{
		// メンテ中.
		if (serverState == 1)
		{
			// Unlike the room ID check, maintenance here always shows message 2471 instead of
			// asking MultiLobbyUtil.
			_result = RESULT.MAINTENANCE;
			_openInputErrorWindow(2471, _PHASE.NORMAL_OUT);
			return;
		}

		// 応募が無かった場合.
		if(eventId == -1)
		{
			// An eventId of -1 means no recruitment was found; the window then returns to SELECT,
			// or IN for an invite.
			_openInputErrorWindow(2477, _PHASE.SELECT);
		}
		// 応募があった場合.
		else
		{
			// 番組情報を保持する.
			_roomIdName	= roomId;
			if (eventData != null)
			{
				_selectProfile = eventData;
			}
			else
			{
				_setEventProfile(eventId);
			}
			_result = RESULT.JOIN;
			_setPhase(_PHASE.NORMAL_OUT);
		}
	}


	//============================================================
	// チェック.
	//============================================================
	// 開始.
	protected void _phaseCheckStart()
	{
		// The checker gets the current profile, which is null on the ID input and room-order
		// routes.
		_checker = new MultiLobbyQuestCheckStart(_parentMc, _selectProfile, RESULT.JOIN);
	}

	// 制御.
	protected void _controlCheckStart()
	{
		_checker.control();
		if (_checker.isEnd())
		{
			// CANCEL returns to the list, JOIN continues to _nextPhase, and any other result ends
			// the screen.
			_result = _checker.m_result;
			// 開始をキャンセルしたら待機へ.
			if(_result == RESULT.CANCEL) { _setPhase(_PHASE.SELECT); }
			else if(_result == RESULT.JOIN) { _setPhase(_nextPhase); }	// インプットでcheckstartを通ってきているので、次のフェーズへすすめる
			else { _setPhase(_PHASE.NORMAL_OUT); }
		}
	}

	// 完了.
	protected void _exitCheckStart()
	{
		_checker.release();
		_checker = null;
	}

	//============================================================
	// 終了予約.
	//============================================================
	// 開始.
	protected void _phaseNormalOut()
	{
		// Buttons are disabled first so no input can start another phase during the "out"
		// animation; _controlNormalOut moves to END when it reaches the "end" label.
		ButtonManager.getInstance().enable(false);

		ZnUtils.playLabel(_baseMc, "out");
	}

	// 制御.
	protected void _controlNormalOut()
	{
		if (_baseMc.currentLabel == "end") { _setPhase(_PHASE.END); }
	}

	// 完了.
	protected void _exitNormalOut()
	{
	}

	//============================================================
	// 戻る.
	//============================================================
	// 開始.
	protected void _phaseCancelOut()
	{
		ButtonManager.getInstance().enable(false);

		// Wipes out toward the back button's centre computed in _initialize.
		ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME, _pointWipeOut);
	}

	// 制御.
	protected void _controlCancelOut()
	{
		// Moves to END on the next control call without waiting for the wipe to finish.
		_setPhase(_PHASE.END);
	}

	// 完了.
	protected void _exitCancelOut()
	{
	}

	//============================================================
	// ランダムフェイズ
	//============================================================
	protected void _phaseRandomJoinOrder()
	{
		// Releases any menu left from an earlier visit before building a new one.
		_releaseRandomJoinOrderItems();
		// The menu sits in the subMenuNull clip and offers three order options with values 0, 1
		// and 2, each given three message IDs.
		_roomOrderMenu = new MultiLobbyRoomOrderMenu(_baseMc.getChildByTree("baseMc.subMenuNull") as MovieClip, _parentMc, 2681,
			new List<MultiLobbyRoomOrderMenu.OrderInfo>()
				{
					new MultiLobbyRoomOrderMenu.OrderInfo(0, 2671, 2672, 2673),
					new MultiLobbyRoomOrderMenu.OrderInfo(1, 2674, 2675, 2676),
					new MultiLobbyRoomOrderMenu.OrderInfo(2, 2677, 2678, 2679),
				}
		);
		// ランダムマッチングボタンをOffへ
		if (_randomJoinButton != null) { _randomJoinButton.changeStatus("offMouse"); }
	}

	protected void _controlRandomJoinOrder()
	{
		if (_roomOrderMenu.m_bEnd)
		{
			if (_roomOrderMenu.m_bCancel)
			{
				_setPhase(_PHASE.SELECT);
			}
			else
			{
				// プロファイルを初期化してほかの部屋にジョインするようにする
				_randomJoinOrder = _roomOrderMenu.m_order;
				_selectProfile = null;
				_nextPhase = _PHASE.GETRANDOMID;
				_setPhase(_PHASE.CHECKSTART);
			}
		}
	}

	protected void _exitRandomJoinOrder()
	{
		_releaseRandomJoinOrderItems();
	}

	/// <summary>
	/// Safe to call repeatedly: it is used on phase entry, on exit and in release().
	/// </summary>
	private void _releaseRandomJoinOrderItems()
	{
		if (_roomOrderMenu != null)
		{
			_roomOrderMenu.release();
		}
		_roomOrderMenu = null;
	}

	/// <summary>
	/// Builds the screen's clips, list and buttons. The order of the _aButton.Add calls below
	/// matters, because _randomJoinButton reads index 1.
	/// </summary>
	protected virtual void _initialize()
	{
		MovieClip nullMc = _parentMc.getChildByName("nullMc") as MovieClip;

		// ベース.
		_baseMc = ResourceManager.getInstance().createResource("MultiParadeQuestListMc", MultiLobbyProcessMain.m_swfName);

		// 各ボタン設定.
		{
			// リスト.
			MovieClip listMc	= _baseMc.getChildByTree("baseMc.listMc") as MovieClip;
			// Tapping a list item calls _cbEventDetail with that item.
			_listCore	= new MultiLobbyQuestListCore(listMc, _aEventData, _cbEventDetail);
		}

		// Attached to the parent's "nullMc" child, which the parent sprite must contain.
		nullMc.addChild(_baseMc);

		// チケット数
		_staminaCounter = new FestivalCostCounter(
			_baseMc.getChildByTree("baseMc.ticketNumMc.numMc.uNumMc")
			, _baseMc.getChildByTree("baseMc.ticketNumMc.numMc.dNumMc")
			, _baseMc.getChildByTree("baseMc.ticketNumMc.numMc.uNum3dMc")
			, _baseMc.getChildByTree("baseMc.ticketNumMc.numMc.dNum3dMc")
			, _baseMc.getChildByTree("baseMc.ticketNumMc.timeMc.textDt")
			, _baseMc.getChildByTree("baseMc.ticketNumMc.timeMc")
			, _baseMc.getChildByTree("baseMc.ticketNumMc.timeBgMc")
		);

		//============================.
		// 上部のタイトルバー.
		//============================.
		// タイトル
		TextControl.setIdText(_parentMc.getChildByTree("titleBarMc.titleMc.textDt"),
			2490,
			false,
			true);

		// -- 戻るボタン.
		MovieClip cancel	= _parentMc.getChildByTree("titleBarMc.backBtn") as MovieClip;
		TextControl.setIdText(cancel.getChildByTree("textMc.textDt")
			,3
			,false
			,true
		);
		_cancelButton	= new ButtonBase(cancel, _cbCancel);
		ButtonManager.getInstance().addButton(_cancelButton);
		// The Android back key is bound to the back button, so it triggers _cbCancel as well.
		_backkey = new AndroidBackKey(this);
		_backkey.addBackKeyButton(_cancelButton);
		// Index 0 in _aButton.
		_aButton.Add(_cancelButton);
		// The wipe point is the button's global top-left plus half its size. For example, a button
		// at (100, 20) with size 80×40 gives (140, 40).
		_pointWipeOut	= new AsPoint(cancel.localToGlobal(Vector2.zero));
		_pointWipeOut.x += cancel.width / 2;
		_pointWipeOut.y += cancel.height / 2;

		//============================.
		// 左のボタン.
		//============================.
		// ランダムマッチボタン
		MovieClip randomMatching	= _baseMc.getChildByTree("baseMc.randomMatchingBtn") as MovieClip;
		TextControl.setIdText(randomMatching.getChildByTree("textMc.textDt")
			,2486
			,false
			,true
		);
		ButtonBase randomMatchingButton	= new ButtonBase(randomMatching, _cbRandom);
		ButtonManager.getInstance().addButton(randomMatchingButton);
		// Index 1 in _aButton, the button that _randomJoinButton returns.
		_aButton.Add(randomMatchingButton);

		// ID指定ボタン
		MovieClip inputCodeMc	= _baseMc.getChildByTree("baseMc.inputCodeBtn") as MovieClip;
		TextControl.setIdText(inputCodeMc.getChildByTree("textMc.textDt")
			,2487
			,false
			,true
		);
		ButtonBase inputCodeButton	= new ButtonBase(inputCodeMc, _cbInput);
		ButtonManager.getInstance().addButton(inputCodeButton);
		// Index 2 in _aButton; opens the ID input phase.
		_aButton.Add(inputCodeButton);

		// スタンプ装着ボタン
		MovieClip stampCustomize	= _baseMc.getChildByTree("baseMc.stampCustomizeBtn") as MovieClip;
		ButtonBase stampCustomizeButton	= new ButtonBase(stampCustomize, _cbCustomize);
		ButtonManager.getInstance().addButton(stampCustomizeButton);
		// Index 3 in _aButton; opens the stamp editor.
		_aButton.Add(stampCustomizeButton);

		// マルチショップボタン
		MovieClip multiShopBtn = _baseMc.getChildByTree("baseMc.multiShopBtn") as MovieClip;
		ButtonBase multiShopButton = new ButtonBase(multiShopBtn, _cbMultiShopButtonClicked);
		ButtonManager.getInstance().addButton(multiShopButton);
		// Still registered and kept in _aButton, so _enableButton toggles it, but the next line
		// hides it.
		_aButton.Add(multiShopButton);
		if (multiShopButton != null) { multiShopButton.visibleAndEnable(false); }	// 下のテキストに対して、増えたボタンが重なってしまい、選びにくいため、非表示に。

		//============================.
		// 下のテキスト.
		//============================.
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.explanationTextMc.textDt")
			,2493
			,false
			,true);
	}

	/**
	 * 募集詳細へ.
	 */
	public void _cbEventDetail(ScrollViewItemBase item)
	{
		// The list core is expected to pass a MultiLobbyQuestListItem; its profile becomes the
		// selection shown by the detail screen.
		MultiLobbyQuestListItem eventItem	= item as MultiLobbyQuestListItem;
		this._selectProfile				= eventItem.m_profile;

		// 詳細画面へ
		this._setPhase(_PHASE.DETAIL);
	}

	//============================================================
	// 1.戻る.
	//============================================================
	protected void _cbCancel(ButtonBase button, AsPoint pt)
	{
		// Clears the selection and sets CANCEL so the owner sees no chosen quest after the
		// wipe-out.
		_selectProfile = null;
		_result = RESULT.CANCEL;
		_setPhase(_PHASE.CANCEL_OUT);
	}

	//============================================================
	// 2.ランダム.
	//============================================================
	protected void _cbRandom(ButtonBase button, AsPoint pt)
	{
		// Opens the order menu instead of matching at once; matching starts only after an order is
		// confirmed.
		_setPhase(_PHASE.RANDOM_JOIN_ORDER);
	}

	//============================================================
	// 3.入力.
	//============================================================
	protected void _cbInput(ButtonBase button, AsPoint pt)
	{
		// Cleared so the start check and the room ID lookup do not reuse an earlier list
		// selection.
		_selectProfile = null;
		_setPhase(_PHASE.INPUT);
	}

	//============================================================
	// 4.スタンプカスタム.
	//============================================================
	// スタンプカスタム
	protected void _cbCustomize(ButtonBase button, AsPoint pt)
	{
		// The editor is released on return to SELECT.
		_setPhase(_PHASE.CUSTOMIZE);
	}

	protected void _cbMultiShopButtonClicked(ButtonBase btn, AsPoint pos)
	{
		// The shop returns to SELECT when it ends; its button is hidden by _initialize, so this
		// runs only if that button is shown again.
		_setPhase(_PHASE.MULTI_SHOP);
	}
}
