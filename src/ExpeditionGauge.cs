/*
 * Shows a power gauge whose gaugeSetMc frame follows a power value. While input is on, updatePow
 * sets the power directly; after setInputMode(false), control drains it from the held value toward
 * zero over a fixed span, then clamps it to a 0 to 100 frame. setIn and setOut play the gauge's in
 * and out animation, and release detaches the clip, after which control must not run because it
 * reads _mc.
 */
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;
using pumpkin.animation;

// ExpeditionGauge
public class ExpeditionGauge {
#region member
    private MovieClip       _mc;
    private InStayOutClip   _isoMain;

    /// <summary>
    /// Starts false with _shortenCnt at zero, so control runs the drain from construction until the
    /// first setInputMode(true), overwriting any value given to updatePow before then.
    /// </summary>
    private bool            _bInput;
    /// <summary>
    /// Frames elapsed in the drain after input ends, in ASutil frame units.
    /// </summary>
    private int             _shortenCnt;
    private float           _startPow;
    private float           _shortenPow;
    private float           _pow;
#endregion
    //-------------------------------------------------
    public ExpeditionGauge(DisplayObjectContainer parent) {
        _pow = 0.0f;
        _startPow = 0.0f;
        _shortenPow = 0.0f;

        _mc = ResourceManager.getInstance().createResource("gaugeMc", "Expedition/UI_Expedition.swf");
        _isoMain = new InStayOutClip(_mc, false);

        parent.addChild(_mc);
    }

    //-------------------------------------------------
    public void setInputMode(bool b) {
        // A repeated call with the same mode returns here, so a drain in progress is not
        // restarted.
        if (_bInput == b) {
            return;
        }
        
        _bInput = b;

        if (!_bInput) {
            _shortenCnt = 0;
            // The drain interpolates from the current power toward zero with -_shortenPow as an
            // extra argument, and starts from the power held when input stopped.
            _shortenPow = _pow * 0.5f;
            _startPow = _pow;
        }
    }

    //-------------------------------------------------
    public void release() {
        if (_isoMain != null) {
            _isoMain.release();
        }
        _isoMain = null;

        if (_mc != null && _mc.parent != null) {
            _mc.parent.removeChild(_mc);
        }
        _mc = null;
    }

    //-------------------------------------------------
    public void control() {   
        // While input is on, or once the counter reaches the span, _pow stays as updatePow left
        // it.
        if (!_bInput && _shortenCnt < ASutil.Calc15FrameRateTo(10)) {
            _pow = Interpolate.GetF(0, ASutil.Calc15FrameRateTo(10), _startPow, 0.0f, -_shortenPow, _shortenCnt);
            // A negative interpolation result is mirrored to positive rather than clamped.
            if (_pow < 0.0d) {
                _pow *= -1.0f;
            }
            // The counter advances by ASutil.GetProgressFrame() rather than by one per call.
            _shortenCnt += ASutil.GetProgressFrame();
        }

        // Example: power 0.374 becomes frame 37; 1.2 becomes 100.
        int percent = AScomp.toInt(_pow * 100.0f);
        if (percent < 0) {
            percent = 0;
        }
        if (percent > 100) {
            percent = 100;
        }

        MovieClip gaugeSetMc = _mc.getChildByName("gaugeSetMc") as MovieClip;
        gaugeSetMc.gotoAndStop(percent);
    }

    //-------------------------------------------------
    public void updatePow(float pow) {
        // During an active drain the next control call overwrites this value.
        _pow = pow;
    }

    public void setIn() {
        _isoMain.startIn(null, false);
    }

    public void setOut() {
        _isoMain.startOut(null, false);
    }
}
