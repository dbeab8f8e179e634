using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;
using Sprite = pumpkin.display.Sprite;

public class MultiBattleParadeBase : BattleParadeBase
{
	// 技を選んでいない
	protected const int INVALID_SKILL_ID = -1;
	// 味方と敵の陣営 (CreatureManager.getCreatures の division)
	protected static class DIVISION
	{
		public const int FRIEND = BattleConfig.DIVISION_PLAYER;
		public const int RIVAL = BattleConfig.DIVISION_ENEMY;
	}
	// マルチの進行状態 (BattleBase の STEP_*): パレードデータ受信後は読み込みへ、リタイアは BattleParadeBase と同じく戦闘終了へ、
	// 開始拒否・エラー・リザルト後はフェードアウトして終える
	protected static class Step
	{
		public const int NONE = STEP_NONE;
		public const int INIT_WAIT = STEP_LOADING;
		public const int END = STEP_GAME_END;
		/// <summary>
		/// Because END and RETIRE map to the same base step, the _phase &lt; Step.END check in
		/// _cbExitPlayer treats a retired battle the same as an ended one.
		/// </summary>
		public const int RETIRE = STEP_GAME_END;
		public const int INV = STEP_FADE_OUT;
		public const int EXIT = STEP_FADE_OUT;
	}

	/// <summary>
	/// Target-selection state shared by the UI handler, the touch callback and the per-frame marker
	/// refresh; a new instance means not selecting, a physical attack, no skill and no remembered
	/// target.
	/// </summary>
	protected class TargetingParam
	{
		public TargetingParam()
		{
			m_bTargetSelecting = false;
			m_bPhysicalAttack = true;
			m_skillId = INVALID_SKILL_ID;
			// -1 means no remembered target; _startTargetSelectWait reuses a remembered target
			// only when it is not -1 and still valid for the pending attack or skill.
			m_lastAttackTargetId = -1;
		}

		public bool m_bTargetSelecting { get; set; }
		public bool m_bPhysicalAttack { get; set; }
		public int m_skillId { get; set; }
		public int m_lastAttackTargetId { get; set; }
	}

	/// <summary>
	/// One on-screen marker under a monster during target selection: the one-argument constructor
	/// builds a non-clickable marker, while the two-argument one builds a clickable button that is
	/// registered with ButtonManager and calls clickFunc.
	/// </summary>
	private class TargetButtonInfo
	{
		public TargetButtonInfo(DisplayObjectContainer parent)
		{
			mc = ResourceManager.getInstance().createResource("NotTargetMc", MultiConst.UI_MULTI_PARADE_FILE_NAME) as MovieClip;
			parent.addChild(mc);
			ZnUtils.StopLabel(mc);
			TextControl.setIdText(mc.getChildByTree("textMc.textDt"), 2546);
		}

		public TargetButtonInfo(DisplayObjectContainer parent, ZnCallback.ButtonCallback clickFunc)
		{
			mc = ResourceManager.getInstance().createResource("commandTargetBtnMc", MultiConst.UI_MULTI_PARADE_FILE_NAME) as MovieClip;
			parent.addChild(mc);
			ZnUtils.StopLabel(mc);
			button = new ButtonBase(mc.getChildByTree("btn"), clickFunc);
			ButtonManager.getInstance().addButton(button);
			TextControl.setIdText(mc.getChildByTree("btn.textMc.textDt"), 9);
		}

		/// <summary>
		/// Detaches the clip and, for clickable markers, removes the button from ButtonManager; it
		/// works for either kind because button is null-checked.
		/// </summary>
		public void release()
		{
			mc = ZnUtils.removeParent(mc);
			if (button != null)
			{
				ButtonManager.getInstance().delButton(button, true);
			}
			button = null;
		}

		public void disable()
		{
			if (button != null)
			{
				button.enable(false);
			}
		}

		/// <summary>
		/// Called every frame for each listed monster; re-showing and re-enabling the button here
		/// undoes an earlier disable(), which is why _updateTestTargetCursor runs its dead-monster
		/// pass after all moves so that pass has the final say.
		/// </summary>
		public void move(float x, float y)
		{
			if (mc == null)
			{
				return;
			}
			mc.x = x;
			mc.y = y;
			if (button == null)
			{
				return;
			}
			button.visible(true);
			button.enable(true);
		}

		public MovieClip mc;
		public ButtonBase button;
	}

	/// <summary>
	/// Number of frames between pickup MOVE sends; control() decrements _pickupWait once per frame
	/// and never lets it drop below zero.
	/// </summary>
	protected int _PICKUP_WAIT = 4;

	/// <summary>
	/// Set only through _setMultiPhase so each phase's entry handler runs exactly when the phase
	/// changes.
	/// </summary>
	private MULTI_PHASE _multiPahse;
	protected bool _bInInterval;
	private bool _bResumeWithVersionUpdated;
	/// <summary>
	/// Player profiles built from the server reply, in reply order; m_aMonsterList and
	/// m_aCarriageMons both return this one list.
	/// </summary>
	private ArrayList _aMonster;
	protected MultiBattleHostFunction _multiHostFunction;
	private MultiBattleResponseCommand _responseCommand;
	protected MultiUIMain _multiUI;
	protected MultiUIObserver _multiUIObserver;
	public MultiPickupGauge _multiPickupGauge;
	/// <summary>
	/// Real-time clock value at the previous MAIN frame, used to compute elapsed seconds per frame.
	/// </summary>
	private float _delayTime;
	private WindowYesNoWindow _yesNoWindow;
	private AIScriptManager _aiScriptManager;
	private MultiBattleResult _multiResult;
	/// <summary>
	/// At most one error dialog exists; _createErrorDialog ignores further errors while this is
	/// set.
	/// </summary>
	private WindowYesNoWindow _errorExitDialog;
	protected TargetingParam _targetParam;
	private Sprite _targetSelectButtonLayer;
	private DirectMultiTargetChoiceFade _choiceFade;
	/// <summary>
	/// Last position sent in a pickup command; null when no drag is in progress.
	/// </summary>
	private AsPoint _pickupPos;
	protected int _pickupWait;
	protected MultiActionDelayBonusManager _actionDelayBonusManager = new MultiActionDelayBonusManager();
	/// <summary>
	/// Process to switch to when this one finishes; starts at 2000 and is changed by a host resume
	/// (100) or by error dialogs given another id.
	/// </summary>
	protected int _nextProcessId = 2000;

	public MultiBattleParadeBase()
	{
		_bInInterval = false;
		_aMonster = new ArrayList();
		_targetParam = new TargetingParam();

		// When not resuming as host, the host stores the current room data in the multi resume
		// data, which _multiPhaseParadeReceive reads back when the resume type is PARADE_HOST.
		if (ProfileSystem.getInstance().m_resumeType != ResumeType.PARADE_HOST && MultiNetworkManager.getInstance().m_bHost)
		{
			ProfileSystem.getInstance().m_multiBattleResumeData.save(MultiNetworkManager.getInstance().m_roomData);
		}
	}

	/// <summary>
	/// Both list overrides return _aMonster, so the base class sees the same player profiles as its
	/// monster list and as its carriage party.
	/// </summary>
	protected override ArrayList m_aMonsterList
	{
		get
		{
			return _aMonster;
		}
	}

	protected override ArrayList m_aCarriageMons
	{
		get
		{
			return _aMonster;
		}
	}

	/// <summary>
	/// Typed views of base fields; the as-cast yields null while the base field is unset or holds
	/// another type.
	/// </summary>
	public MultiCreatureManager m_multiCreatureManager
	{
		get
		{
			return _creatureManager as MultiCreatureManager;
		}
	}

	public MultiBattleParam m_multiBattleParam
	{
		get
		{
			return _battleParam as MultiBattleParam;
		}
	}

	protected override ArrayList _getResultResource()
	{
		return MultiBattleResult.getRegistFileNameArray();
	}

	/// <summary>
	/// Tears down each owned object behind a null check, so release works at any stage of the
	/// battle; network callbacks are cleared before clear and disconnect so later network events no
	/// longer invoke this object's handlers, and base.release runs last.
	/// </summary>
	public override void release()
	{
		// Dropping the end task makes _updateNetTaskMultiParadeEndDisconnectPlayerId return early
		// from now on.
		_netTaskMultiParadeEnd = null;
		if (_yesNoWindow != null)
		{
			_yesNoWindow.release();
		}
		_yesNoWindow = null;
		_exitDialog();
		_targetSelectButtonLayer = ZnUtils.removeParent(_targetSelectButtonLayer);
		if (_responseCommand != null)
		{
			_responseCommand.release();
		}
		_responseCommand = null;
		if (_multiUIObserver != null)
		{
			_multiUIObserver.release();
		}
		_multiUIObserver = null;
		if (_multiUI != null)
		{
			_multiUI.release();
		}
		_multiUI = null;
		if (_multiHostFunction != null)
		{
			_multiHostFunction.release();
		}
		_multiHostFunction = null;
		if (_multiPickupGauge != null)
		{
			_multiPickupGauge.release();
		}
		_multiPickupGauge = null;
		if (_multiResult != null)
		{
			_multiResult.release();
		}
		_multiResult = null;
		if (_aiScriptManager != null)
		{
			_aiScriptManager.release();
		}
		_aiScriptManager = null;
		_aMonster.Clear();
		DirectBaseFadeQue.multiFadeQueClear();
		MultiNetworkManager.getInstance().setExitPlayerCallback(null);
		MultiNetworkManager.getInstance().m_cbDisconnect = null;
		MultiNetworkManager.getInstance().clear();
		MultiNetworkManager.getInstance().disconnect(false);
		base.release();
	}

	public override int m_processId
	{
		get
		{
			return PROCESS_ID_MULTI_BATTLE;
		}
	}

	public override int m_nextProcessId
	{
		get
		{
			return _nextProcessId;
		}
	}

	/// <summary>
	/// _createBattleParam and _createCreatureManager both write into _responseCommand, so it has to
	/// exist before they run.
	/// </summary>
	protected override void _constructorInit()
	{
		_responseCommand = new MultiBattleResponseCommand();
		ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff = true;
	}

