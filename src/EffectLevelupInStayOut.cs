/// <summary>
/// A phase machine for a level-up caption that can be restarted. Both clips are created once in the
/// constructor, and each start method picks which one to show before jumping to its phase.
/// _phaseList holds an entry action and _controlList a per-frame check, both indexed by the PHASE
/// constants. The in phase moves to stay when the clip reaches its "stay" label, and out moves to
/// end at "end"; m_bStay and m_bEnd report these. _dispMc is set only by the start methods. Phase 0
/// has no actions, so control does nothing before one of them is called.
/// </summary>
public class EffectLevelupInStayOut : EffectBase
{
    const int PHASE_NONE = 0;
    const int PHASE_IN   = 1;
    const int PHASE_STAY = 2;
    const int PHASE_OUT  = 3;
    const int PHASE_END  = 4;
    
    /// <summary>
    /// Starts at PHASE_NONE (0), whose list entries are null.
    /// </summary>
    int _phase;
    /// <summary>
    /// Entries are indexed by the PHASE constants, so the Add order below must stay 0 to 4.
    /// </summary>
    System.Collections.Generic.List<ZnCallback.DefaultCallback> _phaseList;
    System.Collections.Generic.List<ZnCallback.DefaultCallback> _controlList;
    
    pumpkin.display.DisplayObjectContainer _parent;
    pumpkin.display.MovieClip _lvupMc;
    pumpkin.display.MovieClip _lvMaxMc;
    pumpkin.display.MovieClip _dispMc;
    
    bool _bLevelMax;
    
    public EffectLevelupInStayOut( pumpkin.display.DisplayObjectContainer parent ) {
        _phaseList   = new System.Collections.Generic.List<ZnCallback.DefaultCallback>();
        // NONE and END run nothing on entry.
        _phaseList.Add( null        );;
        _phaseList.Add( phaseIn     );
        _phaseList.Add( phaseStay   );
        _phaseList.Add( phaseOut    );
        _phaseList.Add( null        );
        
        _controlList = new System.Collections.Generic.List<ZnCallback.DefaultCallback>();
        _controlList.Add( null       );
        _controlList.Add( controlIn  );
        // STAY has no per-frame check: it holds until startOut is called.
        _controlList.Add( null       );
        _controlList.Add( controlOut );
        _controlList.Add( null       );;
        
        _parent = parent;

        _lvupMc  = ResourceManager.getInstance().createResource( "levelUpAnimeMc", EffectLevelupInStayOut.m_getSwfPath );
        _lvMaxMc = ResourceManager.getInstance().createResource( "levelMaxAnimeMc", EffectLevelupInStayOut.m_getSwfPath );
    }
    
    public static string m_getSwfPath {
        get {
            return "Caption/CaptionLevelUp.swf";
        }
    }
    
    public override void release() {
        if( _lvupMc != null && _lvupMc.parent != null ) {
            _lvupMc.parent.removeChild( _lvupMc );
        }
        _lvupMc = null;
        
        if( _lvMaxMc != null && _lvMaxMc.parent != null ) {
            _lvMaxMc.parent.removeChild( _lvMaxMc );
        }
        _lvMaxMc = null;
        
        if( _dispMc != null && _dispMc.parent != null ) {
            _dispMc.parent.removeChild( _dispMc );
        }
        _dispMc = null;
        
        // With the lists null, control and setPhase do nothing after release.
        _phaseList   = null;
        _controlList = null;
        
        base.release();
    }
    
    public override void control() {
        base.control();
        
        if( _controlList != null && _controlList[ _phase ] != null ) {
            _controlList[ _phase ]();
        }
    }
    
    public void startIn( int upNum, bool bLevelMax ) {
        _bLevelMax = bLevelMax;
        setDispMovieClip( upNum );
        setPhase( EffectLevelupInStayOut.PHASE_IN );
    }
    
    public void startOut( int upNum, bool bLevelMax ) {
        _bLevelMax = bLevelMax;
        setDispMovieClip( upNum );
        setPhase( EffectLevelupInStayOut.PHASE_OUT );
    }
    
    public void stopStay( int upNum, bool bLevelMax ) {
        _bLevelMax = bLevelMax;
        setDispMovieClip( upNum );
        setPhase( EffectLevelupInStayOut.PHASE_STAY );
    }
    
    public bool m_bStay {
        get {
            return _phase == EffectLevelupInStayOut.PHASE_STAY;
        }
    }
    
    public bool m_bEnd {
        get {
            return _phase == EffectLevelupInStayOut.PHASE_END;
        }
    }
    
    private void setPhase( int phase ) {
        // Re-entering the current phase does not rerun its entry action. The caller has already
        // swapped the clip and text, though.
        if( _phase == phase ) {
            return;
        }
        
        _phase = phase;
        if( _phaseList != null && _phaseList[ _phase ] != null ) {
            _phaseList[ _phase ]();
        }
    }
    
    private void phaseIn() {
        ZnUtils.playLabel( _dispMc, "in" );
    }
    
    private void controlIn() {
        // The in phase ends when the clip itself reaches the "stay" label.
        if( _dispMc.currentLabel == "stay" ) {
            setPhase( EffectLevelupInStayOut.PHASE_STAY );
        }
    }
    
    private void phaseStay() {
        // Stopping on "stay" holds the caption until the out phase.
        ZnUtils.StopLabel( _dispMc, "stay" );
    }
    
    private void phaseOut() {
        ZnUtils.playLabel( _dispMc, "out" );
    }
    
    private void controlOut() {
        if( _dispMc.currentLabel == "end" ) {
            setPhase( EffectLevelupInStayOut.PHASE_END );
        }
    }
    
    private void setDispMovieClip( int upNum ) {
        // The previous clip is detached first, so only one caption is ever attached.
        if( _dispMc != null && _dispMc.parent != null ) {
            _dispMc.parent.removeChild( _dispMc );
        }
        if( _bLevelMax ) {
            _dispMc = _lvMaxMc;
            // At max level the shared count text is cleared.
            setLevelupCountText( string.Empty );
        }
        else {
            _dispMc = _lvupMc;
            // Unlike EffectLevelup, a single level here still shows "＋1".
            setLevelupCountText( "＋" + upNum );
        }
        _parent.addChild( _dispMc );
    }
    
    private void setLevelupCountText( string text ) {
        // The text always goes into the level-up clip, whichever clip is being shown.
        TextControl.setText( _lvupMc.getChildByTree("Lvupnum.TextMc.textDt"), text );
    }
}
