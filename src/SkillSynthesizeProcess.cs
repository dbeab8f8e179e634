/*
 * Runs the skill synthesis screen as a phase machine. _step runs a phase's entry action once, and
 * control runs that phase's per-frame check, which calls _step when its condition is met. The
 * order is RECEIVE (network request), LOADING (resources and sounds), SETUP (layer and UI), IN
 * (BGM and wipe-in), EVENT_SCRIPT, STAY (user interaction until the UI reports the end), OUT
 * (wipe-out) and EXIT, where control returns false. The received buff and data objects are filled
 * before setup and then handed to the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class SkillSynthesizeProcess : ProcessBase
{
    /// <summary>
    /// Each read builds a new array from the UI control's list.
    /// </summary>
    public static string[] m_aPreloadFileName
    {
        get
        {
            List<string> listPreload = new List<string>();
            foreach (string file in SkillSynthesizeUIControl.m_aPreloadFileName)
            {
                listPreload.Add(file);
            }
            return listPreload.ToArray();
        }
    }

    private enum _PHASE
    {
        NONE,

        RECEIVE,    // オートセレクト情報などの受信
        LOADING,    // リソースの読み込み.
        SETUP,      // セットアップ.
        IN,         // イン演出.
        EVENT_SCRIPT,  // イベント実行.
        STAY,       // イベント選択.
        OUT,        // アウト演出.
        EXIT,       // 終了.
    };

    private SkillSynthesizeUIControl _ui = null;
    private SkillSynthesizeLayer _layer = null;
    private SkillSynthesizeBuff _buff = new SkillSynthesizeBuff();
    private SkillSynthesizeData _data = new SkillSynthesizeData();
    /// <summary>
    /// Starts at NONE, the default value, so the constructor's move to RECEIVE isn't rejected by
    /// the same-phase check in _step.
    /// </summary>
    private _PHASE _phase;

    //=========================================================================

    public SkillSynthesizeProcess()
    {
        // The grand menu stays visible but can't be used while this screen is running.
        ProcessMain.getInstance().m_grandmenu.visible(true);
        ProcessMain.getInstance().m_grandmenu.enable(false);
        _step(_PHASE.RECEIVE);
    }

    public override int m_processId
    {
        get { return 63; }
    }

    public override int m_nextProcessId
    {
        get { return ProcessMain.getInstance().getReturnProecessId(); }
    }

    public override void release()
    {
        if (_ui != null)
        {
            _ui.release();
            _ui = null;
        }
        if (_layer != null)
        {
            _layer.release();
            _layer = null;
        }

        base.release();
    }

    private void _setup()
    {
        _layer = new SkillSynthesizeLayer(this);
        _ui = new SkillSynthesizeUIControl(_layer, _data, _buff);
    }

    private void _step(_PHASE phase)
    {
        // Asking for the current phase again does nothing, so an entry action such as the network
        // request or a resource load never runs twice in a row.
        if (_phase == phase)
        {
            return;
        }
        _phase = phase;

        switch (_phase)
        {
            case _PHASE.RECEIVE:
                _stepReceive();
                break;

            case _PHASE.LOADING:
                _stepLoading();
                break;

            case _PHASE.SETUP:
                _stepSetup();
                break;

            case _PHASE.IN:
                _stepIn();
                break;

            case _PHASE.EVENT_SCRIPT:
                _stepEventScript();
                break;

            case _PHASE.STAY:
                _stepStay();
                break;

            case _PHASE.OUT:
                _stepOut();
                break;

            case _PHASE.EXIT:
                break;
        }
    }

    public override bool control()
    {
        switch (_phase)
        {
            case _PHASE.RECEIVE:
                _controlReceive();
                break;

            case _PHASE.LOADING:
                _controlLoading();
                break;

            case _PHASE.SETUP:
                _controlSetup();
                break;

            case _PHASE.IN:
                _controlIn();
                break;

            case _PHASE.EVENT_SCRIPT:
                _controlEventScript();
                break;

            case _PHASE.STAY:
                _controlStay();
                break;

            case _PHASE.OUT:
                _controlOut();
                break;

            case _PHASE.EXIT:
                // Returning false tells the caller the process is finished; the UI isn't ticked on
                // this frame.
                return false;
        }

        // _ui exists only from SETUP onward, so earlier phases tick no UI.
        if (_ui != null)
        {
            _ui.control();
        }

        return true;
    }

    private void _stepReceive()
    {
        // RECEIVE has no per-frame work; the phase moves on only when this request's callback
        // runs.
        NetMediator.getInstance().request(new NetTaskSkillSynthesizeIn(_cbNetTaskSkillSynthesizeIn));
    }

    private void _controlReceive()
    {
    }

    private void _cbNetTaskSkillSynthesizeIn(NetResult res)
    {
        // Buff and data are filled before LOADING so they are ready when _setup passes them to the
        // UI.
        _buff.setData(res);
        _data.updateBasicData(res);
        _data.updateEffectiveCoupleNum(res);
        
        _step(_PHASE.LOADING);
    }

    private void _stepLoading()
    {
        LoadingDisp.getInstance().show(true, true);
        ResourceManager.getInstance().loadArray(SkillSynthesizeUIControl.A_RESOURCE_PATH);
        ResourceManager.getInstance().loadArray(MonsterIcon.getSwfPath());
        ResourceManager.getInstance().loadArray(MCMonsterIconProf.getSwfPath());

        ResourceManager.getInstance().load(MonsterCommon.getCoffinSwfPath());

        //SE
        AsSoundManager.getInstance().loadSeResource(32,false); //- WindowIn    
        AsSoundManager.getInstance().loadSeResource(60,false); //- WindowOut    
        AsSoundManager.getInstance().loadSeResource(67,false); //- Button    
        AsSoundManager.getInstance().loadSeResource(35,false); //- Decide    
        AsSoundManager.getInstance().loadSeResource(48,false); //- Cancel    
        AsSoundManager.getInstance().loadSeResource(142,false); //ReinforcementTapping
        AsSoundManager.getInstance().loadSeResource(140,false);// ReinforcementGetS
        AsSoundManager.getInstance().loadSeResource(141,false);// ReinforcementGetL

        //BGM
        AsSoundManager.getInstance().loadBgmResource(9);
    }

    private void _controlLoading()
    {
        // The loading display stays up until both the resource manager and the sound manager
        // report that loading is done.
        if (ResourceManager.getInstance().isLoaded() 
            && AsSoundManager.getInstance().isLoaded()
            )
        {
            LoadingDisp.getInstance().hide();
            _step(_PHASE.SETUP);
        }
    }

    private void _stepSetup()
    {
        _setup();
    }

    private void _controlSetup()
    {
        // Setup may take several frames, so this phase waits for the UI's own flag.
        if (_ui.m_bSetuped)
        {
            _step(_PHASE.IN);
        }
    }

    private void _stepIn()
    {
        AsSoundManager.getInstance().playBgm(9, PROCESS_ID_DEBUG_MENU);
        ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
    }

    private void _controlIn()
    {
        if (ProcessMain.getInstance().isWipeStop())
        {
            _step(_PHASE.EVENT_SCRIPT);
        }
    }

    private void _stepEventScript()
    {
        // The filter accepts every event id. If no script starts, the screen goes straight to
        // STAY; otherwise _eventScriptEnded makes that move when the script ends.
        bool bEventScript = EventScriptManager.getInstance().checkStart(
            _eventScriptEnded,
            2400,
            (uint eventId, ArrayList aArg) => true,
            null);
        if (!bEventScript)
        {
            _step(_PHASE.STAY);
        }
    }

    private void _controlEventScript()
    {
    }

    private void _eventScriptEnded(int value)
    {
        _step(_PHASE.STAY);
    }

    private void _stepStay()
    {
        // The UI is started only after the wipe-in and any event script, so the user can't
        // interact earlier.
        _ui.start();
    }

    private void _controlStay()
    {
        if (_ui.m_bEnd)
        {
            _step(_PHASE.OUT);
        }
    }

    private void _stepOut()
    {
        // The menu is disabled again so it can't be used during the wipe-out.
        ProcessMain.getInstance().m_grandmenu.enable(false);
        // The wipe-out is centred on the position of the UI's back button.
        ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME, _ui.m_backButtonCenterPosition);
        AsSoundManager.getInstance().fadeOutBgm(21, false);
    }

    private void _controlOut()
    {
        if (ProcessMain.getInstance().isWipeStop())
        {
            _step(_PHASE.EXIT);
        }
    }
}