	/// <summary>
	/// param.m_cbEmote routes incoming emote events to _cbEmote; the response command keeps the
	/// same param so it acts on this battle's state.
	/// </summary>
	protected override void _createBattleParam()
	{
		MultiBattleParam param = new MultiBattleParam(_priority);
		_battleParam = param;
		_battleParam.StopScroll();
		param.m_cbEmote = _cbEmote;
		_responseCommand.m_battleParam = _battleParam as MultiBattleParam;
	}

	protected override DirectManager _createDirectManager()
	{
		return new DirectMultiManager();
	}

	/// <summary>
	/// The creature manager and its AI manager both take _aiScriptManager, which _load creates; if
	/// this ran before _load they would receive null.
	/// </summary>
	protected override void _createCreatureManager()
	{
		_creatureManager = new MultiCreatureManager(_battleParam, _aiScriptManager);
		MultiAIManager aiMgr = new MultiAIManager(m_multiCreatureManager);
		_creatureManager.setAIManager(aiMgr);
		aiMgr.setAIScriptManager(_aiScriptManager);
		(_creatureManager as MultiCreatureManager).m_cbTouchMonster = _cbTouchMonster;
		_responseCommand.m_creatureManager = _creatureManager as MultiCreatureManager;
	}

	protected override IBattleLogDisp _createBattleLog()
	{
		return new MultiBattleLogDisp();
	}

	/// <summary>
	/// One marker per monster for the current selection; entries persist across frames and are only
	/// discarded by _releaseTestTargetCursor.
	/// </summary>
	private Dictionary<MultiBattleMonster, TargetButtonInfo> _targetableCursorButtonDic = new Dictionary<MultiBattleMonster, TargetButtonInfo>();

	private void _releaseTestTargetCursor()
	{
		foreach (TargetButtonInfo i in _targetableCursorButtonDic.Values)
		{
			i.release();
		}
		_targetableCursorButtonDic.Clear();
	}

	/// <summary>
	/// Runs every frame from control(): outside selection it discards all markers; during selection
	/// it sorts every friend and rival into clickable or non-clickable targets, creates missing
	/// markers, moves each under its monster, then adjusts dead monsters and target markers and
	/// passes the clickable list to the choice fade.
	/// </summary>
	private void _updateTestTargetCursor()
	{
		if (!_targetParam.m_bTargetSelecting)
		{
			_releaseTestTargetCursor();
			return;
		}

		MultiBattleMonster myMonster = m_multiCreatureManager.getMyMonster();
		ArrayList allMonster = _creatureManager.getCreatures(DIVISION.FRIEND);
		allMonster.AddRange(_creatureManager.getCreatures(DIVISION.RIVAL));
		List<MultiBattleMonster> enableTarget = new List<MultiBattleMonster>();
		List<MultiBattleMonster> disableFriendTarget = new List<MultiBattleMonster>();
		foreach (MultiBattleMonster mons in allMonster)
		{
			if (_targetParam.m_bPhysicalAttack)
			{
				// Monsters that fail the default attack check but pass it with false as the second
				// argument go to disableFriendTarget and get a non-clickable marker instead of a
				// button.
				bool bCanTargetAttack = myMonster.isValidNormalAttackAsTarget(mons);
				bool bCanTargetSupport = myMonster.isValidNormalAttackAsTarget(mons, false);
				if (bCanTargetAttack)
				{
					enableTarget.Add(mons);
				}
				else if (bCanTargetSupport)
				{
					disableFriendTarget.Add(mons);
				}
			}
			else
			{
				SkillBase skill = myMonster.getSkill(_targetParam.m_skillId);
				// For a skill that needs no target the whole update ends here, before any marker
				// is created or moved.
				if (skill.m_bNeedTarget == false)
				{
					return;
				}
				if (myMonster.isValidSkillAsTarget(mons, _targetParam.m_skillId))
				{
					enableTarget.Add(mons);
				}
			}
		}
		enableTarget.ForEach(
			a =>
			{
				if (_targetableCursorButtonDic.ContainsKey(a) == false)
				{
					// A click targets that monster and then disables every button, so a single
					// click decides the action.
					_targetableCursorButtonDic.Add(a, new TargetButtonInfo(_targetSelectButtonLayer, (bb, pos) =>
					{
						MultiBattleMonster mons = a;
						_targetingAndDecideAction(mons);
						foreach (TargetButtonInfo info in _targetableCursorButtonDic.Values)
						{
							info.disable();
						}
					}));
				}
				TargetButtonInfo buttonInfo = _targetableCursorButtonDic[a];
				buttonInfo.move(a.m_bottomGlobalPos.x, a.m_bottomGlobalPos.y);
			}
		);
		disableFriendTarget.ForEach(
			a =>
			{
				if (!_targetableCursorButtonDic.ContainsKey(a))
				{
					_targetableCursorButtonDic.Add(a, new TargetButtonInfo(_targetSelectButtonLayer));
				}
				TargetButtonInfo buttonInfo = _targetableCursorButtonDic[a];
				buttonInfo.move(a.m_bottomGlobalPos.x, a.m_bottomGlobalPos.y);
			}
		);

		// Live monsters other than the current target lose their target marker, leaving the
		// current target's marker alone; dead monsters lose both their button and their target
		// marker.
		foreach (MultiBattleMonster mons in _targetableCursorButtonDic.Keys)
		{
			if (mons.m_bAlive)
			{
				if (mons.m_uniqId != m_multiCreatureManager.getTarget())
				{
					_enableTargetMarker(mons, false);
				}
			}
			else
			{
				if (_targetableCursorButtonDic[mons].button != null)
				{
					_targetableCursorButtonDic[mons].button.enable(false);
					_targetableCursorButtonDic[mons].button.visible(false);
				}
				_enableTargetMarker(mons, false);
			}
		}

		// The choice fade is given the fresh clickable list every frame, so it follows monsters
		// that become valid or invalid.
		if (_choiceFade != null)
		{
			_choiceFade.resetTargetMonster(enableTarget);
		}
	}

	/// <summary>
	/// A touch only matters during selection; selection is ended before the decision, so markers
	/// and the choice fade go away whether the touched monster is accepted or not.
	/// </summary>
	protected virtual void _cbTouchMonster(MultiBattleMonster touchMons)
	{
		if (_targetParam.m_bTargetSelecting)
		{
			_enableTargetSelecting(false);
			_targetingAndDecideAction(touchMons);
		}
	}

	/// <summary>
	/// Touching nothing: during selection a null monster fails targeting and reopens the skill
	/// menu; outside selection nothing happens.
	/// </summary>
	protected virtual void _forceCancelTouchMonster()
	{
		_cbTouchMonster(null);
	}


	/// <summary>
	/// Revalidates the chosen monster against the pending attack or skill; on success it becomes
	/// the creature manager's target and DecideActionEvent fires, otherwise the action/skill menu
	/// is reopened.
	/// </summary>
	protected void _targetingAndDecideAction(MultiBattleMonster mons)
	{
		if (mons == null)
		{
			_targetingMonsterFailed();
			return;
		}
		MultiBattleMonster myMonster = m_multiCreatureManager.getMyMonster();
		if (_targetParam.m_bPhysicalAttack)
		{
			if (!myMonster.isValidNormalAttackAsTarget(mons))
			{
				_targetingMonsterFailed();
				return;
			}
		}
		else
		{
			if (!myMonster.isValidSkillAsTarget(mons, _targetParam.m_skillId))
			{
				_targetingMonsterFailed();
				return;
			}
		}

		m_multiCreatureManager.setTarget(mons.m_uniqId);
		_multiUI.fireEvent(new MultiUIEvent.DecideActionEvent());
	}

	protected void _targetingMonsterFailed()
	{
		_multiUI.fireEvent(new MultiUIEvent.OpenActionSkillMenuCommandEvent(true));
	}

	/// <summary>
	/// The remembered id becomes the starting target of the next selection if it is still valid
	/// then.
	/// </summary>
	protected void _saveTarget(int targetMonsUniqId)
	{
		_targetParam.m_lastAttackTargetId = targetMonsUniqId;
	}

	/// <summary>
	/// Turning selection on also blocks monster dragging; every monster's target marker is cleared
	/// either way, and turning it off fades out and drops the choice fade so the next selection
	/// builds a new one.
	/// </summary>
	protected void _enableTargetSelecting(bool bEnable)
	{
		_targetParam.m_bTargetSelecting = bEnable;
		m_multiCreatureManager.m_bInvalidDragMonster = bEnable;
		ArrayList monsters = m_multiCreatureManager.getMonsters(DIVISION.FRIEND);
		monsters.AddRange(m_multiCreatureManager.getMonsters(DIVISION.RIVAL));
		foreach (MultiBattleMonster mons in monsters)
		{
			_enableTargetMarker(mons, false);
		}
		if (bEnable == false)
		{
			if (_choiceFade != null)
			{
				_choiceFade.fadeOut();
			}
			_choiceFade = null;
		}

	}

	/// <summary>
	/// Looks up the monster by unique id; when the lookup gives null the other overload does
	/// nothing.
	/// </summary>
	protected void _enableTargetMarker(int monsId, bool bEnable)
	{
		_enableTargetMarker(m_multiCreatureManager.getMonster(monsId), bEnable);
	}

	protected void _enableTargetMarker(BattleMonster mons, bool bEnable)
	{
		if (mons != null)
		{
			mons.setTargetMarker(bEnable);
		}
	}
	protected override void _createFieldManager()
	{
		_fieldManager = new MultiFieldManager(_battleParam);
	}

	protected override void _createPriority()
	{
		_priority = new PriorityMultiBattle();
	}

