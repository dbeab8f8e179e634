/*
 * Runs one battle as a state machine that advances one frame at a time. The constructor builds the
 * priority layers and BattleParam, then enters the receive step. After that, each control() call
 * runs the handler for the current _phase. Once the creature manager exists, it also ticks the
 * managers, depth-sorts creatures, field objects and items, and updates the UI. _setStep runs a
 * phase's entry method once per change of phase, and the matching _controlXxx method decides when
 * to move on: loading, initialization, wipe-in, battle, game end, result, fade-out and done.
 * Pausing is reference-counted in _pauseCount, fed by menus, option windows, directions, the team
 * BBS and timed instant pauses, while release() tears everything down roughly in reverse order of
 * creation.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.geom;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// バトルファイルの土台
/// </summary>
public class BattleBase : ProcessBase
{
    // 進行状態	=================================================
    public const int STEP_NONE = 0;
    /// <summary>
    /// Phases are only ever compared for equality in _setStep and control(), so the gaps between
    /// the values mean nothing to this class. A phase missing from both switches makes control()
    /// skip straight to the shared per-frame manager updates.
    /// </summary>
    public const int STEP_RECIEVE = 1;
    public const int STEP_LOADING = 2;
    public const int STEP_INITIALIZE = 3;
    public const int STEP_START = 10;
    public const int STEP_EXEC = 14;
    public const int STEP_END_WAIT = 29;
    public const int STEP_GAME_END = 30;
    public const int STEP_RESUME_END = 31;
    public const int STEP_RESULT = 40;
    public const int STEP_CLOSE = 41;
    public const int STEP_FADE_OUT = 42;
    public const int STEP_DONE = 50;

    public const int RESULT_NONE = 0;     // なし
    public const int RESULT_SUCCESS = 1;     // 成功
    public const int RESULT_FAILED = 2;     // 失敗

    protected const string _NEXT_BTN_SWF = "UI_OneButton.swf";

    // 引数
    protected PriorityBattle _priority;
    /// <summary>
    /// The managers below are created in _stepInitialize, except the background manager, which
    /// _bgLoad creates, and all of them are released in _removeClass. Until _creatureManager is
    /// assigned, control() skips all per-frame manager work, so none of them is touched before
    /// initialization.
    /// </summary>
    protected BGManager _bgManager;
    protected EffectManager _effectManager;
    protected DirectManager _directManager;
    protected ItemManager _itemManager;
    protected FieldManager _fieldManager;
    protected BattleParam _battleParam;
    protected CreatureManager _creatureManager;

    /// <summary>
    /// Both properties are virtual and read the user profile's lists on every access rather than
    /// caching them, so a subclass can supply other lists without touching the profile.
    /// </summary>
    protected virtual System.Collections.ArrayList m_aMonsterList { get { return ProfileSystem.m_profileUser.m_aMonsterList; } }
    protected virtual System.Collections.ArrayList m_aCarriageMons { get { return ProfileSystem.m_profileUser.m_aPartyMonster; } }

    /// <summary>
    /// Written only by _setStep, and set before the step's entry method runs, so an entry method
    /// that itself calls _setStep leaves the later phase in place.
    /// </summary>
    protected int _phase =  0;   // ステップ
    /// <summary>
    /// Changed only through _setEventMode, which also switches camera stop, box pickup, encounters,
    /// UI event mode and frame acceleration together.
    /// </summary>
    protected bool _bEventMode = false;   // イベントモード
    protected bool _bTargetCursorHideByEvent = false;   // イベント中の非表示フラグ
    protected bool _bEventCameraStop = false;   // カメラのイベントによる停止
    protected bool _bBattleStop = false;   // 戦闘停止

    /// <summary>
    /// Gates every _pause call that does not pass bIgnoreAccept. It starts false, and in this class
    /// _setPauseAccept is only ever called with false, so enabling it is left to subclasses.
    /// </summary>
    protected bool _bPauseAccept = false;   // ポーズ受付
    /// <summary>
    /// _pauseCount is the net number of outstanding pause requests, and _systemPauseCount is the
    /// share of it that came from option windows; _bPause reports true while the total is above
    /// zero.
    /// </summary>
    protected int _pauseCount =  0;     // ポーズカウント
    protected int _systemPauseCount = 0;   // システムポーズカウント

    /// <summary>
    /// Pending directions: monster events build these, _directControl hands each one to the
    /// direction manager once directions may run and then nulls the field, so further events start
    /// a new direction.
    /// </summary>
    protected EffectOneMc _effectCaption;    // キャプション演出
    protected DirectDeadMonster _directDeadMonster;     // 演出 : モンスターが死亡した
    protected DirectCriticalMonster _directCriticalMonster; // 演出 : モンスターが止めを刺された
    protected DirectCriticalDeadMonster _directCriticalDeadMonster; // 演出 : モンスター複数が止めを刺され複数が死亡した
    protected MovieClip _nextBtnMc;                 // 次へボタン
    protected InOutWnd _nextWnd;                    // 次へボタン
    /// <summary>
    /// Static, so the next button appears at the same screen position in every battle.
    /// </summary>
    protected static AsPoint _NEXT_BTN_POS = new AsPoint(512, 500);//次へボタンの位置
    protected bool _bBgScaleOff = false;     // 背景スケールオフ(コロしななどの演出用)
    protected BattlePauseMenu _pauseMenu;   // 戦闘中メニュー
    protected BattleGoldDisp _goldDisp;     // 獲得Gold表示
    protected IBattleLogDisp _logDisp;        // ログ表示
    protected HpAlmostCommand _hpAlmostCommand;    // ゲージがほぼ満タンのモンスターコマンド
    /// <summary>
    /// Pools of prepared profiles for summoning and splitting. They are not filled in this class,
    /// and _getMonsterProfileInArray removes every profile it hands out, so an empty pool makes
    /// _callMonster or _splitMonster receive null.
    /// </summary>
    protected ArrayList _aCallMonster;      // 呼び出してOKモンスターのリスト
    protected ArrayList _aSplitMonster;     // 分裂可能モンスターのリスト
    protected ProfileJourneyGroup _nowEnemyGroupProfile; // 現在のフィールドの戦闘用モンスターグループのプロフィール
    protected ArrayList _aFieldObject;      // フィールド上のオブジェクト
    protected BattleRingStrategy _battleRingStrategy;   // バトルリングの戦略
    /// <summary>
    /// Set and cleared by the creature manager's drag start and drag end events before the matching
    /// drag hook runs.
    /// </summary>
    protected bool _bMonsterDrag = false;   // モンスタードラッグ中
	/// <summary>
	/// True only from _stepExec until _endStopGame; both keyboard callbacks drop input while it is
	/// false.
	/// </summary>
	private bool _bKeyboard = false;		//キーボード監視を行うか
	/// <summary>
	/// _bInstantPause marks a timed pause currently held through _pause, and _instantPauseFrame is
	/// the frame budget still left for it; a request only sets the budget, and _controlInstantPause
	/// starts the pause on the next tick.
	/// </summary>
	protected bool _bInstantPause = false;	// 即時停止中か
	protected int _instantPauseFrame = 0;	//即時停止の残りフレーム
    /// <summary>
    /// Net count of pause and resume requests coming from the team BBS, which _adjustBBSPauseCount
    /// unwinds at game end so the BBS leaves no pause behind.
    /// </summary>
    protected int _bbsPauseCount = 0; // BBS起因のポーズ回数
	
	
    // 計算用	=================================================
    protected int _fpsCount = 0;    // FPS計算用
    /// <summary>
    /// _fpsTime is the time of the last sample. _fps keeps the smallest 100-frame average of
    /// elapsed time per frame seen so far; it starts at 90 so that any lower first sample replaces
    /// it.
    /// </summary>
    protected double _fpsTime = new AsDate().getTime();// FPS計算用
    protected double _fps = 90;     // FPS計算用(初期値を高く設定)
	
    // ======================================================
    // メイン
    // ======================================================

    public BattleBase()
    {
        // Runs first so subclasses can set up their own fields before the virtual factory methods
        // below are called. The derived constructor body has not run yet at this point.
        _constructorInit();

        // Re-enables shared button input, so a previous screen cannot leave buttons switched off
        // during the battle.
        ButtonManager.getInstance().enable(true);

        _bPauseAccept = false;
        _pauseCount = 0;
        _systemPauseCount = 0;

        _aFieldObject = new ArrayList();

        // Order matters: _createBattleParam passes _priority into BattleParam, so the priority
        // object must already exist.
        _createPriority();
        _createBattleParam();

        // オプションウィンドウの開閉イベント追加
        ProcessMain process = ProcessMain.getInstance();
        // These four handlers turn the opening and closing of option windows into system pauses;
        // release() removes the same delegates.
        process.addEventListener("APPEVENT_OPTION_WND_START_OPEN", _onOptWndStartOpen);
        process.addEventListener("APPEVENT_OPTION_WND_END_CLOSE", _onOptWndEndClose);
        process.addEventListener("APPEVENT_BATTLE_OPTION_WND_START_OPEN", _onBattleOptWndStartOpen);
        process.addEventListener("APPEVENT_BATTLE_OPTION_WND_END_CLOSE", _onBattleOptWndEndClose);

        TargetCursor.getInstance().setCharCursorVisible(true);

		// スペでのパレードモード切り替え
		ProfileSystem.m_profileBattle.setParadeAccelerate((SavedSetting.getInstance().m_bParadeAccelerated) ? 2 : 1);
        
        // 次回パレード加速の強制オフ判定
        if (ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff != false)
        {
            // The force-off flag is consumed here: it is cleared and acceleration drops to 1 for
            // this battle only, overriding the saved setting applied just above.
            ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff = false;
            ProfileSystem.m_profileBattle.setParadeAccelerate(1);
        }

        // Entering the receive step runs _stepRecieve at once. With the base
        // _requestNetTaskBattleStart returning true, the constructor goes straight on into
        // _stepLoading and starts all asset requests before it returns.
        _setStep(STEP_RECIEVE);
    }



    /// <summary>
    /// 継承先での 変数の初期化のためのもの
    /// </summary>
    protected virtual void _constructorInit()
    {

    }

    /// <summary>
    /// バトルパラメータを生成する
    /// </summary>
    protected virtual void _createBattleParam()
    {
        _battleParam = new BattleParam(_priority);
    }
    
    /// <summary>
    /// プライオリティクラスを生成する
    /// </summary>
    protected virtual void _createPriority()
    {
        _priority = new PriorityBattle();
    }

    /// <summary>
    /// 開放
    /// </summary>
    public override void release()
    {
        // Resets the resume type so no later screen treats this battle as resumable.
        base.release();

		ProfileSystem.getInstance().m_resumeType = ProfileBattle.RESUME_TYPE.NONE;
		
        InputManager.getInstance().delMouseCallback(this);

        // Field objects are released here rather than in _removeClass, and the list is nulled.
        // Calling release() a second time would therefore fail on the foreach.
        foreach (FieldObject field in _aFieldObject)
        {
            field.release();
        }
        _aFieldObject = null;

        // BattleParam is released before _removeClass frees the managers that were created with
        // it.
        if (_battleParam != null)
        {
            _battleParam.release();
            _battleParam  = null;
        }


        // オプションウィンドウの開閉イベント削除
        ProcessMain process = ProcessMain.getInstance();
        process.removeEventListener("APPEVENT_OPTION_WND_START_OPEN", _onOptWndStartOpen);
        process.removeEventListener("APPEVENT_OPTION_WND_END_CLOSE", _onOptWndEndClose);
        process.removeEventListener("APPEVENT_BATTLE_OPTION_WND_START_OPEN", _onBattleOptWndStartOpen);
        process.removeEventListener("APPEVENT_BATTLE_OPTION_WND_END_CLOSE", _onBattleOptWndEndClose);

        // Clears any picked-up object and the catch-standby cursor so the shared TargetCursor
        // singleton does not carry battle state to the next screen.
        TargetCursor.getInstance().setPickupObject(null, 0, true);
        TargetCursor.getInstance().setCatchStandby(false); 
        // _removeClass frees the UI and managers, then the event system drops its registrations
        // and cached byte code, and button callbacks are cleared last.
        _removeClass();
        _teardownEventSystem();

        ButtonManager.getInstance().SetCallback(null, null, null, false);

        // Detaches this process from the display tree if it is still attached.
        if (parent != null)
        {
            parent.removeChild(this);
        }
    }

    // 次の起動メソッド
    public override int m_nextProcessId { get { return 6; } }

    /// <summary>
    /// クラスの削除
    /// </summary>
    protected virtual void _removeClass()
    {
        // The UI goes first because several UI objects were built with references to the creature
        // manager and BattleParam.
        _releaseUi();

        if (_creatureManager != null)
        {
            // The creature manager is released before it is detached from its display parent, and
            // only then is the field cleared.
            _creatureManager.release();

            // 何かに元々ついてたら外す
            if (_creatureManager.parent != null)
            {
                _creatureManager.parent.removeChild(_creatureManager);
            }
            _creatureManager = null;
        }
        if (_fieldManager != null)
        {
            _fieldManager.release();
        }
        _fieldManager = null;
        if (_itemManager != null)
        {
            _itemManager.release();
        }
        _itemManager = null;
        if (_directManager != null)
        {
            _directManager.release();
        }
        _directManager = null;
        if (_effectManager != null)
        {
            _effectManager.release();
        }
        _effectManager = null;
        if (_bgManager != null)
        {
            _bgManager.release();
        }
        _bgManager = null;

        // The priority layers are released after every manager that drew into them.
        if (_priority != null)
        {
            _priority.release();
        }
        _priority = null;

        TargetCursor.getInstance().resetPosition();

        // Pairs with ConditionDataManager.initialize() in _stepInitialize.
        ConditionDataManager.getInstance().release();
    }


    /// <summary>
    /// ステップの設定
    /// </summary>
    protected virtual void _setStep(int phase)
    {
        // Repeating the current phase is a no-op, so each entry method runs once per transition
        // even when several paths request the same step, as _controlInitialize and
        // _cbEndPreStartEvent both do.
        if (_phase != phase)
        {
            _phase = phase;
            switch (_phase)
            {
                case STEP_RECIEVE: _stepRecieve(); break;               // 受信
                case STEP_LOADING: _stepLoading(); break;               // データ読み込み
                case STEP_INITIALIZE: _stepInitialize(); break;          // データ初期化
                case STEP_START: _stepStart(); break;               // 開始
                case STEP_EXEC: _stepExec(); break;                 // 戦闘中
                case STEP_END_WAIT: _stepEndWait(); break;              // 戦闘終了待ち
                case STEP_GAME_END: _stepGameEnd(); break;              // 戦闘終了
                case STEP_RESUME_END: _stepResumeEnd(); break;  // イベントシーン後ポーズに戻る
                case STEP_RESULT: _stepResult(); break;             // リザルト
                case STEP_CLOSE: _stepClose(); break;               // クローズ
                case STEP_FADE_OUT: _stepFadeOut(); break;             // フェード
                case STEP_DONE: _stepDone(); break;                // 完了
            }
        }
    }

    /// <summary>
    /// 制御
    /// </summary>
    public override bool control()
    {
        // Called every frame. At STEP_DONE it returns false immediately without ticking anything;
        // every other phase returns true after the shared updates below.
        switch (_phase)
        {
            case STEP_RECIEVE: _controlRecieve(); break;        // 受信
            case STEP_LOADING: _controlLoading(); break;        // データ読み込み
            case STEP_INITIALIZE: _controlInitialize(); break;  // データ初期化
            case STEP_START: _controlStart(); break;            // 開始
            case STEP_EXEC: _controlExec(); break;              // 戦闘中
            case STEP_END_WAIT: _controlEndWait(); break;       // 戦闘終了待ち
            case STEP_GAME_END: _controlGameEnd(); break;       // 戦闘終了
            case STEP_RESUME_END: _controlResumeEnd(); break;   // イベントシーン後ポーズに戻る
            case STEP_RESULT: _controlResult(); break;          // リザルト
            case STEP_CLOSE: _controlClose(); break;            // クローズ
            case STEP_FADE_OUT: _controlFadeOut(); break;       // フェード
            case STEP_DONE: return false;                       // 完了
        }
        // Shared updates run in every phase once the creature manager exists. Item control
        // receives division 0's creatures and the carriage.
        if (_creatureManager != null)
        {
            _battleParam.control();
            _creatureManager.control();
            _itemManager.control(_creatureManager.getCreatures(0), _creatureManager.getCarriage());
            _effectManager.control();
            _effectManager.adjustScrollObject(_battleParam.m_bgInfo);
            // The instant-pause countdown runs before direction control, so a pause that expires
            // this frame lets directions run on the same frame. The direction manager's pause mode
            // is then copied into BattleParam for the other managers to read.
            _controlInstantPause();
			_directControl();
			_battleParam.m_bDirectPause = _directManager.isPauseMode();

			// zソートして描画
			ArrayList aCon = _creatureManager.getCreatureList();
			// Creatures, field objects and items are merged into one list so the depth field can
			// sort and draw them together; field objects are then updated after drawing.
			aCon.AddRange(_aFieldObject);
			aCon.AddRange(_itemManager.getItemList());
			_battleParam.m_depthField.zSortAndDraw(aCon);

            foreach (FieldObject field in _aFieldObject)
            {
                field.control();
            }
        }
        if (_bgManager != null)
        {
            _bgManager.control();
        }
        _controlUi();

        // Updates the FPS sample after all other per-frame work.
        _controlCheckFps();
        
		return true;
    }
    
    /// <summary>
    /// 受信
    /// </summary>
    protected virtual void _stepRecieve()
    {
		//通信をする
		if( _requestNetTaskBattleStart() == true )
		{
			// Loading starts only when the net request reports completion. A subclass that returns
			// false must call _setStep(STEP_LOADING) itself later, because _controlRecieve is
			// empty.
			_setStep(STEP_LOADING);
		}
    }
    protected virtual void _controlRecieve()
    {
    }
	/// <summary>
	///	バトル開始前に行う処理
	///	戻り値が true の場合は次のstepへ
	/// </summary>
	/// <returns>終了ならtrue</returns>
	protected virtual bool _requestNetTaskBattleStart()
	{
		// The base class has no network step and reports completion at once.
		return true;
	}
	
	/// <summary>
	/// 読み込み
	/// このメソッドの中からブロック(_isLoaded()がfalseを返している状態遷移)は行わない
	/// ブロックが必要な場合はその必要な処理を別のメソッドに移し_load()からそのメソッドを呼び出す
	/// </summary>
	protected virtual void _stepLoading()
	{
        // Shows the loading display before any request is made; _controlLoading hides it when
        // everything has arrived.
        _loadingTips();

        ArrayList aPreloadFileName = new ArrayList();
        aPreloadFileName.Add(ConditionDataManager.getRegistFileName());
        aPreloadFileName.AddRange( _getUiRegisterFilePathAry() );
        aPreloadFileName.AddRange( EffectHit.getSwfPath() );
        aPreloadFileName.AddRange( EffectHomerun.getSwfPath() );
        aPreloadFileName.Add( MonsterOnStatus.getSwfPath() );
        aPreloadFileName.Add( BattleLogDisp.getSwfPath() );
        aPreloadFileName.Add( EffectTargetMarker.getSwfPath() );
        aPreloadFileName.Add( DirectParadeEncount.getSwfPath() );
        aPreloadFileName.Add( EffectMystify.getSwfPath() );
        aPreloadFileName.Add( MCMonster.getShadowImagePath() );

        // In tutorial resource mode most effect assets, the listed sound banks and the swf files
        // are skipped, leaving only the core list built above.
        if (!ResourceManager.getInstance().m_bTutorialResourceLoad)
        {
            aPreloadFileName.AddRange(EffectLevelup.getSwfPath());
            aPreloadFileName.AddRange(EffectPopupMessage.getSwfPath());
            aPreloadFileName.AddRange( MCBattleMonster.getSwfPath() );
            aPreloadFileName.AddRange( CreatureCarriage.getSwfPath() );
            aPreloadFileName.Add("main/UI_OneButton.swf");
            aPreloadFileName.AddRange( DirectQuestOutBreak.getSwfPath() );
            aPreloadFileName.AddRange( DirectQuestSplitMons.getSwfPath() );
            aPreloadFileName.AddRange( EffectReflect.getSwfPath() );
            aPreloadFileName.AddRange( EffectSkillBound.getSwfPath() );
            aPreloadFileName.Add( EffectHomete.getSwfPath() );
            aPreloadFileName.Add( EffectPraise.getSwfPath() );
            aPreloadFileName.Add( EffectHerbHeal.getSwfPath() );
            aPreloadFileName.Add( EffectRevive.getSwfPath() );
            aPreloadFileName.Add( EffectReviveSkill.getSwfPath() );
            aPreloadFileName.Add( EffectBadtemper.getSwfPath() );
            aPreloadFileName.Add( EffectTension.getSwfPath() );
            aPreloadFileName.Add( EffectMagicCritical.getSwfPath() );
            aPreloadFileName.AddRange( EffectChant.getSwfPath() );
            aPreloadFileName.AddRange( EffectHpMpHeal.getRegistFileNameArray() );

            // SE
            int[] seId_Ary = { 
                               160, 23, 22, 52, 19, 20, 18, 21, 66, 165,
                               26, 127, 27, 68, 39, 49, 166, 167, 35, 34,
                               65, 38, 78, 172, 36, 29, 161, 159, 24, 25,
                               163, 162, 32, 170, 31, 30, 173, 199, 206, 208,
                               80, 244, 164, 118, 67, 28, 168, 124, 169, 53
                            };

            // Each sound-effect id is turned into its bundle file name and requested on its own,
            // outside the array request below.
            int seIdAryLen = seId_Ary.Length;
            for( int i = 0 ; i < seIdAryLen ; i++ )
            {
                ResourceManager.getInstance().load( SoundData.selectSeBandleFileName( seId_Ary[ i ] ) );
            }

            // Swf
            string[] swfName_Ary = {
                                        // バトルダメージ用
                                        "UserInterface/UI_MonsIconProf.swf",
                                        // バトルダメージ用
                                        "UserInterface/longtapMeter.swf",
                                        "Monster/kanoke.swf",
                                        "Effect/mystifyEffect.swf",
                                        "UserInterface/UI_MonsIconProf.swf",
                                        "UserInterface/UI_SystemMenu.swf",
                                        "Carriage/carriage_avatar.swf",
                                        "Carriage/carriage_base.swf",
                                        "Carriage/carriage_normal.swf"
                                   };

            int swfNameAryLen = swfName_Ary.Length;
            for( int i = 0 ; i < swfNameAryLen ; i++ )
            {
                ResourceManager.getInstance().load( swfName_Ary[ i ] );
            }
        }
        // The whole preload list is requested in one call; completion is polled later through
        // _isLoaded.
        ResourceManager.getInstance().loadArray(aPreloadFileName);
		
        // SEをロード
		AsSoundManager soundMng = AsSoundManager.getInstance();

        // Sound effects registered with the sound manager regardless of tutorial mode; the block
        // below adds the rest outside the tutorial.
        soundMng.loadSeResource(18, false);
        soundMng.loadSeResource(19, false);
        soundMng.loadSeResource(20, false);
        soundMng.loadSeResource(21, false);
        soundMng.loadSeResource(22, false);
        soundMng.loadSeResource(23, false);
        soundMng.loadSeResource(24, false);
        soundMng.loadSeResource(27, false);
        soundMng.loadSeResource(30, false);
        soundMng.loadSeResource(32, false);
        soundMng.loadSeResource(34, false);
        soundMng.loadSeResource(35, false);
        soundMng.loadSeResource(36, false);
        soundMng.loadSeResource(49, false);
        soundMng.loadSeResource(66, false);
        soundMng.loadSeResource(159, false);
        soundMng.loadSeResource(166, false);
        soundMng.loadSeResource(167, false);
        soundMng.loadSeResource(169, false);
        soundMng.loadSeResource(37, false);

        // チュートリアルで使わない音
        if(!ResourceManager.getInstance().m_bTutorialResourceLoad)
        {
            soundMng.loadSeResource(26, false);
            soundMng.loadSeResource(127, false);
            soundMng.loadSeResource(25, false);
            soundMng.loadSeResource(28, false);
            soundMng.loadSeResource(29, false);
            soundMng.loadSeResource(38, false);
            soundMng.loadSeResource(39, false);
            soundMng.loadSeResource(65, false);
            soundMng.loadSeResource(67, false);
            soundMng.loadSeResource(78, false);
            soundMng.loadSeResource(160, false);
            soundMng.loadSeResource(161, false);
            soundMng.loadSeResource(162, false);
            soundMng.loadSeResource(163, false);
            soundMng.loadSeResource(164, false);
            soundMng.loadSeResource(165, false);
            soundMng.loadSeResource(168, false);
            soundMng.loadSeResource(170, false);
            soundMng.loadSeResource(172, false);
            soundMng.loadSeResource(52, false);
        }
 
        // パレードのイベントスクリプトをsharedクラスにキャッシュに読み込み 
        ArrayList paradeEventIdAry = EventScriptManager.getInstance().getEventIdArryByTemporaryInfos();
        // Every parade event script registered as temporary info gets a byte-code load request,
        // and _controlLoading waits until all of them have arrived.
        int paradeEventCount = paradeEventIdAry.Count;
        for(int i = 0; i < paradeEventCount; i++)
        {
            uint evID = AScomp.toUint(paradeEventIdAry[i]);
            string filename = EventScriptManager.createScriptFilenameByEventID(evID);
            EventScriptManager.getInstance().loadRequestByteCodeCache(filename, evID); // 読み込みリクエスト
        }
         
		// Subclass hook for extra requests. Per the method's own note, anything that must wait
		// belongs in a separate method called from _load, never inside _stepLoading itself.
		_load();
	}
	
	/// <summary>
	/// 読み込み中の画面を表示
	/// </summary>
	protected virtual void _loadingTips()
	{
		LoadingDisp.getInstance().show(true, true);
	}
	
	/// <summary>
	/// 読み込み
	/// </summary>
	protected virtual void _load()
	{
		
	}
	
	/// <summary>
	/// データがロードされているか
	/// </summary>
	protected virtual bool _isLoaded()
	{
		// Loading counts as done only when both the resource manager and the background manager
		// report loaded. _bgManager is dereferenced without a null check, so _bgLoad must have
		// run, typically from _load, before loading is polled.
		return ResourceManager.getInstance().isLoaded( string.Empty )
                && _bgManager.isLoaded();
	}
    
    /// <summary>
    /// 背景の読み込み
    /// </summary>
    protected virtual void _bgLoad()
    {
        // The background manager is handed to BattleParam at once, so code reading the background
        // through BattleParam sees the same instance; the map path comes from the field info.
        _bgManager = new BGManager( _priority, _battleParam.m_bgInfo );
        _battleParam.setBgManager( _bgManager );
        _bgManager.loadInfo( _battleParam.m_fieldInfo.m_mapPath );
    }
    
    /// <summary>
    /// モンスターと技情報の読み込み
    /// </summary>
    protected virtual void _loadMonsterAndSkill( ArrayList aAddedProfMons )
    {
		// モンスターの読み込み
        ArrayList aMons = m_aCarriageMons.Clone() as ArrayList;
        // The party list is cloned, a shallow ArrayList copy, so appending extra profiles does not
        // change the profile's own party list.
        if ( aAddedProfMons != null )
        {
            aMons.AddRange( aAddedProfMons );
        }
        
		ArrayList aSwf = new ArrayList();
        // モンスター画像のロード
		aSwf.AddRange( MonsterCommon.getMonsterSwfPathAry( aMons, true ) );
		// モンスターエクセルのロード
		aSwf.AddRange( MonsterCommon.makeBattleMonsterFileNameList( aMons ).ToArray() );
		
		// Requests both monster graphics and monster data files for every party and extra monster
		// in one batch.
		ResourceManager.getInstance().loadArray( aSwf );
    }
    
    /// <summary>
    /// データロード
    /// </summary>
    protected virtual void _controlLoading()
    {
        // イベントスクリプトのコードの読み込みチェック.
        bool loadevent = EventScriptManager.getInstance().isAllLoadDoneByteCodeCache();
        // Event-script byte code is checked first, so the asset check does not even run until
        // every script has loaded.
        if(!loadevent)
        {
            return;
        }

        // Once assets and background are loaded, the loading display is hidden and initialization
        // runs immediately through _setStep.
        if ( _isLoaded() )
        {
            LoadingDisp.getInstance().hide();

            _setStep( STEP_INITIALIZE );
        }
    }
    
    /// <summary>
    /// データ初期化
    /// </summary>
    protected virtual void _stepInitialize()
    {
        // 条件データ初期化
        ConditionDataManager.getInstance().initialize();

        // プライオリティにパラメータ初期化
        addChild(_priority);

        // 深度初期化
        Rectangle rect = new Rectangle(0, BattleConfig.BATTLE_BACKGROUND_FAR, 1024, BattleConfig.BACKGROUND_FEAR_NEAR_DIFF );
        // The depth field covers the full 1024-wide area from the far background line down by
        // BACKGROUND_FEAR_NEAR_DIFF, and receives the two values 0.75 and 1.0 for that range.
        _battleParam.m_depthField.initialize( rect, 0.75f, 1.0f );

        // モンスターリストの生成
        _createCreatureManager();
        // The creature manager is added to the display tree before it is initialized. It receives
        // the battle start and end callbacks, and its events drive directions, drags, messages and
        // instant pauses.
        addChild(_creatureManager);
        _creatureManager.initialize(_cbBattleStart, _cbBattleEnd);
        _creatureManager.addEventListener("BATEVENT_EFFECT_FADE_START", _cbDirectFadeIn);
        _creatureManager.addEventListener("BATEVENT_EFFECT_FADE_END", _cbDirectFadeEnd);
        _creatureManager.addEventListener("BATEVENT_EFFECT_FADE_CANCEL", _cbDirectFadeCancel);
        _creatureManager.addEventListener("BATEVENT_SET_BACK_COLOR", _onSetBackColor);
        _creatureManager.addEventListener("APPEVENT_MESSAGE", _cbMessage);
        _creatureManager.addEventListener("BATEVENT_MONSTER_DEAD", _cbDeadMonster);
        _creatureManager.addEventListener("BATEVENT_MONSTER_CRITICAL", _cbCriticalMonster);
        _creatureManager.addEventListener("BATEVENT_MONSTER_CRITICAL_DEAD", _cbCriticalDeadMonster);
        _creatureManager.addEventListener("BATEVENT_INSTANT_PAUSE", _onInstantPause);
        _creatureManager.addEventListener("BATEVENT_EFFECT_ACTION_START", _cbActionStart);
        _creatureManager.addEventListener("BATEVENT_EFFECT_ACTION_END", _cbActionEnd);
        _creatureManager.addEventListener("APPEVENT_DRAG_START", _cbMonsStartDrag);
        _creatureManager.addEventListener("APPEVENT_DRAG_END", _cbMonsEndDrag);
        _creatureManager.addEventListener("APPEVENT_DRAG_MOVE", _cbMonsMoveDrag);
        _creatureManager.addEventListener("BATEVENT_MONSTER_LANDING_END", _cbMonsEndLanding);

        // アイテムクラスの生成
        _itemManager = new ItemManager(_battleParam);
        // Every item pickup reaches _cbItemGet, which decides between gold, treasure box and
        // ordinary item.
        _itemManager.addEventListener("BATEVENT_ITEM_GET", _cbItemGet);

        // 効果表示クラスの生成
        _effectManager = new EffectManager();
        // Shared through BattleParam so other code can add effects without holding a reference to
        // this class.
        _battleParam.m_effectManager = _effectManager;

        // 演出クラスの生成
        _directManager = _createDirectManager();
        // Direction pause and end events go into the pause counter with bIgnoreAccept set, so they
        // stay balanced even while pause accept is off.
        _directManager.addEventListener("BATEVENT_DIRECT_PAUSE", _cbDirectPause);
        _directManager.addEventListener("BATEVENT_DIRECT_END", _cbDirectEnd);
        _directManager.addEventListener("BATEVENT_DIRECT_COLOR_TRANS", _cgDirectColorTrans);

		// フィールドクラスの生成
        _createFieldManager();

        // 次へボタンの生成
        if( ResourceManager.getInstance().isLoaded( "main/UI_OneButton.swf" ) )
        {
            // The next button exists only when its swf was loaded, which the tutorial path does
            // not request here. _nextBtnMc and _nextWnd can therefore stay null, and _releaseUi
            // checks for that.
            _nextBtnMc = ResourceManager.getInstance().createResource("OneButtonMc", "main/UI_OneButton.swf" ) as MovieClip;
            _priority.getPriorityMc(115).addChild(_nextBtnMc);
            _nextBtnMc.x = _NEXT_BTN_POS.x;
            _nextBtnMc.y = _NEXT_BTN_POS.y;

            TextControl.setText(_nextBtnMc.getChildByTree("AnimBtn.TextMc.TextDt") as TextField, MessageManager.getInstance().getMessage(14), false, true);
            _nextWnd = new InOutWnd(_nextBtnMc);
        }

        // Subclass hooks then run in a fixed order: event system setup, then _preInitialize,
        // _initializeCreature and _initialize, so the last one can rely on monsters already
        // existing.
        _setupEventSystem();

        TargetCursor.getInstance().setCatchStandby(true);
        // 子クラス用の初期化処理
        _preInitialize();
        // クリーチャーを初期化
        _initializeCreature();
        // 子クラス用の初期化処理 : モンスター関係の後の処理を加える為
        _initialize();
    }

    /// <summary>
    /// 演出クラスの生成
    /// </summary>
    protected virtual DirectManager _createDirectManager()
    {
        return new DirectManager();
    }
    /// <summary>
    /// モンスタークラスの生成
    /// </summary>
    protected virtual void _createCreatureManager()
    {
        // Factory hooks let subclasses substitute their own manager types; each must set or return
        // an instance, because _stepInitialize uses the result without null checks.
        _creatureManager = new CreatureManager( _battleParam );
    }
    /// <summary>
    /// フィールドクラスの生成
    /// </summary>
    protected virtual void _createFieldManager()
    {
        _fieldManager = new FieldManager( _battleParam );
    }



    /// <summary>
    /// データ初期化
    /// </summary>
    protected virtual void _initialize()
    {
		// マウスイベント追加
        InputManager.getInstance().addMouseCallback(this, 0, _cbMouseMove, null, _cbMouseUP, _cbMouseDown);

		// Summon, split, return and revival events are hooked up only here, so a subclass that
		// overrides _initialize without calling the base loses them along with mouse input and the
		// UI.
		_creatureManager.addEventListener("BATEVENT_CALL_MONSTER", _cbCallMons);
		_creatureManager.addEventListener("BATEVENT_SPLIT_MONSTER", _cbSplitMons);
        _creatureManager.addEventListener("BATEVENT_RETURN_EXCLUDE", _cbReturnExclude);
        _creatureManager.addEventListener("BATEVENT_MONSTER_REVIVAL", _cbRevive);

        // Creating the UI needs _creatureManager, because the pause menu is built with it.
        _createUi();
    }

    /// <summary>
    /// プリ開始イベント終了
    /// クラス継承先に処理を記述
    /// </summary>
    protected virtual void _cbEndPreStartEvent()
    {
        // Leaving event mode first matters: _controlInitialize waits for !_bEventMode, and
        // _setStep ignores the duplicate START request if both paths fire.
        _setEventMode( false );

        _setStep( STEP_START );
    }

    /// <summary>
    /// データ初期化
    /// </summary>
    protected virtual void _controlInitialize()
    {
        // Initialization is held here while a pre-start event keeps event mode on; otherwise the
        // battle starts on the next frame.
        if ( !_bEventMode )
        {
            _setStep( STEP_START );
        }
    }
    
    /// <summary>
    /// 開始
    /// </summary>
    protected virtual void _stepStart()
    {
        _start();
    }
    /// <summary>
    /// 開始
    /// </summary>
    protected virtual void _start()
    {
        // Starts the screen wipe-in and applies the parade acceleration scale to the main
        // behaviour's frame stepping.
        ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);

		//パレードアクセル
		ASutil.GetMainBehaviour().accelerateFrame = ProfileSystem.m_profileBattle.m_paradeAccelerateScale;
    }

    protected virtual void _controlStart()
    {
        // The battle proper begins only after the wipe has stopped.
        if (ProcessMain.getInstance().isWipeStop())
        {
            _setStep(STEP_EXEC);
        }
    }
    
    /// <summary>
    /// 戦闘開始
    /// </summary>
    protected virtual void _stepExec()
    {
        // The subclass hook runs first, then box pickup, the battle ring and keyboard input are
        // enabled for the duration of the battle.
        _execStart();
        _battleParam.m_bEnableTakeBox = true;
        if ( _battleRingStrategy != null )
        {
            _battleRingStrategy.m_bEnabled = true;
        }

		_bKeyboard = true;
    }
    protected virtual void _execStart()
    {
        
    }

    protected virtual void _controlExec()
    {
        // Order per frame: subclass logic, the revival prompt, the pause menu's game-enable flag,
        // then the end check.
        _exec();
        _checkRevival();
        if (_pauseMenu != null)
        {
            _pauseMenu.setGameEnable(_checkPauseGameEnable());
        }

        // ポーズ中は戦闘終了にいかないようにする
        if ( ( _pauseMenu == null || !_pauseMenu.m_bPauseMenu ) && _systemPauseCount == 0 && !_bEventMode )
        {
            // The end check is skipped while the pause menu is open, any option window is open, or
            // an event is running, so a battle cannot end underneath them.
            _checkGameEnd();
        }
    }

    protected virtual void _exec()
    {

    }

    protected virtual bool _checkPauseGameEnable()
    {
        return true;
    }

    /// <summary>
    /// 戦闘終了の判定
    /// </summary>
    protected virtual void _checkGameEnd()
    {
    }

    /// <summary>
    /// 蘇生の判定
    /// </summary>
    protected virtual void _checkRevival()
    {
        // The flag stays set, and the check repeats every frame, until a decision is reached.
        if (!_battleParam.m_bRevivalCheck)
        {
            return;
        }

        if (_pauseMenu != null)
        {
            // With the menu already open, or no retired monsters in division 0, nothing is decided
            // yet and the check waits for a later frame.
            if (_pauseMenu.m_bPauseMenu || !_creatureManager.isRetireMonsters(0))
            {
                return;
            }

            // With a revival item owned and at least one revivable monster, the pause menu is
            // opened and the flag is kept so the check runs again after the menu closes.
            if (ProfileSystem.m_profileUser.isHaveRevivalItem()
            && _creatureManager.getRevivableMonsters(0).Count > 0)
            {
                _pauseMenu.changePause(true);
                return;
            }
        }

        // Reached when revival is not possible, or when there is no pause menu at all; the flag is
        // cleared and the check stops.
        _battleParam.m_bRevivalCheck = false;
    }

    /// <summary>
    /// 戦闘終了待ち
    /// </summary>
    protected virtual void _stepEndWait()
    {
    }
    protected virtual void _controlEndWait()
    {
    }

    /// <summary>
    /// 戦闘終了
    /// </summary>
    protected virtual void _stepGameEnd()
    {
        // ポーズ中でも戦闘終了したら解除
        if (_battleRingStrategy != null)
        {
            // Forces the battle-ring pause off and cancels any ring action so the end sequence
            // runs unpaused.
            if (_battleRingStrategy.m_bPaused)
            {
                _pause(false);
            }
            _battleRingStrategy.forceCancel();
        }

        // Box pickup is disabled before the remaining boxes are cleared, and gold left on the
        // field is collected into the result.
        _battleParam.m_bEnableTakeBox = false;

        _itemManager.clearTreasure();           // 拾ってない箱を削除
        _itemManager.fieldGoldAllGet();         // フィールド落ちゴールドを全部拾う

        if (_pauseMenu != null)
        {
            // Tells the pause menu the battle has ended before _endStopGame stops input and UI.
            _pauseMenu.m_bBattleEnd = true;
        }
        _endStopGame();

        // 蘇生予約 判定
        if (!ProfileSystem.m_profileUser.m_bReviveConnect)
        {
            // Sets the revive-connect flag when any monster in the user's list is dead. Once the
            // flag is set it is never cleared here.
            foreach (ProfileMonster mons in ProfileSystem.m_profileUser.m_aMonsterList)
            {
                if (mons.m_bDead)
                {
                    ProfileSystem.m_profileUser.m_bReviveConnect = true;
                    break;
                }
            }
        }

        // Subclass hook for result handling; _controlGameEnd moves to STEP_RESULT on the next
        // frame.
        _gameEnd();
    }
    /// <summary>
    /// 戦闘終了
    /// </summary>
    protected virtual void _gameEnd()
    { 
    }

    protected virtual void _controlGameEnd()
    {
        // STEP_GAME_END lasts exactly one frame.
        _setStep( STEP_RESULT );
    }

    /// <summary>
    /// 戦闘終了・ポーズ停止など停止処理
    /// </summary>
    protected virtual void _endStopGame()
    {
        // HP危機コマンドからリザルトへ
        if (_hpAlmostCommand != null && _hpAlmostCommand.forceCancelEndStopGame()
        && _pauseCount > 0)
        {
            // When the low-HP command is forcibly cancelled while a pause is held, one pause level
            // is released.
            _pause(false);
        }

        // BBSの隠蔽と、発現対策
        ProcessMain.getInstance().m_teamBBS.enable(false).show(false);
        // The team BBS is hidden and disabled, and its net pause contribution is unwound while
        // pause accept is still on.
        _adjustBBSPauseCount();

		_bKeyboard = false;

        TargetCursor.getInstance().setCatchStandby(false);           // キャッチ待機カーソルを無効化

        // 個体の訃報.
        _creatureManager.procGameEnd();

        // 演出が残っていたら停止
        _directManager.stopAll();

        // ゲーム終了の場合は表示を隠す
        _setUiShow(false);

        // メニューが残っていたら強制停止
        if (_pauseMenu.m_bShowPauseMenu)
        {
            // _pauseMenu is dereferenced without a null check here and in _setUiShow, so the UI
            // must have been created before the game ends.
            _pauseMenu.forceDisablePause();
        }

        // とりあえず受付を止める
        _setPauseAccept(false);
    }
    
    /// <summary>
    /// イベントシーン後ポーズに戻る
    /// </summary>
    protected virtual void _stepResumeEnd()
    {
    }
    protected virtual void _controlResumeEnd()
    {
    }
    
    /// <summary>
    /// リザルト
    /// </summary>
    protected virtual void _stepResult()
    {
    }
    protected virtual void _controlResult()
    {

    }

    /// <summary>
    /// クローズ
    /// </summary>
    protected virtual void _stepClose()
    {
    }
    protected virtual void _controlClose()
    {
    }


    /// <summary>
    /// フェードアウト
    /// </summary>
    protected virtual void _stepFadeOut()
    {
        // Starts the wipe-out and fades the BGM; _controlFadeOut finishes the process once the
        // wipe stops.
        ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME);
        // 音量を下げる
        AsSoundManager.getInstance().fadeOutBgm(21, false);
    }
    protected virtual void _controlFadeOut()
    {
        // After the wipe, STEP_DONE makes control() return false from the next frame on.
        if (ProcessMain.getInstance().isWipeStop())
        {
            _setStep( STEP_DONE );
        }
    }

    /// <summary>
    /// 完了
    /// </summary>
    protected virtual void _stepDone()
    {
        // 音量を下げる
        AsSoundManager.getInstance().fadeOutBgm( 21, false );
		//パレードアクセル終了
		ASutil.GetMainBehaviour().accelerateFrame = 1;
    }
    protected virtual void _controlDone()
    {
    }

    /// <summary>
    /// プレ初期化 3rdと4thで違うので分離
    /// </summary>
    protected virtual void _preInitialize()
    {

    }

    protected virtual void _initializeCreature()
    {
    }

    /// <summary>
    /// 演出を動かすか
    /// </summary>
    /// <returns>動かすならtrue</returns>
    protected virtual bool _isExecDirect()
    {
		//falseを返せば演出をストップできる。アクション演出など
        return (!_bInstantPause && (_pauseMenu != null ? !_pauseMenu.m_bPauseMenu : false));
    }

    /// <summary>
    /// 演出の制御
    /// </summary>
    protected virtual void _directControl()
	{
        // Directions run only when no instant pause is active and a pause menu exists and is
        // closed. Without a pause menu they never run, and pending directions stay queued in their
        // fields.
        if (!_isExecDirect())
        {
            return;
        }
		
		// Each pending direction is handed over once and its field nulled, so the next death or
		// critical event starts a fresh direction.
		if( _directDeadMonster != null )
		{
			_directManager.addDirect( _directDeadMonster );
			_directDeadMonster = null;
		}
		
		if( _directCriticalMonster != null )
		{
			_directManager.addDirect( _directCriticalMonster );
			_directCriticalMonster = null;
		}
		
		if( _directCriticalDeadMonster != null )
		{
			_directManager.addDirect( _directCriticalDeadMonster );
			_directCriticalDeadMonster = null;
		}
		
		// The manager is stepped only when directions may run, so pausing the menu freezes
		// directions in place.
		_directManager.control();
	}
	
	
    /// <summary>
    /// 右クリック
    /// </summary>
    /// <returns></returns>
    protected virtual bool _cbRightClick(CEvent cevent)
    {
        // A right click is handled exactly like a mouse-up.
        return _cbMouseUP(cevent);
    }


    /// <summary>
    /// マウスムーブ
    /// </summary>
    /// <returns></returns>
    protected virtual bool _cbMouseMove( CEvent cevent )
    {
        // Outside event mode the position is clamped to the 1024 x 576 stage; for example a stageX
        // of -5 becomes 0 and a stageY of 600 becomes 576.
        if (!_bEventMode)
        {
            MouseEvent mouseEvent = cevent as MouseEvent;
            AsPoint pos = new AsPoint( Mathf.Max( 0, Mathf.Min( 1024, mouseEvent.stageX ) ),
                                       Mathf.Max( 0, Mathf.Min( 576, mouseEvent.stageY ) ) );

            _creatureManager.mouseMove(pos);
            if (_battleRingStrategy != null)
            {
				// The battle ring sees mouse moves only during STEP_EXEC, and its return value
				// becomes the handler's result.
				bool isExecStep = (_phase == BattleBase.STEP_EXEC);
				if( isExecStep )
				{
					return _battleRingStrategy.mouseMove(_creatureManager);
				}
            }
        }
        return false;
    }

    /// <summary>
    /// マウスダウン
    /// </summary>
    /// <returns></returns>
    protected virtual bool _cbMouseDown( CEvent cevent )
    {
		// The monster under the cursor is looked up before any branching, using the cursor
		// position rather than the event position.
		bool isExecStep = (_phase == BattleBase.STEP_EXEC);
        BattleMonster monster = _creatureManager.searchMouseOnMonster(TargetCursor.getInstance().m_cursorPos, null, true);
		// Only the left half of the stage, 512 x 576, counts for ring interaction. Outside it, or
		// over a button, or outside STEP_EXEC, isExecStep becomes false.
		Rectangle rect = new Rectangle(0, 0, 512, 576);

        // 戦闘中かつ範囲内でボタン外なら反応する
        isExecStep = isExecStep
                  && rect.contains(TargetCursor.getInstance().m_cursorPos.x, TargetCursor.getInstance().m_cursorPos.y)
				  && !ButtonManager.getInstance().m_bOnButton;

        // A press on the battle ring bypasses the creature mouse-down entirely, so a monster does
        // not start dragging when the ring is pressed.
        bool isOnBattleRing = isExecStep && _battleRingStrategy != null && _battleRingStrategy.hitTest();

        //battleringボタンが押されて媚ボタンが押されたときモンスターがアクションを開始するので
        //カーソルでドラッグ開始していないことを判断してからモンスターをdrag開始するように
        if(!isOnBattleRing){

			if(_phase == BattleBase.STEP_EXEC)
			{
                // While paused or over a button the press is swallowed before the creature manager
                // sees it.
                if (_isInvalidMouseDownTiming())
                {
                    return false;
                }

				
				MouseEvent mouseEvent = cevent as MouseEvent;
                // The creature manager receives the event position clamped to the stage, for
                // example (1100, -3) becomes (1024, 0).
                AsPoint pos = new AsPoint( ZnUtils.limitNumber( mouseEvent.stageX, 0, 1024 ),
                                           ZnUtils.limitNumber( mouseEvent.stageY, 0, 576 )
                                        );
                _creatureManager.mouseDown( pos );

			}
			
			//モンスターがいなかったらドラッグ開始
			isExecStep = isExecStep && monster == null;
		}

        // バトルリングのmouseDown処理に逝く!
        if (_battleRingStrategy != null && isExecStep)
        {
			// The ring receives the press when it was hit, or when the press fell in the left half
			// on empty ground with no monster under the cursor.
			return _battleRingStrategy.mouseDown(_creatureManager); // バトルリング処理に飛ぶ
        }

        return false;
    }

    /// <summary>
    /// Any outstanding pause level or a press over a button makes mouse-down timing invalid.
    /// </summary>
    protected virtual bool _isInvalidMouseDownTiming()
    {
        // ポーズ中 or ボタン操作中はNG
        if (   _bPause
            || ButtonManager.getInstance().m_bOnButton)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// マウスアップ
    /// </summary>
    /// <returns></returns>
    protected virtual bool _cbMouseUP( CEvent cevent )
    {
        // Same clamp as in mouse move: x to 0..1024 and y to 0..576.
        MouseEvent mouseEvent = cevent as MouseEvent;
        AsPoint pos = new AsPoint( Mathf.Max( 0, Mathf.Min( 1024, mouseEvent.stageX ) ),
                                    Mathf.Max( 0, Mathf.Min( 576, mouseEvent.stageY ) ) );

		// The creature manager always gets the release, even in event mode, so a drag started
		// before an event still ends.
		_creatureManager.mouseUp(pos);
		// イベント中はマウスアップ処理を止める(ドラッグ処理と整合性をもたせる)
        if (!_bEventMode)
        {
			// Items, and the ring during STEP_EXEC, only get releases outside event mode.
			_itemManager.mouseUp(pos);
            if (_phase == STEP_EXEC && _battleRingStrategy != null)
            {
                return _battleRingStrategy.mouseUp(_creatureManager);
            }
        }
        return false;
    }
	
	protected virtual void _stopMotion()
	{
	}
	
	protected virtual void _playMotion()
	{
	}

    /// <summary>
    /// オプションウィンドウオープン
    /// </summary>
    protected virtual void _onOptWndStartOpen(CEvent cevent)
    {
        // Option windows push a system pause that still respects pause accept.
        // _setPauseAccept(false) later pops any that are left over.
        _pause(true, false, true);
    }

    /// <summary>
    /// オプションウィンドウクローズ
    /// </summary>
    protected virtual void _onOptWndEndClose(CEvent cevent)
    {
        _pause(false, false, true);
    }

    /// <summary>
    /// バトルオプションウィンドウオープン
    /// </summary>
    protected virtual void _onBattleOptWndStartOpen(CEvent cevent)
    {
        _pause(true, false, true);
    }

    /// <summary>
    /// バトルオプションウィンドウクローズ
    /// </summary>
    protected virtual void _onBattleOptWndEndClose(CEvent cevent)
    {
        _pause(false, false, true);
    }
    
    /// <summary>
    /// Same system pause pairing as the option windows; nothing in this class registers these two
    /// handlers.
    /// </summary>
    protected virtual void _onDQTwitterWndStartOpen(CEvent cevent)
    {
        _pause(true, false, true);
    }
    protected virtual void _onDQTwitterWndEndClose(CEvent cevent)
    {
        _pause(false, false, true);
    }
    
    /// <summary>
    /// ポーズ受付
    /// </summary>
    protected virtual void _setPauseAccept(bool bAccept)
    {
        // Only a real change of the flag does anything.
        if (_bPauseAccept != bAccept)
        {
            if (!bAccept)
            {
				_cancelInstantPause();
                if (_systemPauseCount > 0)
                {
                    // The flag is still true while this loop runs. If it were cleared first,
                    // _pause would reject every call without bIgnoreAccept, _systemPauseCount
                    // would never fall and the loop would not end.
                    while (_systemPauseCount > 0)
                    {
                        _pause(false, false, true);
                    }
                }
            }

            // From here on, ordinary pause requests are rejected until accept is turned on again.
            _bPauseAccept = bAccept;
        }
    }

    /// <summary>
    /// ポーズ処理
    /// </summary>
    protected virtual bool _pause(bool bPause, bool bIgnoreAccept = false, bool bSystemPause = false)
    {
        // Returns false and changes nothing when accept is off, unless the caller passes
        // bIgnoreAccept.
        if (!bIgnoreAccept && !_bPauseAccept)
        {
            return false;
        }

        // Counters change by one per call and are not clamped. An unmatched resume can drive them
        // below zero, and _bPause then stays false until enough pauses balance it.
        if (bPause)
        {
            _pauseCount++;
            if (bSystemPause)
            {
                _systemPauseCount++;
            }
        }
        else
        {
            _pauseCount--;
            if (bSystemPause)
            {
                _systemPauseCount--;
            }
        }

        // All four managers are told on every call, not only when the count crosses zero. With an
        // option window and the menu open the count is 2, and closing the window forwards
        // pause(false) while the battle stays paused with a count of 1.
        _battleParam.pause(bPause);
        _creatureManager.pause(bPause);
        _itemManager.pause(bPause);
        _effectManager.pause(bPause);

        return true;
    }
    /// <summary>
    /// ポーズ処理中
    /// </summary>
    protected virtual bool _bPause
    {
        // Paused while at least one pause level is outstanding.
        get { return _pauseCount > 0; }
    }

    /// <summary>
    /// 演出
    /// </summary>
    protected virtual void _cbDirectPause(CEvent cevent)
    {
        // Direction pauses ignore accept, so they still count after accept is turned off at game
        // end.
        _pause(true, true);
    }
    /// <summary>
    /// 演出
    /// </summary>
    protected virtual void _cbDirectEnd(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
        // Only directions that paused on start release a level, which keeps the pause and resume
        // calls paired.
        if ((ev.param as DirectBase).m_bPause)
        {
            _pause(false, true);
        }
    }

    /// <summary>
    /// 演出
    /// </summary>
    protected virtual void _cgDirectColorTrans(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
        ColorTransform colorTransform = ev.param as ColorTransform;
        // A null parameter is replaced by a fresh ColorTransform so creatures and background
        // return to their default colours.
        if (colorTransform == null)
        {
            // nullを渡すとデフォに戻す
            colorTransform = new ColorTransform();
        }

        // 色変え
        _creatureManager.setColorTransform(colorTransform);
        // The background receives the event target as its key, along with the value 100; the
        // background-colour event below passes 0 instead.
        _bgManager.setColorTransform(ev.target, colorTransform, 100);
    }
    /// <summary>
    /// 演出
    /// </summary>
    protected virtual void _onSetBackColor(CEvent cevent)
    {
        // param names the background part and paramSub carries the transform, which may be null.
        BattleEvent ev = cevent as BattleEvent;
        object paramName = ev.param;
        ColorTransform colorTransform = ev.paramSub as ColorTransform;

        // 背景色変え
        _bgManager.setColorTransform(paramName, colorTransform, 0);
    }
    /// <summary>
    /// スクロール開始
    /// </summary>
    protected virtual void _scrollStart()
    {
        _battleParam.StartScroll();
    }
    /// <summary>
    /// カメラ止める用
    /// </summary>
    protected virtual void _scrollBattleStop()
    {
        _battleParam.StopScroll();
        // Stopping the scroll also marks the battle as stopped for subclasses that read
        // _bBattleStop.
        _bBattleStop = true;
    }


    /// <summary>
    /// BG拡縮オフセットのコンロトール
    /// </summary>
    /// <param name="bBattling"></param>
    /// <param name="bChangeScale"></param>
    protected virtual void _controlBgScaleOffset( bool bBattling, bool bChangeScale )
    {
        // Does nothing until the background is loaded and creatures exist, and nothing while a
        // praise event is being checked.
        if ( _bgManager == null || !_bgManager.isLoaded() || _creatureManager == null || _battleParam.m_bCheckHometeEvent )
		{
            return;
		}

        if ( bBattling )
        {
            // During battle the camera offset comes from the monsters' spread and centre.
            _bgManager.setOffset( _calcBattleBgScaleOffset( bChangeScale ) );
        }
        else
        {
            // モンスターの視野幅を求めて
            float x = _creatureManager.getMonsterGlobalFieldLength(0);
            // 必要に応じてカメラ拡縮
            if ( bChangeScale )
            {
                // Outside battle only division 0's view width drives the scale, and the offset
                // returns to 0.
                _changeGameScreenScale( x, false, false );
            }
            // カメラオフセットを戻す
            _bgManager.setOffset( 0 );
        }
    }

    /// <summary>
    /// バトル中のカメラオフセットを得る
    /// </summary>
    /// <returns></returns>
    protected virtual float _calcBattleBgScaleOffset( bool bChangeScale )
    {
        // 全モンスターの左右移動範囲を求めて
        ArrayList moveRange = _creatureManager.getMonsterGlobalMinMax();
        // さらに全モンスターの中央(カメラ追従基準)を求めて
        float center = _creatureManager.getMonsterCenter();
        // 視野幅を求めて
        float farFieldLength = AScomp.toFloat( moveRange[1] ) - AScomp.toFloat( moveRange[0] ) + 48;
        // 必要に応じてカメラ拡縮
        if ( bChangeScale )
        {
            // The view width is the monsters' global min-to-max span plus 48. For example, a range
            // from 100 to 500 gives 448.
            _changeGameScreenScale( farFieldLength, true, true );
        }
        // 現在の奥ゾーンの道幅を求めて
        float roadWidth = _bgManager.getCenterRoad();
        // カメラオフセットを得る
        float cameraOffset = (center - roadWidth*1.2f);
        // 最小は0
        if ( cameraOffset < 0 )
        {
            // The offset is the monster centre minus 1.2 times the road width: a centre of 600
            // with a road of 400 gives 120, while a centre of 400 gives -80, clamped here to 0.
            cameraOffset = 0;
        }
        // 返却
        return cameraOffset;
    }
    
    /// <summary>
    /// ゲーム画面の拡縮調整
    /// </summary>
    /// <param name="pos">ターゲットスクロールサイズ</param>
    protected virtual void _changeGameScreenScale( float pos, bool bOutScreen, bool bBattling )
    {
        // イベントがカメラ制御しているときにスケール処理に入らせない
        if ( _bEventCameraStop || _battleParam.m_bCheckHometeEvent )
        {
            // Camera control by an event, or a praise event being checked, leaves the scale
            // untouched.
            return;
        }

        // 拡縮判定に使う値をクランプ
        float tPos = Mathf.Max( 307.2f, Mathf.Min( 921.6f, pos ) );
        // 0 - 614.4 の拡縮候補ゾーンに置き換え
        tPos -= 307.2f;
        // 現在対象値のゾーン係数から補間
        tPos = Interpolate.GetF( 0, AScomp.toInt( 614.4 ), 0, 1.0f, 0, AScomp.toInt( tPos ) );
        // 背景演出中なので残りわずかまで軽減
        if ( _bBgScaleOff )
        {
            // The width is clamped to 307.2..921.6, shifted to 0..614.4 and mapped through
            // Interpolate.GetF onto 0..1. A width of 307.2 or less gives 0 and the full base
            // scale. While the background effect runs, the factor is forced to 0.02, so the offset
            // becomes 0.0048, or 0.0072 off-screen.
            tPos = 0.02f;
        }
        // 最大オフセット
        float offset = ( tPos * 0.3f );
        // The maximum offset is factor x 0.3 x 0.8, so a factor of 1 gives 0.24, and 0.36 after
        // the off-screen multiplier below.
        offset = offset * 0.8f;

        // 画面外判定はさらに広く
        if ( bOutScreen )
        {
            offset = offset * 1.5f;
        }

        // The scale is 1.5 minus the offset in battle and 1.25 minus it outside. For example, a
        // factor of 1 off-screen in battle gives 1.5 - 0.36 = 1.14.
        _bgManager.setScale( bBattling ? 1.5f - offset : 1.25f - offset );
    }

    /// <summary>
    /// エンカウント演出を決定する
    /// </summary>
    /// <returns>表示文字列</returns>
    protected virtual string _decideEncountName(ArrayList aProfMons)
    {
        // The base always passes -1 as the second argument.
        return _creatureManager.decideEncountName(aProfMons, -1);
    }

    protected virtual ArrayList _monsKillInfoEncod(ArrayList aKillInfo)
    {
        return _creatureManager.monsKillInfoEncod( aKillInfo );
    }

	/*
	*	バトル開始直後
	*/
    protected virtual void _cbBattleStart()
    {
        // Called by the creature manager when the battle starts, to reset the item manager's log
        // parameters.
        _itemManager.LogParamInit();
    }

    /// <summary>
    /// バトル終了
    /// </summary>
    /// <param name="status">CreatureManager.EndStatus</param>
    protected virtual void _cbBattleEnd(int status)
    {
    }

    /// <summary>
    /// メッセージ
    /// </summary>
    protected virtual void _cbMessage(CEvent cevent)
    {
        AppEvent appEvent = cevent as AppEvent;
        // Message events carry the text in param, and it goes straight to the log display.
        addLogMessage(appEvent.param as string);
    }

    /// <summary>
    /// ログに追加
    /// </summary>
    public void addLogMessage(string message)
    {
        // Requires _logDisp, which _createUi creates; messages arriving before the UI exists would
        // fail.
        _logDisp.addMessage(message);
    }

    /// <summary>
    /// モンスタードラッグ開始(入室)
    /// </summary>
    protected virtual void _cbMonsStartDrag(CEvent cevent)
    {
        // The drag flag is set before the subclass hook runs, so the hook already sees it.
        _bMonsterDrag = true;

        _dragStartMonster();
    }
    /// <summary>
    /// モンスタードラッグ終了
    /// </summary>
    protected virtual void _cbMonsEndDrag(CEvent cevent)
    {
        _bMonsterDrag = false;

        _dragEndMonster();
    }
    /// <summary>
    /// モンスタードラッグ移動
    /// </summary>
    protected virtual void _cbMonsMoveDrag(CEvent cevent)
    {
        _dragMoveMonster();
    }
    /// <summary>
    /// モンスター運搬完了
    /// </summary>
    protected virtual void _cbMonsEndLanding(CEvent cevent)
    {
        _landingMonster();
    }

    protected virtual void _dragStartMonster()
    {
    }
    protected virtual void _dragEndMonster()
    {
    }
    protected virtual void _dragMoveMonster()
    {
    }
    protected virtual void _landingMonster()
    {
    }

    /// <summary>
    /// モンスターが死亡した
    /// </summary>
    public void _cbDeadMonster(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
        // Deaths arriving while a death direction is still pending are added to it, so several
        // deaths between two direction updates share one direction.
        if (_directDeadMonster == null)
        {
            // While the direction manager is in pause mode, a first death does not create a
            // direction and the event is dropped.
            if (_directManager.isPauseMode())
            {
                return;
            }

            _directDeadMonster = _createDirectDeadMonster(ev.param as BattleMonster, ev.paramSub as BattleMonster);
        }
        else
        {
            // param is the dead monster and paramSub the attacker, as in the create call.
            _directDeadMonster.addMonster(ev.param as BattleMonster, ev.paramSub as BattleMonster);
        }
    }
    /// <summary>
    /// モンスターが死亡した演出生成
    /// </summary>
    protected virtual DirectDeadMonster _createDirectDeadMonster(BattleMonster deadMons, BattleMonster attackMons)
    {
        return new DirectDeadMonster(_creatureManager, deadMons, attackMons);
    }
    /// <summary>
    /// モンスターが止めを刺された
    /// </summary>
    public void _cbCriticalMonster(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
        // Only the first critical event before the next direction update counts; later ones are
        // ignored until _directControl hands this one over.
        if (_directCriticalMonster == null)
        {
            _directCriticalMonster = _createDirectCriticalMonster(ev.param as BattleMonster, ev.paramSub as BattleMonster);
        }
    }
    /// <summary>
    /// モンスターが止めを刺された演出生成
    /// </summary>
    protected virtual DirectCriticalMonster _createDirectCriticalMonster(BattleMonster deadMons, BattleMonster attackMons)
    {
        return new DirectCriticalMonster(_creatureManager, deadMons, attackMons);
    }
    
    /// <summary>
    /// モンスター複数が止めを刺され複数が死亡した
    /// </summary>
    public void _cbCriticalDeadMonster(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
        // Unlike the single critical case, further events are merged into the pending direction.
        if (_directCriticalDeadMonster == null)
        {
            _directCriticalDeadMonster = _createDirectCriticalDeadMonster( ev.param as BattleMonster, ev.paramSub as BattleMonster );
        }
        else
        {
            _directCriticalDeadMonster.addMonster( ev.param as BattleMonster, ev.paramSub as BattleMonster );
        }
    }
    /// <summary>
    /// モンスターが止めを刺された演出生成
    /// </summary>
    protected virtual DirectCriticalDeadMonster _createDirectCriticalDeadMonster(BattleMonster deadMons, BattleMonster attackMons)
    {
        return new DirectCriticalDeadMonster(_creatureManager, deadMons, attackMons);
    }
    
    protected virtual void _cbActionStart(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
        // The monster starting an action is made to wait through the creature manager.
        _creatureManager.waitAction(ev.param as BattleMonster);
    }
    protected virtual void _cbActionEnd(CEvent cevent)
    {
    }

    /// <summary>
    /// フェードイン
    /// </summary>
    protected virtual void _cbDirectFadeIn(CEvent cevent)
    {
        BattleEvent battleEvent = cevent as BattleEvent;
        // The fade wait gets the monster and a frame count from paramSub, and its callback makes
        // the same monster wait once the fade direction finishes.
        _directManager.addDirect(new DirectFadeWait(_creatureManager, battleEvent.param as BattleMonster, AScomp.toInt(battleEvent.paramSub), () =>
        {
            _creatureManager.waitAction(battleEvent.param as BattleMonster);
        }));
    }
    protected virtual void _cbDirectFadeEnd(CEvent cevent)
    {
    }
    protected virtual void _cbDirectFadeCancel(CEvent cevent)
    {
    }

    protected virtual void _cbItemGet(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
        ItemBase item = ev.param as ItemBase;

        // Every pickup shows the get effect at the item's global position, with a treasure variant
        // when the item is a box.
        _effectManager.addEffect(new EffectItemGet(_battleParam.m_sprEffectFront, item.m_globalPos, item.m_info.m_bTreasure));

		// ゴールド処理は直接加算する
        if (item.m_info.m_bGold)
        {
            // Gold goes straight into the result total with no log message. Gold is checked before
            // treasure, so an item flagged as both counts as gold.
            _battleParam.m_resultParam.m_gold += item.m_info.m_numGold;
        }
        else if(item.m_info.m_bTreasure)
        {
            // Treasure boxes go into the field treasure list; everything else becomes an ordinary
            // item.
            _addTreasureBox(item);
        }
        else
        {
            _addItem(item);
        }
    }
    // アイテム追加
    protected virtual void _addItem(ItemBase item)
    {
        // The item info is added to the result list and a log line is built by replacing every
        // "/item/" token, global flag "g", with the item's name.
        _battleParam.m_resultParam.m_aItemList.Add( item.m_info );


        // 「XXを拾った」
        string log = MessageManager.getInstance().getMessage(1021);
        log = AScomp.replace(log, new RegexPack("/item/", "g"), ProfileSystem.m_pItemDataManager.getItemNameFromSpec(item.m_info.m_spec));
        addLogMessage(log);
    }

    //アイテムの特殊処理 Treasure.
    protected virtual void _addTreasureBox(ItemBase item)
    {
        // The box info is stored for the result, and the log line is used as returned, with no
        // name substitution.
        _battleParam.m_resultParam.m_aFieldTreasureBox.Add( item.m_info );

        // 「XXを拾った」
        string log = MessageManager.getInstance().getMessage(PROCESS_ID_DEBUG_SCROLL_VIEW);
        addLogMessage(log);
    }


    /// <summary>
    /// イベントシステムの初期化
    /// </summary>
    protected virtual void _setupEventSystem()
    {
    }
    /// <summary>
    /// イベントシステムの開放
    /// </summary>
    protected virtual void _teardownEventSystem()
    {
        // Undoes the temporary event registrations and the byte-code cache that _stepLoading
        // requested.
        EventScriptManager.getInstance().allUnregisterTemporaryInfos(); // イベント情報の登録を削除
        EventScriptManager.getInstance().allClearByteCodeCache();// キャッしているコードを削除.
    }


    /// <summary>
    /// イベントスクリプトの終了.
    /// </summary>
    protected virtual void _cbEndEventScriptCommon(int value)
    {
        // Ending any event script clears the praise-event flag, which re-enables background
        // scaling, and leaves event mode.
        _battleParam.m_bCheckHometeEvent = false;
        _setEventMode(false);
    }

    /// <summary>
    /// イベントモードを設定する
    /// </summary>
    protected virtual void _setEventMode(bool val)
    {
        // Only a real change does anything, so repeated calls with the same value have no side
        // effects.
        if (_bEventMode != val)
        {
            _bEventMode = val;
            _bEventCameraStop = val;
            // Box pickup and encounters are off during events and on again afterwards.
            // _fieldManager is dereferenced directly, so event mode must not change before
            // _createFieldManager has run.
            _battleParam.m_bEnableTakeBox = !_bEventMode;
            _creatureManager.setEventMode(_bEventMode);
            _fieldManager.setEnableEncount(!_bEventMode);
            _setUiEventMode( _bEventMode );
            // Events always run at normal speed (1); leaving an event restores the parade
            // acceleration scale.
            ASutil.GetMainBehaviour().accelerateFrame = (!_bEventMode) ? ProfileSystem.m_profileBattle.m_paradeAccelerateScale : 1;
        }
    }

    /// <summary>
    /// キーボード入力
    /// </summary>
    private bool _cbKeyBoardUp(CEvent cevent)
    {
        KeyboardEventArk keyboard = cevent as KeyboardEventArk;
        // Input is dropped outside the battle phase. Both keyboard callbacks return false whether
        // or not they handled the key.
        if( !_bKeyboard )
        {
            return false;
        }

        _keyUp( keyboard.keyCode, keyboard.ctrlKey ); 

        return false;
    }
    /// <summary>
    /// キーボード入力
    /// </summary>
    private bool _cbKeyBoardDown(CEvent cevent)
    {
        KeyboardEventArk keyboard = cevent as KeyboardEventArk;
        if( !_bKeyboard )
        {
            return false;
        }

        _keyDown( keyboard.keyCode, keyboard.ctrlKey ); 

        return false;
    }
    protected virtual void _keyUp( KeyCode keyCode, bool ctrlKey )
    {
        switch ( keyCode )
        {
            // Releasing Space closes the pause menu if it is open.
            case KeyCode.Space:
                if (_pauseMenu != null)
                {
                    _pauseMenu.changePause(false);
                }
                break;

            default:break;
        }
    }
    protected virtual void _keyDown( KeyCode keyCode, bool ctrlKey )
    {
    }

	protected	virtual void	_onInstantPause(CEvent cevent)
	{
        BattleEvent ev = cevent as BattleEvent;
        // The event param is read as a frame count and replaces any budget already set.
        _requestInstantPause(AScomp.toInt(ev.param));
	}

    protected virtual void _requestInstantPause(int frame)
    {
        // A request only stores the budget; the pause itself starts on the next control() tick.
        _instantPauseFrame = frame;
    }

	protected	virtual void	_controlInstantPause()
	{
		// Any non-zero budget starts the pause, including a negative one.
		if( _bInstantPause == false &&
			_instantPauseFrame != 0 )
		{
			_bInstantPause = true;
			_pause(true);
		}
		// Countdown uses the frames that actually passed, so acceleration shortens the wall time.
		// A budget of 30 with 2 frames per tick ends after 15 ticks. A negative budget skips this
		// block and stays paused until _cancelInstantPause.
		if( _bInstantPause == true &&
			_instantPauseFrame >= 0 )
		{
			// Reaching zero or below releases the pause and resets the budget to 0.
			_instantPauseFrame -= ASutil.GetProgressFrame();
			if( _instantPauseFrame <= 0 )
			{
				_bInstantPause = false;
				_instantPauseFrame = 0;
				_pause(false);		
			}
		}
	}
	
	protected virtual void _cancelInstantPause()
	{
		// The pause is released only when one is held, but the budget is always cleared, so a
		// request that has not started yet is dropped too.
		if( _bInstantPause == true)
		{
			_bInstantPause = false;
			_pause(false);
		}
		_instantPauseFrame = 0;
	}






	/// <summary>
	/// バトル用UIの表示リストを生成.
	/// </summary>
	protected	virtual	pumpkin.display.Sprite	_createCaptureResult()
	{
		pumpkin.display.Sprite sprCapture = new	pumpkin.display.Sprite();

		ArrayList	indexAry = new	ArrayList( new	int[]{
			3,
			4,
			5,
			6,
			7,
			8,
			9,
			10,
			13,
			14,
		} );
		for (int i = 0; i < indexAry.Count; i++)
		{
			int index = (int)indexAry[i];
			_priority.getPriorityMc(index).visible = false;
		}
		_battleParam.m_depthField.dispEnable( false );

		for (int i = 0; i < indexAry.Count; i++)
		{
			int index = (int)indexAry[i];
			_priority.getPriorityMc(index).visible = true;
		}
		return sprCapture;
	}


    #region : UI

    protected virtual ArrayList _getUiRegisterFilePathAry()
    {
        // The UI files are returned for _stepLoading's preload list, so they are loaded before
        // _createUi needs them.
        ArrayList aFileName = new ArrayList();

        aFileName.AddRange( BattlePauseMenu.getRegistFileNameArray() );
        aFileName.AddRange( HpAlmostCommand.getRegistFileNames() );
        aFileName.Add( BattleLogDisp.getSwfPath() );

        return aFileName;
    }

    protected virtual void _createUi()
	{
        // The pause menu is built first because the gold display takes it as a constructor
        // argument.
        _createPauseMenu();
        _goldDisp = new BattleGoldDisp( _battleParam, _pauseMenu );
        _logDisp = _createBattleLog();
        // The low-HP command sits on priority layer 112 and BattleParam's sprite 119; whether
        // healing is allowed comes from the journey profile.
        _hpAlmostCommand = new HpAlmostCommand( _priority.getPriorityMc( 112 ), _battleParam.getPrioritySpr( 119 ), _cbAlmostCommand, _battleParam.m_profJourney.m_bUseHeal );
		
        // BBSの開始と生成
        ProcessMain.getInstance().m_teamBBS.start(
          _priority.getPriorityMc(113)
        , ButtonManager.getInstance()
        , ProcessMain.TeamBBSAdapter.DISP_TYPE.PARADE
        , (pause) => { _cbBBSChangePauseMenu(pause); }
        );
        // The BBS is started but left disabled; it is enabled when the pause menu closes or the UI
        // is enabled.
        ProcessMain.getInstance().m_teamBBS.enable(false);
    }

    protected virtual IBattleLogDisp _createBattleLog()
    {
        // The log display goes on priority layer 103; subclasses may return another
        // IBattleLogDisp.
        return new BattleLogDisp( _priority.getPriorityMc( 103 ) );
    }
    protected virtual void _createStrategy( MovieClip baseMc )
	{
        // The ring uses layers 121 and 10 and the field sprite, and shares _cbChangePauseMenu with
        // the pause menu so both go through the same pause path.
        _battleRingStrategy = new BattleRingStrategy(baseMc
        , _priority.getPriorityMc(121)
        , _priority.getPriorityMc(10)
        , _battleParam.m_sprField
        , _cbChangePauseMenu);
	}
	protected virtual void _createPauseMenu()
    {
        _pauseMenu = new BattlePauseMenu( _battleParam, _creatureManager, _cbChangePauseMenu );
    }
	protected virtual void _releaseUi()
	{
        // The BBS is released first, then every UI object that exists is released and nulled.
        ProcessMain.getInstance().m_teamBBS.release();

        if (_battleRingStrategy != null)
        {
            _battleRingStrategy.release();
            _battleRingStrategy = null;
        }

        if (_logDisp != null)
        {
            _logDisp.release();
            _logDisp = null;
        }
        if (_goldDisp != null)
        {
            _goldDisp.release();
            _goldDisp = null;
        }
        if (_hpAlmostCommand != null)
        {
            _hpAlmostCommand.release();
            _hpAlmostCommand = null;
        }

		if( _pauseMenu != null )
		{
			_pauseMenu.release();
			_pauseMenu = null;
		}

        if (_nextWnd != null)
        {
            _nextWnd.Release();
            _nextWnd = null;
        }

        // The next button movie clip has no release call here; it is only detached from its
        // parent.
        if( _nextBtnMc != null )
        {
            if( _nextBtnMc.parent != null )
            {
                _nextBtnMc.parent.removeChild( _nextBtnMc );
            }

            _nextBtnMc = null;
        }
	}

    protected virtual void _controlUi()
    {
        // Each UI part is updated only if it exists, so this is safe to call before _createUi.
        if( _pauseMenu != null)
        {
            _pauseMenu.control();
        }
        if (_hpAlmostCommand != null)
        {
            _hpAlmostCommand.control();
        }
        if (_goldDisp != null)
        {
            _goldDisp.control();
        }
        if (_logDisp != null)
        {
            _logDisp.control();
        }
        if (_battleRingStrategy != null)
        {
            _battleRingStrategy.control();
        }
    }

    protected virtual void _procUiStageOut()
    {
    }
    protected virtual void _procUiPauseMenu( bool bPause )
    {
        // Opening the pause menu disables the rest of the UI, and closing it enables it again.
        _setUiEnable( !bPause );
    }

    protected virtual void _setUiShow(bool bShow)
    {
        _pauseMenu.showPauseButton(bShow);
		// The low-HP command is shown only when shown UI is requested and the parade rule allows
		// the herb whose spec id is 0; hiding always wins.
		_hpAlmostCommand.m_bShow = bShow ? _battleParam.m_paradeRule.canUseHerb(ItemSpec.getSpecFromId(0)) : false;
        // Hiding also force-closes the battle ring.
        if (_battleRingStrategy != null && !bShow)
        {
            _battleRingStrategy.forceClose();
        }
        ProcessMain.getInstance().m_teamBBS.show(bShow);
        
    }
    protected virtual void _setUiEnable(bool bEnable)
    {
        _pauseMenu.setEnable(bEnable);
        _hpAlmostCommand.m_bEnable = bEnable ? _battleParam.m_paradeRule.canUseHerb(ItemSpec.getSpecFromId(0)) : false;
        // Skipped once the ring has changed the pause itself, so its own pause state is not
        // overridden.
        if (_battleRingStrategy != null && !_battleRingStrategy.m_bPauseChanged)
        {
            _battleRingStrategy.m_bEnabled = bEnable;
        }
        ProcessMain.getInstance().m_teamBBS.enable(bEnable);
    }
    protected virtual void _setUiEventMode( bool bEventMode )
    {
        // Event mode hides the BBS and disables the ring unless the ring has changed the pause
        // itself.
        _pauseMenu.setEventMode( bEventMode );
        _hpAlmostCommand.m_bEventMode = bEventMode;
        if (_battleRingStrategy != null && !_battleRingStrategy.m_bPauseChanged)
        {
            _battleRingStrategy.m_bEnabled = !bEventMode;
        }
        ProcessMain.getInstance().m_teamBBS.show(!bEventMode);
    }

    /// <summary>
    /// ポーズメニューが変わった時の処理
    /// </summary>
    /// <param name="bPause"></param>
    protected virtual void _cbChangePauseMenu(bool bPause)
    {
        // リザルト中はスルー
        if (_phase == STEP_END_WAIT || _phase == STEP_GAME_END)
        {
            // During end wait and game end, pause-menu changes are ignored, so nothing can pause
            // the end sequence.
            return;
        }

        _procUiPauseMenu(bPause);

        _battleParam.m_bMenuPause = bPause;
        // A release with a null position goes to the creature manager whenever the menu state
        // changes.
        _creatureManager.mouseUp(null);

        _directManager.setPauseMenu(bPause);

        if (!bPause)
        {
            // Closing the menu restarts the team BBS on layer 113 and shows and enables it,
            // reusing the same callback as _createUi.
            ProcessMain.getInstance().m_teamBBS.start(
              _priority.getPriorityMc(113)
            , ButtonManager.getInstance()
            , ProcessMain.TeamBBSAdapter.DISP_TYPE.PARADE
            , (pause) => { _cbBBSChangePauseMenu(pause); }
            ).show(true).enable(true);
        }
        // The pause request respects pause accept, while BattleParam's menu flag and the direction
        // manager are updated regardless.
        _pause(bPause);

		//パレードアクセル（ポーズメニュー開くとパレードアクセル終了しているとおかしいので代入に）
		ASutil.GetMainBehaviour().accelerateFrame = (!bPause) ? ProfileSystem.m_profileBattle.m_paradeAccelerateScale : 1;
    }

    protected virtual void _cbBBSChangePauseMenu(bool bPause)
    {
        // BBS pauses are counted before the shared handler runs, so a net balance remains for
        // _adjustBBSPauseCount to unwind.
        _bbsPauseCount += bPause ? 1 : -1;
        _cbChangePauseMenu(bPause);
    }
    protected virtual void _adjustBBSPauseCount()
    {
        // A balance of +2 leads to two resumes; a balance of -1 leads to one extra pause. The
        // count ends at 0 either way.
        if (0 < _bbsPauseCount)
        {
            while (0 < _bbsPauseCount)
            {
                _pause(false);
                _bbsPauseCount--;
            }
        }
        else
        {
            while (_bbsPauseCount < 0)
            {
                _pause(true);
                _bbsPauseCount++;
            }
        }
        _bbsPauseCount = 0;
    }

    private void _cbAlmostCommand(bool bExec)
    {
        // On execute, the command acts on division 0's living monsters.
        if (bExec)
        {
            // 行動した場合は元のメニューに戻して戦闘続行
            if (_hpAlmostCommand.doHpAlmost(_creatureManager.getAliveMonsters(0), _creatureManager, _battleParam, _effectManager))
            {
                // When the command acted, the pause-menu path is called with true.
                _cbChangePauseMenu(true);
            }
            // 回復剤足りないかワザ縛りだった場合
            else
            {
                // When it could not act, the command is re-enabled only if the parade rule still
                // allows the herb.
                _hpAlmostCommand.m_bEnable = true && _battleParam.m_paradeRule.canUseHerb(ItemSpec.getSpecFromId(0));
            }
        }
        else
        {
            // Cancelling closes the pause menu and resumes the battle.
            _cbChangePauseMenu(false);
        }
    }
    #endregion

    /// <summary>
    /// モンスターを呼び出す
    /// </summary>
    protected virtual void _cbCallMons(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
		// The summoner arrives in param and the optional extra parameters in paramSub.
		_createCallMonster(ev, ev.param as BattleMonster, ev.paramSub as Hashtable);
    }
    
	/// <summary>
	/// 呼び出しモンスター生成.
	/// </summary>
    protected virtual ProfileMonster _createCallMonster(BattleEvent battleEvent, BattleMonster monster, Hashtable param = null)
    {
        // The species to summon comes from the summoner's species profile; any level in the pool
        // matches.
        int speciesId = monster.m_profMons.m_profSpecies.m_callMons;
        ProfileMonster callMons = _addMonsBySkill( _aCallMonster, speciesId );
        AsPoint pos = _createCallMonsterPos();
        return _callMonster(callMons, pos);
    }
    /// <summary>
    /// 呼び出しモンスターの登場位置
    /// </summary>
    protected virtual AsPoint _createCallMonsterPos()
    {
        // 画面座標から視野の座標を求めて

        int farFieldMin = 812;
        // x is random between 812 and the upper bound and then divided by the background scale, so
        // a scale of 1.25 multiplies it by 0.8. y is random between 288 and the near background
        // line.
        AsPoint pos = new AsPoint( (farFieldMin + ( PROCESS_ID_DEBUG_MONSTER_LIST - farFieldMin ) * UnityEngine.Random.value) * ( 1.0f/_bgManager.m_scale ) //x
                                 , ( 288 + ( BattleConfig.BATTLE_BACKGROUND_NEAR - 288 ) * UnityEngine.Random.value) ); //y

        return new AsPoint( pos.x, pos.y );
    }
    /// <summary>
    /// 呼び出しモンスターの登場処理
    /// </summary>
    protected virtual ProfileMonster _callMonster( ProfileMonster profMons, AsPoint pos )
    {
        // An empty pool logs message 448 through the message handler and returns null, so callers
        // must accept a failed summon.
        if (profMons == null)
        {
            string noCallLog = Printf.printf(MessageManager.getInstance().getMessage(448));
            _cbMessage(new AppEvent("APPEVENT_MESSAGE", noCallLog));
            return null;
        }

        // 座標計算 描画順で隠れたら元も子もないので、ずらす
        profMons.m_formationPos = new AsPoint( pos.x + _bgManager.m_bgInfo.m_scrollPos, pos.y );

        // 作成と登場
        BattleMonster monster = _creatureManager.createEnemyMonster(profMons, true);
        // The monster is created hidden; the outbreak direction is queued with its profile.
        monster.visible(false);
        _setCallMonsterParam(monster);

        
        string nick = profMons.m_nick;
        // Spaces are removed from the nickname before it is placed into message 447.
        string nickEdit = AScomp.replace(nick, " ", "");
        string log = Printf.printf(MessageManager.getInstance().getMessage(447), nickEdit);
        _directManager.addDirect(new DirectQuestOutBreak(_creatureManager, new ArrayList { profMons }, log));
        return profMons; //呼出成功
    }

    /// <summary>
    /// モンスターを分裂させる
    /// </summary>
    protected virtual void _cbSplitMons(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
        Hashtable param = ev.param as Hashtable;
        // The split event carries a Hashtable with the monster, trait id and attacker id; the
        // attacker id is passed on but not used by the base split.
        _createSplitMonster(ev, param["mons"] as BattleMonster, AScomp.toInt(param["traitId"]), AScomp.toInt(param["attackMonsId"]), ev.paramSub as Hashtable);
    }

    /// <summary>
    /// 分裂モンスター生成
    /// </summary>
    protected virtual ProfileMonster _createSplitMonster(BattleEvent battleEvent, BattleMonster fromMons, int traitId, int attackMonsId, Hashtable param = null)
    {
        // Splitting looks for the same species at the source monster's level, so only a profile
        // with a matching level can be used.
        int speciesId = fromMons.m_profMons.m_profSpecies.m_speciesId;
        ProfileMonster splitMons = _addMonsBySkill( _aSplitMonster, speciesId, fromMons.m_level );
		return _splitMonster(fromMons, splitMons, traitId);
	}

	/// <summary>
	/// 分裂モンスターの登場処理.
	/// </summary>
	protected	virtual	ProfileMonster	_splitMonster( BattleMonster fromMons, ProfileMonster profMons, int traitId )
	{
		// An exhausted pool only writes a debug log and returns null.
		if (profMons == null)
		{
			Debug.Log("これ以上分裂できないよ : " + fromMons.m_nick);
			return null;
		}
		
		// 座標計算 描画順で隠れたら元も子もないので、ずらす
		profMons.m_formationPos = new AsPoint( fromMons.m_posX, fromMons.m_posY );

		// The new monster is created at the source's formation position and then takes the
		// source's position and current HP.
		BattleMonster monster = _creatureManager.createEnemyMonster(profMons, true);
		monster.m_pos = fromMons.m_pos;
		monster.m_status.m_hp = fromMons.m_hp;
		// The 2-pixel step down keeps the copy from sorting behind the original in the depth
		// order.
		monster.m_posY += 2;
		_setCallMonsterParam(monster);
		
		string nick = fromMons.m_nick;
		string nickEdit = AScomp.replace(nick, " ", "");
		string trait = SkillManager.getInstance().traitId2Name(traitId);
		
		//	『__』が分裂した
		string log = Printf.printf(MessageManager.getInstance().getMessage(449), nickEdit, trait);
		
		// Placeholders named "monster" and "trait" in the message are also replaced by the trimmed
		// nickname and the trait name.
		log = log.Replace("monster", nickEdit);
		log = log.Replace("trait", SkillManager.getInstance().traitId2Name(traitId));
		
		_directManager.addDirect(new DirectQuestSplitMons(_creatureManager, profMons, log));
		
		return profMons; //分裂成功
	}

    protected virtual void _cbReturnExclude(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
        BattleMonster mons = ev.param as BattleMonster;
        // Shows message 1030 over the returning monster for Config.CONDITION_MSG_FRAME frames,
        // through that monster's own manager.
        DebugUtil.assert(mons != null, "復帰モンスターの情報が無い - BattleBase._cbReturnExclude");

        // 「…に参加中」
        string log = MessageManager.getInstance().getMessage(1030);
        EffectMonsMessage effect = new EffectMonsMessage(mons, mons.m_manager.m_battleParam.m_sprEffectFront, log, 0f, Config.CONDITION_MSG_FRAME);
        mons.m_manager.m_effectManager.addEffect(effect);
    }
    protected virtual void _cbRevive(CEvent cevent)
    {
        BattleEvent ev = cevent as BattleEvent;
        DirectQuestReviveParam param = ev.param as DirectQuestReviveParam;
        // The revival direction needs a DirectQuestReviveParam in the event param.
        DebugUtil.assert(param != null, "蘇生の為の情報がない - BattleBase");

        _directManager.addDirect(new DirectQuestRevive(param));
    }

    /// <summary>
    /// コール用モンスター初期化
    /// </summary>
    protected virtual void _setCallMonsterParam(BattleMonster monster)
    {
    }

    protected virtual ProfileMonster _addMonsBySkill( ArrayList aMons, int id, int lv = -1 )
    {
        // Finds and removes in one step: the first matching profile is taken out of the pool, or
        // null is returned.
        return _getMonsterProfileInArray( aMons, _getMonsterIdxInArray( aMons, id, lv ) );
    }
    
    protected virtual ProfileMonster _getMonsterProfileInArray( ArrayList aMons, int idx )
    {
        ProfileMonster profile = null;
        // An index of -1 means no match and leaves the pool unchanged.
        if ( idx != -1 )
        {
            profile = aMons[idx] as ProfileMonster;
            // Removing the entry makes each pooled profile usable once only.
            AScomp.splice( aMons, idx, 1, null );
        }
        return profile;
    }

    protected virtual int _getMonsterIdxInArray( ArrayList aMons, int id, int lv = -1 )
    {
        // Returns the first match in list order. With a pool of [A species 5 level 3, B species 5
        // level 7], id 5 with level 7 gives index 1, and level -1 gives 0.
        for ( int i = 0; i < aMons.Count; i++ )
        {
            if ( (aMons[i] as ProfileMonster).m_speciesId == id )
            {
                // A level of -1 matches any level.
                if ( lv == -1 || lv == (aMons[i] as ProfileMonster).m_level )
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 緊張値追加 自分のパッシブスキルがかかっていたら加算 イベントクリア時とクエスト失敗後用につき冒険中は停止
    /// </summary>
    /// <param name="division">0 自分のモンスター 1 敵モンスター</param>
    protected virtual void _addPassiveEncountTension(int division)
    {
        // Nothing happens unless passive skills are enabled in BattleParam.
        if (_battleParam.m_bEnablePassiveSkill)
        {
            ArrayList aLiveMons = _creatureManager.getAliveMonsters(division);
            foreach (BattleMonster monster in aLiveMons)
            {
                int oldTension = monster.m_tensionValue;
                // The passive skill returns the new tension value, and only the difference is
                // added. For example, 20 raised to 35 adds 15.
                int newTension = monster.m_profMons.m_passiveSkill.calcEncountTension(oldTension, monster, aLiveMons); // 上げた後の値
                int addTension = newTension - oldTension;
                monster.addTension(addTension);
            }
        }
    }
    
    protected void _controlCheckFps()
    {
        // Every 100 frames the elapsed time is divided by 100. A span of 1800 gives 18, which
        // replaces _fps if it is lower, and then the sample restarts.
        _fpsCount++;
        if (_fpsCount == 100)
        {
            AsDate date = new AsDate();
            // The division uses the frame count before the reset below, which is always 100 at
            // this point.
            float tFps = AScomp.toFloat(date.getTime() - _fpsTime) / _fpsCount;
            if (_fps > tFps)
            {
                _fps = tFps;
            }

            _fpsTime = date.getTime();
            _fpsCount = 0;
        }
    }

    public static string[] m_aPreloadFileName
    {
        get
        {
            // Static list of assets for preloading a battle from outside this class, built afresh
            // on each read.
            string[] aFileName = new string[] 
            {
                "Event/Chr/Hand.swf",
                "UserInterface/UI_BriefingWindow.swf",
                // SE用
                            "se/SE_ARROW.akb",
                            "se/SE_ATTACK_ENEMY.akb",
                            "se/SE_ATTACK_PLAYER.akb",
                            "se/SE_BOARD_ROTATE.akb",
                            "se/SE_DAMAGE_ENEMY.akb",
                            "se/SE_DAMAGE_ENEMY2.akb",
                            "se/SE_DAMAGE_PLAYER.akb",
                            "se/SE_DAMAGE_PLAYER2.akb",
                            "se/SE_DASH.akb",
                            "se/SE_DOWN.akb",
                            "se/SE_ENCHANT.akb",
                            "se/SE_ENCHANT2.akb",
                            "se/SE_ENCOUNT.akb",
                            "se/SE_EQUEST_INFO_OPEN.akb",
                            "se/SE_ESCAPE_ENEMY.akb",
                            "se/SE_EXP_UP.akb",
                            "se/SE_GOLD_DROP.akb",
                            "se/SE_GOLD_GET.akb",
                            "se/SE_GRAB_END.akb",
                            "se/SE_GRAB_START.akb",
                            "se/SE_HAPPY.akb",
                            "se/SE_HEAL.akb",
                            "se/SE_HOMETA.akb",
                            "se/SE_HOMETE.akb",
                            "se/SE_INTENSIVE.akb",
                            "se/SE_ITEM_GET.akb",
                            "se/SE_MAGIC_BARRETT.akb",
                            "se/SE_MISS_ENEMY.akb",
                            "se/SE_MISS_PLAYER.akb",
                            "se/SE_OPEN_TREASURE.akb",
                            "se/SE_PARALYSIS.akb",
                            "se/SE_POISON.akb",
                            "se/SE_RESULT_COUNTUP.akb",
                            "se/SE_RESULT_ITEM.akb",
                            "se/SE_RESULT_MARK.akb",
                            "se/SE_ROCKET_FINISH.akb",
                            "se/SE_SKL_005.akb",
                            "se/SE_SKL_030.akb",
                            "se/SE_SKL_040.akb",
                            "se/SE_SKL_043.akb",
                            "se/SE_SKL_090.akb",
                            "se/SE_SKL_188.akb",
                            "se/SE_SLEEP.akb",
                            "se/SE_TARGET.akb",
                            "se/SE_TENSION.akb",
                            "se/SE_TREASURE_DROP.akb",
                            "se/SE_TREASURE_GET.akb",
                            "se/SE_TS_RARE.akb",
                            "se/SE_WANT_HERB.akb",
                            "se/SE_WHISTLE.akb",

                // swf用
                            "UserInterface/UI_MonsIconProf.swf",            // バトルダメージ用
                            "UserInterface/longtapMeter.swf",                // バトルダメージ用
                            "Monster/kanoke.swf",
                            "Effect/mystifyEffect.swf",
                            "UserInterface/UI_SystemMenu.swf",
                            "UserInterface/UI_Window.swf",
                            "Carriage/carriage_avatar.swf",
                            "Carriage/carriage_base.swf",
                            "Carriage/carriage_normal.swf",

                // パラメータ用
                            "parameter/condition.xml",                    

                // UI
							"main/UI_monster_gauge.swf",
							"UserInterface/UI_ParadeMenu.swf",
							"UserInterface/UI_HUD.swf",

                // 演出
							"Effect/ParadeEffect.swf",
							"Caption/CaptionParadeTargetIcon.swf",
                            "Caption/CaptionWaveMessage.swf",
                            "Monster/MonsterShadow.png",
                            "Caption/CaptionLevelUp.swf",
                            "Effect/StateChange.swf",
                            "Caption/CaptionCart.swf",
                            "main/UI_OneButton.swf",
                            "Caption/CaptionEncountMessage.swf",
							"Effect/SkillAreaEffect.swf",
							"Effect/RecoveryEffect.swf",
							"Effect/ReviveEffect.swf",
							"Effect/tensionuploopEffect.swf",
							"Effect/chantEffect.swf",

                // 開栓
							"se/SE_EXCLAMATION.akb",
							"main/UI_OpenTreasureBox.swf",
							"main/UI_ItemGet.swf",
							"UserInterface/UI_result.swf",

                // ゴールドアイコン
							"item/gold.swf",
							"item/gold_big.swf",
							"UserInterface/UI_MonsGrowList.swf",

                // 箱（お宝）
							"Monster/Hitokuibako.swf",
							"Caption/CaptionTreasureBoxIcon.swf",

                // タイムオーバー
							"Caption/CaptionQuestFailed.swf",
							"Caption/CaptionQuestRunAway.swf",

                // お宝取り用エフェクト初期化
							"BattleFormation/BattleFormation.swf",

                // ドロップアイテム
							"item/drop_item.swf",

                // パレードキャプション用
							"Caption/CaptionParade.swf",                    // パレードエンカウント用キャプション
                            "bgm/BGM_BATTLE.akb",              // バトルbgm
                            "bgm/BGM_GAME_2.akb",

                // スキル走行
							"Effect/TraitEffect.swf",

                // エンカウント確率調整用
                            "parameter/QuestFailedTipsInfo.xml",
            };

            // Party monster files come first and the fixed asset names are appended after them.
            List<string> aList = MonsterCommon.makeBattleMonsterFileNameList(ProfileSystem.m_profileUser.m_aPartyMonster);
            aList.AddRange( aFileName );

            return aList.ToArray();
        }
    }
}
