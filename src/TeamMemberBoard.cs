/*
 * Runs a team bulletin board window as a phase machine. The constructor starts loading, and the
 * owner then calls control() every frame. _setPhase runs a one-shot entry handler for each new
 * phase, and control() does the per-frame work. Network phases send a request, store the phase to
 * show afterwards in _nextPhase, and hand the reply's result to a TeamReceiveErrorNotifier. That
 * notifier then calls either the success callback, which refreshes the messages, or the error
 * callback, which can end the board. The cached messages and timers are read from the user's
 * profile team, with times in epoch seconds.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.geom;
using pumpkin.text;

public class TeamMemberBoard : ITeamWindowComponent
{
	/// <summary>
	/// Records whether this board holds an InputManager type level, so start and end calls stay
	/// paired; release() ends it if it is still held.
	/// </summary>
	private bool _bStartTypeLevel;


	/// <summary>
	/// Becomes true only in END with no list update pending, so an owner waiting on it keeps the
	/// board until an outstanding update reply has arrived.
	/// </summary>
	public bool m_bClosed
	{
		get
		{
			return m_bEnd && !_bWaitUpdate;
		}
	}

	/// <summary>
	/// Field initializers run before the constructor body, so the constructor can disable global
	/// input through this and release() can re-enable it.
	/// </summary>
	InputManagerController _inputManagerController = new InputManagerController();
	private ButtonManager _buttonManager;

	/// <summary>
	/// Fixed input level shared by the button manager, scroll list, back key and type-level calls.
	/// </summary>
	int m_inputLevel
	{
		get
		{
			return 4;
		}
	}
	
	/// <summary>
	/// Created on first access, initialized at the board's input level and enabled.
	/// </summary>
	ButtonManager m_buttonManager
	{
		get
		{
			if (_buttonManager == null)
			{
				_buttonManager = new ButtonManager();
				_buttonManager.initialize(m_inputLevel);
				_buttonManager.enable(true);
			}
			return _buttonManager;
		}
	}

	/// <summary>
	/// The *_RECIVE phases only send a request on entry and wait for a callback, so control() has
	/// no case for them.
	/// </summary>
	enum PHASE
	{
		RECIVE,
		INPUT_RECIVE,
		DELETE_RECIVE,
		UPDATE_RECIVE,
		LOAD,
		INIT,
		MAIN,
		INPUT,
		LIST_IN,
		LIST_OUT,
		DELETE_MESSAGE,
		CONFIRM_JOIN_MULTI_ROOM,
		CHECK_MULTI_ROOM,
		JOIN_MULTI_ROOM,
		MESSAGE,
		END,
	}

	PHASE _phase;
	PHASE _nextPhase;
	/// <summary>
	/// 0 asks for messages after the last cached index; any other value comes from the scroll list
	/// and asks from the start index.
	/// </summary>
	int _requestType;
	bool _bInit;
	bool _bTeamOut;
	/// <summary>
	/// Passed to setListItem: 1 on open or when an update returned messages, 2 after a post; reset
	/// to -1 after every list refresh.
	/// </summary>
	int _updateType;
	/// <summary>
	/// Set by close() and release(); network callbacks return early once it is set, and close()
	/// ignores repeat calls.
	/// </summary>
	bool _bIsOrderedClose;
	/// <summary>
	/// Set while a list update request is in flight, so that m_bClosed stays false until the reply
	/// is processed.
	/// </summary>
	bool _bWaitUpdate;

	private DisplayObjectContainer _parent;
	private MovieClip _baseMc;
	private ArrayList _addMessageList;
	private WindowYesNoWindow _ynWnd;
	private WindowYesNoWindow _confirmJoinWnd;
	private WindowYesNoWindow _joinErrorWnd;
	ButtonBase _backBtn;
	ButtonBase _inputBtn;

	TeamInputBoard _inputBoard;
	protected TeamReceiveErrorNotifier _errorNotifier;
	TeamMemberBoardScrollList _scrollView;
	private AndroidBackKey _backkey;

	/// <summary>
	/// Room-check result codes that mark the selected join as disabled rather than only cancelled.
	/// </summary>
	static readonly HashSet<int> _A_MULTI_ROOM_DISABLED_DEFINE = new HashSet<int>{
		1,
		2,
		4
	};

	bool _bControlledGrandmenu;
	int _msgId;
	PHASE _msgNextPhaseId;
	
	/// <summary>
	/// _phase starts as RECIVE, the enum's zero value, so _setPhase(LOAD) is not skipped and starts
	/// the resource load at once.
	/// </summary>
	public TeamMemberBoard( bool bControlledGrandmenu )
	{
		_inputManagerController.enable(false);
		_bControlledGrandmenu = bControlledGrandmenu;
		_parent = ProcessMain.getInstance().getPriority(6);
		_setPhase(PHASE.LOAD);
	}

	/// <summary>
	/// Marks the board as closed first, so pending network callbacks return early, then releases
	/// every owned object, detaches the movie clip and returns any held type level.
	/// </summary>
	public void release()
	{
		_inputManagerController.enable(true);
		
		_bIsOrderedClose = true;
		if (_backBtn != null)
			m_buttonManager.delButton(_backBtn, true);
		_backBtn = null;
		if (_inputBtn != null)
			m_buttonManager.delButton(_inputBtn, true);
		_inputBtn = null;

		if (_inputBoard != null)
			_inputBoard.release();
		_inputBoard = null;
		if (_errorNotifier != null)
			_errorNotifier.release();
		_errorNotifier = null;
		if (_ynWnd != null)
			_ynWnd.release();
		_ynWnd = null;
		if (_joinErrorWnd != null) {
			_joinErrorWnd.release();
			_joinErrorWnd = null;
		}
		if (_confirmJoinWnd != null) {
			_confirmJoinWnd.release();
			_confirmJoinWnd = null;
		}
		if (_scrollView != null)
			_scrollView.release();
		_scrollView = null;
		if (_baseMc != null && _baseMc.parent != null)
			_baseMc.parent.removeChild(_baseMc);
		_baseMc = null;
		if (_backkey != null)
			_backkey.release();
		_backkey = null;

		if (_bStartTypeLevel)
		{
			_bStartTypeLevel = false;
			InputManager.getInstance().endTypeLevel(m_inputLevel);
		}
	}

	/// <summary>
	/// After the phase work, the error notifier and scroll list are ticked. In MAIN a pending
	/// delete selection wins over a join selection, and a join skips the confirmation when
	/// ProcessMain allows going on without one.
	/// </summary>
	public void control()
	{
		switch (_phase)
		{
			case PHASE.INIT:
				_controlInit();
				break;
			case PHASE.LOAD:
				_controlLoad();
				break;
			case PHASE.MAIN:
				_controlMain();
				break;
			case PHASE.INPUT:
				_controlInput();
				break;
			case PHASE.LIST_IN:
				_controlListIn();
				break;
			case PHASE.LIST_OUT:
				_controlListOut();
				break;
			case PHASE.MESSAGE:
				_controlMessage();
				break;
			case PHASE.DELETE_MESSAGE:
				_controlDeleteMessage();
				break;
			case PHASE.CONFIRM_JOIN_MULTI_ROOM:
				_controlConfirmJoinMultiRoom();
				break;
			case PHASE.CHECK_MULTI_ROOM:
				_controlCheckMultiRoom();
				break;
			case PHASE.JOIN_MULTI_ROOM:
				_controlJoinMultiRoom();
				break;
		}

		if (_errorNotifier != null)
			_errorNotifier.control();

		if (_scrollView != null)
		{
			_scrollView.control();

			if (_phase == PHASE.MAIN && _scrollView.m_deleteSelectItem != null)
			{
				_setPhase(PHASE.DELETE_MESSAGE);
			}
			else if (_phase == PHASE.MAIN && _scrollView.m_joinSelectItem != null)
			{
				if (ProcessMain.getInstance().m_bCanNextWithNoConfirm)
					_setPhase(PHASE.CHECK_MULTI_ROOM);
				else
					_setPhase(PHASE.CONFIRM_JOIN_MULTI_ROOM);
			}
		}
	}

	/// <summary>
	/// Called at the end of _phaseInit. If the board was never received it fetches it; otherwise it
	/// shows the cached messages and goes to LIST_IN through _updateMessage.
	/// </summary>
	void _open()
	{
		_updateType = 1;
		_enableBoard(false);
		if (! _teamInfo.m_bBoardReceived)
		{
			_setPhase(PHASE.RECIVE);
		} else
		{
			_nextPhase = PHASE.LIST_IN;
			_updateMessage();
			_setUpdateTimeText();
		}
	}

	/// <summary>
	/// Before init there is no clip to animate, so it goes straight to END; otherwise the out
	/// animation runs and _controlListOut reaches END.
	/// </summary>
	public void close()
	{
		if (_bIsOrderedClose)
			return;
		_bIsOrderedClose = true;

		if (!_bInit)
		{
			_setPhase(PHASE.END);
			return;
		}

		_enableBoard(false);
		_setPhase(PHASE.LIST_OUT);
	}


	public bool m_bEnd
	{
		get
		{
			return _phase == PHASE.END;
		}
	}

	public bool m_bTeamOut
	{
		get
		{
			return _bTeamOut;
		}
	}
	
	ProfileTeamInfo _teamInfo
	{
		get
		{
			return ProfileSystem.m_profileUser.m_team;
		}
	}

	/// <summary>
	/// Setting the current phase again is a no-op, so entry handlers run once per change. Handlers
	/// may nest calls, e.g. _phaseInit → _open → _updateMessage → LIST_IN.
	/// </summary>
	void _setPhase(PHASE phase)
	{
		if (_phase == phase)
			return;
		
		_phase = phase;
		switch (_phase)
		{
			case PHASE.RECIVE:
				_phaseRecive();
				break;
			case PHASE.INPUT_RECIVE:
				_phaseInputRecive();
				break;
			case PHASE.DELETE_RECIVE:
				_phaseDeleteRecive();
				break;
			case PHASE.UPDATE_RECIVE:
				_phaseUpdateRecive();
				break;
			case PHASE.LOAD:
				_phaseLoad();
				break;
			case PHASE.INIT:
				_phaseInit();
				break;
			case PHASE.MAIN:
				_phaseMain();
				break;
			case PHASE.INPUT:
				_phaseInput();
				break;
			case PHASE.LIST_IN:
				_phaseListIn();
				break;
			case PHASE.LIST_OUT:
				_phaseListOut();
				break;
			case PHASE.DELETE_MESSAGE:
				_phaseDeleteMessage();
				break;
			case PHASE.CONFIRM_JOIN_MULTI_ROOM:
				_phaseConfirmJoinMultiRoom();
				break;
			case PHASE.CHECK_MULTI_ROOM:
				_phaseCheckMultiRoom();
				break;
			case PHASE.JOIN_MULTI_ROOM:
				_phaseJoinMultiRoom();
				break;
			case PHASE.MESSAGE:
				_phaseMessage();
				break;
			case PHASE.END:
				_phaseEnd();
				break;
		}
	}
	
	// 通信電文受信状態へ移行する
	void _phaseRecive()
	{
		_enableBoard(false);
		// The first fetch uses a null message index and request type 0.
		NetTaskTeamBoardList task = new NetTaskTeamBoardList(new ZnCallback.NetResultCallback(_cbRecive), new TeamMessageIndex(null), 0);
		NetMediator.getInstance().request(task);
		// Resetting this restarts the auto-reload timer checked in _controlMain.
		_teamInfo.m_lastBoardRequestTime = ProfileSystem.getInstance().getNowEpochTime();
		_nextPhase = PHASE.LIST_IN;
	}
	
	// 電文受信後のコールバック
	void _cbRecive( NetResult ret )
	{
		if (_bIsOrderedClose)
			return;
		_enableBoard(true);
		_setUpdateTimeText();

		int result = AScomp.toInt(ret.data["result"]);
		// The notifier picks the success or error callback from the result code, and control()
		// ticks it each frame.
		_errorNotifier = new TeamReceiveErrorNotifier(result, _parent, new ZnCallback.DefaultCallback(this._cbNotifyReceiveSuccess), new ZnCallback.IntCallback(this._cbNotifyError), true);
	}
	
	// 受信成功時のコールバック
	protected void _cbNotifyReceiveSuccess()
	{
		// _updateMessage switches to _nextPhase first; the following MAIN switch then applies
		// unless _nextPhase was already MAIN.
		_errorNotifier.release();
		_errorNotifier = null;
		_teamInfo.m_lastBoardRequestTime = ProfileSystem.getInstance().getNowEpochTime();
		_updateTeamInfo();
		_updateMessage();
		_setPhase(PHASE.MAIN);
	}

	// 書き込み受付電文送信状態へ移行
	void _phaseInputRecive()
	{
		_enableBoard(false);
		// Runs synchronously inside _controlInput's _setPhase call, before that method releases
		// _inputBoard, so the text is still readable here.
		string text = _inputBoard.m_setText;
		NetTaskTeamBoardInput task = new NetTaskTeamBoardInput(new ZnCallback.NetResultCallback(_cbInputRecive), text, 0);
		NetMediator.getInstance().request(task);

		_updateType = 2;
		_nextPhase = PHASE.MAIN;
	}
	
	void _cbInputRecive(NetResult ret)
	{
		if (_bIsOrderedClose)
			return;

		int result = AScomp.toInt(ret.data["result"]);

		// For these result codes the post cooldown is not restarted; any other result restarts the
		// wait that _inputButtonEnable counts down.
		if (result != 100 &&
		    result != 102 &&
		    result != 101 &&
		    result != 11) {
			_teamInfo.m_lastInputBoardTime = ProfileSystem.getInstance().getNowEpochTime();
		}

		_enableBoard(true);
		_setUpdateTimeText();
		_errorNotifier = new TeamReceiveErrorNotifier( result, _parent, new ZnCallback.DefaultCallback( this._cbNotifyReceiveSuccess ), new ZnCallback.IntCallback( this._cbNotifyError ), true );
	}
	
	void _phaseDeleteRecive()
	{
		_enableBoard(false);
		// The selection is taken and cleared so the MAIN check in control() does not open the
		// delete dialog again.
		TeamMemberBoardScrollItem item = _scrollView.m_deleteSelectItem;
		_scrollView.m_deleteSelectItem = null;
		NetTaskTeamBoardDelete task = new NetTaskTeamBoardDelete(new ZnCallback.NetResultCallback(this._cbDeleteRecive),item.m_message.m_index);
		NetMediator.getInstance().request(task);
		_nextPhase = PHASE.MAIN;
		_teamInfo.m_lastBoardRequestTime = ProfileSystem.getInstance().getNowEpochTime();
	}
	
	void _cbDeleteRecive(NetResult ret)
	{
		if (_bIsOrderedClose)
			return;
		_enableBoard(true);
		_setUpdateTimeText();

		int result = AScomp.toInt(ret.data["result"]);
		_errorNotifier = new TeamReceiveErrorNotifier( result, _parent, new ZnCallback.DefaultCallback( this._cbNotifyReceiveSuccess ), new ZnCallback.IntCallback( this._cbNotifyError ), true );
	}

	void _phaseUpdateRecive()
	{
		_bWaitUpdate = true;
		_enableBoard(false);
		// Request type 0 asks from the last message index; any other type asks from the start
		// index.
		TeamMessageIndex index = _requestType == 0 ? 
			_teamInfo.getLaseMessageIndex() : _teamInfo.getStartMessageIndex();
		NetTaskTeamBoardList task = new NetTaskTeamBoardList(new ZnCallback.NetResultCallback(_cbUpdateRecive), index, _requestType);
		NetMediator.getInstance().request(task);
		_nextPhase = PHASE.MAIN;
		_teamInfo.m_lastBoardRequestTime = ProfileSystem.getInstance().getNowEpochTime();
	}
	
	void _cbUpdateRecive(NetResult ret)
	{
		// Cleared before the closed check, so m_bClosed can turn true even when the board was
		// closed during the request.
		_bWaitUpdate = false;
		if (_bIsOrderedClose)
			return;
		_enableBoard(true);
		_setUpdateTimeText();

		ArrayList messageList = new ArrayList();
		if (ret.data ["aMessage"] != null)
			messageList = ret.data ["aMessage"] as ArrayList;
		// A non-empty reply marks the next refresh as type 1 and, unless the user is scrolling,
		// moves the list to its bottom.
		if (messageList.Count > 0)
		{
			_updateType = 1;
			// スクロールしていないときには、一番下に移動するように
			if (!_scrollView.m_bScroll)
				_scrollView.m_bBottomList = true;
		}
		int result = AScomp.toInt(ret.data["result"]);
		_errorNotifier = new TeamReceiveErrorNotifier( result, _parent, new ZnCallback.DefaultCallback( this._cbNotifyReceiveSuccess ), new ZnCallback.IntCallback( this._cbNotifyError ), true );
	}

	void _phaseLoad()
	{
		_enableBoard(false);
		// Completion is polled each frame by _controlLoad.
		ResourceManager.getInstance().load("Team/UI_bulletinBoard.swf", null, null, false);
	}
	
	void _controlLoad()
	{
		if (ResourceManager.getInstance().isLoaded("Team/UI_bulletinBoard.swf"))
		{
			_enableBoard(true);
			_setPhase(PHASE.INIT);
		}
	}
	
	void _phaseInit()
	{
		_addMessageList = new ArrayList();
		// Builds the whole UI from the loaded resource: the scroll list, input and back buttons,
		// texts and back-key handling.
		_baseMc = ResourceManager.getInstance().createResource("BoardMc", "Team/UI_bulletinBoard.swf");
		_parent.addChild(_baseMc);
		_scrollView = new TeamMemberBoardScrollList(_baseMc.getChildByTree("windowMc.listMc") as MovieClip, m_inputLevel);
		_inputBtn = m_buttonManager.createButton(_baseMc.getChildByTree("windowMc.decideBtn"), new ZnCallback.ButtonCallback(this._cbInputButton), null, null);
		TextControl.setIdText(_baseMc.getChildByTree("windowMc.decideBtn.textMc.textDt"), 2233);
		TextControl.setIdText(_baseMc.getChildByTree("windowMc.textMc.textDt"), 2197);
		
		_updateTeamInfo();
		
		TextControl.setIdText(_baseMc.getChildByTree("windowMc.backBtn.textMc.textDt"), 3);
		_backBtn = new ButtonBase(_baseMc.getChildByTree("windowMc.backBtn") as MovieClip, new ZnCallback.ButtonCallback(this._cbBackButton));
		m_buttonManager.addButton(_backBtn, 0);
		// The back button stays off until _enableBoard(true) turns it on.
		_backBtn.enable(false);
		_backkey = new AndroidBackKey(this, m_inputLevel);
		_backkey.addBackKeyButton(_backBtn);
		_backkey.setButtonManager(m_buttonManager);
		
		_enableBoard(false);
		_open();
	}
	
	void _controlInit()
	{
	}

	void _updateTeamInfo()
	{
		// Replaces the "/teamName/" placeholder in message 2232 with the team name.
		TextControl.setText(_baseMc.getChildByTree("windowMc.titleMc.textDt"), MessageManager.getInstance().getMessage(2232).Replace("/teamName/", ProfileSystem.m_profileUser.m_team.m_teamName));
	}

	void _phaseMain()
	{
		_enableBoard(true);
	}
	
	/// <summary>
	/// While the input button is off it is re-enabled every frame, which refreshes the countdown
	/// text and turns it on when the cooldown ends. When no mouse button is down, an elapsed reload
	/// time triggers a refresh: with the last request at 1000 and a reload time of 30, a frame at
	/// 1031 requests. Otherwise a scroll-edge request from the list does.
	/// </summary>
	void _controlMain()
	{
		if (_inputBtn != null && !_inputBtn.isEnable())
			_inputButtonEnable(true);
		
		if (!InputManager.getInstance().m_bMouseDown)
		{
			int now = ProfileSystem.getInstance().getNowEpochTime();
			if ((now - _teamInfo.m_lastBoardRequestTime) > _teamInfo.m_bbsReloadTime)
			{
				_requestType = 0;
				_setPhase(PHASE.UPDATE_RECIVE);
			}
			else if (_scrollView.isRequest())
			{
				_teamInfo.m_lastScrollRequestTime = now;
				_requestType = _scrollView.m_requestType;
				_setPhase(PHASE.UPDATE_RECIVE);
			}
		}
	}

	void _phaseInput()
	{
		_enableBoard(false);
		// Opens the input board with empty text.
		_inputBoard = new TeamInputBoard(_parent, "", _bControlledGrandmenu);
	}

	/// <summary>
	/// When the input board ends, a cancel returns to MAIN, an error id of -1 sends the post, and
	/// any other id shows that message before MAIN. The board is released only after the phase
	/// change.
	/// </summary>
	void _controlInput()
	{
		if (_inputBoard != null)
		{
			_inputBoard.control();
			if (_inputBoard.m_bEnd)
			{
				_enableBoard(true);
				if (! _inputBoard.m_bCancel)
				{
					if (_inputBoard.m_errorMsgId == -1)
					{
						_setPhase(PHASE.INPUT_RECIVE);
					}
					else
					{
						_setMessage(_inputBoard.m_errorMsgId, PHASE.MAIN);
						_setPhase(PHASE.MESSAGE);
					}
				}
				else
				{
					_setPhase(PHASE.MAIN);
				}
				_inputBoard.release();
				_inputBoard = null;
			}
		}
	}

	// 全体を出す
	void _phaseListIn()
	{
		// LIST_IN ends when the clip reaches the "stay" label.
		ZnUtils.playLabel(_baseMc, "in");
	}
	
	void _controlListIn()
	{
		if (_baseMc.currentLabel == "stay")
		{
			_setPhase(PHASE.MAIN);
		}
	}
	
	// 全体を消す
	void _phaseListOut()
	{
		_enableBoard(false);
		ZnUtils.playLabel(_baseMc, "out");
	}
	
	void _controlListOut()
	{
		if (_baseMc.currentLabel == "end")
		{
			_setPhase(PHASE.END);
		}
	}
	
	void _phaseEnd()
	{
		// Clears the profile's cached board messages.
		_teamInfo.removeBoardMessage();
	}

	void _phaseDeleteMessage()
	{
		_enableBoard(false);
		string message = MessageManager.getInstance().getMessage(2235);
		// An auto-closing yes/no dialog; _controlDeleteMessage reads its answer after it closes.
		_ynWnd = new WindowYesNoWindow(
			new WindowYesNoWindowConfig()
			.addParent(_parent)
			.addYesNoButton(1, 2)
			.addTexts(new string[]{message})
			.addAutoClose(true));
	}
	
	void _controlDeleteMessage()
	{
		if (_ynWnd != null)
		{
			_ynWnd.control();
			if (_ynWnd.m_bClosed)
			{
				if (_ynWnd.m_bWasYes)
				{
					_setPhase(PHASE.DELETE_RECIVE);
				}
				else
				{
					// On No, the item is re-enabled and the selection cleared so that MAIN does
					// not trigger the delete again.
					_scrollView.m_deleteSelectItem.enable(true);
					_scrollView.m_deleteSelectItem = null;
					_setPhase(PHASE.MAIN);
				}
	
				_ynWnd.release();
				_ynWnd = null;
			}
		}
	}
	
	void _phaseConfirmJoinMultiRoom()
	{
		_confirmJoinWnd = new WindowYesNoWindow(
			new WindowYesNoWindowConfig()
			.addParent(_parent)
			.addYesNoButton(1, 2)
			.addTexts(new int[]{2366})
			.addAutoClose(true));
	}
	
	void _controlConfirmJoinMultiRoom()
	{
		if (_confirmJoinWnd != null)
		{
			_confirmJoinWnd.control();
			if (_confirmJoinWnd.m_bClosed)
			{
				if (_confirmJoinWnd.m_bWasYes) {
					_setPhase(PHASE.CHECK_MULTI_ROOM);
				} else {
					// On decline the scroll list's current join is cancelled before returning to
					// MAIN.
					_scrollView.cancelCurrentJoin();
					_setPhase(PHASE.MAIN);
				}

				_confirmJoinWnd.release();
				_confirmJoinWnd = null;
			}
		}
	}

	void _phaseCheckMultiRoom()
	{
		_enableBoard(false);
		string roomId = _scrollView.m_joinSelectItem.m_message.m_roomId;
		MultiNetworkManager.getInstance().checkRoomId(roomId, _cbCheckMultiRoomResult);
	}

	/// <summary>
	/// Only the error dialog is polled here; a successful check moves to JOIN_MULTI_ROOM from the
	/// callback instead.
	/// </summary>
	void _controlCheckMultiRoom()
	{
		if (_joinErrorWnd != null)
		{
			_joinErrorWnd.control();
			if (_joinErrorWnd.m_bClosed)
			{
				_joinErrorWnd.release();
				_joinErrorWnd = null;
				_setPhase(PHASE.MAIN);
			}
		}
	}

	protected void _cbCheckMultiRoomResult(int serverState, string roomId, int eventId, int result, MultiQuestEventData eventData)
	{
		// Maintenance or a result in the disabled set marks the room disabled, and any nonzero
		// result fails: result 2 disables the entry, while result 3 only cancels it.
		bool isDisabled = serverState == (int)ServerState.Maintenance || _A_MULTI_ROOM_DISABLED_DEFINE.Any(p => p == result);
		bool isFailedToJoin = isDisabled || result != 0;

		if (isFailedToJoin)
		{
			if (isDisabled) {
				_scrollView.disableCurrentJoin();
			} else {
				_scrollView.cancelCurrentJoin();
			}

			int msgId = MultiLobbyUtil.getMessageId(serverState, result);
			_joinErrorWnd = new WindowYesNoWindow(
				new WindowYesNoWindowConfig()
					.addParent(_parent)
					.addCloseButton(10)
					.addTexts(new int[]{msgId})
					.addAutoClose(true));
		} else
		{
			_setPhase(PHASE.JOIN_MULTI_ROOM);
		}
	}

	void _phaseJoinMultiRoom()
	{
		// Hands the transition to ProcessMain by disabling the grand menu, hiding the team board
		// and flagging a forced join with the room id; this phase then does nothing per frame.
		ProcessMain.getInstance().m_grandmenu.enable(false);
		ProcessMain.getInstance().m_teamBBS.show(false);
		ProcessMain.getInstance().m_bForceTransitionJoinMulti = true;
		ProcessMain.getInstance().m_multiInviteId = _scrollView.m_joinSelectItem.m_message.m_roomId;
	}

	void _controlJoinMultiRoom()
	{
	}

	/// <summary>
	/// Stores the message and the follow-up phase; it must be called before _setPhase(MESSAGE)
	/// reads them.
	/// </summary>
	void _setMessage(int msgId, PHASE nextPhase )
	{
		_msgId = msgId;
		_msgNextPhaseId = nextPhase;
	}

	void _phaseMessage()
	{
		_enableBoard(false);
		string  message = MessageManager.getInstance().getMessage(_msgId);
		_ynWnd = new WindowYesNoWindow(
			new WindowYesNoWindowConfig()
			.addParent(_parent)
			.addCloseButton(10)
			.addTexts(new string[]{message})
			.addAutoClose(true));
	}
	
	void _controlMessage()
	{
		if (_ynWnd != null)
		{
			_ynWnd.control();
			if (_ynWnd.m_bClosed)
			{
				// Switches phase before releasing the dialog.
				_setPhase(_msgNextPhaseId);
	
				_ynWnd.release();
				_ynWnd = null;
			}
		}
	}
	/// <summary>
	/// Pushes the pending messages with the current update type and clears them; the type is reset
	/// to -1 even when nothing was pending.
	/// </summary>
	void _updateScrollList()
	{
		if (_addMessageList.Count > 0)
		{
			_scrollView.setListItem(_addMessageList, _updateType);
			_addMessageList.Clear();
		}
		_updateType = -1;
	}
	
	/// <summary>
	/// Appends each pending message to the scroll list individually, then clears the pending list.
	/// </summary>
	void _addScrollList()
	{
		if (_addMessageList.Count > 0)
		{
			for (int i = 0; i < _addMessageList.Count; i++)
			{
				TeamBoardMessage message = _addMessageList[i] as TeamBoardMessage;
				_scrollView.addListItem(message);
			}
			_addMessageList.Clear();
		}
	}

	public void enable(bool bEnable)
	{
		_enableBoard(bEnable);
	}

	/// <summary>
	/// A single toggle for the scroll list, back button, input button (still subject to the
	/// cooldown), grand menu (only when this board controls it) and the input type level.
	/// </summary>
	void _enableBoard(bool bEnable)
	{
		if (_scrollView != null)
			_scrollView.enable(bEnable);
		
		if (_backBtn != null)
			_backBtn.enable(bEnable);
		
		_inputButtonEnable(bEnable);
		
		if (_bControlledGrandmenu )
			ProcessMain.getInstance().m_grandmenu.enable(bEnable);
		
		_startTypeLevel(bEnable);
	}
	
	/// <summary>
	/// The flag keeps start and end paired, so repeated calls with the same value do nothing.
	/// </summary>
	void _startTypeLevel(bool bStart)
	{
		if (bStart && !_bStartTypeLevel)
		{
			InputManager.getInstance().startTypeLevel(m_inputLevel);
			_bStartTypeLevel = true;
		}
		else if(!bStart && _bStartTypeLevel)
		{
			InputManager.getInstance().endTypeLevel(m_inputLevel);
			_bStartTypeLevel = false;
		}
	}
	
	void _inputButtonEnable(bool bEnable)
	{
		int now = ProfileSystem.getInstance().getNowEpochTime();
		// The cooldown is over when last post + input time − now ≤ 0. With a post at 1000, an
		// input time of 60 and now at 1045, 15 remains, so the button stays off and shows 15
		// through message 2358; at 1060 it turns on and the text is cleared.
		bool bEnableWaitTime = (ProfileSystem.m_profileUser.m_team.m_lastInputBoardTime + ProfileSystem.m_profileUser.m_team.m_bbsInputTime - now) <= 0 ;
		
		if (_inputBtn != null) {
			_inputBtn.enable(bEnable && bEnableWaitTime);
			
			if (bEnableWaitTime)
				TextControl.setText(_inputBtn.movie.getChildByTree("waitTimeMc.textDt"), string.Empty);
			else {
				int timeWait = _teamInfo.m_lastInputBoardTime + _teamInfo.m_bbsInputTime - now;
				string stringWaitTime = Printf.printf(MessageManager.getInstance().getMessage(2358), timeWait);
				TextControl.setText(_inputBtn.movie.getChildByTree("waitTimeMc.textDt"), stringWaitTime);
			}
		}
	}
	
	void _visibleNotMessageText()
	{
		// The empty-board text is shown only while the cached message count is zero.
		if (_baseMc != null && _baseMc.getChildByTreeNullable ("windowMc.textMc") != null) {
			
			if (_teamInfo.m_aBoardMessage.Count == 0) {
				_baseMc.getChildByTree ("windowMc.textMc").visible = true;
			} else {
				_baseMc.getChildByTree ("windowMc.textMc").visible = false;
			}
		}
	}

	void _setUpdateTimeText()
	{
		// Shows the configured reload interval, not the time left until the next reload.
		string stringWaitTime = Printf.printf(MessageManager.getInstance().getMessage(2359), _teamInfo.m_bbsReloadTime);
		TextControl.setText(_baseMc.getChildByTree("windowMc.waitTimeMc.textDt"), stringWaitTime);
	}
	
	void _cbBackButton(ButtonBase btn, AsPoint pos)
	{
		close();
	}
	
	void _cbInputButton(ButtonBase btn, AsPoint pos)
	{
		// Ignored outside MAIN, so a press cannot interrupt a dialog, request or animation.
		if (_phase != PHASE.MAIN)
			return;
		
		_setPhase(PHASE.INPUT);
	}

	void _updateMessage()
	{
		_enableBoard(true);
		// Copies a snapshot of every cached message into the pending list before the refresh.
		_addMessageList = new ArrayList(_teamInfo.m_aBoardMessage.ToArray());
		_updateScrollList();
		_visibleNotMessageText();
		_setPhase(_nextPhase);
	}
	
	/// <summary>
	/// When the team was left, the board ends at once during the first fetch or otherwise animates
	/// out through close(). Result 17 still applies the cached messages. In every case other than
	/// team-out the board returns to MAIN.
	/// </summary>
	void _cbNotifyError(int result)
	{
		_enableBoard(true);
		_bTeamOut = false;
		if (_errorNotifier.m_bTeamOut)
		{
			// チーム抜けあり
			_bTeamOut = true;
			if (_phase == PHASE.RECIVE)
			{
				_setPhase(PHASE.END);
			}
			else
			{
				close();
			}
		}
			
		else if (result == 17)
		{
			_updateMessage();
		}
		
		_errorNotifier.release();
		_errorNotifier = null;
		
		if (! _bTeamOut)
		{
			_setPhase(PHASE.MAIN);
		}
	}

	/// <summary>
	/// Wraps global input enabling with its own flag, so InputManager is called only when the state
	/// actually changes; it starts as enabled.
	/// </summary>
	class InputManagerController
	{
		bool _bEnable = true;

		public InputManagerController()
		{
		}

		public void enable(bool bEnable)
		{
			if (bEnable)
			{
				if ( !_bEnable )
				{
					InputManager.getInstance().inputEnable( true, 0 );
					_bEnable = true;
				}
			}
			else
			{
				if ( _bEnable )
				{
					InputManager.getInstance().inputEnable( false, 0 );
					_bEnable = false;
				}
			}
		}
	}
}
