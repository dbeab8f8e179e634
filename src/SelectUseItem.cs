/*
 * Turns server Hashtables into event, event level and briefing profiles, and runs a screen where
 * the player picks an owned stamina-recovery item and uses it. ProfileEventList.setProfile parses
 * an event and builds one ProfileEventLevel per "aLevel" entry; ProfileEventBriefing then merges
 * an event and one of its levels into the base briefing. SelectUseItem collects the matching
 * items, lists them through SelectUseItemScroll, opens a UseItemWindow for the count, sends a
 * stamina recovery request and shows the server's answer. Its phases change only through
 * _setPhase. The owner must call control() every frame, wait for m_isClose, then call release().
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Snapshot of one event combined with one of its levels. The base receives the EVENT world type
/// and the title from getTitle, so grade info adds level text. The parade rule comes from the
/// level, while the slayer parameters come from the event.
/// </summary>
public class ProfileEventBriefing : ProfileBriefing {
    protected int _eventId;//ID
    protected string _name;
    protected int _paradeType;							//パレードタイプ
    protected int _startTime;							//開催開始
    protected int _endTime;								//開催終了
    private string _partyComment;						//自分側の文章
    private string _enemyComment;						//敵側の文章
    private bool _bUseHeal;								//回復スキルフラグ

    public ProfileEventBriefing(
        ProfileEventList profEvent,
        ProfileEventLevel profLevel, BriefingBossData bossData)
        : base((int)ProfileWorldBase.WORLD_TYPE.EVENT, profEvent.getTitle(),
                profLevel.m_level, profLevel.m_stamina, true,
                profLevel.m_enemyLevel, profLevel.m_waveNum, profEvent.m_eventKind,
                bossData, null, null, profLevel.m_paradeRule, profEvent.m_slayerParam) {
        // Time window, comments and event id come from the event; name, parade type and heal flag
        // come from the level.
        _eventId = profEvent.m_eventId;
        _name = profLevel.m_name;
        _paradeType = profLevel.m_type;
        _startTime = profEvent.m_startTime;
        _endTime = profEvent.m_endTime;
        _partyComment = profEvent.m_partyComment;
        _enemyComment = profEvent.m_enemyComment;
        _bUseHeal = profLevel.m_bUseHeal;
        // Only the list reference is stored, so the briefing shares the event's list object. A
        // later ProfileEventList.setProfile that receives "aTeamSkillText" assigns a new list, and
        // the briefing keeps the old one.
        m_teamEffectTextList = profEvent.m_teamEffectTextList;

    }

    public int m_eventId { get { return _eventId; } }
    public string m_name { get { return _name; } }
    public int m_paradeType { get { return _paradeType; } }
    public int m_startTime { get { return _startTime; } }
    public int m_endTime { get { return _endTime; } }
    public string m_partyComment { get { return _partyComment; } }
    public string m_enemyComment { get { return _enemyComment; } }
    /// <summary>
    /// Only the constructor sets this list.
    /// </summary>
    public System.Collections.Generic.List<string> m_teamEffectTextList { get; private set; }
    public bool m_bUseHeal { get { return _bUseHeal; } }
}

// イベントのレベル
public class ProfileEventLevel : ProfileBase {
    private int _type;
    private int _level;
    private string _name;
    private int _stamina;
    private bool _bClear;
    private int _enemyLevel;
    private int _waveNum;
    private string _enemyName;
    private int _needLevel;
    private bool _bUseHeal;
#region 大迷宮追加情報
    public IParadeRule m_paradeRule { get; set; }
    public ISlayerMonster m_slayerParam { get; set; }
#endregion

    #region プロパティ
    public int m_type { get { return _type; } }
    public int m_level { get { return _level; } }
    public string m_name { get { return _name; } }
    public int m_stamina { get { return _stamina; } }
    public bool m_bClear { get { return _bClear; } }
    public int m_enemyLevel { get { return _enemyLevel; } }
    public int m_waveNum { get { return _waveNum; } }
    public string m_enemyName { get { return _enemyName; } }
    public int m_needLevel { get { return _needLevel; } }
    public bool m_bUseHeal { get { return _bUseHeal; } }
    #endregion

    /// <summary>
    /// All fields keep their defaults until setProfile fills them.
    /// </summary>
    public ProfileEventLevel() {
    }

    /// <summary>
    /// Each field is read through the AScomp converters, and the parade rule and slayer monster are
    /// built from the same Hashtable.
    /// </summary>
    public override void setProfile(Hashtable objectData) {
        _type = AScomp.toInt(objectData["type"]);
        _level = AScomp.toInt(objectData["level"]);
        _name = AScomp.toString(objectData["name"]);
        _stamina = AScomp.toInt(objectData["stamina"]);
        _bClear = AScomp.toBoolean(objectData["bClear"]);
        _bUseHeal = AScomp.toBoolean(objectData["bUseHeal"]);
        _enemyLevel = AScomp.toInt(objectData["enemyLevel"]);
        _waveNum = AScomp.toInt(objectData["waveNum"]);
        _enemyName = AScomp.toString(objectData["enemyName"]);
        // The need level is read from the "useLevel" key, not from a key named after the field.
        _needLevel = AScomp.toInt(objectData["useLevel"]);

        m_paradeRule = ParadeRuleParam.generateFromNetData(objectData);
        m_slayerParam = SlayerMonsterParam.createSlayerMonster(objectData);
    }
}

// イベント一覧
public class ProfileEventList : ProfileBase {
    private int _eventId;
    private string _name;
    private string _image;
    private int _startTime;
    private int _endTime;
    private int _eventKind;
    private bool _bPreEvent;
    private List<ProfileEventLevel> _aDetail;
    private string _comment;
    private string _partyComment;
    private string _enemyComment;

    private ProfileItem _itemInfo;
    private ProfileMonster _mons;
    private bool _bTeamEvent;
    /// <summary>
    /// Any value other than -1 makes m_bSpecialEvent true.
    /// </summary>
    private int _specialType = -1;//-1の時は通常イベント
    #region プロパティ
    public int m_eventId { get { return _eventId; } }
    public string m_name { get { return _name; } }
    public string m_image { get { return _image; } }
    public int m_startTime { get { return _startTime; } }
    public int m_endTime { get { return _endTime; } }
    public int m_eventKind { get { return _eventKind; } }
    public bool m_bPreEvent { get { return _bPreEvent; } set { _bPreEvent = value; } }
    public List<ProfileEventLevel> m_aDetail { get { return _aDetail; } }
    public string m_comment { get { return _comment; } }
    public string m_partyComment { get { return _partyComment; } }
    public string m_enemyComment { get { return _enemyComment;} }

    public ProfileItem m_itemInfo { get { return _itemInfo; } }
    public ProfileMonster m_mons { get { return _mons; } }
    public bool m_bTeamEvent { get { return _bTeamEvent; } }

    public int m_specialType { get { return _specialType; } private set { _specialType = value; }}
    public bool m_bSpecialEvent { get { return (m_specialType != -1); } }
    public ParadeEventParadeGradeInfo m_gradeInfo { get; private set; }
    /// <summary>
    /// With no grade info this returns -1, which getTitle reads as "no level text".
    /// </summary>
    public int m_enemyLevel { get { return (m_gradeInfo != null) ? m_gradeInfo.m_enemyLv : -1; } }
    public ISlayerMonster m_slayerParam { get; private set; }
    public List<string> m_teamEffectTextList { get; private set; }

    #endregion

    /// <summary>
    /// These defaults cover reads made before setProfile: the event kind is NONE, the comment is
    /// empty and the team effect list is empty rather than null.
    /// </summary>
    public ProfileEventList() {
        _eventKind = (int)GameMain.EVENT_KIND.NONE;
        _comment = string.Empty;
        _itemInfo = null;
        _mons = null;
        m_teamEffectTextList = new List<string>();
    }

    public override void setProfile(Hashtable objectData) {
        _eventId = AScomp.toInt(objectData["eventId"]);
        // Unlike the other fields, name and image use direct casts, so a missing key gives null
        // and a value that is not a string throws InvalidCastException.
        _name = (string)objectData["name"];
        _image = (string)objectData["image"];
        _startTime = AScomp.toInt(objectData["startTime"]);
        _endTime = AScomp.toInt(objectData["endTime"]);
        // A new level list is made on every call, so parsing again replaces the levels instead of
        // adding to them.
        _aDetail = new List<ProfileEventLevel>();
        _eventKind = AScomp.toInt(objectData["eventKind"]);
        _comment = AScomp.toString(objectData["comment"]);
        _partyComment = AScomp.toString(objectData["partyComment"]);
        _enemyComment = AScomp.toString(objectData["enemyComment"]);
        // The item info and the monster are reset to null before their keys are checked, so a
        // later parse without these keys clears the earlier objects.
        _itemInfo = null;
        if(objectData["itemInfoId"] != null) {
            _itemInfo = new ProfileItem(-1, -1);
            _itemInfo.setProfile(objectData["itemInfoId"] as Hashtable);
        }
        _mons = null;
        if(objectData["monster"] != null) {
            _mons = new ProfileMonster();
            _mons.setProfile(objectData["monster"] as Hashtable);
        }

        // "aLevel" must be an ArrayList whose elements are Hashtables, because the loop casts
        // both. Levels keep the server's order.
        foreach(Hashtable subObjectData in (ArrayList)objectData["aLevel"]) {
            ProfileEventLevel level = new ProfileEventLevel();
            level.setProfile(subObjectData);
            _aDetail.Add(level);
        }

        // When "bTeamEvent" is absent, the previous value stays (false on a fresh object).
        if (objectData["bTeamEvent"] != null) {
            _bTeamEvent = AScomp.toBoolean(objectData["bTeamEvent"]);
        }
        // ArrayList.ToArray(typeof(string)) needs every element to be a string. Without the key,
        // the earlier list stays, which on a fresh object is the empty list from the constructor.
        if (objectData.ContainsKey("aTeamSkillText") && objectData["aTeamSkillText"] != null) {
            m_teamEffectTextList = new List<string>((string[])(objectData["aTeamSkillText"] as ArrayList).ToArray(typeof(string)));
        }

        m_specialType = AScomp.toInt(objectData["spType"]);
        // Grade info is only replaced when "grade" is present; it is never cleared here.
        if (objectData["grade"] != null) {
            m_gradeInfo = new ParadeEventParadeGradeInfo(objectData["grade"] as Hashtable);
        }

        m_slayerParam = SlayerMonsterParam.createSlayerMonster(objectData);
    }

	//ステルスイベント判定などの確認用
	public bool isNotStart() {
		// The comparison is inclusive. For example, with start 1000 and now 1000 the event still
		// counts as not started, and getStartRestTime returns 0.
		return ProfileSystem.getInstance().getNowEpochTime() <= _startTime;
	}
    /// <summary>
    /// Also inclusive: with endTime 5000 and now 5000 the event has ended.
    /// </summary>
    public bool isEnd() {
        return (ProfileSystem.getInstance().getNowEpochTime() >= _endTime);
    }
    /// <summary>
    /// Goes negative once the start has passed.
    /// </summary>
    public int getStartRestTime() {//開始までの残り時間（秒）
        return (_startTime - ProfileSystem.getInstance().getNowEpochTime());
    }
    /// <summary>
    /// For example, endTime 5000 and now 4400 gives 600 seconds. The value is negative after the
    /// end.
    /// </summary>
    public int getLimitTime() {//制限時間・終了までの残り時間（秒）
        return (_endTime - ProfileSystem.getInstance().getNowEpochTime());
    }
    public string getTitle() {
        // When no grade info is present, m_enemyLevel is -1 and the plain event name is used.
        // Otherwise the level text is appended, for example the name followed by the 2449
        // text formatted with 35.
        if (m_enemyLevel == -1) {
            return m_name;
        }
        string[] vars = {
            MessageManager.getInstance().getMessage(2449),
            m_enemyLevel.ToString(),
        };
        return m_name + Printf.printf(vars);
    }

}

/// <summary>
/// アイテム使用時の数選択
/// </summary>
public class SelectUseItem {
    /// <summary>
    /// The scroll rows also load their movie clips from this SWF.
    /// </summary>
    public const string SWF_PATH = "UserInterface/UI_UseItemList.swf";

    /// <summary>
    /// _phase starts as NONE, the enum default, so the constructor's switch to INIT always runs its
    /// handler.
    /// </summary>
    public enum _PHASE {
        NONE,
        INIT,
        EXEC,
        SELECT_NUM,
        REQUEST,
        EMPTY_ITEM,
        END,
    }

    private _PHASE _phase;
    private DisplayObjectContainer _parent;
    private MovieClip _movieClip;
    private SelectUseItemScroll _selectItemScroll;
    private ButtonBase _closeBtn;

    private UseItemWindow _useItemWindow;
    private WindowYesNoWindow _emptyItemWindow;
    private WindowYesNoWindow _staminaLimitWarningWindow;
    private WindowYesNoWindow _recoverResultWindow;

    /// <summary>
    /// Filled once in the constructor and cleared only by release.
    /// </summary>
    private List<ProfileItemConsume> _staminaUpItemList;    // 体力回復アイテム一覧
    private ProfileItemConsume _selectItem;
    /// <summary>
    /// Set together with _selectItem by the UseItemWindow callback just before the REQUEST phase,
    /// which sends both values.
    /// </summary>
    private int _useItemCount;

    /// <summary>
    /// Holds InputManager's state as read at construction. The setter below calls InputManager only
    /// when the value actually changes.
    /// </summary>
    private bool _isInputEnable;


    /// <summary>
    /// 初期化
    /// </summary>
    public SelectUseItem(DisplayObjectContainer parent) {
        _parent = parent;

        // The screen's root clip is attached to the parent right away. release detaches it from
        // whatever parent it then has.
        _movieClip = ResourceManager.getInstance().createResource("UseItemSelect", SWF_PATH);
        _parent.addChild(_movieClip);

        _isInputEnable = InputManager.getInstance().isEnable();

        _staminaUpItemList = new List<ProfileItemConsume>();
        // The list has to be filled before SelectUseItemScroll is built, because the scroll
        // creates its rows from it.
        _createItemList();

        TextControl.setIdText(_movieClip.getChildByTree("selectItemListMc.selectItemListTitle.textDt"), 2726, false, true);

        // 閉じるボタン
        _closeBtn = new ButtonBase(
            (MovieClip)_movieClip.getChildByTree("selectItemListMc.closeBtn"),
            _cbCloseBtn,
            null,
            null,
            null
        );
        // Registered with ButtonManager here and removed again in release.
        ButtonManager.getInstance().addButton(_closeBtn, 0);
        TextControl.setIdText(_closeBtn.movie.getChildByTree("textMc.textDt"), 12, false, true);

        // アイテムリスト
        _selectItemScroll = new SelectUseItemScroll(_movieClip, _staminaUpItemList, _cbScrollItemBtn);

        // Using an item in this window calls _cbUseItemBtn, which stores the choice and moves to
        // REQUEST.
        _useItemWindow = new UseItemWindow(_parent, _cbUseItemBtn);

        // INIT comes last because its handler may call enableItemSelect, which needs _closeBtn and
        // _selectItemScroll to exist.
        _setPhase(_PHASE.INIT);
    }

    /// <summary>
    /// Write-only, so the current state is read from _isInputEnable.
    /// </summary>
    private bool isInputEnable {
        set {
            if (_isInputEnable != value) {
                _isInputEnable = value;
                InputManager.getInstance().inputEnable(_isInputEnable);
            }
        }
    }

    /// <summary>
    /// The screen counts as closed only in the END phase once the clip sits at "end" or "stop".
    /// Because _fadeOut plays only from "stay", a clip still at "stop" reports closed at once.
    /// </summary>
    public bool m_isClose {
        get {
            if (_phase != _PHASE.END) {
                return false;
            }
            string currentLabel = _movieClip.currentLabel;
            return (currentLabel == "end" || currentLabel == "stop");
        }
    }

    /// <summary>
    /// Only inventory entries with a positive count are kept, and of those only category 0 items
    /// with consume category 8. Each kept entry is resolved through the item data manager.
    /// </summary>
    private void _createItemList() {
        foreach (ProfileItemInventory ii in ProfileSystem.m_profileUser.getItemAllAry()) {
            if (ii.m_num <= 0) {
                // 個数0以下なら未所持とみなす
                continue;
            }
            ProfileItemData objectItem = ProfileSystem.m_pItemDataManager.getItemObject(ii);
            switch (ii.m_category) {
            case 0: // 消費アイテム
                ProfileItemConsume objectItemConsume = objectItem as ProfileItemConsume;
                switch (objectItemConsume.m_consumeCategory) {
                case 8: // 体力回復
                    _staminaUpItemList.Add(objectItemConsume);
                    break;
                }
                break;
            }
        }
    }

    /// <summary>
    /// _phase is assigned before the handler runs, so a handler that switches again (INIT to EXEC)
    /// works with the new phase. Asking for the current phase does nothing, so each handler runs
    /// once per change.
    /// </summary>
    private void _setPhase(_PHASE phase) {
        if (_phase != phase) {
            _phase = phase;
            switch (_phase) {
            case _PHASE.INIT:
                _phaseInit();
                break;
            case _PHASE.EXEC:
                _phaseExec();
                break;
            case _PHASE.SELECT_NUM:
                _phaseSelectNum();
                break;
            case _PHASE.REQUEST:
                _phaseRequest();
                break;
            case _PHASE.EMPTY_ITEM:
                _phaseEmptyItem();
                break;
            case _PHASE.END:
                _phaseEnd();
                break;
            }
        }
    }

    /// <summary>
    /// With no items, the screen skips the fade-in and goes straight to the empty-item window.
    /// </summary>
    private void _phaseInit() {
        if (_staminaUpItemList.Count <= 0) {
            _setPhase(_PHASE.EMPTY_ITEM);
            return;
        }
        _fadeIn();
        _setPhase(_PHASE.EXEC);
    }

    private void _phaseExec() {
        // アイテム選択開始
        enableItemSelect(true);
    }
    private void _phaseSelectNum() {
        // アイテム決定 -> 数選択待ち
        enableItemSelect(false);
    }

    /// <summary>
    /// Input is turned back on first so the fade-out and the owner are not left blocked. An open
    /// count window is closed because END can also be reached from the close button.
    /// </summary>
    private void _phaseEnd() {
        isInputEnable = true;
        // 終了時には数選択は閉じていて欲しい
        if (_useItemWindow.m_bOpened) {
            _useItemWindow.close();
        }
        _fadeOut();
    }

    /// <summary>
    /// Recovery is only requested while stamina is below the player's limit; at or above it a
    /// warning window opens instead and closing it ends the screen. Input stays disabled while the
    /// request is in flight; its answer turns it back on for the result window.
    /// </summary>
    private void _phaseRequest() {
        if (ProfileSystem.m_profileUser.m_move < ProfileSystem.m_profileUser.m_limitMove) {
            // Input stays off until _cbStaminaRecoverSuccess turns it back on.
            isInputEnable = false;
            NetMediator.getInstance().request(new NetTaskItemStaminaRecover(_cbStaminaRecoverSuccess, _selectItem.m_id, _useItemCount));
        } else {
            // 体力が上限 -> 回復アイテム使用不可
            _staminaLimitWarningWindow = new WindowYesNoWindow(
                new WindowYesNoWindowConfig()
                .addInputLevel(8)
                .addTexts(new int[]{1986})
                .addCloseButton(MessageManager.getInstance().getMessage(10))
                .addClosedCallback(
                    (WindowYesNoWindow window) => {
                        _setPhase(_PHASE.END);
                        // The warning window releases itself from its own closed callback and
                        // clears the field so release does not free it twice.
                        _staminaLimitWarningWindow.release();
                        _staminaLimitWarningWindow = null;
                    }
                )
            );
        }
    }

    /// <summary>
    /// The closed callback only drops the window. On the next frame _controlEmptyItem sees null and
    /// moves to END.
    /// </summary>
    private void _phaseEmptyItem() {
        // 体力回復アイテム未所持
        _emptyItemWindow = new WindowYesNoWindow(
            new WindowYesNoWindowConfig()
            .addTexts(new int[]{2725})
            .addCloseButton(MessageManager.getInstance().getMessage(10))
            .addClosedCallback(
                (WindowYesNoWindow window) => {
                    _emptyItemWindow.release();
                    _emptyItemWindow = null;
                }
            )
        );
    }


    /// <summary>
    /// Only three phases have polling work. The scroll and the count window are ticked every frame
    /// whatever the phase.
    /// </summary>
    public void control() {
        switch(_phase) {
        case _PHASE.SELECT_NUM:
            _controlSelectNum();
            break;
        case _PHASE.REQUEST:
            _controlRequest();
            break;
        case _PHASE.EMPTY_ITEM:
            _controlEmptyItem();
            break;
        }

        if (_selectItemScroll != null) {
            _selectItemScroll.control();
        }

        if (_useItemWindow != null) {
            _useItemWindow.control();
        }
    }
    /// <summary>
    /// This only returns to EXEC when the window closes while still in SELECT_NUM. Using an item
    /// moves to REQUEST first, so that close is not seen here.
    /// </summary>
    private void _controlSelectNum() {
        if (_useItemWindow.m_bClosed) {
            _setPhase(_PHASE.EXEC);
        }
    }
    /// <summary>
    /// While the request is in flight, neither window exists yet, and nothing is ticked.
    /// </summary>
    private void _controlRequest() {
        if (_staminaLimitWarningWindow != null) {
            _staminaLimitWarningWindow.control();
        }

        if (_recoverResultWindow != null) {
            _recoverResultWindow.control();
        }
    }
    private void _controlEmptyItem() {
        if (_emptyItemWindow == null) {
            _setPhase(_PHASE.END);
        } else {
            _emptyItemWindow.control();
        }
    }

    private void _cbCloseBtn(ButtonBase buttonbase, AsPoint pt) {
        _setPhase(_PHASE.END);
    }
    /// <summary>
    /// The phase is set before the window opens, so the list and the close button are already off
    /// when the count window appears. The touched row must be a SelectUseItemScrollContent.
    /// </summary>
    private void _cbScrollItemBtn(ScrollViewItemBase scrollItem) {
        _setPhase(_PHASE.SELECT_NUM);
        SelectUseItemScrollContent scItem = scrollItem as SelectUseItemScrollContent;
        _useItemWindow.open(scItem.itemData);
    }
    private void _cbUseItemBtn(ProfileItemConsume selectItem, int useCount) {
        _selectItem = selectItem;
        _useItemCount = useCount;
        _setPhase(_PHASE.REQUEST);
    }

    /// <summary>
    /// The server's values replace local state instead of being applied as changes: itemNum is the
    /// remaining count and move is the new stamina. recoverVal is only shown to the player, for
    /// example fed into the 1977 text, then turned full-width.
    /// </summary>
    private void _cbStaminaRecoverSuccess(NetResult resultData) {
        int itemNum = AScomp.toInt(resultData.data["itemNum"]);	// 使用後の使用アイテムの個数
        int move = AScomp.toInt(resultData.data["move"]);			// 使用後のスタミナ値
        int recoverVal = AScomp.toInt(resultData.data["recoverVal"]);	// アイテムで回復吸えたスタミナ値

        // The item count is written by category and id, so every entry sharing that id sees the
        // new count.
        ProfileSystem.m_profileUser.setItemNum(_selectItem.m_category, _selectItem.m_id, itemNum);
        ProfileSystem.m_profileUser.m_move = move;

        // Input is turned on before the result window opens so the player can close it.
        isInputEnable = true;
        // Unlike the other windows, this one is not released in its callback. It stays until
        // release() frees it.
        _recoverResultWindow = new WindowYesNoWindow(
            new WindowYesNoWindowConfig()
            .addTexts(
                ZnUtils.str2zenkaku(
                    Printf.printf(
                        new object[]{MessageManager.getInstance().getMessage(1977), recoverVal}
                    )
                )
            )
            .addCloseButton(MessageManager.getInstance().getMessage(10))
            .addClosedCallback(
                (WindowYesNoWindow window) => {
                    _setPhase(_PHASE.END);
                }
            )
        );
    }

    /// <summary>
    /// The fade-in plays only from "stop" and the fade-out only from "stay". From any other label
    /// the call does nothing.
    /// </summary>
    private void _fadeIn() {
        if (_movieClip.currentLabel == "stop") {
            ZnUtils.playLabel(_movieClip, "in");
        }
    }
    private void _fadeOut() {
        if (_movieClip.currentLabel == "stay") {
            ZnUtils.playLabel(_movieClip, "out");
        }
    }

    /// <summary>
    /// The close button and the item list are switched together, so the screen cannot be closed
    /// while a count is being chosen.
    /// </summary>
    private void enableItemSelect(bool isEnable) {
        _closeBtn.enable(isEnable);
        _selectItemScroll.enableList(isEnable);
    }

    /// <summary>
    /// Input is restored first. Every member is null-checked, so the screen can be released from
    /// any phase.
    /// </summary>
    public void release() {
        isInputEnable = true;

        _staminaUpItemList.Clear();
        _selectItem = null;

        if (_movieClip != null && _movieClip.parent != null) {
            _movieClip.parent.removeChild(_movieClip);
        }
        _movieClip = null;
        _parent = null;

        if (_selectItemScroll != null) { _selectItemScroll.release(); }
        _selectItemScroll = null;

        if (_closeBtn != null) {
            _closeBtn.release();
            ButtonManager.getInstance().delButton(_closeBtn);
        }
        _closeBtn = null;

        if (_useItemWindow != null) { _useItemWindow.release(); }
        _useItemWindow = null;

        if (_emptyItemWindow != null) { _emptyItemWindow.release(); }
        _emptyItemWindow = null;

        if (_staminaLimitWarningWindow != null) { _staminaLimitWarningWindow.release(); }
        _staminaLimitWarningWindow = null;

        if (_recoverResultWindow != null) { _recoverResultWindow.release(); }
        _recoverResultWindow = null;
    }

    /// <summary>
    /// This static helper does not touch any SelectUseItem instance. The caller owns the returned
    /// window and must drive and release it.
    /// </summary>
    public static WindowYesNoWindow OpenShortageStaminaWindow(
        WindowYesNoWindowConfig.CallbackFunc callbackCloseWindow
    ) {
        return new WindowYesNoWindow(
            new WindowYesNoWindowConfig()
            .addTitle(1882)
            .addTexts(new int[]{1883})
            .add3ChoiceButton(MessageManager.getInstance().getMessage(2724), MessageManager.getInstance().getMessage(1887), MessageManager.getInstance().getMessage(1888))
            .addClosedCallback(callbackCloseWindow)
        );
    }
}

/// アイテムリストの中身
public class SelectUseItemScrollContent : ScrollViewItemBase {

    /// <summary>
    /// _itemData is the item shown in this row; _itemIcon is created in _afterLoad, not in the
    /// constructor.
    /// </summary>
    ProfileItemConsume _itemData;
    ItemIcon _itemIcon;

    public SelectUseItemScrollContent(MovieClip baseMc, ProfileItemConsume itemData) : base(baseMc) {
        _itemData = itemData;
    }

    public ProfileItemConsume itemData { get { return _itemData; } }

    /// <summary>
    /// SelectUseItemScroll calls this after passing a touch on to its owner.
    /// </summary>
    public void closeItem() {
        _touchEnd(this);
    }

    /// <summary>
    /// Only a plain touch is handled; long touches and touch-downs are declined.
    /// </summary>
    protected override bool _touch() {
        return true;
    }

    protected override bool _longTouch() {
        return false;
    }

    protected override bool _touchDown() {
        return false;
    }

    public override void release() {
        base.release();
        _itemIcon.Release();
    }

    protected override void _afterLoad() {
        // The count shown comes from the user profile when the row loads, not from the item data.
        int listCount = ProfileSystem.m_profileUser.getItemNum(_itemData.m_category, _itemData.m_id);

        TextControl.setText(_mc.getChildByTree("itemListNameMc.textDt"), _itemData.m_name, false, true);
        _itemIcon = new ItemIcon(_itemData.m_spec, 0);
        DisplayObjectContainer itemIconPosition = _mc.getChildByName("iconPosition") as DisplayObjectContainer;
        itemIconPosition.addChild(_itemIcon);
        TextControl.setText(_mc.getChildByTree("itemListNumMc.textDt"), Printf.printf(new object[]{MessageManager.getInstance().getMessage(2099), listCount}), false, true);
    }
}

/// スクロール
public class SelectUseItemScroll : ScrollViewBase {
    MovieClip _movieClip;
    System.Action<ScrollViewItemBase> _onItemTouch;

    /// <summary>
    /// The owner's callback is stored first because construct wires the base to _cbItemTouch, which
    /// calls it.
    /// </summary>
    public SelectUseItemScroll(MovieClip baseMc, List<ProfileItemConsume> itemList, System.Action<ScrollViewItemBase> onItemTouch) {
        _movieClip = baseMc;
        _onItemTouch = onItemTouch;

        construct(_movieClip.getChildByTree("selectItemListMc.listMc") as MovieClip, _cbItemTouch, null, null);
        setItemList(itemList);
    }

    /// <summary>
    /// The base is reset first, so calling this again replaces the rows. One row is created per
    /// item, in list order.
    /// </summary>
    public void setItemList(List<ProfileItemConsume> itemList) {
        base.reset();

        foreach (ProfileItemConsume itemData in itemList) {
            MovieClip itemMc = ResourceManager.getInstance().createResource("SelectItemListBtn", SelectUseItem.SWF_PATH);
            SelectUseItemScrollContent sc = new SelectUseItemScrollContent(itemMc, itemData);
            _addItem(sc);
        }

        enable(true);
    }

    public void enableList(bool isEnable) {
        enable(isEnable);
    }

    /// <summary>
    /// The owner is told first, then the row's closeItem runs; the row must be a
    /// SelectUseItemScrollContent.
    /// </summary>
    private void _cbItemTouch(ScrollViewItemBase scrollItem) {
        if (_onItemTouch != null) {
            _onItemTouch(scrollItem);
        }
        SelectUseItemScrollContent sc = scrollItem as SelectUseItemScrollContent;
        sc.closeItem();
    }
}
