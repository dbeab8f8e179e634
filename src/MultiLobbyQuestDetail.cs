/*
 * Builds a detail window for one multiplayer quest and runs it as a small phase machine until it
 * closes. The constructor loads the window clip, fills it from the quest data, builds the close,
 * create and join buttons to suit the TYPE, and starts the "in" animation. The caller then calls
 * control() repeatedly until isEnd() is true, reads m_result and m_makeRoomOrder, and calls
 * release(). _setPhase runs the exit step of the old phase and then the entry step of the new one.
 * Mouse callbacks open a monster's status window or show a reward tooltip; the close, create and
 * join buttons move the window to OUT, ROOM_ORDER or CHECK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

/*
 * マルチクエスト詳細
 */
public class MultiLobbyQuestDetail : EventDispatcherEx
{
    /// <summary>
    /// デフォルトタイプ
    /// </summary>
    public enum TYPE
    {
        /// <summary>
        /// DETAIL leaves only the close button; SELECT may also register create and join buttons,
        /// depending on canLobbyJoin and the key item count.
        /// </summary>
        DETAIL, //詳細
        SELECT, //選択
    }
    /// <summary>
    /// Starting at NONE means the constructor's _setPhase(IN) always differs from the current
    /// phase, so _phaseIn is sure to run.
    /// </summary>
    private _PHASE _phase = _PHASE.NONE;	// フェーズ

    /// <summary>
    /// The usual flow is IN to SELECT, then ROOM_ORDER to CHECK, or CHECK directly, or STATUS, back
    /// to SELECT or on to OUT and END; NONE and END have no entry, exit or control step.
    /// </summary>
    private enum _PHASE
    {
        NONE,
        IN,                 //開始
        SELECT,             //選択
        ROOM_ORDER,         //指示項目
        STATUS,             //ステータス表示
        CHECK,              //参加チェック
        OUT,                //終了
        END,
    }

    private TYPE _type;
    private Sprite _parentMc;
    private MovieClip _baseMc;
    /// <summary>
    /// Index 0 is always the close button; when a second button exists, index 1 is the create
    /// button, because _addCreateButton is always called before _addPenetrationButton.
    /// </summary>
    private List<ButtonBase> _aButton;
    private MultiQuestEventData _profile;
    private ParadeEventDispTime _dispTime;
    private MonsterImageIcon _icon;
    /// <summary>
    /// Holds one icon loader per reward, in reward order, so release() can free them all.
    /// </summary>
    private List<PngImageLoader> _aLoader;
    private MovieClip _rewardInfoMc;
    /// <summary>
    /// Key item icon loader; it stays null when the quest needs no key item.
    /// </summary>
    private PngImageLoader _loader;
    /// <summary>
    /// Used both as the reward icon size and to lift the reward tooltip half an icon above the
    /// icon.
    /// </summary>
    private static int _ICON_SIZE = 64;

    private MultiLobbyQuestList.RESULT _result;
    /// <summary>
    /// True while the "in" or "out" animation is playing.
    /// </summary>
    public bool m_bEffectWait { get { return (_phase == _PHASE.IN) || (_phase == _PHASE.OUT); } }

    protected AndroidBackKey _backkey;
    private ProfileMonster _selectProfile;
    private MonsterStatusWindow _statusWindow;
    private MultiLobbyQuestCheckStart _checker;
    private MultiLobbyRoomOrderMenu _roomOrderMenu;

    /**
     * コンストラクタ.
     */
    public MultiLobbyQuestDetail(Sprite parentMc, MultiQuestEventData profile, TYPE type)
    {
        _parentMc = parentMc;
        _profile = profile;
        _type = type;
        // The result starts as CANCEL; only the join path and a confirmed room order overwrite it.
        _result = MultiLobbyQuestList.RESULT.CANCEL;

        // 使用ボタンの作成
        _aButton = new List<ButtonBase>();

        // The buttons are built here but are registered with ButtonManager only when SELECT is
        // entered.
        _initialize();

        // ボタン設定
        ButtonManager.getInstance().push();
        // push saves the button manager's state for the pop in release(); disabling it keeps every
        // button inert during the "in" animation.
        ButtonManager.getInstance().enable(false);

        // The mouse up and down callbacks handle the reward tooltip and the monster status window;
        // release() removes them.
        InputManager.getInstance().addMouseCallback(this, 0, null, null, _cbMouseUp, _cbMouseDown, 0);

        _setPhase(_PHASE.IN);
    }

