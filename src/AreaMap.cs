/*
 * Drives the area map screen as a state machine whose current state is the integer _phase, one of
 * the PHASE_* constants. The constructor blacks out the screen, turns news off, registers shop and
 * festival callbacks and steps to PHASE_RECIEVE, which sends the map request. When the reply
 * arrives, _cbRecieveAreaMap builds an AreaProfile and steps to PHASE_LOADING. From then on, _step
 * runs a phase's entry handler once, while control runs that phase's per-frame handler and then
 * ticks the shared components. PHASE_END makes control return false, which ends the process.
 * release undoes the constructor's registrations and frees every owned component, checking each
 * for null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using pumpkin.geom;
using pumpkin.display;
using pumpkin.text;
using pumpkin.net;


public partial class AreaMap :ProcessBase {
    //state
    private const int PHASE_NONE                = 0;
    /// <summary>
    /// Phase values only need to be distinct, and gaps are fine. Both switches use them as case
    /// labels, so a duplicate value would not compile.
    /// </summary>
    private const int PHASE_RECIEVE             = 1;
    /// <summary>
    /// Entered only from _cbRecieveAreaMap, once the map reply has been stored in _areaProfile.
    /// </summary>
    private const int PHASE_LOADING             = 2;
    private const int PHASE_INIT_SCRIPT         = 3;
    private const int PHASE_FADE_IN             = 4;
    /// <summary>
    /// This phase, and the three after it, have an entry handler in _step but no case in control.
    /// While in any of them, only the shared per-frame updates run.
    /// </summary>
    private const int PHASE_SYSTEM_INFO         = 5;
    private const int PHASE_START_IN_FIRST      = 6;
    private const int PHASE_START_IN_EVENT      = 7;
    private const int PHASE_START               = 8;
    /// <summary>
    /// This is the only phase in which _cbBackKey acts. Leaving it by any _step call runs _endExec
    /// before the next entry handler.
    /// </summary>
    private const int PHASE_EXEC                = 9;
    private const int PHASE_FADE_OUT            = 10;
    /// <summary>
    /// In control this phase returns false, which stops the process. It is the only phase that does
    /// so.
    /// </summary>
    private const int PHASE_END                 = 11;
    /// <summary>
    /// PHASE_FORCUS_MOVE_POINT_NEXT has this same value, so stepping to either name runs
    /// _stepJourneyStart and then _controlJourneyStart each frame.
    /// </summary>
    private const int PHASE_JOURNEY_START       = 15;
    /// <summary>
    /// Neither _step nor control has a case for this value. Stepping to it only records the phase,
    /// and the shared updates keep running.
    /// </summary>
    private const int PHASE_RAIDBOSS_BATTLE_START = 16;
    private const int PHASE_MOVE_LIMIT          = 17;
    /// <summary>
    /// This phase has an entry handler but no per-frame handler, so it must move on from
    /// _stepBossBattleCheck or from a callback.
    /// </summary>
    private const int PHASE_BOSS_CHECK          = 18;
    private const int PHASE_BOSS_ERROR_MESSAGE  = 19;
    /// <summary>
    /// Like PHASE_RAIDBOSS_BATTLE_START, this value appears in neither switch.
    /// </summary>
    private const int PHASE_BOSS_ICON           = 20;
    private const int PHASE_FOCUS_IN_NEXT       = 22;
    private const int PHASE_FOCUS_OUT           = 23;
    private const int PHASE_FOCUS_MOVE_NEXT     = 24;
    // After the camera has reached the road: the journey (or, on a boss road, the boss battle) starts.
    private const int PHASE_FORCUS_MOVE_POINT_NEXT = PHASE_JOURNEY_START;
    private const int PHASE_ARRIVAL_MESSAGE     = 25;
    private const int PHASE_WAIT_SUB_WINDOW     = 27;
    private const int PHASE_CITY_MENU           = 30;
    private const int PHASE_SCRIPT_CITYBG_WAIT  = 31;
    private const int PHASE_CITY_OUT            = 35;
    private const int PHASE_CITY_INFO           = 36;

    private const int PHASE_DESTRUCT_IN         = 50;
    private const int PHASE_DESTRUCT_MOVE       = 51;
    private const int PHASE_DESTRUCT_OUT        = 52;

    /// <summary>
    /// This phase has an entry handler only. control gives it no per-frame case.
    /// </summary>
    private const int PHASE_AREA_MOVE = 53;
    private const int PHASE_RASTER_OUT = 54;
    private const int PHASE_RASTER_IN = 55;
    private const int PHASE_SHIP_OUT = 56;
    private const int PHASE_SHIP_IN_START = 57;
    private const int PHASE_SHIP_IN_NEXT = 58;
    private const int PHASE_BOSS_START = 59;
    private const int PHASE_BOSS_START_MOVE = 60;
    private const int PHASE_DIVE_OUT = 61;
    private const int PHASE_DIVE_IN = 62;

    private const int PHASE_NEWROAD = 63;
    private const int PHASE_GIMIKANIME = 64;
    private const int PHASE_MOVE_ARROW = 65;
    private const int PHASE_BRIEFING = 66;

    private const int PHASE_DUNGEON_RECOVERY_LOAD= 67;
    private const int PHASE_DUNGEON_RECOVERY        = 68;
    
    private const int PHASE_WING_MOVE_MENUIN = 70;
    private const int PHASE_WING_MOVE_SELECT = 71;
    private const int PHASE_WING_MOVE_START = 72;
    private const int PHASE_WING_MOVE_SCRIPT = 73;
    private const int PHASE_WING_MOVE_END = 74;

    private const int PHASE_DUNGEON_OUT = 75;
    private const int PHASE_GOTO_CAMP = 76;
    private const int PHASE_JUMP_ON_USE_CHIMERAS_WING = 77;
    private const int PHASE_JUMP_ON_USE_GEM = 78;
    private const int PHASE_JUMP_ON_SHORTAGE_GEM = 79;
    /// <summary>
    /// PHASE_DIRECT and PHASE_DIRECT_IN_WAIT run different entry handlers but share _controlDirect
    /// each frame.
    /// </summary>
    private const int PHASE_DIRECT = 80;
    private const int PHASE_DIRECT_IN_WAIT = 81;
    

    private const int PHASE_EVENT_SCRIPT        = 90;
    private const int PHASE_EVENT_TUTORIAL_END  = 91;

    private const int PHASE_EQUEST_RESULT = 120;

    private const int PHASE_EVENT_LIST = 130;
    private const int PHASE_LOGIN_BONUS	= 140;
    private const int PHASE_INFORMATION	= 150;
    
    private const int PHASE_LOAD_WINDOW = 180;
    
    private const int PHASE_HINT = 200;
    
    private const int PHASE_NEW_TITLE   = 220;

    private const int PHASE_AREA_NAME_BEFORE = 230;
    private const int PHASE_AREA_NAME_CAPTION = 231;

    private const int PHASE_TEAM_NOTICE = 240;
    
    private const int PHASE_BOSS_INFO = 309;
    private const int PHASE_EQUEST_INFO = 310;
    private const int PHASE_ACHIEVEMENT = 400;

    private const int PHASE_SHOP = 500;
    private const int PHASE_BACK_HOME = 600;
    
    /// <summary>
    /// This is the largest phase value. It has both an entry and a per-frame handler.
    /// </summary>
    private const int PHASE_IMAGE_SETTING = 5000;
    
    /* GFポップアップ処理 */
    private const int PHASE_CAMPAIGN_INFORMATION	= 110;

    // 次に移るクエストの処理
    private const int QUEST_MODE_ID_JOURNEY = ProcessMake.PROCESS_ID_BATTLE_JOURNEY;
    /// <summary>
    /// The two quest mode ids take their values from ProcessMake and ProcessDefineList, so changing
    /// those classes changes these constants too.
    /// </summary>
    private const int QUEST_MODE_ID_BOSS_BATTLE = ProcessDefineList.BOSSBATTLE;

    // button priority
    public const int BUTTON_PRIO_ICON = -5;                     //!<アイコン用ボタンプライオリティ
    /// <summary>
    /// The six priorities are consecutive integers, from -5 for icons up to 0 for system buttons. A
    /// new level between two of them requires renumbering.
    /// </summary>
    public const int BUTTON_PRIO_QUEST = -4;                    //!<クエスト用ボタンプライオリティ
    public const int BUTTON_PRIO_DESTINATIOM = -3;              //!<デスティネーション用ボタンプライオリティ
    public const int BUTTON_PRIO_ARROW = -2;                    //!<左右移動用ボタンプライオリティ
    public const int BUTTON_PRIO_MENU = -1;                     //!<メニュー用ボタンプライオリティ
    public const int BUTTON_PRIO_SYSTEM = 0;                    //!<システム用ボタンプライオリティ

    //params
    private const int ICON_SIZE = 32;
    
    /// <summary>
    /// Menu selection ids are not contiguous. Keep each value as it stands, because the numbers are
    /// matched, not counted.
    /// </summary>
    private const int SELECT_CANCEL = 0;            // キャンセル
    private const int SELECT_WINGMOVE = 16;	    // 移動 
    private const int SELECT_DUNGEONOUT = 17;	    // ダンジョン脱出 
    private const int SELECT_TOOL_SHOP  = 7;	    // ショップ 
    private const int SELECT_CHURCH     = 9;	    // 教会 
    private const int SELECT_LOTTERY    = 11;       // くじ屋 
    private const int SELECT_BAR        = 12;	    // 酒場 
    private const int SELECT_INN        = 15;	    // 旅館 
    private const int SELECT_OPTION_HINT = 26;	    //オプション・ヒント 
    private const int SELECT_END_SELECT  = 40;	    // 終端セレクト

    /// <summary>
    /// These are the values mapInMode can take.
    /// </summary>
    public const int IN_NORMAL = 0;
    /// <summary>
    /// mapInMode starts at IN_NORMAL. Because it is static, whatever an earlier map left in it is
    /// still there when a new AreaMap is built.
    /// </summary>
    public const int IN_RASTER = 1;
    public const int IN_SHIP = 2;
    public const int IN_DIVE = 3;
    public const int IN_FADEONLY = 4;
    
    //model
    private int _phase;
    /// <summary>
    /// This holds the phase left by the last _step, unless that step passed bPrevSet false.
    /// </summary>
    private int _prevPhase;
    /// <summary>
    /// _landWait has no initial assignment in the constructor, so it starts at 0.
    /// </summary>
    private float _landWait;
    private bool _isVipUser;
    
    /// <summary>
    /// These fields are static, so they outlive one AreaMap and carry over to the next one created.
    /// mapInMode takes one of the IN_* values.
    /// </summary>
    public static int mapInMode = (int) AreaMap.IN_NORMAL;

    /// <summary>
    /// This static flag keeps its value across AreaMap instances, like mapInMode.
    /// </summary>
    public static bool bDisableAreaMapInEvent = false;

    // リターン処理の落下地点上書き
    public static bool bReturnScroll = false;
    /// <summary>
    /// As a static Vector3, returnPoint starts at zero and keeps the last value written to it
    /// across instances. It is read together with bReturnScroll.
    /// </summary>
    public static Vector3 returnPoint;

    /// <summary>
    /// _field is ticked every frame in control and released in release, in each case only when it
    /// is non-null.
    /// </summary>
    private AreaMapField _field;
    private PriorityAreaMap _priority;

    /// <summary>
    /// The constructor does not create _aIcon. The verify branch of _setAreaProfile iterates it, so
    /// it must hold a list before any reload with verification.
    /// </summary>
    private ArrayList _aIcon;
    
    /// <summary>
    /// This list is handed to each icon's verifyProfile when the profile is reloaded with
    /// verification.
    /// </summary>
    private ArrayList _aRegistFileName = new ArrayList() ;
    private ArrayList _aEquestHuntInfo = new ArrayList();
    private ArrayList _aEquestMoveInfo = new ArrayList();
    /// <summary>
    /// This starts as an empty string, not null, so it can be read before anything is assigned to
    /// it.
    /// </summary>
    private string _changeNameCaption = string.Empty;
    
    private pumpkin.display.Sprite _mapSpr;
    
    /** メニューUIのムービークリップ.*/
    private MovieClip _areaMenuUIMc;

    /** 破壊表示のムービークリップ.*/
    private MovieClip _destructInMc;
    
    private AreaProfile _areaProfile;
    
    // エリアマップ用UI系
    /** UIのムービークリップ.*/
    private MovieClip _areaMapUIMc;
    private MovieClip _areaMapBtnMc;
    private ButtonWithPriority _jumpBtn;
    /// <summary>
    /// _eventBtn is the first shared component ticked in control, after the phase handler has run.
    /// </summary>
    private FestivalButton _eventBtn;
    private MovieClip _carriageIconMc;
    private CarriageIcon _carriageIcon;
    private ArrayList _aMonsterIcon;
    private ArrayList _aEtcIcon;
    /// <summary>
    /// _raster is ticked last of the shared components, after the monsters.
    /// </summary>
    private Raster _raster;
    
    /** システムメニューが押せるかフラグ. falseは押せない */
    private bool _bSystemMenuEnable;
    /** システムメニューが表示中かのフラグ trueは表示中 */
    private bool _bSystemMenuVisible;
    
    /// <summary>
    /// _charWnd is ticked each frame and released early in release, before the icons and menus.
    /// </summary>
    private AreaCharWnd _charWnd;

    /** ユーザーが選択したアイコン.*/
    private AreaIconBase _selectIcon;

    /** フィールドBGM演奏中フラグです.*/
    private bool _bDefaultBGM;
    
    /** 羽移動ムービー */
    private MovieClip _wingMoveMc;
    /** 羽移動データ */
    private PlaceSpec _wingMove;
    /** 羽移動フラグ */
    private bool _bWingMove;

    /// <summary>
    /// These three yes/no windows belong to the jump-confirm phases
    /// PHASE_JUMP_ON_USE_CHIMERAS_WING, PHASE_JUMP_ON_USE_GEM and PHASE_JUMP_ON_SHORTAGE_GEM.
    /// </summary>
    private WindowYesNoWindow _jumpingItemUseYesNoWindow;
    private WindowYesNoWindow _jumpingGemUseYesNoWindow;
    private WindowYesNoWindow _jumpingGemShortageConfirmWindow;
    /// <summary>
    /// The constructor sets this false, so a jump does not use gems unless something later turns it
    /// on.
    /// </summary>
    private bool _bUseGemOnJump;
    private int _nextProcess;
    private bool _bArribalMessage;
    private int _playSeId;
    /// <summary>
    /// The constructor sets this flag true.
    /// </summary>
    private bool _bExitFadeOutBGM;
    /// <summary>
    /// The constructor sets this flag true as well.
    /// </summary>
    private bool _bStartOnce;
    /// <summary>
    /// Created in the constructor. The verify branch of _setAreaProfile rebases every entry as an
    /// AreaIconBoss.
    /// </summary>
    private ArrayList _aBossIcon;
    private EffectInStayOut _bossInStayOutEffect;
    private AreaMoveProfile _shipAreaMoveProfile;
    private AreaRecoveryPointMenu2 _dungeonRecoveryMenu2;
    private bool _bDungeonRecovery;
    /// <summary>
    /// Read from outside only through the read-only property m_areaNamePath.
    /// </summary>
    private string _areaNamePath;
    /// <summary>
    /// When non-null, _backhomeWindow is ticked in control after _charWnd, and it is released in
    /// release.
    /// </summary>
    private WindowYesNoWindow _backhomeWindow;
    /// <summary>
    /// Created and set to disable news in the constructor. release re-enables news and nulls this
    /// field, so it re-enables news only once.
    /// </summary>
    protected NewsEnableController _newsEnableController;
    private CampaignInformation _CampaignInfo;
    /// <summary>
    /// release releases _backkey if it was set and then nulls it unconditionally.
    /// </summary>
    private AndroidBackKey _backkey;
    private bool isBattleSkip;
    private int _raster_count;
    private bool _bRasterAccel;
    private bool _bRasterFadeOut;
    private MovieClip _shipMc;
    private MovieClip _shipPosMc;
    private bool _bInCarriage;
    private bool _bReadyShipOut;
    private Vector3 _shipMovePointPrev;
    private Vector3 _shipMovePointNext;
    private int _shipAnimeCount;
    private MovieClip _bossEffect;
    private int _bossMoveCampId;
    /// <summary>
    /// _aMoveHelpEventId is replaced with a new empty list on every _setAreaProfile call.
    /// _aInitEventId and _aControlEventId are left alone there.
    /// </summary>
    private List<uint> _aInitEventId;
    private List<uint> _aControlEventId;
    private List<uint> _aMoveHelpEventId;
    private Vector3 _prevIconPos;
    private bool _bCarrageMoveIn;
    private int _count;
    private int _fadeFrame;
    private WindowMenu _waitSubWindow;
    /// <summary>
    /// _waitSubWindowNext holds a phase for use with PHASE_WAIT_SUB_WINDOW, and _nextPhase holds
    /// another pending phase. Both are plain ints checked by no range.
    /// </summary>
    private int _waitSubWindowNext;
    private int _nextPhase;
    private AreaMapCityMenu _cityMenu;
    private int _moveFieldSe;
    /// <summary>
    /// Created empty in the constructor, next to _moveFieldSe.
    /// </summary>
    private ArrayList _aMoveFieldSe;
    private int _moveFieldStatus;
    private ParadeBriefing _briefing;
    private AreaWingMoveMenu _areaWingMoveMenu;
    private AreaEventBase _direct;
    /// <summary>
    /// _scriptEndCall takes one of the SCRIPTEND_CALL_* values, and _eventRetPhase holds a phase
    /// number.
    /// </summary>
    protected int _scriptEndCall;
    protected int _eventRetPhase;
    protected bool _bMoveHelp;
    /// <summary>
    /// release frees _patcherMain last of the owned objects, just before base.release.
    /// </summary>
    private PatcherMain _patcherMain;
    private MovieClip _cinemaMc;
    private bool _bOpenDungeon;
    private PlaceSpec _openDungeonSpec;
    private int _scriptWingMove;
    /// <summary>
    /// _scriptWingMoveEffect takes one of the SCRIPT_WINGMOVE_EFFECT_* values.
    /// </summary>
    private int _scriptWingMoveEffect;
    private bool _bSystemMenuEventEnable;
    private ItemMenuPrice _itemMenuPrice;
    private LoginBonus _loginBonus;
    private InformationWindow _information;
    private QuestFinishTask _questFinishTask;
    /// <summary>
    /// Created empty in the constructor, so code that walks it never meets null.
    /// </summary>
    private ArrayList _aEQuestFinish;
    private ParadeEventListView _paradeEventList;
    private ArrayList _aAdjacentCheck;
    private AreaNameCaption _areaNameCaption;
    private TeamNoticeWindow _teamNotice;

    private const float MENU_POS_X = 10.0f;
    private const float MENU_POS_Y = 5.0f;
    private const float CITY_MENU_POS_X = 64.0f;
    private const float CITY_MENU_POS_Y = 96.0f;
    private const int CITY_SE_WAIT = 45;
    private const int CITY_MENU_ADJUST_NUM = 6;
    private const int CITY_MENU_ADJUST_SIZE = 32;

    /// <summary>
    /// The resource ids run without gaps from 0 to 6. They are public, so other classes may rely on
    /// these exact numbers.
    /// </summary>
    public const int ID_RES_UI = 0;
    public const int ID_RES_MAP = 1;
    public const int ID_RES_CAMP_IMAGE = 2;
    public const int ID_RES_SHIP = 3;
    public const int ID_RES_MENU_BUTTON = 4;
    public const int ID_RES_ETCMASK = 5;
    public const int ID_RES_3DMAP = 6;

    /// <summary>
    /// _moveFieldStatus takes one of these two values.
    /// </summary>
    private const int MOVE_FIELD_STATUS_MOVE = 0;
    private const int MOVE_FIELD_STATUS_BOSS = 1;

    /// <summary>
    /// The SCRIPTEND_CALL_* values run from 0 to 6. They are protected, so derived code shares
    /// them.
    /// </summary>
    protected const int SCRIPTEND_CALL_EXEC = 0;
    protected const int SCRIPTEND_CALL_TOWN_IN = 1;
    protected const int SCRIPTEND_CALL_WING_MOVE = 2;
    protected const int SCRIPTEND_CALL_PROCESS_CHANGE = 3;
    protected const int SCRIPTEND_CALL_BOSS_BATTLE = 4;
    protected const int SCRIPTEND_CALL_STARTPHASE = 5;
    protected const int SCRIPTEND_CALL_PATCHER = 6;

    protected const int SCRIPT_WINGMOVE_EFFECT_NORMAL = 0;
    protected const int SCRIPT_WINGMOVE_EFFECT_MOVE = 1;
    protected const int SCRIPT_WINGMOVE_EFFECT_NONE = 2;
    protected const int SCRIPT_WINGMOVE_EFFECT_GOTO = 3;
    protected const int SCRIPT_WINGMOVE_EFFECT_RASTER = 4;

    /// <summary>
    /// These three are computed once, when the class is initialized, by calling
    /// ASutil.Calc15FrameRateTo with 8, 70 and 20. A method result cannot be const, so they are
    /// static readonly.
    /// </summary>
    private static readonly int JOURNEY_MOVE_WAIT = ASutil.Calc15FrameRateTo(8);
    private static readonly int BOSS_BATTLE_MOVE_WAIT = ASutil.Calc15FrameRateTo(70);
    private static readonly int SHIP_ANIME_FRAME = ASutil.Calc15FrameRateTo(20);
    
    /**
     * コンストラクタです.
     */
    public AreaMap() {
        // News stays disabled while this screen is alive. release turns it back on and drops the
        // controller.
        _newsEnableController = new NewsEnableController();
        // This is paired with the enableNews(true) in release.
        _newsEnableController.enableNews(false);
        // _phase starts at PHASE_NONE, so this step is never ignored. The map request goes out
        // during construction, and _prevPhase becomes PHASE_NONE.
        _step(PHASE_RECIEVE);

        //フェードレイヤーを黒色に
        ProcessMain.getInstance().fadeOut(0, Fade.FadeType.Black);

        //BGM終了時フェードアウト有効
        _bExitFadeOutBGM = true;
        //初回スタート処理有効
        _bStartOnce = true;
        // This is on from construction.
        _bDungeonRecovery = true;
        // Only the starting value of _moveFieldSe is set here. The list of extra values begins
        // empty.
        _moveFieldSe = 84;
        _aMoveFieldSe = new ArrayList();
        _bUseGemOnJump = false;

        // Both icon lists exist from construction, so the loops in _setAreaProfile over _aBossIcon
        // and _aEtcIcon never meet null.
        _aBossIcon = new ArrayList();
        _aEtcIcon = new ArrayList();
        
        _aEQuestFinish = new ArrayList() ;
        
        // These two listeners are added here and removed in release. Keep the pair in step, or the
        // process object keeps receiving shop events after release.
        ProcessMain.getInstance().addEventListener("APPEVENT_SHOP_OPEN", _cbShopOpen);
        ProcessMain.getInstance().addEventListener("APPEVENT_SHOP_CLOSE", _cbShopClose);

        //モンスターデータを先に読み込む
        ResourceManager.getInstance().loadArray(new ArrayList() { "Monster/Hitokuibako.swf" });
        //右メニューを表示する
        ProcessMain.getInstance().m_grandmenu.visible(true);
        //右メニューを触らせない
        ProcessMain.getInstance().m_grandmenu.enable(false);
        
        // release clears this callback before anything else, so a festival decision cannot reach a
        // released map.
        ProcessMain.getInstance().m_grandmenu.setFestivalCallback(_cbFestivalDecide);
    }

    /// <summary>
    /// m_areaNamePath has no setter, so only code inside AreaMap changes _areaNamePath.
    /// </summary>
    public string m_areaNamePath { 
        get { return _areaNamePath; }
    }

    /**
     * プロセスIDです.
     * @return プロセスID
     */
    public override int m_processId {
        // This fixed id identifies this process.
        get { return 6; }
    }

    /**
	 * PCでのBackKeyの処理
	 * @return バックキーを処理したらtrue
	 */
    private bool _cbBackKey() {
        // スケジュール表示
        if ((!ProfileSystem.getInstance().isSystemSwitch(5)) && _phase == PHASE_EXEC) {
            // Stepping to PHASE_BACK_HOME leaves PHASE_EXEC, so _step runs _endExec before
            // _stepBackHome. Returning true tells the caller the key was handled.
            _step(PHASE_BACK_HOME);
            return true;
        }
        // In every phase other than PHASE_EXEC, or whenever system switch 5 is set, the key is
        // reported as not handled.
        return false;
    }

    /**
     * メモリの解放を行います.
     */
    public override void release() {
        // Every member below is null-checked. release therefore works even when called before the
        // map data arrived and most members were never built.
        ProcessMain.getInstance().m_grandmenu.setFestivalCallback(null);

        // _backkey is released first of the owned objects, right after the festival callback is
        // cleared.
        if (_backkey != null) {
            _backkey.release();
        }
        _backkey = null;

        if (_backhomeWindow != null) {
            _backhomeWindow.release ();
            _backhomeWindow = null;
        }
        
        if (_charWnd != null) {
            _charWnd.release();
            _charWnd = null;
        }
        
        if (_cityMenu != null) {
            _cityMenu.release();
            _cityMenu = null;
        }
        
        // Icons, the system menu, the carriage, monsters, the event parade list and the login
        // bonus are freed through helpers, in this order.
        _releaseIcon();
        
        _releaseSystemMenu();
        
        _releaseCarriage();
        
        _releaseMonster();
        
        _releaseEventParadeList();
        _releaseLoginBonus();

        // Boss cleanup goes through _deleteBoss rather than a null-checked release call.
        _deleteBoss();

        // From here on each object is released only if it is non-null, and the field is nulled
        // either way.
        if (_itemMenuPrice != null) {
            _itemMenuPrice.release();
        }
        _itemMenuPrice = null;

        if (_questFinishTask != null) {
            _questFinishTask.release();
        }
        _questFinishTask = null;

        // AreaEventBase uses Release with a capital R, unlike the other components.
        if (_direct != null) {
            _direct.Release();
        }
        _direct = null;
        if (_briefing != null) {
            _briefing.release();
        }
        _briefing = null;

        // _field is released after _briefing and before _areaProfile.
        if(_field != null) {
            _field.release();
        }
        _field = null;

        if (_areaProfile != null) {
            _areaProfile.release();
        }
        _areaProfile = null;

        // These removals undo the two additions in the constructor, using the same event names and
        // handlers.
        ProcessMain.getInstance().removeEventListener("APPEVENT_SHOP_OPEN", _cbShopOpen);
        ProcessMain.getInstance().removeEventListener("APPEVENT_SHOP_CLOSE", _cbShopClose);

        // This mirrors the constructor: news is enabled again only if this instance still holds
        // the controller.
        if (_newsEnableController != null) {
            _newsEnableController.enableNews(true);
            _newsEnableController = null;
        }
        // _patcherMain is handled after news is re-enabled.
        if(_patcherMain != null){
			_patcherMain.release ();
		}
        _patcherMain = null;

        // The base release runs last, after everything this class owns is gone.
        base.release();
    }

    /**
     *  状態を進めます.<br>
     *  同じ状態には進めないので注意してください.
     * @param phase 進める状態
     * @param bPrevSet 前の状態情報を残すか
     */
    private void _step(int phase, bool bPrevSet = true) {
        // A request for the current phase is ignored, so the entry handler never runs twice in a
        // row. Leaving PHASE_EXEC always runs _endExec first, whatever the target phase is.
        if (_phase != phase) {
            //一つ前の状態を記録して残す
            switch (_phase) {
                // Only PHASE_EXEC has exit work. Every other phase is left without any cleanup
                // call here.
                case PHASE_EXEC :
                {
                    _endExec();
                    break;
                }
            }

            // With bPrevSet false, _prevPhase keeps pointing at the phase before the current one,
            // so a detour can return past it.
            if (bPrevSet) {
                // Example: stepping from PHASE_EXEC to PHASE_SHOP with bPrevSet true leaves
                // _prevPhase at PHASE_EXEC. With bPrevSet false, it keeps whatever it held before.
                _prevPhase = _phase;
            }
            // _phase is set before the entry handler runs. A handler that calls _step again nests
            // cleanly, and the later call wins.
            _phase = phase;

            // A phase value with no case here, such as PHASE_BOSS_ICON, still becomes _phase, but
            // no entry handler runs.
            switch (phase) {
                // Each case calls exactly one entry handler, and each handler runs only once per
                // entry into its phase.
                case PHASE_RECIEVE:             _stepRecieve();             break;
                case PHASE_LOADING:             _stepLoading();             break;
                case PHASE_INIT_SCRIPT:         _stepInitScript();          break;
                case PHASE_FADE_IN:             _stepFadeIn();              break;
                case PHASE_SYSTEM_INFO:         _stepSystemInfo();          break;
                case PHASE_START_IN_FIRST:      _stepStartInFirst();        break;
                case PHASE_START_IN_EVENT:      _stepStartInEvent();        break;
                case PHASE_START:               _stepStart();               break;
                case PHASE_EXEC:                _stepExec();                break;
                case PHASE_FADE_OUT:            _stepFadeOut();             break;
                case PHASE_WAIT_SUB_WINDOW:     _stepWaitSubWindow();       break;

                // This label also covers PHASE_FORCUS_MOVE_POINT_NEXT, which has the same value.
                case PHASE_JOURNEY_START:       _stepJourneyStart();        break;
                case PHASE_MOVE_LIMIT:          _stepMoveLimit();           break;
                case PHASE_BOSS_CHECK:          _stepBossBattleCheck();     break;
                case PHASE_BOSS_ERROR_MESSAGE:  _stepBossBattleErrorMessage(); break;
                case PHASE_FOCUS_IN_NEXT:       _stepFocusInNext();         break;
                case PHASE_FOCUS_OUT:           _stepFocusOut();            break;
                case PHASE_FOCUS_MOVE_NEXT:     _stepFocusMoveNext();       break;
                case PHASE_ARRIVAL_MESSAGE:     _stepArrivalMessage();      break;
                case PHASE_CITY_MENU:           _stepCityMenu();            break;
                case PHASE_SCRIPT_CITYBG_WAIT:  _stepScriptCityBGWait();    break;
                case PHASE_CITY_OUT:            _stepCityOut();             break;
                case PHASE_CITY_INFO:           _stepCityInfo();            break;
                case PHASE_BOSS_INFO:           _stepBossInfo();            break;
                case PHASE_EQUEST_INFO:         _stepEquestInfo();          break;

                case PHASE_AREA_MOVE:           _stepAreaMove();            break;
                case PHASE_DESTRUCT_IN:         _stepDestructIn();          break;
                case PHASE_DESTRUCT_MOVE:       _stepDestructMove();        break;
                case PHASE_DESTRUCT_OUT:        _stepDestructOut();         break;

                case PHASE_NEWROAD:             _stepNewRoad();             break;
                case PHASE_GIMIKANIME:          _stepGimikAnime();          break;
                case PHASE_MOVE_ARROW:          _stepMoveArrow();           break;
                case PHASE_BRIEFING:            _stepBriefing();            break;

                case PHASE_DUNGEON_RECOVERY_LOAD: _stepDungeonRecoveryLoad(); break;
                case PHASE_DUNGEON_RECOVERY:    _stepDungeonRecovery();     break;

                case PHASE_WING_MOVE_MENUIN:    _stepWingMoveMenuIn();      break;
                case PHASE_WING_MOVE_SELECT:    _stepWingMoveSelect();      break;
                case PHASE_JUMP_ON_USE_CHIMERAS_WING: _stepJumpOnUseChimerasWing(); break;
                case PHASE_JUMP_ON_USE_GEM:     _stepJumpOnUseGem(); break;
                case PHASE_JUMP_ON_SHORTAGE_GEM: _stepJumpOnShortageGem(); break;
                case PHASE_WING_MOVE_START:     _stepWingMoveStart();       break;
                case PHASE_WING_MOVE_SCRIPT:    _stepWingMoveScript();      break;
                case PHASE_WING_MOVE_END:       _stepWingMoveEnd();         break;
                case PHASE_DUNGEON_OUT:         _stepDungeonOut();          break;
                case PHASE_GOTO_CAMP:           _stepGotoCamp();            break;

                // The two direct phases differ only in their entry handlers. control sends both to
                // _controlDirect.
                case PHASE_DIRECT:              _stepDirect();              break;
                case PHASE_DIRECT_IN_WAIT:      _stepDirectInWait();        break;

                case PHASE_EVENT_SCRIPT:        _stepEventScript();         break;
                case PHASE_EVENT_TUTORIAL_END:  _stepEventTutorialEnd();    break;

                case PHASE_EQUEST_RESULT:       _stepEQuestResult();        break;

                case PHASE_NEW_TITLE:           _stepNewTitle();            break;

                case PHASE_EVENT_LIST:          _stepEventList();           break;
                case PHASE_LOGIN_BONUS:         _stepLoginBonus();          break;
                case PHASE_INFORMATION:         _stepInformation();         break;
                case PHASE_LOAD_WINDOW:         _stepLoadWindow();          break;
                
                // 宝箱ヒント
                case PHASE_HINT:                _stepHint();                    break;

                case PHASE_RASTER_IN:           _stepRasterIn();              break;
                case PHASE_RASTER_OUT:          _stepRasterOut();               break;
                case PHASE_SHIP_OUT:            _stepShipOut();             break;
                case PHASE_SHIP_IN_START:       _stepShipInStart();             break;
                case PHASE_SHIP_IN_NEXT:        _stepShipInNext();              break;

                case PHASE_BOSS_START:          _stepBossStart();               break;
                case PHASE_BOSS_START_MOVE:     _stepBossStartMove();           break;

                case PHASE_DIVE_IN:             _stepDiveIn();              break;
                case PHASE_DIVE_OUT:            _stepDiveOut();             break;

                case PHASE_AREA_NAME_CAPTION:   _stepAreaNameCaption();     break;
                case PHASE_AREA_NAME_BEFORE :   _stepAreaNameBefore();      break;

                case PHASE_TEAM_NOTICE :        _stepTeamNotice();          break;

                case PHASE_ACHIEVEMENT :        _stepAchievement();         break;

                case PHASE_SHOP :               _stepShop();                     break;

                case PHASE_BACK_HOME:           _stepBackHome();            break;
                
                // カメラ補正
                case PHASE_IMAGE_SETTING:       _stepImageSetting();           break;
                
                //終了
                case PHASE_END:                 _stepEnd();                 break;
                
                /* GFポップアップ処理 */
                case PHASE_CAMPAIGN_INFORMATION :       _stepCampaignInfo();     break;
            }
        }
    }

    /**
     * 更新を行います
     * @return プロセス処理が継続かどうか
     */
    public override bool control() {
        // Phases with no case here get only the shared per-frame updates below. They must leave by
        // a callback or by their entry handler.
        switch (_phase) {
            // The phase handler runs before the shared updates below. A handler that calls _step
            // changes _phase before those updates run in the same frame.
            case PHASE_RECIEVE:             _controlRecieve();          break;
            case PHASE_LOADING:             _controlLoading();          break;
            case PHASE_INIT_SCRIPT:         _controlInitScript();       break;
            case PHASE_FADE_IN:             _controlFadeIn();           break;
            case PHASE_EXEC:                _controlExec();             break;
            case PHASE_FADE_OUT:            _controlFadeOut();          break;
            case PHASE_WAIT_SUB_WINDOW:     _controlWaitSubWindow();    break;

            case PHASE_JOURNEY_START:       _controlJourneyStart();     break;
            case PHASE_MOVE_LIMIT:          _controlMoveLimit();        break;
            case PHASE_BOSS_ERROR_MESSAGE:  _controlBossBattleErrorMessage(); break;

            case PHASE_FOCUS_IN_NEXT:       _controlFocusInNext();      break;
            case PHASE_FOCUS_OUT:           _controlFocusOut();         break;
            case PHASE_FOCUS_MOVE_NEXT:     _controlFocusMoveNext();    break;

            case PHASE_ARRIVAL_MESSAGE:     _controlArrivalMessage();   break;
            case PHASE_CITY_MENU:           _controlCityMenu();         break;
            case PHASE_SCRIPT_CITYBG_WAIT:  _controlScriptCityBGWait(); break;
            case PHASE_CITY_OUT:            _controlCityOut();          break;
            case PHASE_CITY_INFO:           _controlCityInfo();         break;
            case PHASE_BOSS_INFO:           _controlBossInfo();         break;
            case PHASE_EQUEST_INFO:         _controlEquestInfo();       break;
            
            case PHASE_DESTRUCT_IN:         _controlDestructIn();       break;
            case PHASE_DESTRUCT_MOVE:       _controlDestructMove();     break;
            case PHASE_DESTRUCT_OUT:        _controlDestructOut();      break;

            case PHASE_NEWROAD:             _controlNewRoad() ;         break ;
            case PHASE_GIMIKANIME:          _controlGimikAnime() ;      break ;
            case PHASE_MOVE_ARROW:          _controlMoveArrow() ;       break ;
            case PHASE_BRIEFING:            _controlBriefing() ;       break ;

            case PHASE_DUNGEON_RECOVERY_LOAD: _controlDungeonRecoveryLoad() ; break ;
            case PHASE_DUNGEON_RECOVERY:    _controlDungeonRecovery() ; break ;

            case PHASE_WING_MOVE_MENUIN:    _controlWingMoveMenuIn() ;  break ;
            case PHASE_WING_MOVE_SELECT:    _controlWingMoveSelect() ; break ;
            case PHASE_JUMP_ON_USE_CHIMERAS_WING: _controlJumpOnUseChimerasWing(); break ;
            case PHASE_JUMP_ON_USE_GEM:     _controlJumpOnUseGem(); break ;
            case PHASE_JUMP_ON_SHORTAGE_GEM: _controlJumpOnShortageGem(); break ;
            case PHASE_WING_MOVE_START:     _controlWingMoveStart() ; break ;
            case PHASE_WING_MOVE_SCRIPT:    _controlWingMoveScript() ; break ;
            case PHASE_WING_MOVE_END:       _controlWingMoveEnd() ; break ;

            case PHASE_DUNGEON_OUT:         _controlDungeonOut() ; break ;
            case PHASE_GOTO_CAMP:           _controlGotoCamp() ; break ;

            // _controlDirect runs every frame for both PHASE_DIRECT and PHASE_DIRECT_IN_WAIT.
            case PHASE_DIRECT:              _controlDirect();           break;
            // The wait phase uses the same per-frame handler as PHASE_DIRECT. Only the entry
            // handlers differ.
            case PHASE_DIRECT_IN_WAIT:      _controlDirect();           break;

            case PHASE_EVENT_SCRIPT:        _controlEventScript();      break;
            case PHASE_EVENT_TUTORIAL_END:  _controlEventTutorialEnd(); break;

            case PHASE_EQUEST_RESULT:       _controlEQuestResult();     break;

            case PHASE_NEW_TITLE:           _controlNewTitle();         break;
            case PHASE_EVENT_LIST:          _controlEventList();        break;
            case PHASE_LOGIN_BONUS:         _controlLoginBonus();       break;
            case PHASE_INFORMATION:         _controlInformation();       break;
            case PHASE_LOAD_WINDOW:         _controlLoadWindow();       break;
            
            case PHASE_HINT:                _controlHint() ; break ;

            case PHASE_RASTER_IN:             _controlRasterIn();               break;
            case PHASE_RASTER_OUT:            _controlRasterOut();               break;

            case PHASE_SHIP_OUT:            _controlShipOut();          break;
            case PHASE_SHIP_IN_START:       _controlShipInStart();          break;
            case PHASE_SHIP_IN_NEXT:        _controlShipInNext();           break;

            case PHASE_BOSS_START:          _controlBossStart();            break;
            case PHASE_BOSS_START_MOVE:     _controlBossStartMove();        break;

            case PHASE_DIVE_OUT:            _controlDiveOut();          break;
            case PHASE_DIVE_IN:             _controlDiveIn();               break;

            case PHASE_AREA_NAME_BEFORE :    _controlAreaNameBefore();       break;
            case PHASE_AREA_NAME_CAPTION :   _controlAreaNameCaption();      break;

            
            case PHASE_TEAM_NOTICE :        _controlTeamNotice();            break;
            
            case PHASE_ACHIEVEMENT :        _controlAchievement();          break;

            case PHASE_SHOP :               _controlShop();                 break;

            case PHASE_BACK_HOME:           _controlBackHome();             break;
            
            case PHASE_IMAGE_SETTING:       _controlImageSetting();         break;
            
            // Returning false ends the process. It also skips the shared updates below, so nothing
            // ticks on the final frame.
            case PHASE_END:
                return false;
                
            /* GFポップアップ処理 */
            case PHASE_CAMPAIGN_INFORMATION :   _controlCampaignInfo();     break;
        }

        //ボタン制御
        if (_eventBtn != null) {
            // The shared updates run in a fixed order: event button, field, character window,
            // back-home window, monsters, raster. Each runs only when its object exists.
            _eventBtn.control ();
        }

        if(_field != null) {
            // While the map data is still loading, _field may be null. The check lets control run
            // safely from the first frame.
            _field.control();
        }
        
        if (_charWnd != null) {
            // _charWnd is ticked after the field, in every phase except PHASE_END.
            _charWnd.control();
        }
        
        if (_backhomeWindow != null) {
            // _backhomeWindow is ticked whatever the current phase is, including while
            // PHASE_BACK_HOME is active.
            _backhomeWindow.control();
        }
        
        // モンスター系は先に動かしちゃう
        _controlMonster();
        
        if (_raster != null) {
            // _raster is ticked after _controlMonster, so it always sees that frame's monster
            // state.
            _raster.control();
        }

        // true keeps the process running. Only the PHASE_END case returns false.
        return true;
    }
    
    /**
     * <STEP /> 受け取り
     */
    private void _stepRecieve() {
        // _controlRecieve does nothing. The phase stays here until _cbRecieveAreaMap steps to
        // PHASE_LOADING.
        NetMediator.getInstance().request(new NetTaskAreaMap(_cbRecieveAreaMap));
    }

    /**
     * <STEP /> 受け取りコントロール
     */
    private void _controlRecieve() {
                
    }

    /**
     * <NET/> マップデータ受け取り 
     * @param res サーバーからのデータ
     */
    private void _cbRecieveAreaMap(NetResult res) {
        // _setAreaProfile calls setProfile on _areaProfile, so the object must exist before that
        // call. Each reply builds a fresh one.
        _areaProfile = new AreaProfile();
        // The first load passes bVerify false. The verify path walks _aIcon, which the constructor
        // does not create.
        _setAreaProfile(res.data, false);

        // The step to loading happens only after the profile and its side lists have been reset,
        // so the loading phase sees the new data.
        _step(PHASE_LOADING);        
    }

    /**
     * AreaProfileをセットする
     * @param data
     */
    private void _setAreaProfile(Hashtable data, bool bVerify) {
        // The new profile is stored before any icon is checked, so every verify call sees the new
        // data.
        _areaProfile.setProfile(data);
        // Verification is for reloads, when icons already exist and must be checked against the
        // new profile.
        if (bVerify) {
            // Each icon gets the new profile and the shared _aRegistFileName list. _aIcon must not
            // be null here.
            foreach (AreaIconBase ico in _aIcon) {
                ico.verifyProfile(_areaProfile, _aRegistFileName);
            }

            // All boss icons are re-based onto the icon found for the user's base id with type 0.
            AreaIconBase icon = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0);
            // The foreach casts every entry of _aBossIcon to AreaIconBoss. Each one is rebased
            // onto the same icon, which may be null if no icon matches.
            foreach (AreaIconBoss bossIcon in _aBossIcon) {
                bossIcon.changeBase(icon);
            }

            // Entries whose type is 5 are skipped. Every other entry goes through an as-cast to
            // AreaIconExtra before verify is called.
            foreach (AreaIconBase extraIcon in _aEtcIcon) {
                // Extra icons of type 5 are not verified. Every other entry in _aEtcIcon is
                // treated as an AreaIconExtra.
                if (extraIcon.m_iconType != 5) {
                    // An as-cast yields null when the entry is not an AreaIconExtra.
                    AreaIconExtra icon2 = extraIcon as AreaIconExtra;
                    // verify takes no arguments, unlike verifyProfile on the main icons.
                    icon2.verify();
                }
            }
        }
        // These run on every profile set, first load or reverify. The destinations list, the
        // move-help event ids and the script manager's temporary ignore list all start empty
        // again.
        ProfileSystem.m_profileUser.m_aDestination = new ArrayList();
        // Starting empty again, with the destinations list, means move-help ids from an earlier
        // profile never carry over.
        _aMoveHelpEventId = new List<uint>();
        // The temporary ignore list is cleared last, after the destination and move-help lists
        // have been reset.
        EventScriptManager.getInstance().clearIgnoreTemp();
    }
}
