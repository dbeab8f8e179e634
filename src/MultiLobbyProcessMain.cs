/*
 * Runs the multiplayer lobby screen as a state machine that advances once per frame. `control()`
 * dispatches to the current phase's handler, and `_setPhase` runs the old phase's exit handler
 * before the new phase's enter handler. The normal path is LOAD, QUESTLIST, CONNECT, LOGIN, ROOM,
 * then OUT with `_nextProcessId` naming the next process, or back to QUESTLIST. Network results
 * come back through callbacks that call `_setPhase` or `_setError` directly. Errors are queued in
 * a `MultiLobbyInputError` and only shown when `_checkErrorDialog` switches to DIALOG, and closing
 * that dialog passes through STATUS_UPDATE before reaching the phase the error named.
 */
using pumpkin.display;

public class MultiLobbyProcessMain : ProcessBase
{
	public enum PHASE
	{
		NONE = 0,
		LOAD,
		QUESTLIST,
		CONNECT,
		LOGIN,
		ROOM,
		SEND_CLOSE_ROOM,
		STATUS_UPDATE,
		OUT,
		DIALOG,
		END,
		RELEASE,
	}

	/// <summary>
	/// Reported to the framework as the next process once the phase reaches END. It keeps 100
	/// unless a quest list result overwrites it, or it is set to `PROCESS_ID_MULTI_BATTLE` when the
	/// room finishes without cancelling.
	/// </summary>
	private int _nextProcessId = 100;
	private MovieClip _topMc;
	/// <summary>
	/// Starts at NONE, so the constructor's `_setPhase(LOAD)` is a real change and runs the LOAD
	/// enter handler.
	/// </summary>
	private MultiLobbyProcessMain.PHASE _phase;
	private StatusGemCounter _gem;
	private StatusMultiPointCounter _multiPoint;
	private bool _bErrorDialog;

	/// <summary>
	/// Released and nulled whenever QUESTLIST is exited, so it is only usable while the phase is
	/// QUESTLIST.
	/// </summary>
	private MultiLobbyQuestList _list;
	/// <summary>
	/// This and the next three fields are copied from the list when it ends, because the list is
	/// released on leaving QUESTLIST. `_phaseRoom` then hands them to `MultiLobbyRoom`.
	/// </summary>
	private MultiQuestEventData _profile;
	private int _makeRoomOrder;
	private MultiLobbyQuestList.RESULT _listResult;
	private string _roomIdName;
	/// <summary>
	/// The first list is built with the short constructor; every later reopening passes false as
	/// the extra argument.
	/// </summary>
	private bool _bQuestListFirstOpen = true;

	/// <summary>
	/// Created on the first CONNECT and reused on later reconnects; it is only removed from the
	/// display in `release()`.
	/// </summary>
	private MovieClip _connectMc;
	private int _timeOut;


	private MultiLobbyRoom _room;
	/// <summary>
	/// Written by the error dialog's closed callback and read by STATUS_UPDATE to pick the phase
	/// after the dialog.
	/// </summary>
	private MultiLobbyProcessMain.PHASE _nextPhase;

	/// <summary>
	/// Created lazily by `_setError` and released and nulled in `_exitDialog`.
	/// </summary>
	private MultiLobbyInputError _inputError;

	public MultiLobbyProcessMain()
	{
		// The grand menu is visible but disabled during loading; the quest list callback enables
		// it and ROOM hides it.
		ProcessMain.getInstance().m_grandmenu.visible(true);
		ProcessMain.getInstance().m_grandmenu.enable(false);

		this._setPhase(MultiLobbyProcessMain.PHASE.LOAD);
	}

	public override int m_processId
	{
		get { return PROCESS_ID_MULTI_LOBBY_MAIN; }
	}

	public override int m_nextProcessId
	{
		get { return this._nextProcessId; }
	}

	static public string m_swfName
	{
		get { return "MultiBattle/UI_MultiLobby.swf"; }
	}

	/// <summary>
	/// Callers should check this before calling `inviteRoom`, since `_list` only exists during
	/// QUESTLIST.
	/// </summary>
	public bool m_bCanJoinRoom
	{
		get { return this._phase == PHASE.QUESTLIST && this._list.canJoinRoom(); }
	}

	public void inviteRoom(string code)
	{
		this._list.inviteRoom(code);
	}

