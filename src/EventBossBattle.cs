/*
 * Runs a single-encounter boss battle. It requests start data from the network, builds every
 * monster of the first group of the first journey area, then plays a three-phase opening before
 * handing over to the battle proper: an event script, then a boss title effect, then a second
 * event script. The BossBattleEffect created in the title phase is updated every frame and reused
 * for the success, failure and stage-out endings. A BlackHand exists only if an event script
 * command creates it; it is then shown, updated, shocked on damage and ended with the battle.
 * Script commands here move enemies or put them into the hand one monster at a time, and the
 * script sleeps until the chain finishes.
 */
using System;
using System.Collections;
using pumpkin.events;

public class EventBossBattle : BattleJourney
{
	/// <summary>
	/// Opening phases. _setEbStartPhase runs an entry action only for START, TITLE and EVENT, and
	/// _controlStart polls only those, so NONE means the opening is over.
	/// </summary>
	protected const int _EB_START_PHASE_NONE = 0;
	protected const int _EB_START_PHASE_START = 1;
	protected const int _EB_START_PHASE_TITLE = 2;
	protected const int _EB_START_PHASE_EVENT = 3;

	private ProfileMonster _profBoss;
	private bool _bSkipTitleTelop;
	private BossBattleEffect _bossBattleEffect;
	/// <summary>
	/// Current opening phase. It is changed only through _setEbStartPhase, so each phase's entry
	/// action runs once.
	/// </summary>
	protected int _ebStartPhase;
	protected int _ebStartFrame;
	/// <summary>
	/// Set at the end of _execStart and read by _cbWait. The effect's wait callback re-enables the
	/// UI only once the battle proper has started.
	/// </summary>
	private bool _bExecStarted;
	protected BlackHand _blackHand;
	/// <summary>
	/// Encounter name chosen in _initializeCreature and copied into the creature manager in _start.
	/// </summary>
	protected string _winName = string.Empty;

	public EventBossBattle()
		: base()
	{
		_bossBattleEffect = null;
		_bWaitMeDestoryEnemy = true;
		_bResumeFieldBgmDestoryEnemy = false;
		_bSkipTitleTelop = false;
	}

	public override void release()
	{
		// The effect is released before base.release and the field is cleared, so a second release
		// call does nothing to it.
		if (_bossBattleEffect != null)
		{
			_bossBattleEffect.release();
		}
		_bossBattleEffect = null;

		base.release();
	}

	public override bool control()
	{
		// The base update runs first, then the boss effect and the hand. The hand's control is not
		// called while _bPause is set.
		bool bRet = base.control();

		if (_bossBattleEffect != null)
		{
			_bossBattleEffect.control();
		}
		if (_blackHand != null && !_bPause)
		{
			_blackHand.control();
		}

		return(bRet);
	}

	public override int m_processId
	{
		get { return(32); }
	}

	/// <summary>
	/// Only issues the request. Progress continues in the callback, which moves to step 2.
	/// </summary>
	protected override bool _requestNetTaskBattleStart()
	{
		NetMediator.getInstance().request(new NetTaskEventBossBattleStart(_cbNetworkReceiveEventBossBattleStart));
		return(false);
	}

	protected void _cbNetworkReceiveEventBossBattleStart(NetResult res)
	{
		// The journey profile has to be filled before the step advances, because _initialize and
		// _initializeCreature read m_profJourney.m_aArea[0].
		_battleParam.setupJourney(res.data);
		_setStep(2);
	}

	protected override void _load()
	{
		base._load();

		// Loads the effect's movie data and two sound effects up front, for use when the title
		// phase creates the effect.
		ResourceManager.getInstance().loadArray(BossBattleEffect.getSwfPath());
		AsSoundManager.getInstance().loadSeResource(39, false);
		AsSoundManager.getInstance().loadSeResource(27, false);
	}

