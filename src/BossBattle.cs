/*
 * Runs a boss battle on top of BattleJourney: a timer set in _initialize counts down in _exec, and
 * when it runs out _bossEncount spawns the boss group and starts the boss phase machine. _BossStep
 * runs a phase's entry method once when the phase changes. control() calls the current phase's
 * per-frame method, then the BossBattleEffect, then the base battle. The battle-end callback
 * records _battleEnd, and _decideResultFlagBoss turns it into the result flag once fighting and
 * kill effects have stopped. Game-end stages go to BossBattleEffect when one exists and to the
 * base class otherwise; they advance only after its stage-out is done and the network result has
 * arrived.
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class BossBattle
	: BattleJourney
{
	/// <summary>
	/// Boss phase values fed to _BossStep; NONE has no entry or per-frame method, so it only parks
	/// the machine.
	/// </summary>
	private const int BOSS_PHASE_NONE = 0;
	private const int BOSS_PHASE_ENCOUNT_START = 10;
	private const int BOSS_PHASE_ENCOUNT_END = 11;
	private const int BOSS_PHASE_ESCAPE = 99;

	/// <summary>
	/// Side indexes passed to the creature manager and AI manager: 0 selects the party, 1 the
	/// enemies.
	/// </summary>
	private const int MODE_PARTY = 0;
	private const int MODE_ENEMY = 1;

	/// <summary>
	/// Seconds left before the boss appears; it is set to -1 once the encounter fires, which keeps
	/// _checkBossEncount from firing again.
	/// </summary>
	private float						_encountTime;
	protected float						_battleTime;
	private	ProfileMonster				_profBoss;
	/// <summary>
	/// -1 until the battle ends, then 0, 1 or 3 as set by _cbBattleEnd and _stepEscape;
	/// _decideResultFlagBoss maps it to a result flag.
	/// </summary>
	private	int							_battleEnd;
	/// <summary>
	/// Set when the encounter starts; from then on pausing also requires the enemy side to be
	/// alive.
	/// </summary>
	private bool						_bBattleStart;
	private int							_frame;

	private int							_bossPhase;
	private BossBattleEffect			_bossBattleEffect;

	public	BossBattle()
		: base()
	{
		_bBattle = false;
		_bEncount = false;
		_bBgScaleOff = true;
		_bBgChangeScale = true;

		_aDispHuntEquest = new ArrayList();
		_battleEnd = -1;
		// Stays null until the boss encounter starts; the success path dereferences it, so it
		// must not run before then.
		_bossBattleEffect = null;
	}

	public override void release() {
		if (_bossBattleEffect != null) {
			_bossBattleEffect.release();
			_bossBattleEffect = null;
		}

		base.release();
	}

	protected override void _load()
	{
		base._load();

		ResourceManager.getInstance().loadArray(BossBattleEffect.getSwfPath());
		BossBattleEffect.loadSe();
		AsSoundManager.getInstance().loadSeResource(39, false);
		AsSoundManager.getInstance().loadSeResource(27, false);
	}

	protected override void _initialize()
	{
		base._initialize();

		// Area 0, group 0 is the boss group, and _bossEncount repeats the same lookup. The group
		// must not be empty, because the fallback below reads index 0 and the ArrayList indexer
		// would throw ArgumentOutOfRangeException.
		ProfileJourneyArea profJourneyArea = _battleParam.m_profJourney.m_aArea[0] as ProfileJourneyArea;
		ProfileJourneyGroup profJourneyGroup = profJourneyArea.m_aGroup[0] as ProfileJourneyGroup;
		ArrayList aProfMons = profJourneyGroup.m_aMonster;

		//	ボスの検出
		_profBoss = null;
		for (int i = 0; i < aProfMons.Count; ++i) {
			ProfileMonster profMons = aProfMons[i] as ProfileMonster;
			if (profMons.m_bBoss == true) {
				_profBoss = profMons;
				break;
			}
		}

		//	見つからなければ先頭モンスターをボスとする
		if (_profBoss == null) {
			_profBoss = (ProfileMonster)profJourneyGroup.m_aMonster[0];
		}

		//	エンカウントに必要な時間(仮)
		_encountTime = 3.0f;
	}

	/// <summary>
	/// Entry methods run only when the phase actually changes, so repeated calls with the same
	/// phase from per-frame code are harmless.
	/// </summary>
	private void _BossStep(int phase)
	{
		if (_bossPhase != phase) {
			_bossPhase = phase;
			switch (_bossPhase) {
			case BOSS_PHASE_ENCOUNT_START:		_stepEncountStart();	break;
			case BOSS_PHASE_ENCOUNT_END:		_stepEncountEnd();		break;
			case BOSS_PHASE_ESCAPE:				_stepEscape();			break;
			}
		}
	}

	/// <summary>
	/// The return value is the base class's.
	/// </summary>
	public override bool control()
	{
		bool ret = true;

		switch (_bossPhase) {
		case BOSS_PHASE_ENCOUNT_START:			_controlEncountStart();		break;
		case BOSS_PHASE_ENCOUNT_END:			_controlEncountEnd();		break;
		case BOSS_PHASE_ESCAPE:					_controlEscape();			break;
		}

		if (_bossBattleEffect != null) {
			_bossBattleEffect.control();
		}

		ret = base.control();

		return ret;
	}

	protected override void _start()
	{
		base._start();

		//	制限時間の設定
		_battleTime = 120.0f;
	}

	protected override void _playMainBgm()
	{
		AsSoundManager.getInstance().stopBgm();
		AsSoundManager.getInstance().playBgm(_battleParam.m_fieldInfo.m_bgmBattle, 0);
	}

	protected override void _changeStartStageIn()
	{
		//	フェードイン
		ProcessMain.getInstance().fadeIn(Config.DEFAULT_FADE_FRAME);

		//	画面外のボスの方向からクエスト突入する
		if (_battleParam.m_bgInfo.m_bStopScroll == false) {
			// When the background scrolls, the party enters through a direct; when scrolling is
			// stopped, the carriage and party are just posed standing. AI is disabled in both
			// cases.
			_directManager.addDirect(new DirectQuestIn(_creatureManager, 120));
		} else {
			//	ボスが画面中央の場合、車両ウェイト
			_creatureManager.getCarriage().changeMotion(0);
			_creatureManager.setMotion(MODE_PARTY, "stay");
		}

		_creatureManager.bEnableAI = false;
	}

	protected override void _controlStartStageIn()
	{
		// Waits for the entry direct to finish before moving to the start phase.
		if (_directManager.isPlaying() == false) {
			_setStartPhase(0);
			_setStep(14);
		}
	}

	protected void _createBossMonster(ProfileJourneyGroup group)
	{
		// The species name comes from the first monster in the group, which need not be the
		// monster chosen as _profBoss.
		ProfileMonsterSpecies profMonsSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData((group.m_aMonster[0] as ProfileMonster).m_speciesId);

		string monsterName = profMonsSpecies.m_name;
		ArrayList aMons = _creatureManager.encount(group.m_aMonster, monsterName, true);
		_setupEnemyFormationPos(group, aMons);
	}

	protected override void _execStart()
	{
		_setUiShow(true);
		_setUiEnable(true);
		_setPauseAccept(true);

		_battleParam.m_bEnableTakeBox = true;

		//	棒立ちしていたものに戦闘再開を教える
		_creatureManager.procGameStart();

		//	スクロール開始
		_battleParam.StartScroll();
		//	ボスはスケールオフセットを使用してスクロールに関与していないので第二エフェクトはこのタイミングで解除
		_bBgScaleOff = false;
	}

	protected override void _exec()
	{
		// Once a fight is active, scrolling is halted again on every frame, undoing the
		// StartScroll from _execStart.
		if (_bBattle == true && _battleParam.m_bgInfo.isScroll() == true) {
			_battleParam.StopScroll();
		}

		//	制限時間経過で逃げられる。
		if (_checkTimeUp() == true) {
			_BossStep(BOSS_PHASE_ESCAPE);
		}

		_checkEventBattleJourneyHomete();

		//	ボスエンカウント
		if (_checkBossEncount() == true) {
			// _checkBossEncount returns true on one frame only, so the group is spawned once.
			_bossEncount();
		}

		_controlDestroyEnemy();
	}

	protected override bool _checkPauseGameEnable()
	{
		// Until the encounter starts, only the party is checked; after it, a dead enemy side also
		// blocks pausing.
		if (_bBattleStart == true) {
			return (_creatureManager.isDeadMonsters(MODE_PARTY) == false &&
					_creatureManager.isDeadMonsters(MODE_ENEMY) == false);
		} else {
			return (_creatureManager.isDeadMonsters(MODE_PARTY) == false);
		}
	}

	protected override void _checkGameEnd()
	{
		//	ゲーム終了判定	
		if (_bBattle == false && _bEncount == false && _isDoingDestroyEnemy() == false) {	//	派手な音のエフェクト待ち
			int resultFlag = _decideResultFlagBoss();
			if (resultFlag != -1) {
				_battleParam.m_resultFlag = resultFlag;
				_setStep(30);
			}
		}
	}

	protected int _decideResultFlagBoss()
	{
		//	プレイヤー勝利はボスのみ倒すか撤退かつプレイヤー側が生存の場合にする
		//	それ以外は全て敗北
		if (_creatureManager.isRetireMonsters(MODE_ENEMY) == true && _creatureManager.isDeadMonsters(MODE_PARTY) == false) {
			switch (_battleEnd) {
			case 0:	return (_isBossKilled() == true) ? 0 : 1;
			case 3:	return 1;
			}
		}

		//	自身撤退した
		if (_battleParam.m_bRevivalCheck == false && _creatureManager.isRetireMonsters(MODE_PARTY) == true) {
			return 1;
		}

		//	馬車破壊
		if (_creatureManager.getCarriage().m_bDead == true) {
			// The carriage case also records a failure status, which _changeGameEndFailed passes
			// on to the failure caption.
			_failedStatus = BattleFailedCaption.FAIL_STATE.CARRIAGE_DAMEGED;
			return 1;
		}

		return -1;
	}

	protected override void _gameEnd()
	{
		base._gameEnd();
	}

	protected override void _changeGameEndSuccess()
	{
		_bossBattleEffect.startSuccess();
	}

	protected override void _controlGameEndSuccess()
	{
		if (_isResultChange() == true) {
			_setStep(40);
		}
	}

	protected override void _changeGameEndFailed()
	{
		// The effect is created only when the encounter starts; before that, the base failure flow
		// is used.
		if (_bossBattleEffect == null) {
			base._changeGameEndFailed();
			return;
		}
		// The boss is shown as escaping only when the loss came from neither a boss kill, a party
		// retreat nor a destroyed carriage.
		bool bEscapeBoss = (_isBossKilled() == false && _creatureManager.isRetireMonsters(MODE_PARTY) == false && _creatureManager.getCarriage().m_bDead == false);
		_bossBattleEffect.startFailed(_nextBtnMc, _nextWnd, bEscapeBoss, _failedStatus);
	}

	protected override void _controlGameEndFailed()
	{
		if (_bossBattleEffect == null) {
			base._controlGameEndFailed();
			return;
		}
		if (_isResultChange() == true) {
			_setStep(40);
		}
	}

	protected override void _changeGameEndStageOut()
	{
		if (_bossBattleEffect != null) {
			_bossBattleEffect.startStageOut();
		} else {
			base._changeGameEndStageOut();
		}
	}

	protected override void _controlGameEndStageOut()
	{
		if (_bossBattleEffect != null) {
			if (_isResultChange() == true) {
				_setStep(40);
			}
		} else {
			base._controlGameEndStageOut();
		}
	}

	private bool _isResultChange()
	{
		// Both the effect's stage-out and the network result must be finished; either one alone
		// keeps the game-end step waiting.
		return (_bossBattleEffect.isStageOutEnd() == true && _bNetResultFinished == true);
	}

	private void _stepEncountStart()
	{
		_setUiEnable(false);
			_bEncount = true;
			_bBattleStart = true;
		// The effect receives _cbWait and the background scale callback and calls them when its
		// entrance direct ends. Its setBossInfo looks up the boss creature, so _bossEncount
		// creates the creature first.
		_bossBattleEffect = new BossBattleEffect(_profBoss.m_uniqId, _creatureManager, _directManager, _cbWait, _calcBattleBgScaleOffset);
		_bossBattleEffect.setBossInfo();
		_bossBattleEffect.startEncount();
	}

	private void _controlEncountStart()
	{
		if (_bossBattleEffect.isEncountEnd() == true) {
			_BossStep(BOSS_PHASE_ENCOUNT_END);
		}
	}

	//	エンカウントエフェクト中の待機コールバック
	private void _cbWait()
	{
		// Re-enables the UI that _stepEncountStart disabled, once the entrance direct has played.
		_setUiEnable(true);
		_paradeRuleView.down();
	}

	private void _stepEncountEnd()
	{
		// Hides the boss name labels that _bossEncount switched on.
		ArrayList creatures = _creatureManager.getCreatures(MODE_ENEMY);
		foreach (BattleMonster battleMons in creatures) {
			battleMons.m_bDispEncountName = false;
		}

		//	テンションセット
		_addPassiveEncountTension(0);
	}

	private void _controlEncountEnd()
	{
		// ENCOUNT_END lasts one frame: its work is done in _stepEncountEnd, and then the machine
		// goes idle.
		_BossStep(BOSS_PHASE_NONE);
	}

	//	逃走処理
	private void _stepEscape()
	{
		_creatureManager.procGameEnd();
		_directManager.stopAll();
		_creatureManager.mouseUp(null);	//	ターゲットスキルのキャンセル
		_creatureManager.bEnableAI = false;
		//	逃走した演出
		BattleMonster battleBossMons = new BattleMonster(_creatureManager, MODE_ENEMY, _profBoss);
		string text = MessageManager.getInstance().getMessage(981);
		text = AScomp.replace(text, new RegexPack("/monster/", "g"), _profBoss.m_nick);
		EffectMonsMessage message = new EffectMonsMessage(battleBossMons, _creatureManager.m_battleParam.m_sprEffectFront, text, 0.0f, Config.ESCAPE_MSG_FRAME);
		_creatureManager.m_battleParam.m_effectManager.addEffect(message);

		//	ジングル
		AsSoundManager.getInstance().playSe(39, 1.0f, 2, 0);

		// Marks the end as 3, which _decideResultFlagBoss maps to 1; _controlEscape also sets the
		// result flag directly.
		_battleEnd = 3;
		_setUiEnable(false);
	}

	private void _controlEscape()
	{
		// Fading runs only while both battle flags are set; they are cleared below when the fade
		// completes, which also stops further fading.
		if (_bBattle == false || _bEncount == false) {
			return;
		}

		ArrayList battleCreatures = _creatureManager.getCreatures(MODE_ENEMY);
		foreach (BattleMonster battleMons in battleCreatures) {
			DisplayObject mcMons = battleMons.getMc();
			// Alpha drops 0.05 per call, so a fully opaque monster needs roughly 20 frames; the
			// result step also waits for sound 39 to stop.
			mcMons.alpha += -0.05f;

			//	表示上完全にいなくなって、かつ音も鳴り終わった後にリザルトへ
			if ((battleMons.getMc() as MCBattleMonster).alpha <= 0 && AsSoundManager.getInstance().isPlaySe(39) == false) {
				(battleMons.getMc() as MCBattleMonster).visible = false;
				(battleMons.getMc() as MCBattleMonster).m_shadowLayer = null;
				_bBattle = false;
				_bEncount = false;
				_battleParam.m_resultFlag = 1;
				_setStep(30);
			}
		}
	}

	//	敵がマップに現れる
	protected bool _checkBossEncount()
	{
		if (_encountTime > 0.0f && _bPause == false) {
			// The countdown runs only while unpaused. The first call that takes it below zero
			// stores -1 and returns true, and the > 0 guard then blocks every later call.
			_encountTime -= BattleJourney._SECONDPF * ASutil.GetProgressFrame();
			if (_encountTime < 0.0f) {
				_encountTime = -1.0f;
				return true;
			}
		}

		return false;
	}

	private void _bossEncount(bool bCompulsion = false)
	{
		_creatureManager.mouseUp(null);	//	ターゲットスキルのキャンセル

		ProfileJourneyArea profileJourneyArea = _battleParam.m_profJourney.m_aArea[0] as ProfileJourneyArea;
		ProfileJourneyGroup profileJourneyGroup = profileJourneyArea.m_aGroup[0] as ProfileJourneyGroup;

		// The boss creature must exist before _BossStep below, because the effect created there
		// looks it up by id.
		_createBossMonster(profileJourneyGroup);

		//	エネミー全員にボス名を付ける
		ArrayList battleCreatures = _creatureManager.getCreatures(MODE_ENEMY);
		foreach (BattleMonster battleMons in battleCreatures) {
			battleMons.m_bDispEncountName = true;
		}
		
		_setAiConfig();
		_aCallMonster = profileJourneyGroup.m_aCallMons;
		_aSplitMonster = profileJourneyGroup.m_aSplitMons;
		_nowEnemyGroupProfile = profileJourneyGroup;

		_BossStep(BOSS_PHASE_ENCOUNT_START);
	}

	protected virtual void _setAiConfig()
	{
		// Virtual hook; by default, enemies are configured not to search for the carriage.
		_creatureManager.m_aiManager.setConfigSearchCarriage(MODE_ENEMY, false);
	}

	//	制限時間に達したかどうか。true=達した
	//	逃げが優先なので常時false
	protected bool _checkTimeUp()
	{
		return false;
	}

	protected override void _cbBattleEnd(int status)
	{
		_bBattle = false;
		_bEncount = false;

		switch (status) {
		case 1:	//	勝利
			//	ボス倒して終了かリザルト中に放流された場合
			_battleEnd = (_creatureManager.isReleaseMonsters(MODE_ENEMY) == true) ? 3 : 0;
			_setDestroyEnemyPhase(1);
			break;
		case 0:	//	敗北
		case 2:	//	撤退
			_battleEnd = 1;
			break;
		}
	}
	
	protected override void _controlDestroyEnemyWinJingle()
	{
		bool bEnd = false;
		//	レベルアップの時は終わらない
		if (_creatureManager.m_bLevelupNowEncount == false) {
			// Ends after 1000 ms unless a level-up display is pending, or as soon as the jingle
			// stops.
			if ((DateTime.Now - _destroyEnemyDate).TotalMilliseconds > 1000) {
				bEnd = true;
			}
		}
		if (AsSoundManager.getInstance().isPlayMe() == false) {
			bEnd = true;
		}
		if (bEnd == true) {
			_setDestroyEnemyPhase(2);
		}
	}

	protected override void _changeDestroyEnemyLevelupJingle()
	{
		// If no level-up is shown, no jingle plays and phase 4 follows directly.
		bool bPlay = _creatureManager.dispLevelupNowEncount();
		if (bPlay == true) {
			AsSoundManager.getInstance().playMe(10, 1.0f, false, false);
			_destroyEnemyDate = DateTime.Now;
		} else {
			_setDestroyEnemyPhase(4);
			return;
		}
	}

	protected override void _controlDestroyEnemyLevelupJingle()
	{
		bool bEnd = false;
		if (_creatureManager.m_bLevelupNowEncount == false) {
			// Same rule as the win jingle, with a 1500 ms minimum.
			if ((DateTime.Now - _destroyEnemyDate).TotalMilliseconds > 1500) {
				bEnd = true;
			}
		}
		if (AsSoundManager.getInstance().isPlayMe() == false) {
			bEnd = true;
		}
		if (bEnd == true) {
			_setDestroyEnemyPhase(4);
		}
	}

	protected override void _changeDestroyEnemyEnd()
	{
		_battleParam.m_bEnableTakeBox = true;
	}

	protected override void _controlDestroyEnemyEnd()
	{
		// Returns to phase 0 once the music effect has finished.
		if (AsSoundManager.getInstance().isPlayMe() == false) {
			_setDestroyEnemyPhase(0);
		}
	}
}