	/// <summary>
	/// Detaches both clips and clears the disconnect callback so the network manager no longer
	/// calls back into this process. It then releases the counters, and `_setPhase(RELEASE)` runs
	/// the current phase's exit handler, such as releasing the list or room. RELEASE itself has no
	/// enter handler.
	/// </summary>
	public override void release()
	{
		if (this._topMc != null)
		{
			if (this._topMc.parent != null)
			{
				this._topMc.parent.removeChild(this._topMc);
			}
		}
		if (this._connectMc != null)
		{
			if (this._connectMc.parent != null)
			{
				this._connectMc.parent.removeChild(this._connectMc);
			}
		}

		MultiNetworkManager.getInstance().m_cbDisconnect = null;

		if (this._gem != null)
		{
			this._gem.release();
		}
		this._gem = null;

		if (this._multiPoint != null)
		{
			this._multiPoint.release();
		}
		this._multiPoint = null;

		this._setPhase(PHASE.RELEASE);
		base.release();

		ButtonManager.getInstance().enable(true);
	}

	/// <summary>
	/// Setting the current phase again does nothing, so enter handlers never run twice in a row.
	/// STATUS_UPDATE has no exit handler, and END and RELEASE have neither handler. Handlers may
	/// call `_setPhase` again, which nests safely because `_phase` is updated before the enter
	/// switch.
	/// </summary>
	private void _setPhase(PHASE phase)
	{
		if (this._phase != phase)
		{
			// Exit処理
			switch (this._phase)
			{
			case PHASE.LOAD:
				this._exitLoad();
				break;
			case PHASE.QUESTLIST:
				this._exitQuestList();
				break;
			case PHASE.CONNECT:
				this._exitConnect();
				break;
			case PHASE.LOGIN:
				this._exitLogin();
				break;
			case PHASE.ROOM:
				this._exitRoom();
				break;
			case PHASE.SEND_CLOSE_ROOM:
				this._exitSendCloseRoom();
				break;
			case PHASE.OUT:
				this._exitOut();
				break;
			case PHASE.DIALOG:
				this._exitDialog();
				break;
			}

			this._phase = phase;

			// Enter処理
			switch (this._phase)
			{
			case PHASE.LOAD:
				this._phaseLoad();
				break;
			case PHASE.QUESTLIST:
				this._phaseQuestList();
				break;
			case PHASE.CONNECT:
				this._phaseConnect();
				break;
			case PHASE.LOGIN:
				this._phaseLogin();
				break;
			case PHASE.ROOM:
				this._phaseRoom();
				break;
			case PHASE.SEND_CLOSE_ROOM:
				this._phaseSendCloseRoom();
				break;
			case PHASE.STATUS_UPDATE:
				this._phaseStatusUpdate();
				break;
			case PHASE.OUT:
				this._phaseOut();
				break;
			case PHASE.DIALOG:
				this._phaseDialog();
				break;
			}
		}
	}

	/// <summary>
	/// Returns false only in END, skipping the counter updates, the error check and
	/// `base.control()`. Every other phase runs its handler, then the counters, then the pending
	/// error check.
	/// </summary>
	public override bool control()
	{
		switch (this._phase)
		{
			case PHASE.LOAD:
				this._controlLoad();
				break;
			case PHASE.QUESTLIST:
				this._controlQuestList();
				break;
			case PHASE.CONNECT:
				this._controlConnect();
				break;
			case PHASE.LOGIN:
				this._controlLogin();
				break;
			case PHASE.ROOM:
				this._controlRoom();
				break;
			case PHASE.SEND_CLOSE_ROOM:
				this._controlSendCloseRoom();
				break;
			case PHASE.OUT:
				this._controlOut();
				break;
			case PHASE.DIALOG:
				this._controlDialog();
				break;
			case PHASE.END:
				return false;
		}

		if (this._gem != null)
		{
			this._gem.update();
		}

		if (this._multiPoint != null)
		{
			this._multiPoint.update();
		}

		this._checkErrorDialog();

		return base.control();
	}

	/// <summary>
	/// A queued error stays pending while the room reports that exit is disabled, and it is opened
	/// on a later frame once exit is allowed.
	/// </summary>
	private void _checkErrorDialog()
	{
		if (this._inputError != null && this._inputError.m_bHasError == true)
		{
			if (this._room != null && this._room.isDisableExit() == true)
			{
				return;
			}

			this._openInputErrorWindow();
		}
	}