	protected override void _initialize()
	{
		base._initialize();

		// 設定クラスから、ボススクリプトを直接指定されたケースでは、見つからないはず
		ProfileJourneyArea profArea = _battleParam.m_profJourney.m_aArea[0] as ProfileJourneyArea;
		ProfileJourneyGroup profGroup = profArea.m_aGroup[0] as ProfileJourneyGroup;

		ArrayList aLog = profGroup.m_aMonster;
		_profBoss = null;
		// Takes the first monster flagged m_bBoss. For a group [A, B(boss), C(boss)] this gives B;
		// if none is flagged it falls back to index 0, and an empty group makes that index throw.
		for (int i = 0; i < aLog.Count; i++)
		{
			ProfileMonster profMonster = aLog[i] as ProfileMonster;

			if (profMonster.m_bBoss)
			{
				_profBoss = profMonster;
				break;
			}
		}

		if (_profBoss == null)
		{
			_profBoss = (ProfileMonster)profGroup.m_aMonster[0];
		}

		// Routes monster damage to _cbMonsDmg, which shakes the hand.
		_creatureManager.addEventListener("BATEVENT_MONSTER_DAMAGE", _cbMonsDmg);

		return;
	}

	protected override void _initializeCreature()
	{
		base._initializeCreature();

		// This battle always uses the first area only.
		_encountAreaIdx = 0;

		ProfileJourneyArea profArea = _battleParam.m_profJourney.m_aArea[0] as ProfileJourneyArea;
		ProfileJourneyGroup profGroup = profArea.m_aGroup[0] as ProfileJourneyGroup;

		ArrayList aLog = new ArrayList();
		// _winName is overwritten on each pass, so with one monster it ends up as that monster's
		// nickname.
		foreach (ProfileMonster profMonster in profGroup.m_aMonster)
		{
			_winName = profMonster.m_nick;
			aLog.Add(_creatureManager.createMonster(profMonster, 1, false));
		}

		// With two or more monsters the name is replaced by message 441. One monster gives its
		// nickname; three give message 441.
		if (profGroup.m_aMonster.Count > 1)
		{
			_winName = MessageManager.getInstance().getMessage(441);
		}

		_setupEnemyFormationPos(profGroup, aLog);

		_creatureManager.m_aiManager.setConfigSearchCarriage(1, false);
		_creatureManager.m_bDeadRocketEnable = false;
	}

	protected override void _start()
	{
		// Sets up the opening: fade in, battle BGM, formation commands disabled, scrolling stopped
		// and the carriage set to motion 0.
		ProcessMain.getInstance().fadeIn(Config.DEFAULT_FADE_FRAME);

		AsSoundManager.getInstance().playBgm(_battleParam.m_fieldInfo.m_bgmBattle, PROCESS_ID_DEBUG_MENU);

		_formationCommand.setEnable(false);
		_battleParam.StopScroll();
		_creatureManager.getCarriage().changeMotion(0);

		_creatureManager.m_encountName = _winName;

		_bgManager.m_bDirect = true;
		_bgManager.setScaleAndOffset(_bgManager.m_scale, 256.0f);

		// AI stays off for the whole opening. _endEbPhase later sets m_aiManager.m_bEnable, which
		// is a different flag from this one.
		_creatureManager.bEnableAI = false;
		_setEbStartPhase(_EB_START_PHASE_START);

		// _blackHand is non-null only if a script command has already run
		// _eventCommandBjUseBlackHand.
		if (_blackHand != null)
		{
			_blackHand.show();
		}
	}

	/// <summary>
	/// Setting the phase it already has does nothing. The field is assigned before the entry action
	/// runs, so a nested call from inside an action (TITLE switching straight to EVENT) still takes
	/// effect. NONE runs no action.
	/// </summary>
	protected void _setEbStartPhase(int phase)
	{
		if (_ebStartPhase != phase)
		{
			_ebStartPhase = phase;
			switch (_ebStartPhase)
			{
			case _EB_START_PHASE_START:
				_changeEbStartScript();
				break;
			case _EB_START_PHASE_TITLE:
				_changeEbStartTitle();
				break;
			case _EB_START_PHASE_EVENT:
				_changeEbStartEvent();
				break;
			}
		}
	}

