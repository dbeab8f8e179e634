/*
 * Shows a retire button that opens a character message window and fires DecideRetireEvent when
 * that window reports button id 0. The button is usable only while an EnableRetireMenuEvent has
 * enabled it, the container itself is enabled and no window is awaiting an answer; _updateButton
 * recomputes this after each change. CloseRetireWindowEvent disables the button and closes any
 * open window.
 */
using pumpkin.geom;
using pumpkin.display;
using pumpkin.swf;
using System.Collections;

public class MultiUIRetireMenu : MultiUIContainer{
    public MultiUIRetireMenu( MultiUIEvent.IMultiUIEventTrigger trigger, DisplayObjectContainer parent, MovieClip retireBtnMc ) : base( trigger ){
        _parent = parent;
        // 撤退ボタン
        _buttonManager = new ButtonManager();
        _buttonManager.initialize(0);
        _buttonManager.addButton( new ButtonBase( retireBtnMc, _clickHandler ), 0, false );
        // Starts disabled, since _bButtonEnabled stays false until an enable event arrives.
        _updateButton();
        TextControl.setIdText( retireBtnMc.getChildByTree( "textMc.textDt" ), 100 );
    }

    public override void release(){
        if( _charaWnd != null ){
            _charaWnd.release();
        }
        _charaWnd = null;
        if( _buttonManager != null ){
            _buttonManager.finalize();
        }
        _buttonManager = null;
        _parent = null;
        base.release();
    }

    public override void control(){
        if( _charaWnd != null ){
            _charaWnd.control();
        }
        base.control();
    }

    public override bool onEvent( MultiUIEvent.IMultiUIEvent e ){
        if( e is MultiUIEvent.EnableRetireMenuEvent ){
            _bButtonEnabled = (e as MultiUIEvent.EnableRetireMenuEvent).m_bEnable;
            _updateButton();
        }

        if( e is MultiUIEvent.CloseRetireWindowEvent ){
            _bButtonEnabled = false;
            _updateButton();
            // Tears down an open window without firing a decision, and clears the wait flag so a
            // later enable event can re-enable the button.
            if( (_charaWnd != null) && _charaWnd.isOpen() ){
                _charaWnd.release();
                _charaWnd = null;
                _bYesNoWait = false;
            }
        }

        return base.onEvent( e );
    }

    /// <summary>
    /// Setting this does not refresh the button by itself; the value is picked up at the next
    /// _updateButton call.
    /// </summary>
    public override bool m_bEnabled {
        get{ return base.m_bEnabled; }
        set{ base.m_bEnabled = value; }
    }

    void _clickHandler( ButtonBase bb, AsPoint pos ){
        // ウィンドウ表示中は無視
        if( _charaWnd != null ){
            return;
        }

        _bYesNoWait = true;
        _updateButton();

        // YesNOWindow
        _charaWnd = new CharaWnd( 0, 49, null );
        _charaWnd.setParentAndPos( _parent, new AsPoint( CharaWnd.LARGE_R_CENTER_W, 550 ) );
        // Closing the message window hands control to _decideRetireMenu with the window's
        // selection.
        _charaWnd.setMessage( new ArrayList(){ MessageManager.getInstance().getMessage( 2561 ) }, 1, c => { _charaWnd.close( _decideRetireMenu ); }, false );
    }

    void _decideRetireMenu( CharaWnd cw ){
        _bYesNoWait = false;
        _updateButton();

        // Only button id 0 triggers retirement; any other choice just closes the window.
        if( cw.selectedBtnId == 0 ){
            fireEvent( new MultiUIEvent.DecideRetireEvent() );
        }

        if( _charaWnd != null ){
            _charaWnd.release();
        }
        _charaWnd = null;
    }

    void _updateButton(){
        if( _buttonManager == null ){
            return;
        }
        bool bEnable = _bButtonEnabled && m_bEnabled && !_bYesNoWait;
        _buttonManager.enable( bEnable );
        _buttonManager.forEach( b => b.enable( bEnable ) );
    }


    DisplayObjectContainer _parent;
    ButtonManager _buttonManager;
    CharaWnd _charaWnd;
    bool _bButtonEnabled = false;
    bool _bYesNoWait = false;
}
