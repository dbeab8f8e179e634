/*
 * Shows a status screen for one or more monsters and lets the player step through them, driven by
 * a phase state machine. open copies the monster list and enters the loading phase, _setPhase runs
 * a one-time entry handler for each new phase, and control runs that phase's per-frame handler
 * every frame. Resources load only on the first open, and later opens go straight to building the
 * window. Left and right buttons and flicks move to neighbouring monsters through a load phase and
 * then an animated slide, while four tab pages are created, refreshed and released around _tabNo.
 * Renaming, equipment, strategy, seed and rank-up flows disable the window's controls while they
 * run, and closing waits for pending lock and status-update replies before the base close runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;
using pumpkin.data;
using pumpkin.events;

/// <summary>
/// Lifecycle hooks such as _procStartOpen, _procEndClose, control, close and release are overridden
/// from the base chain, and the fields _wndMc, _bClosed and _bOpened used throughout are inherited
/// from it. This class adds the phase machine, the tab pages and every button it registers with
/// ButtonManager.
/// </summary>
public class MonsterStatusWindow : WindowInStayOut
{
    /// <summary>
    /// The same file is listed first by getResourcePathArray and is the source for both the main
    /// window clip built in _setup and the name-input clip built in _changeMonsNameInput, so both
    /// symbols have to be present in it.
    /// </summary>
    public const string SWF_RESOURCE_PATH = "UserInterface/UI_Status.swf";

    // キャラ装備スロット
    private const int _SLOT_EQUIP = 5;       // 固定

    // フェーズ
    protected const int _PHASE_NONE                   = 0;
    /// <summary>
    /// Phase values are only stored and compared. A new phase needs a case in both _setPhase, for
    /// its entry handler, and control, for its per-frame handler; a phase missing from either
    /// switch simply does nothing in that step, as _PHASE_NONE does.
    /// </summary>
    protected const int _PHASE_STATUS                 = 1;
    protected const int _PHASE_MONS_MOVE_LOAD         = 2;
    protected const int _PHASE_MONS_MOVE              = 3;
    protected const int _PHASE_CLOSE_WAIT             = 4;
    protected const int _PHASE_CLOSE                  = 5;
    protected const int _PHASE_CHANGE_MONS_NAME_INPUT = 10;
    protected const int _PHASE_CHANGE_MONS_NAME_CHECK = 11;
    protected const int _PHASE_CHANGE_MONS_NAME_CONNECTION = 12;
    protected const int _PHASE_EQUIP_DETAIL           = 20;
    protected const int _PHASE_EQUIP_CHANGE           = 21;
    protected const int _PHASE_STRATEGY               = 30;
    protected const int _PHASE_LOADING                = 40;

    // 定数
    protected const int _MONS_ICON_SIZE = 170;
    /// <summary>
    /// The move length is given as frames at 15 fps and converted to the running frame rate.
    /// </summary>
    protected static readonly int _MOVE_FRAME = ASutil.Calc15FrameRateTo( 8 );
    /// <summary>
    /// Horizontal distance in stage units that both icons travel during a slide.
    /// _checkStartMonsMove turns it into the signed end position _moveEndX, positive when scrolling
    /// left and negative when scrolling right.
    /// </summary>
    protected const float  _MOVE_X = 300.0f;

    // ステータスタブ
    protected const int _TAB_ID_STATUS  = 0;
    /// <summary>
    /// Tab ids equal their positions, because _initTab fills _aTabId with 0, 1, 2, 3 in that order.
    /// That is why _tabNo, which is a position, can be compared straight against _TAB_ID_SKILL in
    /// _updateEnableSkillUseBtn and in the mouse handlers.
    /// </summary>
    protected const int _TAB_ID_SKILL   = 1;
    protected const int _TAB_ID_RESIST  = 2;
    protected const int _TAB_ID_RANKUP  = 3;
    /// <summary>
    /// Number of tab buttons. _createBtn and _initTab look up tab1Btn to tab4Btn with
    /// getChildByName, while the optional tabNNewMc markers use the Nullable lookup and may be
    /// missing from the clip.
    /// </summary>
    protected const int _MAX_TAB        = 4;

    // 性別ラベル
    protected static string[] _A_LABEL_SEX = new string[] { "man", "woman" };

    // Mission Clear Flag
    private const int _SKILL_PERMIT_MISSION_CLEAR_FLAG = 8;

    /// <summary>
    /// Detail button currently held on the skill tab. It is set when a press lands on a skill,
    /// equipment-skill or trait detail button, and cleared when the pointer moves off that button
    /// or is released.
    /// </summary>
    private MovieClip         _mcTapIcon = null;
    /// <summary>
    /// At most one detail popup exists at a time: each new press releases the previous popup before
    /// creating another, and moving off the button or releasing the pointer releases it too.
    /// </summary>
    private MonsterAbilityDetailWindow _abilityWindow = null;

    // 変数
    private bool            _bCloseStatus = false;
    /// <summary>
    /// Pending network replies. _bUpdateingStatus is set when close sends a status update and
    /// cleared by _cbStatusUpdate. _bUpdateingLock is set when _chengeLockData sends a lock change
    /// and cleared by _cbMonsterLock. control moves to close-wait only while both are false.
    /// </summary>
    private bool _bUpdateingStatus = false;
    private bool _bUpdateingLock = false;
    /// <summary>
    /// Written only through m_bForceClose. control calls close() for it unless a close is already
    /// in progress, and _controlLoading uses it to stop a pending load from building the window at
    /// all.
    /// </summary>
    protected bool _bForceClose = false;
    /// <summary>
    /// Fixed at construction. It decides both whether _procStartOpen pushes a ButtonManager layer
    /// and whether _cbCloseEnd pops one, so the push and the pop always agree.
    /// </summary>
    private readonly bool _bEnableButtonPush;

    // 戻るキー
    private AndroidBackKey _backkey = null;

    // 全体
    protected DisplayObjectContainer  _parent;
    /// <summary>
    /// Master switch for every control. _updateEnableBtnAll and the mouse handlers read it; change
    /// it through setEnable so that the buttons are refreshed at the same moment.
    /// </summary>
    protected bool             _bEnableWnd = false;      // ウィンドウがアクティブ化
    protected bool             _bEnableGrandMenu = false;         // グランドメニューが有効か
    protected bool             _bEnablePartyIcon = false;         // パーティアイコンを有効にするか
    protected bool             _bEnableStrategyButton = false;    // ストラテジー変更ボタンを有効にするか
    protected bool             _bNameChange = false;              // 名前変更機能使用可能フラグ
    protected bool             _bNameChangeButton = false;        // 名前変更ボタン使用可能フラグ
    protected bool             _bEnableSeedButton = false;        // 種確認ボタンを有効にするか
    /// <summary>
    /// When false, close sends no status update even if monsters carry pending changes, and the
    /// close therefore waits only on the lock reply.
    /// </summary>
    protected bool             _bNetRequestStatusUpdate;          // ネット接続要求をするか
    /// <summary>
    /// These restriction flags are copied from the shown monster in open and again in
    /// _changeMonsMove. The buttons read these copies, not the monster object itself.
    /// </summary>
    protected bool             _bEquipInvalid = false;            // 装備状態が変更制限中かどうか
    protected bool             _bSeedInvalid = false;             // 種状態が変更制限中かどうか
    private bool _bStrategyInvalid = false;           // ストラテジー変更が制限中かどうか
    private bool _bUsingSkillInvalid = false;         // 有効スキル変更が制限中かどうか
    /// <summary>
    /// Taken from the same bEnableStrategyButton argument as _bEnableStrategyButton. It gates the
    /// skill permit buttons in _updateEnableSkillUseBtn, while _bEnableStrategyButton gates the
    /// strategy button.
    /// </summary>
    private bool _bEnableStrategyAndSkillButton = false;    // ストラテジー／スキル専用ボタンを有効にするか
    /// <summary>
    /// Recomputed by every _updateStatus call: true only when the shown monster has a positive
    /// equipment id that resolves to an item through _getProfileEquip.
    /// </summary>
    protected bool             _bEquipDetail = false;             // 装備アイテム詳細を開けるか
    protected bool             _bEquipChange = false;             // 装備アイテム変更を開けるか
    /// <summary>
    /// Chooses RANKUPABLE or VIEW mode when the rank-up page is created, and gates the rank-up icon
    /// on the tab bar in _updateMarkOnTab.
    /// </summary>
    protected bool             _bRankupable;                      // ランクアップ受付
    protected bool             _bEnableRankupTab;                 // ランクアップタブ表示
    /// <summary>
    /// Both flags are overwritten by _updateEnableBtnAll and _disableBtnAll, so they follow the
    /// window's enabled state. The flick and mouse handlers check them before acting.
    /// </summary>
    protected bool             _bFlick = true;             // フリック使用可能
    protected bool             _bAbilityDetail = true;     // スキル・特性能力詳細を開けるか

    // プロフィールモンス
    protected List<ProfileMonster> _aProfMons = null;    // 表示用のすべてのプロフィールモンスターを保持
    /// <summary>
    /// Index into _aProfMons of the monster on screen. Almost every method reads
    /// _aProfMons[_dispMonsIdx]. _checkStartMonsMove changes it before the slide starts, so from
    /// then on the incoming monster counts as the current one.
    /// </summary>
    protected int                  _dispMonsIdx;         // 表示用モンスター番号
    protected ButtonBase           _closeBtn = null;     // 閉じるボタン
    protected ButtonBase           _leftBtn = null;      // 前のモンスターボタン
    protected ButtonBase           _rightBtn = null;     // 次のモンスターボタン
    protected ButtonBase           _strategyBtn = null;       // 戦術変更ボタン
    protected ButtonBase           _changeNameBtn = null;     // モンス名変更ボタン
    protected ButtonBase           _lockBtn = null;      // 制限ロックボタン
    protected ButtonBase           _equipBtn = null;     // 装備ボタン
    protected ButtonBase           _seedBtn = null;      // 種変更ボタン
    /// <summary>
    /// Filled by _createBtn from skillOnOff1Btn upward until a name is missing. Index i serves
    /// skill slot i + 1, and index 4 serves the equipment skill shown in the fifth row.
    /// </summary>
    protected List<ButtonBase>     _aSkillPermitBtn = new List<ButtonBase>();      // スキルon/offボタン
    /// <summary>
    /// Monster being renamed. It is captured when name input starts, used for both the request and
    /// the reply, and cleared by _returnPhaseStatus.
    /// </summary>
    protected ProfileMonster       _selectProfMons = null;    // 選択モンス
    /// <summary>
    /// Icon currently on screen. _releaseMip and the end of a slide unload its resource using the
    /// same dead-or-species rule that was used to load it.
    /// </summary>
    protected MonsterIconProf      _dispMip = null;     // 配置モンスアイコン
    private RankupItemIconCacher _rankupItemIconCacher = new RankupItemIconCacher();

    /// <summary>
    /// Current phase. _setPhase is the only method that changes it, and the two switches dispatch
    /// on it.
    /// </summary>
    protected int    _phase = _PHASE_NONE;   // フェーズ
    /// <summary>
    /// Frames elapsed in the current slide. It is reset to 0 in _changeMonsMove and compared with
    /// _MOVE_FRAME to end the slide.
    /// </summary>
    protected int    _animFrame;             // アニメーションフレーム

    /// <summary>
    /// Taken from the shown monster on open and on each monster change. A dead monster keeps the
    /// seed button disabled and is drawn with the coffin resource.
    /// </summary>
    protected bool       _bDead = false;             // 死亡モンスターかどうか

    // 名前変更表示用
    protected bool             _bNameChanged = false;        // 名前変更が行われた場合true
    /// <summary>
    /// Name typed on the keyboard. While typing it holds the raw keyboard text; the check phase
    /// replaces it with the normalised text, and a server reply may replace it with the returned
    /// nick.
    /// </summary>
    protected string           _inputName = null;            // 入力名
    protected MovieClip        _nameChangeMc = null;         // 名前変更

    // モンス移動
    protected float            _moveEndX;
    /// <summary>
    /// Incoming icon during a slide. It is created on the first move frame and becomes _dispMip
    /// when the slide ends, after which this field is null again.
    /// </summary>
    protected MonsterIconProf  _moveMip;

    // ステータスタブ
    protected ArrayList _aTabBtn = null;
    protected HashSet<int> _aDisableTabBtnSetting = null;
    protected ArrayList _aTabId = null;
    /// <summary>
    /// Position of the current tab in _aTabId. _initTab resets it to 0 on every open, and
    /// _cbClickTab changes it only after the old page has been released.
    /// </summary>
    protected int _tabNo;
    private MonsterStatusWindowTabRankup _tabRankup = null;
    /// <summary>
    /// Created on the first rank-up and reused after that. Only release frees it.
    /// </summary>
    private RankupController _rankupController = null;
    protected string[] _aTabTitle;
    /// <summary>
    /// Stored so that icons created later by _createMonsIcon get the same horizontal flip as the
    /// current one.
    /// </summary>
    protected bool _bFlip = false;

    // 色変え
    protected bool _bHideGender = false;

    // キャラクタ汎用。
    private CharaWnd _charWnd = null;

    /// <summary>
    /// Created on demand in the equipment-change phase and released in _cbCloseEquipStatus. close
    /// asks it to close as well, and _controlCloseWait waits until it reports closed.
    /// </summary>
    private EquipStatusWindow _equipStatus = null;
    private EquipItemDetail _equipItemDetail = null;

    // ストラテジー変更
    protected WindowMenu _strategySystemMenu = null;
    protected MonsterStrategyWindow _strategy = null;

    /// <summary>
    /// Set once, after the first successful load in _controlLoading, and never cleared. Later opens
    /// therefore skip loading and _setup.
    /// </summary>
    private bool _bResourceLoaded = false;

    // 種
    private SeedStatusWindow _seedStatusWindow = null;

    /// <summary>
    /// Lock value of the shown monster at the time it was selected, or at the last lock reply.
    /// Comparing m_bLock with it decides whether _chengeLockData sends anything.
    /// </summary>
    protected bool _lockDefault = false;
    /// <summary>
    /// Set by _updateTabSkillPage to the monster's skill list. While it is null, before the skill
    /// tab has ever been filled, the permit-button loops in _updateEnableBtnAll and _disableBtnAll
    /// are skipped.
    /// </summary>
    protected ArrayList _aDispMonsSkill;

    /// <summary>
    /// Grand menu state saved when a rank-up starts, so that _onRankupEnded can restore exactly
    /// that state.
    /// </summary>
    private bool _bIsEnabledGrandMenuOnStartRankup;
    private bool _bIsVisibledGrandMenuOnStartRankup;

    /// <summary>
    /// Line-break strings stripped from keyboard input by _checkNameLength. _INPUT_NAME_MAX is the
    /// cut-off length applied after full-width conversion.
    /// </summary>
    private string _REPLACE_ENTER_R = "\r";
    private string _REPLACE_ENTER_N = "\n";
    private int _INPUT_NAME_MAX = 8;

    // コンストラクタ
    public MonsterStatusWindow(DisplayObjectContainer parent, bool bEnableButtonPush = true) 
        : base( 0 )
    {
        // 基本設定
        _parent = parent;
        // The window starts disabled. _procStartOpen enables it through setEnable once the buttons
        // exist.
        _bEnableWnd = false;

        _bAbilityDetail = true;

        // フェーズ
        _phase = _PHASE_NONE;

        // 名前変更
        _bNameChangeButton = false;
        _bNameChange = false;

        // フリック
        _bFlick = true;

        // 装備アイテム詳細
        _bEquipDetail = false;

        // 死亡モンスターかどうか
        _bDead = false;

        // 性別隠し
        _bHideGender = false;

        _bResourceLoaded = false;

        _bEnableButtonPush = bEnableButtonPush;

        _openSe  = 42;

        // フリック
        InputManager.getInstance().addMouseCallback( this, 0,
            _cbMouseMove, null, _cbMouseUp, _cbMouseDown );

        // The mouse and flick callbacks are registered once per instance, not once per open. The
        // handlers check _bOpened, _bEnableWnd and _bFlick, so they do nothing while the window is
        // closed. release removes the mouse callbacks.
        InputManager.getInstance().setFlickCallback( this, 0, _cbFlickR, _cbFlickL );
    }

    /// <summary>
    /// Builds the list that _changeLoading passes to loadArray. It is public and static, so it can
    /// be called without an instance. In tutorial resource mode only the status and system-menu
    /// files are listed, and the character-window and profile-icon files are left out.
    /// </summary>
    public static List<string> getResourcePathArray()
    {
        List<string> array = new List<string>();
        array.Add( SWF_RESOURCE_PATH );

        array.Add( "UserInterface/UI_SystemMenu.swf" );

        if( !ResourceManager.getInstance().m_bTutorialResourceLoad )
        {
            array.Add( CharaWnd.getResourcePath( 42 ) );
            foreach( string iconResourcePath in MCMonsterIconProf.getSwfPath() )
            {
                array.Add( iconResourcePath );
            }
        }
        return array;
    }

    /// <summary>
    /// Write-only switch. Setting it true makes the next control call start a close, or makes a
    /// load in progress finish without building the window.
    /// </summary>
    public bool m_bForceClose
    {
        set{
            _bForceClose = value;
        }
    }

    // ステータスのタイトル" : "を"rr : r"のようなタイトルをつけます
    private void _initialStatusTitle(DisplayObject dispObj, int titleId, int tagWidth)
    {
        // Writes a status title as the message text passed through ZnUtils.addSpace with tagWidth,
        // converted to full width and followed by a full-width colon. It uses the same format as
        // _setTagText, but without a value.
        MovieClip mc = dispObj as MovieClip;
        MessageManager mm = MessageManager.getInstance();
        string addSpace = ZnUtils.addSpace( mm.getMessage( titleId ), tagWidth, true );
        string text = ZnUtils.str2zenkaku( addSpace ) + "：";
        mc.getChildByName( "textDt" ).setText( text );
    }

    // 解放
    public override void release()
    {
        // release can be called in any state. Every part is checked for null first, the tab, icon
        // and button helpers do nothing if _cbCloseEnd already ran them, and the window clip is
        // detached only if it still has a parent.
        if( _backkey != null )
        {
            _backkey.release();
        }
        _backkey = null;

        // On release, an unsent lock toggle on the shown monster is rolled back to the value it
        // had when it was selected, since no request for it was made.
        if( _aProfMons != null && 0 <= _dispMonsIdx && _dispMonsIdx < _aProfMons.Count)
        {
            if(_lockDefault != _aProfMons[_dispMonsIdx].m_bLock )
            {
                _aProfMons[_dispMonsIdx].m_bLock = _lockDefault;
            }
        }

        _mcTapIcon = null;
        if(this._abilityWindow != null){
            this._abilityWindow.release();
        }
        this._abilityWindow = null;

        // The mouse callbacks were registered in the constructor, so they are removed here, when
        // the instance ends, and not on each close.
        InputManager.getInstance().delMouseCallback( this );

        if(_strategy != null){
            _strategy.release();
        }
        _strategy = null;

        if(_tabRankup != null) {
            _tabRankup.release();
            _tabRankup = null;
        }
        if(_rankupController != null) {
            _rankupController.release();
            _rankupController = null;
        }
        if(_rankupItemIconCacher != null) {
            _rankupItemIconCacher.clear();
            _rankupItemIconCacher = null;
        }

        // These are the same cleanup helpers _cbCloseEnd calls. Each checks its own state, so
        // running them after a normal close frees nothing twice.
        _releaseTabPage();       // タブページの後始末
        _releaseMip();
        _releaseBtn();
        _releaseStrategyMenu();

        if(_seedStatusWindow != null)
        {
            _seedStatusWindow.release();
            _seedStatusWindow = null;
        }
        if(_equipStatus != null)
        {
            _equipStatus.release();
            _equipStatus = null;
        }

        // キャラクタ
        if( _charWnd != null )
        {
            _charWnd.release();
            _charWnd       = null ;
        }

        // 強制で解放
        if( _wndMc != null && _wndMc.parent != null)
        {
            _wndMc.parent.removeChild( _wndMc );
        }
        
        base.release();
    }

    // オープン
    public void open(
        ProfileMonster profMons,
        bool           bEnableGrandMenu,
        bool           bEnablePartyIcon,
        bool           bEnableStrategyButton,
        bool           bEnableSeedButton = false,
        List<ProfileMonster> aProfMons = null,   // 最初に開く位置のモンスターが選択されているように
        bool           bChangeName = false,
        bool           bEquipChange = false,
        bool           bNetRequestStatusUpdate = true,
        bool            bRankupable = false,
        bool            bEnableRankupTab = true )
    {
        // _bNameChanged is cleared before the already-open check, so even an open that is ignored
        // resets what m_bNameChanged reports.
        _bNameChanged = false;

        // Opening while the window is still open is ignored, which keeps the per-open state below
        // from being reset mid-use.
        if( _bClosed == false ) return;

        

        // System switch 5 overrides the caller and turns off seeds, equipment changes and rank-up
        // for this open.
        if( ProfileSystem.getInstance().isSystemSwitch( 5 ) == true )
        {
            bEnableSeedButton = false;
            bEquipChange      = false ;
            bRankupable       = false ;
        }

        // Per-open state is reset here: the pending-reply flags, the close flag, and the feature
        // flags taken from the arguments.
        _bUpdateingStatus = false;
        _bUpdateingLock = false;
        _bCloseStatus = false;
        _bEnableSeedButton = bEnableSeedButton;
        _bEquipChange      = bEquipChange;
        _bEnableRankupTab = bEnableRankupTab;
        _bEnableRankupTab = false;
        // The rank-up tab flag is forced off right after being set, so the parameter has no
        // effect; rank-up is therefore never accepted and tab 3 always lands in the disabled-tab
        // set below.
        _bRankupable = bRankupable && _bEnableRankupTab;
        // Tab ids listed here stay disabled in _updateEnableBtnAll regardless of window state; the
        // comparison is against each tab button's m_id, which comes from the index passed to
        // addButton.
        _aDisableTabBtnSetting = _bEnableRankupTab ? new HashSet<int>() : new HashSet<int>(){ 3 };

        // These restrictions come from the monster passed in, which is the one shown first. Later
        // monsters get their own values in _changeMonsMove.
        _bEquipInvalid = profMons.m_bEnableInvalidEquip;           // 装備状態が変更制限中かどうか
        _bSeedInvalid = profMons.m_bEnableInvalidSeed;             // 種状態が変更制限中かどうか
        _bStrategyInvalid = !profMons.m_bEnableParade;              // ストラテジー変更が制限中かどうか
        _bUsingSkillInvalid = !profMons.m_bEnableParade;            // 有効スキル変更が制限中かどうか
        
        _bEnableStrategyAndSkillButton = bEnableStrategyButton;    // ストラテジー／スキル専用ボタンを有効にするか
        
        // フラグのセット
        _bEnableGrandMenu = bEnableGrandMenu;
        _bEnablePartyIcon = bEnablePartyIcon;
        _bEnableStrategyButton = bEnableStrategyButton;
        _bNetRequestStatusUpdate = bNetRequestStatusUpdate;

        // The caller's list is copied, so replacing entries, as updateStatus does, affects only
        // this window's list. The monster objects themselves are shared, so lock, nick, skill
        // permit and strategy changes are written to the caller's objects.
        if( aProfMons != null )
        {
            _aProfMons = new List<ProfileMonster>( aProfMons );
        }
        else
        {
            _aProfMons = new List<ProfileMonster>{ profMons };
        }

        // The start index is found by searching the copied list for the passed monster; open
        // assumes profMons is present in aProfMons, since the next line indexes with the result
        // directly.
        _dispMonsIdx = AScomp.indexOf( new ArrayList(_aProfMons), profMons );
        
        // _bNameChangeButton is false for monsters with m_bSlarin set, which keeps both the rename
        // button and the lock button disabled for them whatever bChangeName says.
        ProfileMonster profMonster = _aProfMons[ _dispMonsIdx ];
        _bNameChange = bChangeName;
        _bNameChangeButton = !profMonster.m_bSlarin;
        _lockDefault = profMonster.m_bLock;
        _bDead = profMonster.m_bDead;

        // ミッションクリア確認用、miulock系が変更された時の状態を画面を閉じる時まで残したいので
        // ここでプロフィールモンスターのフラグを初期化する
        
        foreach( ProfileMonster tempProfMonster in _aProfMons )
        {
            // Update flags are cleared once on open so that lock or other changes made while
            // browsing stay visible until the window closes.
            tempProfMonster.resetUpdateFlag();
        }

        {
            // Both flags are read fresh on every open, so the mission request stops going out once
            // the profile reports the mission as cleared.
            bool tutorialSystemFlag = ProfileSystem.getInstance().isSystemSwitch( 13 );

            // ミッション開始
            bool clearFlag = ProfileSystem.getInstance().isClearMission( 5 );

            // Mission 5 is requested only outside the system-switch-13 state and only while it is
            // not yet cleared, so reopening does not resend it.
            if( tutorialSystemFlag == false && clearFlag == false )
            {
                NetMediator.getInstance().request( new NetTaskMissionClear( null, 5 ) );
            }
        }

        // Every open goes through the loading phase; if resources were loaded by an earlier open,
        // _changeLoading skips straight to the status phase.
        _setPhase( _PHASE_LOADING );
    }

    // フェーズをセットする
    protected void _setPhase( int phase )
    {
        // _phase is set before the entry handler runs. An entry handler that calls _setPhase
        // again, as _changeLoading does, therefore leaves the later phase in place. A phase with
        // no case, such as _PHASE_NONE, only records the value.
        _phase = phase;

        switch( _phase )
        {
            case _PHASE_LOADING:                    _changeLoading();                  break;
            case _PHASE_STATUS:                    _changeStatus();                  break;
            case _PHASE_MONS_MOVE_LOAD:           _changeMonsMoveLoad();           break;
            case _PHASE_MONS_MOVE:                _changeMonsMove();               break;
            case _PHASE_CHANGE_MONS_NAME_INPUT:   _changeMonsNameInput();          break;
            case _PHASE_CHANGE_MONS_NAME_CHECK:   _changeMonsNameCheck();          break;
            case _PHASE_CHANGE_MONS_NAME_CONNECTION:   _changeMonsNameConnection();       break;
            case _PHASE_EQUIP_DETAIL:             _changeEquipDetail();            break;
            case _PHASE_EQUIP_CHANGE:             _changeEquipChange();            break;
            case _PHASE_STRATEGY:                 _changeStrategy();               break;
            case _PHASE_CLOSE_WAIT:               _changeCloseWait();                 break;
            case _PHASE_CLOSE:                    _changeClose();                  break;
        }
    }

    // フェーズ毎の制御
    public override void control()
    {
        // Order each frame: the base class, then the current phase's handler, then every live
        // sub-object (character window, both icons, menus, seed and equipment windows, rank-up
        // controller), and last the close check.
        base.control();

        switch( _phase )
        {
            case _PHASE_LOADING:                    _controlLoading();                 break;
            case _PHASE_STATUS:                    _controlStatus();                 break;
            case _PHASE_MONS_MOVE_LOAD:           _controlMonsMoveLoad();          break;
            case _PHASE_MONS_MOVE:                _controlMonsMove();              break;
            case _PHASE_CHANGE_MONS_NAME_INPUT:   _controlMonsNameInput();         break;
            case _PHASE_CHANGE_MONS_NAME_CHECK:   _controlMonsNameCheck();         break;
            case _PHASE_CHANGE_MONS_NAME_CONNECTION:   _controlMonsNameConnection();      break;
            case _PHASE_EQUIP_DETAIL:             _controlEquipDetail();           break;
            case _PHASE_EQUIP_CHANGE:             _controlEquipChange();           break;
            case _PHASE_STRATEGY:                 _controlStrategy();              break;
            case _PHASE_CLOSE_WAIT:               _controlCloseWait();                break;
            case _PHASE_CLOSE:                    _controlClose();                 break;
        }

        // キャラクタ会話窓
        if( _charWnd != null )
        {
            _charWnd.control();
        }

        if( _dispMip != null )
        {
            _dispMip.control();
        }

        if( _moveMip != null )
        {
            _moveMip.control();
        }

        if(_strategySystemMenu != null){
            _strategySystemMenu.control();
        }

        if(_seedStatusWindow != null)
        {
            _seedStatusWindow.control();
        }

        if(_equipStatus != null)
        {
            _equipStatus.control();
        }

        if(_rankupController != null) {
            _rankupController.control();
        }
        
        // Closing is deferred until both the lock request and the status-update request have
        // answered; only then does the window move to the close-wait phase.
        if( _bCloseStatus == true )
        {
            // モンスステイタス閉じる場合、モンスの状態更新リクエストまたはロック変更のネット接続が来なかった場合フェーズ変更
            if( _bUpdateingLock == false && _bUpdateingStatus == false )
            {
                // Close-wait then waits only for the equipment window to finish before it calls
                // base.close.
                _setPhase( _PHASE_CLOSE_WAIT );
            }
        }
        else{
            // A forced close is honoured only when no close is already in progress.
            if( _bForceClose ){
                this.close();
            }
        }
    }

    // 再有効化
    public void setEnable(bool val){
        // Only a real change triggers a button refresh, so calling it twice with the same value
        // does nothing the second time.
        if(_bEnableWnd != val){
            _bEnableWnd = val;
            _updateEnableBtnAll();
        }
    }

    public bool m_bFlip
    {
        set{
            // _bFlip is stored as well as applied to the current icon, so the icon created during
            // a slide uses the same flip.
            _bFlip = value;
            if( _dispMip != null )
            {
                _dispMip.m_bFlipX = value;
            }
        }
    }

    // モンス名が変更されたかどうか(クローズ時に使ってください)
    public bool m_bNameChanged
    {
        get
        {
            return _bNameChanged;
        }
    }
    
    // 性別隠しの変更
    public bool m_bHideGender
    {
        set
        {
            // This reads _aProfMons[_dispMonsIdx], so open must already have set the list when
            // _wndMc exists.
            _bHideGender = value;
            if( _wndMc != null )
            {
                _setGender( _wndMc.getChildByTree( "baseMc.personalStatusSetMc.sexMc" ) as MovieClip, _aProfMons[ _dispMonsIdx ] );

            }
        }
    }
    
    // クローズが完了した判定は、フェーズチェックも必要(hide呼ばないと状態が更新されないので)
    public override bool m_bClosed{
        get{
            // Reports closed only after leaving the loading phase, so a caller cannot see the
            // window as closed while a load begun by open is still pending.
            return _bClosed && _phase != _PHASE_LOADING;
        }
    }
    
    // オープンの開始コールバック　継承用
    protected override void _procStartOpen()
    {
        // Runs once the window clip exists. Order matters: the clip is attached, a button layer
        // may be pushed, the buttons are built, and only then is the window enabled, because
        // setEnable refreshes those buttons.
        _parent.addChild(_wndMc);

        if( _bEnableButtonPush == true )
        {
            ButtonManager.getInstance().push();
        }
        _createBtn();
        setEnable( true );
        // Any icon clip left in the monsters container is removed before _cbLoaded adds a new one,
        // so only one monster is drawn.
        ZnUtils.removeMcAllChild( _wndMc.getChildByTree( "baseMc.personalStatusSetMc.monsters" ) );
        _updateStatus();
        // _initTab must run before _createTabPage, because it builds _aTabId and sets _tabNo,
        // which _createTabPage reads.
        _initTab();       // 各タブごとのページ上方を初期化
        _createTabPage(); // 現在のタブに応じて表示するページのMCを作る
        _updateTabPage(); // ３タブの情報を更新する
        _updateMarkOnTab();   // タブにマーカー表示
        // Input is switched off here and switched back on in _cbLoaded, once the icon for the
        // first monster can be built.
        InputManager.getInstance().inputEnable(false, 0);

        string swfPath = string.Empty;
        // Dead monsters show a coffin resource instead of their species resource; _releaseMip uses
        // the same rule to pick what to unload.
        if( _aProfMons[_dispMonsIdx].m_bDead )
        {
            swfPath = MonsterCommon.getCoffinSwfPath();
        }
        else
        {
            ProfileMonsterSpecies species = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( _aProfMons[_dispMonsIdx].m_speciesId );
            swfPath = "Monster/" + species.m_swfName;
        }
        // The monster's resource loads in the background; input stays off until _cbLoaded builds
        // the icon.
        ResourceManager.getInstance().load( swfPath, _cbLoaded, null, false );

        base._procStartOpen();
    }

    // モンスアイコン読み込み完了
    protected void _cbLoaded( ResourceManager.IResourceLoader loader )
    {
        // The icon is created only after its resource is loaded. Input returns at the same moment,
        // so taps cannot reach the window while no icon exists.
        InputManager.getInstance().inputEnable(true, 0);
        _dispMip = _createMonsIcon( _aProfMons[_dispMonsIdx] );
    }

    // オープンの終了コールバック　継承用
    protected override void _procEndClose()
    {
        // When the base class finishes closing, the close phase runs _cbCloseEnd, which in turn
        // calls base._procEndClose.
        _setPhase( _PHASE_CLOSE );
    }

    // ボタンを作成
    protected void _createBtn()
    {
        // Every button is registered with ButtonManager. _releaseBtn deletes exactly this set, and
        // _updateEnableBtnAll, which runs at the end, assumes all of them exist.
        MovieClip baseMc = _wndMc.getChildByName("baseMc") as MovieClip;                                      // メインウィンドウ

        // 閉じるボタン作成
        _closeBtn = new ButtonBase( _wndMc.getChildByTree( "titleBarMc.backBtn" ), _cbClickCloseBtn );
        ButtonManager.getInstance().addButton( _closeBtn );
        ( ( DisplayObjectContainer )_closeBtn.movie.getChildByTree( "textMc.textDt" ) ).setIdText( _PHASE_CHANGE_MONS_NAME_INPUT, false, true );

        // 左スライドスイッチ作成
        _leftBtn = new ButtonBase( baseMc.getChildByName( "nextbutton_l" ), _cbClickLeftBtn );
        ButtonManager.getInstance().addButton( _leftBtn );

        // 右スライドスイッチ作成
        _rightBtn = new ButtonBase( baseMc.getChildByName( "nextbutton_r" ), _cbClickRightBtn );
        ButtonManager.getInstance().addButton( _rightBtn );

        // 戦術変更ボタン
        _strategyBtn = new ButtonBase( baseMc.getChildByTree( "personalStatusSetMc.strategyBtn" ), _cbClickStrategyBtn );
        ButtonManager.getInstance().addButton( _strategyBtn );
        ( ( DisplayObjectContainer )_strategyBtn.movie.getChildByTree( "titleMc.textDt" ) ).setIdText( 59, false, true );

        // 名前変更ボタン
        _changeNameBtn = new ButtonBase( baseMc.getChildByTree( "personalStatusSetMc.changeNameBtn" ), _cbClickChangeNameBtn );
        ButtonManager.getInstance().addButton( _changeNameBtn );

        // 種ボタン
        _seedBtn = new ButtonBase( baseMc.getChildByTree( "personalStatusSetMc.seedBtn" ), _cbClickSeedBtn );
        ButtonManager.getInstance().addButton( _seedBtn ); 
        ( ( DisplayObjectContainer )_seedBtn.movie.getChildByTree( "textMc.textDt" ) ).setIdText( 71, false, true );

        // 装備ボタン
        _equipBtn = new ButtonBase( baseMc.getChildByTree( "personalStatusSetMc.equipBtn" ), _cbClickEquipBtn );
        ButtonManager.getInstance().addButton( _equipBtn ); 

        // ロックボタン
        _lockBtn = new ButtonBase( baseMc.getChildByTree( "personalStatusSetMc.lockBtn" ), _cbLockBtn, null, null );
        ButtonManager.getInstance().addButton( _lockBtn );

        // The lock mark starts from the shown monster's m_bLock. _cbLockBtn and
        // _updateEnableBtnAll keep it in step afterwards.
        ZnUtils.StopLabel( _lockBtn.movie.getChildByName( "lockMarkMc" ), 
                _aProfMons[_dispMonsIdx].m_bLock ? "lock" : "unlock" );
        if( _bNameChangeButton == false )
        {
            _changeNameBtn.enable(false);
            _lockBtn.enable(false);
        }

        // ステータスタブ作成
        // ボタン
        {
            // Each tab button is registered with its index as its id. That id is what
            // _aDisableTabBtnSetting is matched against in _updateEnableBtnAll. The optional NEW
            // marker of each tab starts hidden.
            _aTabBtn = new ArrayList();
            MovieClip tabSetMc  = _wndMc.getChildByTree( "baseMc.tabSetBaseMc" ) as MovieClip;
            for( int i = 0; i < _MAX_TAB; i++ )
            {
                MovieClip tabBtn = tabSetMc.getChildByName( "tab" + ( i + 1 ) + "Btn" ) as MovieClip;
                ButtonBase aNewBtn = new ButtonBase( tabBtn, _cbClickTab );
                ButtonManager.getInstance().addButton( aNewBtn, i );
                _aTabBtn.Add( aNewBtn );

                MovieClip newMc = tabSetMc.getChildByNameNullable( "tab" + ( i + 1 ) + "NewMc" ) as MovieClip;
                if( newMc != null ) {
                    newMc.visible = false;
                }
            }
            // The rank-up icon starts hidden. _updateMarkOnTab decides whether it is shown.
            tabSetMc.getChildByName( "rankUpIconMc" ).visible = false;
        }

        {
            // The loop has no fixed bound; it stops at the first missing skillOnOffNBtn, so the
            // button count comes from the clip. Other methods index these buttons up to 4, so the
            // clip is expected to provide at least five.
            _aSkillPermitBtn = new List<ButtonBase>();
            for( int i = 1; ; i++ )
            {
                MovieClip permitMc1 = _wndMc.getChildByTreeNullable( "baseMc.skillSetMc.skillOnOff" + i + "Btn" ) as MovieClip;
                if( permitMc1 == null ) break;

                _aSkillPermitBtn.Add( new ButtonBase( permitMc1, _cbClickSkillPermitBtn ) );
                ButtonManager.getInstance().addButton( _aSkillPermitBtn[_aSkillPermitBtn.Count - 1] );
            }
        }

        // All permit buttons start hidden. Only the skill page's _setSkills shows them again.
        _invisibleSkillPermitButton();

        _updateEnableBtnAll();

        // 戻るキー用
        _backkey = new AndroidBackKey( this, 0 );
        _backkey.addBackKeyButton(_closeBtn);
    }

    // ボタン解放
    protected void _releaseBtn()
    {
        // タブボタン
        if( _aTabBtn != null )
        {
            // Each reference is set to null after deletion, so a second call, from release after
            // _cbCloseEnd, finds nothing left to delete.
            foreach( ButtonBase btn in _aTabBtn )
            {
                ButtonManager.getInstance().delButton( btn, true );
            }
            _aTabBtn = null;
        }

        if( _aSkillPermitBtn != null )
        {
            foreach( ButtonBase btn in _aSkillPermitBtn )
            {
                ButtonManager.getInstance().delButton( btn, true );
            }
            _aSkillPermitBtn = null;
        }

        if( _closeBtn != null )
        {
            ButtonManager.getInstance().delButton( _closeBtn, true );
            _closeBtn = null;
        }

        if( _leftBtn != null )
        {
            ButtonManager.getInstance().delButton( _leftBtn, true );
            _leftBtn = null;
        }

        if( _rightBtn != null )
        {
            ButtonManager.getInstance().delButton( _rightBtn, true );
            _rightBtn = null;
        }

        if( _strategyBtn != null )
        {
            ButtonManager.getInstance().delButton( _strategyBtn, true );
            _strategyBtn = null;
        }

        if( _changeNameBtn != null )
        {
            ButtonManager.getInstance().delButton( _changeNameBtn, true );
            _changeNameBtn = null;
        }

        if( _seedBtn != null )
        {
            ButtonManager.getInstance().delButton( _seedBtn, true );
            _seedBtn = null;
        }

        if( _equipBtn != null )
        {
            ButtonManager.getInstance().delButton( _equipBtn, true );
            _equipBtn = null;
        }

        if( _lockBtn != null )
        {
            ButtonManager.getInstance().delButton( _lockBtn, true );
            _lockBtn = null;
        }
    }

    // ウィンドウを使用可能にするか
    protected void _updateEnableBtnAll()
    {
        // Rebuilds the state of every control from _bEnableWnd combined with the feature and
        // restriction flags, so it can be called after any sub-flow to return to a consistent
        // state. For example, the seed button needs the window enabled, seeds allowed, a living
        // monster and no seed restriction.
        _bFlick = _bEnableWnd;
        _bAbilityDetail = _bEnableWnd;
        _closeBtn.enable( _bEnableWnd );
        _strategyBtn.  enable( _bEnableWnd && _bEnableStrategyButton && !_bStrategyInvalid );
        _seedBtn.enable( _bEnableWnd && _bEnableSeedButton && !_bDead && !_bSeedInvalid );
        // The arrows also depend on there being more than one monster, which is handled in
        // _updateEnableLeftRightBtn.
        _updateEnableLeftRightBtn();

        foreach( ButtonBase btn in _aTabBtn )
        {
            if( _aDisableTabBtnSetting.Contains( btn.m_id ) ){
                btn.enable( false );
            }else{
                btn.enable( _bEnableWnd );
            }
        }

        // Renaming and locking go together. Both need the rename feature from open and a monster
        // without m_bSlarin.
        if( _bNameChange && _bNameChangeButton )
        {
            _changeNameBtn.  enable( _bEnableWnd );
            _lockBtn.     enable( _bEnableWnd );
        }
        else
        {
            _changeNameBtn.  enable( false );
            _lockBtn.     enable( false );
        }

        // The skill list used here is the one last drawn on the skill tab. Each skill's permit
        // button is refreshed with the window's enabled state.
        ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];
        if( profMons != null && _aDispMonsSkill != null)
        {
            for( int i = 0 ; i < _aDispMonsSkill.Count ; i++){
                ProfileMonsterSkill monsSkill = _aDispMonsSkill[i] as ProfileMonsterSkill;
                // Skills whose m_roots is 3 always use permit button index 4, the equipment-skill
                // slot; every other skill uses its list index.
                if( monsSkill.m_roots != 3 )
                {
                    _updateEnableSkillUseBtn( profMons, i, monsSkill, _bEnableWnd );
                }
                else
                {
                    _updateEnableSkillUseBtn( profMons, 4, monsSkill, _bEnableWnd );
                }
            }
        }

        // The equipment button has its own rule, which combines detail or change permission with
        // the restriction flag.
        _equipButtonEnable( _bEnableWnd );
        // The lock mark is redrawn every time, so it matches m_bLock after a monster change or
        // after a toggle.
        ZnUtils.StopLabel( _lockBtn.movie.getChildByName( "lockMarkMc" ), _aProfMons[_dispMonsIdx].m_bLock ? "lock" : "unlock" );

        // The rank-up page object exists only while that tab is shown, so it is refreshed only
        // then.
        if(_tabRankup != null) {
            _tabRankup.invokeEnableRankup(_bEnableWnd);
        }

    }

    // ウィンドウをすべて停止状態にする
    protected void _disableBtnAll()
    {
        // フリック
        _bFlick = false;
        // Turns every control off without touching _bEnableWnd or the feature flags, so a later
        // _updateEnableBtnAll restores each control from those stored flags.
        _bAbilityDetail = false;

        // ボタン
        _closeBtn.enable( false );
        _strategyBtn.enable( false );

        // タブ
        foreach( ButtonBase btn in _aTabBtn )
        {
            btn.enable( false );
        }

        ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];
        if( profMons != null && _aDispMonsSkill != null)
        {
            for( int i = 0 ; i < _aDispMonsSkill.Count ; i++){
                ProfileMonsterSkill monsSkill = _aDispMonsSkill[i] as ProfileMonsterSkill;
                // Uses the same mapping as _updateEnableBtnAll: skills with m_roots 3 use permit
                // button 4, and all others use their list index.
                if( monsSkill.m_roots != 3 )
                {
                    _updateEnableSkillUseBtn( profMons, i, monsSkill, false );
                }
                else
                {
                    _updateEnableSkillUseBtn( profMons, 4, monsSkill, false );
                }
            }
        }

        _changeNameBtn.enable( false );
        _leftBtn.enable( false );
        _rightBtn.enable( false );
        _seedBtn.enable( false );
        _equipButtonEnable( false );
        _lockBtn.enable( false );

        if(_tabRankup != null) {
            _tabRankup.invokeEnableRankup(false);
        }
    }

    protected void _equipButtonEnable( bool sw)
    {
        // The equipment button needs something to open, either a detail view or a change screen,
        // and no equipment restriction.
        _equipBtn.enable( (_bEquipDetail || _bEquipChange ) && ! _bEquipInvalid && sw ? true : false );
    }
    
    // 閉じるボタンを押したときのコールバック
    protected void _cbClickCloseBtn( ButtonBase btn, AsPoint pos )
    {
        // The lock change is sent before closing so that close() can wait on its reply through
        // _bUpdateingLock.
        _chengeLockData( this._aProfMons[_dispMonsIdx] );
        // Disabling the whole ButtonManager keeps any further button from firing during the close.
        // _cbCloseEnd enables it again.
        ButtonManager.getInstance().enable( false );
        close();
    }

    // 左スライドボタンコールバック
    protected void _cbClickLeftBtn( ButtonBase btn, AsPoint pos )
    {
        _beforeMonster();
    }

    /// <summary>
    /// Picks the previous monster, wrapping around the list. The slide direction passed on is "to
    /// the left", which moves the icons toward positive X.
    /// </summary>
    private void _beforeMonster()
    {
        // 開いているモンスターの前のモンスター取得
        int beforeMonsIdx = _dispMonsIdx - 1;
        // Browsing wraps: from the first monster it goes to the last. With 3 monsters, index 0
        // goes to 2.
        if( beforeMonsIdx < 0 ) beforeMonsIdx = _aProfMons.Count - 1;
        
        // 番号が変な場合は補正(ありえないとは思うが・・・)
        ZnUtils.limit( _dispMonsIdx, 0, _aProfMons.Count - 1 );

        // _checkStartMonsMove ignores the request when the new index equals the current one, which
        // is what happens with a single monster.
        _checkStartMonsMove( beforeMonsIdx, true );
    }

    // 右スライドボタンコールバック
    protected void _cbClickRightBtn( ButtonBase btn, AsPoint pos )
    {
        _nextMonster();
    }
    private void _nextMonster()
    {
        // 開いているモンスターの次のモンスター取得
        int afterMonsIdx = _dispMonsIdx + 1;
        // Browsing wraps: past the last monster it returns to index 0. With 3 monsters, index 2
        // goes to 0.
        if( _aProfMons.Count <= afterMonsIdx ) afterMonsIdx = 0;

        // 番号が変な場合は補正(ありえないとは思うが・・・)
        ZnUtils.limit( _dispMonsIdx, 0, _aProfMons.Count - 1 );

        _checkStartMonsMove( afterMonsIdx, false );
    }

    // 戦術変更ボタンコールバック
    protected void _cbClickStrategyBtn( ButtonBase btn, AsPoint pos )
    {
        _setPhase( _PHASE_STRATEGY );
    }

    // 名前変更ボタンコールバック
    protected void _cbClickChangeNameBtn( ButtonBase btn, AsPoint pos )
    {
        _setPhase( _PHASE_CHANGE_MONS_NAME_INPUT );
    }

    // 装備アイテム詳細ボタンコールバック
    protected void _cbClickEquipBtn( ButtonBase btn, AsPoint pos )
    {
        // Without change permission and without restriction the button shows equipment details;
        // otherwise it opens the change screen.
        if( _bEquipChange == false && _bEquipInvalid == false )
        {
            _setPhase( _PHASE_EQUIP_DETAIL );
        }
        else
        {
            _setPhase( _PHASE_EQUIP_CHANGE );
        }
    }

    // 種変更ボタンコールバック
    protected void _cbClickSeedBtn( ButtonBase btn, AsPoint pos )
    {
        // The window stays disabled while the seed window is open, until _onClosedSeedWnd. The
        // seed window is created once and reused on later presses.
        this.setEnable( false );

        if( _seedStatusWindow == null )
        {
            _seedStatusWindow = new SeedStatusWindow( _parent );
        }

        ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];
        _seedStatusWindow.open( profMons, _bEnableGrandMenu, null, this._onClosedSeedWnd, this._onBeginCloseSeedWnd );
    }
    
    protected void _onBeginCloseSeedWnd()
    {
        // Runs as the seed window starts to close. The screen is redrawn only when m_bUse reports
        // that the seed window was used. The _updateEnableBtnAll call here leaves all controls
        // off, because _bEnableWnd stays false until _onClosedSeedWnd.
        if(_seedStatusWindow.m_bUse){
            _updateStatus();
            _updateTabPage();       // ３タブの情報を更新する
            _updateMarkOnTab();   // タブにマーカー表示
            _updateEnableBtnAll();
        }
    }

    protected void _onClosedSeedWnd(){
        this.setEnable( true );
    }

    // キャラウィンドウを修了してステータスに戻る。
    protected void _cbCharWndDecide( CharaWnd charWnd ){
        // Used as the decide callback for the message window with message 749. It closes the
        // message and leaves name input through the shared exit.
        charWnd.close( null );
        _returnPhaseStatus();
    }

    // スキルパーミットボタンコールバック
    protected void _cbClickSkillPermitBtn( ButtonBase btn, AsPoint pos )
    {
        // Finds the pressed permit button by identity, flips that skill's permit on the shared
        // monster, redraws the skill page and reports the new value through
        // APPEVENT_CHANGE_MONS_SKILL_PERMIT. Buttons 0 to 3 map by position to
        // getAllSkillOrderbySlot(false).
        ProfileMonster profMons = _aProfMons[ this._dispMonsIdx ];
        List<ProfileMonsterSkill> aMonsSkill = profMons.getAllSkillOrderbySlot( false );
        for( int i = 0; i < _aSkillPermitBtn.Count; i++ )
        {
            if( _aSkillPermitBtn[i] != btn )
            {
                continue;
            }

            // Buttons from index 4 onward map to the equipment skill; lower indices map to
            // slot-ordered skills.
            ProfileMonsterSkill skill = ( i >= 4 ) ? profMons.getMonsSkillEquip() : aMonsSkill[i];
            // The permit is read again after the toggle when the event is built, so the event
            // carries the value after the change.
            profMons.setSkillPermit( skill, !profMons.isSkillPermit( skill ) );

            _updateTabSkillPage();

            const string APPEVENT_CHANGE_MONS_SKILL_PERMIT = "APPEVENT_CHANGE_MONS_SKILL_PERMIT";
            Hashtable data = new Hashtable();
            data.Add( "mons", profMons );               // 変更後のモンスター
            data.Add( "profMonsSkill", skill );
            data.Add( "enable", profMons.isSkillPermit( skill ) );
            this.dispatchEvent( new AppEvent( APPEVENT_CHANGE_MONS_SKILL_PERMIT, data ) );

            // チュートリアルミッションクリアチェック
            if( ProfileSystem.getInstance().isClearMission( _SKILL_PERMIT_MISSION_CLEAR_FLAG ) == false )
            {
                NetMediator.getInstance().request( new NetTaskMissionClear( null, _SKILL_PERMIT_MISSION_CLEAR_FLAG ) );
            }
            break;
        }
    }
    
    // 左右ボタンの表示
    protected void _updateEnableLeftRightBtn()
    {
        // With only one monster both arrows are hidden. With two or more they follow _bEnableWnd.
        _leftBtn.visibleAndEnable( _bEnableWnd && 1 < _aProfMons.Count );
        _rightBtn.visibleAndEnable( _bEnableWnd && 1 < _aProfMons.Count );
    }

    // ロックボタンコールバック
    protected void _cbLockBtn( ButtonBase btn, AsPoint pos )
    {
        // A toggle changes only the local m_bLock and the mark. The request is sent later by
        // _chengeLockData, when the player leaves this monster or closes the window.
        ProfileMonster prof = _aProfMons[ _dispMonsIdx ];
        prof.m_bLock = !prof.m_bLock ;
        ZnUtils.StopLabel( _lockBtn.movie.getChildByName( "lockMarkMc" ), prof.m_bLock ? "lock" : "unlock" );
    }
    
    // ロック判定
    protected void _chengeLockData( ProfileMonster prof )
    {
        if( _lockDefault != prof.m_bLock )
        {
            // A request is sent only when the lock differs from its value at selection, so
            // toggling twice sends nothing.
            NetMediator.getInstance().request( new NetTaskMonsterLock( this._cbMonsterLock, prof.m_uniqId, prof.m_bLock ) );
            _bUpdateingLock = true;
        }
    }
    
    protected void _cbMonsterLock( NetResult ret )
    {
        ProfileMonster prof = _aProfMons[ _dispMonsIdx ];
        // The reply reads whichever monster is shown now; if the player moved on before it
        // arrived, _lockDefault takes that monster's state.
        _lockDefault = prof.m_bLock;
        _bUpdateingLock = false;
    }

    // モンスアイコン作成
    protected MonsterIconProf _createMonsIcon( ProfileMonster profMons )
    {
        // The icon is centred at local (0, 0) inside the masked monsters container, starts the
        // "stay" motion, takes _bFlip, and is updated once with control as soon as it is created.
        MonsterIconProf mip = new MonsterIconProf( profMons );
        mip.m_iconSize = _MONS_ICON_SIZE;
        mip.m_bIconCenter = true;
        mip.setMotion( "stay", false, false );
        (_wndMc.getChildByTree("baseMc.personalStatusSetMc.monsters") as DisplayObjectContainer).addChild( mip.getMc() );
        mip.m_posX = 0;
        mip.m_posY = 0;
        mip.m_bFlipX = this._bFlip;
        mip.control();

        return mip;
    }

    // 配置モンスアイコン解放
    protected void _releaseMip()
    {
        if( _dispMip != null )
        {
            // The unload path is rebuilt with the same dead/species rule used at load time, so
            // each load is matched by one unload.
            string swfPath = _dispMip.m_profMons.m_bDead ? MonsterCommon.getCoffinSwfPath() : "Monster/" + _dispMip.m_profMons.m_profSpecies.m_swfName;
            _dispMip.release();
            ResourceManager.getInstance().unload( swfPath );
            _dispMip = null;
        }
    }

    protected void _changeLoading()
    {
        // Once resources are loaded, the open continues straight away, and control does not wait a
        // frame in the loading phase.
        if(_bResourceLoaded)
        {
            _openCore();
            _setPhase( _PHASE_STATUS );
        }
        else
        {
            // The loading display stays up until _controlLoading finds both the resource manager
            // and the sound manager ready.
            LoadingDisp.getInstance().show(false, false);

            // リソース読み込み
            ResourceManager.getInstance().loadArray( new ArrayList( getResourcePathArray() ) );
        }
    }

    protected void _controlLoading()
    {
        // Both readiness checks are polled every frame and both must pass in the same frame.
        if( ResourceManager.getInstance().isLoaded(string.Empty) && AsSoundManager.getInstance().isLoaded() )
        {
            // If a forced close came while loading, the window is marked closed and never built.
            if( _bForceClose == false ){
                // ロード中非表示
                LoadingDisp.getInstance().hide();
                // _setup must run before _openCore because it creates the window clip that the
                // open steps fill in.
                _setup();

                _bResourceLoaded = true;

                // open実行
                _openCore();

                _setPhase( _PHASE_STATUS );
            }else{
                _bClosed = true;
                _setPhase( _PHASE_NONE );
            }
        }
    }


    // フェーズごとの変更処理
    // ---------------------------------------------------------------------------------
    // ステータス
    protected void _changeStatus()
    {
    }

    protected void _controlStatus()
    {
    }

    // モンス名変更
    protected void _changeMonsNameInput()
    {
        // Input starts from the current nick. The field is cleared before the clip is attached and
        // set again after the keyboard opens. The grand menu, when this window manages it, and all
        // window controls stay off until _returnPhaseStatus.
        _selectProfMons = _aProfMons[ _dispMonsIdx ];
        _inputName = _selectProfMons.m_nick;

        // 入力画面表示
        _nameChangeMc = ResourceManager.getInstance().createResource( "monsNameInputMc", SWF_RESOURCE_PATH );
        _nameChangeMc.getChildByName( "nameTitleDt" ).setIdText( 1818, false, true );
        _nameChangeMc.getChildByTree( "nameWindowMc.nameUnderBarDt" ).setText( "＿＿＿＿＿＿＿＿" );

        _setInputName( string.Empty );
        _parent.addChild( _nameChangeMc );
        SystemKeyboard.getInstance().Open( _inputName );
        _setInputName( this._inputName );
        if( _bEnableGrandMenu )
        {
            ProcessMain.getInstance().m_grandmenu.enable(false);
        }
        // ウィンドウアクティブ解除
        _disableBtnAll();
    }
    
    protected void _controlMonsNameInput()
    {
        // Each frame the keyboard text is compared with _inputName. When it changes, the
        // normalised text is displayed while _inputName keeps the raw text, so the next comparison
        // still matches. Cancel returns to status, Done moves to the check phase, and a keyboard
        // that went inactive is reactivated with the current text.
        string str = SystemKeyboard.getInstance().getText();
        if( _inputName != str )
        {
            _inputName = str;
            _setInputName( _checkNameLength( _inputName ) );
        }

        if( SystemKeyboard.getInstance().isCancel() == true )
        {
            // ウィンドウアクティブ解除
            _returnPhaseStatus();
            return;
        }
        else if( SystemKeyboard.getInstance().isDone() == true )
        {
            _setPhase( _PHASE_CHANGE_MONS_NAME_CHECK );
        }
        else if( SystemKeyboard.getInstance().isActive() == false )
        {
            SystemKeyboard.getInstance().Active( str );
        }
    }
    private void _setInputName( string name ){
        // Only the display field is written; nothing is stored here.
        _nameChangeMc.getChildByName( "textInput" ).setText( name );
    }
    
    /// <summary>
    /// Normalises keyboard text for both display and sending: CR and LF are removed, the text is
    /// converted to full width and then to katakana, and it is cut to the maximum. For example, ten
    /// characters keep only the first eight after conversion.
    /// </summary>
    private string _checkNameLength( string inputName )
    {
        // Line breaks from the keyboard are removed before the length check so they do not use up
        // characters.
        if( inputName.IndexOf( _REPLACE_ENTER_R ) >= 0 )
        {
            inputName = inputName.Replace( _REPLACE_ENTER_R , string.Empty );
        }
        if( inputName.IndexOf( _REPLACE_ENTER_N ) >= 0 )
        {
            inputName = inputName.Replace( _REPLACE_ENTER_N , string.Empty );
        }
        
        // 全角にてチェック
        inputName = ZnUtils.str2zenkaku( inputName );
        
        // 全角カタカナに変換する。ひらがなはそのまま。
        inputName = ZnUtils.str2zenkakuKana( inputName );
        
        // Names are cut to _INPUT_NAME_MAX (8) characters after conversion to full width, so the
        // limit counts full-width characters.
        if( _INPUT_NAME_MAX < inputName.Length )
        {
            inputName = inputName.Substring( 0, _INPUT_NAME_MAX );
        }
        return inputName;
    }

    /// <summary>
    /// The input clip is removed and the keyboard closed before the yes/no message opens.
    /// _inputName is read from the keyboard once more and normalised, so the confirmed text is the
    /// final one.
    /// </summary>
    protected void _changeMonsNameCheck()
    {
        // 強制的に隠す
        if( _nameChangeMc != null && _nameChangeMc.parent != null )
        {
            _nameChangeMc.parent.removeChild( _nameChangeMc );
        }
        
        // 入力値のチェック
        _inputName = _checkNameLength( SystemKeyboard.getInstance().getText() );
        SystemKeyboard.getInstance().Close();
        // _cbCloseYesNo only closes the message window. The choice is read later in
        // _controlMonsNameCheck, once the window reports that it is closed.
        _openCharacterWindow( new ArrayList() { Printf.printf( MessageManager.getInstance().getMessage( 1819 ), _inputName ).ToString() }, 1, this._cbCloseYesNo );
    }
    
    protected void _controlMonsNameCheck()
    {
        // Closeの通知
        if( _charWnd.isClosed() )
        {
            // Button id 0 counts as yes. Any other choice returns to the status phase without
            // sending a request.
            bool isYesSelected = _charWnd.selectedBtnId == 0;
            if( isYesSelected )
            {
                // An empty name after normalising is rejected with message 749 rather than sent to
                // the server.
                if( _inputName != null && _inputName.Length > 0 )
                {
                    _setPhase( _PHASE_CHANGE_MONS_NAME_CONNECTION );
                }
                else
                {
                    _openCharacterWindowId( 749, 2, this._cbCharWndDecide );
                }
            }
            else
            {
                _returnPhaseStatus();
            }
        }
    }

    private void _cbCloseYesNo(CharaWnd charWnd)
    {
        // Closing is all this callback does. Acting on the choice is left to the per-frame check,
        // so the choice is read only after the window has finished closing.
        _charWnd.close(null);
    }

    /// <summary>
    /// Sends the nick request for _selectProfMons. The phase then does nothing until
    /// _cbRecieveSetMonsterNick handles the reply.
    /// </summary>
    protected void _changeMonsNameConnection()
    {
        // 名前更新
        NetMediator.getInstance().request( new NetTaskSetMonsterNick(
            this._cbRecieveSetMonsterNick, _selectProfMons.m_uniqId, _inputName ) );
    }

    protected void _controlMonsNameConnection()
    {
    }

    // 装備ステータスウィンドウ開く
    protected void _changeEquipDetail()
    {
        // The detail view shows the item found through _getProfileEquip for the shown monster, and
        // every control stays off until the view ends.
        ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];
        ProfileEquip profEquip = _getProfileEquip( profMons.m_equipUniqueId );

        // ウィンドウ開く
        this._equipItemDetail = new EquipItemDetail( _parent, false, false, true);
        this._equipItemDetail.open(profEquip);

        // ウィンドウアクティブ解除
        _disableBtnAll();
    }

    protected void _controlEquipDetail()
    {
        // The detail window is polled each frame for m_bEnd, then released. The controls are
        // restored before the phase returns to status.
        if( this._equipItemDetail.m_bEnd )
        {
            this._equipItemDetail.release();
            this._equipItemDetail = null;

            _updateEnableBtnAll();

            _setPhase( _PHASE_STATUS );
        }
    }

    /// <summary>
    /// Prefers the equipment object the shown monster holds. Only when it holds none is uniqueId
    /// looked up in the user profile, so the argument matters only in that fallback.
    /// </summary>
    protected virtual ProfileEquip _getProfileEquip( int uniqueId )
    {
        ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];
        if( profMons.hasEquipItem() )
        {
            return profMons.getEquipItem();
        }
        else
        {
            ProfileEquip profEquip = ProfileSystem.m_profileUser.getProfileEquip( uniqueId );
            return profEquip;
        }
    }

    // 装備アイテム変更
    protected void _changeEquipChange()
    {
        // The equipment window is created once and reused while it exists. The whole monster list
        // is passed, and _cbCloseEquipStatus is called when the window closes.
        if( this._equipStatus == null )
        {
            this._equipStatus = new EquipStatusWindow( this._parent );
        }

        ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];
        this._equipStatus.open( profMons, _bEnablePartyIcon, _aProfMons, this._cbCloseEquipStatus );

        // ウィンドウアクティブ解除
        _disableBtnAll();
    }

    protected void _controlEquipChange()
    {
    }

    protected void _cbCloseEquipStatus()
    {
        // The window is released on every close. If the monster window itself is closing, nothing
        // more happens. Otherwise the status, tabs, markers and controls are redrawn, because the
        // equipment may have changed.
        this._equipStatus.release();
        this._equipStatus = null;

        // モンス閉じ中ならそこでおしまい
        if( this._bCloseStatus == true ){ return; }

        _updateStatus();

        _updateTabPage();       // ３タブの情報を更新する
        _updateMarkOnTab();   // タブにマーカー表示
        _updateEnableBtnAll();
        // No per-frame work is needed in the equipment-change phase; this callback alone ends it.
        _setPhase( _PHASE_STATUS );
    }

    // 戦術変更
    protected void _changeStrategy()
    {
        // ウィンドウアクティブ解除
        _disableBtnAll();
        // The strategy window starts from the monster's current strategy. _controlStrategy applies
        // the result when that window closes.
        ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];

        // ウィンドウ生成
        _strategy = new MonsterStrategyWindow(_parent, profMons.m_strategy);
        _strategy.open();
    }

    protected void _controlStrategy()
    {
        if( _strategy != null && _strategy.m_bClose )
        {
            // A strategy is applied only when the window reports a selection whose id is not -1.
            // Otherwise the window is released and the old strategy is kept.
            if( _strategy.m_bSelected && _strategy.m_selectId != -1)
            {
                // ストラテジー変更
                ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];
                profMons.m_strategy = _strategy.m_selectId;

                // 項目更新
                _updateStrategyDisp();

                base.dispatchEvent( new AppEvent( "APPEVENT_CHANGE_MONS_STRATEGY", profMons ));
            }


            // The window is released and the controls restored whether or not a strategy was
            // chosen.
            _strategy.release();
            _strategy = null;
            _updateEnableBtnAll();

            _setPhase( _PHASE_STATUS );
        }
    }

    // 閉じたときのメッセージ待ち
    protected void _changeCloseWait()
    {
    }

    protected void _controlCloseWait()
    {
        // base.close runs only once any equipment window has finished closing.
        if( ( _equipStatus == null ) || ( _equipStatus != null && _equipStatus.m_bClosed == true ) )
        {
            base.close();
        }
    }

    // モンス名変更受信処理
    private void _cbRecieveSetMonsterNick( NetResult res )
    {
        // A bResult of 1 is treated as rejection and shows message 749; any other value counts as
        // success.
        if( AScomp.toInt(res.data["bResult"]) == 1 )
        {
            _openCharacterWindowId( 749, 2, this._cbCharWndDecide );
        }
        else
        {
            string retNick = AScomp.toString(res.data["nick"]);
            // When the server returns a nick, it replaces the typed one, so the stored name
            // follows what the server accepted.
            if( retNick.Length > 0 )
            {
                _inputName = retNick;
                _selectProfMons.m_nick = _inputName;
            }

            // _bNameChanged stays true until the next open, so callers can read m_bNameChanged
            // after the window closes.
            _bNameChanged = true;
            _wndMc.getChildByTree( "baseMc.personalStatusSetMc.monsterNameMc.textDt" ).setText( _inputName );
            
            _returnPhaseStatus();
        }
    }

    /// <summary>
    /// Shared exit from name input, reached from cancel, a declined confirmation, the message-749
    /// decision and a successful reply. Each step checks its own state: the input clip is removed
    /// only if attached, and the grand menu is re-enabled only if this window manages it.
    /// </summary>
    private void _returnPhaseStatus()
    {
        // 強制的に隠す
        if( _nameChangeMc != null && _nameChangeMc.parent != null )
        {
            _nameChangeMc.parent.removeChild( _nameChangeMc );
        }

        if( _bEnableGrandMenu ){
            ProcessMain.getInstance().m_grandmenu.enable( true );
        }

        _updateEnableBtnAll();
        SystemKeyboard.getInstance().Close();
        _inputName = string.Empty;
        _selectProfMons = null;

        _setPhase( _PHASE_STATUS );
    }

    // ---------------------------------------------------------------------------------
    // 閉じる
    public override void close()
    {
        // 装備ステータスも閉じてもらう
        if( _equipStatus != null )
        {
            // close only starts the close. It asks the equipment window to close, sends a status
            // update when needed, and sets _bCloseStatus. control then moves to close-wait once
            // the replies have arrived, and _controlCloseWait calls base.close.
            _equipStatus.close();
        }

        // The scan covers every monster in the user profile, not only the ones in this window. A
        // single flagged monster is enough to send the request.
        bool update = false;
        // モンス状態の更新リクエストを送る必要があるか
        foreach( ProfileMonster profMons in ProfileSystem.m_profileUser.m_aMonsterList )
        {
            // One monster with a pending update is enough to send a single status-update request
            // for all of them.
            if( profMons.m_bUpdateStatus == true )
            {
                // 送信リクエストフラグが有効ならtrue
                update = true;
                break;
            }
        }

        // モンス状態更新する必要がある場合はリクエスト
        if( update && _bNetRequestStatusUpdate == true )
        {
            NetMediator.getInstance().request( new NetTaskStatusUpdate( _cbStatusUpdate ) );
            _bUpdateingStatus = true;
        }

        // 念のため閉じるフラグを立てておく
        _bCloseStatus = true;

        // 念のためバツ印のボタンのみ停止しておく
        if( _closeBtn != null )
        {
            _closeBtn.enable( false );
        }
    }

    // モンス状態更新受信処理
    protected void _cbStatusUpdate( NetResult res )
    {
        // Any reply, whatever its content, clears the pending flag, so the close can continue.
        _bUpdateingStatus = false;
    }

    // 閉じている際の処理開始コールバック
    protected void _changeClose()
    {
        // Entered from _procEndClose, so the full cleanup runs right after the base class finishes
        // closing.
        _cbCloseEnd(); 
    }
    
    // 閉じている際の処理のフレームごとのコールバック
    protected void _controlClose()
    {
    }

    // クローズの完了通知
    protected void _cbCloseEnd()
    {
        // Buttons are enabled globally again here because _cbClickCloseBtn disabled them all
        // before closing.
        ButtonManager.getInstance().enable( true );
        // Cleanup order: the tab page is released while _tabNo is still valid, then the icon and
        // its resource, then the buttons, then the button layer is popped, the clip detached,
        // base._procEndClose called, and last the phase set to NONE so control runs no handler.
        _releaseTabPage();      // タブページの後始末
        _releaseMip();
        _releaseBtn();          // ボタン解放
        // The button stack is popped only when open pushed it, keeping push and pop paired.
        if( _bEnableButtonPush == true )
        {
            ButtonManager.getInstance().pop();
        }
        if( _wndMc.parent != null )
        {
            _wndMc.parent.removeChild( _wndMc );
        }

        base._procEndClose();

        _setPhase( _PHASE_NONE );
    }
    
    // モンス移動処理
    // ---------------------------------------------------------------------------------
    // スイッチを変更できるか
    protected void _checkStartMonsMove( int newIdx, bool bIsToLeftScroll )
    {
        // モンスターが替わらない場合防ぐ
        if( _dispMonsIdx != newIdx )
        {
            // The lock state of the monster being left is sent before the index changes, because
            // _chengeLockData compares against _lockDefault, which is reset for the new monster
            // below.
            _chengeLockData( _aProfMons[ _dispMonsIdx ] );

            // Scrolling left moves icons toward positive X; the incoming icon starts one full
            // _MOVE_X away on the opposite side.
            _moveEndX = bIsToLeftScroll ? _MOVE_X : -_MOVE_X;
            
            // ここで表示用モンスター番号は変えておく(ロード時とスクロール終了時の更新後)
            _dispMonsIdx = newIdx;
            _updateEnableLeftRightBtn();

            // Per-monster flags switch to the new monster at the start of the slide, before its
            // icon or status has been drawn.
            _bNameChangeButton = !_aProfMons[newIdx].m_bSlarin;
            _lockDefault = _aProfMons[ newIdx ].m_bLock;
            _bDead = _aProfMons[newIdx].m_bDead;

            // Every control stays off during the slide. _controlMonsMove turns them back on after
            // the swap.
            _disableBtnAll();

            _setPhase( _PHASE_MONS_MOVE_LOAD );
        }
    }

    // フェーズごとの処理
    protected void _changeMonsMoveLoad()
    {
        // Other screens learn the new selection through APPEVENT_CHANGE_SELECT_PROF_MONS as soon
        // as the load starts, before the slide has begun.
        InputManager.getInstance().inputEnable(false, 0);

        // 今現在選択中のモンスターを他画面に通知しておく
        base.dispatchEvent( new AppEvent( "APPEVENT_CHANGE_SELECT_PROF_MONS", _aProfMons[ _dispMonsIdx ] ));

        string swfPath = string.Empty;
        if( _aProfMons[ _dispMonsIdx ].m_bDead )
        {
            swfPath = MonsterCommon.getCoffinSwfPath();
        }
        else
        {
            ProfileMonsterSpecies species = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( _aProfMons[ _dispMonsIdx ].m_speciesId );
            swfPath = "Monster/" + species.m_swfName;
        }
        // No callback is given; _controlMonsMoveLoad polls the resource manager instead and
        // advances once everything is loaded.
        ResourceManager.getInstance().load( swfPath, null, null, false );
    }

    protected void _controlMonsMoveLoad()
    {
        // 待機中にロードイベント発生したときは抜ける
        if( ResourceManager.getInstance().isLoaded(string.Empty) )
        {
            // The slide begins only once the resource manager reports that loading is complete, so
            // _createMonsIcon can use the incoming monster's resource.
            _setPhase( _PHASE_MONS_MOVE );
        }
    }
    
    protected void _changeMonsMove()
    {
        // Only the frame count and the restriction flags are reset here. The incoming icon is
        // created on the first move frame.
        _animFrame = 0;

        ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];
        // Restriction flags are refreshed from the new monster before the slide ends, so the
        // button update at the end of the move uses them.
        _bSeedInvalid = profMons.m_bEnableInvalidSeed;             // 種状態が変更制限中かどうか
        _bEquipInvalid = profMons.m_bEnableInvalidEquip;           // 装備状態が変更制限中かどうか
        _bStrategyInvalid = !profMons.m_bEnableParade;              // ストラテジー変更が制限中かどうか
        _bUsingSkillInvalid = !profMons.m_bEnableParade;            // 有効スキル変更が制限中かどうか
    }

    protected void _controlMonsMove()
    {
        // The frame counter goes up by the progress reported for this frame, and the slide ends
        // once it reaches _MOVE_FRAME.
        _animFrame += ASutil.GetProgressFrame();

        // スライドする予定モンスが生成されていなかった場合は作成
        if( _moveMip == null )
        {
            // The incoming icon is created once, on the first move frame, when its resource has
            // already loaded.
            _moveMip = _createMonsIcon( _aProfMons[ _dispMonsIdx ] );  
        }

        // Both icons move together: the old one from 0 to _moveEndX and the new one from
        // -_moveEndX to 0. With _moveEndX 300, at the end the old icon is at 300 and the new one
        // at 0.
        float nowMtrsPosX = Interpolate.GetF( 0, _MOVE_FRAME, 0, _moveEndX, _moveEndX / 4.0f, _animFrame );
        _dispMip.m_posX   = nowMtrsPosX;
        _moveMip.m_posX   = nowMtrsPosX - _moveEndX;

        // Once the frame count reaches _MOVE_FRAME, the old icon and its resource are freed and
        // the incoming icon becomes the shown one.
        if( _MOVE_FRAME <= _animFrame )
        {
            // 切り替え
            string swfPath = _dispMip.m_profMons.m_bDead ? MonsterCommon.getCoffinSwfPath() : "Monster/" + _dispMip.m_profMons.m_profSpecies.m_swfName;
            _dispMip.release();
            ResourceManager.getInstance().unload( swfPath );
            _dispMip  = _moveMip;
            _moveMip  = null;
            
            // The status and tab page are redrawn only after the swap. They read
            // _aProfMons[_dispMonsIdx], which already points at the new monster.
            _updateStatus();
            
            _updateTabPage();       // ３タブの情報を更新する
            _updateMarkOnTab();   // タブにマーカー表示
            // Input was switched off when the move began; it comes back only after the swap and
            // refresh so no tap reaches a half-updated screen.
            InputManager.getInstance().inputEnable(true, 0);

            _updateEnableBtnAll();
            _setPhase( _PHASE_STATUS );
        }
    }

    // セットアップ
    protected void _setup()
    {
        // メインウィンドウ作成
        MovieClip sceneMc = ResourceManager.getInstance().createResource( "statusWindowMc", SWF_RESOURCE_PATH );

        // Builds the window clip and fills the fixed parts that do not depend on the monster. It
        // runs only after the first completed load, so the equipment button label reflects the
        // _bEquipChange of that first open.
        _setWndMc( sceneMc );

        ( ( TextField )_wndMc.getChildByTree( "titleBarMc.titleMc.textDt" ) ).setIdText( 1816, false, true );
        
        MovieClip baseMc;
        baseMc = _wndMc.getChildByTree("baseMc.personalStatusBaseMc") as MovieClip;
        AsPoint size = new AsPoint(baseMc.width, baseMc.height);
        // Both nine-slice backgrounds are redrawn at the clip's own current width and height.
        Scale9Mc.Update(baseMc, "base", size );
        
        baseMc = _wndMc.getChildByTree("baseMc.tabSetBaseMc.tabWinBaseMc") as MovieClip;
        size = new AsPoint(baseMc.width, baseMc.height);
        Scale9Mc.Update(baseMc, "base", size );

        // The HP/MP bar is set up once here; _updateStatus fills in its values for each monster.
        MonsterCommon.initializeHpMpMc( _wndMc.getChildByTree("baseMc.personalStatusSetMc.HpMpBarMc") );

        // LV部分
        MovieClip personalStatusSetMc  = _wndMc.getChildByTree( "baseMc.personalStatusSetMc" ) as MovieClip;
        ( (TextField)personalStatusSetMc.getChildByTree("lvTag.textDt") ).setIdText( 217, false, true ); // Lv

        // 各ステータスのタイトル変更
        MovieClip substatusMc  = _wndMc.getChildByTree( "baseMc.substatusSetMc" ) as MovieClip;
       
        _initialStatusTitle( substatusMc.getChildByName( "status1Mc" ), 33, 5 );     // ちから
        _initialStatusTitle( substatusMc.getChildByName( "status2Mc" ), 34, 5 );     // PP
        _initialStatusTitle( substatusMc.getChildByName( "status3Mc" ), 37, 5 );     // こうげき
        _initialStatusTitle( substatusMc.getChildByName( "status4Mc" ), 38, 5 );     // ぼうぎょ 
        _initialStatusTitle( substatusMc.getChildByName( "status5Mc" ), 39, 5 );     // すばやさ 
        // The title message id is 40, taken from the value of the loading-phase constant.
        _initialStatusTitle( substatusMc.getChildByName( "status6Mc" ), _PHASE_LOADING, 5);     // かしこさ
        _initialStatusTitle( substatusMc.getChildByName( "status7Mc" ), 42, 5 );     // わざいりょく
        _initialStatusTitle( substatusMc.getChildByName( "status8Mc" ), 41, 5 );     // みのがし
        _initialStatusTitle( substatusMc.getChildByName( "status9Mc" ), 44, 5 );     // あいあいがさ
        _initialStatusTitle( substatusMc.getChildByName( "status10Mc" ), 2460, 5 );  // ラック
        _initialStatusTitle( substatusMc.getChildByName( "status11Mc" ), 49, 5 );    // ランク

        MovieClip personalStatusBtn  = _wndMc.getChildByTree( "baseMc.personalStatusSetMc" ) as MovieClip;
        // The monsters container is masked by maskMonster, so sliding icons are clipped to that
        // area.
        personalStatusBtn.getChildByName("monsters").setMask(personalStatusBtn.getChildByName("maskMonster"), FilterMode.Bilinear );

        // 装備ボタンの文字列
        int textMsgId = 2054;
        // The label is message 2053 when equipment changes are allowed and message 2054 otherwise.
        if( _bEquipChange )
        {
            textMsgId = 2053;
        }
        ( (TextField)_wndMc.getChildByTree("baseMc.personalStatusSetMc.equipBtn.textMc.textDt") ).setIdText( textMsgId, false, true );

    }
    
    // 進化可能かどうか
    protected bool _isMonsLevelup( ProfileMonster profMons )
    {
        // True when a level-up record exists with a positive level offset. _updateStatus uses it
        // to show the level-up mark.
        return ( profMons.m_profLvup != null && 0 < profMons.m_profLvup.ofsLevel );
    }
    

    // モンスプロフィール更新
    public void updateStatus( ProfileMonster prof ){
        // Replaces the shown entry in this window's list, then redraws the header and the contents
        // of the status tab.
        _aProfMons[_dispMonsIdx] = prof;

        _updateStatus();
        _updateTabStatusPage();
    }

    // モンスプロフィール更新
    protected void _updateStatus( bool bHandleEquipButton = false )
    {
        // Redraws the header area for the shown monster: name cut to eight characters, level,
        // party mark, level-up mark, rank, HP/MP, gender, the species lines, strategy and
        // equipment text.
        MovieClip persmonalStatusMc = _wndMc.getChildByTree( "baseMc.personalStatusSetMc" ) as MovieClip;
        ProfileMonster prof = _aProfMons[ _dispMonsIdx ];

        // モンス名
        string name = AScomp.substring( prof.m_nick, 0, 8 );
        ( (TextField)persmonalStatusMc.getChildByTree("monsterNameMc.textDt") ).setText( name );
        // レベル
        ( (TextField)persmonalStatusMc.getChildByTree("lvMc.textDt") ).setText( prof.m_dispLevel );

        // パーティアイコン
        bool bParty = ( _bEnablePartyIcon && prof.m_bCarriageParty );
        // The party mark appears only when this open enabled party icons and the monster is in the
        // party.
        persmonalStatusMc.getChildByName("stamemMc").visible = bParty;
        if( bParty ){
            ZnUtils.StopLabel( persmonalStatusMc.getChildByName("stamemMc") as MovieClip, "stamen" );
        }
                
        // 進化可能かどうか
        bool isLevelup = this._isMonsLevelup( prof );
        persmonalStatusMc.getChildByName( "levelupMc" ).visible = isLevelup;
        
        // lvUpSet is optional in the clip. When present, it shows "lvMax" when the level has
        // reached the maximum and "lvUp" otherwise.
        if( isLevelup )
        {
            if( persmonalStatusMc.getChildByTreeNullable( "levelupMc.lvUpSet" ) != null )
            {
                persmonalStatusMc.getChildByTree( "levelupMc.lvUpSet" ).StopLabel( ( prof.m_level == prof.m_maxLevel ) ? "lvMax" : "lvUp" );
            }
        }

        // ランク
        if ( prof.m_profLvup != null && 0 < prof.m_profLvup.ofsRank )
        {
            // With a rank offset from a level-up, the rank shown is the one before it. For
            // example, rank 3 with ofsRank 1 shows the label at index 2.
            ZnUtils.StopLabel( persmonalStatusMc.getChildByName( "rankMc" ) as MovieClip, MonsterCommon.A_LABEL_RANK[prof.m_rank - prof.m_profLvup.ofsRank] );

        }
        else
        {
            ZnUtils.StopLabel( persmonalStatusMc.getChildByName( "rankMc" ) as MovieClip, MonsterCommon.A_LABEL_RANK[prof.m_rank] );
        }

        // HP MP ゲージと数値
        MonsterCommon.updateHpMpMc( persmonalStatusMc.getChildByName("HpMpBarMc"),
                                    prof.m_nowHp, prof.m_totalHp,
                                    prof.m_nowMp, prof.m_totalMp );

        // 性別
        _setGender( persmonalStatusMc.getChildByName("sexMc") as MovieClip, prof );
        
        // ステータス更新
        _setTagText( persmonalStatusMc.getChildByTree( "status1Mc.textDt" ),  4, 50, prof.m_profSpecies.m_name );                         // 進化系統
        _setTagText( persmonalStatusMc.getChildByTree( "status2Mc.textDt" ),  4, 51, MonsterCommon.getTribeName( prof.m_profSpecies.m_tribe ) );   // 種族
        _setTagText( persmonalStatusMc.getChildByTree( "status3Mc.textDt" ),  4, 55, MonsterCommon.getTacticalFormName(prof.m_profSpecies.m_tacticalForm));    // 系統
        _setTagText( persmonalStatusMc.getChildByTree( "status4Mc.textDt" ),  4, 53, prof.m_cost.ToString().str2zenkaku() );   // コスト
        // The strategy name is tagged gray before it is written into the strategy button's text.
        string strategy = TextControl.createColorTag(0x808080)+MonsterCommon.getStrategyName(prof.m_strategy);
        _setTagText( persmonalStatusMc.getChildByTree( "strategyBtn.textMc.textDt" ), 4, 59, strategy );
        
        // 装備
        _bEquipDetail = false;
            
        // Equipment text defaults to message 1820, and _bEquipDetail defaults to false until an
        // item is found.
        string value = MessageManager.getInstance().getMessage( 1820 );          // なし
        // Equipment is looked up only for positive ids; otherwise the "none" text stays and no
        // detail view is offered.
        if( prof.m_equipUniqueId > 0 )
        {
            ProfileEquip checkEquip = this._getProfileEquip( prof.m_equipUniqueId );
            if( checkEquip != null ){
                value = checkEquip.m_dispPlusName;
                _bEquipDetail = true;
            }
        }

        ( (TextField)persmonalStatusMc.getChildByTree( "equipTextMc.textDt" ) ).setText( value );
        
        // 装備ボタン更新
        if( bHandleEquipButton )
        {
            // Every call in this class uses the default false, which leaves the equipment button
            // to _updateEnableBtnAll.
            _equipButtonEnable( true );
        }
        
        // ストラテジー更新
        _updateStrategyDisp();
    }
    
    protected void _setGender( MovieClip mc, ProfileMonster profMons )
    {
        // With gender hidden the clip is made invisible; nothing here shows it again if the flag
        // is cleared later.
        if( _bHideGender == false ){
            // m_sex indexes the label table: 0 selects "man" and 1 selects "woman".
            mc.StopLabel( _A_LABEL_SEX[profMons.m_sex] );
        }else{
            mc.visible = false;
        }
    }


    /// <summary>
    /// Writes "title：value": the title message is passed through addSpace with tagWidth and
    /// converted to full width, then a full-width colon is added and the value appended unchanged.
    /// </summary>
    protected void _setTagText( DisplayObject dispObj, int tagWidth, int tagMsgId, string valueStr)
    {
        MessageManager mm = MessageManager.getInstance();
        string addSpace   = ZnUtils.addSpace( mm.getMessage( tagMsgId ), tagWidth, true );
        string nowText = ZnUtils.str2zenkaku( addSpace ) + "：" ;
        ( (TextField)dispObj ).setText( nowText + valueStr );
    }

    // タブ初期化
    // ステータス タグ画面は 0 , スキル タグ画面は 1 , 耐性 タグ画面は 2 にする
    protected void _initTab()
    {
        // Rebuilt on every open: titles from messages, ids 0 to 3, tab 0 selected, the frame label
        // chosen by the tab count, and each button within the count shown with its title.
        MovieClip tabSetMc   = _wndMc.getChildByTree( "baseMc.tabSetBaseMc" ) as MovieClip;

        MessageManager mm = MessageManager.getInstance();

        _aTabTitle = new string[] { mm.getMessage( 29 ),              // "ステ"
                                    mm.getMessage( 88 ) + "/" + mm.getMessage( 46 ),           // "スキ/とく"        
                                    mm.getMessage( 89 ),
                                    mm.getMessage( 2623 )};

        // 各ページのタグの文字列を作る
        _aTabId = new ArrayList();
        _aTabId.Add( 0 );
        _aTabId.Add( 1 );
        _aTabId.Add( 2 );
        _aTabId.Add( 3 );

        _tabNo = 0;
        
        // The tab frame label is picked from the tab count, for example "tab4" for four tabs.
        tabSetMc.StopLabel( "tab" + _aTabId.Count );
        // Buttons past the id count would be hidden. With four ids and four buttons, every button
        // is visible.
        for( int i = 0; i < _MAX_TAB; i++ )
        {
            ButtonBase btn = _aTabBtn[i] as ButtonBase;
            if( i < _aTabId.Count )
            {
                btn.visible( true );
                ( (TextField)btn.movie.getChildByTree( "tabTextMc.textDt" ) ).setText( _aTabTitle[i] );
            }
            else
            {
                btn.visible( false );
            }
        }
 
        // After the loop, the fourth button's text is overwritten with a fixed label, while the
        // tab window header keeps the message title.
        ButtonBase btn4 = _aTabBtn[3] as ButtonBase;
        ( (TextField)btn4.movie.getChildByTree("tabTextMc.textDt") ).setText( "未開放" );

        (tabSetMc.getChildByTree("tabWindow.tabText1Mc.textDt") as TextField).setText(_aTabTitle[0]);
        (tabSetMc.getChildByTree("tabWindow.tabText2Mc.textDt") as TextField).setText(_aTabTitle[1]);
        (tabSetMc.getChildByTree("tabWindow.tabText3Mc.textDt") as TextField).setText(_aTabTitle[2]);
        (tabSetMc.getChildByTree("tabWindow.tabText4Mc.textDt") as TextField).setText(_aTabTitle[3]);

    }

    // タブボタンのコールバック
    private void _cbClickTab( ButtonBase btn, AsPoint pos )
    {
        // Order matters: the old page is released while _tabNo still names it, then _tabNo moves
        // and the new page is created and filled.
        int newTabIndex = _aTabBtn.IndexOf( btn );
        // Clicking the current tab or an unknown button does nothing, so the page is not rebuilt
        // needlessly.
        if (0 <= newTabIndex && newTabIndex < _aTabId.Count && this._tabNo != newTabIndex)
        {
            _releaseTabPage();

            _tabNo = newTabIndex;
            _createTabPage();
            _updateTabPage();
        }
    }

    // 現在のタブに応じて表示するページのMCを作る
    protected void _createTabPage()
    {
        // Dispatches on the id stored at position _tabNo. Only the skill and rank-up creators
        // build anything; the status and resist creators are empty.
        switch( AScomp.toInt(_aTabId[_tabNo]) )
        {
            case _TAB_ID_STATUS: _createTabStatusPage(); break;
            case _TAB_ID_SKILL: _createTabSkillPage(); break;
            case _TAB_ID_RESIST: _createTabResistPage(); break;
            case _TAB_ID_RANKUP: _createTabRankup(); break;
        }
    }

    // タブページの後始末
    protected void _releaseTabPage()
    {
        // _aTabId is null before the first _initTab, so a release before any open skips this.
        if( _aTabId != null )
        {
            switch( AScomp.toInt(_aTabId[_tabNo]) )
            {
                case _TAB_ID_STATUS: _releaseTabStatusPage(); break;
                case _TAB_ID_SKILL: _releaseTabSkillPage(); break;
                case _TAB_ID_RESIST: _releaseTabResistPage(); break;
                case _TAB_ID_RANKUP: _releaseTabRankup(); break;
            }
        }
    }

    // タブページ毎の情報更新
    protected void _updateTabPage()
    {
        MovieClip tabSetMc   = _wndMc.getChildByTree( "baseMc.tabSetBaseMc" ) as MovieClip;
        // Page labels are 1-based while _tabNo is 0-based: tab 0 shows "page1".
        tabSetMc.getChildByName( "tabWindow" ).StopLabel( "page" + ( _tabNo + 1 ) );
        // All four page containers are hidden; the update method of the chosen page makes its own
        // container visible again.
        _wndMc.getChildByTree( "baseMc.substatusSetMc" ).visible = false;
        _wndMc.getChildByTree( "baseMc.skillSetMc"     ).visible = false;
        _wndMc.getChildByTree( "baseMc.resistSetMc"    ).visible = false;
        _wndMc.getChildByTree( "baseMc.rankUpMc"    ).visible = false;

        // Permit buttons are hidden on every page change; only the skill page shows them again.
        _invisibleSkillPermitButton();

        int tabType = AScomp.toInt(_aTabId[_tabNo]);
        // Each tab button hides its text on the current tab, and the tab window shows that tab's
        // title instead.
        tabSetMc.getChildByTree( "tab1Btn.tabTextMc" ).visible = !( tabType == _TAB_ID_STATUS );
        tabSetMc.getChildByTree( "tab2Btn.tabTextMc" ).visible = !( tabType == _TAB_ID_SKILL );
        tabSetMc.getChildByTree( "tab3Btn.tabTextMc" ).visible = !( tabType == _TAB_ID_RESIST );
        tabSetMc.getChildByTree( "tab4Btn.tabTextMc" ).visible = !( tabType == _TAB_ID_RANKUP );

        tabSetMc.getChildByTree( "tabWindow.tabText1Mc" ).visible = ( tabType == _TAB_ID_STATUS );
        tabSetMc.getChildByTree( "tabWindow.tabText2Mc" ).visible = ( tabType == _TAB_ID_SKILL );
        tabSetMc.getChildByTree( "tabWindow.tabText3Mc" ).visible = ( tabType == _TAB_ID_RESIST );
        tabSetMc.getChildByTree( "tabWindow.tabText4Mc" ).visible = ( tabType == _TAB_ID_RANKUP );

        switch( tabType )
        {
            case _TAB_ID_STATUS: _updateTabStatusPage(); break;
            case _TAB_ID_SKILL: _updateTabSkillPage(); break;
            case _TAB_ID_RESIST: _updateTabResistPage(); break;
            case _TAB_ID_RANKUP: _updateTabRankup(); break;
        }
    }

    // タブ上にマーカーを表示するかどうか
    protected void _updateMarkOnTab()
    {
        // Only markers present in the clip are touched. The rank-up icon is decided separately at
        // the end.
        MovieClip tabSetMc  = _wndMc.getChildByTree( "baseMc.tabSetBaseMc" ) as MovieClip;
        ProfileMonster prof = this._aProfMons[_dispMonsIdx];
        for( int i = 1; i <= _MAX_TAB; i++ )
        {
            MovieClip newTabBtn = tabSetMc.getChildByNameNullable( "tab" + i + "NewMc" ) as MovieClip;
            if( newTabBtn != null )
            {
                bool bIsNewTab = false;
                // Only the skill tab (id 1) gets a "new" marker, set when any skill slot is newly
                // unlocked.
                int id = AScomp.toInt(ASutil.GetArray(_aTabId, i - 1));

                switch( id )
                {
                    case 1: 
                        bIsNewTab = ( null != this._createNewSkillFlagAry( prof ) );
                        break;
                }  
                newTabBtn.visible = bIsNewTab;
            }
        }

        // ランクアップ受付中表示
        if( _bRankupable && prof.isCanRankup() && RankupManager.getInstance().isHaveItemRankup(prof) ){
            // The rank-up icon needs rank-up accepted for this open, a monster that can rank up,
            // and the items needed for it.
            tabSetMc.getChildByName( "rankUpIconMc" ).visible = true;
        }
        else {
            tabSetMc.getChildByName( "rankUpIconMc" ).visible = false;
        }
    }

	protected void _createTabStatusPage(){}
	protected void _releaseTabStatusPage(){}

    protected void _updateTabStatusPage()
    {
        // Fills the status page from the shown monster: experience to next level and current
        // experience, the eight battle stats with level-up offsets, bonuses and caps, the couple
        // count, luck and the level cap.
        MovieClip substatusSetMc            = _wndMc.getChildByTree( "baseMc.substatusSetMc" ) as MovieClip;
        substatusSetMc.visible = true;
        string strDetail;

        // モンスプロフィール更新
        ProfileMonster prof = _aProfMons[ _dispMonsIdx ];

        // MessageManager
        MessageManager mm = MessageManager.getInstance();

        // ローカル変数
        string prefixColor = string.Empty;
        // The offsets stay zero when there is no level-up record, so every stat shows a single
        // value with no arrow.
        int ofsHp = 0;
        int ofsMp = 0;
        int ofsAtk = 0;
        int ofsDef = 0;
        int ofsAgl = 0;
        int ofsInt = 0;
        float ofsCrt = 0.0f;
        float ofsDdg = 0.0f;
        int ofsMaxLevel = 0;

        // レベルアップデータがある場合
        if( prof.m_profLvup != null )
        {
            ProfileMonsterLevelup tempProf = prof.m_profLvup;

            ofsHp    = tempProf.ofsHp;
            ofsMp    = tempProf.ofsMp;
            ofsAtk   = tempProf.ofsAtk;
            ofsDef   = tempProf.ofsDef;
            ofsAgl   = tempProf.ofsAgl; 
            ofsInt   = tempProf.ofsInt;
            ofsCrt   = tempProf.ofsCrt;
            ofsDdg   = tempProf.ofsDdg;
            ofsMaxLevel = prof.m_profLvup.ofsMaxLevel;
        }
        else
        {
            // 加算値を0とする
            ofsHp    = 0;
            ofsMp    = 0;
            ofsAtk   = 0;
            ofsDef   = 0;
            ofsAgl   = 0; 
            ofsInt   = 0;
            ofsCrt   = 0.0f;
            ofsDdg   = 0.0f;
            ofsMaxLevel = 0;
        }

        // ラベルのタグを更新
        _setTagText( substatusSetMc.getChildByTree( "exp2Mc.textDt" ), 8, 48, string.Empty );

        // 次の経験値更新
        if( prof.m_nextExp != -1 )
        {
            // 次のレベルまで表示
            strDetail = ( Printf.printf("%10d", prof.m_nextExp - prof.m_nowExp ).ToString() ).str2zenkaku();
        }
        else if( prof.m_nowExp != -1 )
        {
            // -1 marks a missing value. With no next-level amount but a current amount, the text
            // is message 221 in yellow, and prefixColor stays set so the current experience below
            // is yellow too. With neither, message 2462 is shown.
            prefixColor = TextControl.createColorTag( 0xFFE700 );
            strDetail = prefixColor + mm.getMessage( 221 );                                       // MAX
        }
        else
        {
            strDetail = mm.getMessage( 2462 );                                      // -
        }
        substatusSetMc.getChildByTree( "exp2Mc.numDt" ).setText( strDetail , false, true);
        
        // ピンク判定フラグを取得する
        bool bPrefPassiveOfsHp  = prof.m_bPassiveOfsHp ;
        bool bPrefPassiveOfsMp  = prof.m_bPassiveOfsMp ;
        bool bPrefPassiveOfsAtk = prof.m_bPassiveOfsAtk;
        bool bPrefPassiveOfsDef = prof.m_bPassiveOfsDef;
        bool bPrefPassiveOfsAgl = prof.m_bPassiveOfsAgl;
        bool bPrefPassiveOfsInt = prof.m_bPassiveOfsInt;
        bool bPrefPassiveOfsCrt = prof.m_bPassiveOfsCrt;
        bool bPrefPassiveOfsDdg = prof.m_bPassiveOfsDdg;

        // ボーナス上限なし
        int cap = int.MaxValue;
        float capF = float.MaxValue;


        // Each stat passes its passive flag, level-up offset, maximum for the cap colour and
        // bonus. In _setStatusText the passive pink appears only when no cap colour applies.
        this._setStatusInt( substatusSetMc.getChildByName( "status1Mc"  ), prof.m_totalHp,      bPrefPassiveOfsHp,  ofsHp,  prof.m_maxHp,  prof.m_bonusHp, cap );     // たいりょく HP
        this._setStatusInt( substatusSetMc.getChildByName( "status2Mc"  ), prof.m_totalMp,      bPrefPassiveOfsMp,  ofsMp,  prof.m_maxMp,  prof.m_bonusMp, cap );     // PP

        this._setStatusInt( substatusSetMc.getChildByName( "status3Mc"  ), prof.m_totalAtk,     bPrefPassiveOfsAtk, ofsAtk, prof.m_maxAtk, prof.m_bonusAtk, cap );             // こうげき
        this._setStatusInt( substatusSetMc.getChildByName( "status4Mc"  ), prof.m_totalDef,     bPrefPassiveOfsDef, ofsDef, prof.m_maxDef, prof.m_bonusDef, cap );             // ぼうぎょ 
        this._setStatusInt( substatusSetMc.getChildByName( "status5Mc"  ), prof.m_totalAgl,     bPrefPassiveOfsAgl, ofsAgl, prof.m_maxAgl, prof.m_bonusAgi, cap );             // すばやさ 
        this._setStatusInt( substatusSetMc.getChildByName( "status6Mc"  ), prof.m_totalInt,     bPrefPassiveOfsInt, ofsInt, prof.m_maxInt, prof.m_bonusInt, cap );     // かしこさ

        this._setStatusNumber( substatusSetMc.getChildByName( "status7Mc" ),  prof.m_totalCrt,          bPrefPassiveOfsCrt,     ofsCrt, prof.m_maxCrt, prof.m_bonusCrt, capF );    // わざいりょく
        this._setStatusNumber( substatusSetMc.getChildByName( "status8Mc" ),  prof.m_totalDdg,          bPrefPassiveOfsDdg,     ofsDdg, prof.m_maxDdg, prof.m_bonusDdg, capF );    // みのがし

        // The couple count uses 999 as the cap for its colour and 0 as the bonus, so no bonus text
        // appears.
        this._setStatusInt( substatusSetMc.getChildByName( "status9Mc"  ), prof.m_numCouple ,      false,               0,      999, 0, 0 );
        // A luck shared with a partner shows message 2461 instead of the number.
        if( prof.m_bPartnerLuk == false ){
            this._setStatusInt( substatusSetMc.getChildByName( "status10Mc" ), prof.m_totalLuk,       false,               0, prof.m_maxLuk, 0, prof.m_maxLuk );
        }else{
            string capColor = MonsterCommon.getStatusCapColor( prof.m_totalLuk, prof.m_maxLuk, 9999 ); 
            _setStatusText( substatusSetMc.getChildByName( "status10Mc" ), MessageManager.getInstance().getMessage( 2461 ), false, string.Empty, string.Empty, capColor, string.Empty,  string.Empty, string.Empty );
        }
        // The level cap shows an arrow from the old cap to the current one when ofsMaxLevel is
        // positive, and its plus field is then cleared explicitly.
        this._setStatusInt( substatusSetMc.getChildByName( "status11Mc" ), prof.m_levelMax ,       false,               ofsMaxLevel, prof.m_levelMax, 0, 0 );
        substatusSetMc.getChildByTree( "status11Mc.plusDt" ).setText( string.Empty );

        // ラベルのタグを更新
        _setTagText( substatusSetMc.getChildByTree( "exp1Mc.textDt" ), 8, 47, string.Empty );

        // 経験値更新
        if( prof.m_nowExp != -1 )
        {
            // prefixColor is non-empty only in the max-experience case, which colours this number
            // to match.
            substatusSetMc.getChildByTree( "exp1Mc.numDt" ).setText( prefixColor + ( Printf.printf("%10d",  prof.m_nowExp ).ToString() ).str2zenkaku(), false, true );
        }
        else
        {
            ( (TextField)substatusSetMc.getChildByTree( "exp1Mc.numDt" ) ).setIdText( 2462, false, true ); // -
        }
    }
    
    protected void _setStatusInt( DisplayObject dispObj,
                                    int nowVal, bool bValPink = false,
                                    int addVal = -1, 
                                    int maxVal = -1,
                                    int bonusVal = 0,
                                    int bonusLimitVal = 0 )
    {
        // Integer form of a status line. addVa stays empty, and the cap colour and bonus colours
        // are worked out here and passed to _setStatusText.
        MovieClip mc = dispObj as MovieClip;
        string preVal = string.Empty;
        string aftVal = string.Empty;
        string addVa = string.Empty;
        int nowValInt = nowVal;
        string bonusText = string.Empty;

        // Only a positive bonus produces text. Zero or a negative bonus leaves the plus field
        // empty.
        if( 0 < bonusVal )
        {
            bonusText =  string.Empty + bonusVal;
        }

        // With a positive increase, the value before the increase is shown with an arrow to the
        // current total; for example a total of 120 with addVal 20 shows 100 → 120.
        if( 0 < addVal )
        {
            nowValInt = nowVal - addVal;            // 現在値を求める
            
            int maxValInt = nowVal;
            preVal = Printf.printf("%d", nowValInt);
            aftVal = Printf.printf("%d", maxValInt);
        }
        else
        {
            preVal = Printf.printf("%d", nowVal);
        }


        string limitColor = string.Empty;
        if( maxVal != -1 ){
            // The cap colour is judged on the value before the increase, not on the total.
            limitColor = MonsterCommon.getStatusCapColor( nowValInt, maxVal, 9999 );
        }
        
        // The bonus colour comes from getUpDownColor. The cap colour of the bonus against
        // bonusLimitVal replaces it in _setStatusText whenever it is non-empty.
        _setStatusText( mc, preVal, bValPink, aftVal, addVa, limitColor, bonusText,  MonsterCommon.getUpDownColor( bonusVal ), MonsterCommon.getStatusCapColor( bonusVal, bonusLimitVal, 9999) );
    }

    private string _decToStr(float val)
    {
        // Rounded to two decimals and split into whole and fraction parts; for example 3.456
        // becomes 3.46, shown as " 3．46".
        val = Mathf.Round( val * 100.0f ) / 100.0f;
        int iInt = AScomp.toInt(val);                    // 整数部
        int iFloat = ( AScomp.toInt(Mathf.Round( val * 100.0f )) ) % 100;   // 小数部
                        
        return Printf.printf( "%2d．%02d", iInt, iFloat );         // xx.xx (zenkaku)
    }

    protected void _setStatusNumber( DisplayObject dispObj, 
                                    float nowVal, bool bValPink = false,
                                    float addVal = -1,
                                    float maxVal = -1,
                                    float bonusVal = 0.0f,
                                    float bonusLimitVal = 0.0f )
    {
        // Float form of _setStatusInt. Values are printed with two decimals, and the cap colour is
        // judged after converting the value and the maximum with AScomp.toInt.
        MovieClip mc = dispObj as MovieClip;
        string preVal = string.Empty;
        string aftVal = string.Empty;
        float nowValInt = nowVal;
        // The bonus is scaled by 100 into an integer only to pick its up/down colour.
        int multiVal = AScomp.toInt(bonusVal * 100.0f);
        string bonusText = string.Empty;

        if( 0 < bonusVal )
        {
            bonusText = Printf.printf("%.02f", bonusVal);
        }

        // For example, a total of 12.50 with an offset of 2.00 shows 10.50 → 12.50.
        if( 0 < addVal )
        {
            nowValInt = nowVal - addVal;            // 現在値を求める
            preVal = Printf.printf("%.02f", nowValInt);
            aftVal = Printf.printf("%.02f", nowVal);
        }
        else
        {
            preVal = Printf.printf("%.02f", nowVal);
        }

        
        _setStatusText( mc, preVal, 
                        bValPink, 
                        aftVal, string.Empty, 
                        MonsterCommon.getStatusCapColor( AScomp.toInt( nowValInt ), AScomp.toInt( maxVal ), 9999 ), 
                        bonusText, 
                        MonsterCommon.getUpDownColor( multiVal ), 
                        MonsterCommon.getStatusCapColorNum( bonusVal , bonusLimitVal ) );
    }
    
    protected void _setStatusText( DisplayObject dispObj, string preValStr, bool bValPink, string aftValStr, 
                                    string addValStr, string limitColor, string bonusValStr, string bonusColor, string bonusLimitColor )
    {
        MovieClip mc = dispObj as MovieClip;
        // Writes four fields: prevDt gets the coloured value before, allowDt an arrow only when a
        // value after exists, nextDt that value in the cap colour, and plusDt the bonus.
        preValStr = preValStr.str2zenkaku();

        // A cap colour takes priority over the passive-bonus pink.
        if( limitColor != string.Empty )
        {
            preValStr = limitColor + preValStr;
        }
        else if( bValPink )
        {
            preValStr = TextControl.createColorTag( 0xFF5656 ) + preValStr;
        }

        ( (TextField)mc.getChildByName( "prevDt" ) ).setText( preValStr );

        ( (TextField)mc.getChildByName( "allowDt" ) ).setText(  ( aftValStr != string.Empty ) ?  "→" : string.Empty );

        ( (TextField)mc.getChildByName( "nextDt" ) ).setText( ( (aftValStr != string.Empty) ? limitColor : string.Empty  ) + aftValStr.str2zenkaku() );

        string bonusValText = string.Empty;
        if( bonusValStr.Length > 0 ){
            // ( ) 付けを統一
            bonusValText = "（＋" + bonusValStr.str2zenkaku() + "）";
            // ボーナス値の色支持
            if( bonusLimitColor.Length > 0 ){
                bonusColor = bonusLimitColor;
            }
            // The bonus is wrapped in full-width brackets with a plus sign, coloured, and followed
            // by a white colour tag that resets the colour after it. For example, a bonus of 12
            // becomes "（＋１２）".
            bonusValText = bonusColor + bonusValText +"<color 0xffffff>";
        }else{
            bonusValText = string.Empty;

        }
        ( mc.getChildByName( "plusDt" ) as TextField ).setText( bonusValText );
    }


    protected void _createTabSkillPage()
    {
        // Only the fixed passive text is set here; _updateTabSkillPage fills everything that
        // depends on the monster.
        MovieClip skillSetMc = this._wndMc.getChildByTree( "baseMc.skillSetMc" ) as MovieClip;

        // パッシブスキルを引っ張ってくる
        TextField tf = (TextField)skillSetMc.getChildByTree("passiveMc.textDt");
        tf.setIdText( 69, false, true );

    }
    
	protected void _releaseTabSkillPage(){}
    
    protected void _updateTabSkillPage()
    {
        // Fills the skill page for the shown monster: skill rows with NEW marks and permit
        // buttons, the trait rows with their remaining-release header, and the passive skill or
        // its "none" text.
        MovieClip skillSetMc  = this._wndMc.getChildByTree( "baseMc.skillSetMc" ) as MovieClip;
        skillSetMc.visible    = true;

        ProfileMonster profMons = this._aProfMons[_dispMonsIdx];

        SkillManager skillMgr = SkillManager.getInstance();
        // _aDispMonsSkill is set here, so the permit loops in _updateEnableBtnAll see this
        // monster's skills only after the skill tab has been filled.
        _aDispMonsSkill = profMons.m_aMonsSkill;

        // 前との差分算出
        ArrayList aNew = this._createNewSkillFlagAry( profMons );
        // One hashtable per skill position holds m_bNew, m_roots and m_level, and _setSkills
        // receives the list as aNew.
        ArrayList aMonsSkill = new ArrayList();
        for( int j = 0 ; j < _aDispMonsSkill.Count ; j++)
        {
            ProfileMonsterSkill skill = _aDispMonsSkill[j] as ProfileMonsterSkill;
            Hashtable data = new Hashtable();
            // aNew is null when nothing is new, so every skill is flagged as not new in that case.
            data.Add( "m_bNew" , ( null != aNew ) && ( Convert.ToBoolean(aNew[j]) ) );
            data.Add( "m_roots", skill.m_roots );
            data.Add( "m_level", skill.m_level );
            aMonsSkill.Add( data);
        }

        // スキルをセットする
        this._setSkills( skillSetMc, this._aSkillPermitBtn, profMons, aMonsSkill );

        MovieClip infoTraitCountMc = skillSetMc.getChildByName( "TraitCountMc" ) as MovieClip;
        
        // プロフィールモンスが保持する特性リスト参照を取る
        List<ProfileMonsterTrait> aTrait = profMons.m_aTrait;
        // Trait rows are looked up by name from trait1Mc upward until one is missing. Each row
        // starts hidden and is shown with the trait name, or with a gray "none" text for unused
        // slots below m_traitSlotNum.
        for( int count = 0 ; ; count++ )
        {
            MovieClip traitSetMc = skillSetMc.getChildByNameNullable( "trait" + ( count + 1 ) + "Mc" ) as MovieClip;
            
            if( traitSetMc == null ) break;
            
            // 表示OFFで初期化
            traitSetMc.visible = false;
            
            TraitParam parm = null;
            
            if( aTrait.Count > count && aTrait[count] != null )
            {
                ProfileMonsterTrait trait = aTrait[ count ];
    
                // 各特性のパラメータを取得
                parm = skillMgr.getTraitParam( trait.m_id );
            }
           
            string prefix = string.Empty;
            // Only the first row sets the header. When traits are not full, the gray prefix
            // applies to the first row's name only, because prefix is reset on every pass.
            if(count == 0)
            {
                bool full = profMons.isTraitRelease();
                
                // The "Full" label needs both a first trait and the full state; any other case
                // shows "normal".
                infoTraitCountMc.StopLabel( parm != null && full ? "Full" : "normal" );
                
                string msg = string.Empty;
                                
                if( full )
                {
                    msg = MessageManager.getInstance().getMessage( 1824 ); // 所持上限
                }
                else
                {
                    msg = MessageManager.getInstance().getMessage( 1821 )
                        + Printf.printf( MessageManager.getInstance().getMessage(1822), profMons.getTraitReleaseRest()) ; // 「あと２かい」
                }
                
                infoTraitCountMc.getChildByTree("TitleTextMc.textDt").setText(msg);

                if( !full )
                {
                    prefix = TextControl.createColorTag( 0x808080 );
                }
            }
            
            // A row with trait data shows its detail button. A row that only has an open slot
            // hides it, so the mouse handler finds nothing to open there.
            if( parm != null )
            {           
                // ここから表示ON
                traitSetMc.visible = true;
                // 詳細ボタンを表示
                ((MovieClip)traitSetMc.getChildByName("DetailsBtnMc")).visible = true;
                // テキスト表示
                ((TextField)traitSetMc.getChildByTree( "textMc.textDt" )).setText( prefix + parm.m_name );
            }
            else if(count < profMons.m_traitSlotNum)
            {
                DisplayObject check = traitSetMc.getChildByName("DetailsBtnMc");
                // ここから表示ON
                traitSetMc.visible = true;
                // 詳細を非表示に
                check.visible = false;
                ((TextField)traitSetMc.getChildByTree( "textMc.textDt" )).setText( 
                                                     TextControl.createColorTag(0x808080)+
                                                     MessageManager.getInstance().getMessage( 65 )); //「なし」
            }


        }


        // The passive panel and the "no passive" panel are mutually exclusive, and exactly one is
        // visible afterwards.
        if( profMons.hasPassiveSkill() )
        {
            // プロフィールモンスがパッシブを保持していたら、パッシブ文字列にパッシブスキル詳細をセットする
            ((TextField)skillSetMc.getChildByTree("passiveMc.titleDt")).setText( MessageManager.getInstance().getMessage( 1480 ) + profMons.m_passiveSkill.m_dispName );
            ((TextField)skillSetMc.getChildByTree("passiveMc.textDt")).setText( profMons.m_passiveSkill.m_dispExplanation );
            skillSetMc.getChildByName( "passiveMc"   ).visible = true;
            skillSetMc.getChildByName( "noPassiveMc" ).visible = false;
        }
        else
        {   // パッシブスキルを所有していなかったら
            ((TextField)skillSetMc.getChildByTree("noPassiveMc.textDt")).setIdText( 69, false, true );   //パッシブスキル なし
            skillSetMc.getChildByName( "passiveMc" ).visible = false;
            skillSetMc.getChildByName( "noPassiveMc" ).visible = true;
        }
    }


    /// <summary>
    /// HelperSkillSlot resets and redraws the slot graphics. This method then sets the NEW marks,
    /// permit buttons and detail buttons for slots 1 to 4, and the equipment skill in row 5.
    /// ToDictionary throws if two skills share a slot number.
    /// </summary>
    private void _setSkills( MovieClip skillSetRootMc, List<ButtonBase> aPermitButton, ProfileMonster profMons, ArrayList aNew )
    {
        // 一旦すべてのスロットのアイコンを非表示にする
        HelperSkillSlot.reset(skillSetRootMc);
        
        // スロットの色をセットする
        HelperSkillSlot.setupSeatColor(skillSetRootMc);
        // スキルをセットする
        HelperSkillSlot.setupSkill(skillSetRootMc, profMons);
        // スキルをセットする
        HelperSkillSlot.setupSkillByLevel(skillSetRootMc, profMons);

        // Skills are keyed by slot number, so empty slots are simply missing from the dictionary.
        var aMonsSkill = profMons.getAllSkillOrderbySlot( true ).ToDictionary( p => p.m_slot );
        
        // 各スロットごとに予め作っておいたMCを参照してセットする
        for( int count = 1; count <= 4; count++ )
        {
            // Rows are looked up by name, and a missing skillNMc clip ends the loop early.
            MovieClip monsSkillMc = skillSetRootMc.getChildByNameNullable( "skill" + count + "Mc" ) as MovieClip;
            
            if( monsSkillMc == null ){
                break;
            }

            // データがあったら上書きされる
            if( aMonsSkill.ContainsKey( count ))
            {
                ProfileMonsterSkill monsSkill = aMonsSkill[ count ];
                
                // 以前との差分を比較して、新解放
                bool bNewMark = ( aNew != null && aNew.Count > count && aNew[ count - 1 ] != null && Convert.ToBoolean( ( aNew[count] as Hashtable )["m_bNew"] ) );
                monsSkillMc.getChildByName( "newMc" ).visible = bNewMark;

                // パーミットボタンをセット
                _setPermitButton( aPermitButton, count, profMons, monsSkill );

                // スキル詳細ボタン
                if( !monsSkill.m_bNothingSkill )
                {
                    monsSkillMc.getChildByName( "DetailsBtnMc" ).visible = true;
                }
                else
                {
                    monsSkillMc.getChildByName( "DetailsBtnMc"   ).visible = false;
                }
            } 
            else
            {
                // Empty slots hide their permit button; slot count is mapped to index count - 1.
                aPermitButton[ count - 1 ].visible( false );
                aPermitButton[ count - 1 ].enable( false );

                monsSkillMc.getChildByName( "newMc" ).visible = false;
                monsSkillMc.getChildByName( "DetailsBtnMc" ).visible = false;
            }

        }

        // 装備特技の表示(5列目)
        skillSetRootMc.getChildByTree( "skill" + 5 + "Mc.skillSeatMc" ).visible = false;
        // Row 5 always hides its seat graphic. It shows a name, level text and permit button only
        // when an equipment skill exists with an id other than -1.
        ProfileMonsterSkill equipSkill = profMons.getMonsSkillEquip();
        
        // 更新MCまで取得
        MovieClip monsSkillMcEquip = skillSetRootMc.getChildByName( "skill" + 5 + "Mc" ) as MovieClip;
        
        // 更新フラグを取得
        monsSkillMcEquip.getChildByName( "newMc" ).visible = ( aNew != null && aNew.Count > 5 && aNew[ 5 ] != null 
                                                            && Convert.ToBoolean((aNew[ 5 ] as Hashtable)["m_bNew"]));

        // The equipment skill's permit button is slot 5, which is index 4, matching the m_roots 3
        // mapping used elsewhere.
        if( ( equipSkill != null ) && ( equipSkill.m_skillId != -1 ) )
        {
            // LV取得
            monsSkillMcEquip.getChildByTree( "skillLvMc.textDt" ).setIdText( 116, false, true );

            // 名前取得
            monsSkillMcEquip.getChildByTree( "skillNameMc.textDt" ).setText( equipSkill.m_skillParam.m_name );

            // パーミットボタンをセット
            this._setPermitButton( aPermitButton, 5, profMons, equipSkill );
            monsSkillMcEquip.getChildByName( "DetailsBtnMc" ).visible = true;
        }
        else
        {
            monsSkillMcEquip.getChildByName( "DetailsBtnMc" ).visible = false;
        }
    }

    private void _setPermitButton( List<ButtonBase> aPermitButton, int slot, ProfileMonster profMons, ProfileMonsterSkill skill )
    {
        // slot is 1-based, so the button used is at slot - 1. Enabling goes through
        // _updateEnableSkillUseBtn with enable true, and the on/off label follows the current
        // permit state.
        ButtonBase permitButton = aPermitButton[slot-1];
        this._updateEnableSkillUseBtn( profMons, slot -1 , skill, true );

        MovieClip btnMc = permitButton.movie.getChildByName( "skillBtn" ) as MovieClip;
        string btnLabel = profMons.isSkillPermit( skill ) ? "on" : "off";
        btnMc.StopLabel( btnLabel );
    }

    private void _updateEnableSkillUseBtn( ProfileMonster profMons, int index, ProfileMonsterSkill monsSkill, bool enable){
        // Checks run in order. Off tab or disable request: disabled. Feature off or empty skill:
        // hidden. Skill level above monster level: hidden. Restriction: shown but disabled.
        // Otherwise shown and enabled. For example, a level-10 monster with a level-12 skill gets
        // a hidden button.
        ButtonBase btn = _aSkillPermitBtn[index];

        // Permit buttons are enabled only on the skill tab and only while enabling was requested.
        if( _tabNo != _TAB_ID_SKILL || ! enable)
        {
            btn.enable(false);
            return;
        }

        if( _bEnableStrategyAndSkillButton == false || monsSkill.m_bNothingSkill )
        {
            btn.visibleAndEnable(false);
        }
        else if ( profMons.m_level < monsSkill.m_level )
        {
            btn.visibleAndEnable(false);
        }
        else if( _bUsingSkillInvalid )
        {
            btn.visible(true);
            btn.enable(false);
        }
        else
        {
            btn.visibleAndEnable(true);
        }

    }

    // 新規スキル識別用
    protected ArrayList _createNewSkillFlagAry( ProfileMonster profMons )
    {
        // Compares the monster before and after its last level-up. A skill is new when the current
        // level reaches its level but the previous level did not; an empty slot is new when it
        // lies between the old and new slot counts. For example, level 12 with ofsLevel 3
        // (previously 9) makes a level-10 skill new.
        bool bNew = false;

        // 戻り値用
        ArrayList aNewFlag = new ArrayList();

        // スロットの最大数
        int skillSlotNum    = profMons.m_numSkillSlot;
        int skillSlotNumBef = skillSlotNum;

        // レベルの取得
        int level = profMons.m_level;
        int levelBef = level;

        // レベルアップ情報の取得(レベルとスロット数が巻き戻ることを想定した事前処理)
        if( profMons.m_profLvup != null )
        {
            //スロットのゲットは従来のランクでやらないといけない
            skillSlotNumBef = MonsterCommon.getNumSkillSlotByRank( profMons.m_rank - profMons.m_profLvup.ofsRank );
            // The earlier slot count comes from the rank before the level-up offset, and the
            // earlier level is the current level minus ofsLevel.
            levelBef = level - profMons.m_profLvup.ofsLevel;
        }

        // One flag is added for each skillNMc row found in the clip, so the list length follows
        // the clip, not the skill count.
        ArrayList aMonsSkill = profMons.m_aMonsSkill;
        ArrayList aIconSlotFrag = profMons.diffCaptureMonsSkill();

        // スロットのスキルからスロット数をもとに「新規」を判定し、新規配列を取得
        MovieClip skillSetMc  = this._wndMc.getChildByTree( "baseMc.skillSetMc" ) as MovieClip;
        for( int count = 0; ; count++ )
        {
            MovieClip monsSkillMc = skillSetMc.getChildByNameNullable( 
                                                "skill" + ( count+ 1 ) + "Mc" ) as MovieClip;
            if( monsSkillMc == null ) break;
            
            bool bIsNew = false;
            ProfileMonsterSkill monsSkill = ASutil.GetArray(aMonsSkill, count) as ProfileMonsterSkill;
            if( monsSkill != null )
            {
                //表示されているスキル                                                    
                if( level >= monsSkill.m_level && levelBef < monsSkill.m_level )
                {
                    bIsNew = true;
                }
            }
            else
            {
                //表示されていないスロット
                if( count < skillSlotNum && skillSlotNumBef <= count )
                {
                    bIsNew = true;
                }
            }
            
            // A flag from diffCaptureMonsSkill, when present, can only turn a slot's flag on,
            // never off.
            if( ASutil.GetArray(aIconSlotFrag, count) != null )
            {
                bIsNew = bIsNew || Convert.ToBoolean(aIconSlotFrag[count]);
            }
            
            aNewFlag.Add( bIsNew );

            if( bIsNew )
            {
                // 確認用フラグを true
                bNew = true;
            }
        }

        // Returns null rather than an all-false list so callers can test for "anything new" with a
        // null check.
        if(bNew == false)
        {
            return null;
        }

        return aNewFlag;
    }

    protected void _createTabResistPage()
    {
    }
    
    protected void _releaseTabResistPage()
    {
    }

    protected void _updateTabResistPage()
    {
        MovieClip resistSetMc  = _wndMc.getChildByTree( "baseMc.resistSetMc" ) as MovieClip;
        // Header labels and the resist rows are both drawn from the monster's display resist info.
        resistSetMc.visible    = true;

        ProfileMonster prof = _aProfMons[_dispMonsIdx];

        // 耐性情報
        ProfileMonsterSpecies.DispResistsInfo resistDesc = prof.getDispResists();
        // ヘッダのラベルを設定
        resistDesc.setTitleLabel(resistSetMc);
        // コンテンツの情報を更新する。
        resistDesc.updateResistMc(resistSetMc);
    }

    private void _createTabRankup()  {
        // Any previous page object is released first. The mode follows _bRankupable, and the
        // shared icon cacher and the start callback are passed in.
        if(_tabRankup != null) {
            _tabRankup.release();
        }

        MovieClip mc = _wndMc.getChildByTree("baseMc.rankUpMc") as MovieClip;
        MonsterStatusWindowTabRankup.MODE mode = _bRankupable
                ?    MonsterStatusWindowTabRankup.MODE.RANKUPABLE
                :    MonsterStatusWindowTabRankup.MODE.VIEW;
                
        this._tabRankup 
            = new MonsterStatusWindowTabRankup(
                    mc, 
                    this._onTabRankupStarted,
                    this._rankupItemIconCacher,
                    mode);
    }
    
    private void _releaseTabRankup() {
        if(_tabRankup != null) {
            _tabRankup.release();
            _tabRankup = null;
        }
    }
    
    private void _updateTabRankup() {
        // Shows the rank-up container, loads the shown monster into the page and enables its
        // rank-up control.
        MovieClip mc = _wndMc.getChildByTree("baseMc.rankUpMc") as MovieClip;
        mc.visible = true;
        
        ProfileMonster prof = _aProfMons[_dispMonsIdx];
        
        this._tabRankup.update( prof );
        this._tabRankup.invokeEnableRankup(true);
    }

    private void _onTabRankupStarted() {
        // The window is disabled for the whole rank-up. The controller is created once, with end
        // and caption callbacks, and then started.
        this.setEnable(false);

        if(_rankupController == null) {
            this._rankupController = new RankupController(
                this._onRankupEnded,
                this._onRankupAnimCaptionDisplaying
            );
        }

        // The target is the shown monster object itself, so the controller works on the same
        // object this window displays.
        ProfileMonster target = _aProfMons[_dispMonsIdx];
        // A rank-up always goes one rank higher, using the items the rank-up manager says are
        // needed.
        RankupSetting setting = new RankupSetting(){
            m_parent = this._parent,
            m_target = target,
            m_fromRank = target.m_rank,
            m_toRank = target.m_rank + 1,
            m_aUseItem = RankupManager.getInstance().getNeedItemInfo(target)
        };
            
        _rankupController.start(setting);

        // The grand menu state is saved so _onRankupEnded can put back exactly what was there
        // before.
        _bIsVisibledGrandMenuOnStartRankup = ProcessMain.getInstance().m_grandmenu.isVisible();
        _bIsEnabledGrandMenuOnStartRankup = ProcessMain.getInstance().m_grandmenu.isEnable();
        ProcessMain.getInstance().m_grandmenu.visible(false);
        ProcessMain.getInstance().m_grandmenu.enable(false);
    }
    
    /// <summary>
    /// Runs while the rank-up caption shows so the screen already has the new rank when the
    /// animation ends; rank-up stays blocked until the end.
    /// </summary>
    private void _onRankupAnimCaptionDisplaying( IRankupSetting setting ) {
        this._updateStatus();
        this._updateTabPage(); 
        this._updateMarkOnTab();
        this._tabRankup.invokeEnableRankup(false);
    }

    private void _onRankupEnded() {
        // Listeners receive APPEVENT_DECIDE_RANKUP for the shown monster. The page and window are
        // re-enabled, and the grand menu goes back to the visibility and enabled state saved at
        // the start.
        this.dispatchEvent(new AppEvent("APPEVENT_DECIDE_RANKUP", _aProfMons[_dispMonsIdx]));
        this._tabRankup.invokeEnableRankup(true);
        this.setEnable(true);
        ProcessMain.getInstance().m_grandmenu.visible(this._bIsVisibledGrandMenuOnStartRankup);
        ProcessMain.getInstance().m_grandmenu.enable(this._bIsEnabledGrandMenuOnStartRankup);
    }
     
    // 戦術変更
    protected void _releaseStrategyMenu()
    {
        // The menu is detached from its parent before release and the field is cleared, so control
        // stops updating it.
        if( _strategySystemMenu != null )
        {
            if( _strategySystemMenu.parent != null )
            {
                _strategySystemMenu.parent.removeChild( _strategySystemMenu );
            }
            _strategySystemMenu.release();
            _strategySystemMenu = null;
        }
    }

    // 戦術変更
    protected void _updateStrategyDisp()
    {
        ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];
        
        // The strategy value is used directly as an index into the message and icon tables.
        _strategyBtn.movie.getChildByTree( "textMc.textDt" ).setIdText( MonsterCommon.A_STRATEGY_MSG_ID[ profMons.m_strategy ], false, true );
        ZnUtils.StopLabel( _strategyBtn.movie.getChildByTree( "iconMc" ), MonsterCommon.A_STRATEGY_ICON_LABEL[ profMons.m_strategy ] );
    }

    private void _invisibleSkillPermitButton()
    {
        // Each permit button is both disabled and hidden; only _setSkills brings them back on the
        // skill page.
        foreach( ButtonBase btn in _aSkillPermitBtn )
        {
            btn.enable( false );
            btn.visible( false );
        }
    }

    private void _openCharacterWindowId( int mesId, int btnType, ZnCallback.CharWndCallback _cbFunc ){
        // Wraps a single message id into the message list that _openCharacterWindow expects.
        this._openCharacterWindow( new ArrayList() { MessageManager.getInstance().getMessage( mesId ) }, btnType, _cbFunc );
    }

    private void _openCharacterWindow( ArrayList aMes, int btnType, ZnCallback.CharWndCallback _cbFunc ){
        // The character window is created once and reused. Each call resets its character and
        // window style, places it at x CharaWnd.LARGE_R_CENTER_W and y 568, and shows the messages
        // with btnType buttons, calling _cbFunc when the player decides.
        if( this._charWnd == null ){
            _charWnd = new CharaWnd( 0, 745, null );
            _charWnd.setParentAndPos( _parent, new AsPoint() );
        }

        _charWnd.changeCharacter( 42 );
        _charWnd.changeWindow( 0 );

        float charWndX = CharaWnd.LARGE_R_CENTER_W ;
        float charWndY = 568 ;
        AsPoint pos = new AsPoint( charWndX, charWndY );
        
        _charWnd.setParentAndPos( _parent, pos );
        _charWnd.setMessage( aMes, btnType, _cbFunc, false );
    }

    
    // フリック(前モンスター)
    private bool _cbFlickR( CEvent cevent )
    {
        // A right flick goes to the previous monster, only while flicks are allowed and the window
        // is open. The handler returns false in every case.
        if( _bFlick == false )
        {
            return false;
        }

        if( _bOpened )
        {
            _beforeMonster();
        }

        return false;
    }
    
    // フリック(次モンスター)
    private bool _cbFlickL( CEvent cevent )
    {
        // A left flick goes to the next monster, under the same conditions as a right flick.
        if( _bFlick == false )
        {
            return false;
        }

        if( _bOpened )
        {
            _nextMonster();
        }

        return false;
    }

    // マウスが動いた
    private bool _cbMouseMove( CEvent cevent )
    {
        // This handler, like the press and release handlers, acts only while the window is enabled
        // and open, the skill tab is current, and detail popups are allowed.
        if( this._bEnableWnd == false )
        {
            return false;
        }

        if( this._bOpened == false )
        {
            return false;
        }

        if( _tabNo != _TAB_ID_SKILL )
        {
            return false;
        }
        if( this._bAbilityDetail == false )
        {
            return false;
        }
            
        // The pointer is clamped to the 1024×576 stage before the hit test.
        MouseEvent mouseEvent = cevent as MouseEvent;
        // 画面内に収める
        AsPoint pos = new AsPoint( Mathf.Max( 0.0f, Mathf.Min( 1024, mouseEvent.stageX ) ),
                                   Mathf.Max( 0.0f, Mathf.Min( 576, mouseEvent.stageY ) ) );
        
        // キープ中のアイテム
        if( _mcTapIcon != null )
        {
            // つまんでいた対象から外れたら
            if( !AScomp.hitTestPoint( _mcTapIcon, pos.x, pos.y ) )
            {
                // 詳細ウィンドウを消す
                if( this._abilityWindow != null ){
                    // Moving off the held button closes its popup and forgets the button, so a new
                    // press can open another popup.
                    this._abilityWindow.release();
                    this._abilityWindow = null;
                }

                _mcTapIcon = null;
            }
        }

        return false;
    }

    // マウスが押された
    private bool _cbMouseDown( CEvent cevent )
    {
        // Hit-tests detail buttons in order: slot skills, then the equipment skill in row 5, then
        // traits. The first hit opens a popup placed from the button's global position and
        // remembers the button in _mcTapIcon.
        if( this._bEnableWnd == false )
        {
            return false;
        }

        if( this._bOpened == false )
        {
            return false;
        }

        if( _tabNo != _TAB_ID_SKILL )
        {
            return false;
        }
        if( this._bAbilityDetail == false )
        {
            return false;
        }
            
        MouseEvent mouseEvent = cevent as MouseEvent;
        // 画面内に収める
        AsPoint pos = new AsPoint( Mathf.Max( 0.0f, Mathf.Min( 1024, mouseEvent.stageX ) ),
                                   Mathf.Max( 0.0f, Mathf.Min( 576, mouseEvent.stageY ) ) );
        
        // キープ中のアイテム
        if( _mcTapIcon != null )
        {
            // A press while a button is already held is ignored, so only one popup opens at a
            // time.
            return false;
        }
        

        // Rows without a skill, or with an empty one, are skipped, because their detail buttons
        // are hidden.
        ProfileMonster prof = this._aProfMons[_dispMonsIdx];
        List<ProfileMonsterSkill> aMonsSkill = prof.getAllSkillOrderbySlot( true );
        MovieClip skillSetMc = this._wndMc.getChildByTree( "baseMc.skillSetMc" ) as MovieClip;
        for( int count = 0; count < aMonsSkill.Count; count++ )
        {
            MovieClip monsSkillMc = skillSetMc.getChildByNameNullable("skill" + ( count + 1 ) + "Mc" ) as MovieClip;
            if( monsSkillMc == null ) break;
            
            // スキルが存在しない場合は表示しない
            if( aMonsSkill[count] == null || aMonsSkill[count].m_bNothingSkill )
            {
                continue;
            }
            MovieClip detailBtnMc = monsSkillMc.getChildByName( "DetailsBtnMc" ) as MovieClip;
            if( AScomp.hitTestPoint( detailBtnMc, pos.x, pos.y ) )
            {
                // 取得した
                _mcTapIcon = detailBtnMc;
    
                AsPoint openPos = new AsPoint( monsSkillMc.getChildByName( "DetailsBtnMc" ).localToGlobal( Vector2.zero ) );
                if( this._abilityWindow != null ){
                    this._abilityWindow.release();
                }
                this._abilityWindow = new MonsterAbilityDetailWindow( this._parent, openPos, this._cbSkillSetPosition );
                this._abilityWindow.setSkill( aMonsSkill[count] );
                return false;
                
            }
        }

        // The equipment skill is the first real skill with m_roots 3 and is tested against the
        // fifth slot's button.
        ProfileMonsterSkill equip = prof.m_aMonsSkill.OfType<ProfileMonsterSkill>().Where( p => p.m_bNothingSkill == false ).FirstOrDefault( p => p.m_roots == 3 );
        // The equipment skill is tested against row 5's detail button, and its popup uses the same
        // placement as other skills.
        if( equip != null )
        {
            MovieClip equipSkillMc = skillSetMc.getChildByNameNullable( "skill5Mc" ) as MovieClip;
            if( equipSkillMc != null )
            {
                MovieClip detailBtnMc = equipSkillMc.getChildByName( "DetailsBtnMc" ) as MovieClip;
                if( AScomp.hitTestPoint( detailBtnMc, pos.x, pos.y ) )
                {
                    // 取得した
                    _mcTapIcon = detailBtnMc;
        
                    AsPoint openPos = new AsPoint( equipSkillMc.getChildByName( "DetailsBtnMc" ).localToGlobal( Vector2.zero ) );
                    if( this._abilityWindow != null ){
                        this._abilityWindow.release();
                    }
                    this._abilityWindow = new MonsterAbilityDetailWindow( this._parent, openPos, this._cbSkillSetPosition );
                    this._abilityWindow.setSkill( equip );
                    return false;
                }
            }
        }


        // Trait popups use _cbTraitSetPosition, which centres them above the button, unlike skill
        // popups.
        List<ProfileMonsterTrait> aTrait = prof.m_aTrait;
        for( int count = 0 ; count < aTrait.Count ; count++ )
        {
            MovieClip traitSetMc = skillSetMc.getChildByNameNullable( "trait" + ( count + 1 ) + "Mc" ) as MovieClip;
            if( traitSetMc == null ) break;

            MovieClip detailBtnMc = traitSetMc.getChildByName( "DetailsBtnMc" ) as MovieClip;
            if( AScomp.hitTestPoint( detailBtnMc, pos.x, pos.y ) )
            {
                // 取得した
                _mcTapIcon = detailBtnMc;
    
                AsPoint openPos = new AsPoint( traitSetMc.getChildByName( "DetailsBtnMc" ).localToGlobal( Vector2.zero ) );
                if( this._abilityWindow != null ){
                    this._abilityWindow.release();
                }
                this._abilityWindow = new MonsterAbilityDetailWindow( this._parent, openPos, this._cbTraitSetPosition );
                this._abilityWindow.setTrait( aTrait[count] );
                return false;

                
            }
        }

        return false;
    }
    
    private AsPoint _cbSkillSetPosition( AsPoint pos, MovieClip mc){
        // Puts the skill popup's right edge at the button's x and keeps the same y. For example, a
        // button at x 600 with a popup 300 wide opens at x 300.
        AsPoint openPos = new AsPoint( pos.x - mc.width, pos.y);
        return openPos;
    }
    
    private AsPoint _cbTraitSetPosition( AsPoint pos, MovieClip mc){
        // Trait details are centred over the button and kept fully on the 1024×576 stage.
        AsPoint openPos = new AsPoint( Mathf.Max( 0.0f, Mathf.Min( 1024 - mc.width, pos.x - mc.width * 0.5f) ), Mathf.Max( 0.0f, Mathf.Min( 576 - mc.height, pos.y - mc.height )));
        // For example, a 400×200 popup over a button at (900, 150) gives x = min(624, 700) = 624
        // and y = max(0, min(376, -50)) = 0.
        return openPos;
    }

    // マウスを放した
    private bool _cbMouseUp( CEvent cevent )
    {
        // Releasing the pointer anywhere on the skill tab closes the popup and forgets the held
        // button.
        if( this._bEnableWnd == false )
        {
            return false;
        }

        if( this._bOpened == false )
        {
            return false;
        }

        if( _tabNo != _TAB_ID_SKILL )
        {
            return false;
        }
        if( this._bAbilityDetail == false )
        {
            return false;
        }
        
        if( this._abilityWindow != null ){
            this._abilityWindow.release();
            this._abilityWindow = null;
        }
        _mcTapIcon = null;

        return false;
    }


    protected bool _cbCancel()
    {
        // Returns true only when it has started the close through the close-button path. Every
        // other case returns false.
        if( _phase == _PHASE_STATUS )
        {
            // The back key closes the window only in the status phase, with no seed window open,
            // and only while the close button is enabled.
            if( this._seedStatusWindow == null || ( this._seedStatusWindow != null && !this._seedStatusWindow.m_bExist ) )
            {
                if( this._closeBtn.isEnable() )
                {
                    this._cbClickCloseBtn( null, null );
                    return true;
                }
            }
        }

        return false;
    }
}
