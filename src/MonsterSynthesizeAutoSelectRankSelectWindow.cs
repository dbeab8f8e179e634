/*
 * A window that lets the player tick ranks D to SS and hands back the result. open copies the
 * caller's selection, loads the SWF if it is not loaded yet, and creates the window clip once.
 * When opening starts, the buttons are created once and then synced to that copy. Check clicks
 * write into the copy. Decide passes a further copy to m_rankSelected and closes; back only
 * closes. m_windowClosed fires after closing finishes. Buttons are disabled while the window
 * closes and enabled again only when opening ends.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterSynthesizeAutoSelectRankSelectWindow : WindowInStayOut
{
    private static readonly Dictionary< MonsterSynthesizeAutoSelectMonsterRank , string > _BUTTON_NAME = new Dictionary< MonsterSynthesizeAutoSelectMonsterRank , string >(){
        { MonsterSynthesizeAutoSelectMonsterRank.D , "rankSelectDBtn" }
    ,   { MonsterSynthesizeAutoSelectMonsterRank.C , "rankSelectCBtn" }
    ,   { MonsterSynthesizeAutoSelectMonsterRank.B , "rankSelectBBtn" }
    ,   { MonsterSynthesizeAutoSelectMonsterRank.A , "rankSelectABtn" }
    ,   { MonsterSynthesizeAutoSelectMonsterRank.S , "rankSelectSBtn" }
    ,   { MonsterSynthesizeAutoSelectMonsterRank.SS , "rankSelectSSBtn" }
    };

    public static readonly string _SWF_PATH = "main/" + MonsterSynthesizeProcess.FILE;

    public const string    _SYMBOL_NAME                  = "RankSelectMc";

    private pumpkin.display.DisplayObjectContainer _parent;

    private Dictionary< MonsterSynthesizeAutoSelectMonsterRank , ButtonBase > _buttonMap = new Dictionary< MonsterSynthesizeAutoSelectMonsterRank ,ButtonBase>();
    /// <summary>
    /// The working copy that open creates. It is null until open runs, and the button creation and
    /// check sync both read it.
    /// </summary>
    private Dictionary < MonsterSynthesizeAutoSelectMonsterRank , bool > _rankSelect = null;

    private ButtonBase  _backButton = null;
    private ButtonBase  _decideButton = null;

    private AndroidBackKey  _backkey = null;
    /// <summary>
    /// Cached at construction so that open can skip the ResourceManager load when the SWF is
    /// already in memory.
    /// </summary>
    private bool            _bLoaded           = false;
    private bool            _bSetuped          = false;
    private bool            _bButtonCreated    = false;

    /// <summary>
    /// Starts as a no-op lambda; release sets it to null.
    /// </summary>
    public System.Action< Dictionary < MonsterSynthesizeAutoSelectMonsterRank, bool>> m_rankSelected = _ => {};


    public System.Action m_windowClosed = () => {};




    public MonsterSynthesizeAutoSelectRankSelectWindow( pumpkin.display.DisplayObjectContainer parent	) 
    : base( 0 ){
        _parent   = parent;        
        // Checks the load state only. No display objects exist until _setup runs.
        _bLoaded = ResourceManager.getInstance().isLoaded( _SWF_PATH );
    }


    void _onRankSelectDecided(){
        // Hands over a new dictionary, so changes the receiver makes never reach _rankSelect.
        m_rankSelected( new Dictionary< MonsterSynthesizeAutoSelectMonsterRank , bool >( _rankSelect ));
    }

    void _onWindowClosed(){
        m_windowClosed();
    }

    void _buttonDClicked( ButtonBase btn, AsPoint pos){
        var checkButtonD = btn as MonsterSynthesizeCheckButton;
        // Copies the button's current m_bCheck into the working dictionary under D. The handlers
        // for C to SS do the same for their own rank.
        _rankSelect[ MonsterSynthesizeAutoSelectMonsterRank.D ] = checkButtonD.m_bCheck;
    }

    void _buttonCClicked( ButtonBase btn, AsPoint pos){
        var checkButtonC = btn as MonsterSynthesizeCheckButton;
        _rankSelect[ MonsterSynthesizeAutoSelectMonsterRank.C ] = checkButtonC.m_bCheck;
    }

    void _buttonBClicked( ButtonBase btn, AsPoint pos){
        var checkButtonB = btn as MonsterSynthesizeCheckButton;
        _rankSelect[ MonsterSynthesizeAutoSelectMonsterRank.B ] = checkButtonB.m_bCheck;
    }

    void _buttonAClicked( ButtonBase btn, AsPoint pos){
        var checkButtonA = btn as MonsterSynthesizeCheckButton;
        _rankSelect[ MonsterSynthesizeAutoSelectMonsterRank.A ] = checkButtonA.m_bCheck;
    }

    void _buttonSClicked( ButtonBase btn, AsPoint pos){
        var checkButtonS = btn as MonsterSynthesizeCheckButton;
        _rankSelect[ MonsterSynthesizeAutoSelectMonsterRank.S ] = checkButtonS.m_bCheck;
    }

    void _buttonSSClicked( ButtonBase btn, AsPoint pos){
        var checkButtonSS = btn as MonsterSynthesizeCheckButton;
        _rankSelect[ MonsterSynthesizeAutoSelectMonsterRank.SS ] = checkButtonSS.m_bCheck;
    }

    void _buttonSSSClicked( ButtonBase btn, AsPoint pos){
        var checkButtonSSS = btn as MonsterSynthesizeCheckButton;
        _rankSelect[ MonsterSynthesizeAutoSelectMonsterRank.SSS ] = checkButtonSSS.m_bCheck;
    }

    void _backButtonClicked( ButtonBase btn, AsPoint pos){
        close();
    }

    void _decideButtonClicked( ButtonBase btn, AsPoint pos){
        // Reports before closing. Back closes without reporting, so the caller's data stays as it
        // was.
        _onRankSelectDecided();
        close();
    }



    protected override void _procStartOpen()
    {
        base._procStartOpen();
        // Runs after _setup has created _wndMc, which the button lookups read.
        if( !_bButtonCreated) _createButton();
        // Needed on every open: on a later open the existing buttons still show old states, and
        // this syncs them to the new copy.
        _reflectToButtonCheck(_rankSelect);
    }


    
    protected override void _procEndOpen()
    {
        base._procEndOpen();
        // ボタン排他制御外すために、表示終了時に有効化
        enable( true );
    }


    protected override void _procStartClose()
    {
        // Disabled before the base close so that nothing reacts to clicks while the window is
        // closing.
        enable( false );
        base._procStartClose();
    }

    protected override void _procEndClose()
    {
    base._procEndClose();
        // Fires only after the base close steps have finished.
        _onWindowClosed();
    }


    public override void	release()
    {
        // Deletes every registered button and the back-key hook, removes the window clip from its
        // parent and drops both callbacks, then calls base.release last.
        foreach( var p in _buttonMap.Values )
        {
            ButtonManager.getInstance().delButton( p , true );   
        }

        _buttonMap.Clear();
        _buttonMap = null;

        if( _backButton != null ){
            ButtonManager.getInstance().delButton( _backButton , true );
            _backButton = null;
        }

        if( _decideButton != null ){
            ButtonManager.getInstance().delButton( _decideButton , true );
            _decideButton = null;
        }

        if( _backkey != null ){
            _backkey.release();
            _backkey = null;    
        }

        _parent = null;

        ZnUtils.removeParent( _wndMc );

        m_rankSelected = null;
        m_windowClosed = null;

        base.release();
    }


    public void open( Dictionary < MonsterSynthesizeAutoSelectMonsterRank , bool > rankSelect ){
        // Copies the input, so ticking buttons never changes the caller's dictionary; results come
        // back only through decide.
        _rankSelect =  new Dictionary< MonsterSynthesizeAutoSelectMonsterRank , bool >( rankSelect );

        if( _bLoaded ){
            _open();
            return;
        }

        // On load completion, sets the flag so later opens skip loading, then opens with the copy
        // made above.
        ResourceManager.getInstance().load( _SWF_PATH , ( loader ) => 
        {
            _bLoaded = true;
            _open();
        } , null ,false );
    }


    public void enable( bool bEnable )
    {
        foreach( var p in _buttonMap.Values )
        {
            p.enable( bEnable );
        }

        if( _backButton != null ){
        	_backButton.enable( bEnable );
        }

        if( _decideButton != null ){
        	_decideButton.enable( bEnable );
        }
    }

    void _open(){
        // _setup runs only once; later opens reuse the same window clip.
        if( !_bSetuped ) _setup();
        _openCore();
    }

    void _setup(){
        _setWndMc( ResourceManager.getInstance().createResource( _SYMBOL_NAME , _SWF_PATH ));
        _parent.addChild( _wndMc );

        _bSetuped = true;
    }

    void _createButton(){
        // チェックボタンの登録
        var buttonCallback = new Dictionary< MonsterSynthesizeAutoSelectMonsterRank , ZnCallback.ButtonCallback > (){
            { MonsterSynthesizeAutoSelectMonsterRank.D , _buttonDClicked }
        ,   { MonsterSynthesizeAutoSelectMonsterRank.C , _buttonCClicked }
        ,   { MonsterSynthesizeAutoSelectMonsterRank.B , _buttonBClicked }
        ,   { MonsterSynthesizeAutoSelectMonsterRank.A , _buttonAClicked }
        ,   { MonsterSynthesizeAutoSelectMonsterRank.S , _buttonSClicked }
        ,   { MonsterSynthesizeAutoSelectMonsterRank.SS , _buttonSSClicked }
        };

        // Only D to SS get buttons. _rankSelect[p.type] throws if the opened dictionary is missing
        // any of these six keys.
        foreach( var p in buttonCallback.Select( p => new { type = p.Key , clickFunc = p.Value }))
        {
            // Each button's starting check state comes from the working copy.
            ButtonBase button = new MonsterSynthesizeCheckButton( _wndMc.getChildByTree( $"rankSelectMc.{_BUTTON_NAME[p.type]}" ) ,p.clickFunc , _rankSelect[ p.type ] );
            ButtonManager.getInstance().addButton( button , 0 , false );
            
             _buttonMap[ p.type ] = button;   
        }       

        // 戻るボタン作成
        _backButton = ButtonManager.getInstance().createButton( _wndMc.getChildByTree( "rankSelectMc.backBtn" ) , _backButtonClicked , null , null );
        TextControl.setIdText( _backButton.movie.getChildByTree( "textMc.textDt" ) , 3 , false, true );  

         // 決定ボタン作成
        _decideButton = ButtonManager.getInstance().createButton( _wndMc.getChildByTree( "rankSelectMc.decideBtn" ) , _decideButtonClicked , null , null );
        TextControl.setIdText( _decideButton.movie.getChildByTree( "textMc.textDt" ) , 9 , false, true );  

        // Android戻る処理登録
        _backkey = new AndroidBackKey( this , AndroidBackKey.KEYUP.IMMEDIATE ) ;
        _backkey.addBackKeyButton( _backButton );   

        _bButtonCreated = true;
    }

    void _reflectToButtonCheck( Dictionary < MonsterSynthesizeAutoSelectMonsterRank , bool > rankSelect ){
        // Applies only ranks that have a button; other keys such as SSS are ignored.
        foreach( var p in rankSelect.Where( p=> _buttonMap.ContainsKey( p.Key )))
        {       
            var button = _buttonMap[ p.Key ] as MonsterSynthesizeCheckButton;
            if( button != null ) button.check( p.Value );
        }
    }
}