	///////////////////////////////////////
	// PHASE.LOAD
	//

	private void _phaseLoad()
	{
		ResourceManager.getInstance().load(m_swfName);
		ResourceManager.getInstance().loadArray(MonsterSelectListBase.getSwfPath());
		// スタンプの表は対戦でも引くので残す
		ResourceManager.getInstance().load(MultiEmoteManager.FILE_NAME, null, null, false);

		AsSoundManager.getInstance().loadBgmResource(1);
	}

	/// <summary>
	/// Waits until both the resources and the BGM are loaded. The counters are built after `_topMc`
	/// because they attach to its title bar nodes.
	/// </summary>
	private void _controlLoad()
	{
		if (ResourceManager.getInstance().isLoaded() == true &&
		    AsSoundManager.getInstance().isLoaded() == true)
		{
			AsSoundManager.getInstance().playBgm(1, PROCESS_ID_DEBUG_MENU);

			this._topMc = ResourceManager.getInstance().createResource("titleMc", m_swfName) as MovieClip;
			this.addChild(this._topMc);

			this._gem = new StatusGemCounter(this._topMc.getChildByTree("titleBarMc.jemLayNull"));
			this._multiPoint = new StatusMultiPointCounter(this._topMc.getChildByTree("titleBarMc.multiPointNull"));

			this._setPhase(PHASE.QUESTLIST);
		}
	}

	private void _exitLoad()
	{
	}

	//
	// PHASE.LOAD
	///////////////////////////////////////

	///////////////////////////////////////
	// PHASE.QUESTLIST
	//

	private void _phaseQuestList()
	{
		if (this._bQuestListFirstOpen == true)
		{
			this._list = new MultiLobbyQuestList(this._topMc, this._cbOnQuestSelecting);
			this._bQuestListFirstOpen = false;
		}
		else
		{
			this._list = new MultiLobbyQuestList(this._topMc, this._cbOnQuestSelecting, false);
		}
	}

	/// <summary>
	/// The list results are copied before `_setPhase`, because exiting QUESTLIST releases `_list`.
	/// Cancel, synthesis, sell and maintenance leave via OUT with a fixed process id; any other
	/// result, including CREATE, goes on to CONNECT.
	/// </summary>
	private void _controlQuestList()
	{
		this._list.control();

		if (this._list.isEnd() == true)
		{
			this._listResult = this._list.m_result;
			this._profile = this._list.m_selectProfile;
			this._makeRoomOrder = this._list.m_makeRoomOrder;
			this._roomIdName = this._list.m_roomIdName;

			switch (this._listResult)
			{
				case MultiLobbyQuestList.RESULT.CANCEL:
					this._nextProcessId = 100;
					this._setPhase(PHASE.OUT);
					break;

				case MultiLobbyQuestList.RESULT.SYNTH_MONSTER:
					this._nextProcessId = 24;
					this._setPhase(PHASE.OUT);
					break;

				case MultiLobbyQuestList.RESULT.SYNTH_EQUIP:
					this._nextProcessId = 21;
					this._setPhase(PHASE.OUT);
					break;

				case MultiLobbyQuestList.RESULT.SELL:
					this._nextProcessId = 11;
					this._setPhase(PHASE.OUT);
					break;

				case MultiLobbyQuestList.RESULT.MAINTENANCE:
					this._nextProcessId = 100;
					this._setPhase(PHASE.OUT);
					break;
				default:
					this._setPhase(PHASE.CONNECT);
					break;
			}
		}
	}

	private void _exitQuestList()
	{
		if (this._list != null)
		{
			this._list.release();
			this._list = null;
		}
	}
	/// <summary>
	/// Passed to the list, which calls it to enable the grand menu that the constructor left
	/// disabled.
	/// </summary>
	private void _cbOnQuestSelecting()
	{
		ProcessMain.getInstance().m_grandmenu.visible(true);
		ProcessMain.getInstance().m_grandmenu.enable(true);
	}


	//
	// PHASE.QUESTLIST
	///////////////////////////////////////

	///////////////////////////////////////
	// PHASE.CONNECT
	//