    /// <summary>
    /// 作成ボタン
    /// </summary>
    private ButtonBase _makeRoomButton { get { return (_aButton.Count <= 1) ? null : _aButton[1]; } }

    public MultiLobbyQuestList.RESULT m_result { get { return _result; } }

    /**
     * リリース.
     */
    public override void release()
    {
        _releaseMakeRoomItems();

        if (_dispTime != null) { _dispTime.release(); }
        if (_baseMc != null && _baseMc.parent != null) { _baseMc.parent.removeChild(_baseMc); }
        if (_loader != null) {_loader.release();}
        _loader = null;
        // _aLoader is created in _initialize, so it is never null here even when there are no
        // rewards.
        _aLoader.ForEach(loader => loader.release());

        _aButton.ForEach(button => {
            ButtonManager.getInstance().delButton(button);
        });
        _aButton.Clear();
        // Matches the push in the constructor, restoring the button state saved before this window
        // opened.
        ButtonManager.getInstance().pop();
        
        InputManager.getInstance().delMouseCallback(this);

        if (_backkey != null) {
            _backkey.release();
        }
        _backkey = null;

        // アイコンの解放
		if (_icon != null) {
            _icon.release();
		}
        _icon = null;
        
        base.release();
    }

    /**
     * クローズ（外部からの再生）.
     */
    public void close()
    {
        // Goes to OUT from any phase; the current phase's exit step runs first, so an open status
        // window is forced closed and a checker is released.
        _setPhase(_PHASE.OUT);
    }


    public bool isEnd()
    {
        return _phase == _PHASE.END;
    }

    /**
     * フェーズ設定.
     */
    private void _setPhase(_PHASE phase)
    {
        // Setting the current phase again does nothing, so an exit or entry step never runs twice
        // in a row.
        if (_phase != phase) {
            switch (_phase)
            {
                case _PHASE.SELECT:         _exitSelect();            break;
                case _PHASE.ROOM_ORDER:		_exitMakeRoomOrder();	break;
                case _PHASE.STATUS:         _exitStatus();            break;
                case _PHASE.CHECK:          _exitCheck();             break;
            }
            _phase = phase;
            switch (_phase)
            {
                case _PHASE.IN:             _phaseIn();               break;
                case _PHASE.SELECT:         _phaseSelect();           break;
                case _PHASE.ROOM_ORDER:		_phaseMakeRoomOrder();	break;
                case _PHASE.STATUS:         _phaseStatus();           break;
                case _PHASE.CHECK:          _phaseCheck();            break;
                case _PHASE.OUT:            _phaseOut();              break;
            }
        }
    }

    /**
     * コントロール.
     */
    public void control()
    {
        switch (_phase)
        {
            case _PHASE.IN:             _controlIn();             break;
            case _PHASE.SELECT:         _controlSelect();         break;
            case _PHASE.ROOM_ORDER:		_controlMakeRoomOrder();	break;
            case _PHASE.STATUS:         _controlStatus();         break;
            case _PHASE.CHECK:          _controlCheck();          break;
            case _PHASE.OUT:            _controlOut();            break;
        }

        // The remaining time display is updated on every call, whatever the phase.
        if (_dispTime != null) { _dispTime.updateTime(); }
    }

    private void _phaseIn()
    {
        ProcessMain.getInstance().fadeIn();
        _baseMc.playLabel("in");
    }
    
    private void _controlIn()
    {
        // Waiting for the press to be released keeps a touch held during the fade from reaching a
        // button as soon as the buttons turn on.
        if (_baseMc.currentLabel == "stay" && !InputManager.getInstance().m_bMouseDown) {
            _setPhase(_PHASE.SELECT);
        }
    }

