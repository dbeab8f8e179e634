/*
 * Runs the reference book screen as a phase state machine that moves from loading through wipe-in,
 * an event check, start and idle to wipe-out and a final destroy phase. The owner calls control
 * once per frame; it runs the current phase's control callback and drives the list view, while
 * _step switches phases and runs the new phase's one-time entry step. Loading waits for the
 * network reply, the SWF resources and both XML managers before the catalog and list view are
 * built. isDone reports completion after the exit wipe stops, and release detaches the display
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

public class ReferenceBookMain   
{
    public delegate bool BoolReturnCallback();

    public static string          _SWF_FILE_NAME = "main/UI_ReferenceBook.swf";

    /// <summary>
    /// Phase ids double as indexes into _aPhaseControls and _aPhaseSteps, so their values must stay
    /// 0 to 7 in this order.
    /// </summary>
    private static   int _PHASE_NONE        =  0;
    private static   int _PHASE_LOADING     =  1;
    private static   int _PHASE_IN          =  2;
    private static   int _PHASE_EVENT_CHECK =  3;
    private static   int _PHASE_START       =  4;
    private static   int _PHASE_IDLE        =  5;
    private static   int _PHASE_OUT         =  6;
    private static   int _PHASE_DESTROY     =  7;
	
    private          int  _phase            = _PHASE_NONE;

    private          bool _bFadeInOut;

    private          DisplayObjectContainer _parent;
    private          Sprite                 _stageLayer;

    private List< BoolReturnCallback >  _aPhaseControls = new List< BoolReturnCallback >();
    private List< ZnCallback.DefaultCallback > _aPhaseSteps = new List< ZnCallback.DefaultCallback >();

    

    private ReferenceBookCatalog  _catalog;
    private ListView2             _listView;
    
    // 情報
    private Hashtable             _netResponse;
    private ReferenceBookXmlManager _referenceBookXml;
    private ZoneListXmlManager    _zoneListXml;



    public ReferenceBookMain( DisplayObjectContainer parent, bool bFadeInOut )
    {
        _parent    = parent;
        _bFadeInOut = bFadeInOut;

        // Both lists are filled in phase-id order, with null at index 0 for _PHASE_NONE, so each
        // list index lines up with its phase constant.
        _aPhaseControls.Add( null );
        _aPhaseControls.Add( this._controlLoading );
        _aPhaseControls.Add( this._controlIn );
        _aPhaseControls.Add( this._controlEventCheck );
        _aPhaseControls.Add( this._controlStart );
        _aPhaseControls.Add( this._controlIdle );
        _aPhaseControls.Add( this._controlOut );
        _aPhaseControls.Add( this._controlDestroy );

        _aPhaseSteps.Add( null );
        _aPhaseSteps.Add( this._stepLoading );
        _aPhaseSteps.Add( this._stepIn );
        _aPhaseSteps.Add( this._stepEventCheck );
        _aPhaseSteps.Add( this._stepStart );
        _aPhaseSteps.Add( this._stepIdle );
        _aPhaseSteps.Add( this._stepOut );
        _aPhaseSteps.Add( this._stepDestroy );

        // Entering the loading phase here runs _stepLoading inside the constructor, so the network
        // request and resource loads start before the first control call.
        _step( _PHASE_LOADING );
    }

    public void release()
    {
        // Detaches the list view and stage layer from their parents and clears the phase lists,
        // after which control runs no phase callbacks.
        if( _listView != null )
        {
            if( _listView.parent != null ) { _listView.parent.removeChild( _listView ); }
            _listView.release();
        }
        _listView = null;

        if( _stageLayer != null && _stageLayer.parent != null ) { _stageLayer.parent.removeChild( _stageLayer ); }
        _stageLayer = null;

        _parent = null;

        _aPhaseControls = null;
        _aPhaseSteps    = null;
    }

    public bool control()
    {
        // The return value of the phase callback is ignored; only the phase changes it makes
        // matter.
        if( _aPhaseControls != null && _aPhaseControls[ _phase ] != null )
        {
            _aPhaseControls[ _phase ]();
        }

        if( _listView != null )
        {
            _listView.control();
            // Leaving idle is triggered only by the list view flagging itself destroyed, which
            // starts the exit wipe.
            if( (_phase == _PHASE_IDLE) && (_listView.m_bIsDestroy == true) )
            {
                _step( _PHASE_OUT );
            }
        }
        

        return true;
    }

    public bool isDone()
    {
        if( _phase == _PHASE_DESTROY ) { return true; }
        return false;
    }

    private void _stepLoading()
    {
        // ムービークリップ読み込みの時点でメニューを表示する
        ProcessMain.getInstance().m_grandmenu.visible( true );
        ProcessMain.getInstance().m_grandmenu.enable( false );
        
        NetMediator.getInstance().request( new NetTaskReferenceBookGet( this._cbReferenceBookVerify ) );
        ResourceManager.getInstance().load( _SWF_FILE_NAME );
        ResourceManager.getInstance().load( "UserInterface/UI_SystemMenu.swf" );
        AsSoundManager.getInstance().loadBgmResource( 3 );

        _referenceBookXml = new ReferenceBookXmlManager();
        _zoneListXml      = new ZoneListXmlManager();
    }

    private bool _controlLoading()
    {
        // Advances only when the resource manager, both XML managers and the network callback have
        // all finished, in any order.
        bool value = ResourceManager.getInstance().isLoaded( string.Empty ) // === メニュー同時ロード完了待ち ===
            && _zoneListXml.isInitialized() && _referenceBookXml.isInitialized() && _netResponse != null;
        if( value ) { _step( _PHASE_IN ); }
        return true;
    }

    private void _cbReferenceBookVerify( NetResult response )
    {
        // Storing the reply's data is what ends the loading wait, since _controlLoading checks it
        // for null.
        _netResponse = response.data;
    }

    private void _stepIn()
    {
        _catalog = ReferenceBookCatalog.create( _netResponse, _zoneListXml, _referenceBookXml );
        _netResponse = null;


        // アニメーション開始
        _stageLayer = new Sprite();
        _parent.addChild( _stageLayer );


        _bootMonsterBook();
        _stageLayer.addChild( _listView );


        // ワイプイン開始
        ProcessMain.getInstance().wipeIn( Config.DEFAULT_WIPE_FRAME );
    }

    private void _bootMonsterBook()
    {
        // 一覧生成
        _listView = new ListView2( _catalog, true, _bFadeInOut );


        // 新規モンスター設定
        int size  = _catalog.calcSize();
        for( int i = 0; i < size; ++i )
        {
            ReferenceBookInfoBase monsterInfo = _catalog.selectByIndex( i );
            // Each entry flagged as new is marked in the catalog by its id while the list is
            // built.
            if( monsterInfo.m_bIsNew ) { _catalog.markMonster( monsterInfo.m_id ); }
        }


        // システムボタンは一旦無効
        _listView.setEnableSystemButton( false );

        
    }

    private bool _controlIn()
    {
        //ワイプが終わったら
        if( ProcessMain.getInstance().isWipeStop() )
        {
            //遷移開始
            _step( _PHASE_EVENT_CHECK );
        }

        return true;
    }

    private void _stepEventCheck()
    {
        // === イベントチェック ===
        bool checkResult = EventScriptManager.getInstance().checkStart
            (
                  this._cbEndEventScript,
                  1700,
                  ( uint eventId, ArrayList aArg ) => { return true; },
                  null
            );

        // When an event script starts, this phase waits for _cbEndEventScript to move to the start
        // phase; otherwise it goes there at once. The filter passed above accepts every event id
        // and argument list.
        if( checkResult == true ) 
        {
            return;
        }
        _step( _PHASE_START );
    }

    private bool _controlEventCheck()
    {
        return true;
    }

    private void _stepStart()
    {
        // Re-enables the grand menu that _stepLoading showed but disabled.
        ProcessMain.getInstance().m_grandmenu.enable( true );
    }

    private bool _controlStart()
    {
        // Moves to idle on the next frame, so the grand menu is enabled one control call before
        // the list view's system buttons.
        _step( _PHASE_IDLE );
        return true;
    }

    private void _stepIdle()
    {
        _listView.setEnableSystemButton( true );
    }

    private bool _controlIdle()
    {
        return true;
    }

    private void _stepOut()
    {
        // ワイプアウト開始
        ProcessMain.getInstance().wipeOut( Config.DEFAULT_WIPE_FRAME, _listView.getBackButtonCenterPos() );
    }

    private bool _controlOut()
    {
        // Waits for the exit wipe, which starts from the back button's centre, before entering the
        // destroy phase that isDone reports.
        if( ProcessMain.getInstance().isWipeStop() )
        {
            // アニメーション終了
            _step( _PHASE_DESTROY );
        }
        return true;
    }

    private void _stepDestroy()
    {
    }

    private bool _controlDestroy()
    {
        return false;
    }

    private void _step( int phase )
    {
        // Re-entering the current phase is ignored, so an entry step runs once per transition.
        if( _phase == phase ) { return; }

        // The phase is set before the entry step runs, so a step that calls _step itself, as
        // _stepEventCheck does, leaves the later phase in effect.
        _phase = phase;

        if( _aPhaseSteps[ _phase ] != null ) { _aPhaseSteps[ _phase ](); }
    }

    
    /// <summary>
    /// Subclasses can override how the end of an event script is handled; the int argument is not
    /// used here.
    /// </summary>
    virtual protected void _cbEndEventScript( int value )
    {
        //==========================================================================================
        //イベントスクリプト終了時呼び出されるコールバック
        //==========================================================================================
        _step( _PHASE_START );
    }
}
