/*
 * Runs a scrolling parade battle from loading to the result screen. Encounters come from the field
 * manager and are spawned in a chosen formation. Each fight sets battle flags through
 * _cbBattleStart and _cbBattleEnd, then a win sequence plays before scrolling resumes.
 * _checkGameEnd turns the outcome into a result flag, sends it to the server and shows the result
 * once the reply arrives. Three small phase machines drive this: start, game end and destroy
 * enemy. Each has a _setXPhase that runs its _change handler once on entry and a _control handler
 * called every frame. Event scripts hook in through trigger checks and external commands 200 to
 * 248.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/// <summary>
/// Adds parade rules to BattleBase: a carriage with its party, enemy encounters spawned ahead of
/// the scroll, resume data saved after each fight, and event-script commands. Most steps are
/// virtual so derived battle types can replace single phases.
/// </summary>
public class BattleParadeBase : BattleBase
{
    /// <summary>
    /// Indices into the list built by _getNormalSwfPath. The failed caption, the runaway caption
    /// and the formation lookups read that list by these indices, so the list order and these
    /// values must stay in step.
    /// </summary>
    protected const int ID_CAPTION_QUEST_FAILED = 0;
    protected const int ID_CAPTION_QUEST_RUNAWAY = 1;
    protected const int ID_CAPTION_WAVE_MESSAGE = 2;
    protected const int ID_BATTLE_FORMATION = 3;
    /// <summary>
    /// Button id passed to BtnClipInfo when the failed flow opens the next window.
    /// </summary>
    protected const int BTN_OUT_ANIM = 0;       // 次へボタン(リザルトへ)

    /// <summary>
    /// Values for _startPhase. _setStartPhase has no entry handler for NONE, and _controlStart does
    /// nothing in it.
    /// </summary>
    protected const int _START_PHASE_NONE = 0;
    protected const int _START_PHASE_PRE_STAGE_IN = 2;
    protected const int _START_PHASE_STAGE_IN = 3;
    protected const int _START_PHASE_EVENT = 5;

    /// <summary>
    /// Values for _gameEndPhase. _changeGameEndNetResult picks SUCCESS, FAILED or RETIRE from the
    /// result flag, and all three end in STAGE_OUT.
    /// </summary>
    protected const int _GAME_END_PHASE_NONE = 0;
    protected const int _GAME_END_PHASE_NET_RESULT = 1;
    protected const int _GAME_END_PHASE_SUCCESS = 2;
    protected const int _GAME_END_PHASE_FAILED = 3;
    protected const int _GAME_END_PHASE_RETIRE = 4;
    protected const int _GAME_END_PHASE_STAGE_OUT = 5;

    /// <summary>
    /// Values for _destroyEnemyPhase. Any value other than NONE makes _isDoingDestroyEnemy true,
    /// which holds back _checkGameEnd until the sequence returns to NONE.
    /// </summary>
    protected const int _DESTROY_ENEMY_PHASE_NONE = 0;
    protected const int _DESTROY_ENEMY_PHASE_WIN_JINGLE = 1;
    protected const int _DESTROY_ENEMY_PHASE_LEVELUP_JINGLE = 2;
    protected const int _DESTROY_ENEMY_PHASE_WANTED_COMPLETE = 3;
    protected const int _DESTROY_ENEMY_PHASE_END = 4;
    /// <summary>
    /// Minimum wait in seconds before the win jingle phase may move on. It is compared against
    /// wall-clock milliseconds since _destroyEnemyDate, so 1.0 means 1000 ms.
    /// </summary>
    protected const float _DESTROY_ENEMY_WIN_JINGLE_SECOND = 1.0f;
    protected const float _DESTROY_ENEMY_LEVELUP_JINGLE_SECOND = 1.5f;

    protected FormationCommand _formationCommand = null;
    protected BattleTeamSkillIcon _teamSkillIcon = null;
    protected BattleResult _result = null;
    /// <summary>
    /// True from _cbBattleStart until _cbBattleEnd. Together with _bEncount it keeps the background
    /// scale offset active in control and blocks _checkGameEnd.
    /// </summary>
    protected bool _bBattle = false;
    /// <summary>
    /// Set when an encounter or a treasure monster spawns and cleared in _cbBattleEnd. This covers
    /// the gap between spawning and the fight actually starting.
    /// </summary>
    protected bool _bEncount = false;
    protected int _encountAreaIdx;
    /// <summary>
    /// int.MaxValue means no quest-start title is pending. _changeStartStageIn sets it to 15 only
    /// when the background scrolls, and _controlStartStageIn counts it down to show the title once.
    /// </summary>
    private int _questStartEffectDelay = int.MaxValue;
    /// <summary>
    /// Key/value store for script commands 213 (set) and 214 (get). It is rebuilt empty each time
    /// _setupEventSystem runs.
    /// </summary>
    protected Hashtable _oScriptValue = null;
    /// <summary>
    /// Set to 0 and not read again in this class.
    /// </summary>
    protected int _countWait = 0;
    /// <summary>
    /// Passed to _controlBgScaleOffset each frame. _gameEnd sets it false to freeze the background
    /// scale for the rest of the battle.
    /// </summary>
    protected bool _bBgChangeScale = true;
    /// <summary>
    /// Maps a zero-based encounter area index to a battle BGM id. Script command 226 fills it, and
    /// _changeBattleBgm reads it when that area's encounter starts.
    /// </summary>
    protected Hashtable _hSpecialBattleBgmId = null;
    /// <summary>
    /// Set only by _cbRecieveBattleEnd. Stage-out and resume-end wait for it before the result
    /// step, and once it is set _cbBattleEnd no longer saves resume data.
    /// </summary>
    protected bool _bNetResultFinished { get; set; } = false;
    protected EffectBase _effectCapArrival;
    /// <summary>
    /// Pending treasure monster and the box it came from. _onAppearTreasureMonster stores the pair
    /// and _checkAppearTreasureMonster consumes and clears it on a later exec frame.
    /// </summary>
    protected ProfileMonster _profTreasureMons;
    protected ItemFieldBox _treasureMonsFromBox;
    /// <summary>
    /// When true, the win jingle phase can advance only once the ME has stopped, not after the
    /// one-second timeout.
    /// </summary>
    protected bool _bWaitMeDestoryEnemy = false;
    /// <summary>
    /// When true, _changeDestroyEnemyEnd switches back to the field main BGM after the win
    /// sequence.
    /// </summary>
    protected bool _bResumeFieldBgmDestoryEnemy = true;
    protected BattleParadeRule _paradeRuleView;
    /// <summary>
    /// Reason shown by the failed caption. _decideResultFlagJourney and _changeStartStageIn set it
    /// before any failure result.
    /// </summary>
    protected BattleFailedCaption.FAIL_STATE _failedStatus = BattleFailedCaption.FAIL_STATE.ANNIHILATION;

    /// <summary>
    /// Turns news display off at game end and back on in _controlResult or release.
    /// </summary>
    protected NewsEnableController _newsEnableController;
    /// <summary>
    /// Set in _initialize when resumed data shows the player side already dead. It forces an
    /// immediate failure in both the start phase and the result decision.
    /// </summary>
    protected bool _bResumeFailedBattle;
    protected int _startPhase;
    protected int _startFrame;
    /// <summary>
    /// Frame countdown started at 5. _stageInCaptionEndWait runs on the frame it reaches exactly 0.
    /// </summary>
    protected int _captionWait;
    protected EffectInStayOut _effectStartTitle;
    protected int _gameEndPhase;
    /// <summary>
    /// Progress-frame counter for the success and failed phases. The failed flow sets it to -1 once
    /// the next window is open so that block does not run again.
    /// </summary>
    protected int _gameEndFrame;
    protected EffectCaption _effectCaptionGameEnd;
    protected DirectQuestExit _directQuestExit;
    /// <summary>
    /// Held while a transforming monster's entrance plays. _execDirectEncount re-enables the UI and
    /// releases it when the entrance ends.
    /// </summary>
    protected DirectAppearTransMonster _directAppearTransMonster;
    protected int _destroyEnemyPhase;
    /// <summary>
    /// Wall-clock start of the current jingle, set in the win and level-up enter handlers.
    /// </summary>
    protected DateTime _destroyEnemyDate;

    public BattleParadeBase()
    {
        // _bBgScaleOff starts true and stays true until _execStart clears it when play begins.
        _bBattle = false;
        _bEncount = false;
        _bBgScaleOff = true;

        _hSpecialBattleBgmId = new Hashtable();

        _newsEnableController = new NewsEnableController();
        // Clears any journey result left from a previous run. That value is read by
        // m_nextProcessId and replaced in _cbRecieveBattleEnd.
        ProfileSystem.m_profileJourneyResult.reset();
    }

    protected ArrayList _getNormalSwfPath()
    {
        // Builds a new list on every call. The order must match the ID_CAPTION_* and
        // ID_BATTLE_FORMATION indices that callers use.
        ArrayList aNormalSwfPath = new ArrayList(new string[]{
            "Caption/CaptionQuestFailed.swf",
            "Caption/CaptionQuestRunAway.swf",
            "Caption/CaptionWaveMessage.swf",
            "BattleFormation/BattleFormation.swf"
        });
        return aNormalSwfPath;
    }

    public override void release()
    {
        // Re-enables news before dropping the controller, because _stepGameEnd disabled it and an
        // early release would otherwise leave news off.
        if (_newsEnableController != null)
        {
            _newsEnableController.enableNews(true);
            _newsEnableController = null;
        }

        if (_result != null)
        {
            _result.release();
            _result = null;
        }

        if (_teamSkillIcon != null)
        {
            _teamSkillIcon.release();
            _teamSkillIcon = null;
        }

        _effectCapArrival = null;
        _effectStartTitle = null;

        // Base release runs last, after this class has freed the objects it owns.
        base.release();
    }
    
    protected override void _createBattleParam()
    {
        base._createBattleParam();
    }

    public override int m_processId{
        get {
            return ProcessMain.PROCESS_ID_BATTLE;
        }
    }

    public override int m_nextProcessId{
        get	{
            // Goes to the scout process only when the journey result asks for a scout and the
            // system scout switch is on. Either one false falls back to the base process.
            bool bScout = ProfileSystem.m_profileJourneyResult.m_bScout;
            bool bSystemScout = ProfileSystem.getInstance().isSystemSwitch((int)PROFILE_SYSTEM_SWITCH.SYSTEM_SCOUT);
            return (bScout && bSystemScout) ? ProcessMain.PROCESS_ID_SCOUT : base.m_nextProcessId;
        }
    }

    public override bool control()
    {
        bool bProcess = base.control();
        // The background scale offset is active while a fight or a pending encounter exists. After
        // _gameEnd the second argument is false.
        _controlBgScaleOffset(_bBattle || _bEncount, _bBgChangeScale);
        return bProcess;
    }
    
    protected override bool _requestNetTaskBattleStart()
    {
        // Sends no start request and reports false to the base class.
        return false;
    }

    protected virtual void _cbNetworkReceive(NetResult res)
    {
        // Moves to STEP_LOADING whatever the result holds.
        _setStep(STEP_LOADING);
    }

    protected override void _load()
    {
        // Queues background, result, UI, caption and formation swfs, the field BGMs, sound effects
        // and every monster the journey can spawn. Encounters and treasure appearances then find
        // their resources ready. In tutorial loading, items, formation and direct swfs and part of
        // the sound effects are skipped.
        _bgLoad();

        ArrayList loadArray = new ArrayList();
        //result系リソース
        loadArray.AddRange(_getResultResource());
        loadArray.AddRange(ItemGold2.getSwfPath());
        loadArray.AddRange(BattleResultGrowPopup.getSwfPath());

        // The tutorial load leaves out treasure boxes, trans and treasure monster entrances,
        // formations, item drops and the team skill icon.
        if(!ResourceManager.getInstance().m_bTutorialResourceLoad)
        {
            loadArray.AddRange(ItemFieldBox.getSwfPath());
            loadArray.AddRange(_getNormalSwfPath());
            loadArray.AddRange(DirectAppearTransMonster.getSwfPath());
            loadArray.AddRange(DirectAppearTreasureMons.getSwfPath());
            loadArray.AddRange(DirectMultiParadeEncount.getSwfPath());
            loadArray.Add(ItemDrop.getSwfPath());
            loadArray.Add(TeamSkillIcon.SWF_RESOURCE_PATH);
        }
        //キャプション画面のリソースロード
        loadArray.Add("Caption/CaptionParade.swf");
        ResourceManager.getInstance().loadArray(loadArray);

        // 音ロード
        AsSoundManager soundManager = AsSoundManager.getInstance();
        // Both BGMs are loaded up front, because _changeBattleBgm and the resume calls switch
        // between them during play.
        soundManager.loadBgmResource(_battleParam.m_fieldInfo.m_bgmBattle);
        soundManager.loadBgmResource(_battleParam.m_fieldInfo.m_bgmMain);
        if(!ResourceManager.getInstance().m_bTutorialResourceLoad)
        {
            AsSoundManager.getInstance().loadSeResource(36, false);
            AsSoundManager.getInstance().loadSeResource(26, false);
            AsSoundManager.getInstance().loadSeResource(127, false);
            AsSoundManager.getInstance().loadSeResource(162, false);
            AsSoundManager.getInstance().loadSeResource(67, false);

            AsSoundManager.getInstance().loadSeResource(80, false);
            AsSoundManager.getInstance().loadSeResource(39, false);
            AsSoundManager.getInstance().loadSeResource(28, false);
            AsSoundManager.getInstance().loadSeResource(163, false);
            AsSoundManager.getInstance().loadSeResource(164, false);

            AsSoundManager.getInstance().loadSeResource(165, false);
            AsSoundManager.getInstance().loadSeResource(25, false);
            AsSoundManager.getInstance().loadSeResource(68, false);
        }

        // These effects are loaded in tutorial and normal mode alike.
        AsSoundManager.getInstance().loadSeResource(65, false);
        AsSoundManager.getInstance().loadSeResource(172, false);
        AsSoundManager.getInstance().loadSeResource(38, false);
        AsSoundManager.getInstance().loadSeResource(78, false);
        AsSoundManager.getInstance().loadSeResource(53, false);

        AsSoundManager.getInstance().loadSeResource(27, false);
        AsSoundManager.getInstance().loadSeResource(35, false);
        AsSoundManager.getInstance().loadSeResource(169, false);
        AsSoundManager.getInstance().loadSeResource(30, false);
        AsSoundManager.getInstance().loadSeResource(49, false);

        AsSoundManager.getInstance().loadSeResource(32, false);
        AsSoundManager.getInstance().loadSeResource(31, false);
        AsSoundManager.getInstance().loadSeResource(118, false);

        //依存ファイルなどのロード
        _loadCarriage();
        // Treasure box monsters are appended so a monster that comes out of a box can spawn
        // without a load.
        ArrayList aLoadMons = _battleParam.m_profJourney.getEncountAllProfMonsAry();
        //フィールドボックスモンスリスト読込み
        if(_battleParam.m_profJourney.m_treasureBox != null)
        {
            aLoadMons.AddRange(_battleParam.m_profJourney.m_treasureBox.m_aProfMons);
        }
        _loadMonsterAndSkill(aLoadMons);
        // The failed caption's XML is needed only outside the tutorial load.
        if(!ResourceManager.getInstance().m_bTutorialResourceLoad)
        {
            ResourceManager.getInstance().load(BattleFailedCaption.m_xmlPath);
        }
    }

    protected virtual void _loadCarriage()
    {
        // Registers every file the carriage lists. Derived battles override this for another
        // carriage setup.
        ResourceManager.getInstance().loadArray(CarriageBase.getRegistFileNameArray());
    }

    protected virtual ArrayList _getResultResource()
    {
        return BattleResultBase.getRegistFileNameArray();
    }
    
    protected override void _initialize()
    {
        base._initialize();
        _creatureManager.addEventListener("BATEVENT_MONSTER_ITEM_DROP",    _cbItemDrop);
        _creatureManager.addEventListener("BATEVENT_HOMETE", _cbHomete);
        _itemManager.addEventListener("BATEVENT_APPEAR_TREASURE_MONSTER",    _onAppearTreasureMonster);

        //中断復帰
        if (ProfileSystem.getInstance().m_battleResumData.isExistResumeData())
        {
            // On resume, restores the saved state into the battle param, player monsters and
            // items, then moves the field manager to the saved encounter area.
            ArrayList aMonster = _creatureManager.getCreatures((int)ConstParameter.DIVISION.PLAYER);
            int encountAreaIdx = ProfileSystem.getInstance().m_battleResumData.resumeData(_battleParam, aMonster, _itemManager);
            _fieldManager.setStartIdx(encountAreaIdx);
            // The carriage is added after resumeData so it joins the scroll adjustment without
            // being passed to the restore.
            CreatureCarriage carriage = _creatureManager.getCarriage();
            if (carriage != null)
            {
                aMonster.Add(carriage);
            }
            _battleParam.m_bgManager.m_bgInfo.adjustScrollObject(aMonster, true);
            // If the saved party is already dead, the start phase and _decideResultFlagJourney
            // turn the run straight into a failure.
            _bResumeFailedBattle = _creatureManager.isDeadMonsters((int)ConstParameter.DIVISION.PLAYER);
        }

        // Script trigger 100 is checked once at initialization with an always-true condition. If a
        // script starts, event mode is entered.
        if(_checkStartEventScriptJourneyIn())
        {
            _setEventMode(true);
            return;
        }
    }

    protected virtual bool _checkStartEventScriptJourneyIn()
    {
        // Passes _checkEventTriggerAlways, so the trigger starts whenever checkStart finds a
        // script for id 100.
        return EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 100, _checkEventTriggerAlways);
    }
    
    protected override void _start()
    {
        // Scrolling stays stopped and the formation command stays disabled until _execStart. UI is
        // enabled there.
        _playMainBgm();

        if (_formationCommand != null)
        {
            _formationCommand.setEnable(false);
        }

        _battleParam.StopScroll();

        // If encounters remain, the intro begins. If the resumed run already passed the last
        // encounter, the intro is skipped by jumping to step 31.
        if (!_fieldManager.isEncountEnd())
        {
            _setStartPhase(_START_PHASE_PRE_STAGE_IN);
        }
        else
        {
            _setStep(31);
        }

        // Applies the parade speed-up scale from the battle profile to the main frame loop.
        ASutil.GetMainBehaviour().accelerateFrame = ProfileSystem.m_profileBattle.m_paradeAccelerateScale;
    }

    protected virtual void _playMainBgm()
    {
        AsSoundManager.getInstance().resumeBgm(_battleParam.m_fieldInfo.m_bgmMain, Config.PROCESS_ID_INVALID, false);
    }

    protected void _setStartPhase(int phase)
    {
        // Acts only on a change of phase, so the enter handler runs once. Setting the same phase
        // again does nothing, and NONE has no handler. The field is written before the handler
        // runs, so a handler may itself call this to chain into the next phase.
        if (_startPhase != phase)
        {
            _startPhase = phase;
            switch (_startPhase)
            {
                case _START_PHASE_PRE_STAGE_IN:
                    _changeStartPreStageIn();
                    break;
                case _START_PHASE_STAGE_IN:
                    _changeStartStageIn();
                    break;
                case _START_PHASE_EVENT:
                    _changeStartEvent();
                    break;
            }
        }
    }

    protected override void _controlStart()
    {
        // Per-frame driver for the current start phase.
        switch (_startPhase)
        {
            case _START_PHASE_PRE_STAGE_IN:
                _controlStartPreStageIn();
                break;
            case _START_PHASE_STAGE_IN:
                _controlStartStageIn();
                break;
            case _START_PHASE_EVENT:
                _controlStartEvent();
                break;
        }
    }

    protected virtual void _changeStartPreStageIn()
    {

    }

    protected virtual void _controlStartPreStageIn()
    {
        // By default the pre-stage-in phase lasts one control call. This call runs
        // _changeStartStageIn at once.
        _setStartPhase(_START_PHASE_STAGE_IN);
    }
    
    protected virtual void _changeStartStageIn()
    {
        // A resumed, already lost battle skips the intro. It records annihilation, sets result
        // flag 1 (failed in _changeGameEndNetResult) and jumps to step 31.
        if(_bResumeFailedBattle)
        {
            _failedStatus = BattleFailedCaption.FAIL_STATE.ANNIHILATION;
            _battleParam.m_resultFlag = 1;
            _setStep(31);
            return;
        }
        
        ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
        // AI stays off during the intro. _execStart starts the game through procGameStart.
        _creatureManager.bEnableAI = false;
        // メッセージ
        if(!_battleParam.m_bgInfo.m_bStopScroll)
        {
            _directManager.addDirect(new DirectQuestIn(_creatureManager, 120));
            _questStartEffectDelay = 15;
        }
        else
        {
            CreatureCarriage carriage = _creatureManager.getCarriage();
            if(carriage != null)
            {
                carriage.changeMotion(CreatureCarriage.MOTION_PARADE);
            }
            _creatureManager.setMotion((int)ConstParameter.DIVISION.PLAYER, "stay");
        }
        // _stageInCaptionEndWait fires on the fifth control frame of this phase.
        _captionWait = 5;
    }

    protected virtual void _controlStartStageIn()
    {
        // The title and team skill icon appear only when the resume data's encounter area index is
        // still below the area count.
        if (ProfileSystem.getInstance().m_battleResumData.m_encountAreaIdx < _battleParam.m_profJourney.m_aArea.Count)
        {
            --_questStartEffectDelay;
            // The int.MaxValue test rejects the idle sentinel. Starting from 15, the title is
            // created on the fifteenth call.
            if (_questStartEffectDelay != int.MaxValue && _questStartEffectDelay <= 0)
            {
                //チームスキルUI
                if(_battleParam.m_bTeamSkill || _battleParam.m_bSpTeamSkill)
                {
                    // Created only when either kind of team skill is active. The title's end
                    // callback asks it to leave.
                    _teamSkillIcon = new BattleTeamSkillIcon(_priority.getPriorityMc(PRIORITY.NOUI_CONTENTS_STANDEREFFECT), _battleParam.m_bTeamSkill, _battleParam.m_bSpTeamSkill);
                    _teamSkillIcon.startIn();
                }

                _effectStartTitle = new EffectCaptionQuestStart(_priority.getPriorityMc(PRIORITY.PAUSE_MENU_CAPTION), delegate {
                	if(_teamSkillIcon != null)
                	{
                		_teamSkillIcon.reserveOut();
                	}
                });
                _effectManager.addEffect(_effectStartTitle);
                // Resets to the sentinel so the title and icon are created once.
                _questStartEffectDelay = int.MaxValue;
            }
        }

        // Counts past zero into negatives, so the equality fires once.
        -- _captionWait;
        if (_captionWait == 0)
        {
            _stageInCaptionEndWait();
        }

        // The intro phase ends only when every direct, such as DirectQuestIn, has finished,
        // whatever the countdowns say.
        if (!_directManager.isPlaying())
        {
            _setStartPhase(_START_PHASE_EVENT);
        }
    }

    protected virtual void _stageInCaptionEndWait()
    {

    }

    protected virtual void _changeStartEvent()
    {
        // Script trigger 101 runs when the march-in ends. If no script is executing, play begins
        // at once. Otherwise _controlStartEvent waits for the script to finish.
        if (_checkStartEventScriptJourneyStart())
        {
            _setEventMode(true);
        }

        if (!EventScriptManager.getInstance().isExecute())
        {
            _setStartPhase(_START_PHASE_NONE);
            _setStep(STEP_EXEC);
        }
    }

    protected virtual bool _checkStartEventScriptJourneyStart()
    {
    	return EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 101, _checkEventTriggerAlways);
    }

    protected virtual void _controlStartEvent()
    {
        // Polls until the script started on entry has finished, then clears the start phase and
        // begins execution.
        if (!EventScriptManager.getInstance().isExecute())
        {
            _setStartPhase(_START_PHASE_NONE);
            _setStep(STEP_EXEC);
        }
    }
    
    protected override void _execStart()
    {
        // UI and pause are turned on only while the resume data's encounter area index is below
        // the area count, the same test the intro uses.
        if (ProfileSystem.getInstance().m_battleResumData.m_encountAreaIdx < _battleParam.m_profJourney.m_aArea.Count)
        {
            _setUiShow(true);
            _setUiEnable(true);
            _setPauseAccept(true);
        }

        // Starts encounters, the game and scrolling. From here _exec runs every frame.
        _fieldManager.startEncount();
        _creatureManager.procGameStart();
        _battleParam.StartScroll();
        _fieldManager.setEnableEncount(true);
        _bBgScaleOff = false;
    }

    protected override void _exec()
    {
        // Script checks run first, so a scroll or praise event can enter event mode before this
        // frame's encounter.
        _checkEventBattleJourneyScroll();
        _checkEventBattleJourneyHomete();

        _fieldManager.controlEncount();
        // A new encounter is spawned on the frame the field manager reports one is due.
        if (_fieldManager.checkEncount())
        {
            _newEncount();
        }

        _checkAppearTreasureMonster();
        _execDirectEncount();
        _controlDestroyEnemy();
    }

    protected virtual void _execDirectEncount()
    {
        // Releases the trans monster entrance when it ends and gives back the UI that
        // _directEncountTransMonster took away.
        if (_directAppearTransMonster != null && _directAppearTransMonster.isEnd())
        {
            _setUiEnable(true);
            _directAppearTransMonster.release();
            _directAppearTransMonster = null;
        }
    }

    protected override bool _checkPauseGameEnable()
    {
        // Pausing is refused once the player side reports dead.
        return !_creatureManager.isDeadMonsters((int)ConstParameter.DIVISION.PLAYER);
    }

    protected override void _checkGameEnd()
    {
        // Decides only between fights: no active battle, no spawned-but-unstarted encounter and no
        // win sequence. A value of -1 means play continues.
        if (!_bBattle && !_bEncount && !_isDoingDestroyEnemy())
        {
            int result = _decideResultFlagJourney(true);
            if (result != -1)
            {
                _battleParam.m_resultFlag = result;
                _setStep(STEP_GAME_END);
            }
        }
    }

    protected bool _isBossKilled()
    {
        // Scans the killed monsters for a boss flag. An empty kill list gives false.
        ArrayList aMonsKill = _battleParam.m_resultParam.getKillMonsterArray();
        int monsNum = aMonsKill.Count;
        for (int i=0; i<monsNum; i++)
        {
            ProfileMonster profMons = aMonsKill[i] as ProfileMonster;
            if (profMons.m_bBoss)
            {
                return true;
            }
        }

        return false;
    }
    
    protected virtual int _decideResultFlagJourney(bool bCheckScroll)
    {
        // Order matters. Success first needs every enemy retired, the player side not dead,
        // encounters over and no ME still playing. Then come annihilation, carriage destruction
        // and overscroll. The first match wins.
        if (_creatureManager.isRetireMonsters((int)ConstParameter.DIVISION.ENEMY) && !_creatureManager.isDeadMonsters((int)ConstParameter.DIVISION.PLAYER))
        {
            // Holds true when no ME is playing, so a win jingle still sounding postpones success.
            bool isPlayMe = !AsSoundManager.getInstance().isPlayMe();

            if (isEncountEnd() && isPlayMe)
            {
                return 0; // 成功
            }
        }

        // && binds before ||. Annihilation needs no revival check and a retired player side, while
        // _bResumeFailedBattle alone is enough.
        if(!_battleParam.m_bRevivalCheck && _creatureManager.isRetireMonsters((int)ConstParameter.DIVISION.PLAYER) || _bResumeFailedBattle)
        {
            _failedStatus = BattleFailedCaption.FAIL_STATE.ANNIHILATION;
            return 1;
        }

        // carriage dead
        CreatureCarriage carriage = _creatureManager.getCarriage();
        // A destroyed carriage fails the quest even if the party is alive.
        if (carriage != null && carriage.m_bDead)
        {
            _failedStatus = BattleFailedCaption.FAIL_STATE.CARRIAGE_DAMEGED;
            return 1;
        }

        // overscroll
        if(_battleParam.isOverScroll())
        {
            return 0; // 成功
        }

        return -1; // 状態継続
    }

    protected virtual bool isEncountEnd()
    {
        // Virtual so derived battles can define when encounters count as finished.
        return _fieldManager.isEncountEnd();
    }

    private void _cbRetire()
    {
        // Retire from the pause menu counts only during execution. It sets result flag 2, which
        // _changeGameEndNetResult maps to the retire phase.
        if (_phase == STEP_EXEC)
        {
            _battleParam.m_resultFlag = 2;
            _setStep(STEP_GAME_END);
        }
    }
    
    protected override void _gameEnd()
    {
        // Freezes scroll and background scale, then clears skill status offsets on the party
        // before any end caption.
        _battleParam.StopScroll();
        _bBgChangeScale = false;

        foreach(BattleMonster m in _creatureManager.getCreatures((int)ConstParameter.DIVISION.PLAYER))
        {
            m.clearSkillStatusOffset();
        }

        //キャラと馬車の見た目
        if(_battleParam.m_resultFlag != (int)BattleParam.RESULT_FLAG.WIN)
        {
            CreatureCarriage carriage = _creatureManager.getCarriage();
            if(carriage != null)
            {
                carriage.avaterMotion("lose");
                carriage.m_bAvaterAutoMotionReturn = false;
            }
        }

        // Starting NET_RESULT sends the end request and chains straight into the outcome phase.
        _setGameEndPhase(_GAME_END_PHASE_NET_RESULT);
    }

    protected void _setGameEndPhase(int phase)
    {
        // Acts only on a change. The field is updated before the handler, so
        // _changeGameEndNetResult can call this again and NET_RESULT ends within the same call.
        if (_gameEndPhase != phase)
        {
            _gameEndPhase = phase;
            switch (_gameEndPhase)
            {
                case _GAME_END_PHASE_NET_RESULT:
                    _changeGameEndNetResult();
                    break;
                case _GAME_END_PHASE_SUCCESS:
                    _changeGameEndSuccess();
                    break;
                case _GAME_END_PHASE_FAILED:
                    _changeGameEndFailed();
                    break;
                case _GAME_END_PHASE_RETIRE:
                    _changeGameEndRetire();
                    break;
                case _GAME_END_PHASE_STAGE_OUT:
                    _changeGameEndStageOut();
                    break;
            }
        }
    }

    protected override void _controlGameEnd()
    {
        // Per-frame driver for the current game end phase.
        switch (_gameEndPhase)
        {
            case _GAME_END_PHASE_NET_RESULT:
                _controlGameEndNetResult();
                break;
            case _GAME_END_PHASE_SUCCESS:
                _controlGameEndSuccess();
                break;
            case _GAME_END_PHASE_FAILED:
                _controlGameEndFailed();
                break;
            case _GAME_END_PHASE_RETIRE:
                _controlGameEndRetire();
                break;
            case _GAME_END_PHASE_STAGE_OUT:
                _controlGameEndStageOut();
                break;
        }
    }

    protected virtual void _changeGameEndNetResult()
    {
        // The request goes out first, and the caption phase runs while the reply is pending.
        // Stage-out later waits on _bNetResultFinished. A flag other than 0, 1 or 2 leaves the
        // phase at NET_RESULT, whose control does nothing.
        _requesttNetTaskBattleEnd();

        switch (_battleParam.m_resultFlag)
        {
            case 0: // success
                _setGameEndPhase(_GAME_END_PHASE_SUCCESS);
                break;
            case 1: // failed
                _setGameEndPhase(_GAME_END_PHASE_FAILED);
                break;
            case 2: // retire
                _setGameEndPhase(_GAME_END_PHASE_RETIRE);
                break;
        }
    }

    protected virtual void _controlGameEndNetResult()
    {

    }
    
    protected virtual void _requesttNetTaskBattleEnd()
    {
        // Sends the send-parameter table built below. The reply arrives in _cbRecieveBattleEnd.
        NetMediator.getInstance().request(new NetTaskJourneyEnd(_cbRecieveBattleEnd, _createSendParam(), false));
    }

    protected virtual void _cbRecieveBattleEnd(NetResult res)
    {
        // The flag is set first. The rest of this method fills the new journey result, adds items
        // to the inventory, clears resume data, takes gold from userData and creates _result,
        // which _stepResult needs.
        _bNetResultFinished = true;

        ProfileSystem.m_profileJourneyResult = new ProfileJourneyResult();
        ProfileSystem.m_profileJourneyResult.setProfile(res.data);
        ProfileSystem.m_profileJourneyResult.addItemInventory();
        ProfileSystem.getInstance().m_battleResumData.clear();
        // The reply's userData.gold replaces the local gold total.
        ProfileSystem.m_profileUser.m_gold = AScomp.toInt((res.data["userData"] as Hashtable)["gold"]);
        _createResult();
    }

    protected virtual Hashtable _createSendParam()
    {
        // Gathers the outcome for the end request. aItem sends only each item's unique id. The
        // damage key is added only when a maximum damage record exists.
        Hashtable hashtable = new Hashtable();
        hashtable["questResult"] = (int)_battleParam.m_resultFlag;
        hashtable["aUseItem"] = _battleParam.m_resultParam.m_aUseItem;
        hashtable["gold"] = _battleParam.m_resultParam.m_gold;
        hashtable["aMonsBattleResult"] = _createMonsBattleResultAry();
        hashtable["aMonsKillInfo"] = _battleParam.m_resultParam.getNetMonsKillInfoAry();
        hashtable["aItemEffect"] = _battleParam.m_resultParam.getNetCourceItemEffectAry();
        // Set in _newEncount to the area index of the latest encounter.
        hashtable["encountIdx"] = _battleParam.m_resultParam.m_encountIdx; // JourneyResultParam.setProfileに送るのはencountIdx
        hashtable["aItem"] = new ArrayList();
        foreach(ItemInfo item in _battleParam.m_resultParam.m_aItemList)
        {
            (hashtable["aItem"] as ArrayList).Add(item.m_uniqueId);
        }
        hashtable["numTreature"] = _battleParam.m_resultParam.m_aFieldTreasureBox.Count;

        hashtable["average"] = (int)_battleParam.m_fps;
        DamageInfo damageInfo = _battleParam.m_maxDamageInfo;
        if(damageInfo != null) hashtable["damage"] = damageInfo.getDamageInfoHashData();

        hashtable["sumDamage"] = _battleParam.m_damageSum;
        hashtable["sumHeal"] = _battleParam.m_healSum;
        hashtable["sumAction"] = _battleParam.m_actionSum;
        hashtable["sumDrag"] = _battleParam.m_dragSum;

        return hashtable;
    }

    protected virtual ArrayList _createMonsBattleResultAry()
    {
        // Lists every non-friend player monster with its HP, MP, praise count, kills, strategy,
        // formation position and skill permissions.
        ArrayList aMonsBattleResult = new ArrayList();

        ArrayList aPlayerMonster = _creatureManager.getCreatures((int)ConstParameter.DIVISION.PLAYER);
        foreach (BattleMonster monster in aPlayerMonster)
        {
            if (monster.m_bFriend == false)
            {
                ProfileMonster profMons = monster.m_profMons;
                Hashtable resultData = new Hashtable();
                resultData["id"] = profMons.m_uniqId;
                resultData["bDead"] = profMons.m_bDead;
                // A monster at 0 HP is reported dead and also marked dead in its profile, even if
                // the profile flag was false.
                if (monster.m_hp == 0)
                {
                    resultData["bDead"] = true;
                    profMons.m_bDead = true;
                }
                resultData["HP"] = monster.m_hp;
                resultData["MP"] = monster.m_mp;
                resultData["praise"] = monster.m_numPraise;
                resultData["numKill"] = monster.m_status.m_kill;
                resultData["strategy"] = profMons.m_strategy;
                AsPoint originalPos = monster.getOriginalFormationPos();
                // Formation coordinates are sent as integer strings.
                resultData["formationX"] = AScomp.toInt(originalPos.x).ToString();
                resultData["formationY"] = AScomp.toInt(originalPos.y).ToString();

                // For a monster with 3 skills, aSkillIdx is [0,1,2] and aPermit holds the permit
                // entry read at each index, converted to boolean.
                resultData["skillPermit"] = new Hashtable {{"id", profMons.m_uniqId}, {"aSkillIdx", new ArrayList()}, {"aPermit", new ArrayList()}};
                {
                    ArrayList aSkill = profMons.m_aMonsSkill.Clone() as ArrayList;
                    ArrayList aPermit = profMons.m_aPermitSkill.Clone() as ArrayList;
                    int skillNum = aSkill.Count;
                    for (int i = 0; i < skillNum; ++i)
                    {
                        ((resultData["skillPermit"] as Hashtable)["aSkillIdx"] as ArrayList).Add(i);
                        ((resultData["skillPermit"] as Hashtable)["aPermit"] as ArrayList).Add(AScomp.toBoolean(ASutil.GetArray(aPermit, i)));
                    }
                }

                // bEnemy is true when memoryCheck returns anything but NONE or m_bEnCh is set. sub
                // carries the raw memoryCheck value.
                resultData["bEnemy"] = (profMons.memoryCheck() != (int)ProfileMonster.memory_type.NONE || profMons.m_bEnCh);
                resultData["sub"] = profMons.memoryCheck();

                aMonsBattleResult.Add(resultData);
            }
        }

        return aMonsBattleResult;
    }

    protected virtual void _createGameEndSuccessCaption()
    {
        // Centered at (512, 288) from CaptionParade.swf, which _load queues in every mode.
        _effectCapArrival = new EffectCaption(ResourceManager.getInstance().createResource("questSuccessMc", "Caption/CaptionParade.swf"), _priority.getPriorityMc(PRIORITY.PAUSE_MENU_CAPTION), new AsPoint(512, 288), -1);
        _effectManager.addEffect(_effectCapArrival);
    }

    protected virtual void _changeGameEndSuccess()
    {
        // Plays the clear ME, shows the caption and restarts the frame counter that
        // _controlGameEndSuccess counts to 90.
        AsSoundManager.getInstance().playMe(AsSoundManager.ME_QUEST_CLEAR, 1.0f, false, false);
        _createGameEndSuccessCaption();
        _gameEndFrame = 0;

        // On WIN the party exits with either a scrolling or a stationary exit direct, depending on
        // whether the background scrolls.
        if (_battleParam.m_resultFlag == (int)BattleParam.RESULT_FLAG.WIN)
        {
            if(!_battleParam.m_bgInfo.m_bStopScroll)
            {
                _directManager.addDirect(new DirectQuestOut(_creatureManager, _bgManager));
            }
            else
            {
                _directManager.addDirect(new DirectQuestOutStop(_creatureManager, _bgManager));
                CreatureCarriage carriage = _creatureManager.getCarriage();
                if(carriage != null)
                {
                    carriage.changeMotion(CreatureCarriage.MOTION_PARADE);
                }
                _creatureManager.setMotion((int)ConstParameter.DIVISION.PLAYER, "stay");
            }
        }

        // Marks a parade success on the user profile whenever this phase is entered.
        ProfileSystem.m_profileUser.m_bParadeSuccess = true;
    }

    protected virtual void _controlGameEndSuccess()
    {
        // Adds progressed frames, so at 2 frames per call the 90-frame mark is reached after 45
        // calls.
        _gameEndFrame += ASutil.GetProgressFrame();
        if (_gameEndFrame >= 90) { // 何秒間キャラ演出を見せるか
            _setGameEndPhase(_GAME_END_PHASE_STAGE_OUT);
        }
    }

    protected virtual void _createGameEndFailedCaption()
    {
        // Created stopped and hidden. _controlGameEndFailed shows it once Config.QUEST_FAILED_WAIT
        // frames have passed.
        _effectCaptionGameEnd = new BattleFailedCaption(ResourceManager.getInstance().createResource("QuestFailedMc", (string)_getNormalSwfPath()[ID_CAPTION_QUEST_FAILED]), _priority.getPriorityMc(PRIORITY.PAUSE_MENU_CAPTION), new AsPoint(512, 288), -1, _failedStatus);
        _effectCaptionGameEnd.stop();
        _effectCaptionGameEnd.visible(false);
    }

    protected virtual void _changeGameEndFailed()
    {
        // Plays the failed ME and resets the frame counter for the wait.
        AsSoundManager.getInstance().playMe(AsSoundManager.ME_QUEST_FAILED, 1.0f, true, false);
        _createGameEndFailedCaption();
        _gameEndFrame = 0;
    }

    protected virtual void _controlGameEndFailed()
    {
        // A counter of -1 marks that the next window is already open and skips this block.
        if (_gameEndFrame >= 0)
        {
            // Counts up to the wait, then plays and shows the caption on the frame the wait is
            // reached.
            if (_gameEndFrame < Config.QUEST_FAILED_WAIT)
            {
                _gameEndFrame += ASutil.GetProgressFrame();
                if (_gameEndFrame >= Config.QUEST_FAILED_WAIT)
                {
                    _effectCaptionGameEnd.play();
                    _effectCaptionGameEnd.visible(true);
                }
            }

            // The next window opens only after the wait and after the failed ME ends. Its button
            // plays the caption out and closes the window.
            if (_gameEndFrame >= Config.QUEST_FAILED_WAIT && !AsSoundManager.getInstance().isPlayMe())
            {
                ArrayList btnHash = new ArrayList(new BtnClipInfo[] { 
					new BtnClipInfo(BTN_OUT_ANIM, _nextBtnMc.getChildByName("AnimBtn") as MovieClip, null)
				});
                _nextWnd.Open(btnHash, delegate (InOutWnd wnd) {
                    _effectCaptionGameEnd.playOut();
                    wnd.Close(null);
                });
                _gameEndFrame = -1;
            }
        }

        // Runs every frame, so the window opened above receives input.
        _nextWnd.Control();

        // The caption requests release after its out animation, which moves on to stage-out.
        if (_effectCaptionGameEnd.m_bRequestRelease)
        {
            _setGameEndPhase(_GAME_END_PHASE_STAGE_OUT);
        }
    }

    protected virtual void _changeGameEndRetire()
    {
        AsSoundManager.getInstance().playMe(AsSoundManager.ME_QUEST_FAILED, 1.0f, true, false);
        // The runaway caption loops until _controlGameEndRetire plays it out. exitChild is called
        // on the direct manager.
        _effectCaptionGameEnd = _createEffectCaptionGameEnd();
        _effectCaptionGameEnd.setLoopFlag(true);
        _directManager.exitChild();
    }

    protected virtual EffectCaption _createEffectCaptionGameEnd()
    {
        // Uses the runaway entry of _getNormalSwfPath and places the caption at
        // Config.SCREEN_CENTER_POS.
        Sprite captionSp = _priority.getPriorityMc(PRIORITY.PAUSE_MENU_CAPTION);
        return new EffectCaption(ResourceManager.getInstance().createResource("QuestRunAwayMc", (string)_getNormalSwfPath()[ID_CAPTION_QUEST_RUNAWAY]), captionSp, Config.SCREEN_CENTER_POS, -1);
    }

    protected virtual void _controlGameEndRetire()
    {
        // Once the failed ME has stopped and the caption's loop is enabled, the out animation is
        // started. Its release request leads to stage-out.
        if (!AsSoundManager.getInstance().isPlayMe() && _effectCaptionGameEnd.isLoopEnable())
        {
            _effectCaptionGameEnd.playOut();
        }

        if (_effectCaptionGameEnd.m_bRequestRelease)
        {
            _setGameEndPhase(_GAME_END_PHASE_STAGE_OUT);
        }

    }

    protected virtual void _changeGameEndStageOut()
    {
        // Non-winning runs leave through DirectQuestOutFailue. A win already queued its exit in
        // _changeGameEndSuccess.
        if (_battleParam.m_resultFlag != (int)BattleParam.RESULT_FLAG.WIN)
        {
            _directManager.addDirect(new DirectQuestOutFailue(_creatureManager));
        }
    }

    protected virtual void _controlGameEndStageOut()
    {
        // Waits for the server reply, because _stepResult uses the _result built in
        // _cbRecieveBattleEnd.
        if (_bNetResultFinished)
        {
            _setGameEndPhase(_GAME_END_PHASE_NONE);
            _setGameEndStep();
        }
    }

    protected virtual void _setGameEndStep()
    {
        // Virtual so derived battles can go to another step after the game end.
        _setStep(STEP_RESULT);
    }
    
    protected override void _stepResumeEnd()
    {
        // Resumed runs that end without play send the end request directly.
        _requesttNetTaskBattleEnd();
    }

    protected override void _controlResumeEnd()
    {
        // Same wait as stage-out, with a wipe-in before the result.
        if (_bNetResultFinished)
        {
            ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
            _setStep(STEP_RESULT);
        }
    }

    protected override void _stepResult()
    {
        base._stepResult();

        // Stores floor(1000 / _fps) as an integer. For example, _fps 16 gives 62.
        _battleParam.m_fps = AScomp.toInt(UnityEngine.Mathf.Floor(1000.0f / AScomp.toFloat(_fps)));
        _logDisp.reset();
        _itemManager.clearItem();

        // _result must already exist from _cbRecieveBattleEnd. It is added, started, and the
        // winning exit direct follows.
        addChild(_result);
        _result.Start();
        _resultDirect();
    }

    protected virtual void _createResult()
    {
        // Built from the battle param, the player creatures and the capture result.
        _result = new BattleResult(_battleParam, _creatureManager.getCreatures((int)ConstParameter.DIVISION.PLAYER), _createCaptureResult());
    }

    protected void _resultDirect()
    {
        // Only a win gets the exit direct. It scrolls unless the background is set to stop.
        if (_battleParam.m_resultFlag == (int)BattleParam.RESULT_FLAG.WIN)
        {
            _directQuestExit = new DirectQuestExit(_creatureManager, !_battleParam.m_bgInfo.m_bStopScroll);
            _directManager.addDirect(_directQuestExit);
        }
    }

    protected void _controlResultDirect()
    {
        // When the exit direct ends, creature effects are cleared and every creature, field object
        // and item display object is detached from its parent. The depth field is hidden and all
        // directs stop, leaving only the result UI.
        if ((_directQuestExit != null) && _directQuestExit.isEnd())
        {
            _creatureManager.clearMonsEffectmanager();

            ArrayList aDepthList = _creatureManager.getCreatureList();
            aDepthList.AddRange(_aFieldObject);
            aDepthList.AddRange(_itemManager.getItemList());

            int depthNum = aDepthList.Count;
            for (int i = 0; i < depthNum; ++i)
            {
                IDepthObject obj = aDepthList[i] as IDepthObject;
                DisplayObjectContainer objMc = obj.getMc();
                // Objects without a clip or already detached are skipped.
                if ((objMc != null) && (objMc.parent != null))
                {
                    objMc.parent.removeChild(objMc);
                }
            }

            _battleParam.m_depthField.dispObject(false);
            _directQuestExit = null;
            _directManager.stopAll();
        }
    }

    protected override void _controlResult()
    {
        // Checks the exit direct first, then hands control to the result screen.
        _controlResultDirect();

        // News comes back once the result reports it is displaying.
        if(_result.m_bDisplayNews )
        {
            _newsEnableController.enableNews(true);
        }

        // When the result's Control returns false, the close step begins.
        if (!_result.Control())
        {
            _setStep(STEP_CLOSE);
        }
    }

    protected override void _initializeCreature()
    {
        // The carriage is created before the monsters, and only monsters flagged for the carriage
        // party join the player side.
        _createCarriage();

        foreach (ProfileMonster profMonster in m_aMonsterList)
        {
            if (profMonster.m_bCarriageParty)
            {
                _creatureManager.createMonster(profMonster, (int)ConstParameter.DIVISION.PLAYER, false);
            }
        }

        _creatureManager.resetPlayerMonsterTacticalFormation(true, false);

        // 宝箱生成
        if (!ProfileSystem.getInstance().m_battleResumData.isExistResumeData())
        {
            _itemManager.createFieldTreasureBox(_battleParam.m_profJourney.m_treasureBox, AScomp.toInt(_battleParam.m_bgInfo.m_scrollLength));
        }
    }

    protected virtual void _createCarriage()
    {
        CreatureCarriage creatureCarriage = new CreatureCarriage(_creatureManager);
        _creatureManager.addCreature(creatureCarriage, false);
        // Carriage damage events reach _cbDamageCarriage, which plays a damage direct.
        creatureCarriage.addEventListener("BATEVENT_CARRIAGE_DAMAGE", _cbDamageCarriage);
    }

    protected override void _stepClose()
    {
        // Script trigger 107 runs at close. _controlClose moves to STEP_DONE once no script is
        // executing, so when nothing starts the close lasts one control call.
        if(_checkStartEventScriptJourneyEnd())
        {
            _setEventMode(true);
            return;
        }
    }

    protected virtual bool _checkStartEventScriptJourneyEnd()
    {
        return EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 107, _checkEventTriggerAlways);
    }

    protected override void _controlClose()
    {
        if(!EventScriptManager.getInstance().isExecute())
        {
            _setStep(STEP_DONE);
        }
    }

    protected override void _stepDone()
    {
        base._stepDone();
    }


    //
    // EventHandler
    //
    public void _cbItemDrop(CEvent evt)
    {
        // Drops the monster's items at its bottom x and body y, converted into the monster's
        // layer. The items are thrown 80% of the collision width, so a 100-wide monster throws
        // them 80.
        BattleEvent ev = evt as BattleEvent;
        BattleMonster monster = ev.param as BattleMonster;
        AsPoint itemPos = new AsPoint(monster.m_bottomGlobalPos.x, monster.m_globalPos.y);
        itemPos = monster.globalToLayer(itemPos);

        float throwDistance = monster.m_collisionGlobalRect.width * 0.8f; // アイテムを放り出す距離
        _itemManager.addDropItemMonster(monster.m_profMons, itemPos, throwDistance);
    }

    public void _cbHomete(CEvent evt)
    {
        // Only marks that a praise happened. _checkEventBattleJourneyHomete decides later whether
        // a script runs.
        _battleParam.m_bCheckHometeEvent = true;
    }

    protected void _onAppearTreasureMonster(CEvent evt)
    {
        BattleEvent ev = evt as BattleEvent;
        ProfileMonster profMons = ev.param as ProfileMonster;
        ItemFieldBox itemFieldBox = ev.paramSub as ItemFieldBox;
        // The pair is stored only when both the monster and the box came with the event. Otherwise
        // the event is ignored.
        if ((profMons != null) && (itemFieldBox != null))
        {
            _profTreasureMons = profMons;
            _treasureMonsFromBox = itemFieldBox;
        }
    }

    protected void _checkAppearTreasureMonster()
    {
        // Spawning is postponed, not dropped, while battle input is disabled or the pause menu is
        // open. The pending pair stays set and is checked again next exec frame.
        if ((_profTreasureMons != null) && (_treasureMonsFromBox != null))
        {
            if (!InputManager.getInstance().isEnable(InputManager.TYPE_BATTLE))
            {
                return;
            }

            if (_pauseMenu.m_bPauseMenu)
            {
                return;
            }

            // The monster appears where its box stood.
            _profTreasureMons.m_formationPos = _treasureMonsFromBox.m_pos;
            _treasureMonsFromBox.requestReleaseBox(); // 次フレームではすでにnullのため、先に保持しておく

            ArrayList aEnemy = new ArrayList(new ProfileMonster[] {_profTreasureMons});
            string encountName = _decideEncountName(aEnemy);
            // Uses the same encounter call as _newEncount, with the third argument false here.
            _creatureManager.encount(aEnemy, encountName, false);

            BattleMonster monster = _creatureManager.getMonster(_profTreasureMons.m_uniqId);
            // Cursor handling, the appear direct and the sound effect run only if the spawn
            // produced a monster with that id.
            if (monster != null)
            {
                _creatureManager.endDrag();
                monster.eatCursor();
                _directManager.addDirect(new DirectAppearTreasureMons(_battleParam, _creatureManager, monster));
                AsSoundManager.getInstance().playSe(AsSoundManager.SE_COUNTER_ENCOUNT_MONSTER_APPEAR, 1.0f, AsSoundManager.DEFAULT_SE_LOOPNUM, 0);
            }

            //道中各座標の処理
            _scrollBattleStop();
            // If no encounter is pending, the stop sound plays and the field's default battle BGM
            // starts through the no-special-area argument. _bEncount is then set so _checkGameEnd
            // waits.
            if (!_bEncount)
            {
                AsSoundManager.getInstance().playSe(AsSoundManager.SE_STOP, 1.0f, AsSoundManager.DEFAULT_SE_LOOPNUM, 0);
                _changeBattleBgm(EventScriptManager.BATTLE_BGM_ARG_AREA_NONE_SPECIAL);
                _bEncount = true;
            }

            // Cleared so the same treasure monster cannot spawn twice.
            _profTreasureMons = null;
            _treasureMonsFromBox = null;
        }
    }

    //
    // EventHandler
    //
    public void _cbDamageCarriage(CEvent evt)
    {
        // A paramSub of 0 disables the UI before the damage direct is added. The same value is
        // passed on to the direct.
        BattleEvent ev = evt as BattleEvent;
        if(AScomp.toInt( ev.paramSub ) == 0)
        {
            _setUiEnable( false );
        }

        _directManager.addDirect(new DirectDamageCarriage(_creatureManager, ev.param as BattleMonster, AScomp.toInt(ev.paramSub)));
    }

    private void _cbUpdateCommand(int command)
    {
        // Callback given to FormationCommand in _createUi. Each command value is passed to dash.
        _creatureManager.dash(command);
    }
    
    protected void _newEncount()
    {
        ProfileJourneyGroup profileGroup = _fieldManager.getEncountGroup();

        // The area index is kept for BGM and script checks and also stored in the result param,
        // which is later sent as encountIdx.
        _encountAreaIdx = _fieldManager.m_encountAreaIdx;
        _battleParam.m_resultParam.m_encountIdx = _encountAreaIdx;

        // A clone is passed to encount, so the group's own list is not handed over.
        ArrayList aEnemy = profileGroup.m_aMonster.Clone() as ArrayList;
        string encountName = _decideEncountName(aEnemy);
        ArrayList aSpawn = _creatureManager.encount(aEnemy, encountName, true);
        // Formation positions are set before the entrance direct is chosen, so the direct sees
        // monsters at their spawn spots.
        _setupEnemyFormationPos(profileGroup, aSpawn);
        _checkDirectEncount(profileGroup, aSpawn, encountName);

        //道中各座標の処理
        if( _bgManager.m_bgInfo.m_bStopScroll )
        {
            _scrollBattleStop();
        }
        AsSoundManager.getInstance().playSe(27, 1f, AsSoundManager.DEFAULT_SE_LOOPNUM, 0);

        _changeBattleBgm(_encountAreaIdx);

        // Advances the field manager before the encounter script check, then marks the encounter
        // pending.
        _fieldManager.setNextEncount();
        _bEncount = true;

        // Script trigger 103 may start here. If it does not, the sky enemy check runs instead.
        _checkEventBattleJourneyEncount(_encountAreaIdx);
        _addPassiveEncountTension(0);
    }

    protected virtual void _checkDirectEncount(ProfileJourneyGroup profileGroup, ArrayList aEnemy, string encountName)
    {
        // The first spawned monster with the trans flag picks the trans entrance. Otherwise the
        // normal encounter caption is used.
        bool bTrans = false;
        BattleMonster transMonster = null;
        foreach (BattleMonster monster in aEnemy)
        {
            if (monster.m_profMons.m_bTrans)
            {
                transMonster = monster;
                bTrans = true;
                break;
            }
        }

        ArrayList aMonster = profileGroup.m_aMonster.Clone() as ArrayList;

        if (bTrans)
        {
            _directEncountTransMonster(aMonster, encountName, transMonster);
        }
        else
        {
            _directEncountNormal(aMonster, encountName);
        }
    }

    protected string _directEncountNormal(ArrayList aProfMons, string encountName)
    {
        // Caption message 444 takes the encounter name. The info line takes the 1-based area
        // number and the area count, converted to full-width. Area index 2 of 5 gives 3 and 5.
        string captionMessaage = Printf.printf(MessageManager.getInstance().getMessage(444), encountName);
        int areaNo = _fieldManager.m_encountAreaIdx + 1;
        int areaNum = _battleParam.m_profJourney.m_aArea.Count;
        string infoMessage = ZnUtils.str2zenkaku(Printf.printf(MessageManager.getInstance().getMessage(445), areaNo, areaNum));
        _directManager.addDirect(new DirectParadeEncount(_battleParam, _creatureManager, captionMessaage, infoMessage));
        return captionMessaage;
    }

    protected string _directEncountTransMonster(ArrayList aProfMons, string encountName, BattleMonster transMonster)
    {
        // The UI stays disabled until _execDirectEncount sees this direct end.
        _setUiEnable(false);

        string captionMessaage = Printf.printf(MessageManager.getInstance().getMessage(444), encountName);
        _directAppearTransMonster = new DirectAppearTransMonster(_battleParam, _creatureManager, transMonster);
        _directManager.addDirect(_directAppearTransMonster);
        return captionMessaage;
    }

    protected string _directEncountOutBreak(ArrayList aProfMons, string encountName)
    {
        // Uses message 446, plays the appear sound and stops the scroll.
        string captionMessaage = Printf.printf(MessageManager.getInstance().getMessage(446), encountName);
        _directManager.addDirect(new DirectQuestOutBreak(_creatureManager, aProfMons, captionMessaage));
        AsSoundManager.getInstance().playSe(AsSoundManager.SE_COUNTER_ENCOUNT_MONSTER_APPEAR, 1.0f, AsSoundManager.DEFAULT_SE_LOOPNUM, 0);
        _scrollBattleStop();
        return captionMessaage;
    }

    protected void _setupEnemyFormationPos(ProfileJourneyGroup profGroup, ArrayList aMonster)
    {
        // Stores the group and its call and split monster lists for use later in the battle.
        _nowEnemyGroupProfile = profGroup;
        _aCallMonster = profGroup.m_aCallMons;
        _aSplitMonster = profGroup.m_aSplitMons;

        // Collision rects in game-sprite coordinates keyed by monster id. Only the random
        // formation receives them.
        Hashtable shadowList = new Hashtable();
        foreach (BattleMonster monster in aMonster)
        {
            shadowList[monster.m_uniqId] = new MonsterCollisionHitParam(ZnUtils.globalToLocalRect(monster.m_collisionGlobalRect, _battleParam.m_sprGame));
        }

        ArrayList aLocalPos;
        // Unknown formation types fall to random placement.
        switch (profGroup.m_encountFormation)
        {
			default:
			case ProfileJourney.encount_formation_type.RANDOM:
                aLocalPos = _decideEnemyPosRandom(profGroup, aMonster, shadowList);
                break;
            case ProfileJourney.encount_formation_type.HORIZONTAL:
                aLocalPos = _decideEnemyPosHorizontal(profGroup);
                break;
            case ProfileJourney.encount_formation_type.VERTICAL:
                aLocalPos = _decideEnemyPosVertical(profGroup);
                break;
            case ProfileJourney.encount_formation_type.TILT_STRAIGHT:
                aLocalPos = _decideEnemyPosTilt(profGroup, true);
                break;
            case ProfileJourney.encount_formation_type.TILT:
                aLocalPos = _decideEnemyPosTilt(profGroup, false);
                break;
            case ProfileJourney.encount_formation_type.BOX:
                aLocalPos = _decideEnemyPosBox(profGroup);
                break;
            case ProfileJourney.encount_formation_type.SLIME:
                aLocalPos = _decideEnemyPosResource(profGroup, "FormationSlimeMc");
                break;
            case ProfileJourney.encount_formation_type.CIRCLE:
                aLocalPos = _decideEnemyPosResource(profGroup, "FormationCircleMc");
                break;
            case ProfileJourney.encount_formation_type.CROSS:
                aLocalPos = _decideEnemyPosResource(profGroup, "FormationCrossMc");
                break;
            case ProfileJourney.encount_formation_type.ARROW:
                aLocalPos = _decideEnemyPosResource(profGroup, "FormationArrowMc");
                break;
            case ProfileJourney.encount_formation_type.DIAMOND:
                aLocalPos = _decideEnemyPosResource(profGroup, "FormationDiamondMc");
                break;
            case ProfileJourney.encount_formation_type.HEART:
                aLocalPos = _decideEnemyPosResource(profGroup, "FormationHeartMc");
                break;
            case ProfileJourney.encount_formation_type.SQUARE:
                aLocalPos = _decideEnemyPosResource(profGroup, "FormationSquareMc");
                break;
            case ProfileJourney.encount_formation_type.VORTEX:
                aLocalPos = _decideEnemyPosResource(profGroup, "FormationVortexMc");
                break;
            case ProfileJourney.encount_formation_type.WAVE:
                aLocalPos = _decideEnemyPosResource(profGroup, "FormationWaveMc");
                break;
            case ProfileJourney.encount_formation_type.JOURNEY_GRID_FORMATION:
                // Maps each monster's stored formation position through a rect that starts at x
                // 1024 with width -1024 and spans the far-to-near depth band.
                aLocalPos = new ArrayList();
            	Rectangle rect = new Rectangle();
            	rect.x = 1024;
            	rect.y = BattleConfig.BATTLE_BACKGROUND_FAR;
            	rect.width = -1024;
            	rect.height = BattleConfig.BATTLE_BACKGROUND_NEAR - BattleConfig.BATTLE_BACKGROUND_FAR;
            	for(int i=0; i<aMonster.Count; i++)
            	{
            		BattleMonster monster = (BattleMonster)aMonster[i];
            		AsPoint mapPos = ProfileMonster.mapFormationPos(monster.m_profMons.m_formationPos.clone(), rect);
            		aLocalPos.Add(mapPos);
            	}
            	break;
        }

        // Each spawned monster takes the position at the same index, so the position list must
        // hold at least as many entries as aMonster.
        int monsNum = aMonster.Count;
        for (int i = 0; i < monsNum; ++i)
        {
            BattleMonster monster = aMonster[i] as BattleMonster;
            AsPoint spawnPos = (aLocalPos[i] as AsPoint).clone();

            // Adding the current scroll position turns the local x into a world x. At scroll 300,
            // a local x of 1100 becomes 1400.
            monster.m_profMons.m_formationPos = new AsPoint(spawnPos.x + _battleParam.m_bgInfo.m_scrollPos, spawnPos.y);
            monster.resetFormationPos(false, 1.0f);
            // One control and draw cycle runs at once, so the monster is drawn at its spot before
            // the next frame.
            monster.m_pos = monster.m_formationPos; // 1フレーム目から速度が加算されると問題なので、このフレームのみ強制的に配置位置へ
            monster.controlPre();
            monster.control();
            monster.controlEmission();
            monster.controlAft();
            monster.draw();
        }
    }
    
    protected void _changeBattleBgm(int encountAreaIdx)
    {
        int battleBgm = _battleParam.m_fieldInfo.m_bgmBattle;
        // The field's battle BGM is the default. An entry set by script command 226 for this area
        // replaces it, and the no-special argument skips the lookup.
        if (encountAreaIdx != EventScriptManager.BATTLE_BGM_ARG_AREA_NONE_SPECIAL)
        {
            object tempSetBattleBgm = _hSpecialBattleBgmId[encountAreaIdx];
            if (tempSetBattleBgm != null)
            {
                battleBgm = AScomp.toInt(tempSetBattleBgm);
            }
        }

        AsSoundManager soundManager = AsSoundManager.getInstance();
        //戦闘BGMがメインBGMと同じだった場合の保険
        if (soundManager.isPlayBgm(_battleParam.m_fieldInfo.m_bgmMain)) {
            soundManager.recordResumeBgm();
        }
        soundManager.playBgm(battleBgm, Config.PROCESS_ID_DEBUG_MENU);
    }
    
    protected ArrayList _calcLocalRangeY(ProfileJourneyGroup profileGroup)
    {
        Sprite mcMonster = _priority.getPriorityMc(PRIORITY.MONSTER);
        // Converts the far and near depth lines to monster-layer y and interpolates the group's
        // fractions. With far 100, near 300, m_yMin 0.25 and m_yMax 0.75, the range is 150 to 250.
        float yMin = (new AsPoint(mcMonster.globalToLocal(new AsPoint(0, BattleConfig.BATTLE_BACKGROUND_FAR).v))).y;
        float yMax = (new AsPoint(mcMonster.globalToLocal(new AsPoint(0, BattleConfig.BATTLE_BACKGROUND_NEAR).v))).y;
		float localYmin = yMin + profileGroup.m_yMin * (yMax - yMin);
        float localYmax = yMin + profileGroup.m_yMax * (yMax - yMin);
        return new ArrayList(new float[] { localYmin, localYmax });
    }
    
    protected virtual ArrayList _decideEnemyPosRandom(ProfileJourneyGroup profileGroup, ArrayList aMonster, Hashtable shadowList)
    {
        ArrayList aLocalPos = new ArrayList();

        Sprite mcMonster = _priority.getPriorityMc(PRIORITY.MONSTER);
        AsPoint mcRight = new AsPoint(mcMonster.globalToLocal(new AsPoint(Config.SCREEN_WIDTH, BattleConfig.BATTLE_BACKGROUND_FAR).v));
        // Every formation starts 100 px right of the screen's right edge, in layer coordinates.
        mcRight.x += 100;	// fc

        int lineNum = 0;
        int monsNum = aMonster.Count;

        // Places monsters in lines of four, each line further right. Six monsters make one line of
        // 4 and a second line of 2.
        ArrayList aLine = new ArrayList();
        for (int i=0; i<monsNum; ++i)
        {
            aLine.Add(aMonster[i]);
            if (aLine.Count == 4)
            {
                aLocalPos.AddRange(_decideEnemyPosRandomSub(aLine, lineNum, mcRight.x));
                aLine.Clear();
                ++lineNum;
            }
        }

        // Any leftover monsters form a last, shorter line.
        if (aLine.Count > 0)
        {
            aLocalPos.AddRange(_decideEnemyPosRandomSub(aLine, lineNum, mcRight.x));
        }

        return aLocalPos;
    }

    protected virtual ArrayList _decideEnemyPosRandomSub(ArrayList aForm, int lineNum, float right)
    {
        ArrayList aLocalPos = new ArrayList();

        float localDepth = BattleConfig.BATTLE_BACKGROUND_FAR;
        float depthClearance;
        // A full line of 4 spreads from far to near in steps of a third of the depth difference. A
        // shorter line of n uses steps of difference/(n+1) and starts one step in, so 2 monsters
        // sit at one and two thirds of the way.
        if (aForm.Count >= 4)
        {
            depthClearance = BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / AScomp.toFloat(aForm.Count - 1);
        }
        else // 味かバックの方で出現する場合の調整
        {
            depthClearance = BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / AScomp.toFloat(aForm.Count + 1);
            localDepth += depthClearance;
        }

        int monsNum = aForm.Count;
        for (int i = 0; i < monsNum; ++i)
        {
            AsPoint localPos = new AsPoint(right, localDepth);
            localPos.x += 128 * lineNum + 12 * (i % 4);
            // 斜め対応。奇数の列だけ半歩（基本定数の半分）後退させる
            if ((i & 1) == 1)
            {
                localPos.x += 48.0f;
            }
            aLocalPos.Add(localPos);

            localDepth += depthClearance;
        }

        return aLocalPos;
    }
    
    protected ArrayList _decideEnemyPosHorizontal(ProfileJourneyGroup profileGroup)
    {
        ArrayList aLocalPos = new ArrayList();

        Sprite mcMonster = _priority.getPriorityMc(PRIORITY.MONSTER);
        AsPoint mcRight = new AsPoint(mcMonster.globalToLocal(new AsPoint(Config.SCREEN_WIDTH, BattleConfig.BATTLE_BACKGROUND_FAR).v));
        mcRight.x += 100;	// fc

        // One random y inside the group's range is shared by the whole row.
        ArrayList aLocalRangeY = _calcLocalRangeY(profileGroup);
        float localYmin = AScomp.toFloat(aLocalRangeY[0]);
        float localYmax = AScomp.toFloat(aLocalRangeY[1]);

        mcRight.y = localYmin + UnityEngine.Random.value * (localYmax - localYmin);

        int i = 0;
        {
            int monsNum = profileGroup.m_aMonster.Count;
            // Each monster is 128 px further right: three monsters sit at +0, +128 and +256.
            for (int j = 0; j < monsNum; ++j)
            {
                AsPoint localPos = mcRight.clone();
                localPos.x += 128 * i;
                ++i;
                aLocalPos.Add(localPos);
            }
        }

        return aLocalPos;
    }

    protected ArrayList _decideEnemyPosVertical(ProfileJourneyGroup profileGroup)
    {
        ArrayList aLocalPos = new ArrayList();

        Sprite mcMonster = _priority.getPriorityMc(PRIORITY.MONSTER);
        AsPoint mcRight = new AsPoint(mcMonster.globalToLocal(new AsPoint(Config.SCREEN_WIDTH, BattleConfig.BATTLE_BACKGROUND_FAR).v));
        mcRight.x += 100;	// fc

        ArrayList aLocalRangeY = _calcLocalRangeY(profileGroup);
        float localYmin = AScomp.toFloat(aLocalRangeY[0]);
        float localYmax = AScomp.toFloat(aLocalRangeY[1]);

        {
            int monsNum = profileGroup.m_aMonster.Count;
            for (int i = 0; i < monsNum; ++i)
            {
                AsPoint localPos = new AsPoint();
                localPos.x = mcRight.x;
                localPos.y = localYmin;
                // 斜め対応
                if ((i & 1) == 1)
                {
                    localPos.x += 48.0f;
                }
              

				// Three monsters get y min, middle and max. A single monster stays at min, which
				// also avoids dividing by zero.
				if(monsNum > 1)
				{
					// 陣形を前倒し
		            localPos.y = localYmin + AScomp.toFloat(i) / AScomp.toFloat(monsNum-1) * (localYmax - localYmin);
		        }
                aLocalPos.Add(localPos);
            }
        }

        return aLocalPos;
    }

    
    protected ArrayList _decideEnemyPosTilt(ProfileJourneyGroup profileGroup, bool bLeftDown)
    {
        ArrayList aLocalPos = new ArrayList();

        Sprite mcMonster = _priority.getPriorityMc(PRIORITY.MONSTER);
        AsPoint mcRight = new AsPoint(mcMonster.globalToLocal(new AsPoint(Config.SCREEN_WIDTH, BattleConfig.BATTLE_BACKGROUND_FAR).v));
        mcRight.x += 100;    // fc

        ArrayList aLocalRangeY = _calcLocalRangeY(profileGroup);
        float localYmin = AScomp.toFloat(aLocalRangeY[0]);
        float localYmax = AScomp.toFloat(aLocalRangeY[1]);

        int monsNum = profileGroup.m_aMonster.Count;
        // With bLeftDown, k runs from monsNum-1 down to 0, so 3 monsters get x offsets 256, 128, 0
        // while y goes from min to max. Without it, the offsets run 0, 128, 256.
        int k = (bLeftDown) ? (monsNum - 1) : (0);
        {
            for (int i = 0; i < monsNum; ++i)
            {
                AsPoint localPos = new AsPoint();
                localPos.x = mcRight.x;
                localPos.y = localYmin;

				// Same even vertical spread as the vertical formation. A single monster stays at
				// min.
				if(monsNum > 1)
					localPos.y = localYmin + AScomp.toFloat(i) / AScomp.toFloat(monsNum-1) * (localYmax - localYmin);
				             
				localPos.x += 128 * k;
				
                if (bLeftDown)
                {
                   k--;
                }
                else
                {
                   k++;
                }

                aLocalPos.Add(localPos);
            }
        }

        return aLocalPos;
    }
    
    protected ArrayList _decideEnemyPosBox(ProfileJourneyGroup profileGroup)
    {
        ArrayList aLocalPos = new ArrayList();

        Sprite mcMonster = _priority.getPriorityMc(PRIORITY.MONSTER);
        AsPoint mcRight = new AsPoint(mcMonster.globalToLocal(new AsPoint(Config.SCREEN_WIDTH, BattleConfig.BATTLE_BACKGROUND_FAR).v));
        mcRight.x += 100;	// fc

        ArrayList aLocalRangeY = _calcLocalRangeY(profileGroup);
        float localYmin = AScomp.toFloat(aLocalRangeY[0]);
        float localYmax = AScomp.toFloat(aLocalRangeY[1]);

        int monsNum = profileGroup.m_aMonster.Count;

        // 左右のオフセット数（敵のみ）
        int lineNum;
        ProfileMonster profMons;
        // Counts runs of consecutive monsters with the same species. Species A, A, B gives columns
        // [2, 1]. Monsters of one species are grouped only when they are next to each other.
        ArrayList lineList = new ArrayList();
        int CheckSpeciesId = -1;
        for (lineNum = 0; lineNum < monsNum; ++lineNum)
        {
            profMons = profileGroup.m_aMonster[lineNum] as ProfileMonster;
            if (CheckSpeciesId != profMons.m_speciesId)
            {
                CheckSpeciesId = profMons.m_speciesId;
                lineList.Add(1);
            }
            else
            {
                lineList[lineList.Count - 1] = AScomp.toInt(lineList[lineList.Count - 1]) + 1;
            }
        }

        // 上下の配置間隔
        float localYrange = localYmax - localYmin;
        int monsCounter = 0;
        int lineCounter = 0;
        for (lineNum = 0; lineNum < monsNum; ++lineNum)
        {
            profMons = profileGroup.m_aMonster[lineNum] as ProfileMonster;

            AsPoint localPos = new AsPoint();
            // Column c adds 128*c, the position inside the column adds 12 each, and odd overall
            // indices add 48.
            localPos.x = mcRight.x + AScomp.toFloat(lineCounter) * 128 + AScomp.toFloat(monsCounter) * 12;
            // Each column is centred in the range. For A, A, B the two A monsters sit at 0.25 and
            // 0.75 of the range in column 0, and B sits at 0.5 in column 1.
            localPos.y = localYmin + (AScomp.toFloat(monsCounter) + 0.5f) * (localYrange / AScomp.toFloat(lineList[lineCounter]));
            // 斜め対応
            if ((lineNum & 1) == 1)
            {
                localPos.x += 48.0f;
            }
            aLocalPos.Add(localPos);

            ++monsCounter;
            // When a column is full, the counter resets and the next column starts.
            if (monsCounter >= AScomp.toInt(lineList[lineCounter]))
            {
                monsCounter = 0;
                ++lineCounter;
            }
        }

        return aLocalPos;
    }

    protected ArrayList _decideEnemyPosResource(ProfileJourneyGroup profileGroup, string tactName)
    {
        Sprite mcMonster = _priority.getPriorityMc(PRIORITY.MONSTER);
        // Reads the marker clips n1, n2 and so on from the named clip in BattleFormation.swf, one
        // per group monster. A marker that is not found adds no entry.
        MovieClip mcEncount = ResourceManager.getInstance().createResource(tactName, (string)_getNormalSwfPath()[ID_BATTLE_FORMATION]);
        // 9999 starts the minimum searches above any expected clip position.
        float localYmin = 9999.0f;
        float localYmax = 0;
        float localXmin = 9999.0f;

        ArrayList aPosList = new ArrayList();
        int profMonsId = 1;
        int monsNum = profileGroup.m_aMonster.Count;
        for (int i = 0; i < monsNum; ++i)
        {
            MovieClip mcPos = mcEncount.getChildByNameNullable("n" + profMonsId) as MovieClip;
            if (mcPos != null)
            {
                AsPoint aPos = new AsPoint();
                aPos.x = mcPos.x;
                aPos.y = mcPos.y;
                if (aPos.y < localYmin)
                    localYmin = aPos.y;
                if (aPos.y > localYmax)
                    localYmax = aPos.y;
                if (aPos.x < localXmin)
                    localXmin = aPos.x;
                aPosList.Add(aPos);
            }
            ++profMonsId;
        }

        float localHeight = localYmax - localYmin;
        AsPoint mcRight = new AsPoint(mcMonster.globalToLocal(new AsPoint(Config.SCREEN_WIDTH, BattleConfig.BATTLE_BACKGROUND_FAR).v));
        mcRight.x += 100;	// fc
        // Shifts the layout so its leftmost marker lands 100 px right of the screen's right edge.
        mcRight.x -= localXmin;

		monsNum = profileGroup.m_aMonster.Count;
		for (int ii=0; ii<monsNum; ++ii)
	    {
	        AsPoint aPos = aPosList[ii] as AsPoint;
	        aPos.x += mcRight.x;
	        // Layouts that fit inside the depth band keep their spacing, moved to start at the far
	        // line. Taller ones are scaled into it, so a 400 px tall layout with a 200 px band is
	        // halved.
	        if (localHeight <= BattleConfig.BACKGROUND_FEAR_NEAR_DIFF)
	        {
	            aPos.y = aPos.y - localYmin + BattleConfig.BATTLE_BACKGROUND_FAR;
	        }
	        else
	        {
	            aPos.y = ((aPos.y - localYmin) / localHeight) * BattleConfig.BACKGROUND_FEAR_NEAR_DIFF + BattleConfig.BATTLE_BACKGROUND_FAR;
	        }
	    }

	    return aPosList;
    }

    //------------------------------------

    protected override void _cbBattleStart()
    {
        // When a fight starts, the carriage poses, scrolling stops and formation limits are
        // lifted.
        base._cbBattleStart();

        CreatureCarriage carriage = _creatureManager.getCarriage();
        if (carriage != null)
        {
            carriage.changeMotion(CreatureCarriage.MOTION_PARADE);
            carriage.avaterMotion("pose");
            carriage.setEndFrameGotoLabel("pose");
        }

        _battleParam.StopScroll();
        _creatureManager.enableFormationLimit(false);

        // The background gets a solid offset based on the rightmost living enemy, less
        // Config.SCREEN_WIDTH_C. Starting from 0, enemies at negative x do not move it.
        float bgMaxX = 0;
        ArrayList aList = _creatureManager.getAliveMonsters((int)ConstParameter.DIVISION.ENEMY);
        int monsNum = aList.Count;
        for (int i = 0; i < monsNum; ++i)
        {
            BattleMonster m = aList[i] as BattleMonster;
            if (m.m_posX > bgMaxX)
            {
                bgMaxX = m.m_posX;
            }
        }
        _battleParam.m_bgManager.enableSolidOffset(true, bgMaxX - Config.SCREEN_WIDTH_C);

        // From here until _cbBattleEnd, _checkGameEnd is held back.
        _bBattle = true;
    }

    protected override void _cbBattleEnd(int status)
    {
        base._cbBattleEnd(status);

        // Restores the background offset and formation limit. Leftover treasure is cleared only
        // after the last encounter.
        _bgManager.returnOffset();
        _bgManager.enableSolidOffset(false, 0.0f);
        _creatureManager.enableFormationLimit(true);
        if (_fieldManager.isEncountEnd())
        {
            _itemManager.clearTreasure();
        }
        // Both flags clear here, so _checkGameEnd can act again unless a win sequence starts
        // below.
        _bBattle = false;
        _bEncount = false;


        switch (status)
        {
            // On an enemy wipe, the encounter name is rebuilt from the kill info and the win
            // sequence starts. Player or carriage destruction is left for
            // _decideResultFlagJourney.
            case CreatureManager.DESTRUCTION_ENEMY:
                ArrayList aMonsKillInfo = _battleParam.m_aNowEncountMonsKillInfo;
                ArrayList aEncountMonsProfile = _monsKillInfoEncod(aMonsKillInfo);
                string encountName = _decideEncountName(aEncountMonsProfile);
                _creatureManager.m_encountName = encountName;
                _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_WIN_JINGLE);
                break;
            case CreatureManager.DESTRUCTION_PLAYER:
            case CreatureManager.DESTRUCTION_CARRIAGE:
                break;
            default:
                break;
        }

        // Saves resume data after each fight until the server has confirmed the end of the run.
        if (!_bNetResultFinished)
        {
            // 現在のバトル情報の保存
            ProfileSystem.getInstance().m_battleResumData.save(_fieldManager.m_encountAreaIdx, _battleParam, _creatureManager.getCreatures((int)ConstParameter.DIVISION.PLAYER), _itemManager);
        }
    }

    protected bool _isDoingDestroyEnemy()
    {
        return (_destroyEnemyPhase != _DESTROY_ENEMY_PHASE_NONE);
    }

    protected void _setDestroyEnemyPhase(int phase)
    {
        // Acts only on a change. Enter handlers may chain: with no level-up, entering
        // LEVELUP_JINGLE passes through WANTED_COMPLETE and END back to NONE in one call.
        if (_destroyEnemyPhase != phase)
        {
            _destroyEnemyPhase = phase;
            switch (_destroyEnemyPhase)
            {
                case _DESTROY_ENEMY_PHASE_WIN_JINGLE:
                    _changeDestroyEnemyWinJingle();
                    break;
                case _DESTROY_ENEMY_PHASE_LEVELUP_JINGLE:
                    _changeDestroyEnemyLevelupJingle();
                    break;
                case _DESTROY_ENEMY_PHASE_WANTED_COMPLETE:
                    _changeDestroyEnemyWantedComplete();
                    break;
                case _DESTROY_ENEMY_PHASE_END:
                    _changeDestroyEnemyEnd();
                    break;
            }
        }
    }

    protected void _controlDestroyEnemy()
    {
        // The whole win sequence freezes while the menu pause is on. The win jingle timer uses
        // wall-clock time, so time spent paused still counts toward its one-second wait.
        if (_battleParam.m_bMenuPause)
        {
            return;
        }

        switch (_destroyEnemyPhase)
        {
            case _DESTROY_ENEMY_PHASE_WIN_JINGLE:
                _controlDestroyEnemyWinJingle();
                break;
            case _DESTROY_ENEMY_PHASE_LEVELUP_JINGLE:
                _controlDestroyEnemyLevelupJingle();
                break;
            case _DESTROY_ENEMY_PHASE_WANTED_COMPLETE:
                _controlDestroyEnemyWantedComplete();
                break;
            case _DESTROY_ENEMY_PHASE_END:
                _controlDestroyEnemyEnd();
                break;
        }
    }

    protected virtual void _changeDestroyEnemyWinJingle()
    {
        // While the jingle plays, boxes cannot be taken and the party stands still. Experience is
        // added, the quest hook runs and the encounter is counted as won.
        _battleParam.m_bEnableTakeBox = false;

        AsSoundManager.getInstance().playMe(AsSoundManager.ME_WIN_JINGLE, 1.0f, true);
        _creatureManager.addExpNowEncount();
        _destroyCheckQuest();
        _battleParam.winOneEncount();
        _destroyEnemyDate = DateTime.Now;

        foreach(BattleMonster mons in _creatureManager.getCreatures((int)ConstParameter.DIVISION.PLAYER))
        {
            mons.m_bMarchStopStay = true;
        }
    }

    protected virtual void _destroyCheckQuest()
    {
    }

    protected virtual void _controlDestroyEnemyWinJingle()
    {
        bool next = false;
        // The sequence moves on after 1000 ms when neither an ME wait nor a level-up holds it, or
        // as soon as the ME stops. In both cases every enemy must have retired first.
        if (!_bWaitMeDestoryEnemy && !_creatureManager.m_bLevelupNowEncount)
        {
            if ((DateTime.Now - _destroyEnemyDate).TotalMilliseconds > _DESTROY_ENEMY_WIN_JINGLE_SECOND * 1000)
            {
                next = true;
            }
        }

        if (!AsSoundManager.getInstance().isPlayMe())
        {
            next = true;
        }

        if (next && _creatureManager.isEnemyRetire())
        {
            // Enemies are released before level-up display starts.
            _creatureManager.requestReleaseEnemyMonster();
            _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_LEVELUP_JINGLE);
        }
    }

    protected virtual void _changeDestroyEnemyLevelupJingle()
    {
        // If a level-up is shown, the level-up ME plays and the timestamp restarts. If not, the
        // sequence moves straight on.
        bool visibleLevelup = _creatureManager.dispLevelupNowEncount();
        if(visibleLevelup)
        {
            AsSoundManager.getInstance().playMe(AsSoundManager.ME_LEVEL_UP);
            _destroyEnemyDate = DateTime.Now;
            return;
        }
        else
        {
            _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_WANTED_COMPLETE);
            return;
        }
    }

    protected virtual void _controlDestroyEnemyLevelupJingle()
    {
        bool bPlayEffect = false;
        // Waits until the ME has stopped and no player monster still has a level-up effect, so the
        // phase ends with the visuals.
        foreach (BattleMonster m in _creatureManager.getCreatures((int)ConstParameter.DIVISION.PLAYER)) {
            bPlayEffect |= m.hasEffect(typeof(EffectLevelup));
        }

        if (!AsSoundManager.getInstance().isPlayMe() && !bPlayEffect) // エフェクトと同期
        {
            _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_WANTED_COMPLETE);
        }
    }

    protected virtual void _changeDestroyEnemyWantedComplete()
    {
        // 何もせず終了
        _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_END);
    }

    protected virtual void _controlDestroyEnemyWantedComplete()
    {
        // 何もせず終了
    }

    protected virtual void _changeDestroyEnemyEnd()
    {
        // Switches back to the field BGM unless a derived battle turns this off.
        if (_bResumeFieldBgmDestoryEnemy)
        {
            AsSoundManager.getInstance().resumeBgm(_battleParam.m_fieldInfo.m_bgmMain, Config.PROCESS_ID_INVALID, false);
        }

        foreach (BattleMonster mons in _creatureManager.getCreatures((int)ConstParameter.DIVISION.PLAYER)) {
            mons.m_bMarchStopStay = false;
        }
        _battleParam.m_bEnableTakeBox = true;

        // NONE is set before the script check, so _checkGameEnd is no longer blocked even while a
        // destroy script runs.
        _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_NONE);

        // If script trigger 104 starts for this area, scrolling resumes from
        // _cbEndEventScriptDestroy when the script ends instead of here.
        if (!_creatureManager.isDeadMonsters((int)ConstParameter.DIVISION.PLAYER) &&
            _checkEventBattleJourneyDestroy(_encountAreaIdx))
        {
            return;
        }

        _procBattleEndResumeScroll();
    }

    protected virtual void _controlDestroyEnemyEnd()
    {
        // 何もせず終了
    }

    protected virtual void _procBattleEndResumeScroll()
    {
        // 戦闘終了時にスクロールしない場合はここで再びスクロールを行う
        if (!_battleParam.m_bgInfo.m_bStopScroll)
        {
            //スクロール時は馬車のモーションも元に戻す
            CreatureCarriage carriage = _creatureManager.getCarriage();
            if(carriage != null)
            {
                carriage.changeMotion(CreatureCarriage.MOTION_WALK);
                carriage.avaterMotion("walk");
                carriage.setEndFrameGotoLabel("walk");
            }
        }

        _battleParam.StartScroll();
    }
    
    protected override void _addItem(ItemBase item)
    {
        base._addItem(item);
    }

    protected override void _addTreasureBox(ItemBase item)
    {
        base._addTreasureBox(item);
    }

    /// <summary>
    /// While a monster is dragged, the UI is disabled and its buttons reset. _landingMonster
    /// restores them.
    /// </summary>
    protected override void _cbMonsStartDrag(CEvent cevent)
    {
        base._cbMonsStartDrag(cevent);
        _setUiInnerEnable(false);
    }

    protected override void _landingMonster()
    {
        base._landingMonster();

        // The UI returns only when no drag remains. Its enable state follows whether pickup is
        // allowed.
        if (!_bMonsterDrag)
        {
            _setUiInnerEnable(true);
            _setUiEnable(_creatureManager.m_bEnablePickup);
        }
    }

    protected override void _setupEventSystem()
    {
        base._setupEventSystem();

        // Script values start empty every time the event system is set up.
        _oScriptValue    = new Hashtable();

        EventScriptManager evSmg = EventScriptManager.getInstance();
        // Registers external commands 200 to 248 except 208, 210 and 245. _teardownEventSystem
        // must unregister the same ids.
        evSmg.registerExternalCommandCallBack( 200, _eventCommandBjSetScrollEnable );
        evSmg.registerExternalCommandCallBack( 201, _eventCommandBjSetTutorialBattle );
        evSmg.registerExternalCommandCallBack( 202, _eventCommandBjWaitTutorialPickup );
        evSmg.registerExternalCommandCallBack( 203, _eventCommandBjWaitTutorialTarget );
        evSmg.registerExternalCommandCallBack( 204, _eventCommandBjEndPickup );
        evSmg.registerExternalCommandCallBack( 205, _eventCommandBjIsAtsumare );
        evSmg.registerExternalCommandCallBack( 206, _eventCommandBjWaitDash );
        evSmg.registerExternalCommandCallBack( 207, _eventCommandBjForbidEscape );
        evSmg.registerExternalCommandCallBack( 209, _eventCommandBjDefaultMessageCharId );
        evSmg.registerExternalCommandCallBack( 211, _eventCommandBjVisibleArrowPinchMonster );
        evSmg.registerExternalCommandCallBack( 212, _eventCommandBjInvisibleArrowAllMonster );
        evSmg.registerExternalCommandCallBack( 213, _eventCommandBjSetValue );
        evSmg.registerExternalCommandCallBack( 214, _eventCommandBjGetValue );
        evSmg.registerExternalCommandCallBack( 215, _eventCommandBjGetEncountAreaNo );
        evSmg.registerExternalCommandCallBack( 216, _eventCommandBjGetPinchValue );
        evSmg.registerExternalCommandCallBack( 217, _eventCommandBjSetPause);
        evSmg.registerExternalCommandCallBack( 218, _eventCommandBjMcSetPosOnHappyEffect );
        evSmg.registerExternalCommandCallBack( 219, _eventCommandBjMcSetPosOnHometeMonster );
        evSmg.registerExternalCommandCallBack( 220, _eventCommandBjMcSetPosOnPinchMonster );
        evSmg.registerExternalCommandCallBack( 221, _eventCommandBjMcSetPosOnSkyEnemy );
        evSmg.registerExternalCommandCallBack( 222, _eventCommandBjAtsumareLight );
        evSmg.registerExternalCommandCallBack( 223, _eventCommandBjSakusenLight );
        evSmg.registerExternalCommandCallBack( 224, _eventCommandBjSetHometeEnable );
        evSmg.registerExternalCommandCallBack( 225, _eventCommandBjMcSetPosOnResultItem );
        evSmg.registerExternalCommandCallBack( 226, _eventCommandBjSetBattleBgm );
        evSmg.registerExternalCommandCallBack( 227, _eventCommandBjSetObject );
        evSmg.registerExternalCommandCallBack( 228, _eventCommandBjAddStamenMonster );
        evSmg.registerExternalCommandCallBack( 229, _eventCommandBjDelStamenMonster );
        evSmg.registerExternalCommandCallBack( 230, _eventCommandBjAddCondition );
        evSmg.registerExternalCommandCallBack( 231, _eventCommandBjDelCondition );
        evSmg.registerExternalCommandCallBack( 232, _eventCommandBjMoveMonster );
        evSmg.registerExternalCommandCallBack( 233, _eventCommandBjMonsterDirectMode );
        evSmg.registerExternalCommandCallBack( 234, _eventCommandBjMonsterMotion );
        evSmg.registerExternalCommandCallBack( 235, _eventCommandBjMonsterSize );
        evSmg.registerExternalCommandCallBack( 236, _eventCommandBjUseBlackHand );
        evSmg.registerExternalCommandCallBack( 237, _eventCommandBjMoveEnemy );
        evSmg.registerExternalCommandCallBack( 238, _eventCommandBjHandInMonster );
        evSmg.registerExternalCommandCallBack( 239, _eventCommandBjBgScrollMode );
        evSmg.registerExternalCommandCallBack( 240, _eventCommandBjBgScroll );
        evSmg.registerExternalCommandCallBack( 241, _eventCommandBjBlackHandAnime );
        evSmg.registerExternalCommandCallBack( 242, _eventCommandBjBlackHandMove );
        evSmg.registerExternalCommandCallBack( 244, _eventCommandBjVisibleMonster );
        evSmg.registerExternalCommandCallBack( 243, _eventCommandBjMonsterPickup);
        evSmg.registerExternalCommandCallBack( 246, _eventCommandBjWalkMotion);
        evSmg.registerExternalCommandCallBack( 247,	_eventCommandBjAutoCameraMode);
        evSmg.registerExternalCommandCallBack( 248,	_eventCommandBjSystemButtonVisible);
    }

    protected override void _teardownEventSystem()
    {
        // Removes the commands registered in _setupEventSystem before the base teardown.
        EventScriptManager evSmg = EventScriptManager.getInstance();
        evSmg.unregisterExternalCommandCallBack( 200 );
        evSmg.unregisterExternalCommandCallBack( 201 );
        evSmg.unregisterExternalCommandCallBack( 202 );
        evSmg.unregisterExternalCommandCallBack( 203 );
        evSmg.unregisterExternalCommandCallBack( 204 );
        evSmg.unregisterExternalCommandCallBack( 205 );
        evSmg.unregisterExternalCommandCallBack( 206 );
        evSmg.unregisterExternalCommandCallBack( 207 );
        evSmg.unregisterExternalCommandCallBack( 209 );
        evSmg.unregisterExternalCommandCallBack( 211 );
        evSmg.unregisterExternalCommandCallBack( 212 );
        evSmg.unregisterExternalCommandCallBack( 213 );
        evSmg.unregisterExternalCommandCallBack( 214 );
        evSmg.unregisterExternalCommandCallBack( 215 );
        evSmg.unregisterExternalCommandCallBack( 216 );
        evSmg.unregisterExternalCommandCallBack( 217);
        evSmg.unregisterExternalCommandCallBack( 218 );
        evSmg.unregisterExternalCommandCallBack( 219 );
        evSmg.unregisterExternalCommandCallBack( 220 );
        evSmg.unregisterExternalCommandCallBack( 221 );
        evSmg.unregisterExternalCommandCallBack( 222 );
        evSmg.unregisterExternalCommandCallBack( 223 );
        evSmg.unregisterExternalCommandCallBack( 224 );
        evSmg.unregisterExternalCommandCallBack( 225 );
        evSmg.unregisterExternalCommandCallBack( 226 );
        evSmg.unregisterExternalCommandCallBack( 227 );
        evSmg.unregisterExternalCommandCallBack( 228 );
        evSmg.unregisterExternalCommandCallBack( 229 );
        evSmg.unregisterExternalCommandCallBack( 230 );
        evSmg.unregisterExternalCommandCallBack( 231 );
        evSmg.unregisterExternalCommandCallBack( 232 );
        evSmg.unregisterExternalCommandCallBack( 233 );
        evSmg.unregisterExternalCommandCallBack( 234 );
        evSmg.unregisterExternalCommandCallBack( 235 );
        evSmg.unregisterExternalCommandCallBack( 236 );
        evSmg.unregisterExternalCommandCallBack( 237 );
        evSmg.unregisterExternalCommandCallBack( 238 );
        evSmg.unregisterExternalCommandCallBack( 239 );
        evSmg.unregisterExternalCommandCallBack( 240 );
        evSmg.unregisterExternalCommandCallBack( 241 );
        evSmg.unregisterExternalCommandCallBack( 242 );
        evSmg.unregisterExternalCommandCallBack( 243 );
        evSmg.unregisterExternalCommandCallBack( 243 );
        evSmg.unregisterExternalCommandCallBack( 244 );
        evSmg.unregisterExternalCommandCallBack( 246 );
        evSmg.unregisterExternalCommandCallBack( 247 );
        evSmg.unregisterExternalCommandCallBack( 248 );
		
        base._teardownEventSystem();
    }

    protected virtual bool _checkEventBattleJourneyScroll()
    {
        // Skipped during event mode or an open pause menu.
        if(_bEventMode)
        {
            return false;
        }

        if (_pauseMenu != null && _pauseMenu.m_bPauseMenu)
        {
            return false;
        }

		// Script trigger 102 starts once the scroll position passes the script's first parameter.
		// A parameter of 500 starts it when the scroll reaches 501.
		if(EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 102,
			(eventId, aParam) => _battleParam.m_bgInfo.m_scrollPos > AScomp.toFloat(aParam[0])
		))
        {
            _setEventMode(true);

            return true;
        }

        return false;
    }

    protected virtual bool _checkEventBattleJourneyEncount(int encountAreaIdx)
    {
        if (_bEventMode)
        {
            return false;
        }

        // Script trigger 103 with no parameter matches every encounter. Otherwise it matches the
        // 1-based area number, so parameter 3 matches area index 2.
        if(EventScriptManager.getInstance().checkStart(_cbEndEventScriptEncount, 103,
			(eventId, aParam) => {
				if (aParam.Count < 1) {
					return true;
				}
				return encountAreaIdx + 1 == AScomp.toInt(aParam[0]);
			}
		))
        {
            _setEventMode(true);

            return true;
        }

        // When no encounter script starts, the sky enemy check runs straight away.
        return _checkEventBattleJourneyEncountSky();
    }

    protected void _cbEndEventScriptEncount(int value)
    {
        // After an encounter script ends, the sky check runs, so the sky script follows the
        // encounter one.
        _cbEndEventScriptCommon(value);
        _checkEventBattleJourneyEncountSky();
    }

    protected virtual bool _checkEventBattleJourneyEncountSky()
    {
        if (_bEventMode)
        {
            return false;
        }

        // Script trigger 106 starts when any current enemy has the tactical sky flag.
        if(EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 106, delegate(uint eventId, ArrayList aParam) {
			ArrayList aMonster = _creatureManager.getCreatures((int)ConstParameter.DIVISION.ENEMY);
			foreach (BattleMonster monster in aMonster)
			{
				if (monster.m_bTacticalSky)
				{
					return true;
				}
			}
			return false;
		}))
        {
            _setEventMode(true);

            return true;
        }

        return false;
    }

    protected virtual bool _checkEventBattleJourneyDestroy(int encountAreaIdx)
    {
        if (_bEventMode)
        {
            return false;
        }

        // Script trigger 104 uses the same area rule as 103. Its end callback resumes scrolling.
        if(EventScriptManager.getInstance().checkStart(_cbEndEventScriptDestroy, 104,
			(eventId, aParam) => {
				if (aParam.Count < 1) {
					return true;
				}
				return encountAreaIdx + 1 == AScomp.toInt(aParam[0]);
			}
		))
        {
            _setEventMode(true);

            return true;
        }

        return false;
    }

    protected void _cbEndEventScriptDestroy(int value)
    {
        // Scrolling is resumed here because _changeDestroyEnemyEnd returned early when this script
        // started.
        _cbEndEventScriptCommon(value);
        _procBattleEndResumeScroll();
    }

    protected bool _checkEventTriggerAlways(uint eventId, ArrayList aParam)
    {
        // Condition for triggers that only need a script to exist for the id.
        return true;
    }

    protected virtual bool _checkEventBattleJourneyHomete()
    {
        if (_bEventMode)
        {
            return false;
        }

        if ((_pauseMenu != null) && _pauseMenu.m_bPauseMenu)
        {
            return false;
        }

        // Needs the praise flag from _cbHomete and at least one ally still showing a praise
        // effect.
        if (!_battleParam.m_bCheckHometeEvent)
        {
            return false;
        }

        bool bExistHometeEffect = false;
        ArrayList allyList = _creatureManager.getCreatures((int)ConstParameter.DIVISION.PLAYER);
        foreach (BattleMonster mons in allyList)
        {
            if (mons.isExistHometeEffect())
            {
                bExistHometeEffect = true;
                break;
            }
        }

        if (!bExistHometeEffect)
        {
            return false;
        }

        // Script trigger 105. The flag is cleared only when no script starts, so a praise without
        // a visible effect is checked again next frame.
        if(EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 105, _checkEventTriggerAlways))
        {
            _setEventMode(true);
            return true;
        }

        _battleParam.m_bCheckHometeEvent = false;
        return false;
    }

    protected EventScriptReturnObject _eventCommandBjSetScrollEnable(ArrayList aArg)
    {
        // Sets the event scroll flag from argument 0, then matches the carriage to the result:
        // walking if the background scrolls, parade otherwise.
        bool bEventScrollEnable  = Convert.ToBoolean( aArg[0] );

        _battleParam.m_bgInfo.m_bEventScrollEnable = bEventScrollEnable;

        CreatureCarriage carriage = _creatureManager.getCarriage();
        if(carriage != null)
        {
            //歩くモーションに属する場合の馬車モーション変更
            bool isScroll = _battleParam.m_bgInfo.isScroll();

            carriage.changeMotion(	isScroll?CreatureCarriage.MOTION_WALK:CreatureCarriage.MOTION_PARADE);
        }

        return null;
    }
    
    protected EventScriptReturnObject _eventCommandBjSetTutorialBattle(ArrayList aArg)
    {
        _creatureManager.m_bTutorialBattleMode = true;

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjWaitTutorialPickup(ArrayList aArg)
    {
        // Sets the tutorial pickup flag and suspends the script until something calls wakeup.
        _creatureManager.m_bTutorialPickup = true;

        EventScriptManager.getInstance().sleep();

        return null;
    }
    
    protected EventScriptReturnObject _eventCommandBjWaitTutorialTarget(ArrayList aArg)
    {
        // Sets the tutorial target flag and suspends the script the same way.
        _creatureManager.m_bTutorialTarget = true;

        EventScriptManager.getInstance().sleep();

        return null;
    }
    
    protected EventScriptReturnObject _eventCommandBjEndPickup(ArrayList aArg)
    {
        _creatureManager.endDrag();

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjIsAtsumare(ArrayList aArg)
    {
        // Returns 1 when the formation command is not in fast dash mode and 0 when it is, as
        // converted by AScomp.toInt.
        int result = AScomp.toInt(!_formationCommand.m_bFastDashMode);

        return EventScriptReturnObject.CreateInteger(result);
    }

    protected EventScriptReturnObject _eventCommandBjWaitDash(ArrayList aArg)
    {
        // Suspends the script and lets the formation command take input outside event mode. The
        // next dash calls _cbDash.
        EventScriptManager.getInstance().sleep();

        if (_formationCommand != null)
        {
            _formationCommand.setEventMode(false);
        }

        if (_formationCommand != null)
        {
            _formationCommand.setDashCallback(_cbDash);
        }

        return null;
    }

    protected void _cbDash()
    {
        // A one-shot: removes itself as dash callback, puts the command back into event mode and
        // resumes the script.
        if (_formationCommand != null)
        {
            _formationCommand.setDashCallback(null);
        }

        if (_formationCommand != null)
        {
            _formationCommand.setEventMode(true);
        }

        EventScriptManager.getInstance().wakeup();
    }

    protected EventScriptReturnObject _eventCommandBjForbidEscape(ArrayList aArg)
    {
        // Argument 0 is the integer passed as forbis and argument 1 the text.
        int forbis = AScomp.toInt(aArg[0]);
        string text = aArg[1] as string;
        _pauseMenu.setForbidEscape(true, text, forbis);

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjDefaultMessageCharId(ArrayList aArg)
    {
        int id = AScomp.toInt(aArg[0]);

        _pauseMenu.setDefaultMessageCharId(id);

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjVisibleArrowPinchMonster(ArrayList aArg)
    {
        int monsId = AScomp.toInt(aArg[0]);
        _creatureManager.visibleArrowPinchMonster(monsId);

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjInvisibleArrowAllMonster(ArrayList aArg)
    {
        _creatureManager.invisibleArrowAllMonster();

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjSetValue(ArrayList aArg)
    {
        string key = (string)aArg[0];
        int value = AScomp.toInt(aArg[1]);

        // Stores argument 1 as an integer under the string key in argument 0. A repeated key
        // overwrites the earlier value.
        _oScriptValue[key] = value;

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjGetValue(ArrayList aArg)
    {
        string key = (string)aArg[0];

        EventScriptReturnObject result = new EventScriptReturnObject();
        // A key never set yields null, as Hashtable does for missing keys.
        result.m_value = _oScriptValue[key];
        return result;
    }

    protected EventScriptReturnObject _eventCommandBjGetEncountAreaNo(ArrayList aArg)
    {
        // 道中演出の戦闘で、遭遇した戦闘の番号（入力された値に+1した値を返す）
        EventScriptReturnObject result = new EventScriptReturnObject();
        // Returns the 1-based number of the latest encounter area, so index 0 reads as 1.
        result.m_value = AScomp.toInt(_encountAreaIdx + 1);

        return result;
    }

    protected EventScriptReturnObject _eventCommandBjGetPinchValue(ArrayList aArg)
    {
        EventScriptReturnObject result = new EventScriptReturnObject();
        // Returns the creature manager's maximum HP caution value over all monsters.
        result.m_value = _creatureManager.getAllMonsterMaxHpc();

        return result;
    }

    protected EventScriptReturnObject _eventCommandBjSetPause(ArrayList aArg)
    {
        // Pauses or resumes, and sets the background's direct-script flag to match.
        bool bPause = Convert.ToBoolean( aArg[0] );
        _pause( bPause, false, false );
        _bgManager.m_bDirectScript = bPause;
    
        return null;
    }

    protected EventScriptReturnObject _eventCommandBjMcSetPosOnHappyEffect(ArrayList aArg)
    {
        // clipID,offsetX,offsetY
        int clipId  = AScomp.toInt(aArg[0]);
        int offsetX  = AScomp.toInt(aArg[1]);
        int offsetY  = AScomp.toInt(aArg[2]);

        // Uses the first player monster with a happy effect. If none has one, pos stays null and
        // the clip does not move.
        AsPoint pos = null;
        ArrayList aMonsList = _creatureManager.getCreatures( (int)ConstParameter.DIVISION.PLAYER ) as ArrayList;
        foreach( BattleMonster m in aMonsList)
        {
            if(m.isExistHappyEffect())
            {
                pos = m.m_drawCenterGlobalPos;
                break;
            }
        }
        
        _setScriptMcPos(clipId, pos, offsetX, offsetY );
        return null;
    }

    protected EventScriptReturnObject _eventCommandBjMcSetPosOnHometeMonster(ArrayList aArg)
    {
        int clipId  = AScomp.toInt(aArg[0]);
        int offsetX  = AScomp.toInt(aArg[1]);
        int offsetY  = AScomp.toInt(aArg[2]);

        // Same search as above, for the first player monster with a praise effect.
        AsPoint pos = null;
        ArrayList aMonsList = _creatureManager.getCreatures( (int)ConstParameter.DIVISION.PLAYER ) as ArrayList;
        foreach( BattleMonster m in aMonsList)
        {
            if(m.isExistHometeEffect())
            {
                pos = m.m_drawCenterGlobalPos;
                break;
            }
        }

        _setScriptMcPos(clipId, pos, offsetX, offsetY );
        return null;
    }

    protected EventScriptReturnObject _eventCommandBjMcSetPosOnPinchMonster(ArrayList aArg)
    {
        // clipID,offsetX,offsetY
        int clipId  = AScomp.toInt(aArg[0]);
        int offsetX  = AScomp.toInt(aArg[1]);
        int offsetY  = AScomp.toInt(aArg[2]);

        AsPoint pos = null;
        BattleMonster lowMonster = null;
        // Picks the living player monster with the highest HP caution value. hpc starts at 0, so
        // values of 0 are never picked and ties keep the first monster found.
        int hpc = 0;
        ArrayList aMonsList = _creatureManager.getCreatures((int)ConstParameter.DIVISION.PLAYER);
        foreach (BattleMonster monster in aMonsList)
        {
            if (monster.m_bAlive)
            {
                int tempHpc = monster.calcHpCautition();
                if (hpc < tempHpc)
                {
                    hpc = tempHpc;
                    lowMonster = monster;
                }
            }
        }

        if (lowMonster != null)
        {
            pos = lowMonster.m_drawCenterGlobalPos;
        }

        _setScriptMcPos(clipId, pos, offsetX, offsetY);
        return null;
    }

    protected EventScriptReturnObject _eventCommandBjMcSetPosOnSkyEnemy(ArrayList aArg)
    {
        // clipID,offsetX,offsetY
        int clipId  = AScomp.toInt(aArg[0]);
        int offsetX  = AScomp.toInt(aArg[1]);
        int offsetY  = AScomp.toInt(aArg[2]);

        // Uses the collision position of the first enemy with the tactical sky flag.
        AsPoint pos = null;
        ArrayList aEnemyList = _creatureManager.getCreatures((int)ConstParameter.DIVISION.ENEMY);
        foreach (BattleMonster enemy in aEnemyList)
        {
            if (enemy.m_bTacticalSky)
            {
                pos = enemy.m_collisionGlobalPos;
                break;
            }
        }

        _setScriptMcPos(clipId, pos, offsetX, offsetY);
        return null;
    }

    protected EventScriptReturnObject _eventCommandBjMcSetPosOnResultItem(ArrayList aArg)
    {
        int clipId  = AScomp.toInt(aArg[0]);
        int offsetX  = AScomp.toInt(aArg[1]);
        int offsetY  = AScomp.toInt(aArg[2]);
        // Argument 3 selects a result item position. Nothing moves before _result exists or when
        // no position is returned.
        int index     = AScomp.toInt(aArg[3]); // index : UI配置に対する順番

        if (_result != null)
        {
            AsPoint pos = _result.getItemPosition(index);
            if (pos != null)
            {
                _setScriptMcPos(clipId, pos, offsetX, offsetY);
            }
        }

        return null;
    }

    protected void _setScriptMcPos(int clipId, AsPoint pos, float offsetX, float offsetY)
    {
        // A null position leaves the clip where it is. The offset is applied to pos itself, and
        // the coordinates are truncated to integers.
        if (pos != null)
        {
            pos.offset(offsetX, offsetY);
            EventScriptManager.getInstance().m_clipManager.moveClip(clipId, AScomp.toInt(pos.x), AScomp.toInt(pos.y), 0, 1); // 回転機能は現時点では未使用
        }
    }

    protected EventScriptReturnObject _eventCommandBjAtsumareLight(ArrayList aArg)
    {
        if (_formationCommand != null)
        {
            // Any non-zero argument lights the dash button. Zero turns it off.
            _formationCommand.eventDashButtonLight(AScomp.toInt(aArg[0]) != 0);
        }

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjSakusenLight(ArrayList aArg)
    {
        // Any non-zero argument lights the pause menu button.
        _pauseMenu.eventButtonLight(AScomp.toInt(aArg[0]) != 0);

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjSetHometeEnable(ArrayList aArg)
    {
        // Sets whether praise is enabled on the creature manager.
        bool bEnable  = Convert.ToBoolean( aArg[0] );

        _creatureManager.m_bHometeEnable = bEnable;

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjSetBattleBgm(ArrayList aArg)
    {
        int areaNo = AScomp.toInt(aArg[0]);
        int bgm = AScomp.toInt(aArg[1]);

        // Argument 0 is a 1-based area number stored at its zero-based index. Area 3 sets key 2,
        // which _changeBattleBgm reads when encounter index 2 starts.
        int areaIndex = areaNo - 1;
        _hSpecialBattleBgmId[areaIndex] = bgm;

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjSetObject(ArrayList aArg)
    {
        string swfPath = (string)aArg[0];
        string linkage = (string)aArg[1];
        float fX = AScomp.toFloat(aArg[2]);
        float fY = AScomp.toFloat(aArg[3]);

        //確保済みのレイヤーを使用する
        FieldObject fieldObj = new FieldObject(swfPath, linkage, _battleParam.m_depthField, new AsPoint(fX, fY + BattleConfig.BATTLE_BACKGROUND_FAR));// 座標はローカル座標であることに注意
        _battleParam.m_sprField.addChild(fieldObj.getMc());

        _aFieldObject.Add(fieldObj);

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjAddStamenMonster(ArrayList aArg)
    {
        BattleMonster stamenMons = _creatureManager.getMonster(AScomp.toInt(aArg[0]));

        // A monster already present with that id is left as is.
        if (stamenMons != null)
        {
            return null;
        }
        else
        {
            // Loads the species swf, creates the monster at a position relative to the carriage
            // once the load completes and resumes the script. The script sleeps until then.
            ProfileMonster profile = ProfileSystem.m_profileUser.getMonsterProfile(AScomp.toInt(aArg[0]));
            ResourceManager.getInstance().load
            (
                MonsterCommon.getMonsterSwfPathBySpeciesId(profile.m_speciesId),
                delegate(ResourceManager.IResourceLoader swf) {
                    CreatureCarriage carriage = _creatureManager.getCarriage();
                    BattleMonster newMons = _creatureManager.createMonster(profile, (int)ConstParameter.DIVISION.PLAYER, false);
                    newMons.m_posX  = AScomp.toFloat(aArg[1]) + carriage.m_posX;
                    newMons.m_posY = AScomp.toFloat(aArg[2]) + carriage.m_posY;
                    EventScriptManager.getInstance().wakeup();
                }
            );
            EventScriptManager.getInstance().sleep();
        }

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjDelStamenMonster(ArrayList aArg)
    {
        BattleMonster stamenMons = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
        // 馬車に乗車しているモンスターは消さない
        if(!stamenMons.m_profMons.m_bCarriageParty)
        {
            _creatureManager.deleteMonster(AScomp.toInt(aArg[0]));
        }
        return null;
    }

    protected EventScriptReturnObject _eventCommandBjAddCondition(ArrayList aArg)
    {
        // Argument 0 of -1 applies condition argument 1 to every living player monster. Any other
        // value targets that monster id.
        if (AScomp.toInt(aArg[0]) == -1)
        {
            //全味方
            foreach (BattleMonster monster in _creatureManager.getAliveMonsters((int)ConstParameter.DIVISION.PLAYER))
            {
                monster.addCondition(AScomp.toInt(aArg[1]));
            }
        }
        else
        {
            BattleMonster stamenMons = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
            stamenMons.addCondition(AScomp.toInt(aArg[1]));
        }

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjDelCondition(ArrayList aArg)
    {
        // Same targeting as add condition, removing the condition instead.
        if (AScomp.toInt(aArg[0]) == -1)
        {
            //全味方
            foreach (BattleMonster monster in _creatureManager.getAliveMonsters((int)ConstParameter.DIVISION.PLAYER))
            {
                monster.removeCondition(AScomp.toInt(aArg[1]));
            }
        }
        else
        {
            BattleMonster stamenMons = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
            stamenMons.removeCondition(AScomp.toInt(aArg[1]));
        }

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjMoveMonster(ArrayList aArg)
    {
        CreatureCarriage carriage = _creatureManager.getCarriage();

        // Argument 3 is a frame count. Above 0, the monster moves there over time while the script
        // sleeps until the direct's callback. Otherwise it is placed at once. Targets are relative
        // to the carriage.
        BattleMonster stamenMons = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
        if (AScomp.toInt(aArg[3]) > 0)
        {
            DirectMoveMonster directMove = new DirectMoveMonster(stamenMons, new AsPoint(AScomp.toFloat(aArg[1]) + carriage.m_posX, AScomp.toFloat(aArg[2]) + carriage.m_posY),
                AScomp.toInt(aArg[3]), delegate() {
                    EventScriptManager.getInstance().wakeup();
                }
            );
            _directManager.addDirect(directMove);

            EventScriptManager.getInstance().sleep();
        }
        else
        {
            stamenMons.m_posX = AScomp.toFloat(aArg[1]) + carriage.m_posX;
            stamenMons.m_posY = AScomp.toFloat(aArg[2]) + carriage.m_posY;
        }

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjMonsterDirectMode(ArrayList aArg)
    {
        BattleMonster monster = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
        // Argument 1 equal to 1 turns direct mode on. Any other value turns it off.
        monster.setDirectMode(AScomp.toInt(aArg[1]) == 1);
        return null;
    }

    protected EventScriptReturnObject _eventCommandBjMonsterMotion(ArrayList aArg)
    {
        BattleMonster monster = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
        // Plays the motion named in argument 1 on the monster with id argument 0.
        monster.setMotion((string)aArg[1], true);
        return null;
    }

    protected EventScriptReturnObject _eventCommandBjMonsterSize(ArrayList aArg)
    {
        // Argument 0 indexes the journey areas. Argument 1 indexes the area's monsters flattened
        // across its groups, and argument 2 is a percent, so 150 sets scale 1.5.
        ProfileJourneyArea area = _battleParam.m_profJourney.m_aArea[AScomp.toInt(aArg[0])] as ProfileJourneyArea;

        ArrayList profileList = new ArrayList();
        foreach(ProfileJourneyGroup group in area.m_aGroup)
        {
            profileList.AddRange(group.m_aMonster);
        }

        ProfileMonster monster = profileList[AScomp.toInt(aArg[1])] as ProfileMonster;
        monster.setForceScale(AScomp.toFloat(aArg[2]) / 100f);

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjMonsterPickup( ArrayList aArg )
    {
        _creatureManager.m_bScriptPickup = AScomp.toBoolean(aArg[0]);
        return null;
    }

    protected EventScriptReturnObject _eventCommandBjWalkMotion( ArrayList aArg )
    {
	    //モンスターの動き変更
	    string motionName = (AScomp.toInt(aArg[0]) == 0)?"stop":"walk";

        ArrayList aPlayer = _creatureManager.getMonsterList();
        foreach(BattleMonster mons in aPlayer)
        {
            if(mons.m_bDivPlayer) mons.setMotion(motionName);
        }

        //馬車動き変更
        _creatureManager.getCarriage().changeMotion((AScomp.toInt(aArg[0]) == 0)?CreatureCarriage.MOTION_PARADE:CreatureCarriage.MOTION_WALK);

        return null;
    }

    protected EventScriptReturnObject _eventCommandBjAutoCameraMode( ArrayList aArg )
    {
	    // Argument true lets the camera follow automatically. False stops it.
	    _bEventCameraStop = !AScomp.toBoolean(aArg[0]);
        return null;
    }

    protected EventScriptReturnObject _eventCommandBjSystemButtonVisible(ArrayList aArg)
    {
        // Only 1 shows the pause, HP, formation and strategy buttons. Other values hide them.
        bool bVisible  = AScomp.toInt(aArg[0])==1;

        _pauseMenu.m_bVisible = bVisible;
        _hpAlmostCommand.m_bVisible = bVisible;
        _formationCommand.m_bVisible = bVisible;
        _battleRingStrategy.m_bVisible = bVisible;

        return null;
    }

    protected override ArrayList _getUiRegisterFilePathAry()
    {
        ArrayList aUi = new ArrayList();
        // Adds the formation command's files to the base UI files.
        aUi.AddRange(base._getUiRegisterFilePathAry());
        aUi.AddRange(FormationCommand.getRegistFileNameArray());
        return aUi;
    }

    protected override void _createUi()
    {
        base._createUi();

        // Retire from the pause menu goes to _cbRetire, formation commands go to _cbUpdateCommand,
        // and the strategy UI is built on the command clip.
        _pauseMenu.setRetireCallback(_cbRetire);
        _formationCommand = new FormationCommand(_cbUpdateCommand, _priority.getPriorityMc(PRIORITY.UI_FORMATION));
        _createStrategy(_formationCommand.m_commandMc);
        _paradeRuleView = new BattleParadeRule( _priority.getPriorityMc( PRIORITY.PAUSE_MENU_CAPTION ), _battleParam, _battleParam.m_paradeRule );
    }
    
    protected override void _releaseUi()
    {
        // Frees the formation command, team skill icon and rule view before the base UI.
        if (_formationCommand != null)
        {
            _formationCommand.release();
            _formationCommand = null;
        }

        if (_teamSkillIcon != null)
        {
            _teamSkillIcon.release();
            _teamSkillIcon = null;
        }

        if (_paradeRuleView != null)
        {
            _paradeRuleView.release();
            _paradeRuleView = null;
        }

        base._releaseUi();
    }

    protected override void _controlUi()
    {
        base._controlUi();

        // The formation command and team skill icon are updated after the base UI each frame.
        if (_formationCommand != null)
        {
            _formationCommand.control();
        }

        if (_teamSkillIcon != null)
        {
            _teamSkillIcon.control();
        }
    }
    
    protected override void _procUiStageOut()
    {
        base._procUiStageOut();
    }

    protected override void _procUiPauseMenu(bool bPause)    {
        base._procUiPauseMenu(bPause);

        // The team skill icon follows the pause menu state.
        if (_teamSkillIcon != null)
        {
            _teamSkillIcon.pause(bPause);
        }
    }

    protected override void _setUiShow(bool bShow) {
        base._setUiShow(bShow);

        // The formation command and rule view are shown and hidden with the base UI.
        if (_formationCommand != null)  {
            _formationCommand.show(bShow);
        }

        if( _paradeRuleView != null )  {
            _paradeRuleView.show( bShow );
        }
    }

    protected override void _setUiEnable(bool bEnable)    {
        base._setUiEnable(bEnable);

        // The formation command and rule view follow the base enable state.
        if (_formationCommand != null)  {
            _formationCommand.setEnable(bEnable);
        }

        if( _paradeRuleView != null )  {
            _paradeRuleView.setEnable( bEnable );
        }
    }
    
    protected virtual void _setUiInnerEnable(bool bEnable)    {
        // Buttons are reset on the formation and HP commands every call. The pause menu is reset
        // only when disabling.
        _setUiEnable(bEnable);

        if (!bEnable) {
            _pauseMenu.forceDefauleButton();
        }

        if (_formationCommand != null) {
            _formationCommand.forceDefauleButton();
        }

        _hpAlmostCommand.forceDefauleButton();
    }
    
    protected override void _setUiEventMode(bool bEventMode)    {
        base._setUiEventMode(bEventMode);

        // The formation command and rule view follow event mode.
        if (_formationCommand != null)
        {
            _formationCommand.setEventMode(bEventMode);
        }

        if( _paradeRuleView != null )
        {
            _paradeRuleView.setEventMode( bEventMode );
        }
    }

    protected override void _stepGameEnd() {
        // News stays off from game end until the result shows it or release runs.
        _newsEnableController.enableNews(false);
        base._stepGameEnd();
    }

    // ---

    protected virtual EventScriptReturnObject _eventCommandBjUseBlackHand(ArrayList aArg)
    {
        // Registered as command 236. Returns null with no effect unless a derived battle overrides
        // it, as do 237, 238, 241 and 242 below.
        return null;
    }

    protected virtual EventScriptReturnObject _eventCommandBjMoveEnemy(ArrayList aArg)
    {
        return null;
    }

    protected virtual EventScriptReturnObject _eventCommandBjHandInMonster(ArrayList aArg)
    {
        return null;
    }

    protected virtual EventScriptReturnObject _eventCommandBjBgScrollMode(ArrayList aArg)
    {
        // Argument 1 turns background direct mode on. Any other value turns it off.
        _bgManager.m_bDirect = (AScomp.toInt(aArg[0]) == 1);

        return null;
    }

    protected virtual EventScriptReturnObject _eventCommandBjBlackHandAnime(ArrayList aArg)
    {
        return null;
    }

    protected virtual EventScriptReturnObject _eventCommandBjBlackHandMove(ArrayList aArg)
    {
        return null;
    }

    protected virtual EventScriptReturnObject _eventCommandBjVisibleMonster(ArrayList aArg)
    {
        ArrayList aMonsList = _creatureManager.getMonsterList();
        foreach (BattleMonster monster in aMonsList)
        {
            // Argument 0 of -1 targets every monster, 0 the player side and 1 the enemy side.
            // Argument 1 equal to 1 shows them, anything else hides them.
            switch (AScomp.toInt(aArg[0]))
            {
                case -1:
                    monster.visible(AScomp.toInt(aArg[1]) == 1);
                    break;
                case 0:
                    if (monster.m_bDivPlayer)
                    {
                        monster.visible(AScomp.toInt(aArg[1]) == 1);
                    }
                    break;
                case 1:
                    if (monster.m_bDivEnemy)
                    {
                        monster.visible(AScomp.toInt(aArg[1]) == 1);
                    }
                    break;
            }
        }

        return null;
    }

    protected virtual EventScriptReturnObject _eventCommandBjBgScroll(ArrayList aArg)
    {
		// Argument 1 is a frame count. Above 0, the background scrolls to offset argument 0 over
		// that time while the script sleeps. Otherwise the offset is set at once and the current
		// scale is kept.
		if(AScomp.toInt(aArg[1]) > 0)
		{
			DirectOffsetBgScroll direct = new DirectOffsetBgScroll(_bgManager, AScomp.toFloat(aArg[0]), AScomp.toInt(aArg[1]),
				delegate() {
					EventScriptManager.getInstance().wakeup();
				}
			);
			_directManager.addDirect(direct);

			EventScriptManager.getInstance().sleep();
		}
		else
		{
			//全体に見ている背景位置を再セット
			_bgManager.setScaleAndOffset(_bgManager.m_scale, AScomp.toFloat(aArg[0]) );
		}
		
		return null;
    }
}