    private void _phaseSelect()
    {
        // The result is reset each time SELECT is entered, so returning from a cancelled check or
        // room order clears the JOIN or CREATE that was set.
        _result = MultiLobbyQuestList.RESULT.CANCEL;
        // Buttons are registered only for SELECT and removed again in _exitSelect, so they cannot
        // be clicked in any other phase.
        ButtonManager.getInstance().enable(true);
        foreach (ButtonBase button in _aButton){
            ButtonManager.getInstance().addButton(button, 0);
        }
    }

    private void _controlSelect()
    {
    }

    private void _exitSelect()
    {
        foreach (ButtonBase button in _aButton){
            ButtonManager.getInstance().delButton(button);
        }
    }

    private void _phaseStatus()
    {
        _statusWindow = new MonsterStatusWindow(_parentMc, true);
        _statusWindow.open(_selectProfile, false, false, false, false, null, false, false, false, false, true);
    }

    private void _controlStatus()
    {
        if (_statusWindow != null) {
            _statusWindow.control();
            // When the user closes the window, returning to SELECT runs _exitStatus, which frees
            // it.
            if (_statusWindow.m_bClosed) {
                _setPhase(_PHASE.SELECT);
            }
        }
    }

    private void _exitStatus()
    {
        if (_statusWindow != null) {
            // A window that is still open, as when close() forces OUT, is flagged to close and
            // kept so that _controlOut can keep driving it and release it later.
            if (_statusWindow.m_bClosed) {
                _statusWindow.release();
                _statusWindow = null;
            }
            else {
                _statusWindow.m_bForceClose = true;
            }
        }
    }
    
    public bool isStatusView()
    {
        return _phase == _PHASE.STATUS;
    }
    
    private void _phaseCheck()
    {
        // The current result, JOIN or CREATE, is passed on so the checker knows which action it is
        // checking.
        _checker = new MultiLobbyQuestCheckStart(_parentMc, _profile, _result);
    }
    
    private void _controlCheck()
    {
        _checker.control();
        if (_checker.isEnd()) {
            // The checker's result replaces ours: CANCEL goes back to SELECT, and anything else
            // ends the window so the caller can act on it.
            _result = _checker.m_result;
            if (_result == MultiLobbyQuestList.RESULT.CANCEL) {
                _setPhase(_PHASE.SELECT);
            }
            else {
                _setPhase(_PHASE.OUT);
            }
        }
    }

    private void _exitCheck()
    {
        // There is no null check because CHECK can only be entered through _phaseCheck, which
        // always creates the checker.
        _checker.release();
        _checker = null;
    }

    private void _phaseOut()
    {
        ButtonManager.getInstance().enable(false);
        // Turning off the buttons and mouse callbacks stops clicks during the "out" animation from
        // starting a new phase.
        InputManager.getInstance().enableMouseCallback(this, false);
        _baseMc.playLabel("out");
    }
    
    private void _controlOut()
    {
        // The window ends only after the "end" label and after any status window has finished
        // closing; until then that window is still driven here.
        if (_baseMc.currentLabel == "end") {
            // すべてのウィンドウを閉じたら終了
            bool bEnd = true;
            if (_statusWindow != null) {
                _statusWindow.control();
                if (_statusWindow.m_bClosed) {
                    _exitStatus();
                }
                else {
                    bEnd = false;
                }
            }

            if (bEnd) {
                _setPhase(_PHASE.END);
            }
        }
    }

    /**
     * 作成指示内容
     */
    public int m_makeRoomOrder { get; private set; }