	/// <summary>
	/// Called every frame during the opening. It polls the current phase, which moves forward
	/// through _setEbStartPhase.
	/// </summary>
	protected override void _controlStart()
	{
		switch (_ebStartPhase)
		{
		case _EB_START_PHASE_START:
			_controlEbStartScript();
			break;
		case _EB_START_PHASE_TITLE:
			_controlEbStartTitle();
			break;
		case _EB_START_PHASE_EVENT:
			_controlEbStartEvent();
			break;
		}
	}

	/// <summary>
	/// Tries to start script 802. If none starts, event mode stays off, and the next
	/// _controlEbStartScript call moves straight to TITLE.
	/// </summary>
	protected void _changeEbStartScript()
	{
		if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 802, _checkEventTriggerAlways, null))
		{
			_setEventMode(true);
		}
	}

	/// <summary>
	/// Advances only when the script manager is idle and event mode is off, both conditions
	/// together.
	/// </summary>
	protected void _controlEbStartScript()
	{
		if (!EventScriptManager.getInstance().isExecute() && !_bEventMode)
		{
			_setEbStartPhase(_EB_START_PHASE_TITLE);
		}
	}

	protected void _changeEbStartTitle()
	{
		// The UI stays disabled until the effect calls _cbWait.
		_setUiEnable(false);

		_bEncount = true;

		// The effect is built even when the title telop is skipped, because the ending handlers
		// call it later.
		_bossBattleEffect = new BossBattleEffect(_profBoss.m_uniqId, _creatureManager, _directManager, _cbWait, _calcBattleBgScaleOffset);
		_bossBattleEffect.setBossInfo();

		// The flag is set by script command 249. If it is set, the encounter animation never
		// starts and EVENT is entered from inside this call.
		if (_bSkipTitleTelop)
		{
			_setEbStartPhase(_EB_START_PHASE_EVENT);
		}
		else
		{
			_bossBattleEffect.startEncount();
		}
	}

	/// <summary>
	/// Polled each frame until the effect reports that its encounter animation has ended.
	/// </summary>
	protected void _controlEbStartTitle()
	{
		if (_bossBattleEffect.isEncountEnd())
		{
			_setEbStartPhase(_EB_START_PHASE_EVENT);
		}
	}

	protected void _changeEbStartEvent()
	{
		// Same pattern as the START phase, using script 101.
		if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 101, _checkEventTriggerAlways, null))
		{
			_setEventMode(true);
		}
	}

	protected void _controlEbStartEvent()
	{
		if (!EventScriptManager.getInstance().isExecute() && !_bEventMode)
		{
			// Runs once, after the second script has fully finished, right before the opening
			// ends.
			_addPassiveEncountTension(0);

			_endEbPhase();
		}
	}

	//////////////////////////////////////////////////////////////////
	// common
	//////////////////////////////////////////////////////////////////
	private void _cbWait()
	{
		// When this callback fires during the opening, the UI is left disabled. _execStart enables
		// it instead.
		if (_bExecStarted)
		{
			_setUiEnable(true);
		}

		_paradeRuleView.down();
	}

	protected void _endEbPhase()
	{
		// Turns AI on and sets NONE so _controlStart stops polling, then moves on to step 14.
		_creatureManager.m_aiManager.m_bEnable = true;
		_setEbStartPhase(_EB_START_PHASE_NONE);
		_setStep(14);
	}

	//////////////////////////////////////////////////////////////////
	// exec
	//////////////////////////////////////////////////////////////////
	protected override void _execStart()
	{
		// UI, pause and game start are switched on here, not in _start, so none of them are
		// available during the opening.
		_setUiShow(true);
		_setUiEnable(true);
		_setPauseAccept(true);
		_creatureManager.procGameStart();
		_bgManager.m_bDirect = false;

		_bEncount = true;

		// バトルモードに変更の設定
		_bBattle = true;
		_creatureManager.changeBattleMode();

		if (_blackHand != null)
		{
			_blackHand.startBattle();
		}

		_bBgScaleOff = false;

		// From now on _cbWait may re-enable the UI.
		_bExecStarted = true;
	}

	protected override void _exec()
	{
		_checkEventBattleJourneyHomete();
		_controlDestroyEnemy();
	}

	// 両者生存時のみポーズ許可
	protected override bool _checkPauseGameEnable()
	{
		// Side 0 holds the party (its creatures go into the result as friend monsters) and side 1
		// holds the enemies (see _getEnemyMonster).
		return (!_creatureManager.isDeadMonsters(0)
				&& !_creatureManager.isDeadMonsters(1));
	}

	protected override void _checkGameEnd()
	{
		bool bDestoryEnemy = _isDoingDestroyEnemy();

		// 全モンスター消滅 & エンカウント終了 & 敵全滅処理終了 で終了
		if (!_bBattle && !_bEncount && !bDestoryEnemy)
		{
			// A value of -1 means no result has been decided yet, and the check runs again on a
			// later call. Any other value is stored and moves to step 30.
			int resultFlag = _decideResultFlagJourney(false);
			if (resultFlag != -1)
			{
				_battleParam.m_resultFlag = resultFlag;
				_setStep(30);
			}
		}
	}

	protected override void _changeGameEndSuccess()
	{
		// 成功演出開始
		_bossBattleEffect.startSuccess();
	}

	protected override void _controlGameEndSuccess()
	{
		// The success and failure endings both wait for the effect's stage-out, then move to step
		// 40.
		if (_bossBattleEffect.isStageOutEnd())
		{
			_setStep(40);
		}
	}

	protected override void _changeGameEndFailed()
	{
		// ボス本人が生きてるか、パーティモンスターが生きてるか、母艦が生きてるか
		bool isInvade = (!_isBossKilled() && !_creatureManager.isRetireMonsters(0) && !_creatureManager.getCarriage().m_bDead);

		_bossBattleEffect.startFailed(_nextBtnMc, _nextWnd, isInvade, _failedStatus);
	}

	protected override void _controlGameEndFailed()
	{
		if (_bossBattleEffect.isStageOutEnd())
		{
			_setStep(40);
		}
	}

	protected override void _changeGameEndStageOut()
	{
		// Without an effect, for instance when the title phase never ran, the base stage-out is
		// used.
		if (_bossBattleEffect != null)
		{
			_bossBattleEffect.startStageOut();
		}
		else
		{
			base._changeGameEndStageOut();
		}
	}

	protected override void _controlGameEndStageOut()
	{
		if (_bossBattleEffect != null)
		{
			if (_bossBattleEffect.isStageOutEnd())
			{
				_setStep(40);
			}
		}
		else
		{
			base._controlGameEndStageOut();
		}
	}

	protected override void _createResult()
	{
		// The result receives the side-0 creatures as the friend monsters.
		_result = new EventBossResult(_battleParam, _creatureManager.getCreatures(0), _createCaptureResult());
	}

	protected override void _createUi()
	{
		base._createUi();

		// Escape is forbidden in the pause menu, with message 1388 and the value 44 passed along.
		_pauseMenu.setForbidEscape(true, MessageManager.getInstance().getMessage(1388), 44);
	}

	//////////////////////////////////////////////////////////////////
	// 通信処理
	//////////////////////////////////////////////////////////////////
	protected override void _requesttNetTaskBattleEnd()
	{
		// The end reply goes through _cbRecieveBattleEnd, which only defers to the base.
		NetMediator.getInstance().request(new NetTaskEventBossBattleEnd(this._cbRecieveBattleEnd, _createSendParam()));
	}

	protected override void _cbRecieveBattleEnd(NetResult res)
	{
		base._cbRecieveBattleEnd(res);
	}

	//////////////////////////////////////////////////////////////////
	// private以下
	//////////////////////////////////////////////////////////////////
	protected void _createBossMonster(ProfileJourneyGroup group)
	{
		// モンスター作成
		ProfileMonsterSpecies spe = ProfileMonsterSpeciesManager.getInstance().getSpeciesData((group.m_aMonster[0] as ProfileMonster).m_speciesId);
		String name = spe.m_name;

		ArrayList aMons = _creatureManager.encount(group.m_aMonster, name, true);
		_setupEnemyFormationPos(group, aMons);
	}

	//////////////////////////////////////////////////////////////////
	// BattleParadeBase
	//////////////////////////////////////////////////////////////////
	protected override bool isEncountEnd()
	{
		// Reports the encounter as finished unconditionally.
		return(true);
	}

	protected string get_capMiddleBossNameSwfPath()
	{
		return("boss/CaptionMiddleBossName.swf");
	}

	protected string get_capMiddleBossTitleSwfPath()
	{
		return("boss/CaptionMiddleBossTitle.swf");
	}

	protected string get_capBossVictorySwfPath()
	{
		return("boss/CaptionBossVictory.swf");
	}

	protected string get_capBossDefeatSwfPath()
	{
		return("boss/CaptionBossDefeat.swf");
	}

	//////////////////////////////////////////////////
	// BattleJourneyスクリプトコマンド
	//////////////////////////////////////////////////
	// ブラックハンド表示
	protected override EventScriptReturnObject _eventCommandBjUseBlackHand(ArrayList aArg)
	{
		_blackHand = new BlackHand(_priority.getPriorityMc(102), _creatureManager);
		return(null);
	}

	// 敵モンスター移動
	protected override EventScriptReturnObject _eventCommandBjMoveEnemy(ArrayList aArg)
	{
		ArrayList aMons = _getEnemyMonster(AScomp.toInt(aArg[0]));
		if (AScomp.toInt(aArg[1]) > 0)
		{
			_bjMoveEnemy(aMons, AScomp.toInt(aArg[1]), new AsPoint(AScomp.toFloat(aArg[2]), AScomp.toFloat(aArg[3])));
			// The script sleeps until _bjMoveEnemy calls wakeup after the last monster.
			EventScriptManager.getInstance().sleep();
		}
		else
		{
			foreach (BattleMonster mons in aMons)
			{
				mons.m_posX = AScomp.toFloat(aArg[2]);
				mons.m_posY = AScomp.toFloat(aArg[3]);
				mons.controlAft();
			}
		}

		return(null);
	}

	/// <summary>
	/// Consumes the list from the front. Each monster's move starts from the completion callback of
	/// the previous one, so monsters move one after another rather than together. An empty list
	/// wakes the script.
	/// </summary>
	private void _bjMoveEnemy(ArrayList aMons, int frame, AsPoint pos)
	{
		if (aMons.Count > 0)
		{
			BattleMonster mons = aMons[0] as BattleMonster;
			aMons.RemoveAt(0);
			// The target is computed when this monster's turn starts, from its position at that
			// moment.
			AsPoint point = new AsPoint(mons.m_posX + pos.x, mons.m_posY + pos.y);

			DirectMoveMonster direct = new DirectMoveMonster(mons, point, frame, delegate(){
				_bjMoveEnemy(aMons, frame, pos);
			});

			_directManager.addDirect(direct);
		}
		else
		{
			EventScriptManager.getInstance().wakeup(null);
		}
	}

	// 敵モンスターをブラックハンドに収容
	protected override EventScriptReturnObject _eventCommandBjHandInMonster(ArrayList aArg)
	{
		if (_blackHand != null)
		{
			ArrayList aMons = _getEnemyMonster(AScomp.toInt(aArg[0]));
			if (aMons.Count > 0)
			{
				_bjHandInMonster(aMons, new AsPoint(AScomp.toFloat(aArg[1]), AScomp.toFloat(aArg[2])), AScomp.toInt(aArg[3]));
				EventScriptManager.getInstance().sleep();
			}
		}

		return(null);
	}

	/// <summary>
	/// Same one-at-a-time chain as _bjMoveEnemy, moving each monster into the hand.
	/// </summary>
	private void _bjHandInMonster(ArrayList aMons, AsPoint pos, int frame)
	{
		if (aMons.Count > 0)
		{
			BattleMonster mons = aMons[0] as BattleMonster;
			aMons.RemoveAt(0);

			DirectHandMoveMonster direct = new DirectHandMoveMonster(mons, pos, frame, _blackHand, delegate(){
				_bjHandInMonster(aMons, pos, frame);
			});

			_directManager.addDirect(direct);
		}
		else
		{
			EventScriptManager.getInstance().wakeup(null);
		}
	}

	// ブラックハンドのアニメーション変更
	protected override EventScriptReturnObject _eventCommandBjBlackHandAnime(ArrayList aArg)
	{
		// The animation's completion callback wakes the script that is put to sleep right below.
		_blackHand.changeAnime(aArg[0] as string, delegate(){
			EventScriptManager.getInstance().wakeup(null);
		});

		EventScriptManager.getInstance().sleep();

		return(null);
	}

	// ブラックハンドの移動
	protected override EventScriptReturnObject _eventCommandBjBlackHandMove(ArrayList aArg)
	{
		// The completion callback always wakes the script, but the script is put to sleep only
		// when frames is above 0.
		_blackHand.startMove(new AsPoint(AScomp.toFloat(aArg[0]), AScomp.toFloat(aArg[1])), AScomp.toInt(aArg[2]), delegate(){
			EventScriptManager.getInstance().wakeup(null);
		});

		if (AScomp.toInt(aArg[2]) > 0)
		{
			EventScriptManager.getInstance().sleep();
		}

		return(null);
	}

	/// <summary>
	/// -1 collects every side-1 monster whose profile is flagged boss, which may be none. Any other
	/// value picks that single index from the side-1 list.
	/// </summary>
	private ArrayList _getEnemyMonster(int num)
	{
		ArrayList aMons = _creatureManager.getCreatures(1);
		ArrayList aRet = new ArrayList();

		if (num == -1)
		{
			foreach (BattleMonster mons in aMons)
			{
				if (mons.m_profMons.m_bBoss)
				{
					aRet.Add(mons);
				}
			}
		}
		else
		{
			aRet.Add(aMons[num]);
		}

		return(aRet);
	}

	//////////////////////////////////////////////////
	// BattleParadeBase
	//////////////////////////////////////////////////
	protected override void _cbEndPreStartEvent()
	{
		// Holds back the base handling while the hand is still loading.
		if (_blackHand != null && !_blackHand.m_bLoad)
		{
			return;
		}

		base._cbEndPreStartEvent();
	}

	// 次のステップに進むかどうか
	protected override void _controlInitialize()
	{
		// Does nothing while event mode is on. With a hand, it moves to step 10 as soon as the
		// hand has loaded, instead of using the base check.
		if (!_bEventMode)
		{
			if (_blackHand != null)
			{
				// プリロードが終わったら
				if (_blackHand.m_bLoad)
				{
					_setStep(10);
				}
			}
			else
			{
				base._controlInitialize();
			}
		}
	}

	// 被ダメージ時
	private void _cbMonsDmg(CEvent e)
	{
		if (_blackHand != null)
		{
			BattleEvent ev = e as BattleEvent;
			BattleMonster mons = ev.param as BattleMonster;

			// Only damage to monsters with m_bDivEnemy set shakes the hand.
			if (mons.m_bDivEnemy)
			{
				_blackHand.damageShock();
			}
		}
	}

	protected override void _changeDestroyEnemyEnd()
	{
		if (_blackHand != null)
		{
			// The hand's battle is ended before the base end-of-destroy handling runs.
			_blackHand.endBattle();
		}

		base._changeDestroyEnemyEnd();
	}

	//////////////////////////////////////////////////
	// EventBossBattle
	//////////////////////////////////////////////////
	protected override void _setupEventSystem()
	{
		base._setupEventSystem();

		EventScriptManager ev = EventScriptManager.getInstance();

		// Command 249 sets the telop skip. It must run before the title phase to have any effect,
		// for example in the START script.
		ev.registerExternalCommandCallBack(249, _eventCommandBjSkipBossStartTelop);
	}

	protected override void _teardownEventSystem()
	{
		EventScriptManager ev = EventScriptManager.getInstance();
		// Unregistered in the reverse order of _setupEventSystem, before the base teardown.
		ev.unregisterExternalCommandCallBack(249);

		base._teardownEventSystem();
	}

	//////////////////////////////////////////////////
	// BattleJourneyスクリプトコマンド
	//////////////////////////////////////////////////
	protected EventScriptReturnObject _eventCommandBjSkipBossStartTelop(ArrayList aArg)
	{
		// Read once, in _changeEbStartTitle.
		_bSkipTitleTelop = true;
		return(null);
	}
}