	private void _phaseConnect()
	{
		if (this._connectMc == null)
		{
			this._connectMc = ResourceManager.getInstance().createResource("RoomLoadingMc", m_swfName) as MovieClip;
			this.addChild(this._connectMc);
		}

		// CREATE shows message 2499, and any other result shows 2500.
		TextControl.setIdText(this._connectMc.getChildByTree("loadingMessageMc.textMc.textDt"), this._listResult == MultiLobbyQuestList.RESULT.CREATE ? 2499 : 2500, false, true);
		ZnUtils.playLabel(this._connectMc, "in");

		MultiNetworkManager.getInstance().connect(this._cbConnect, this._cbError);
		// The disconnect callback stays registered until the room is left or released; any
		// disconnect reported meanwhile raises error 2472 and returns to the quest list.
		MultiNetworkManager.getInstance().m_cbDisconnect = this._cbDisconnect;
	}

	private void _controlConnect()
	{
	}

	private void _exitConnect()
	{
	}

	/// <summary>
	/// Ignored if an error dialog is already open. Code 10000 proceeds to LOGIN, 10004 queues
	/// message 2471, and any other code queues 2470; both error cases then leave via OUT.
	/// </summary>
	private void _cbConnect(int result)
	{
		if (this._phase == PHASE.DIALOG)
			return;

		switch (result)
		{
			case 10000:
				this._setPhase(PHASE.LOGIN);
				break;
			case 10004:
				this._setError(2471, PHASE.OUT);
				break;
			default:
				this._setError(2470, PHASE.OUT);
				break;
		}
	}

	/// <summary>
	/// Shared by connect and login. Code 10003 is treated as a disconnect and returns to the quest
	/// list; every other code queues 2469 and leaves the lobby.
	/// </summary>
	private void _cbError(int result)
	{
		if (result == 10003)
		{
			this._cbDisconnect();
		}
		else
		{
			this._setError(2469, PHASE.OUT);
		}
	}
	private void _cbDisconnect()
	{
		this._setError(2472, PHASE.QUESTLIST);
	}

	//
	// PHASE.CONNECT
	///////////////////////////////////////

	///////////////////////////////////////
	// PHASE.LOGIN
	//

	private void _phaseLogin()
	{
		MultiNetworkManager.getInstance().login(this._cbLogin, this._cbError);
	}

	private void _controlLogin()
	{
	}

	/// <summary>
	/// Plays the loading clip's "out" label, so the loading overlay is dismissed whenever LOGIN
	/// ends.
	/// </summary>
	private void _exitLogin()
	{
		ZnUtils.playLabel(this._connectMc, "out");
	}

	private void _cbLogin()
	{
		this._setPhase(PHASE.ROOM);
	}

	//
	// PHASE.LOGIN
	///////////////////////////////////////

	///////////////////////////////////////
	// PHASE.ROOM
	//

	private void _phaseRoom()
	{
		ProcessMain.getInstance().m_grandmenu.visible(false);
		this._room = new MultiLobbyRoom(this, this._roomIdName, this._profile, this._makeRoomOrder, this._listResult);
	}

	/// <summary>
	/// The host cancels through SEND_CLOSE_ROOM so the server is told to close the room. A guest
	/// clears the disconnect callback before disconnecting so its own disconnect does not reach
	/// `_cbDisconnect`. A finish without cancel heads to the battle process.
	/// </summary>
	private void _controlRoom()
	{
		this._room.control();

		if (this._room.isEnd() == true)
		{
			if (this._room.m_bCancel == true)
			{
				if (MultiNetworkManager.getInstance().m_bHost == true)
				{
					this._setPhase(PHASE.SEND_CLOSE_ROOM);
				}
				else
				{
					MultiNetworkManager.getInstance().m_cbDisconnect = null;
					MultiNetworkManager.getInstance().disconnect(false);
					this._setPhase(PHASE.QUESTLIST);
				}
			}
			else
			{
				this._nextProcessId = PROCESS_ID_MULTI_BATTLE;
				this._setPhase(PHASE.OUT);
			}
		}
	}

	/// <summary>
	/// Reached only after an error dialog closes. If any owned monster has `m_bUpdateStatus` set,
	/// input is blocked and a status update request is sent, continuing to `_nextPhase` in
	/// `_cbStatusUpdate`; otherwise it goes there immediately.
	/// </summary>
	private void _phaseStatusUpdate()
	{
		bool flagUpdateStatus = false;
		for (int index = 0; index <  ProfileSystem.m_profileUser.m_aMonsterList.Count; index++)
		{
			ProfileMonster part = (ProfileMonster)ProfileSystem.m_profileUser.m_aMonsterList[index];
			if (part.m_bUpdateStatus)
			{
				flagUpdateStatus = true;
				break;
			}
		}

		if (true == flagUpdateStatus)
		{
			InputManager.getInstance().inputEnable(false);

			NetMediator.getInstance().request(new NetTaskStatusUpdate(this._cbStatusUpdate));

		}
		else
		{
			this._setPhase(this._nextPhase);
		}
	}

