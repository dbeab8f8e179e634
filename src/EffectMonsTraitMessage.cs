/// <summary>
/// Shows a list of trait titles above a monster, inside an empty MovieClip that acts as the effect
/// clip. insertMessage adds a title that lives for the autoCloseFrame count. control moves the
/// effect and updates the title window, and once every title has expired, close sets the flag that
/// requests release. insertMessage must run before the first control, since an empty title list
/// ends the effect on its first update. If the monster has EffectMonsMessage effects, this one is
/// placed above them.
/// </summary>
public class EffectMonsTraitMessage : EffectOneMc
{
    protected CreatureManager _creatureManager;
    protected int _targetId;
    /// <summary>
    /// This is the frame lifetime given to each inserted title, not a countdown for the whole
    /// effect.
    /// </summary>
    protected int         _autoCloseFrame = -1;
    protected double      _ofsY;
    protected bool        _bClosed;
    
    protected pumpkin.display.MovieClip       _traitTitleStage;
    protected ActivateTraitTitle              _activateTraitTitle;
    
    public EffectMonsTraitMessage( BattleMonster targetMons, pumpkin.display.DisplayObjectContainer parent, double ofsY, int autoCloseFrame ) {
        _traitTitleStage    = new pumpkin.display.MovieClip();
        // The stage is created first so the title window is attached to it before base.construct
        // takes it as the effect clip.
        _activateTraitTitle = new ActivateTraitTitle( _traitTitleStage );

        base.construct( _traitTitleStage, parent, null, false );
        
        _creatureManager = targetMons.m_manager;
        _targetId        = targetMons.m_uniqId;
        _autoCloseFrame  = autoCloseFrame;
        _ofsY            = ofsY;
    }
    
    public override void release() {
        if( _activateTraitTitle != null ) {
            _activateTraitTitle.release();
        }
        _activateTraitTitle = null;
        
        base.release();
    }
    
    public void close() {
        // Closing only sets the flag; there is no out animation.
        _bClosed = true;
    }
    
    public override void control() {
        _updatePos();
        
        if( _activateTraitTitle != null ) {
            _activateTraitTitle.control();
            if( _activateTraitTitle.isEnd() == true ) {
                close();
            }
        }
    }
    
    public override bool m_bRequestRelease {
        get {
            return this._bClosed;
        }
    }
    
    public void insertMessage( string message ) {
        _activateTraitTitle.insertText( message, this._autoCloseFrame );
    }
    
    protected void _updatePos() {
        var monster = _creatureManager.getMonster( _targetId );
        if( monster != null ) {
            var list = monster.m_effectManager.findEffectAryByClass( typeof(EffectMonsMessage) );
            // Cloning keeps the offset from changing the monster's own caption position.
            var gpos = monster.m_captionGlobalPos.clone();
            gpos.y += AScomp.toFloat( _ofsY );
            
            // The title is placed above the first message, lifted by the height times the message
            // count. For example, y 200, height 40, two messages and ofsY -10 give 200 - 80 - 10 =
            // 110.
            if( 0 < list.Count ) {
                var titleMessage = list[ 0 ] as EffectMonsMessage;
                var titleMessageGpos = titleMessage.getGlobalPos();
                if( titleMessageGpos != null ) {
                    gpos.y = AScomp.toFloat( titleMessageGpos.y - titleMessage.m_height * list.Count + _ofsY );
                }
            }
            
            setGlobalPos( gpos, true );
        }
    }
    
    /// <summary>
    /// Holds a text window of title items, drops the ones whose time is up, and keeps the window
    /// centred horizontally with its bottom at the stage origin.
    /// </summary>
    public class ActivateTraitTitle
    {
        const double _TEXT_SCALE = 0.8; // トレイト背景に展開するテキストのスケール.
    
        WindowMenuDisp       _textWindow= null;
        System.Collections.ArrayList _aTitleItem = new System.Collections.ArrayList();
        
        public ActivateTraitTitle( pumpkin.display.MovieClip parent ) {
            var style = new WindowStyle();
            // The negative margins pull the window's edges in around the text.
            style.m_topMargin    = -9f;
            style.m_bottomMargin = -12f;
            style.m_leftMargin   = -12f;
            style.m_rightMargin  = -3f;
            _textWindow = new WindowMenuDisp(null, 0, style);
            _textWindow.m_bOuterClickCancel = false;
            _textWindow.changeHorz(1, 1f);
            _textWindow.setButtonPush(false);
            parent.addChild( _textWindow );
        }
        
        public void release() {
            if( _textWindow != null ) {
                _textWindow.release();
            }
            _textWindow = null;

            // Swapping in an empty list makes isEnd report true after release.
            _aTitleItem = new System.Collections.ArrayList();
        }
        
        public void control() {
            if( _textWindow == null ) {
                return;
            }
            
            var aTitleItem = new System.Collections.ArrayList();
            var bDel = false;
            // Expired items are removed from the window, and the rest keep their order.
            foreach( TraitTitleItem item in _aTitleItem ) {
                if( item.isTimeup() == false ) {
                    aTitleItem.Add( item );
                }
                else {
                    _textWindow.delWindowItem( item );
                    bDel = true;
                }
            }
            _aTitleItem = aTitleItem;
            
            if( bDel == true ) {
                // The layout is refreshed only when an item was removed.
                _textWindow.opened(0f, 0f, 6);
            }
            
            // For a window 120 wide and 50 high this gives x -60 and y -50, so the window sits
            // centred just above the anchor.
            _textWindow.x = - _textWindow.m_width / 2f;
            _textWindow.y = - _textWindow.m_height;
            _textWindow.control();
        }
        
        public void insertText( string text, int dispFrame ) {
            // A title already showing is ignored, and its timer is not refreshed.
            if( _isName( text ) == false ) {
                var item = new TraitTitleItem( text, dispFrame );
                _textWindow.addWindowItem( item );
                _aTitleItem.Add( item );
                
                // The first item opens the window; later items refresh the layout of the open
                // window.
                if( _textWindow.isOpen() == false ) {
                    _textWindow.open(0f, 0f, 6);
                }
                else {
                    _textWindow.opened(0f, 0f, 6);
                    _textWindow.control();
                }
            }
        }

        public bool isEnd() {
            return _aTitleItem.Count <= 0;
        }
        
        private bool _isName( string text ) {
            foreach( TraitTitleItem item in _aTitleItem ) {
                if( item.m_title == text ) {
                    return true;
                }
            }
            return false;
        }
    }
    
    /// <summary>
    /// One title line at 0.8 scale that counts down its lifetime by one per control while enabled.
    /// </summary>
    private class TraitTitleItem : WindowText
    {
        const double   _TEXT_SCALE = 0.8;
        
        private int         _restFrameCountdown;
        private string      _title;
        
        public TraitTitleItem( string title, int lifeFrameCount ) : base( title, AScomp.toFloat( _TEXT_SCALE ) ) {
            _restFrameCountdown = lifeFrameCount;
            _title = title;
        }
        
        public override void control() {
            base.control();

            // A disabled item does not count down, so it never times up on its own.
            if( _bEnable == false ) {
                return;
            }
            
            // The count stops at 0. A lifetime of 0 or less counts as timed up at once, and 90
            // lasts 90 enabled updates.
            if( 0 < _restFrameCountdown ) {
                _restFrameCountdown--;
            }
        }
        
        public bool isTimeup() {
            return _restFrameCountdown <= 0;
        }
        
        public string m_title {
            get {
                return this._title;
            }
        }
    }
}
