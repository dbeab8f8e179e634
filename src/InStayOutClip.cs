/*
 * Drives a MovieClip through a four-label cycle: "in" plays toward "stay", and "out" plays toward
 * "end". An ENTER_FRAME listener notices when the timeline reaches those labels, clears the
 * animation flags and fires a one-shot callback. startIn and startOut store the callback and start
 * playback, while m_bStay, moveStay and moveEnd jump straight to a state without firing it. m_bOn
 * wraps the pair as a switch, and m_bOffVisible decides whether the clip stays visible while
 * parked on "end". release detaches the listener and drops the clip, so it must be the last call.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using UnityEngine;

public class InStayOutClip
{
    public delegate void EndCallback( InStayOutClip a );

    protected MovieClip _mc;
    protected bool _bAutoRemoveChild;
    protected EndCallback _cbEnd;
    protected bool _bOn;
    protected bool _bOffVisible;
    
    public InStayOutClip( DisplayObject mc, bool bAutoRemoveChild = false )
    {
        _mc = mc as MovieClip;
        _bAutoRemoveChild = bAutoRemoveChild;
        // The clip starts hidden and parked on "end" with the switch off. A new instance is
        // therefore in the end state until startIn or m_bStay is used.
        _bOffVisible = false;
        _mc.visible = _bOffVisible;
        ZnUtils.StopLabel( _mc, "end" );
        _bOn = false;
        m_bInAnim = m_bOutAnim = false;
        _mc.addEventListener( CEvent.ENTER_FRAME, _onEnterFrame );
    }
    
    // 解放
    public void release()
    {
        if( _mc != null ) {
            _mc.removeEventListener( CEvent.ENTER_FRAME, _onEnterFrame );
            // The clip is detached from its parent only when the constructor was asked to do so
            // and it still has a parent.
            if( _bAutoRemoveChild && _mc.parent != null ) _mc.parent.removeChild( _mc );
            _mc = null;
        }
    }
    
    // プロパティ
    public MovieClip m_mc{ get{ return _mc; }}
    
    public bool m_bStay{
        // The clip counts as staying only while it is visible and on the "stay" label, so a hidden
        // clip on "stay" reads false.
        get{ return _mc.visible && _mc.currentLabel == "stay"; }
        set{
            // Setting this cancels any running animation without calling the pending callback.
            // That callback stays stored until the next start call replaces it.
            m_bInAnim = m_bOutAnim = false;
            if( value ) {
                if( ! m_bStay ) {
                    _mc.visible = true;
                    ZnUtils.playLabel( _mc, "stay" );
                    _bOn = true;
                }
            }
            else {
                _mc.visible = _bOffVisible;
                ZnUtils.StopLabel( _mc, "end" );
                _bOn = false;
            }
        }
    }
    
    // スイッチ……いわゆるボタンとかのOn/Offの状態プロパティ
    public bool m_bOn{
        get{ return _bOn; }
        set{
            // Only a change starts an animation, and it is forced with no callback, so toggling
            // mid-animation reverses it at once.
            if( _bOn != value ) {
                _bOn = value;
                if( _bOn ) startIn( null, true ); else startOut( null, true );
            }
        }
    }
    
    // スイッチがオフのときの表示・非表示
    public bool m_bOffVisible{
        get { return _bOffVisible; }
        set {
            if( _bOffVisible != value ) {
                _bOffVisible = value;
                // The new visibility is applied at once only while the clip is parked on "end";
                // otherwise it takes effect the next time the clip reaches the end state.
                if( _mc.currentLabel == "end" ) _mc.visible = _bOffVisible;
            }
        }
    }

    // プロパティ：アニメ中か？(真ならアニメ中のため、開始処理を無視される)
    public bool m_bAnim { get { return m_bInAnim || m_bOutAnim; }}

    // プロパティ：完全終了状態か？
    public bool m_bEnd { get { return _mc.currentLabel == "end"; } }

    // In初め
    public void startIn( EndCallback cbEnd = null, bool bForce = false )
    {
        // Any earlier pending callback is replaced without being called. If the clip already stays
        // or is already playing "in", nothing restarts and the new callback fires immediately.
        // bForce replays "in" in every case.
        _cbEnd = cbEnd;
        if( bForce || ! m_bStay && ! m_bInAnim ) {
            m_bInAnim = true;
            m_bOutAnim = false;
            _mc.visible = true;
            ZnUtils.playLabel( _mc, "in" );
        }
        else {
            _callEndFunc();
        }
    }
    
    // Out初め
    public void startOut( EndCallback cbEnd = null, bool bForce = false )
    {
        _cbEnd = cbEnd;
        // Mirror of startIn: "out" plays only from the stay state when the clip is not already
        // playing out; otherwise the callback is called at once.
        if( bForce || m_bStay && ! m_bOutAnim ) {
            m_bOutAnim = true;
            m_bInAnim = false;
            _mc.visible = true;
            ZnUtils.playLabel( _mc, "out" );
        }
        else {
            _callEndFunc();
        }
    }

    // 移動 Stay
    public void moveStay()
    {
        _mc.visible = true;
        ZnUtils.StopLabel( _mc, "stay" );
        m_bInAnim = m_bOutAnim = false;
    }
    
    // 移動 End
    public void moveEnd()
    {
        _mc.visible = _bOffVisible;
        ZnUtils.StopLabel( _mc, "end" );
        m_bInAnim = m_bOutAnim = false;
    }
    
    // Stay だけ
    public int getStayFrameNum()
    {
        // Returns the frame of the "stay" label, or 1 when the clip has no such label.
        foreach( FrameLabel label in _mc.currentLabels ) {
            if( label.name == "stay" ) return label.frame;
        }
         
        return 1;
    }
    
    public bool m_bInAnim{ get; private set; }
    public bool m_bOutAnim { get; private set; }
    public bool m_bCanInAnim { get { return m_bOutAnim || m_bEnd; }}
    public bool m_bCanOutAnim { get { return m_bInAnim || m_bStay; }}

    protected void _onEnterFrame( CEvent cevent )
    {
        // Completion is detected by checking the current label each frame, so "in" must run into
        // the "stay" label and "out" into "end".
        if( m_bInAnim && _mc.currentLabel == "stay" ) {
            m_bInAnim = false;
            _callEndFunc();
        }
        if( m_bOutAnim && _mc.currentLabel == "end" ) {
            m_bOutAnim = false;
            // After "out" finishes, the clip is hidden or kept visible as m_bOffVisible says, and
            // stopped on "end".
            _mc.visible = _bOffVisible;
            ZnUtils.StopLabel( _mc, "end" );
            _callEndFunc();
        }
    }
    
    protected void _callEndFunc()
    {
        if( _cbEnd != null ) {
            var cb = _cbEnd;    // 関数内で_cbEndが変更される可能性があるので。
            // Clearing the field before the call means a callback that starts a new animation
            // keeps its new callback instead of having it wiped afterwards.
            _cbEnd = null;
            cb( this );
        }
    }
};