    #region _PHASE.ROOM_ORDER
    /**
     * フェーズ開始.
     */
    protected void _phaseMakeRoomOrder()
    {
        // Any menu left from an earlier entry is freed before a new one is built.
        _releaseMakeRoomItems();

        // 作成メニューの作成
        List<MultiLobbyRoomOrderMenu.OrderInfo> aOrdersInfo = new List<MultiLobbyRoomOrderMenu.OrderInfo>();
        // Each entry pairs an order value with three message ids; the team entry is added only
        // when the user has joined a team, so the menu has two or three entries.
        aOrdersInfo.Add(new MultiLobbyRoomOrderMenu.OrderInfo(1, 2662/*->"ワクワクさんを誘いましょう！どんな人と狩りに行きたいですか？"*/, 2663/*"参加条件：仲良しさんまで"*/, 2664/*"ワクワクさんにどんな事をお願いしましょう"*/));
        if (ProfileSystem.m_profileUser.m_team.m_bTeamJoined) {
            aOrdersInfo.Add(new MultiLobbyRoomOrderMenu.OrderInfo(2, 2665/*->"チームのみんなを誘いましょう！どんな人と狩りに行きたいですか？"*/, 2666/*"参加条件：チームメンバーまで"*/, 2667/*"チームのみんなにどんな声掛けをしましょう？"*/));
        }
        aOrdersInfo.Add(new MultiLobbyRoomOrderMenu.OrderInfo(0, 2668/*->"誰でもいいので誘いましょう！"*/, 2669/*"参加条件：誰でも"*/, 2670/*"誰でもいいから一緒に狩りに行ってくれる人を募集しましょう"*/));
        _roomOrderMenu = new MultiLobbyRoomOrderMenu(_baseMc.getChildByTree("detailWindowMc.subMenuNull") as MovieClip, _parentMc, 2680/*"協力クエストを作成"*/, aOrdersInfo);

        // 入力不可
        _aButton.ForEach(a => {
            a.changeStatus("disable");
        });
        if (_makeRoomButton != null) {
            _makeRoomButton.changeStatus("offMouse");
        }
    }
    /**
     * フェーズコントロール.
     */
    protected void _controlMakeRoomOrder()
    {
        if (_roomOrderMenu.m_bEnd) {
            if (_roomOrderMenu.m_bCancel) {
                _setPhase(_PHASE.SELECT);
            }
            else {
                // m_makeRoomOrder is set only here, from the chosen menu entry, and then CHECK
                // runs with result CREATE.
                m_makeRoomOrder = _roomOrderMenu.m_order;
                _result = MultiLobbyQuestList.RESULT.CREATE;
                _setPhase(_PHASE.CHECK);
            }
        }
    }

    /**
     * フェーズ終了.
     */
    protected void _exitMakeRoomOrder()
    {
        _releaseMakeRoomItems();


        // Restores the normal look of the buttons before SELECT or CHECK is entered.
        _aButton.ForEach(a => {
            a.changeStatus("offMouse");
        });
    }

    private void _releaseMakeRoomItems()
    {
        if (_roomOrderMenu != null) {
            _roomOrderMenu.release();
        }
        _roomOrderMenu = null;
    }
    #endregion

