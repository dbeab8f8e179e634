/*
 * Shows a read-only list of equipment, given by unique id, inside a yes/no window that has only a
 * close button. The caller calls control() every frame. The first phase polls the resource load,
 * then builds the clip, the scroll list and the window once, and moves to an empty wait phase.
 * control() also drives the window and the scroll list on every frame. Closing the window sets
 * m_bEnd, which the caller polls before calling release().
 */
using pumpkin.display;

public class EquipRemoveList
{

    //===========================================================================
    //
    //  CONST
    //
    //---------------------------------------------------------------------------
    public const string RESOURCE_PATH = "UserInterface/UI_EquipRemoveList.swf";


    //===========================================================================
    //
    //  VARIABLE
    //
    //---------------------------------------------------------------------------
    private const int       _PHASE_RESOURCE_LOAD = 1;
    /// <summary>
    /// Phases follow the pattern where _setPhase runs a one-time entry action and control() runs
    /// the matching per-frame handler.
    /// </summary>
    private const int       _PHASE_WAIT = 2;
    private int             _phase;

    private WindowYesNoWindow   _window;                // ウィンドウ

    private MovieClip           _mc;

    /// <summary>
    /// Ids are copied in the constructor, so later changes to the caller's array do not change the
    /// list.
    /// </summary>
    private int[]               _aEquipUniqueId;

    private EquipRemoveScroll   _scroll;
    private bool                _bEnd;                  //終了フラグ


    //===========================================================================
    //
    //  PUBLIC METHOD
    //
    //---------------------------------------------------------------------------
    public EquipRemoveList( DisplayObjectContainer parent, int[] aEquipUniqueId )
    {
        _bEnd = false;
        _aEquipUniqueId = aEquipUniqueId.Clone() as int[];

        _setPhase( _PHASE_RESOURCE_LOAD );
    }

    /// <summary>
    /// Becomes true only in _cbClose, after the window has been closed.
    /// </summary>
    public bool m_bEnd { get { return _bEnd; } }

    /// <summary>
    /// Each part is null-checked, so release works in any phase, including before the resource
    /// finished loading.
    /// </summary>
    public void release()
    {
        if (_scroll != null)
            _scroll.release();
        _scroll = null;

        if (_window != null)
            _window.release();
        _window = null;

        if (_mc != null && _mc.parent != null)
            _mc.parent.removeChild(_mc);
        _mc = null;

    }


    //---------------------------------------------------------------------------
    //  入力制御
    //---------------------------------------------------------------------------
    public void control()
    {
        // フェーズ別制御
        switch (_phase)
        {
            // The per-frame handler for the current phase runs before the window and scroll list
            // are updated.
            case _PHASE_RESOURCE_LOAD:
                _controlResourceLoad();
                break;
            case _PHASE_WAIT:
                _controlWait();
                break;
            default:
                break;
        }

        // 基礎部分も毎回制御
        if (_window != null)
            _window.control();
        // スクロール
        if (_scroll != null)
            _scroll.control();
    }

    //---------------------------------------------------------------------------
    //  終了
    //---------------------------------------------------------------------------
    //終了
    private void _cbClose(WindowYesNoWindow wnd)
    {
        // The window is released inside its own closed callback and set to null, so control() and
        // release() skip it afterwards.
        _window.release();
        _window = null;

        _bEnd = true;
    }



    //===========================================================================
    //
    //  PRIVATE METHOD
    //
    //---------------------------------------------------------------------------

    //---------------------------------------------------------------------------
    //  フェーズ設定
    //---------------------------------------------------------------------------
    private void _setPhase(int phase)
    {
        // The phase is stored before its entry action runs, so the next control() dispatches to
        // the new phase.
        _phase = phase;

        switch (_phase)
        {
            case _PHASE_RESOURCE_LOAD:
                _phaseResourceLoad();
                break;
            case _PHASE_WAIT:
                _phaseWait();
                break;
            default:
                break;
        }
    }


    //---------------------------------------------------------------------------
    //  リソースロード
    //---------------------------------------------------------------------------
    private void _phaseResourceLoad()
    {
        // No load callback is given; the load is detected by polling in _controlResourceLoad.
        ResourceManager.getInstance().load(RESOURCE_PATH);
    }
    /// <summary>
    /// Returns each frame until the load check passes, then builds everything once and switches to
    /// the wait phase so nothing is built twice.
    /// </summary>
    private void _controlResourceLoad()
    {
        if (ResourceManager.getInstance().isLoaded(string.Empty) == false)
            return;

        // ここで生成
        _mc = ResourceManager.getInstance().createResource("EquipRemoveListMc",RESOURCE_PATH);
        TextControl.setIdText(_mc.getChildByTree("titleMc.textDt"), 2084);
        TextControl.setIdText(_mc.getChildByTree("textMc.textDt"), 2085);

        // The list is built from the cloned ids after the SWF is loaded, which the rows need
        // because each row creates its clip from the same resource.
        _scroll = new EquipRemoveScroll((_mc.getChildByName("listMc") as DisplayObjectContainer), _aEquipUniqueId);

        // The window gets a close button with text id 10, _cbClose as its closed callback and _mc
        // as its content.
        var funcSet = new WindowYesNoWindowConfig();
        // 閉じるボタン
        funcSet.addCloseButton(10);

        // 閉じた時のコールバック
        funcSet.addClosedCallback(_cbClose);

        // 表示するオブジェクトを設定
        funcSet.addImage(_mc);

        //ウィンドウ生成(ウィンドウの大きさにあわせて、背景が生成される)
        _window = new WindowYesNoWindow(funcSet);

        // 次のフェーズへ
        _setPhase( _PHASE_WAIT );
    }



    //---------------------------------------------------------------------------
    //  ウィンドウ表示
    //---------------------------------------------------------------------------
    private void _phaseWait()
    {
    }
    /// <summary>
    /// The wait phase does nothing by itself; all work while the window is shown happens in the
    /// window and scroll control calls in control().
    /// </summary>
    private void _controlWait()
    {
    }

}