	/// <summary>
	/// Enters PARADE_RECEIVE; only the host marks parade start as allowed here, so a non-host waits
	/// in _multiControlParadeReceive until m_bGetParadeStartOk becomes true.
	/// </summary>
	protected override void _stepRecieve()
	{
		_setMultiPhase(MULTI_PHASE.PARADE_RECEIVE);

		if (!MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		m_multiBattleParam.m_bGetParadeStartOk = true;
	}

	/// <summary>
	/// The host sends every player's user id and lobby id to start the parade; a non-host asks for
	/// the parade data of the player whose id equals m_masterId. Either reply goes to
	/// _cbNetworkReceive, and moving to PARADE_RECEIVE_WAIT stops _multiControlParadeReceive from
	/// requesting again.
	/// </summary>
	protected override bool _requestNetTaskBattleStart()
	{
		MultiRoomData roomData = MultiNetworkManager.getInstance().m_roomData;
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			List<string> playerIds = new List<string>();
			List<int> lobbyUniqueIds = new List<int>();
			foreach (MultiRoomPlayer player in roomData.m_aPlayerData)
			{
				playerIds.Add(player.m_userId);
				lobbyUniqueIds.Add(player.m_lobbyUniqueId);
			}

			ProfileSystem.getInstance().m_battleResumData.load();

			NetMediator.getInstance().request(new NetTaskMultiParadeStart(playerIds, lobbyUniqueIds, _cbNetworkReceive));
		}
		else
		{
			// If no player matches the master id, the request carries an empty user id.
			string hostUserId = string.Empty;
			MultiRoomPlayer hostPlayer = roomData.m_aPlayerData.FirstOrDefault(pl => pl.m_playerId == MultiNetworkManager.getInstance().m_masterId);
			if (hostPlayer != null)
			{
				hostUserId = hostPlayer.m_userId;
			}
			NetMediator.getInstance().request(new NetTaskMultiGetParadeData(hostUserId, _cbNetworkReceive));
		}

		_setMultiPhase(MULTI_PHASE.PARADE_RECEIVE_WAIT);

		return false;
	}

	protected override void _cbNetworkReceive(NetResult res)
	{
		Hashtable hash = res.data;

		// A result of 1 shows a dialog with message 2482 and one close button; closing it sets
		// Step.INV, which fades out, and nothing else in the reply is used.
		if (hash["result"] != null && AScomp.toInt(hash["result"]) == 1)
		{
			_yesNoWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
				.addTexts(new string[] { MessageManager.getInstance().getMessage(2482) })
				.addCloseButton(MessageManager.getInstance().getMessage(10))
				.addClosedCallback((window) =>
				{
					_setStep(Step.INV);
				})
			);
			return;
		}

		// The emote list is copied element by element into a new List<int>; when the key is absent
		// the previous list stays.
		if (hash["aEmoteIdList"] != null)
		{
			m_multiBattleParam.m_aEmoteIdList = new List<int>();
			ArrayList temp = hash["aEmoteIdList"] as ArrayList;
			foreach (int tempInt in temp)
			{
				m_multiBattleParam.m_aEmoteIdList.Add(tempInt);
			}
		}

		MultiRoomData roomData = MultiNetworkManager.getInstance().m_roomData;
		int i = 0;
		// Profiles pair with room players by index, so the reply order has to match m_aPlayerData;
		// the i-th profile's uniq id is stored on the i-th player, which later maps disconnects
		// and exits to monsters.
		foreach (Hashtable profile in (hash["aMonsterList"] as ArrayList))
		{
			MultiRoomPlayer player = roomData.m_aPlayerData[i++];
			MultiProfileMonster prof = new MultiProfileMonster();
			prof.setProfile(profile);
			prof.m_playerId = player.m_playerId;
			player.m_battleUniqueId = prof.m_uniqId;
			prof.m_bCarriageParty = true;
			_aMonster.Add(prof);
		}
		_battleParam.setupJourney(hash);