    /**
     * 初期化.
     */
    private void _initialize()
    {
        _baseMc = ResourceManager.getInstance().createResource("MultiParadeDetailMc", MultiLobbyProcessMain.m_swfName) as MovieClip;
        // The tooltip clip is created once and only added to or removed from the parent as needed.
        _rewardInfoMc = ResourceManager.getInstance().createResource("RewardDetailWindowMc", MultiLobbyProcessMain.m_swfName) as MovieClip;

        MovieClip detailWindowMc = _baseMc.getChildByTree("detailWindowMc") as MovieClip;

        // クエスト情報
        MovieClip questInfoMc = detailWindowMc.getChildByTree("questInfoMc") as MovieClip;
        _dispTime = new ParadeEventDispTime(_profile.m_startTime, _profile.m_endTime, questInfoMc);

        // クエスト名
        TextControl.setText(questInfoMc.getChildByTree("questTitleMc.textDt"), _profile.m_title);

        // 必要スタミナ
        TextControl.setIdText(questInfoMc.getChildByTree("staminaCostMc.titleMc.textDt"), 2494/*"必要スタミナ："*/);    
        DisplayObject staminaCostDt = questInfoMc.getChildByTree("staminaCostMc.numMc.textDt");
        int staminaCost = _profile.m_stamina;
        TextControl.setText(staminaCostDt, staminaCost.ToString());

        // ボスモンスター名
        TextControl.setText(questInfoMc.getChildByTree("bossMonsterNameMc.textDt"), _profile.m_bossName);
        TextControl.setIdText(questInfoMc.getChildByTree("lvTag.textDt"), 32/*"Lv"*/);
        DisplayObject lvDt = questInfoMc.getChildByTree("lvMc.textDt");
        int lv = _profile.m_bossLv;
        TextControl.setText(lvDt, lv.ToString());
        
        // 初クリア報酬
        MovieClip firstClearSetMc = detailWindowMc.getChildByName("firstClearSetMc") as MovieClip;
        // The three flags map in order onto firstClear1Mc to firstClear3Mc; for example m_bClear
        // true with the other two false gives "clearAlready", "noClear", "noClear".
        List<bool> aCompFirstClear = new List<bool>(){_profile.m_bClear, _profile.m_bSpeedClear, _profile.m_bPerfectClear};
        for (int ii=0; ii<aCompFirstClear.Count; ++ii) {
            MovieClip firstClearMc = firstClearSetMc.getChildByName("firstClear" + (ii + 1) + "Mc") as MovieClip;
            string label = aCompFirstClear[ii] ? "clearAlready" : "noClear";
            firstClearMc.StopLabel(label);
        }
        
        // 鍵必要アイテム
        if (_profile.m_requireItem != null) {
            MultiRequireItemInfo itemInfo = _profile.m_requireItem;
            string name = ProfileSystem.m_pItemDataManager.getItemNameFromId(itemInfo.m_category, itemInfo.m_id);
            int retainNum = ProfileSystem.m_profileUser.getItemNum(itemInfo.m_category, itemInfo.m_id);

            string itemIconName = ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(itemInfo.m_itemData, 0, true);
            _loader = new PngImageLoader(itemIconName, null, null);
            (detailWindowMc.getChildByTree("keyItemMc.itemNull") as MovieClip).addChild(_loader);

            string keyItemName = MessageManager.getInstance().getMessage(2491);
            // Message 2491 is formatted with the item name and the required count.
            keyItemName = Printf.printf(new object[]{keyItemName, name, itemInfo.m_num});
            TextControl.setText(detailWindowMc.getChildByTree("keyItemMc.titleMc.textDt"), keyItemName);

            TextControl.setIdText(detailWindowMc.getChildByTree("keyItemMc.numTitleMc.textDt"), 2492/*"所持数"*/);
            TextControl.setText(detailWindowMc.getChildByTree("keyItemMc.numMc.textDt"), retainNum.ToString());

            detailWindowMc.getChildByName("lockMc").visible = true;
            string lockLabel = "lock";
            // For example, needing 3 and owning 3 shows "unlock", while owning 2 shows "lock".
            if (itemInfo.m_num <= retainNum) {
                lockLabel = "unlock";
            }
            detailWindowMc.getChildByName("lockMc").StopLabel(lockLabel);
        }
        else {
            detailWindowMc.getChildByName("keyItemMc").visible = false;
            detailWindowMc.getChildByName("lockMc").visible = false;
        }

        // モンスターアイコン
        _icon = new MonsterImageIcon(_profile.m_speciesId);
        _icon.m_bFlipX = true;
        _icon.setIconCenter();
        // The icon size is taken from the mask's width before the mask is hidden.
        _icon.setIconSize(AScomp.toInt(questInfoMc.getChildByTree("monsters.monstersMask").width));
        _icon.setParent(questInfoMc.getChildByTree("monsters") as DisplayObjectContainer);
        questInfoMc.getChildByTree("monsters.monstersMask").visible = false; //マスクすると表示がおかしくなるのでいらない

        // ヘルプ
        TextControl.setText(detailWindowMc.getChildByTree("helpMc.textDt"), _profile.m_help);

        // 報酬アイテム
        _aLoader = new List<PngImageLoader>();

        MovieClip rewardItemSetMc = (detailWindowMc.getChildByTree("rewardItemSetMc") as MovieClip);
        // The label is chosen by the number of rewards; the rewardItemMc children are numbered
        // from 1, the first is styled "gold" and every later one "copper".
        rewardItemSetMc.StopLabel(_profile.m_aReward.Count); //1or2

        int id = 1;
        foreach (ProfileRewardItem item in _profile.m_aReward) {
            MovieClip rewardItemMc = rewardItemSetMc.getChildByTree("rewardItemMc" + id) as MovieClip;

            TextControl.setText(rewardItemMc.getChildByTree("textMc.textDt"), item.getName());
            rewardItemMc.StopLabel(id == 1 ? "gold" : "copper");

            PngImageLoader loader = item.createPng(_ICON_SIZE);
            _aLoader.Add(loader);

            (rewardItemMc.getChildByTree("itemNull") as MovieClip).addChild(loader);

            ++id;
        }

        // パーティ
        TextControl.setIdText(detailWindowMc.getChildByTree("goodResistMc.titleDt"), 2495/*"このクエストを得意としているパーティ"*/);
        // Line break markers in the server text are turned into real newlines.
        TextControl.setText(detailWindowMc.getChildByTree("goodResistMc.textDt"), _profile.m_partyComment.Replace("[br]", "\n"));

        // 敵情報
        TextControl.setIdText(detailWindowMc.getChildByTree("badResistMc.titleDt"), 2496/*"このクエストに強い敵の属性"*/);
        TextControl.setText(detailWindowMc.getChildByTree("badResistMc.textDt"), _profile.m_enemyComment.Replace("[br]", "\n"));

        // 参加条件
        TextControl.setText(questInfoMc.getChildByTree("joinConditionMc.titleMc.textDt"), "参加条件：");
        List<string> joinRequire = _profile.makeDispJoinRequirement(2);
        questInfoMc.getChildByTree("joinConditionMc").visible = joinRequire.Count > 0;//空なら表示しない
        if (questInfoMc.getChildByTree("joinConditionMc").visible) {
            // The number of strings picks the layout; for example two strings give "condition2",
            // filled into conditionText1Mc and conditionText2Mc.
            questInfoMc.getChildByTree("joinConditionMc").StopLabel(string.Format("condition{0}", joinRequire.Count));
            for (int ii=0; ii<joinRequire.Count; ++ii) {
                TextControl.setText(questInfoMc.getChildByTree(string.Format("joinConditionMc.conditionText{0}Mc.textDt", ii+1)), joinRequire[ii]);
            }
        }

        // ボタン
        MovieClip btnSetMc = detailWindowMc.getChildByName("btnSetMc") as MovieClip;
        btnSetMc.StopLabel((_type == TYPE.DETAIL) ? "detail" : "join");

        // The list is still empty when called from the constructor, so this clear only matters if
        // the method runs again.
        _aButton.ForEach(button => {
            ButtonManager.getInstance().delButton(button);
        });
        _aButton.Clear();
        _aButton.Add(new ButtonBase(btnSetMc.getChildByName("closeBtn"), _cbClose));
        TextControl.setIdText(_aButton[0].getMc().getChildByTree("textMc.textDt"), 3);

        _backkey = new AndroidBackKey(this);
        // The Android back key is tied to the close button, so it follows the same path as
        // _cbClose.
        _backkey.addBackKeyButton(_aButton[0]);

        // SELECT has three cases: if joining is not possible, a reason is shown and only close is
        // active; if a key item is needed, create is active only with enough items and join stays
        // disabled; otherwise both create and join are added.
        if (_type == TYPE.SELECT) {
            if (!_profile.canLobbyJoin()) { //参加不可能な状況なら説明を表示する
                btnSetMc.StopLabel("disable");
                TextControl.setText(btnSetMc.getChildByTree("disableMc.textDt"), _profile.makeCanNotLobbyJoinText());
            }
            else if (_profile.m_requireItem != null) {
                MultiRequireItemInfo itemInfo = _profile.m_requireItem;
                int retainNum = ProfileSystem.m_profileUser.getItemNum(itemInfo.m_category, itemInfo.m_id);

                if (retainNum >= itemInfo.m_num) {
                    _addCreateButton(btnSetMc);
                }
                else {
                    btnSetMc.getChildByName("createBtn").StopLabel("disable");
                }

                btnSetMc.getChildByName("penetrationBtn").StopLabel("disable");
            }
            else {
                _addCreateButton(btnSetMc);
                _addPenetrationButton(btnSetMc);
            }
            // The labels are set even on disabled buttons so their text shows in every state.
            TextControl.setIdText(btnSetMc.getChildByTree("createBtn.textMc.textDt"), 2497/*"作成"*/);
            TextControl.setIdText(btnSetMc.getChildByTree("penetrationBtn.textMc.textDt"), 2498/*"参加する"*/);
        }
        else {
            btnSetMc.StopLabel("detail");
        }

        // The window is added to the parent only after all of its content has been filled in.
        _parentMc.addChild(_baseMc);
    }

