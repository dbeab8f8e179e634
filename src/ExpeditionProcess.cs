/*
 * Drives the expedition screen as a phase state machine. `_setphase` stores the phase and runs its
 * one-time entry method, and `control()`, called every frame, runs the matching per-frame handler
 * and then ticks whichever sub-views currently exist. Top info arrives by network callback and
 * resources load once; the player then picks an expedition on `ExpeditionTop`, sends it through
 * `ExpeditionSendControler`, pays locally, triggers the lottery request, loads the scouted
 * monsters' assets and plays the direction, result and return scenes before top info is fetched
 * again. A money shortfall, a full box or a server error code opens a popup whose close callback
 * chooses the next phase. Closing wipes out, uploads the viewed-new log once, and `control()`
 * returns false once the END phase is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pumpkin.display;

/// <summary>
/// Implements ProcessMain's next-process listener so a pending viewed-new upload can hold up a
/// transition. Sub-views are created by a phase's entry method and released by its per-frame
/// handler when they report `m_bEnd`. Any that are still alive are released in `release()`.
/// </summary>
public class ExpeditionProcess : ProcessBase, ProcessMain.NextProcessEventListener
{
    /// <summary>
    /// Phase ids. `_setphase` and `control()` only compare them for equality, so the numeric gaps
    /// between groups have no effect in this class.
    /// </summary>
    private const int _PHASE_TOP_CONNECTION = 1;
    private const int _PHASE_RESOURCE_INIT = 2;
    private const int _PHASE_SCRIPT = 3;
    private const int _PHASE_TOP = 10;
    private const int _PHASE_TOP_RETURN_START = 11;
    private const int _PHASE_TOP_RETURN_RESULT = 12;
    private const int _PHASE_TOP_MONSTER_INFO = 15;
    private const int _PHASE_EXPEDITION_IN = 20;
    private const int _PHASE_EXPEDITION_USE_MONEY = 23;
    private const int _PHASE_EXPEDITION_INPUT = 24;
    private const int _PHASE_LOTTERY_CONNECTI = 30;
    private const int _PHASE_LOTTERY_RESOURCE_LOAD = 31;
    private const int _PHASE_SCOUT_DIRECT = 40;
    private const int _PHASE_SCOUT_RESULT = 41;
    private const int _PHASE_SCOUT_END = 42;
    private const int _PHASE_BOX_FULL = 50;
    private const int _PHASE_NO_MONEY = 51;
    private const int _PHASE_GEM_BUY = 60;
    private const int _PHASE_ADD_CARRIAGE = 61;
    private const int _PHASE_ERROR_EXPEDITION = 70;
    private const int _PHASE_CLOSE = 100;
    private const int _PHASE_END = 101;

    public const string EXPEDITION_PATH = "Expedition/UI_Expedition.swf";
    public const string ENTRANCE_PATH = "Expedition/Entrance.swf";
    public const string MEAT_ICON_GOLD_PATH = "item/Icon/meat_001s.png";
    public const string MEAT_ICON_GEM_PATH = "item/Icon/meat_003s.png";
    public const string MONSTER_ICON_PATH = "Monster/Slime.swf";

    /// <summary>
    /// Written only by `_setphase`, so an entry method that calls `_setphase` again leaves the
    /// later phase in place.
    /// </summary>
    private int _phase;
    /// <summary>
    /// -1 means no explicit target; `m_nextProcessId` then reports 100.
    /// </summary>
    private int _nextProcessId;
    /// <summary>
    /// True until the first `_phaseTop`, which uses it to run the start-up event script check once
    /// per process instance.
    /// </summary>
    private bool _bFirstScriptCheck;
    /// <summary>
    /// True while the script started in `_phaseScript` is running; `_controlScript` returns to the
    /// top phase as soon as it is false.
    /// </summary>
    private bool _bScriptBool;

    /// <summary>
    /// Result codes from the lottery response, reset to -1 before each request; a nonzero value in
    /// either routes to the error popup.
    /// </summary>
    private int _expeditionResultId;
    private int _bridgeResultId;

    private ExpeditionBackGround _expeditionBg;
    private ExpeditionStatsuBar _expeditionStatusBar;
    private ExpeditionTop _expeditionTop;
    private ExpeditionMainField _expeditionMainStart;
    private ExpeditionMainField _expeditionMainEnd;
    private ExpeditionSendControler _expeditionSendControl;
    private ExpeditionReturnControler _expeditionReturnControler;
    private ExpeditionDirect _expeditionDirect;
    private ExpeditionResultBase _expeditionResult;

    //monster infomation
    private ExpeditionProbSheet _monsterInfoList;

    /// <summary>
    /// Layer container created after resources load; every view is parented to one of its priority
    /// MovieClips, so no view can be built before `_controlResourceInit`.
    /// </summary>
    private PriorityExpedition _priority;

    //server communication result
    private List<BannerInfo> _aBannerInfo;
    /// <summary>
    /// Expedition list from the latest top-info response, replaced on every fetch; its first entry
    /// is the fallback page for the top screen.
    /// </summary>
    private List<ExpeditionInfoParam> _aExpeditionInfpParam;
    /// <summary>
    /// Selection made on the top screen, read by every phase from EXPEDITION_IN through SCOUT_END
    /// and cleared by `resetSelect` on each return to the top.
    /// </summary>
    private ExpeditionSelectInfo _selectInfo;
    
    //view logger
    private readonly ExpeditionViewLogger _viewLogger = new ExpeditionViewLogger();
    /// <summary>
    /// Set once the viewed-new log has been sent, so the request goes out at most once per process
    /// instance even if both `canNext` and `_phaseClose` ask for it.
    /// </summary>
    private bool _bIsSavedViewLogger;
    /// <summary>
    /// True while the viewed-new request is in flight; it blocks both `canNextContinue` and
    /// `_controlClose`.
    /// </summary>
    private bool _bViewedNewNetTaskWorking;
    
    /// <summary>
    /// Expedition the top screen reopens on; `resetSelect` leaves it alone, so returning keeps the
    /// player's page.
    /// </summary>
    private ExpeditionInfoParam _lastSelectedScoutInfo;

    //lottery
    private int _useCampaignId;
    /// <summary>
    /// Campaign values from the lottery response, -1 when absent, read only by
    /// `_shouldShowSSGetIcon`.
    /// </summary>
    private int _campaignGachaPlayCount;
    /// <summary>
    /// Monsters from the last lottery; exactly one entry selects the solo result view, any other
    /// count the multi view.
    /// </summary>
    private List<ExpeditionScoutData> _aScout;
    /// <summary>
    /// Monster swf paths loaded for the last lottery, unloaded when the return scene ends.
    /// </summary>
    private ArrayList _aSwfName;

    private MovieClip _mcDirect;

    private WindowYesNoWindow _infoWindowError;

    private HasMonsterFullWindow _monsterFullWindow;
    private WindowYesNoWindow _infoWindowMoneyNotEnough;

    /// <summary>
    /// Set when the first resource load completes, so later top-info responses skip straight to the
    /// top phase.
    /// </summary>
    private bool _bResourceInit;

    private ExpeditionInfoParam _selectMonsterInfo;

    private GemPurchaseRequest _gemRequestBase;

    //fade
    private Fade _fade;

    /// <summary>
    /// Set by the tutorial script command. It puts the top into tutorial mode, keeps the grand menu
    /// disabled and sends the process to 100 after one scout.
    /// </summary>
    protected bool _bExpeditionTutorial;
    private NewsEnableController _newsEnableController;

    private Gem _gemDetail;
    /// <summary>
    /// Swf paths of each expedition's first pickup monster, loaded in `_phaseResourceInit` and
    /// unloaded in `release()`.
    /// </summary>
    private List<string> _aFirstLoadPickupMonsterSwfNameList;

    /// <summary>
    /// The grand menu and the listener are set up before the top-info request is sent; the rest of
    /// the flow continues from that request's callback.
    /// </summary>
    public ExpeditionProcess()
    {
        _aScout = new List<ExpeditionScoutData>();
        _nextProcessId = -1;
        resetSelect();
        _lastSelectedScoutInfo = null;

        _aBannerInfo = new List<BannerInfo>();
        _aExpeditionInfpParam = new List<ExpeditionInfoParam>();
        _newsEnableController = new NewsEnableController();

        _bResourceInit = false;
        _bFirstScriptCheck = true;
        _bScriptBool = false;

        ProcessMain.getInstance().m_grandmenu.visible(true, null);
        ProcessMain.getInstance().addNextProcessEventListener(this);

        _setphase(_PHASE_TOP_CONNECTION);
    }

    public override int m_nextProcessId
    {
        // -1 is the unset marker. For example, the box-full "sell" choice stores 11, and that
        // value is reported instead of 100.
        get { return (_nextProcessId != -1) ? _nextProcessId : 100; }
    }

    public override int m_processId
    {
        get { return 54; }
    }

    /// <summary>
    /// Clears only per-selection state; `_lastSelectedScoutInfo` is left as is so the top screen
    /// can reopen on the same page.
    /// </summary>
    private void resetSelect()
    {
        _selectInfo = null;
        _selectMonsterInfo = null;
    }

    /// <summary>
    /// Listener hook. If unsaved viewed-new entries exist, it starts their upload and returns
    /// false. A later call returns true because `_bIsSavedViewLogger` is then set.
    /// </summary>
    public bool canNext()
    {
        if (_isNeedSave())
        {
            _saveViewedNew();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Stays false until the viewed-new request's callback clears the working flag.
    /// </summary>
    public bool canNextContinue()
    {
        return !_bViewedNewNetTaskWorking;
    }

    public override void release()
    {
        // Unloads the pickup monster swfs that `_phaseResourceInit` loaded.
        ResourceManager.getInstance().unloadArray(new ArrayList(_aFirstLoadPickupMonsterSwfNameList.ToArray()));

        string monsterResourceName = "Monster/" + ProfileMonsterSpeciesManager.getInstance()
            .getSpeciesData(445).m_swfName;
        // Clears the skip-unload flag set in `_phaseResourceInit` before unloading species 445's
        // swf.
        ResourceManager.getInstance().skipProcessUnload(monsterResourceName, false);
        ResourceManager.getInstance().unload(monsterResourceName);
        
        // News is disabled from the lottery request until the return scene; re-enabling it here
        // covers a process that ends in between.
        if (_newsEnableController != null) _newsEnableController.enableNews(true);
        _newsEnableController = null;
        if (_fade != null) _fade.release();
        _fade = null;
        if (_addCarriage != null) _addCarriage.release();
        _addCarriage = null;
        if (_gemRequestBase != null) _gemRequestBase.release();
        _gemRequestBase = null;
        if (_expeditionDirect != null) _expeditionDirect.release();
        _expeditionDirect = null;
        if (_infoWindowMoneyNotEnough != null) _infoWindowMoneyNotEnough.release();
        _infoWindowMoneyNotEnough = null;
        if (_monsterFullWindow != null) _monsterFullWindow.release();
        _monsterFullWindow = null;
        if (_infoWindowError != null) _infoWindowError.release();
        _infoWindowError = null;
        if (_expeditionResult != null) _expeditionResult.release();
        _expeditionResult = null;
        if (_expeditionSendControl != null) _expeditionSendControl.release();
        _expeditionSendControl = null;
        if (_expeditionReturnControler != null) _expeditionReturnControler.release();
        _expeditionReturnControler = null;
        if (_expeditionTop != null) _expeditionTop.release();
        _expeditionTop = null;
        if (_expeditionMainStart != null) _expeditionMainStart.release();
        _expeditionMainStart = null;
        if (_expeditionMainEnd != null) _expeditionMainEnd.release();
        _expeditionMainEnd = null;
        if (_monsterInfoList != null) _monsterInfoList.release();
        _monsterInfoList = null;
        if (_expeditionBg != null) _expeditionBg.release();
        _expeditionBg = null;
        if (_expeditionStatusBar != null) _expeditionStatusBar.release();
        _expeditionStatusBar = null;

        // The direction clip is detached from its parent before the reference is dropped.
        if (_mcDirect != null)
            if (_mcDirect.parent != null)
                _mcDirect.parent.removeChild(_mcDirect);
        _mcDirect = null;

        // The layer container is released after every view parented to it.
        if (_priority != null) _priority.release();
        _priority = null;

        base.release();
    }

    /// <summary>
    /// Entry actions run synchronously inside this call, so the caller's code after `_setphase`
    /// still executes. `_cbRecieveTopInfo` sets `_gemDetail` after choosing the phase, and
    /// `_gemDetail` is first read in `_controlResourceInit` on a later frame.
    /// </summary>
    private void _setphase(int phase)
    {
        _phase = phase;
        switch (_phase)
        {
            case _PHASE_TOP_CONNECTION :
                _phaseTopConnection();
                break;
            case _PHASE_RESOURCE_INIT:
                _phaseResourceInit();
                break;
            case _PHASE_SCRIPT:
                _phaseScript();
                break;
            case _PHASE_TOP :
                _phaseTop();
                break;
            case _PHASE_TOP_RETURN_START :
                _phaseTopReturnStart();
                break;
            case _PHASE_TOP_RETURN_RESULT :
                _phaseTopReturnResult();
                break;
            case _PHASE_TOP_MONSTER_INFO :
                _phaseTopMonsterInfo();
                break;
            case _PHASE_CLOSE :
                _phaseClose();
                break;
            case _PHASE_END :
                _phaseEnd();
                break;
            case _PHASE_EXPEDITION_IN :
                _phaseExpeditionIn();
                break;
            case _PHASE_EXPEDITION_USE_MONEY:
                _phaseExpeditionUseMoney();
                break;
            case _PHASE_EXPEDITION_INPUT :
                _phaseExpeditionInput();
                break;
            case _PHASE_LOTTERY_CONNECTI :
                _phaseLotteryConnect();
                break;
            case _PHASE_LOTTERY_RESOURCE_LOAD :
                _phaseLotteryResourceLoad();
                break;
            case _PHASE_SCOUT_DIRECT :
                _phaseScoutDirect();
                break;
            case _PHASE_SCOUT_RESULT :
                _phaseScoutResult();
                break;
            case _PHASE_SCOUT_END :
                _phaseScoutEnd();
                break;
            case _PHASE_BOX_FULL :
                _phaseBoxFull();
                break;
            case _PHASE_NO_MONEY :
                _phaseNoMoney();
                break;
            case _PHASE_GEM_BUY :
                _phaseGemBuy();
                break;
            case _PHASE_ADD_CARRIAGE :
                _stepAddCarriage();
                break;
            case _PHASE_ERROR_EXPEDITION:
                _phaseErrorExpedition();
                break;
        }
    }

    /// <summary>
    /// The phase handler runs first, so when a handler switches phase, the views created by the new
    /// entry method are ticked in the same frame by the common block below.
    /// </summary>
    public override bool control()
    {
        switch (_phase)
        {
            // Network-wait phases have no per-frame work; their callbacks advance the phase.
            case _PHASE_TOP_CONNECTION :
                break;
            case _PHASE_RESOURCE_INIT:
                _controlResourceInit();
                break;
            case _PHASE_TOP :
                _controlTop();
                break;
            case _PHASE_SCRIPT:
                _controlScript();
                break;
            case _PHASE_TOP_RETURN_START:
                _controlTopReturnStart();
                break;
            case _PHASE_TOP_RETURN_RESULT:
                _controlTopReturnResult();
                break;
            case _PHASE_TOP_MONSTER_INFO:
                _controlTopMonsterInfo();
                break;
            case _PHASE_CLOSE :
                _controlClose();
                break;
            case _PHASE_END:
                // END is the only case that returns false.
                return false;
            case _PHASE_EXPEDITION_IN:
                _controlExpeditionIn();
                break;
            case _PHASE_EXPEDITION_USE_MONEY:
                _controlExpeditionUseMoney();
                break;
            case _PHASE_EXPEDITION_INPUT:
                _controlExpeditionInput();
                break;
            case _PHASE_LOTTERY_CONNECTI:
                break;
            case _PHASE_LOTTERY_RESOURCE_LOAD:
                _controlLotteryResourceLoad();
                break;
            case _PHASE_SCOUT_DIRECT:
                _controlScoutDirect();
                break;
            case _PHASE_SCOUT_RESULT:
                _controlScoutResult();
                break;
            case _PHASE_SCOUT_END :
                _controlScoutEnd();
                break;
            case _PHASE_BOX_FULL :
                _controlBoxFull();
                break;
            case _PHASE_NO_MONEY :
                _controlNoMoney();
                break;
            case _PHASE_GEM_BUY :
                _controlGemBuy();
                break;
            case _PHASE_ADD_CARRIAGE :
                _controlAddCarriage();
                break;
            case _PHASE_ERROR_EXPEDITION:
                _controlErrorExpedition();
                break;
        }

        // `ExpeditionTop`, the probability sheet, the gem purchase and the add-carriage request
        // are not ticked here; their own phase handlers tick them.
        if (_expeditionStatusBar != null)
            _expeditionStatusBar.control();
        if (_expeditionMainStart != null)
            _expeditionMainStart.control();
        if (_expeditionMainEnd != null)
            _expeditionMainEnd.control();
        if (_expeditionSendControl != null)
            _expeditionSendControl.control();
        if (_expeditionReturnControler != null)
            _expeditionReturnControler.control();
        if (_expeditionResult != null)
            _expeditionResult.control();
        if (_expeditionDirect != null)
            _expeditionDirect.control();
        if (_fade != null)
            _fade.Control();


        return true;
    }

    /// <summary>
    /// Linear search by `m_id`; returns the first match, or null if none matches.
    /// </summary>
    private ExpeditionInfoParam _getExpeditionInfpParam(int id)
    {
        foreach (ExpeditionInfoParam exInfoParam in _aExpeditionInfpParam)
        {
            if (exInfoParam.m_id == id)
                return exInfoParam;
        }
        return null;
    }

    private void _phaseTopConnection()
    {
        // The response is handled in `_cbRecieveTopInfo`; `control()` does nothing while waiting.
        NetMediator.getInstance().request(new NetTaskExpeditionTopInfo(
            new ZnCallback.NetResultCallback(_cbRecieveTopInfo)));
    }

    private void _cbRecieveTopInfo(NetResult ret)
    {
        // Optional flag: absent means false, and the single value is copied into every expedition
        // entry.
        bool bDispMonsProb = false;
        if (ret.data.ContainsKey("bDispMonsProb"))
            bDispMonsProb = AScomp.toBoolean(ret.data["bDispMonsProb"]);

        //bunner
        _aBannerInfo = new List<BannerInfo>();
        // Both lists are rebuilt from scratch on every response, so a newly built `ExpeditionTop`
        // gets the fresh lists.
        foreach (Hashtable hashtableBanner in ret.data["aBanner"] as ArrayList)
        {
            var bannerInfo = new BannerInfo(string.Empty, string.Empty, string.Empty);
            bannerInfo.setInfo(hashtableBanner);
            _aBannerInfo.Add(bannerInfo);
        }

        // expedition
        _aExpeditionInfpParam = new List<ExpeditionInfoParam>();
        foreach (Hashtable hashtableExpedition in ret.data["aExpeditionInfo"] as ArrayList)
        {
            var expeditionInfoParam = new ExpeditionInfoParam();
            expeditionInfoParam.setInfo(hashtableExpedition);
            expeditionInfoParam.m_bDispMonsProbability = bDispMonsProb;
            _aExpeditionInfpParam.Add(expeditionInfoParam);
        }

        // The first response goes through resource loading; fetches after a scout or an error go
        // straight to the top.
        if (!_bResourceInit)
            _setphase(_PHASE_RESOURCE_INIT);
        else
            _setphase(_PHASE_TOP);

        // Gem detail is reverified on every response, but the status bar keeps the `Gem` object
        // from the response that preceded its creation.
        _gemDetail = new Gem(ret.data["gem"] as Hashtable);
        ProfileSystem.m_profileUser.verifyGemDetail(_gemDetail);
    }

    /// <summary>
    /// Only starts asynchronous loads; `_controlResourceInit` checks for completion each frame.
    /// </summary>
    private void _phaseResourceInit()
    {
        ResourceManager.getInstance().load(EXPEDITION_PATH);
        ResourceManager.getInstance().load(ENTRANCE_PATH);
        ResourceManager.getInstance().load(MEAT_ICON_GOLD_PATH);
        ResourceManager.getInstance().load(MEAT_ICON_GEM_PATH);

        string monsterResourceName = "Monster/" + ProfileMonsterSpeciesManager.getInstance()
            .getSpeciesData(445).m_swfName;
        ResourceManager.getInstance().load(monsterResourceName);
        // Flagged to skip process-level unloading; `release()` clears the flag and unloads it.
        ResourceManager.getInstance().skipProcessUnload(monsterResourceName, true);
        
        ResourceManager.getInstance().load(EffectMystify.getSwfPath());
        ResourceManager.getInstance().load(MCMonster.getShadowImagePath());

        AsSoundManager.getInstance().loadBgmResource(AsSoundManager.BgmList.BGM_BATTLE);
        AsSoundManager.getInstance().loadMeResource(AsSoundManager.MeList.ME_RESULT_GOOD);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_GRAB_EXTRACT);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_Mark_Caution);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_Mark_CalmDown);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_TREASUR_DROP);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.UI_STADIUM_REWARD);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_TS_CARGO_RUN);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_TS_CARGO_DASH);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_TS_CARGO_DEPARTURE);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_ITEM_DROP);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_ABILITY_RISING1);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_ABILITY_RISING2);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SeList.OBT_ABILITY_RISING3);

        _aFirstLoadPickupMonsterSwfNameList = new List<string>();
        // Only the first pickup monster of each expedition is preloaded. Expeditions without one
        // add nothing, so the list may be empty.
        _aExpeditionInfpParam.ForEach((a) => {
            if (a.m_aPickupMonsterStatus.Count > 0) {
                ExpeditionPickupMonsterStatus data = a.m_aPickupMonsterStatus.First();
                string swfPath = "Monster/" + data.m_status.m_profSpecies.m_swfName;
                _aFirstLoadPickupMonsterSwfNameList.Add(swfPath);
            }
        });
        ResourceManager.getInstance().loadArray(new ArrayList(_aFirstLoadPickupMonsterSwfNameList.ToArray()));
    }

    /// <summary>
    /// Once loads report done, builds the layer container, background, status bar and fade, then
    /// wipes in and starts the battle BGM before entering the top.
    /// </summary>
    private void _controlResourceInit()
    {
        if(ResourceManager.getInstance().isLoaded(string.Empty))
        {
            _priority = new PriorityExpedition();
            addChild(_priority);

            _expeditionBg = new ExpeditionBackGround(_priority.getPriorityMc(PriorityExpedition.PRIO_BG));
            _expeditionStatusBar = new ExpeditionStatsuBar(_priority.getPriorityMc(PriorityExpedition.PRIO_STATUS_BAR), _gemDetail);
            _fade = new Fade(_priority.getPriorityMc(PriorityExpedition.PRIO_FADE), 1f);

            ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);

            // Set before entering the top so later top-info responses skip this phase.
            _bResourceInit = true;
            AsSoundManager.getInstance().playBgm(AsSoundManager.BgmList.BGM_BATTLE);
            _setphase(_PHASE_TOP);
        }
    }

    /// <summary>
    /// The top and status bar must already exist here; `_phaseTop` builds the top before switching
    /// into this phase.
    /// </summary>
    private void _phaseScript()
    {
        _bScriptBool = false;

        // enable false
        _expeditionStatusBar.enable(false);
        _expeditionTop.enable(false);
        ProcessMain.getInstance().m_grandmenu.enable(false);

        // Event 1900 with an always-true trigger. If a script starts, command 346 is hooked so the
        // script can switch on tutorial mode; otherwise `_bScriptBool` stays false and the next
        // frame returns to the top.
        if (EventScriptManager.getInstance().checkStart
            (new ZnCallback.IntCallback(_cbEndEventScript), 1900,
            new EventScriptManager.TriggerCallbackFunc((eventId, aArg) => true), null))
        {
            EventScriptManager.getInstance().registerExternalCommandCallBack(
                346, _cbExpeditionTutorial);
            _bScriptBool = true;
        }
    }

    private void _controlScript()
    {
        // Keeps the top animating while the script plays.
        if (_expeditionTop != null)
            _expeditionTop.control();
        
        // Going back re-runs `_phaseTop`, which now sees `_bFirstScriptCheck` false and any
        // tutorial flag the script set.
        if (!_bScriptBool)
            _setphase(_PHASE_TOP);
    }

    /// <summary>
    /// Returns null to the script engine; its only effects are the tutorial flag and the disabled
    /// grand menu.
    /// </summary>
    protected EventScriptReturnObject _cbExpeditionTutorial(ArrayList aArg)
    {
        _bExpeditionTutorial = true;
        ProcessMain.getInstance().m_grandmenu.enable(false);
        return null;
    }

    protected virtual void _cbEndEventScript(int value)
    {
        // Unhooks command 346 and lets `_controlScript` return to the top.
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(346);
        _bScriptBool = false;
    }

    /// <summary>
    /// Reached from start-up, monster info, the script phase, returns and fetches. It reuses the
    /// top view if it still exists (after monster info or the script phase) and otherwise builds
    /// one from the current lists.
    /// </summary>
    private void _phaseTop()
    {
        // Fades in only when a fade is currently shown, as after the return scene or the send
        // screen.
        if (_fade.IsFadeShow())
            _fade.FadeIn(3);

        resetSelect();

        if (_expeditionTop == null)
        {
            _expeditionTop = new ExpeditionTop(_priority.getPriorityMc(PriorityExpedition.PRIO_MAIN),
                _aExpeditionInfpParam, _aBannerInfo, _cbTopExpeditionSelected, _cbTopSelectedMonsterInfo,
                _cbViewedNew, _cbHeldAfterPublished);
        }
        else
        {
            _expeditionTop.enable(true);
            _expeditionTop.reset();
        }

        // tutorial
        if (_bExpeditionTutorial)
        {
            _expeditionTop.changeTutorialMode();
        }

        _expeditionTop.m_bTutorial = _bExpeditionTutorial;
        _expeditionStatusBar.m_bTutorial = _bExpeditionTutorial;
        _expeditionStatusBar.enable(true);
        // Falls back to the first expedition when nothing has been selected yet.
        _expeditionTop.initialMoveScoutPage(_lastSelectedScoutInfo ?? _aExpeditionInfpParam.First());

        ProcessMain.getInstance().m_grandmenu.enable(!_bExpeditionTutorial);

        // First entry only: switch to the script phase after the top exists, since `_phaseScript`
        // disables it.
        if (_bFirstScriptCheck)
        {
            _bFirstScriptCheck = false;
            _setphase(_PHASE_SCRIPT);
        }
    }

    private void _controlTop()
    {
        _expeditionTop.control();

        // The return button takes priority over a finished top; the return target comes from
        // ProcessMain.
        if (_expeditionStatusBar.m_bReturn)
        {
            _nextProcessId = ProcessMain.getInstance().getReturnProecessId();
            _setphase(_PHASE_CLOSE);
            return;
        }

        // next expedition phase
        if (_expeditionTop.m_bEnd)
        {
            // The top view is released before sending, and `_phaseTop` rebuilds it on the way
            // back.
            _expeditionTop.release();
            _expeditionTop = null;
            _setphase(_PHASE_EXPEDITION_IN);
        }
    }

    /// <summary>
    /// Closing starts the top's exit; `_controlTop` moves on when the top reports `m_bEnd`.
    /// </summary>
    private void _cbTopExpeditionSelected(ExpeditionSelectInfo selectInfo)
    {
        _selectInfo = selectInfo;
        _expeditionTop.close();
        _lastSelectedScoutInfo = _selectInfo.m_info;
    }

    /// <summary>
    /// Opens the probability popup without releasing the top, and remembers the expedition so its
    /// page is kept.
    /// </summary>
    private void _cbTopSelectedMonsterInfo(ExpeditionInfoParam info)
    {
        _selectMonsterInfo = info;
        _expeditionTop.reset();

        _lastSelectedScoutInfo = info;

        _setphase(_PHASE_TOP_MONSTER_INFO);
    }

    private void _cbViewedNew(ExpeditionViewedInfo viewed)
    {
        // Only recorded here; the log is uploaded once, from `canNext` or `_phaseClose`.
        _viewLogger.add(viewed);
    }

    private void _cbHeldAfterPublished(ExpeditionInfoParam held)
    {
        _viewLogger.addHeld(held);
    }

//------------------------------reutrn-----------------------

    private void _phaseTopReturnStart()
    {
        // Backs out of the send screen by closing both views. This is also the exit for the money,
        // box-full, gem-purchase and add-carriage popups, which all appear while these views still
        // exist.
        _expeditionMainStart.close();
        _expeditionSendControl.close();
    }

    private void _controlTopReturnStart()
    {
        // Waits on the main field alone, then releases both it and the send controller.
        if (_expeditionMainStart.m_bEnd)
        {
            _expeditionMainStart.release();
            _expeditionMainStart = null;
            _expeditionSendControl.release();
            _expeditionSendControl = null;
            _setphase(_PHASE_TOP);
        }
    }

    private void _phaseTopReturnResult()
    {
        // Fades in after the return scene.
        if (_fade.IsFadeShow())
            _fade.FadeIn(3);
    }

    private void _controlTopReturnResult()
    {
        // Fetches top info again on the next frame, so the list reflects the finished scout.
        _setphase(_PHASE_TOP_CONNECTION);
    }

    //-------------------------monster info-------------------------

    private void _phaseTopMonsterInfo()
    {
        // Top and status bar are disabled behind the popup; `_phaseTop` re-enables both when the
        // popup ends.
        _expeditionStatusBar.enable(false);
        _expeditionTop.enable(false);

        ExpeditionInfoParam param = _selectMonsterInfo;
        // The sheet is built from the expedition chosen in `_cbTopSelectedMonsterInfo`.
        _monsterInfoList = new ExpeditionProbSheet(_priority.getPriorityMc(PriorityExpedition.PRIO_POPUP), param);
    }

    private void _controlTopMonsterInfo()
    {
        if (_monsterInfoList != null)
        {
            _monsterInfoList.control();
            if (_monsterInfoList.isEnd())
            {
                _monsterInfoList.release();
                _monsterInfoList = null;
                _setphase(_PHASE_TOP);
            }
        }
    }

    //------------------------expedition in--------------------

    private void _phaseExpeditionIn()
    {
        //mc
        _expeditionMainStart = new ExpeditionMainField(_priority.getPriorityMc(PriorityExpedition.PRIO_MAIN),
            _selectInfo.m_info, 1);
        // The send controller shares the main field and the fade. Its `m_bSend` flag starts the
        // payment checks, and its `m_bEnd` flag ends the input phase.
        _expeditionSendControl = new ExpeditionSendControler(
            _priority,
            _expeditionMainStart,
            _selectInfo,
            _selectInfo.m_timesType, _fade);

        ProcessMain.getInstance().m_grandmenu.enable(false);
    }

    /// <summary>
    /// Checks run in order, money first and then box space, so a player short on money never sees
    /// the box-full popup.
    /// </summary>
    private void _controlExpeditionIn()
    {
        if (_expeditionStatusBar.m_bReturn)
        {
            _setphase(_PHASE_TOP_RETURN_START);
            return;
        }

        if (_expeditionSendControl.m_bSend)
        {
            // The status bar is disabled for every branch below; `_phaseTop` turns it back on.
            _expeditionStatusBar.enable(false);

            if (!_checkUseMoneyOk(_selectInfo))
            {
                _setphase(_PHASE_NO_MONEY);
                return;
            }
            
            if (HasMonsterFullWindow.isMonsterFull())
            {
                _setphase(_PHASE_BOX_FULL);
                return;
            }

            _setphase(_PHASE_EXPEDITION_USE_MONEY);
        }
    }

    /// <summary>
    /// Returns true when the selection is purchasable. Otherwise it builds the matching popup,
    /// whose close callback picks the next phase, and returns false; the caller then parks in
    /// NO_MONEY.
    /// </summary>
    private bool _checkUseMoneyOk(ExpeditionSelectInfo selectInfo)
    {
        if (_selectInfo.isPurchasable()) return true;

        switch (_selectInfo.m_selectedPayment)
        {
            case UseMoneyType.GEM:
                // A gem shortfall offers a yes/no choice; yes leads to gem purchase.
                _infoWindowMoneyNotEnough = new WindowYesNoWindow(
                    new WindowYesNoWindowConfig()
                    .addTitle(1469)
                    .addTexts(new[] { 1471 })
                    .addYesNoButton(1472, 3)
                    .addClosedCallback(_cbCloseGemNotEnough));
                return false;
            case UseMoneyType.GOLD:
                _infoWindowMoneyNotEnough = new WindowYesNoWindow(
                    new WindowYesNoWindowConfig()
                    .addTexts(new[] { 1468 })
                    .addCloseButton(10)
                    .addClosedCallback(_cbCloseGoldNotEnough));
                return false;
            case UseMoneyType.CAMPAIGN_TICKET:
                string message = MessageManager.getInstance().getMessage(1470);
                // Replaces the `/item/` placeholder in the message with the required item's name.
                message = message.Replace("/item/", ProfileSystem.m_pItemDataManager.getItemNameFromId(
                    _selectInfo.m_info.m_needItemCategory,
                    _selectInfo.m_info.m_needItemId));
                // Shares the gold close handler, so it also backs out to the top.
                _infoWindowMoneyNotEnough = new WindowYesNoWindow(
                    new WindowYesNoWindowConfig()
                    .addTexts(new[] { message })
                    .addCloseButton(10)
                    .addClosedCallback(_cbCloseGoldNotEnough)); // same
                return false;
        }

        return false;
    }

    /// <summary>
    /// Gem (both the total and the detail) or gold is deducted locally by `totalPrice()`, and only
    /// when the selection is purchasable. Campaign tickets change nothing here.
    /// </summary>
    private void _phaseExpeditionUseMoney()
    {
        switch (_selectInfo.m_selectedPayment)
        {
            case UseMoneyType.GEM:
                if (_selectInfo.isPurchasable())
                {
                    ProfileSystem.m_profileUser.useGem(_selectInfo.totalPrice());
                    ProfileSystem.m_profileUser.useGemDetail(_selectInfo.totalPrice());
                }
                break;
            case UseMoneyType.GOLD:
                if (_selectInfo.isPurchasable())
                    ProfileSystem.m_profileUser.m_gold -= _selectInfo.totalPrice();
                break;
            case UseMoneyType.CAMPAIGN_TICKET:
                break;
        }
    }

    private void _controlExpeditionUseMoney()
    {
        // Waits until both the gold and gem animations report done before the pull input starts.
        if (ProcessMain.getInstance().isAnimDoneGold() &&
            ProcessMain.getInstance().isAnimDoneGem())
            _setphase(_PHASE_EXPEDITION_INPUT);
    }

    private void _phaseExpeditionInput()
    {
        // Switches the existing send controller into its pull mode.
        _expeditionSendControl.setPullMode();
    }

    private void _controlExpeditionInput()
    {
        // Send views are released before the lottery request, so none of them exist during the
        // result scenes.
        if (_expeditionSendControl.m_bEnd)
        {
            _expeditionMainStart.release();
            _expeditionMainStart = null;
            _expeditionSendControl.release();
            _expeditionSendControl = null;
            _setphase(_PHASE_LOTTERY_CONNECTI);
        }
    }

    //-----------------------lottery---------------------

    private void _phaseLotteryConnect()
    {
        // -1 marks no response yet; the callback overwrites both.
        _expeditionResultId = -1;
        _bridgeResultId = -1;

        // News stays disabled through the scout scenes and is enabled again in `_phaseScoutEnd` or
        // `release()`.
        _newsEnableController.enableNews(false);

        ExpeditionInfoParam param = _selectInfo.m_info;
        // Sends the selected expedition with its repeat flag, campaign id and payment bit.
        NetMediator.getInstance().request(new NetTaskExpeditionLottery(
            _cbLottery,
            param,
            _selectInfo.m_bRepert,
            _selectInfo.getUseCampaignId(),
            _selectInfo.getPaymentBit()));
    }

    private void _cbLottery(NetResult ret)
    {
        ASutil.ReleaseMemory();

        Hashtable ht = ret.data;

        _bridgeResultId = AScomp.toInt(ht["bridgeResult"]);
        _expeditionResultId = AScomp.toInt(ht["expeditionResult"]);

        // On a nonzero bridge or expedition result, gem total, gem detail and gold are resynced
        // from the response and the error popup opens; no monsters are added.
        if (_bridgeResultId != 0 || _expeditionResultId != 0)
        {
            Gem gemInfo = new Gem(ret.data["gem"] as Hashtable);
            ProfileSystem.m_profileUser.verifyGemDetail(gemInfo);
            ProfileSystem.m_profileUser.verifyGem(gemInfo.m_total);
            ProfileSystem.m_profileUser.m_gold = AScomp.toInt(ht["gold"]);
            _setphase(_PHASE_ERROR_EXPEDITION);
            return;
        }

        // campaign consumption
        _useCampaignId = -1;
        if (ht["campaignId"] != null)
        {
            _useCampaignId = AScomp.toInt(ht["campaignId"]);
        }

        _campaignGachaPlayCount = -1;
        if (ht["campaignCount"] != null)
        {
            _campaignGachaPlayCount = AScomp.toInt(ht["campaignCount"]);
        }

        _aScout = new List<ExpeditionScoutData>();
        ArrayList aList = ht["aScout"] as ArrayList;
        // Each scouted monster is added to the profile as soon as it is parsed, before any scene
        // plays.
        if (aList.Count > 0)
        {
            //view
            ExpeditionInfoParam viewParam = _selectInfo.m_info;

            foreach (Hashtable hashtable in aList)
            {
                ExpeditionScoutData scoutData = new ExpeditionScoutData(hashtable);
                scoutData.m_bDispLucky = _isDispLucky(viewParam, scoutData.m_monster);
                _aScout.Add(scoutData);
                ProfileSystem.m_profileUser.addMonster(hashtable["mons"] as Hashtable);
            }
        }

        _setphase(_PHASE_LOTTERY_RESOURCE_LOAD);
    }

    /// <summary>
    /// Lucky when the monster's rank is among the expedition's highest rank entries (the top two,
    /// or the top one when `m_type` is 1), or when `compareDetailCost` is negative. Example: ranks
    /// 3,5,4,5 sort to 5,5,4,3, so the top two entries are 5 and 5; only rank 5 counts and rank 4
    /// does not.
    /// </summary>
    protected bool _isDispLucky(ExpeditionInfoParam param, ProfileMonster profileMonster)
    {
        List<int> aDispRank = new List<int>();
        foreach (ExpeditionAppearanceRank rank in param.m_aRank) aDispRank.Add(rank.m_rank);
        aDispRank.Sort();
        aDispRank.Reverse();

        if (param.m_type != 1)
        {
            if (aDispRank.Count > 2)
                aDispRank.RemoveRange(2, aDispRank.Count - 2);
        }
        else
        {
            if (aDispRank.Count > 1)
                aDispRank.RemoveRange(1, aDispRank.Count - 1);
        }

        ArrayList aDispRankArr = new ArrayList(aDispRank);
        // `AScomp.indexOf` looks for the rank in the trimmed list; -1 means it is absent.
        bool bLuckyByRank =
            AScomp.indexOf(aDispRankArr, profileMonster.m_rank) == -1 ? false : true;

        bool bLuckyByCost = profileMonster.compareDetailCost() < 0 ? true : false;

        return bLuckyByRank || bLuckyByCost;
    }

    private void _phaseLotteryResourceLoad()
    {
        // The indicator stays up until `_controlLotteryResourceLoad` sees the loads finish.
        CommonIndicator.getInstance().show();

        _aSwfName = new ArrayList();
        ResourceManager.getInstance().loadArray(new ArrayList(MonsterStatusWindow.getResourcePathArray()));
        ResourceManager.getInstance().loadArray(MCMonsterIconProf.getSwfPath());

        // One path per scout, so the same species appears once for each time it was drawn.
        foreach (ExpeditionScoutData data in _aScout)
        {
            ProfileMonsterSpecies species
                = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(data.m_monster.m_speciesId);
            _aSwfName.Add("Monster/" + species.m_swfName);
        }

        // An empty scout list loads no monster swfs.
        if (_aSwfName.Count > 0)
            ResourceManager.getInstance().loadArray(_aSwfName);
    }

    private void _controlLotteryResourceLoad()
    {
        if (ResourceManager.getInstance().isLoaded(string.Empty))
        {
            CommonIndicator.getInstance().hide();
            _setphase(_PHASE_SCOUT_DIRECT);
        }
    }

    private void _phaseScoutDirect()
    {
        // Highest appearance rank of the expedition, or 0 when it lists no ranks, passed to the
        // direction view.
        int maxRank = 0;
        ExpeditionInfoParam param = _selectInfo.m_info;
        foreach (ExpeditionAppearanceRank rank in param.m_aRank)
            if (rank.m_rank > maxRank) maxRank = rank.m_rank;

        _expeditionDirect = new ExpeditionDirect(_priority.getPriorityMc(PriorityExpedition.PRIO_POPUP),
                                                 _selectInfo, _aScout, maxRank);
    }

    private void _controlScoutDirect()
    {
        if (_expeditionDirect.m_bEnd)
        {
            _expeditionDirect.release();
            _expeditionDirect = null;
            _setphase(_PHASE_SCOUT_RESULT);
        }
    }

    private void _phaseScoutResult()
    {
        // Exactly one scout uses the solo view, whose opened callback may start an event script.
        // Any other count uses the multi view, with both layers set to the popup layer and the SS
        // icon flag.
        if (_aScout.Count == 1)
        {
            _expeditionResult = new ExpeditionResultSolo(
                _priority.getPriorityMc(PriorityExpedition.PRIO_POPUP),
                _aScout[0],
                _cbResultOpened);
        }
        else
        {
            _expeditionResult = new ExpeditionResultMany(_priority.getPriorityMc(PriorityExpedition.PRIO_POPUP),
                                                         _priority.getPriorityMc(PriorityExpedition.PRIO_POPUP),
                                                         _aScout, _shouldShowSSGetIcon());
        }
    }

    private void _controlScoutResult()
    {
        if (_expeditionResult.isEnd())
        {
            _expeditionResult.release();
            _expeditionResult = null;
            _setphase(_PHASE_SCOUT_END);
        }
    }

    /// <summary>
    /// True for campaign id 1, or for id 2 when the play count is exactly 5. Example: id 2 with
    /// count 4 gives false, and -1 (no campaign) always gives false.
    /// </summary>
    private bool _shouldShowSSGetIcon()
    {
        if (_useCampaignId == 1) return true;
        if (_useCampaignId == 2 && _campaignGachaPlayCount == 5)
        {
            return true;
        }

        return false;
    }

    private void _cbResultOpened()
    {
        // Tries event script 1902. If it starts, `_cbEndResultEventScript` runs when it finishes;
        // otherwise it runs at once with 0.
        if (EventScriptManager.getInstance().
            checkStart(new ZnCallback.IntCallback(_cbEndResultEventScript), 1902,
            new EventScriptManager.TriggerCallbackFunc((eventId, aArg) => true), null))
        {
            return;
        }
        _cbEndResultEventScript(0);
    }

    protected virtual void _cbEndResultEventScript(int value)
    {
        // Reached from `_cbResultOpened`, which only the solo view is given.
        var exResultSolo = _expeditionResult as ExpeditionResultSolo;
        exResultSolo.scriptEnd();
    }

    private void _phaseScoutEnd()
    {
        // Re-enables news and builds the return scene: a main field in mode 2, driven by a return
        // controller over the scouted monsters.
        _newsEnableController.enableNews(true);

        if (_fade.IsFadeShow())
            _fade.FadeIn(3);

        _expeditionMainEnd = new ExpeditionMainField(_priority.getPriorityMc(PriorityExpedition.PRIO_MAIN),
            _selectInfo.m_info, 2);
        _expeditionReturnControler = new ExpeditionReturnControler(_expeditionMainEnd, _aScout);
    }

    private void _controlScoutEnd()
    {
        // The `m_bCloseing` check keeps `close` from being called every frame after the return
        // controller finishes.
        if (!_expeditionMainEnd.m_bCloseing &&
            _expeditionReturnControler.m_bEnd)
        {
            _expeditionMainEnd.close();
        }

        if (_expeditionMainEnd.m_bEnd)
        {
            _expeditionMainEnd.release();
            _expeditionMainEnd = null;
            _expeditionReturnControler.release();
            _expeditionReturnControler = null;

            // Unloads only the monster swfs; `_aSwfName` is nulled here only when it was
            // non-empty.
            if (_aSwfName.Count > 0)
            {
                ResourceManager.getInstance().unloadArray(_aSwfName);
                _aSwfName = null;
            }

            // A tutorial run leaves the process (id 100) after one scout; otherwise top info is
            // fetched again.
            if (_bExpeditionTutorial)
            {
                _nextProcessId = 100;
                _setphase(_PHASE_CLOSE);
            }
            else
            {
                _setphase(_PHASE_TOP_RETURN_RESULT);
            }
        }
    }

//-----------------------error-----------------------
    private void _phaseBoxFull()
    {
        _expeditionStatusBar.enable(false);

        MessageManager messageManager = MessageManager.getInstance();
        string message = string.Empty;

        // The message depends on expedition `m_type` (2 or 1) and on single versus repeat; any
        // other type leaves it empty.
        switch (_selectInfo.m_info.m_type)
        {
            case 2:
                message = _selectInfo.m_timesType == ExpeditionScoutTimesType.Repeat
                    ? messageManager.getMessage(1442)
                    : messageManager.getMessage(1441);
                break;
            case 1:
                message = _selectInfo.m_timesType == ExpeditionScoutTimesType.Repeat
                    ? messageManager.getMessage(1444)
                    : messageManager.getMessage(1443);
                break;
        }
        // Line breaks are stripped before the text is handed to the window.
        message = message.Replace("\r", string.Empty).Replace("\n", string.Empty);

        _monsterFullWindow = new HasMonsterFullWindow(_cbCloseBoxFullPopup, message);
    }

    /// <summary>
    /// Choices are checked in a fixed order (extend box, synthesis to process 24, sale to process
    /// 11, close), and the first true flag wins.
    /// </summary>
    private void _cbCloseBoxFullPopup(bool wasExtendBox, bool wasSynthe, bool wasSell, bool wasClose)
    {
        _monsterFullWindow.release();
        _monsterFullWindow = null;
        if (wasExtendBox)
        {
            _setphase(_PHASE_ADD_CARRIAGE);
            return;
        }

        if (wasSynthe)
        {
            _nextProcessId = 24;
            _setphase(_PHASE_CLOSE);
            return;
        }

        if (wasSell)
        {
            _nextProcessId = 11;
            _setphase(_PHASE_CLOSE);
            return;
        }

        if (wasClose)
            _setphase(_PHASE_TOP_RETURN_START);
    }

    /// <summary>
    /// Box-full, no-money and error phases have no per-frame work; their popups' close callbacks
    /// move the phase on.
    /// </summary>
    private void _controlBoxFull()
    {
    }

    /// <summary>
    /// Entered after `_checkUseMoneyOk` has already opened the popup.
    /// </summary>
    private void _phaseNoMoney()
    {
    }

    private void _controlNoMoney()
    {
    }

    /// <summary>
    /// Gold and campaign-ticket shortfalls both end here and back out to the top.
    /// </summary>
    private void _cbCloseGoldNotEnough(WindowYesNoWindow wnd)
    {
        _infoWindowMoneyNotEnough.release();
        _infoWindowMoneyNotEnough = null;
        _setphase(_PHASE_TOP_RETURN_START);
    }

    private void _cbCloseGemNotEnough(WindowYesNoWindow wnd)
    {
        // The answer is read before the window is released.
        bool wasYes = _infoWindowMoneyNotEnough.m_bWasYes;

        _infoWindowMoneyNotEnough.release();
        _infoWindowMoneyNotEnough = null;

        if (wasYes) _setphase(_PHASE_GEM_BUY);
        else _setphase(_PHASE_TOP_RETURN_START);
    }

    private void _phaseGemBuy()
    {
        _expeditionStatusBar.enable(false);
        // Whatever the purchase outcome, `_controlGemBuy` backs out to the top once the request
        // reports `m_bEnd`.
        _gemRequestBase = new GemPurchaseRequest(null);
    }

    private void _controlGemBuy()
    {
        if (_gemRequestBase != null)
        {
            _gemRequestBase.control();
            if (_gemRequestBase.m_bEnd)
            {
                _gemRequestBase.release();
                _gemRequestBase = null;
                _setphase(_PHASE_TOP_RETURN_START);
            }
        }
    }

    private void _phaseErrorExpedition()
    {
        // The bridge code picks a text first (3, 4, or anything else). A nonzero expedition code
        // of 1, 2 or 3 then replaces it. Example: bridge 4 and expedition 0 give 2135; bridge 4
        // and expedition 1 give 1474; bridge 0 and expedition 5 leave -1.
        int titleId = -1;
        if (_bridgeResultId != 0)
        {
            switch (_bridgeResultId)
            {
                case 3:
                    titleId = 2134;
                    break;
                case 4:
                    titleId = 2135;
                    break;
                default:
                    titleId = 2136;
                    break;
            }
        }

        if (_expeditionResultId != 0)
        {
            switch (_expeditionResultId)
            {
                case 2:
                    titleId = 1473;
                    break;
                case 1:
                    titleId = 1474;
                    break;
                case 3:
                    titleId = 1475;
                    break;
            }
        }
        // `titleId` is passed as body text, with a single close button.
        _infoWindowError = new WindowYesNoWindow(
        new WindowYesNoWindowConfig()
        .addTexts(new[] { titleId })
        .addCloseButton(10)
        .addClosedCallback(_cbCloseExpedition));
    }

    private void _controlErrorExpedition()
    {
    }

    private void _cbCloseExpedition(WindowYesNoWindow wnd)
    {
        _infoWindowError.release();
        _infoWindowError = null;
        // Fetches top info after an error; the top view was released before sending, so
        // `_phaseTop` rebuilds it from fresh data.
        _setphase(_PHASE_TOP_CONNECTION);    
    }

    /// <summary>
    /// Box extension request, created in `_stepAddCarriage` and ticked by `_controlAddCarriage`.
    /// </summary>
    private GemRequestExtend _addCarriage;

    private void _stepAddCarriage()
    {
        // The end callback does nothing; completion is detected by polling `m_bEnd`.
        _addCarriage = new GemRequestExtend(_cbEndAddCarriage, 0);
    }

    private void _controlAddCarriage()
    {
        _addCarriage.control();

        if (_addCarriage.m_bEnd)
        {
            _addCarriage.release();
            _addCarriage = null;
            _setphase(_PHASE_TOP_RETURN_START);
        }
    }

    private void _cbEndAddCarriage()
    {
    }

    //-------------------------close-------------------------

    private void _phaseClose()
    {
        // Starts the exit: the grand menu goes off, the persistent views close, and the wipe
        // centres on a fixed point in tutorial or on the return button otherwise.
        ProcessMain.getInstance().m_grandmenu.enable(false);
        _expeditionBg.close();
        _expeditionStatusBar.close();
        if (_expeditionTop != null)
            _expeditionTop.close();
        ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME,
            (_bExpeditionTutorial) ? new AsPoint(512, 288) : _expeditionStatusBar.getReturnButtonCenterPos());
        // Tutorial flags are cleared only after the wipe target has been chosen from them.
        _bExpeditionTutorial = false;
        _expeditionStatusBar.m_bTutorial = false;

        // Either sets the working flag through `_saveViewedNew` or clears it, so `_controlClose`
        // is not blocked.
        if (_isNeedSave()) {
            _saveViewedNew();
        }
        else {
            _bViewedNewNetTaskWorking = false;
        }
    }

    private bool _isNeedSave()
    {
        // A save is needed only when new entries exist and nothing has been sent yet.
        return _viewLogger.hasNew() && !_bIsSavedViewLogger;
    }

    private void _saveViewedNew() {
        // Both flags are set before the request; the callback clears the working flag whatever the
        // result.
        _bViewedNewNetTaskWorking = true;
        _bIsSavedViewLogger = true;
        NetMediator.getInstance().request(new NetTaskExpeditionViewedNew(
            result => {
                _bViewedNewNetTaskWorking = false;
            },
            _viewLogger.getViewedNewItems().ToList()));
    }

    private void _controlClose()
    {
        // Waits until the wipe covers the screen, the background and status bar have ended, the
        // upload has finished, and the top is gone or ended.
        if (ProcessMain.getInstance().isWipeShow() &&
            _expeditionBg.m_bEnd &&
            _expeditionStatusBar.m_bEnd &&
            !_bViewedNewNetTaskWorking)
        {
            if ((_expeditionTop != null && _expeditionTop.m_bEnd) || _expeditionTop == null) 
                _setphase(_PHASE_END);
        }
    }

    /// <summary>
    /// END has no entry work; `control()` returns false from then on.
    /// </summary>
    private void _phaseEnd()
    {
    }

    public static string[] m_aPreloadFileName
    {
        get
        {
            // A new array is built on each access, so a caller changing it does not affect later
            // reads.
            var array = new[]
            {
                EXPEDITION_PATH,
                ENTRANCE_PATH,
                MEAT_ICON_GOLD_PATH,
                MEAT_ICON_GEM_PATH,
                "Monster/M_Slime.swf",
                "Effect/mystifyEffect.swf",
                "Monster/MonsterShadow.png",
                "bgm/BGM_BATTLE.akb",
                "se/SE_GRAB_END.akb",
                "se/SE_EXCLAMATION.akb",
                "se/SE_INTENSIVE.akb",
                "se/SE_TREASURE_DROP.akb",
                "se/SE_STADIUM_REWARD.akb",
                "se/SE_TS_CARGO_RUN.akb",
                "se/SE_TS_CARGO_DASH.akb",
                "se/SE_TS_CARGO_DEPARTURE.akb",
                "se/SE_TS_CARGO_DROP.akb",
                "se/SE_TS_LEVER_1.akb",
                "se/SE_TS_LEVER_2.akb",
                "se/SE_TS_RARE.akb"
            };
            return array;
        }
    }
}