		// Only the host creates m_rand here; its seed and a copy of the emote list go out in
		// MultiComGetParadeStartOk.
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			m_multiBattleParam.m_rand = new ZnRandom();
			MultiNetworkManager.getInstance().sendCommand(new MultiComGetParadeStartOk(m_multiBattleParam.m_rand.seed, new ArrayList(m_multiBattleParam.m_aEmoteIdList)));
		}
		// Step.INIT_WAIT is the base loading step.
		_setStep(Step.INIT_WAIT);
	}

	/// <summary>
	/// After the base initialization builds the creatures, marks monsters of already-disconnected
	/// players, creates the target button layer, host function and pickup gauge, builds per-player
	/// UI settings, and creates the multi UI and its observer.
	/// </summary>
	protected override void _stepInitialize()
	{
		LoadingDisp.getInstance().show(false);
		base._stepInitialize();

		MultiRoomData roomData = MultiNetworkManager.getInstance().m_roomData;
		foreach (int id in m_multiBattleParam.m_aDisconnectPlayerId)
		{
			MultiRoomPlayer player = roomData.m_aPlayerData.FirstOrDefault(p => p.m_playerId == id);
			if (player != null)
			{
				MultiBattleMonster disConnectMons = m_multiCreatureManager.getMonster(player.m_battleUniqueId) as MultiBattleMonster;
				if (disConnectMons != null)
				{
					disConnectMons.m_bDisconnect = true;
				}
			}
		}

		_targetSelectButtonLayer = new Sprite();
		_priority.getPriorityMc((int)PRIORITY.BUTTON).addChild(_targetSelectButtonLayer);

		_multiHostFunction = new MultiBattleHostFunction(m_multiBattleParam, m_multiCreatureManager);
		_multiPickupGauge = new MultiPickupGauge(m_multiCreatureManager);
		List<MultiUIPlayerSetting> playerSetting = new List<MultiUIPlayerSetting>();
		var monsters = _creatureManager.getCreatures(DIVISION.FRIEND);
		// Friend creatures pair with room players by index, relying on the same order as in
		// _cbNetworkReceive.
		for (int i = 0; i < monsters.Count; i++)
		{
			MultiRoomPlayer player = roomData.m_aPlayerData[i];
			MultiBattleMonster monster = monsters[i] as MultiBattleMonster;
			bool bMyMonster = m_multiCreatureManager.isMyMonster(monster.m_uniqId);
			int playerId = player.m_playerId;
			int iconId = monster.m_profMons.m_speciesId;
			string playerName = player.m_name;
			int vipRank = player.m_vipRank;
			MultiUIPlayerSetting setting = new MultiUIPlayerSetting(
				bMyMonster, playerId, iconId, playerName, vipRank
				, monster
				);
			playerSetting.Add(setting);
		}

		// Sorted by player number, then the local player's entry is moved to the front; for
		// players numbered 1, 2, 3 with the local player as 2 the order becomes 2, 1, 3. If no
		// entry is the local monster, a null is inserted at the front.
		playerSetting.Sort((a, b) => a.m_playerNo - b.m_playerNo);
		var p = playerSetting.FirstOrDefault(a => a.m_bMyMonster);
		playerSetting.Remove(p);
		playerSetting.Insert(0, p);

		_multiUI = new MultiUIMain(_priority.getPriorityMc((int)PRIORITY.UI),
			_priority.getPriorityMc((int)PRIORITY.UI_CAPTION),
			_multiUIRequestHandler,
			playerSetting, m_multiBattleParam,
			MultiNetworkManager.getInstance().m_bHost);
		_multiUI.m_bEnabled = true;
		_multiUIObserver = new MultiUIObserver(_multiUI,
				MultiUIObserver.createMultiUIObserverInfo(m_multiCreatureManager, _multiPickupGauge),
				monsters.ToArray(typeof(MultiBattleMonster)) as MultiBattleMonster[]);

		// A disconnect that arrived before the creature manager existed only set m_bDisconnected;
		// it is applied here now that monsters exist.
		if (m_multiBattleParam.m_bDisconnected)
		{
			_changeDisconnectLocal();
		}
		// Load completion is sent to the master with this player's id, and INIT_WAIT hands
		// per-frame work to the host function.
		MultiNetworkManager.getInstance().sendCommand(new MultiComLoadOk(MultiNetworkManager.getInstance().m_myId, MultiComBase.SEND.MASTER));
		_setMultiPhase(MULTI_PHASE.INIT_WAIT);
	}

	/// <summary>
	/// Each callback is handled by the first set flag in the order below; later flags are ignored.
	/// </summary>
	private void _multiUIRequestHandler(MultiUIMain.MultiBattleUICallbackInfo info)
	{
		if (info.m_bSelectTarget)
		{
			// A skill id of -1 selects a normal attack.
			_startTargetSelectWait(info.m_skillId == -1, info.m_skillId);
		}
		else if (info.m_bResetTarget)
		{
			_startResetTarget(info.m_skillId,
				info.m_bAutoTarget,
				info.m_bRandomTarget,
				info.m_targetUniqId);
		}
		else if (info.m_bCancelSelectTarget)
		{
			_forceCancelTouchMonster();
		}
		else if (info.m_bDecideCommand)
		{
			if (MultiNetworkManager.getInstance().m_bHost)
			{
				_requestActionCommand(_targetParam.m_bPhysicalAttack,
					_targetParam.m_skillId, false);
			}
			else
			{
				_requestActionCommand(_targetParam.m_bPhysicalAttack,
					_targetParam.m_skillId, false);
			}
		}
		else if (info.m_bEmoteId)
		{
			_requestDispEmote(m_multiCreatureManager.getMyMonster().m_uniqId,
				info.m_emoteId);
		}
		else if (info.m_bDecideRetire)
		{
			// The UI is disabled and the retire step set locally; only the host informs the others
			// with MultiComParadeRetire.
			_multiUI.m_bEnabled = false;
			_stepRetire();
			if (MultiNetworkManager.getInstance().m_bHost)
			{
				MultiNetworkManager.getInstance().sendCommand(new MultiComParadeRetire());
			}
		}
	}

	/// <summary>
	/// Requests the parade end with the same send parameters the normal end uses, with the reply
	/// going to _cbRecieveBattleEnd.
	/// </summary>
	protected override void _stepResumeEnd()
	{
		NetMediator.getInstance().request(new NetTaskMultiParadeEnd(_cbRecieveBattleEnd, _createSendParam()));
	}

	/// <summary>
	/// Applies each request in order: the skill id (kept when -1), auto target, a random live
	/// monster from either side, then an explicit uniq id, so a later step overrides the target an
	/// earlier one set.
	/// </summary>
	private void _startResetTarget(int skillId, bool bAutoTarget,
		 bool bRandomTarget, int targetUniqId)
	{
		if (skillId != INVALID_SKILL_ID)
		{
			_targetParam.m_skillId = skillId;
		}

		if (bAutoTarget)
		{
			_safeAutoTarget();
		}

		if (bRandomTarget)
		{
			var allMons = _creatureManager.getAliveMonsters(DIVISION.RIVAL);
			allMons.AddRange(_creatureManager.getAliveMonsters(DIVISION.FRIEND));
			// The index comes from the global random instance, not from m_multiBattleParam.m_rand,
			// across rivals first and then friends.
			var randomTargetMons = allMons[ZnRandom.globalInstance().getRange16(0, allMons.Count - 1)] as BattleMonster;
			_targetingSkill(randomTargetMons.m_uniqId, skillId);
		}

		if (targetUniqId != -1)
		{
			m_multiCreatureManager.setTarget(targetUniqId);
		}
	}

	/// <summary>
	/// Starts selection, drops old markers, and picks a starting target: the remembered last target
	/// when still valid for this attack or skill, otherwise the default chosen by
	/// _targetingNormalAttack or _targetingSkill with -1.
	/// </summary>
	private void _startTargetSelectWait(bool bPhysicalAttack, int skillId)
	{
		_targetParam.m_bPhysicalAttack = bPhysicalAttack;
		_targetParam.m_skillId = skillId;
		_enableTargetSelecting(true);

		MultiBattleMonster myMons = m_multiCreatureManager.getMyMonster();

		_releaseTestTargetCursor();

		int lastTargetId = -1;
		if (_targetParam.m_lastAttackTargetId != -1)
		{
			MultiBattleMonster lastTarget = m_multiCreatureManager.getMonster(_targetParam.m_lastAttackTargetId) as MultiBattleMonster;

			if (bPhysicalAttack)
			{
				if (myMons.isValidNormalAttackAsTarget(lastTarget))
				{
					lastTargetId = _targetParam.m_lastAttackTargetId;
				}
			}
			else
			{
				if (myMons.isValidSkillAsTarget(lastTarget, skillId))
				{
					lastTargetId = _targetParam.m_lastAttackTargetId;
				}
			}
		}

		if (bPhysicalAttack)
		{
			var rivaiAliveMons = m_multiCreatureManager.getAliveMonsters(DIVISION.RIVAL);
			ArrayList aliveMonsters = new ArrayList();
			foreach (MultiBattleMonster alive in rivaiAliveMons)
			{
				if (myMons.isValidNormalAttackAsTarget(alive))
				{
					aliveMonsters.Add(alive);
				}
			}

			// For an attack the choice fade lists only live rivals that pass the attack check.
			_createChoiceFade(aliveMonsters);
			_targetingNormalAttack(lastTargetId);
		}
		else
		{
			SkillBase skill = myMons.getSkill(skillId);
			// Skills that need no target, and skill id 130, skip the choice fade and decide the
			// action at once.
			if (skill.m_bNeedTarget == false || skill.m_id == 130)
			{
				_multiUI.fireEvent(new MultiUIEvent.DecideActionEvent());
				return;
			}
			var monsters = m_multiCreatureManager.getCreatures(DIVISION.FRIEND);
			monsters.AddRange(m_multiCreatureManager.getCreatures(DIVISION.RIVAL));
			ArrayList enableTargets = new ArrayList();
			foreach (MultiBattleMonster mons in monsters)
			{
				if (myMons.isValidSkillAsTarget(mons, skill.m_id))
				{
					enableTargets.Add(mons);
				}
			}

			_createChoiceFade(enableTargets);
			_targetingSkill(lastTargetId, skillId);
		}
	}

	/// <summary>
	/// Reuses the existing fade with the new list or creates one and force-adds it to the direct
	/// manager; entries that are not MultiBattleMonster are dropped by OfType.
	/// </summary>
	private void _createChoiceFade(ArrayList aEnemyMons)
	{
		List<MultiBattleMonster> target = aEnemyMons.OfType<MultiBattleMonster>().ToList();
		if (_choiceFade != null)
		{
			_choiceFade.resetTargetMonster(target);
		}
		else
		{
			_choiceFade = new DirectMultiTargetChoiceFade(_creatureManager, target);
			(_directManager as DirectMultiManager).forceAddDirect(_choiceFade);
		}
	}

	/// <summary>
	/// -1 asks for the nearest live rival that passes the attack check; if there is none, targetId
	/// stays -1 and is passed on to setTarget as such.
	/// </summary>
	private void _targetingNormalAttack(int targetId)
	{
		MultiBattleMonster myMons = m_multiCreatureManager.getMyMonster();
		if (targetId == -1)
		{
			var aliveRivals = m_multiCreatureManager.getAliveMonsters(DIVISION.RIVAL);
			ArrayList aliveMonsters = new ArrayList();
			foreach (MultiBattleMonster alive in aliveRivals)
			{
				if (myMons.isValidNormalAttackAsTarget(alive))
				{
					aliveMonsters.Add(alive);
				}
			}
			MultiBattleMonster targetMonster = m_multiCreatureManager.getNearestMonster(DIVISION.RIVAL, aliveMonsters) as MultiBattleMonster;
			if (targetMonster != null)
			{
				targetId = targetMonster.m_uniqId;
			}
		}
		m_multiCreatureManager.setTarget(targetId);
		_enableTargetMarker(targetId, true);
	}

	/// <summary>
	/// With -1 a default is chosen by the skill's binding: rival-and-alive skills take the nearest
	/// valid live rival; friend skills first try getSkillReTarget, then the first valid live friend
	/// for alive-bound skills or dead friend for revivable ones. Other bindings keep -1.
	/// </summary>
	private void _targetingSkill(int targetId, int skillId)
	{
		if (targetId == -1)
		{
			MultiBattleMonster myMons = m_multiCreatureManager.getMyMonster();
			SkillBase skill = myMons.getSkill(skillId);
			if (skill != null && skill.m_bNeedTarget)
			{
				if (skill.isBoundRival() && skill.isBoundAlive())
				{
					var aliveRivals = m_multiCreatureManager.getAliveMonsters(DIVISION.RIVAL);
					ArrayList enableTargets = new ArrayList();
					foreach (MultiBattleMonster alive in aliveRivals)
					{
						if (myMons.isValidSkillAsTarget(alive, skillId))
						{
							enableTargets.Add(alive);
						}
					}

					MultiBattleMonster targetMonster = m_multiCreatureManager.getNearestMonster(DIVISION.RIVAL, enableTargets) as MultiBattleMonster;
					if (targetMonster != null)
					{
						targetId = targetMonster.m_uniqId;
					}
				}
				else if (skill.isBoundFriend())
				{
					targetId = myMons.getSkillReTarget(skill);
					if (targetId == -1)
					{
						ArrayList friendMonsters = null;
						if (skill.isBoundAlive())
						{
							friendMonsters = m_multiCreatureManager.getAliveMonsters(DIVISION.FRIEND);
						}
						else if (skill.isBoundRivivable())
						{
							friendMonsters = m_multiCreatureManager.getDeadMonsters(DIVISION.FRIEND);
						}
						if (friendMonsters != null)
						{
							foreach (MultiBattleMonster alive in friendMonsters)
							{
								if (myMons.isValidSkillAsTarget(alive, skillId))
								{
									targetId = alive.m_uniqId;
									break;
								}
							}
						}
					}
				}
			}
		}
		// With no live rivals left, selection is cancelled instead of setting a target.
		if (m_multiCreatureManager.getAliveMonsters(DIVISION.RIVAL).Count <= 0)
		{
			_forceCancelTouchMonster();
			return;
		}
		m_multiCreatureManager.setTarget(targetId);
		_enableTargetMarker(targetId, true);
	}

	/// <summary>
	/// Forces a normal attack on a valid target and sends it flagged as bad temper; MAIN calls this
	/// for non-hosts when the own monster's flag asks for it.
	/// </summary>
	public void _requestBadTemperSlave()
	{
		_targetParam.m_bPhysicalAttack = true;
		_safeAutoTarget();
		_requestActionCommand(true, INVALID_SKILL_ID, true);
	}

	/// <summary>
	/// Ends selection and locks input, then builds a select command of type 1 for an attack or 2
	/// for a skill with the current target and action count, spends one stock, clears the target,
	/// and hands the command to the response command on the host or sends it otherwise.
	/// </summary>
	private void _requestActionCommand(bool bPhysicalAttack, int skillId, bool bBadTemper)
	{
		_enableTargetSelecting(false);
		MultiBattleMonster myMons = m_multiCreatureManager.getMyMonster();
		myMons.m_bEnableInput = false;

		MultiComSelectCommand com = null;
		if (bPhysicalAttack)
		{
			int actUniqId = 0;
			actUniqId = myMons.m_uniqId;
			_saveTarget(myMons.m_attackTargetUniqId);
			com = new MultiComSelectCommand(1,
				actUniqId, myMons.m_attackTargetUniqId, myMons.m_nowActionCount,
				bBadTemper);

		}
		else if (skillId != INVALID_SKILL_ID)
		{
			int actUniqId = 0;
			actUniqId = myMons.m_uniqId;
			BattleMonster battleMons = m_multiCreatureManager.getMonster(myMons.m_attackTargetUniqId);
			// A skill's target is remembered only when it is a rival, so friend-targeted skills do
			// not replace the last attack target.
			if ((battleMons != null) && battleMons.m_division == DIVISION.RIVAL)
			{
				_saveTarget(myMons.m_attackTargetUniqId);
			}
			com = new MultiComSelectCommand(2,
				actUniqId, myMons.m_attackTargetUniqId, myMons.m_nowActionCount, false);
			com.setSkill(skillId);
		}
		myMons.subStockCommand();
		m_multiCreatureManager.setTarget(-1);

		if (MultiNetworkManager.getInstance().m_bHost)
		{
			_responseCommand.pushHostSelectCommand(com.m_param);
		}
		else
		{
			MultiNetworkManager.getInstance().sendCommand(com);
		}
	}

	/// <summary>
	/// Frame number up to which new emotes are dropped.
	/// </summary>
	private uint _emoteSend;
	private static uint _EMOTE_SKIP_FRAME = 10u;

	/// <summary>
	/// Allows one local emote per 10 frames: one sent at frame 100 sets _emoteSend to 110, so the
	/// next is accepted from frame 111.
	/// </summary>
	private void _requestDispEmote(int uniqId, int emoteId)
	{
		if (_emoteSend < ProcessMain.getInstance().m_frame)
		{
			_emoteSend = ProcessMain.getInstance().m_frame + _EMOTE_SKIP_FRAME;

			(m_multiCreatureManager.getMonster(uniqId) as MultiBattleMonster).addEmote(emoteId);
			MultiNetworkManager.getInstance().sendCommand(new MultiComEmote(uniqId, emoteId));
		}
	}

	/// <summary>
	/// The UI always gets the event, but the balloon is added only for other players' monsters
	/// because _requestDispEmote already added it for the local one.
	/// </summary>
	private void _cbEmote(int uniqId, int emoteId)
	{
		if (_multiUI != null)
		{
			_multiUI.fireEvent(new MultiUIEvent.DispEmoteEvent(uniqId, emoteId));
		}

		if ((m_multiCreatureManager.getMonster(uniqId) as MultiBattleMonster).m_bMyMons)
		{
			return;
		}
		(m_multiCreatureManager.getMonster(uniqId) as MultiBattleMonster).addEmote(emoteId);
	}

	/// <summary>
	/// The base initialization control waits until m_bLoadOk, which a host resume sets directly.
	/// </summary>
	protected override void _controlInitialize()
	{
		if (m_multiBattleParam.m_bLoadOk)
		{
			base._controlInitialize();
		}
	}

	protected override void _cbActionStart(CEvent cevent)
	{
	}

	/// <summary>
	/// The end request is not sent from here; the host posts it on entering PARADE_RESULT_WAIT.
	/// </summary>
	protected override void _requesttNetTaskBattleEnd()
	{
	}

	protected override void _stepResult()
	{
		// m_fps becomes floor(1000 / _fps); an _fps of 16.7 gives 59, and _createSendParam reports
		// m_fps as average.
		_battleParam.m_fps = AScomp.toInt(UnityEngine.Mathf.Floor(1000f / AScomp.toFloat(_fps)));
		_multiUI.m_bEnabled = false;
		_logDisp.reset();
		_itemManager.clearItem();
		// _multiResult has to exist at this point; it is created by _setupResult when the result
		// reply arrives.
		addChild(_multiResult);
		_multiResult.start();
		_resultDirect();
	}

	protected override void _controlResult()
	{
		_controlResultDirect();
		if (_multiResult.m_bDisplayNews)
		{
			_newsEnableController.enableNews(true);
		}
		// When the result display's control returns false, Step.EXIT fades out.
		if (_multiResult.control() == false)
		{
			_setStep(Step.EXIT);
		}
	}

	protected override void _createResult()
	{
		ArrayList aMons = _creatureManager.getCreatures(DIVISION.FRIEND);
		_multiResult = new MultiBattleResult(_battleParam, aMons,
			MultiNetworkManager.getInstance().m_roomData, _bResumeWithVersionUpdated);
	}

	/// <summary>
	/// The base end check is deferred while any monster can still act.
	/// </summary>
	protected override void _checkGameEnd()
	{
		if (m_multiCreatureManager.isActionAliveMonsters())
		{
			return;
		}
		base._checkGameEnd();
	}

	/// <summary>
	/// The response command is told first; entering PARADE_RESULT_WAIT then makes the host post the
	/// result.
	/// </summary>
	protected override void _stepGameEnd()
	{
		_responseCommand.gameEnd();

		_setMultiPhase(MULTI_PHASE.PARADE_RESULT_WAIT);
		base._stepGameEnd();
	}

	protected override void _stepFadeOut()
	{
		// The exit callback is removed before fading out, so players leaving during the fade open
		// no error dialog.
		MultiNetworkManager.getInstance().setExitPlayerCallback(null);
		base._stepFadeOut();
	}

	protected override void _setUiShow(bool bShow)
	{
		// The argument is ignored and false is always passed, so the base UI stays hidden; the
		// same holds for enabling below.
		base._setUiShow(false);
	}

	protected override void _setUiEnable(bool bEnable)
	{
		base._setUiEnable(false);
	}

	/// <summary>
	/// Besides the base resources, loads the multi UI files, builds the AI script manager from the
	/// script names of every encounter enemy and every player, and loads emote bitmaps for the own
	/// set (buttons) and for the room's list (balloons).
	/// </summary>
	protected override void _load()
	{
		base._load();
		ArrayList loadFileArray = new ArrayList();
		loadFileArray.Add(MultiMonsterArrow.RESOURCE_PATH);
		loadFileArray.Add("Caption/CaptionMultiTargetIcon.swf");
		loadFileArray.Add(MultiConst.UI_MULTI_PARADE_FILE_NAME);
		loadFileArray.Add(MultiConst.UI_MULTI_PARADE_CAPTION_FILE_NAME);
		ResourceManager.getInstance().loadArray(loadFileArray);

		List<string> aAiScript = new List<string>();
		var enemyGroup = _battleParam.m_profJourney.getEncountAllProfMonsAry();
		foreach (MultiProfileMonster prof in enemyGroup)
		{
			aAiScript.Add(prof.m_aiScriptName);
		}
		foreach (MultiProfileMonster prof in m_aMonsterList)
		{
			aAiScript.Add(prof.m_aiScriptName);
		}
		_aiScriptManager = new AIScriptManager(aAiScript);

		var emoteList = ProfileSystem.m_profileUser.searchMultiEmoteSetList(1);

		_emoteLoadBitmap(emoteList.m_aIdList, MultiConst.EMOTE_BTN_DIR);
		_emoteLoadBitmap(m_multiBattleParam.m_aEmoteIdList, MultiConst.EMOTE_BALLOON_DIR);
	}

	private void _emoteLoadBitmap(List<int> aId, string path)
	{
		aId.ForEach((id) =>
		{
			MultiEmoteParam emoteParam =
				MultiEmoteManager.getInstance().getParamById(id);
			if (emoteParam != null)
			{
				m_multiBattleParam.m_emoteBmpManager.loadBitmap(path +
					emoteParam.m_fileName);
			}
		});
	}

	/// <summary>
	/// Loading also waits for the AI scripts and emote bitmaps; _aiScriptManager has to exist, so
	/// _load must have run.
	/// </summary>
	protected override bool _isLoaded()
	{
		return base._isLoaded() && _aiScriptManager.m_bInitialized && (m_multiBattleParam.m_emoteBmpManager.isLoading() == false);
	}

	public override bool control()
	{
		// The pickup wait counts down and clamps at zero; from 4 it reaches 0 after four frames.
		_pickupWait--;
		_pickupWait = Mathf.Max(0, _pickupWait);

		if (_yesNoWindow != null)
		{
			_yesNoWindow.control();
		}
		if (_errorExitDialog != null)
		{
			_errorExitDialog.control();
		}

		if (_multiUI != null)
		{
			_multiUI.control();
		}
		if (_multiUIObserver != null)
		{
			_multiUIObserver.m_bCanAction = _bBattle;
			_multiUIObserver.m_bTargetSelect = _targetParam.m_bTargetSelecting;
			_multiUIObserver.control();
		}

		// Response commands are not updated in NON or ERROR_DIALOG.
		if (_multiPahse != MULTI_PHASE.NON &&
			_multiPahse != MULTI_PHASE.ERROR_DIALOG)
		{
			_responseCommand.update();
		}

		switch (_multiPahse)
		{
			case MULTI_PHASE.NON: _multiControlNon(); break;
			case MULTI_PHASE.PARADE_RECEIVE: _multiControlParadeReceive(); break;
			case MULTI_PHASE.PARADE_RECEIVE_WAIT: _multiControlParadeReceiveWait(); break;
			case MULTI_PHASE.INIT_WAIT: _multiControlInitWait(); break;
			case MULTI_PHASE.MAIN: _multiControlMain(); break;
			case MULTI_PHASE.ERROR_DIALOG: _multiControlErrorDialog(); break;
			case MULTI_PHASE.PARADE_RESULT_WAIT: _multiControlParadeResultWait(); break;
		}

		// The base battle step runs after the phase handler, and the network command update after
		// the base step.
		bool ret = base.control();
		MultiNetworkManager.getInstance().updateCommand();

		m_multiBattleParam.m_frameCount++;

		// Runs after the base step, so markers are placed at monster positions as they stand after
		// it.
		_updateTestTargetCursor();

		MultiBattleTimer.getInstance().control();
		return ret;
	}

	/// <summary>
	/// Sets the phase and runs its entry handler once; control() runs the per-frame handler. Entry
	/// handlers may change the phase again, as PARADE_RESULT_WAIT does on the host.
	/// </summary>
	private void _setMultiPhase(MULTI_PHASE phase)
	{
		_multiPahse = phase;

		switch (_multiPahse)
		{
			case MULTI_PHASE.NON: _multiPhaseNon(); break;
			case MULTI_PHASE.PARADE_RECEIVE: _multiPhaseParadeReceive(); break;
			case MULTI_PHASE.PARADE_RECEIVE_WAIT: _multiPhaseParadeReceiveWait(); break;
			case MULTI_PHASE.INIT_WAIT: _multiPhaseInitWait(); break;
			case MULTI_PHASE.MAIN: _multiPhaseMain(); break;
			case MULTI_PHASE.PARADE_RESULT_WAIT: _multiPhaseParadeResultWait(); break;
			case MULTI_PHASE.ERROR_DIALOG: _multiPhaseErrorDialog(); break;
		}
	}

	protected override void _stepExec()
	{
		// Entering MAIN resets the delay clock before the base exec step.
		_setMultiPhase(MULTI_PHASE.MAIN);
		base._stepExec();
	}

	protected override bool _isInvalidMouseDownTiming()
	{
		// While the pointer is over any button, monster mouse-down handling is blocked.
		if (ButtonManager.getInstance().m_bOnButton)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Decides at once and returns true when the current target is valid for the pending skill;
	/// false leaves the caller to start selection.
	/// </summary>
	protected bool _exeAlreadyTargetSkill()
	{
		MultiBattleMonster myMons = m_multiCreatureManager.getMyMonster();
		MultiBattleMonster targetMons =
						m_multiCreatureManager.getMonster(myMons.m_attackTargetUniqId)
							as MultiBattleMonster;
		if ((targetMons != null) &&
			(myMons.isValidSkillAsTarget(targetMons, _targetParam.m_skillId)))
		{
			_multiUI.fireEvent(new MultiUIEvent.DecideActionEvent());
			return true;
		}
		return false;
	}

	private void _multiPhaseNon()
	{
	}

	private void _multiControlNon()
	{
	}

	/// <summary>
	/// On a host resume, restores the room, moves all non-host players to local control, restores
	/// the delay bonus data, marks loading done and sets the next process to 100; exit and
	/// disconnect callbacks are registered in every case.
	/// </summary>
	private void _multiPhaseParadeReceive()
	{
		ProfileSystem.getInstance().m_multiBattleResumeData.load();
		if (ProfileSystem.getInstance().m_resumeType == ResumeType.PARADE_HOST)
		{
			ProfileSystem.getInstance().m_multiBattleResumeData.resumeCurrent();
			MultiRoomData roomData = ProfileSystem.getInstance().m_multiBattleResumeData.m_resumeData.m_roomData;
			_changeLocal(roomData);
			MultiBattleResumeDataContainer resumeData = ProfileSystem.getInstance().m_multiBattleResumeData.m_resumeData;
			_actionDelayBonusManager.setResumeData(resumeData);
			MultiNetworkManager.getInstance().setResumedRoomData(roomData);
			m_multiBattleParam.m_bLoadOk = true;
			_bResumeWithVersionUpdated = ProfileSystem.getInstance().m_multiBattleResumeData.m_bVersionUpdated;
			_nextProcessId = 100;
		}
		MultiNetworkManager.getInstance().setExitPlayerCallback(_cbExitPlayer);
		MultiNetworkManager.getInstance().m_cbDisconnect = _cbDisconnect;
	}

	private void _multiControlParadeReceive()
	{
		// Polled every frame until the flag is set; the request moves the phase on, so it is sent
		// once.
		if (m_multiBattleParam.m_bGetParadeStartOk)
		{
			_requestNetTaskBattleStart();
		}
	}

	private void _multiPhaseParadeReceiveWait()
	{
	}

	private void _multiControlParadeReceiveWait()
	{
	}

	private void _multiPhaseInitWait()
	{
	}

	private void _multiControlInitWait()
	{
		// The host function is null until _stepInitialize creates it.
		if (_multiHostFunction != null)
		{
			_multiHostFunction.funcInitWait();
		}
	}

	private void _multiPhaseMain()
	{
		_delayTime = Time.realtimeSinceStartup;
	}

	private void _multiControlMain()
	{
		// Elapsed real seconds since the previous MAIN frame; clock values of 10.50 and 10.52 give
		// 0.02.
		float time = Time.realtimeSinceStartup;
		float timef = time - _delayTime;
		MultiBattleMonster myMons = m_multiCreatureManager.getMyMonster();

		_delayTime = time;

		if (!MultiNetworkManager.getInstance().m_bHost &&
			m_multiBattleParam.m_bSlaveRetire)
		{
			_stepRetire();
		}

		if ((myMons != null) &&
			(!MultiNetworkManager.getInstance().m_bHost) &&
			m_multiCreatureManager.getMyMonster().m_bCheckPossibleActionTraitBadTemperSlave)
		{
			myMons.m_bCheckPossibleActionTraitBadTemperSlave = false;
			_requestBadTemperSlave();
		}

		// Main
		if (_creatureManager != null)
		{
			// A pause zeroes the elapsed time for both the delay calculation and the pickup gauge
			// below.
			if (m_multiCreatureManager.isPause())
			{
				timef = 0.0f;
			}
			if (_battleParam.m_bgManager.m_bDirect == false)
			{
				float delay = timef;
				// Delay advances only while battling and outside background directs.
				if (_bBattle == false)
				{
					delay = 0.0f;
				}
				m_multiCreatureManager.calculateDelay(delay);
			}
			if (myMons != null)
			{
				myMons.controlDelay();
			}
			// While selecting and not over a button, the current target is checked and replaced
			// every frame if it has become invalid.
			if (_bBattle && (ButtonManager.getInstance().m_bOnButton == false)
				&& _targetParam.m_bTargetSelecting)
			{
				_safeAutoTarget();
			}
			if (_targetParam.m_bTargetSelecting && myMons != null)
			{
				// Selection is cancelled once the own monster is dead, has no stock left, or the
				// parade has ended.
				if (myMons.m_bAlive == false || myMons.getStockCount() == 0 || m_multiBattleParam.m_bParadeEnd)
				{
					_forceCancelTouchMonster();
				}
			}
		}

		if (_multiPickupGauge != null)
		{
			_multiPickupGauge.updatePickupProcess(timef);
		}

		if (_multiHostFunction != null)
		{
			_multiHostFunction.funcMain();
		}
	}

	/// <summary>
	/// Keeps the current target when it is still valid for the pending attack or skill; otherwise
	/// the targeting helpers pick a default with -1.
	/// </summary>
	private void _safeAutoTarget()
	{
		MultiBattleMonster myMons = m_multiCreatureManager.getMyMonster();
		MultiBattleMonster targetMons =
			m_multiCreatureManager.getMonster(myMons.m_attackTargetUniqId)
				as MultiBattleMonster;
		if (_targetParam.m_bPhysicalAttack == true)
		{
			if (!myMons.isValidNormalAttackAsTarget(targetMons))
			{
				_targetingNormalAttack(-1);
			}
		}
		else
		{
			if (!myMons.isValidSkillAsTarget(targetMons, _targetParam.m_skillId))
			{
				_targetingSkill(-1, _targetParam.m_skillId);
			}
		}
	}

	/// <summary>
	/// The host posts the end request once, keeps the task so later disconnects can update its
	/// retire list, and moves to NON.
	/// </summary>
	private void _multiPhaseParadeResultWait()
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			_netTaskMultiParadeEnd = new NetTaskMultiParadeEnd(_cbRecieveBattleEnd, _createSendParam());
			NetMediator.getInstance().request(_netTaskMultiParadeEnd);
			_setMultiPhase(MULTI_PHASE.NON);
		}
	}

	private void _multiControlParadeResultWait()
	{
		// A non-host waits for the synced end, then requests the host's result, with a null user
		// id if the host is not in the room data; moving to NON stops repeats.
		if (!MultiNetworkManager.getInstance().m_bHost &&
			m_multiBattleParam.m_bSyncParadeEnd)
		{
			MultiRoomPlayer hostPlayer = MultiNetworkManager.getInstance().m_roomData.m_aPlayerData.
			FirstOrDefault(a => a.m_playerId == MultiNetworkManager.getInstance().m_masterId);
			NetMediator.getInstance().request(
				new NetTaskMultiGetResult(hostPlayer != null?hostPlayer.m_userId:null,
				_cbMultiGetResult));
			_setMultiPhase(MULTI_PHASE.NON);
		}
	}

	private NetTaskMultiParadeEnd _netTaskMultiParadeEnd;

	/// <summary>
	/// Builds the result payload from the battle totals, regulation time and death count, the max
	/// damage entry when present, and the user ids of disconnected players under aRetire.
	/// </summary>
	protected override Hashtable _createSendParam()
	{
		Hashtable sendParam = new Hashtable();
		sendParam["questResult"] = _battleParam.m_resultFlag;
		sendParam["aMonsBattleResult"] = _createMonsBattleResultAry();
		sendParam["aMonsKillInfo"] = _battleParam.m_resultParam.getNetMonsKillInfoAry();
		sendParam["encountIdx"] = _battleParam.m_resultParam.m_encountIdx;
		sendParam["average"] = _battleParam.m_fps;
		sendParam["frame"] = m_multiBattleParam.m_frameCount;

		DamageInfo damageInfo = _battleParam.m_maxDamageInfo;
		if (damageInfo != null)
		{
			sendParam["damage"] = damageInfo.getDamageInfoHashData();
		}

		sendParam["sumDamage"] = _battleParam.m_damageSum;
		sendParam["sumHeal"] = _battleParam.m_healSum;
		sendParam["sumAction"] = _battleParam.m_actionSum;
		sendParam["sumDrag"] = _battleParam.m_dragSum;
		sendParam["clearTime"] = m_multiBattleParam.m_regulation.m_elapsedTimeMilisec;
		sendParam["deadNum"] = m_multiBattleParam.m_regulation.m_deadCount;

		// Disconnected ids are captured first, then each is mapped to its room player's user id.
		m_multiBattleParam.captureDisconnectPlayerId();

		sendParam["aRetire"] = new ArrayList();
		m_multiBattleParam.m_aCapturedDisconnectPlayerId.ForEach((a) =>
		{
			(sendParam["aRetire"] as ArrayList).Add(
				MultiNetworkManager.getInstance().m_roomData.
				getRoomPlayerData(a).m_userId);
		});

		return sendParam;
	}

	/// <summary>
	/// Host end reply: clears both kinds of resume data, builds the result, marks the parade ended,
	/// tells the others, and flags the network result as done.
	/// </summary>
	protected override void _cbRecieveBattleEnd(NetResult res)
	{
		ProfileSystem.getInstance().m_battleResumData.clear();
		ProfileSystem.getInstance().m_multiBattleResumeData.clear();
		_setupResult(res.data);
		m_multiBattleParam.m_bParadeEnd = true;
		MultiNetworkManager.getInstance().sendCommand(new MultiComParadeEnd());
		_bNetResultFinished = true;
	}

	/// <summary>
	/// The non-host reply builds the same result without clearing resume data or sending anything.
	/// </summary>
	protected void _cbMultiGetResult(NetResult res)
	{
		_setupResult(res.data);
		_bNetResultFinished = true;
	}

	/// <summary>
	/// Replaces the global journey result, adds its items to the inventory, overwrites gold from
	/// userData.gold, then creates the result display.
	/// </summary>
	protected void _setupResult(Hashtable resultObj)
	{
		ProfileSystem.m_profileJourneyResult = new ProfileMultiParadeResult();
		ProfileSystem.m_profileJourneyResult.setProfile(resultObj);
		ProfileSystem.m_profileJourneyResult.addItemInventory();
		ProfileSystem.m_profileUser.m_gold = AScomp.toInt((resultObj["userData"] as Hashtable)["gold"]);

		_createResult();
	}

	private void _multiPhaseErrorDialog()
	{
		// Entering the error phase resets the step to NONE and, through control(), stops response
		// command updates.
		_setStep(Step.NONE);
	}

	private void _multiControlErrorDialog()
	{
	}

	/// <summary>
	/// Sends a PICKUP with the corrected cursor position, remembers that position and starts the
	/// move throttle.
	/// </summary>
	protected override void _dragStartMonster()
	{
		base._dragStartMonster();

		BattleMonster mons = _creatureManager.m_pickupMonster;
		if (mons == null)
		{
			return;
		}

		AsPoint pickupcenterglpbal = _getCursorPositionRevised();
		MultiNetworkManager.getInstance().sendCommand(new MultiComPickup(mons.m_uniqId, MultiConst.PICKUP_ACTION.PICKUP, pickupcenterglpbal));
		_pickupPos = pickupcenterglpbal.clone();
		_pickupWait = _PICKUP_WAIT;
	}

	/// <summary>
	/// Cursor position plus the pickup offset; a cursor at (300, 200) with offset (-10, 5) gives
	/// (290, 205).
	/// </summary>
	private AsPoint _getCursorPositionRevised()
	{
		var cursorpos = TargetCursor.getInstance().m_cursorPos;
		var diff = _creatureManager.m_pickupDiffPos;
		return new AsPoint(cursorpos.x + diff.x, cursorpos.y + diff.y);
	}

	protected override void _dragEndMonster()
	{
		base._dragEndMonster();

		// The pickup monster is read after the base call; when it is null no RELEASE is sent.
		BattleMonster mons = _creatureManager.m_pickupMonster;
		if (mons == null)
		{
			return;
		}

		MultiNetworkManager.getInstance().sendCommand(new MultiComPickup(mons.m_uniqId, MultiConst.PICKUP_ACTION.RELEASE, _getCursorPositionRevised()));
		_pickupPos = null;
	}

	/// <summary>
	/// Sends at most one MOVE every _PICKUP_WAIT frames, none while a pickup command is still
	/// queued, and only when the position moved to another 10-pixel cell.
	/// </summary>
	protected override void _dragMoveMonster()
	{
		base._dragMoveMonster();

		BattleMonster mons = _creatureManager.m_pickupMonster;

		if (mons == null)
		{
			return;
		}

		if (_pickupWait > 0)
		{
			return;
		}
		_pickupWait = _PICKUP_WAIT;

		if (MultiNetworkManager.getInstance().isExistCom(MultiComBase.COM.PICKUP))
		{
			return;
		}

		AsPoint pickpupPointRevised = _getCursorPositionRevised();

		// Positions are cut to 10-pixel cells: x of 123 and 128 both give 12, so no send, while
		// 131 gives 13 and sends.
		int diffX0_1 = (int)(pickpupPointRevised.x * 0.1);
		int diffY0_1 = (int)(pickpupPointRevised.y * 0.1);
		int prevX0_1 = (int)(_pickupPos.x * 0.1);
		int prevY0_1 = (int)(_pickupPos.y * 0.1);

		if (diffX0_1 == prevX0_1 && diffY0_1 == prevY0_1)
		{
			return;
		}
		_pickupPos = pickpupPointRevised.clone();
		MultiNetworkManager.getInstance().sendCommand(new MultiComPickup(mons.m_uniqId, MultiConst.PICKUP_ACTION.MOVE, pickpupPointRevised));
	}

	protected override void _controlBgScaleOffset(bool bBattling, bool bChangeScale)
	{
		base._controlBgScaleOffset(bBattling, bChangeScale);
	}

	/// <summary>
	/// Width is the monsters' spread plus 120 on each side; with a minimum of 200, a maximum of 600
	/// and scale 1 it is 640, so posX = 200 - (1024 - 640) * 0.6 - 120 = -150.4, clamped to 0. With
	/// 800 and 1000 the width is 440 and posX is 329.6.
	/// </summary>
	protected override float _calcBattleBgScaleOffset(bool bChangeScale)
	{
		int offset = 120;
		ArrayList monsMinMax = _creatureManager.getMonsterGlobalMinMax();
		float monsWidth = AScomp.toFloat(monsMinMax[1]) - AScomp.toFloat(monsMinMax[0]) + (offset * 2);

		if (bChangeScale)
		{
			_changeGameScreenScale(monsWidth, true, true);
		}

		// Visible width in background units at the next scale; 1024 at scale 1 and 512 at scale 2.
		float screenWidth = 1.0f / _bgManager.m_nextScale * 1024f;
		float posX = AScomp.toFloat(monsMinMax[0]) - ((screenWidth - monsWidth) * 0.6f) - offset;
		if (posX < 0)
		{
			posX = 0;
		}
		return posX;
	}

	protected override void _changeGameScreenScale(float pos, bool bOutScreen, bool bBattling)
	{
		base._changeGameScreenScale(pos, bOutScreen, bBattling);
	}

	/// <summary>
	/// The game-end caption comes from the multi parade caption file and is shown at the screen
	/// center.
	/// </summary>
	protected override EffectCaption _createEffectCaptionGameEnd()
	{
		Sprite layer = _priority.getPriorityMc((int)PRIORITY.UI_CAPTION);
		return new EffectCaption(ResourceManager.getInstance().createResource("QuestRunAwayMc", MultiConst.UI_MULTI_PARADE_CAPTION_FILE_NAME), layer, Config.SCREEN_CENTER_POS);
	}

	/// <summary>
	/// The fade-in direct is wrapped so the monster in the event waits for its action only once the
	/// multi fade finishes.
	/// </summary>
	protected override void _cbDirectFadeIn(CEvent cevent)
	{
		BattleEvent battleEvent = cevent as BattleEvent;
		var fadein = new DirectMultiFadeWait(_creatureManager,
			battleEvent.param as BattleMonster,
			AScomp.toInt(battleEvent.paramSub), () =>
			{
				_creatureManager.waitAction(battleEvent.param as BattleMonster);
			});
		_directManager.addDirect(fadein);
	}

	/// <summary>
	/// Death and critical directs are replaced by their multi versions with the same arguments.
	/// </summary>
	protected override DirectDeadMonster _createDirectDeadMonster(BattleMonster deadMons, BattleMonster attackMons)
	{
		return new DirectMultiDeadMonster(_creatureManager, deadMons, attackMons);
	}

	protected override DirectCriticalMonster _createDirectCriticalMonster(BattleMonster deadMons, BattleMonster attackMons)
	{
		return new DirectMultiCriticalMonster(_creatureManager, deadMons, attackMons);
	}

	protected override DirectCriticalDeadMonster _createDirectCriticalDeadMonster(BattleMonster deadMons, BattleMonster attackMons)
	{
		return new DirectMultiCriticalDeadMonster(_creatureManager, deadMons, attackMons);
	}

	/// <summary>
	/// Maintenance closes any next window and opens an error dialog leading to process 100; after
	/// the parade has ended nothing happens. Otherwise the host keeps playing with others under
	/// local control, while a non-host gets an error dialog.
	/// </summary>
	private void _cbDisconnect()
	{
		if (MultiNetworkManager.getInstance().isMaintenance())
		{
			if (_nextWnd != null)
			{
				_nextWnd.Release();
			}

			_createErrorDialog(MessageManager.getInstance().getMessage(2471), 100);
			return;
		}

		if (m_multiBattleParam.m_bParadeEnd ||
			m_multiBattleParam.m_bSyncParadeEnd)
		{
			return;
		}

		if (MultiNetworkManager.getInstance().m_bHost)
		{
			// Before the creature manager exists, only the flag is set; _stepInitialize applies it
			// later.
			if (m_multiCreatureManager == null)
			{
				m_multiBattleParam.m_bDisconnected = true;
			}
			else
			{
				_changeDisconnectLocal();
			}
		}
		else
		{
			_createErrorDialog(MessageManager.getInstance().getMessage(2466), 100);
		}
		_updateNetTaskMultiParadeEndDisconnectPlayerId();
	}

	/// <summary>
	/// Only the host with an end task already posted recomputes the retire list, so disconnects
	/// after posting still reach the request.
	/// </summary>
	private void _updateNetTaskMultiParadeEndDisconnectPlayerId()
	{
		if (!MultiNetworkManager.getInstance().m_bHost || _netTaskMultiParadeEnd == null)
		{
			return;
		}

		m_multiBattleParam.captureDisconnectPlayerId();

		ArrayList aRetire = new ArrayList();
		m_multiBattleParam.m_aCapturedDisconnectPlayerId.ForEach((a) =>
		{
			aRetire.Add(MultiNetworkManager.getInstance().m_roomData.getRoomPlayerData(a).m_userId);
		});

		_netTaskMultiParadeEnd.updateRetire(aRetire);
	}

	/// <summary>
	/// The host leaving before the end opens an error dialog; another player leaving is recorded as
	/// disconnected and, before the end step, their monster is flagged and any drag on it ends.
	/// </summary>
	private void _cbExitPlayer(string userId, bool bHost)
	{
		if (bHost)
		{
			if (!m_multiBattleParam.m_bParadeEnd && !m_multiBattleParam.m_bSyncParadeEnd)
			{
				_createErrorDialog(MessageManager.getInstance().getMessage(2467), PROCESS_ID_MULTI_LOBBY_MAIN);
			}
		}
		else
		{
			MultiRoomData roomData = MultiNetworkManager.getInstance().m_roomData;
			MultiRoomPlayer player = roomData.m_aPlayerData.FirstOrDefault(pl => pl.m_userId == userId);
			if (player == null)
			{
				return;
			}
			m_multiBattleParam.m_aDisconnectPlayerId.Add(player.m_playerId);

			if (_phase < Step.END)
			{
				if (m_multiCreatureManager != null)
				{
					MultiBattleMonster disConnectMons = m_multiCreatureManager.getMonster(player.m_battleUniqueId) as MultiBattleMonster;
					if (disConnectMons != null)
					{
						disConnectMons.m_bDisconnect = true;
						if (disConnectMons.isDrag())
						{
							disConnectMons.endDrag();
						}
					}
				}
			}
		}
		_updateNetTaskMultiParadeEndDisconnectPlayerId();
	}

	private void _exitDialog()
	{
		if (_errorExitDialog != null)
		{
			_errorExitDialog.release();
		}
		_errorExitDialog = null;
	}

	/// <summary>
	/// Only the first error opens a dialog; entering ERROR_DIALOG sets the step to NONE, and
	/// closing the dialog goes to EXIT.
	/// </summary>
	private void _createErrorDialog(string mes, int nextProcessId = 2000)
	{
		if (_errorExitDialog != null)
		{
			return;
		}
		// The lobby process id is not stored, so _nextProcessId keeps its current value in that
		// case.
		if (nextProcessId != PROCESS_ID_MULTI_LOBBY_MAIN)
		{
			_nextProcessId = nextProcessId;
		}
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addTexts(mes);
		config.addCloseButton(10);
		config.addClosedCallback(_cbDialogClose);

		_errorExitDialog = new WindowYesNoWindow(config);
		_setMultiPhase(MULTI_PHASE.ERROR_DIALOG);
	}

	private void _cbDialogClose(WindowYesNoWindow window)
	{
		_setStep(Step.EXIT);
	}

	/// <summary>
	/// Sets result flag 2, jumps to the game end step, closes the skill menu, disables the UI and
	/// cancels selection; _multiUI has to exist.
	/// </summary>
	private void _stepRetire()
	{
		_battleParam.m_resultFlag = 2;
		_setStep(Step.RETIRE);
		_multiUI.fireEvent(new MultiUIEvent.OpenActionSkillMenuCommandEvent(false));
		_multiUI.m_bEnabled = false;

		_forceCancelTouchMonster();
	}

	protected override ArrayList _decideEnemyPosRandom(ProfileJourneyGroup profileGroup, ArrayList aMonster, Hashtable shadowList)
	{
		ArrayList APosList = new ArrayList();

		var layer = _priority.getPriorityMc((int)PRIORITY.BACK_M);
		// The first column starts 80 units right of the stage's right edge in the back layer's
		// local space.
		var workpos = new AsPoint(layer.globalToLocal(new AsPoint(Config.PIXEL_STAGE_WIDTH, BattleConfig.BATTLE_BACKGROUND_FAR).v));
		workpos.x += 80;
		int count = aMonster.Count;

		if (count == 1)
		{
			APosList.Add(new AsPoint(workpos.x, BattleConfig.BACKGROUND_CENTER));
		}
		else
		{
			// Columns alternate between a pair (far and near) and a single center monster, phase
			// flipping between 2 and 1. Counts of 3 give pair then center, 4 give two pairs, and 5
			// give pair, center, pair, with each column 192 units further right.
			int phase = 2;

			for (int i = 0; i < count; i++)
			{
				var remaining = count - i;
				// A pair is placed in phase 2 when two or more remain, or in phase 1 when exactly
				// two remain; it consumes two monsters at the same x.
				if ((phase == 2 && remaining >= 2) || (phase == 1 && remaining == 2))
				{
					APosList.Add(new AsPoint(workpos.x, BattleConfig.BATTLE_BACKGROUND_FAR + 64));
					APosList.Add(new AsPoint(workpos.x, BattleConfig.BATTLE_BACKGROUND_NEAR - 64));
					i++;
				}
				else
				{
					APosList.Add(new AsPoint(workpos.x, BattleConfig.BACKGROUND_CENTER));
				}
				phase = (3 - phase) % 3;

				workpos.x += 192;
			}
		}

		return APosList;
	}

	/// <summary>
	/// With no param only the host acts: it picks the call profile by id or from the call array,
	/// spawns it, and sends the index and scroll-relative position. With a param it rebuilds the
	/// same profile and spawns it at the received position. Null is returned in every case.
	/// </summary>
	protected override ProfileMonster _createCallMonster(BattleEvent battleEvent, BattleMonster monster, Hashtable param = null)
	{
		ProfileMonster profMons;
		if (param == null)
		{
			if (MultiNetworkManager.getInstance().m_bHost)
			{
				int idx;
				if (monster.m_profMons.m_callMonsterId != string.Empty)
				{
					idx = 0;
					profMons = _nowEnemyGroupProfile.getCallMonster(monster.m_profMons.m_callMonsterId);
					_callMonster(profMons, _createCallMonsterPos());
				}
				else
				{
					idx = _getMonsterIdxInArray(_aCallMonster, monster.m_profMons.m_profSpecies.m_callMons);
					profMons = base._createCallMonster(battleEvent, monster);
				}
				if (profMons != null)
				{
					Hashtable hash = new Hashtable();
					hash[SkillNakamawoyobu.PARAM_CALL_IDX] = idx;
					// X is sent relative to the current scroll, and receivers pass this value
					// unchanged to _callMonster.
					hash[SkillNakamawoyobu.PARAM_CALL_POS_X] = profMons.m_formationPos.x - _bgManager.m_bgInfo.m_scrollPos;
					hash[SkillNakamawoyobu.PARAM_CALL_POS_Y] = profMons.m_formationPos.y;
					MultiNetworkManager.getInstance().sendCommand(new MultiComRequestSkillDecide(monster.m_uniqId, (int)EFFECT_SKILL.COVER, hash));
				}
			}
		}
		else
		{
			int idx = AScomp.toInt(param[SkillNakamawoyobu.PARAM_CALL_IDX]);
			var pos = new AsPoint(AScomp.toFloat(param[SkillNakamawoyobu.PARAM_CALL_POS_X]),
				AScomp.toFloat(param[SkillNakamawoyobu.PARAM_CALL_POS_Y]));
			if (monster.m_profMons.m_callMonsterId != string.Empty)
			{
				profMons = _nowEnemyGroupProfile.getCallMonster(monster.m_profMons.m_callMonsterId);
			}
			else
			{
				profMons = _getMonsterProfileInArray(_aCallMonster, idx);
			}
			_callMonster(profMons, pos);
		}

		return null;
	}

	/// <summary>
	/// With no param only the host acts: it picks the split profile, stores its index in the
	/// trait's sub parameter, executes the trait and splits. With a param the index from splitIdx
	/// picks the profile. Null is returned in every case.
	/// </summary>
	protected override ProfileMonster _createSplitMonster(BattleEvent battleEvent, BattleMonster fromMons, int traitId, int attackMonsId, Hashtable param = null)
	{
		ProfileMonster profMons;
		if (param == null)
		{
			if (MultiNetworkManager.getInstance().m_bHost)
			{
				profMons = null;
				int idx;
				if (fromMons.m_profMons.m_splitMonsterId != string.Empty)
				{
					idx = 0;
					profMons = _nowEnemyGroupProfile.getSplitMonster(fromMons.m_profMons.m_splitMonsterId);
				}
				else
				{
					idx = _getMonsterIdxInArray(_aSplitMonster, fromMons.m_profMons.m_speciesId);
					profMons = base._createSplitMonster(battleEvent, fromMons, traitId, attackMonsId);
				}
				if (profMons != null)
				{
					TraitSplit split = fromMons.getTrait(traitId) as TraitSplit;
					if (split != null)
					{
						Hashtable hash = new Hashtable();
						hash["splitIdx"] = idx;
						split.setSubParam(hash);
					}
					fromMons.executeTrait(traitId, attackMonsId);
				}
				_splitMonster(fromMons, profMons, traitId);
			}
		}
		else
		{
			int idx = AScomp.toInt(param["splitIdx"]);
			if (fromMons.m_profMons.m_splitMonsterId != string.Empty)
			{
				profMons = _nowEnemyGroupProfile.getSplitMonster(fromMons.m_profMons.m_splitMonsterId);
			}
			else
			{
				profMons = _getMonsterProfileInArray(_aSplitMonster, idx);
			}
			_splitMonster(fromMons, profMons, traitId);
		}

		return null;
	}

	/// <summary>
	/// Moves all non-host players to local control under the server master type and records them as
	/// disconnected.
	/// </summary>
	protected void _changeLocal(MultiRoomData roomData)
	{
		int[] ids = roomData.getPlayerWithoutHost().Select(p => p.m_playerId).ToArray();

		MultiNetworkManager.getInstance().changeLocal((int)MasterType.SERVER, ids);
		m_multiBattleParam.addDisconnectPlayers(ids);
	}

	/// <summary>
	/// Also flags every friend monster other than the local one as disconnected.
	/// </summary>
	protected void _changeDisconnectLocal()
	{
		_changeLocal(MultiNetworkManager.getInstance().m_roomData);

		foreach (MultiBattleMonster mons in m_multiCreatureManager.getMonsters(DIVISION.FRIEND))
		{
			if (mons.m_bMyMons == false)
			{
				mons.m_bDisconnect = true;
			}
		}
	}

	/// <summary>
	/// All journey event scripts and journey battle events below are turned off by returning false.
	/// </summary>
	protected override bool _checkStartEventScriptJourneyIn()
	{
		return false;
	}

	protected override bool _checkStartEventScriptJourneyStart()
	{
		return false;
	}

	protected override bool _checkStartEventScriptJourneyEnd()
	{
		return false;
	}

	protected override bool _checkEventBattleJourneyScroll()
	{
		return false;
	}

	protected override bool _checkEventBattleJourneyEncount(int encountAreaIdx)
	{
		return false;
	}

	protected override bool _checkEventBattleJourneyEncountSky()
	{
		return false;
	}

	protected override bool _checkEventBattleJourneyDestroy(int encountAreaIdx)
	{
		return false;
	}

	protected override bool _checkEventBattleJourneyHomete()
	{
		return false;
	}

	/// <summary>
	/// The usual order is NON, PARADE_RECEIVE, PARADE_RECEIVE_WAIT, INIT_WAIT, MAIN,
	/// PARADE_RESULT_WAIT and back to NON; ERROR_DIALOG can be entered from any phase.
	/// </summary>
	private enum MULTI_PHASE
	{
		NON,
		PARADE_RECEIVE,
		PARADE_RECEIVE_WAIT,
		INIT_WAIT,
		MAIN,
		PARADE_RESULT_WAIT,
		ERROR_DIALOG
	};
}