    private void _addCreateButton(DisplayObject mc)
    {
        _aButton.Add(new ButtonBase(mc.getChildByName("createBtn"), _cbCreate));
    }
    private void _addPenetrationButton(DisplayObject mc)
    {
        _aButton.Add(new ButtonBase(mc.getChildByName("penetrationBtn"), _cbJoin));
    }

    /* 終了 */
    private void _cbClose(ButtonBase button, AsPoint pt)
    {
        _result = MultiLobbyQuestList.RESULT.CANCEL;
        _setPhase(_PHASE.OUT);
    }
    /* 作成 */
    private void _cbCreate(ButtonBase button, AsPoint pt)
    {
        _setPhase(_PHASE.ROOM_ORDER);
        //NOTE:ここからルーム参加チェック処理は行わない。次のフェーズでまとめて行う
    }
    /* 参加 */
    private void _cbJoin(ButtonBase button, AsPoint pt)
    {
        // Joining skips the room order menu and goes straight to the checker with JOIN.
        _result = MultiLobbyQuestList.RESULT.JOIN;
        _setPhase(_PHASE.CHECK);
    }

    private bool _cbMouseUp(CEvent cevent)
    {
        // Any mouse up hides the reward tooltip by detaching it; the clip itself is kept for
        // reuse.
        if (_rewardInfoMc != null && _rewardInfoMc.parent != null) {
            _rewardInfoMc.parent.removeChild(_rewardInfoMc);
        }
        
        return false;
    }

