/*
 * Shows the result screen of a multiplayer battle as a MovieClip run by a phase state machine. The
 * constructor builds every part up front from one swf: three reward slots filled from profile
 * rewards of kinds 0 to 2, the first-meeting and first-clear bonus clips, and four player panels.
 * The panels are filled from the room's players sorted by player id, each with its own kind 3
 * rewards. The owner calls control() every frame until it returns false, and calls start() to let
 * the opening play. Phases run LOADING, OPEN (or OPEN_WAIT until start), OPEN_REWARD,
 * OPEN_LUCK_BONUS, JINGLE_WAIT, RANK_UP, INPUT_WAIT; button and mouse callbacks branch from
 * INPUT_WAIT into the status window, blacklist, team invite or OUT. release() tears down the
 * buttons, items and clips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// バトル結果表示
/// </summary>
public class MultiBattleResult : MovieClip
{
    /// <summary>
    /// フェーズ
    /// </summary>
    protected enum _PHASE
    {
        /// <summary>
        /// Default value of _phase, so the first _setPhase(LOADING) in _initialize counts as a
        /// change and runs its entry action.
        /// </summary>
        NONE,               //  無し

        LOADING,            //  ローディング
        /// <summary>
        /// Reached when loading finishes before start() was called; it has no entry or control
        /// handler, so the screen idles here until start() moves it to OPEN.
        /// </summary>
        OPEN_WAIT,          //  開幕待ち
        OPEN,               //  開幕
        OPEN_REWARD,        //  報酬表示
        OPEN_LUCK_BONUS,    //  モテモテボーナス表示
        JINGLE_WAIT,        //  ジングル待ち
        RANK_UP,            //  ランクアップ
        NET_TITLE_CHECK,    //  称号チェック
        INPUT_WAIT,         //  入力待ち
        MONSTER_STATUS,     //  モンスターステータス画面表示
        BLACKLIST,          //  ブラックリスト
        TEAM_INVITE,        //  チームお誘い
        OUT,                //  閉幕
        /// <summary>
        /// Has no entry action; control() returns false from this phase before ticking anything
        /// else, which tells the owner the screen is finished.
        /// </summary>
        END,                //  終了
    }

    /// <summary>
    /// フェーズ
    /// </summary>
    protected _PHASE _phase;

    /// <summary>
    /// 報酬表示待機フレーム
    /// </summary>
    private static readonly int _OPEN_REWARD_ITEM_START_FRAME = ASutil.Calc15FrameRateTo(8);

    /// <summary>
    /// 報酬表示間隔フレーム
    /// </summary>
    private static readonly int _OPEN_REWARD_ITEM_INTERVAL_FRAME = ASutil.Calc15FrameRateTo(6);

    /// <summary>
    /// モテモテボーナス表示待機フレーム
    /// </summary>
    private static readonly int _OPEN_LUCK_BONUS_ITEM_START_FRAME = ASutil.Calc15FrameRateTo(8);

    /// <summary>
    /// モテモテボーナス表示間隔フレーム
    /// </summary>
    private static readonly int _OPEN_LUCK_BONUS_ITEM_INTERVAL_FRAME = ASutil.Calc15FrameRateTo(6);

    /// <summary>
    /// スワップファイル名
    /// </summary>
    public static string m_swfPath
    {
        // Constant path used by both createResource calls in _initialize and by
        // getRegistFileNameArray.
        get
        { return "MultiBattle/UI_MultiResult.swf"; }
    }

    /// <summary>
    /// マルチバトルパラメータ
    /// </summary>
    protected MultiBattleParam m_multiBattleParam
    {
        // The as cast yields null when _battleParam is not a MultiBattleParam; the constructor
        // reads it only for players whose monster was found.
        get { return _battleParam as MultiBattleParam; }
    }

    /// <summary>
    /// バトルパラメータ
    /// </summary>
    protected BattleParam _battleParam;

    /// <summary>
    /// マルチルームデータ
    /// </summary>
    protected MultiRoomData _roomData;

    /// <summary>
    /// ランキングからもモンスター詳細見れるようショートカット
    /// </summary>
    protected MonsterShortCutMenu _shortCutMenu;

    /// <summary>
    /// タッチしたモンスター
    /// </summary>
    protected ProfileMonster _touchMonster;

    /// <summary>
    /// ステータスウインドゥ
    /// </summary>
    protected MonsterStatusWindow _statusWindow;

    /// <summary>
    /// モンスターリスト
    /// </summary>
    protected ArrayList _aMonster;

    /// <summary>
    /// 基底ムービークリップ
    /// </summary>
    protected MovieClip _baseMc;
    /// <summary>
    /// リザルトムービークリップ
    /// </summary>
    protected MovieClip _resultMc;
    /// <summary>
    /// バルーンムービークリップ
    /// </summary>
    protected MovieClip _balloonMc;

    /// <summary>
    /// 次へボタン
    /// </summary>
    protected ButtonBase _nextBtn;
    /// <summary>
    /// ブラックリストボタン
    /// </summary>
    protected ButtonBase _blackListBtn;

    /// <summary>
    /// 報酬
    /// </summary>
    protected List<MultiBattleResultRewardItem> _aRewardItem;
    /// <summary>
    /// プレイヤー
    /// </summary>
    protected List<PlayerInfo> _aPlayerInfo;
    /// <summary>
    /// モテモテボーナスまでいったプレイヤー数
    /// </summary>
    protected int _playerInfoReadyCount;

    /// <summary>
    /// ムービー開始している
    /// </summary>
    protected bool _bStart;
    /// <summary>
    /// 出演者ブラックリストに登録しているかどうか
    /// </summary>
    protected bool _bUnableBlackList;
    /// <summary>
    /// ブラックリストボタン出現しているかどうか
    /// </summary>
    protected bool _bBlackListButton;

    #region ブラックリスト
    /// <summary>
    /// Blacklist dialog controller, built in _initialize over the same _aMonster list and opened in
    /// the BLACKLIST phase; its sent count later decides whether the blacklist button stays
    /// available.
    /// </summary>
    protected BlackListMainControl _blMainControl;
    #endregion

    /// <summary>
    /// お誘いするプレイヤー
    /// </summary>
    protected PlayerInfo _teamInvitePlayerInfo;
    /// <summary>
    /// チーム受信エラー表示contorl
    /// </summary>
    TeamReceiveErrorNotifier _teamReceiveErrorNotifier;
    /// <summary>
    /// チームデータ（お誘い確認画面用）
    /// </summary>
    TeamInvitePlayerProfileInfo _teamInvitePlayerProfileInfo;
    /// <summary>
    /// お誘い確認画面
    /// </summary>
    TeamInviteConfirmWindow _teamInviteConfirmWindow;


    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MultiBattleResult(BattleParam battleParam, ArrayList aMonster, MultiRoomData roomData, bool bUnableBlackList)
    {
        // All fields are assigned before _initialize runs, because it reads _bUnableBlackList,
        // _aMonster, _roomData and _battleParam.
        _battleParam = battleParam;
        _aMonster = aMonster;
        _roomData = roomData;
        _bUnableBlackList = bUnableBlackList;
        // With _bStart false, finishing the load parks the screen in OPEN_WAIT; start() sets it to
        // true and takes over.
        _bStart = false;
        m_bDisplayNews = false;
        _initialize();
    }

    /// <summary>
    /// 使用リソースネーム取得
    /// </summary>
    public static ArrayList getRegistFileNameArray()
    {
        // Only the result swf is listed; the profile swf and the sounds are loaded separately in
        // _phaseLoading.
        return new ArrayList() { m_swfPath };
    }

    /// <summary>
    /// お知らせ表示中かどうか
    /// </summary>
    public bool m_bDisplayNews { get; private set; }

    /// <summary>
    /// セルフ初期化
    /// </summary>
    protected void _initialize()
    {
        // _baseMc holds the whole screen but is only added as a child in _phaseOpen, so nothing is
        // drawn while loading.
        _baseMc = ResourceManager.getInstance().createResource("ResultMc", m_swfPath);
        _resultMc = _baseMc.getChildByName("result") as MovieClip;

        // Sets the next button's label from a message id; the blacklist button label below is set
        // the same way.
        TextControl.setIdText(_resultMc.getChildByTree("endBtn.textMc.textDt"), 14, false, true);

        //次へボタン
        _nextBtn = new ButtonBase(_resultMc.getChildByName("endBtn") as MovieClip, _cbClickNext);

        //ブラックリストボタン
        _blackListBtn = new ButtonBase(_resultMc.getChildByName("reportBtn"), _cbBlackListSelect);
        TextControl.setIdText(_resultMc.getChildByTree("reportBtn.textMc.textDt"), 2537, false, true);
        // When blacklisting is not allowed, the button is hidden here, and _blackListBtnEnable
        // hides it again on every call, so later enabling never brings it back.
        if (_bUnableBlackList == true)
        {
            //マルチ式では表示しない
            _blackListBtn.visibleAndEnable(false);
        }

        #region ブラックリスト初期化
        _blMainControl = new BlackListMainControl(ProcessMain.getInstance().getPriority(3), _aMonster);
        #endregion


        // Rewards, the first-meeting bonus and the first-clear labels are all read from this
        // result object.
        ProfileMultiParadeResult profileResult = ProfileSystem.m_profileJourneyResult as ProfileMultiParadeResult;


        //報酬を作る
        ZnUtils.StopLabel(_resultMc.getChildByName("rewardTitle1Mc"), "normal");
        // The three title clips are fixed to their labels in the same order as the slots
        // rewardGet1Mc to rewardGet3Mc.
        ZnUtils.StopLabel(_resultMc.getChildByName("rewardTitle2Mc"), "speed");
        ZnUtils.StopLabel(_resultMc.getChildByName("rewardTitle3Mc"), "noDeath");
        // Slots are keyed by reward kind, so kind 0 goes to rewardGet1Mc, kind 1 to rewardGet2Mc
        // and kind 2 to rewardGet3Mc.
        Dictionary<int, MultiBattleResultRewardItem> dicRewardItem = new Dictionary<int, MultiBattleResultRewardItem>(){
			{ 0, new MultiBattleResultRewardItem(_resultMc.getChildByName("rewardGet1Mc") as MovieClip)},
			{ 1, new MultiBattleResultRewardItem(_resultMc.getChildByName("rewardGet2Mc") as MovieClip)},
			{ 2, new MultiBattleResultRewardItem(_resultMc.getChildByName("rewardGet3Mc") as MovieClip)}
		};
        // The list keeps slot order, which is the order in which _phaseOpenReward staggers their
        // openings.
        _aRewardItem = new List<MultiBattleResultRewardItem>();
        _aRewardItem.Add(dicRewardItem[0]);
        _aRewardItem.Add(dicRewardItem[1]);
        _aRewardItem.Add(dicRewardItem[2]);

        //報酬をセルフに反映
        foreach (ProfileMultiQuestRewardItem profReward in profileResult.m_aReward)
        {
            // Any other kind is skipped here; kind 3 rewards belong to single players and are
            // collected per panel below. If two rewards share a kind, setupItem is called again on
            // the same slot.
            if (profReward.m_kind != 0 && profReward.m_kind != 1 && profReward.m_kind != 2)
            {
                continue;
            }
            MultiBattleResultRewardItem rewardItem = dicRewardItem[profReward.m_kind];
            rewardItem.setupItem(profReward);
        }

        //初出会いボーナス
        int nFirstMeetingBonus = profileResult.getTotalFirstPlayBonus();
        // A total of zero or below hides the whole clip. Otherwise the number is joined to message
        // 936, e.g. a total of 50 gives "50" followed by that message.
        if (nFirstMeetingBonus > 0)
        {
            string szNumText = nFirstMeetingBonus + MessageManager.getInstance().getMessage(936);
            TextControl.setText(_resultMc.getChildByTree("firstMeetingBonusMc.numMc.textDt"), szNumText, false, true);
        }
        else
        {
            _resultMc.getChildByName("firstMeetingBonusMc").visible = false;
        }

        //初クリアボーナス
        List<int> aRewardRankID = new List<int>() { 0, 1, 2 };
        // Rank ids 0, 1, 2 map to firstClear1Mc, firstClear2Mc, firstClear3Mc, each stopped on the
        // label the profile result picks for that rank.
        for (int i = 0; i < aRewardRankID.Count; i++)
        {
            int nRankID = aRewardRankID[i];
            String szLabel = profileResult.getFirstClearRewardLabel(nRankID);
            MovieClip mc = _resultMc.getChildByName("firstClear" + (i + 1) + "Mc") as MovieClip;
            ZnUtils.StopLabel(mc, szLabel);
        }

        //プレイヤー情報を作る
        _aPlayerInfo = new List<PlayerInfo>();
        // Always four panels; the PlayerInfo constructor hides each one, and only panels that
        // reach setInfo are shown, so with fewer players the rest stay hidden.
        for (int i = 0; i < 4; ++i)
        {
            PlayerInfo pInfo = new PlayerInfo(_resultMc.getChildByName("player" + (i + 1) + "Mc") as MovieClip, _cbInvite);
            _aPlayerInfo.Add(pInfo);
        }
        //プレイヤー情報にプレイヤーデータをセットする
        List<MultiRoomPlayer> aPlayer = _roomData.m_aPlayerData.OrderBy(a => a.m_playerId).ToList();
        // Counts players in ascending player-id order, so the nth player fills panel n. It still
        // advances when no monster matches, which leaves that panel hidden and keeps later players
        // in their own slots.
        int index = 0;
        aPlayer.ForEach((p) =>
        {
            //プレイヤーの得たものを連結
            List<ProfileMultiQuestRewardItem> aProfRewardItem = new List<ProfileMultiQuestRewardItem>();
            // Collects only kind 3 rewards whose m_hitMonsId equals this player's
            // m_battleUniqueId; PlayerInfo shows at most the first two.
            foreach (ProfileMultiQuestRewardItem profReward in profileResult.m_aReward)
            {
                if (profReward.m_kind != 3)
                {
                    continue;
                }
                if (profReward.m_hitMonsId != p.m_battleUniqueId)
                {
                    continue;
                }
                aProfRewardItem.Add(profReward);
            }

            // Finds the first monster whose profile belongs to this player id; with no match the
            // panel is not filled.
            MultiBattleMonster monsBattle = (_aMonster as ArrayList).OfType<MultiBattleMonster>().Where(a => (a.m_profMons as MultiProfileMonster).m_playerId == p.m_playerId).FirstOrDefault();
            if (monsBattle != null)
            {
                MultiProfileMonster monsProf = monsBattle.m_profMons as MultiProfileMonster;
                // A player counts as disconnected when their id is in the battle's captured
                // disconnect list; setInfo then shows the disconnect icon.
                bool bDisconnected = m_multiBattleParam.m_aCapturedDisconnectPlayerId.Contains(p.m_playerId) == true;
                // The first-play bonus is looked up by the monster's m_uniqId, not by the room
                // player's ids.
                _aPlayerInfo[index].setInfo(monsProf, p, index, aProfRewardItem, bDisconnected, profileResult.getFirstPlayBonusByUserId(monsBattle.m_uniqId));
            }

            // After the loop index equals the number of room players, and the blacklist button is
            // offered only when there is more than one: a solo room (1) gives false, a 3-player
            // room gives true.
            ++index;
        });

        //ブラックリストボタン出現するかどうかの判定
        _bBlackListButton = index > 1;

        //ランクアップ用意
        _rankup = new MultiBattleResultRankup(_resultMc.getChildByName("multiLvMc") as MovieClip);

        //ふきだし用意
        _balloonMc = ResourceManager.getInstance().createResource("ItmeExBalloonMc", m_swfPath);
        // The balloon stays hidden until _cbMouseMove finds a non-monster item under the pointer
        // during INPUT_WAIT.
        _balloonMc.visible = false;

        //ショートカット
        _shortCutMenu = new MonsterShortCutMenu();

        // Locks every button while the intro animations run; _controlInputWait unlocks them once
        // input is allowed.
        _updateButtonEnable(false);

        // Entering LOADING starts the resource and sound loads that _controlLoading then polls.
        _setPhase(_PHASE.LOADING);

    }

    /// <summary>
    /// 解放
    /// </summary>
    public void release()
    {
        // Teardown clears the invite target first, then releases the error notifier if a network
        // reply is still pending.
        _teamInvitePlayerInfo = null;
        if (null != _teamReceiveErrorNotifier)
        {
            _teamReceiveErrorNotifier.release();
        }
        _teamReceiveErrorNotifier = null;

        // The balloon is only detached if it was ever attached, which happens in _phaseOpen.
        if (_balloonMc != null && _balloonMc.parent != null)
        {
            _balloonMc.parent.removeChild(_balloonMc);
        }
        _balloonMc = null;

        if (_nextBtn != null)
        {
            // Each button is removed from ButtonManager before its own release, so the manager no
            // longer holds it.
            ButtonManager.getInstance().delButton(_nextBtn, true);
            _nextBtn.release();
            _nextBtn = null;
        }
        if (_blackListBtn != null)
        {
            ButtonManager.getInstance().delButton(_blackListBtn, true);
            _blackListBtn.release();
            _blackListBtn = null;
        }

        _battleParam = null;
        _roomData = null;
        _aMonster = null;

        // Reward slots and player panels release their own items; PlayerInfo.release also removes
        // its invite button from the manager.
        if (_aRewardItem != null)
        {
            _aRewardItem.ForEach((a) => { a.release(); });
            _aRewardItem = null;
        }
        if (_aPlayerInfo != null)
        {
            _aPlayerInfo.ForEach((a) => { a.release(); });
            _aPlayerInfo = null;
        }
        if (_blMainControl != null)
        {
            _blMainControl.release();
        }
        _blMainControl = null;

        _resultMc = null;
        // _baseMc is detached from its parent here, since addChild in _phaseOpen attached it to
        // this clip.
        if (_baseMc != null && _baseMc.parent != null)
        {
            _baseMc.parent.removeChild(_baseMc);
        }
        _baseMc = null;

        // Removes the mouse callbacks registered in _phaseOpen.
        InputManager.getInstance().delMouseCallback(this);
    }

    /// <summary>
    /// フェーズ変更
    /// </summary>
    protected virtual void _setPhase(_PHASE phase)
    {
        // The entry action runs only on a real change, so setting the current phase again does
        // nothing. NONE, OPEN_WAIT and END have no entry action.
        if (_phase != phase)
        {
            _phase = phase;
            switch (phase)
            {
                case _PHASE.LOADING: _phaseLoading(); break;
                case _PHASE.OPEN: _phaseOpen(); break;
                case _PHASE.OPEN_REWARD: _phaseOpenReward(); break;
                case _PHASE.OPEN_LUCK_BONUS: _phaseOpenLuckBonus(); break;
                case _PHASE.JINGLE_WAIT: _phaseJingleWait(); break;
                case _PHASE.RANK_UP: _phaseRankup(); break;
                case _PHASE.NET_TITLE_CHECK: _phaseNewTitleCheck(); break;
                case _PHASE.INPUT_WAIT: _phaseInputWait(); break;
                case _PHASE.MONSTER_STATUS: _phaseMonsterStatus(); break;
                case _PHASE.BLACKLIST: _phaseBlackList(); break;
                case _PHASE.TEAM_INVITE: _phaseTeamInvite(); break;
                case _PHASE.OUT: _phaseOut(); break;
            }
        }
    }

    /// <summary>
    /// 制御
    /// </summary>
    public virtual bool control()
    {
        // Runs the step of the current phase, then, whatever the phase, ticks the reward slots,
        // panels, shortcut menu and error notifier. A step that sets END still finishes this frame
        // and returns true; the next call returns false.
        switch (_phase)
        {
            case _PHASE.LOADING: _controlLoading(); break;
            case _PHASE.OPEN: _controlOpen(); break;
            case _PHASE.OPEN_REWARD: _controlOpenReward(); break;
            case _PHASE.OPEN_LUCK_BONUS: _controlOpenLuckBonus(); break;
            case _PHASE.JINGLE_WAIT: _controlJingleWait(); break;
            case _PHASE.RANK_UP: _controlRankup(); break;
            case _PHASE.NET_TITLE_CHECK: _controlNewTitleCheck(); break;
            case _PHASE.INPUT_WAIT: _controlInputWait(); break;
            case _PHASE.MONSTER_STATUS: _controlMonsterStatus(); break;
            case _PHASE.BLACKLIST: _controlBlackList(); break;
            case _PHASE.TEAM_INVITE: _controlTeamInvite(); break;
            case _PHASE.OUT: _controlOut(); break;

            // Returns before the shared ticks, so nothing animates after END.
            case _PHASE.END:
                return false;
        }

        //どの状態からでもControl実行
        if (_aRewardItem != null)
        {
            // Item animations advance in every phase, which lets opening, skipping and hovering
            // work no matter which phase started them.
            _aRewardItem.ForEach((a) => { a.control(); });
        }
        if (_aPlayerInfo != null)
        {
            _aPlayerInfo.ForEach((a) => { a.control(); });
        }

        if (_shortCutMenu != null)
        {
            _shortCutMenu.control();
        }

        if (null != _teamReceiveErrorNotifier)
        {
            _teamReceiveErrorNotifier.control();
        }

        return true;
    }

    /// <summary>
    /// フェーズ：ローディング
    /// </summary>
    protected virtual void _phaseLoading()
    {
        // Queues the profile swf and preloads the field BGM and the two item sound effects used by
        // the result items.
        ResourceManager.getInstance().load("Profile/UI_Profile.swf", null, null, false);

        //対戦フィールドのBGMのローディング
        AsSoundManager.getInstance().loadBgmResource(_battleParam.m_fieldInfo.m_bgmMain);

        //アイテム出現演出
        AsSoundManager.getInstance().loadSeResource(MultiBattleResultItem.ITEM_OPEN_SE_ID, false);
        //アイテム取得演出
        AsSoundManager.getInstance().loadSeResource(MultiBattleResultItem.ITEM_GET_SE_ID, false);
    }
    /// <summary>
    /// 制御：ローディング
    /// </summary>
    protected virtual void _controlLoading()
    {
        // Polled every frame; once the resource manager reports done, goes to OPEN if start()
        // already ran, else to OPEN_WAIT.
        if (ResourceManager.getInstance().isLoaded(string.Empty))
        {
            _setPhase(_bStart ? _PHASE.OPEN : _PHASE.OPEN_WAIT);
        }
    }

    /// <summary>
    /// フェーズ： 即最初
    /// </summary>
    protected virtual void _phaseOpen()
    {
        //描画開始
        ZnUtils.playLabel(_baseMc, "start");
        // The balloon is added after the base clip so it draws on top of the result items.
        addChild(_baseMc);
        addChild(_balloonMc);

        // Both buttons are registered while still disabled by _updateButtonEnable(false);
        // _controlInputWait enables them later.
        ButtonManager.getInstance().addButton(_nextBtn, 0, false);
        ButtonManager.getInstance().addButton(_blackListBtn, 0, false);

        // Mouse move, click and down callbacks start here; each handler checks the phase itself.
        InputManager.getInstance().addMouseCallback(this, 0, _cbMouseMove, _cbMouseClick, null, _cbMouseDown, 0);

        _startBBS();
    }
    /// <summary>
    /// 制御： 即最初
    /// </summary>
    protected virtual void _controlOpen()
    {
        // Waits for the opening animation to reach its "end" label, then starts the BGM, the
        // reward phase and the team BBS input.
        if (_baseMc.currentLabel == "end")
        {
            _playBgm();
            _setPhase(_PHASE.OPEN_REWARD);
            ProcessMain.getInstance().m_teamBBS.enable(true);
        }
    }

    /// <summary>
    /// フェーズ：報酬表示
    /// </summary>
    protected virtual void _phaseOpenReward()
    {
        // Only enabled slots take a delay. Start S = Calc15FrameRateTo(8), step I =
        // Calc15FrameRateTo(6): with slots 1 and 3 enabled, slot 1 waits S and slot 3 waits S+I,
        // since the disabled slot 2 adds nothing.
        int waitFrame = _OPEN_REWARD_ITEM_START_FRAME;
        _aRewardItem.ForEach((a) =>
        {
            if (a.m_bEnable == true)
            {
                a.openStart(waitFrame);
                waitFrame += _OPEN_REWARD_ITEM_INTERVAL_FRAME;
            }
        });
    }
    /// <summary>
    /// 制御：報酬表示
    /// </summary>
    protected virtual void _controlOpenReward()
    {
        // Checks all three slots, enabled or not, so each must report isOpenEnd before the panels
        // begin.
        if (_aRewardItem.All((a) => { return a.isOpenEnd(); }))
        {
            //次フェーズ
            _setPhase(_PHASE.OPEN_LUCK_BONUS);
        }
    }

    /// <summary>
    /// フェーズ：モテモテボーナス表示
    /// </summary>
    protected virtual void _phaseOpenLuckBonus()
    {
        // Panels open one at a time: only the first starts here, and _controlOpenLuckBonus starts
        // each next one as the previous one finishes.
        _playerInfoReadyCount = 0;
        if (_playerInfoReadyCount < _aPlayerInfo.Count)
        {
            _aPlayerInfo[_playerInfoReadyCount].openStart();
        }
    }
    /// <summary>
    /// 制御：モテモテボーナス表示
    /// </summary>
    protected virtual void _controlOpenLuckBonus()
    {
        // A hidden panel that never got setInfo has no bonus items, so openStart returns at once
        // and isOpenEnd is true, and the chain moves past it in the same step.
        if (_playerInfoReadyCount < _aPlayerInfo.Count && _aPlayerInfo[_playerInfoReadyCount].isOpenEnd())
        {
            ++_playerInfoReadyCount;
            if (_playerInfoReadyCount < _aPlayerInfo.Count)
            {
                _aPlayerInfo[_playerInfoReadyCount].openStart();
            }
        }

        // Moves on only when every panel, hidden ones included, reports finished.
        if (_aPlayerInfo.All((a) => { return a.isOpenEnd(); }))
        {
            _setPhase(_PHASE.JINGLE_WAIT);
        }
    }

    /// <summary>
    /// フェーズ：ジングル待ち
    /// </summary>
    protected virtual void _phaseJingleWait() { }
    /// <summary>
    /// 制御：ジングル待ち
    /// </summary>
    protected virtual void _controlJingleWait()
    {
        // Waits until the sound manager reports no ME playing before showing the rank-up.
        if (AsSoundManager.getInstance().isPlayMe() == false)
        {
            _setPhase(_PHASE.RANK_UP);
        }
    }

    /// <summary>
    /// ランクアップウインドゥ
    /// </summary>
    protected MultiBattleResultRankup _rankup;
    /// <summary>
    /// フェーズ：ランクアップ
    /// </summary>
    protected void _phaseRankup()
    {
        _rankup.start();
    }
    /// <summary>
    /// 制御：ランクアップ
    /// </summary>
    protected void _controlRankup()
    {
        if (_rankup == null)
        {
            _setPhase(_PHASE.INPUT_WAIT);
        }
        // _rankup.control() returns true once the rank-up display is done, which opens input.
        bool bEnd = _rankup.control();
        if (bEnd == true)
        {
            _setPhase(_PHASE.INPUT_WAIT);
        }
    }

    /// <summary>
    /// フェーズ：新しい称号が見つかったかどうかのチェック
    /// </summary>
    protected virtual void _phaseNewTitleCheck()
    {
        // Asks the profile manager to show any newly earned titles over this screen;
        // _controlNewTitleCheck waits for newTitleEnd.
        PlayerProfileManager.getInstance().openNewTitle(this, null);
    }
    /// <summary>
    /// 制御：新しい称号が見つかったかどうかのチェック
    /// </summary>
    protected virtual void _controlNewTitleCheck()
    {
        if (PlayerProfileManager.getInstance().newTitleEnd() == true)
        {
            //新しい称号を見つけると入力待ち
            _setPhase(_PHASE.INPUT_WAIT);
        }
    }

    /// <summary>
    /// フェーズ：入力待ち
    /// </summary>
    protected virtual void _phaseInputWait()
    {
        // Set on the first entry to INPUT_WAIT; no code shown here sets it back to false.
        m_bDisplayNews = true;
    }
    /// <summary>
    /// 制御：入力待ち
    /// </summary>
    protected virtual void _controlInputWait()
    {
        // Re-enables buttons every frame of INPUT_WAIT, which is how they return after the status
        // window, blacklist or invite flows disabled them; the blacklist and invite buttons still
        // follow their own flags.
        _updateButtonEnable(true);
    }

    /// <summary>
    /// ステータスウインドゥ
    /// </summary>
    protected void _phaseMonsterStatus()
    {
        // Locks the result buttons while the window is open; _touchMonster was set by _cbMouseDown
        // before the shortcut menu led here.
        _updateButtonEnable(false);

        _statusWindow = new MonsterStatusWindow(this, true);
        _statusWindow.open(_touchMonster, false, false, false, false, null, false, false, false, false, true);
    }
    /// <summary>
    /// 制御
    /// </summary>
    protected void _controlMonsterStatus()
    {
        // The window is driven every frame and, once closed, released and dropped before returning
        // to INPUT_WAIT.
        if (_statusWindow != null)
        {
            _statusWindow.control();
            if (_statusWindow.m_bClosed)
            {
                _statusWindow.release();
                _statusWindow = null;
                _setPhase(_PHASE.INPUT_WAIT);
            }
        }
    }

    /// <summary>
    /// フェーズ：ブラックリスト選択呼び出し
    /// </summary>
    protected void _phaseBlackList()
    {
        // The push is paired with the pop in _controlBlackList when the dialog ends.
        ButtonManager.getInstance().push();
        _blMainControl.open();
    }

    /// <summary>
    /// 制御：ブラックリスト選択呼び出し
    /// </summary>
    protected void _controlBlackList()
    {
        if (_blMainControl != null)
        {
            _blMainControl.control();
            // When the dialog ends, the button stays available only while sent entries are fewer
            // than the monster count minus one: with 4 monsters, sending 3 turns it off.
            if (_blMainControl.m_bEnd)
            {
                //すでに送ったら、出ないように
                _bBlackListButton = _blMainControl.m_sendedBlackListCount < _aMonster.Count - 1;

                ButtonManager.getInstance().pop();
                _setPhase(_PHASE.INPUT_WAIT);
            }
        }
    }

    /// <summary>
    /// フェーズ：チームお誘い
    /// </summary>
    protected void _phaseTeamInvite()
    {
        _updateButtonEnable(false);
        // Built from _teamInvitePlayerProfileInfo, which the pre-invite network reply filled in
        // _cbInvite.
        _teamInviteConfirmWindow = new TeamInviteConfirmWindow(this, _teamInvitePlayerProfileInfo);
        _teamInviteConfirmWindow.open();
    }
    /// <summary>
    /// 制御：チームお誘い
    /// </summary>
    protected void _controlTeamInvite()
    {
        _teamInviteConfirmWindow.control();
        if (_teamInviteConfirmWindow.m_bClosed == true)
        {
            // Leaving a team makes every panel uninvitable for the rest of this screen.
            if (_teamInviteConfirmWindow.m_bTeamOut == true)
            {
                // チーム解除したので全プレイヤーをお誘い不可にしておく
                _aPlayerInfo.ForEach((a) => { a.teamInvited(); });
            }
            // A sent invite disables only the panel whose button started the flow, so the same
            // player cannot be invited twice.
            if (_teamInviteConfirmWindow.m_bInvited == true)
            {
                // 当該プレイヤーにチーム申請したので再度お誘いできないようにしておく
                _teamInvitePlayerInfo.teamInvited();
            }

            // The window is released before the buttons come back, and INPUT_WAIT keeps them
            // enabled each frame.
            _teamInviteConfirmWindow.release();
            _teamInviteConfirmWindow = null;

            _updateButtonEnable(true);
            _setPhase(_PHASE.INPUT_WAIT);
        }
    }

    /// <summary>
    /// チーム受信エラーコールバック
    /// </summary>
    /// <param name="result"></param>
    protected void _cbNetInviteError(int result)
    {
        // Error path of the pre-invite request: drops the notifier, re-enables the input that
        // _cbInvite turned off, and returns to INPUT_WAIT without opening the confirm window.
        if (null != _teamReceiveErrorNotifier)
        {
            _teamReceiveErrorNotifier.release();
        }
        _teamReceiveErrorNotifier = null;

        InputManager.getInstance().inputEnable(true, 0);
        _updateButtonEnable(true);
        _setPhase(_PHASE.INPUT_WAIT);
    }

    /// <summary>
    /// チーム受信成功コールバック
    /// </summary>
    protected void _cbNetInviteSuccess()
    {
        // Success path: same cleanup, then TEAM_INVITE opens the confirm window; _phaseTeamInvite
        // disables the buttons again.
        if (null != _teamReceiveErrorNotifier)
        {
            _teamReceiveErrorNotifier.release();
        }
        _teamReceiveErrorNotifier = null;

        InputManager.getInstance().inputEnable(true, 0);
        _updateButtonEnable(true);
        _setPhase(_PHASE.TEAM_INVITE);
    }

    /// <summary>
    /// フェーズ：閉幕
    /// </summary>
    protected virtual void _phaseOut()
    {
        //閉幕演出開始
        ZnUtils.playLabel(_baseMc, "out");
        // Starts the closing animation and hides the balloon and the team BBS.
        _balloonMc.visible = false;

        ProcessMain.getInstance().m_teamBBS.enable(false).show(false);
    }
    /// <summary>
    /// 制御：閉幕
    /// </summary>
    protected virtual void _controlOut()
    {
        // Moves to END on the next frame; it does not wait for the "out" animation to finish.
        _setPhase(_PHASE.END);
    }

    /// <summary>
    /// 開始する
    /// </summary>
    public virtual void start()
    {
        // Called by the owner; while still loading, only the flag is set and _controlLoading reads
        // it when loading ends.
        _bStart = true;
        if (_phase == _PHASE.OPEN_WAIT)
        {
            _setPhase(_PHASE.OPEN);
        }
    }

    /// <summary>
    /// bgm再生
    /// </summary>
    protected virtual void _playBgm()
    {
        // Plays the field's main BGM that _phaseLoading preloaded.
        AsSoundManager.getInstance().playBgm(_battleParam.m_fieldInfo.m_bgmMain, 1000);
    }

    #region Callback
    /// <summary>
    /// 次へボタン押下
    /// </summary>
    protected void _cbClickNext(ButtonBase btn, AsPoint pt)
    {
        _updateButtonEnable(false);

        // The next button is removed from the manager at once so it cannot fire twice before OUT
        // ends.
        ButtonManager.getInstance().delButton(_nextBtn, true);
        _setPhase(_PHASE.OUT);
    }

    /// <summary>
    /// ブラックリスト選択
    /// </summary>
    private void _cbBlackListSelect(ButtonBase btn, AsPoint pos)
    {
        // Locks all buttons before the blacklist dialog opens; INPUT_WAIT unlocks them when the
        // dialog ends.
        _updateButtonEnable(false);
        _setPhase(_PHASE.BLACKLIST);
    }

    /// <summary>
    /// マウスクリック
    /// </summary>
    protected bool _cbMouseClick(pumpkin.events.CEvent e)
    {
        // モテモテボーナス表示スキップ
        if (_phase == _PHASE.OPEN_REWARD)
        {
            // A click during the reward opening skips the rewards, every panel and the rank-up at
            // once and jumps to JINGLE_WAIT.
            _aRewardItem.ForEach((a) => { a.skip(); });
            _aPlayerInfo.ForEach((a) => { a.skip(); });
            _rankup.skip();
            _setPhase(_PHASE.JINGLE_WAIT);
            return false;
        }
        else if (_phase == _PHASE.OPEN_LUCK_BONUS)
        {
            // A click while panels are opening skips the remaining panels and the rank-up the same
            // way.
            _aPlayerInfo.ForEach((a) => { a.skip(); });
            _rankup.skip();
            _setPhase(_PHASE.JINGLE_WAIT);
            return false;
        }
        else if (_phase == _PHASE.RANK_UP)
        {
            // A click during the rank-up also goes back to JINGLE_WAIT, whose control step returns
            // to RANK_UP, and that entry calls _rankup.start() again.
            _rankup.skip();
            _setPhase(_PHASE.JINGLE_WAIT);
        }

        return false;
    }
    /// <summary>
    /// マウス下げ
    /// </summary>
    protected bool _cbMouseDown(pumpkin.events.CEvent e)
    {
        //入力待ちのみ
        if (_phase != _PHASE.INPUT_WAIT)
        {
            return false;
        }

        // Hit-testing checks the three reward slots first, then each panel's bonus items; the
        // first hit wins and later panels are skipped once one is found.
        MouseEvent me = e as MouseEvent;

        MultiBattleResultItem targetItem = null;
        targetItem = _aRewardItem.FirstOrDefault((a) => { return a.isHit(me.stageX, me.stageY); });
        if (targetItem == null)
        {
            _aPlayerInfo.ForEach((PlayerInfo pInfo) =>
            {
                if (pInfo.m_aBonusItem == null || targetItem != null)
                {
                    return;
                }
                targetItem = pInfo.m_aBonusItem.FirstOrDefault((a) => { return a.isHit(me.stageX, me.stageY); });
            });
        }

        //モンスター
        if (targetItem != null && targetItem.getRewardType() == 4 && targetItem.getRewardMonster() != null)
        {
            _touchMonster = targetItem.getRewardMonster();
            _shortCutMenu.open(this, _cbOpenStatusWindow, true, MonsterShortCutMenu.OpenKind.STATUS);
        }

        return false;
    }

    /// <summary>
    /// マウス移動
    /// </summary>
    protected bool _cbMouseMove(pumpkin.events.CEvent e)
    {
        //入力待ちのみ
        if (_phase != _PHASE.INPUT_WAIT )
        {
            return false;
        }
        //念のため
        if (_balloonMc == null)
        {
            return false;
        }

        MouseEvent me = e as MouseEvent;

        // Same hit order as _cbMouseDown: reward slots first, then panel bonus items.
        MultiBattleResultItem targetItem = null;
        targetItem = _aRewardItem.FirstOrDefault((a) => { return a.isHit(me.stageX, me.stageY); });
        if (targetItem == null)
        {
            _aPlayerInfo.ForEach((PlayerInfo pInfo) =>
            {
                if ( pInfo.m_aBonusItem == null || targetItem != null)
                {
                    return;
                }
                targetItem = pInfo.m_aBonusItem.FirstOrDefault((a) => { return a.isHit(me.stageX, me.stageY); });
            });
        }

        //Monster以外
        if (targetItem != null && targetItem.getRewardType() != 4)
        {
            Vector2 pos = targetItem.getBalloonTargetPos();
            _balloonMc.x = pos.x;
            _balloonMc.y = pos.y;
            TextControl.setText(_balloonMc.getChildByTree("itemNameMc.textDt"), targetItem.getBalloonName(), false, true);
            TextControl.setText(_balloonMc.getChildByTree("explainTextMc.textDt"), targetItem.getBalloonMessage(), false, true);
            _balloonMc.visible = true;
        }
        else
        {
            _balloonMc.visible = false;
        }

        return false;
    }

    /// <summary>
    /// ショートカットメニュー:選択後にウインドゥ表示
    /// </summary>
    /// <param name="select"></param>
    protected void _cbOpenStatusWindow(int select)
    {
        // Only STATUS is handled; any other choice leaves the phase unchanged.
        switch ((MonsterShortCutMenu.OpenKind)select)
        {
            case MonsterShortCutMenu.OpenKind.STATUS:
                _setPhase(_PHASE.MONSTER_STATUS);
                break;
        }
    }
    #endregion

    /// <summary>
    /// 次へボタン制御
    /// </summary>
    /// <param name="enable"></param>
    protected void _nextBtnEnable(bool enable)
    {
        if (_nextBtn != null)
        {
            _nextBtn.enable(enable);
            // The button effect clip is shown only while the next button is enabled.
            _resultMc.getChildByName("btn_effect").visible = enable;
        }
    }
    /// <summary>
    /// ブラックリスト制御
    /// </summary>
    /// <param name="enable"></param>
    protected void _blackListBtnEnable(bool enable)
    {
        if (_blackListBtn != null)
        {
            // When blacklisting is not allowed the button is always hidden; otherwise it is
            // enabled only when the caller asks and _bBlackListButton is still true.
            if (_bUnableBlackList == true)
            {
                _blackListBtn.visibleAndEnable(false);
            }
            else
            {
                _blackListBtn.enable(_bBlackListButton && enable);
            }
        }
    }

    /// <summary>
    /// ボタン制御
    /// </summary>
    /// <param name="bEnable"></param>
    protected void _updateButtonEnable(bool bEnable)
    {
        // PlayerInfo.enable also checks each panel's own invite flag, so one true here does not
        // re-enable an already used invite.
        _nextBtnEnable(bEnable);
        _blackListBtnEnable(bEnable);
        if (_aPlayerInfo != null)
        {
            _aPlayerInfo.ForEach((a) => { a.enable(bEnable); });
        }
    }

    /// <summary>
    /// チームBBS開始
    /// </summary>
    protected void _startBBS()
    {
        // Starts the team BBS in its parade-result layout with a callback that does nothing, then
        // shows it; _controlOpen enables it after the opening.
        ProcessMain.getInstance().m_teamBBS.start(this, ButtonManager.getInstance(), ProcessMain.TeamBBSAdapter.DISP_TYPE.PARADE_RESULT,
            (bool bOpened) =>
            {
                //チームBBSメニューオープニング終了。
                return;
            }).show(true);
    }

    /// <summary>
    /// チーム申請イベント
    /// </summary>
    /// <param name="inquiryId"></param>
    /// <param name="info"></param>
    protected void _cbInvite(int inquiryId, PlayerInfo info)
    {
        // Locks the buttons and all input until the pre-invite reply arrives; the success and
        // error callbacks unlock them.
        _updateButtonEnable(false);
        InputManager.getInstance().inputEnable(false, 0);
        _teamInvitePlayerInfo = info;
        NetMediator.getInstance().request(new NetTaskTeamPreInvite((NetResult res) =>
        {
            // Each reply clears the previous profile and notifier first, so a stale profile never
            // reaches the confirm window.
            _teamInvitePlayerProfileInfo = null;
            if (null != _teamReceiveErrorNotifier)
            {
                _teamReceiveErrorNotifier.release();
            }
            _teamReceiveErrorNotifier = null;

            int result = AScomp.toInt(res.data["result"]);
            // The profile is built only when the reply carries one; otherwise
            // _teamInvitePlayerProfileInfo stays null.
            if (null != res.data["playerProfile"])
            {
                _teamInvitePlayerProfileInfo = new TeamInvitePlayerProfileInfo();
                _teamInvitePlayerProfileInfo.setData(res.data["playerProfile"] as Hashtable);
            }
            // The notifier gets the result code along with _cbNetInviteSuccess and
            // _cbNetInviteError, which decide between the confirm window and INPUT_WAIT.
            _teamReceiveErrorNotifier = new TeamReceiveErrorNotifier(result, this, _cbNetInviteSuccess, _cbNetInviteError, true);
        }, inquiryId));
    }

    #region 内部クラス
    /// <summary>
    /// プレイヤー情報
    /// </summary>
    protected class PlayerInfo
    {
        /// <summary>
        /// 自身のムービークリップ
        /// </summary>
        private MovieClip _baseMc;

        /// <summary>
        /// モテモテギフト獲得数で順番リストを作る
        /// </summary>
        private List<MultiBattleResultLuckBonusItem> _aBonusItem;

        /// <summary>
        /// 誘うボタン
        /// </summary>
        private ButtonBase _inviteButton;

        /// <summary>
        /// チームお誘い可能かどうか
        /// </summary>
        private bool _bCanInvite;

        /// <summary>
        /// チーム申請イベント用デリゲート
        /// </summary>
        private Action<int, PlayerInfo> _cbInvite;

        /// <summary>
        /// Panels start hidden; only setInfo makes one visible, so unused panels never show.
        /// </summary>
        public PlayerInfo(MovieClip baseMc, Action<int, PlayerInfo> cbInvite)
        {
            _baseMc = baseMc;
            _baseMc.visible = false;

            _cbInvite = cbInvite;
        }

        /// <summary>
        /// Null until setInfo runs; the mouse handlers and isOpenEnd test for that null.
        /// </summary>
        public List<MultiBattleResultLuckBonusItem> m_aBonusItem
        {
            get
            { return _aBonusItem; }
        }

        /// <summary>
        /// 解放
        /// </summary>
        public void release()
        {
            // Removes the invite button from the manager and drops the bonus items; the base clip
            // itself is not removed.
            _cbInvite = null;
            if (_inviteButton != null)
            {
                ButtonManager.getInstance().delButton(_inviteButton, true);
            }
            _inviteButton = null;

            if (_aBonusItem != null)
            {
                _aBonusItem.ForEach((a) => { a.release(); });
            }
            _aBonusItem = null;

            _baseMc = null;
        }

        /// <summary>
        /// 制御
        /// </summary>
        public void control()
        {
            // Ticks the bonus item animations; does nothing for panels that were never filled.
            if (_aBonusItem != null)
            {
                _aBonusItem.ForEach((a) => { a.control(); });
            }
        }

        /// <summary>
        /// 情報セットする
        /// </summary>
        /// <param name="monsProf"></param>
        /// <param name="index"></param>
        public void setInfo(MultiProfileMonster monsProf, MultiRoomPlayer roomPlayer, int index, List<ProfileMultiQuestRewardItem> aProfileRewardItem, bool bDisconnected, int firstPlayBonus)
        {
            // The panel label depends on whether the room shows team invites for this player.
            ZnUtils.StopLabel(_baseMc, roomPlayer.m_bDispTeamInvite ? "teamInvite" : "normal");

            //プレイヤー名
            TextControl.setText(_baseMc.getChildByTree("playerNameMc.textDt"), roomPlayer.m_name, false, true);
            //チーム名
            TextControl.setText(_baseMc.getChildByTree("teamNameMc.textDt"), roomPlayer.m_teamName, false, true);
            // The team name clip is shown only when the player has joined a team.
            _baseMc.getChildByTree("teamNameMc").visible = roomPlayer.m_bTeamJoined;
            //プレイヤーアイコン
            ZnUtils.StopLabel(_baseMc.getChildByName("playerNumIconMc"), (index + 1) + "p");
            //モンスター画像
            MonsterImageIcon monsIcon = new MonsterImageIcon(monsProf.m_speciesId);
            // The icon is sized to the height of the monsters container and masked by its child
            // mask clip.
            monsIcon.setIconSize((int)_baseMc.getChildByName("monsters").height);
            monsIcon.setPosition(0f, 0f);
            monsIcon.setParent(_baseMc.getChildByName("monsters") as MovieClip);
            monsIcon.setMask(_baseMc.getChildByTree("monsters.monstersMask"));
            //ステータス
            TextControl.setIdText(_baseMc.getChildByTree("statusLuckMc.textDt"), 2460, false, true);
            //値
            string strLuk = monsProf.m_totalLuk.ToString();
            // A partner luck value is shown as message 2461 instead of the number.
            if (monsProf.m_bPartnerLuk == true)
            {
                strLuk = MessageManager.getInstance().getMessage(2461);
            }
            TextControl.setText(_baseMc.getChildByTree("statusLuckMc.prevDt"), strLuk, false, true);

            //報酬作る
            _aBonusItem = new List<MultiBattleResultLuckBonusItem>();
            // Exactly two bonus slots; kind 3 rewards fill them in order.
            _aBonusItem.Add(new MultiBattleResultLuckBonusItem(_baseMc.getChildByName("bonusGet1Mc") as MovieClip));
            _aBonusItem.Add(new MultiBattleResultLuckBonusItem(_baseMc.getChildByName("bonusGet2Mc") as MovieClip));
            //モテモテボーナスをセットする
            int i = 0;
            aProfileRewardItem.ForEach((itemProf) =>
            {
                // Extra rewards are dropped: with three rewards only the first two show.
                if (i >= _aBonusItem.Count)
                {
                    return;
                }
                MultiBattleResultLuckBonusItem targetItem = _aBonusItem[i];
                targetItem.setupItem(itemProf);
                ++i;
            });
            //切断で取得なし
            if (bDisconnected == true)
            {
                // When disconnected, the "not got" text is hidden and the disconnect icon is
                // shown, even if the player has rewards.
                _baseMc.getChildByTree("notGetMc").visible = false;
                ZnUtils.StopLabel(_baseMc.getChildByTree("disconnectIconMc"), "stay");
            }
            //報酬なし
            else if (aProfileRewardItem.Count == 0)
            {
                // Reached only when not disconnected and no kind 3 reward matched this player.
                TextControl.setIdText(_baseMc.getChildByTree("notGetMc.textMc.textDt"), 2536, false, true);
            }

            //初会い勝利ボーナスなし
            if (firstPlayBonus <= 0)
            {
                // The first-meeting icon shows only for a bonus above zero.
                _baseMc.getChildByName("firstMeetingIconMc").visible = false;
            }

            //チームお誘いボタン
            if (roomPlayer.m_bCanTeamInvite == true)
            {
                // A click disables this button, then hands the caller roomPlayer.m_userId passed
                // through ZnUtils.str2hankaku and AScomp.toInt as the inquiry id.
                _bCanInvite = true;

                TextControl.setIdText(_baseMc.getChildByTree("teamInviteBtn.textMc.textDt"), 2766, false, true);  //「チームお誘い」
                _inviteButton = new ButtonBase(
                _baseMc.getChildByTree("teamInviteBtn"),
                (ButtonBase bb, AsPoint pos) =>
                {
                    _inviteButton.enable(false);
                    _cbInvite((int)AScomp.toInt(ZnUtils.str2hankaku(roomPlayer.m_userId)), this);
                });
                ButtonManager.getInstance().addButton(_inviteButton, 0, false);
                // Registered while disabled; it turns on only through enable(true) when
                // _bCanInvite is still set.
                _inviteButton.enable(false);
            }
            else
            {
                //押せないと元も子もないのでここで
                MovieClip inviteButton = _baseMc.getChildByName("teamInviteBtn") as MovieClip;
                // Players who cannot be invited get no button object, so enable() leaves those
                // panels alone.
                inviteButton.visible = false;
            }

            // The panel becomes visible only after all of its parts are set up.
            _baseMc.visible = true;
        }

        /// <summary>
        /// 表示開始
        /// </summary>
        public void openStart()
        {
            if (_aBonusItem == null)
            {
                return;
            }

            int waitFrame = _OPEN_LUCK_BONUS_ITEM_START_FRAME;
            _aBonusItem.ForEach((a) =>
            {
                if (a.m_bEnable == true)
                {
                    a.openStart(waitFrame);
                    waitFrame += _OPEN_LUCK_BONUS_ITEM_INTERVAL_FRAME;
                }
            });
        }
        /// <summary>
        /// 表示終了確認
        /// </summary>
        /// <returns></returns>
        public bool isOpenEnd()
        {
            // A panel with no bonus items counts as finished, which lets hidden panels pass
            // straight through the luck bonus phase.
            if (_aBonusItem == null || _aBonusItem.Count == 0)
            {
                return true;
            }
            return _aBonusItem.All((a) => { return a.isOpenEnd(); });
        }

        /// <summary>
        /// スキップ
        /// </summary>
        public void skip()
        {
            if (_aBonusItem != null)
            {
                _aBonusItem.ForEach((a) => { a.skip(); });
            }
        }

        /// <summary>
        /// 利用可能フラグ
        /// </summary>
        public void enable(bool bEnable)
        {
            if (null == _inviteButton)
            {
                //チームお誘いボタンが無い場合は静観
                return;
            }

            // The button is enabled only when both the request and _bCanInvite allow it.
            _inviteButton.enable(bEnable && _bCanInvite);
        }

        /// <summary>
        /// チームお誘い送信済みフラグ
        /// </summary>
        public void teamInvited()
        {
            // Clears the flag for good, so later enable(true) calls keep this panel's invite
            // button off.
            _bCanInvite = false;
            enable(false);
        }
    }
    #endregion
}