	/// <summary>
	/// Input is re-enabled before the phase change, whatever the request's result.
	/// </summary>
	private void _cbStatusUpdate(NetResult ret)
	{
		InputManager.getInstance().inputEnable(true);
		this._setPhase(this._nextPhase);
	}

	private void _exitRoom()
	{
		if (this._room != null)
		{
			this._room.release();
			this._room = null;
		}
	}

	/// <summary>
	/// Drops the connection first, then asks the server to close the room; the callback ignores its
	/// result and always returns to QUESTLIST.
	/// </summary>
	private void _phaseSendCloseRoom()
	{
		MultiNetworkManager.getInstance().m_cbDisconnect = null;
		MultiNetworkManager.getInstance().disconnect(false);

		NetMediator.getInstance().request(new NetTaskMultiRoomClose((_) =>
		{
			this._setPhase(PHASE.QUESTLIST);
		}));
	}

	private void _controlSendCloseRoom()
	{
	}

	private void _exitSendCloseRoom()
	{
	}

	//
	// PHASE.ROOM
	///////////////////////////////////////

	///////////////////////////////////////
	// PHASE.OUT
	//

	private void _phaseOut()
	{
		// The connection is kept only when the next process is the battle.
		AsSoundManager.getInstance().fadeOutBgm(21, false);
		MultiNetworkManager.getInstance().m_cbDisconnect = null;
		if (this._nextProcessId != PROCESS_ID_MULTI_BATTLE)
		{
			MultiNetworkManager.getInstance().disconnect(false);
		}

		// A wipe-out is started only when no wipe is running; `_controlOut` then waits for it to
		// stop before reaching END.
		if (ProcessMain.getInstance().isWipeStop() == true)
		{
			ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME);
		}
	}

	private void _controlOut()
	{
		if (ProcessMain.getInstance().isWipeStop() == true)
		{
			this._setPhase(MultiLobbyProcessMain.PHASE.END);
		}
	}

	private void _exitOut()
	{
	}

	//
	// PHASE.OUT
	///////////////////////////////////////

	///////////////////////////////////////
	// PHASE.DIALOG
	//

	private void _phaseDialog()
	{
	}

	/// <summary>
	/// Leaves the dialog only once the error window reports it closed, always passing through
	/// STATUS_UPDATE.
	/// </summary>
	private void _controlDialog()
	{
		if (this._inputError.m_bClosed == true)
		{
			this._setPhase(MultiLobbyProcessMain.PHASE.STATUS_UPDATE);
		}
	}

	/// <summary>
	/// The loading clip is played out only if it is resting on its "stay" label.
	/// </summary>
	private void _exitDialog()
	{
		if (this._connectMc != null)
		{
			if (this._connectMc.currentLabel == "stay")
			{
				ZnUtils.playLabel(this._connectMc, "out");
			}
		}

		this._inputError.release();
		this._inputError = null;
	}

	//
	// PHASE.DIALOG
	///////////////////////////////////////

	#region メソッド
	protected void _setError(int messageId, MultiLobbyProcessMain.PHASE nextPhase)
	{
		MultiNetworkManager.getInstance().disconnect(true);

		if (this._inputError == null)
		{
			this._inputError = new MultiLobbyInputError(this._cbInputErrorClosed);
		}
		this._inputError.addError(messageId, nextPhase);
	}

	/// <summary>
	/// Fades the screen in with a zero argument before showing the window, then enters DIALOG.
	/// </summary>
	protected void _openInputErrorWindow()
	{
		ProcessMain.getInstance().fadeIn(0);
		this._inputError.open();
		this._setPhase(PHASE.DIALOG);
	}

	/// <summary>
	/// Clears the stored room id and records where STATUS_UPDATE should go once the dialog is gone.
	/// </summary>
	private void _cbInputErrorClosed(MultiLobbyProcessMain.PHASE nextPhase)
	{
		this._roomIdName = string.Empty;
		this._nextPhase = nextPhase;
	}
	#endregion
}