    private bool _cbMouseDown(CEvent cevent)
    {
        MouseEvent me = cevent as MouseEvent;
        // ii counts from 1 in step with the reward order, matching the rewardItemMc numbering set
        // up in _initialize.
        int ii = 1;
        foreach (ProfileRewardItem item in _profile.m_aReward) {
            MovieClip itemMc = _baseMc.getChildByTree("detailWindowMc.rewardItemSetMc.rewardItemMc" + ii + ".itemNull") as MovieClip;
            MovieClip detailMc = _baseMc.getChildByTree("detailWindowMc.rewardItemSetMc.rewardItemMc" + ii + ".DetailsBtnMc") as MovieClip;
            // A press on either the icon or its details button counts; a monster reward opens the
            // status window, and any other reward shows the tooltip.
            if (AScomp.hitTestPoint(itemMc, me.stageX, me.stageY) || AScomp.hitTestPoint(detailMc, me.stageX, me.stageY)) {
                if (item.m_type == QuestBonus.TYPE_MONSTER) {
                    _selectProfile = item.m_monster;
                    _setPhase(_PHASE.STATUS);
                }
                else {
                    TextControl.setText(_rewardInfoMc.getChildByTree("NameTextMc.textDt"), item.getName());
                    TextControl.setText(_rewardInfoMc.getChildByTree("DetailsTextMc.textDt"), item.getHelp());

                    //表示位置
                    Vector2 pos = itemMc.localToGlobal();
                    // The tooltip is centred over the icon and placed above it; for example an
                    // icon at (300, 400) with a 200 by 100 tooltip gives x = 200 and y = 400 - 100
                    // - 32 = 268.
                    _rewardInfoMc.x = pos.x - _rewardInfoMc.width / 2;
                    _rewardInfoMc.y = pos.y - _rewardInfoMc.height - (_ICON_SIZE / 2);

                    //詳細表示
                    _parentMc.addChild(_rewardInfoMc);
                }
            }
            ii++;
        }

        return false;
    }

}
