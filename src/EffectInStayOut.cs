/// <summary>
/// Drives a clip with "in", "stay" and "out" labels, and can leave "stay" automatically after a set
/// number of frames. playIn starts "in" and resets the frame counter. control counts frames only
/// while the clip sits on "stay" and calls playOut once the count reaches m_autoOutFrame. A value
/// of -1 turns the automatic exit off.
/// </summary>
public class EffectInStayOut : EffectOneMc
{
    protected int        _animFrame;
    protected int        _autoOutFrame;
    
    public EffectInStayOut( pumpkin.display.DisplayObject mc, pumpkin.display.DisplayObject parent, AsPoint pos = null ) : base( mc, parent, pos, false ) {
        // -1 keeps auto-out off until the m_autoOutFrame setter supplies a non-negative count.
        _autoOutFrame = -1;
    }
    
    public int m_autoOutFrame {
        set {
            _autoOutFrame = value;
        }
    }
    
    public void playIn() {
        if( _mcEffect != null ) {
            ZnUtils.playLabel( _mcEffect, "in" );
            _animFrame = 0;
        }
    }
    
    public void playOut() {
        if( _mcEffect != null ) {
            ZnUtils.playLabel( _mcEffect, "out" );
            // Resetting to -1 stops control from calling playOut again on every later frame.
            _autoOutFrame = -1;
        }
    }
    
    public bool isStay() {
        if( _mcEffect != null && _mcEffect.currentLabel == "stay" ) {
            return true;
        }
        return false;
    }
    
    public override void control() {
        if( _bIgnorePause == false && _pauseCount > 0 ) {
            return;
        }
        
        if( _autoOutFrame >= 0 && _mcEffect != null && _mcEffect.currentLabel == "stay" ) {
            if( _animFrame < _autoOutFrame ) {
                // The count grows by the frames reported as elapsed: if that is 2 each update, an
                // auto-out of 30 reaches 30 after 15 updates and calls playOut on the next one.
                _animFrame += ASutil.GetProgressFrame();
            }
            else {
                playOut();
            }
        }
    }
}
