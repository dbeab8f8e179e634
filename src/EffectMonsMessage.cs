/// <summary>
/// Shows a message window above a monster. The constructor builds the status icon clip, plays the
/// icon's "in", picks a window variant from the text length and sets the text. control follows the
/// monster's caption position plus a vertical offset and counts down an optional auto-close. close
/// plays the icon's "out", and release is requested once the icon reaches "end". Pause only stops
/// or resumes the icon while it is on "in" or "out".
/// </summary>
public class EffectMonsMessage : EffectOneMc
{
    protected CreatureManager _creatureManager;
    protected int _targetId;
    protected int _autoCloseFrame;
    protected float _ofsY;
    protected bool _bClosing;
    
    public EffectMonsMessage( BattleMonster targetMons, pumpkin.display.DisplayObjectContainer parent, string msg, float ofsY, int autoCloseFrame ) {
        // _createResource is virtual and runs before the fields below are assigned.
        base.construct( _createResource(), parent, null, false );
        _creatureManager = targetMons.m_manager;
        _targetId = targetMons.m_uniqId;
        _autoCloseFrame = autoCloseFrame;
        _ofsY = ofsY;
        _bClosing = false;

        ZnUtils.StopLabel( _mcEffect, "skillMessage" );
        ZnUtils.playLabel( _mcEffect.getChildByName( "iconMc" ) as pumpkin.display.MovieClip, "in" );
        
        // The window variant follows the message length, capped at 17: a 5-character message uses
        // 5, a 30-character one uses 17.
        var iconType = ZnUtils.min( msg.Length, 17 );
        ZnUtils.StopLabel( _mcEffect.getChildByTree( "iconMc.skillWindow" ) as pumpkin.display.MovieClip, iconType );
        
        var textControl = TextControl.setText( _mcEffect.getChildByTree( "iconMc.TextMc.TextDt" ) as pumpkin.text.TextField, msg );
        textControl.adjustPosition( new UnityEngine.Vector2( 0f, -3f ) );

        _updatePos();
    }
    
    public override void release() {
        base.release();
    }
    
    public void close() {
        // The guard makes the "out" animation start only once.
        if( _bClosing == false ) {
            _bClosing = true;
            
            if( _mcEffect != null ) {
                ZnUtils.playLabel( _mcEffect.getChildByName( "iconMc" ) as pumpkin.display.MovieClip, "out" );
            }
        }
    }
    
    public override void control() {
        _updatePos();
        
        // -1 means no auto-close. With 60 and one frame per update, close runs on the 60th update,
        // and the reset to -1 stops the countdown.
        if( _autoCloseFrame != -1 ) {
            _autoCloseFrame -= ASutil.GetProgressFrame();
            if( _autoCloseFrame <= 0 ) {
                close();
                _autoCloseFrame = -1;
            }
        }
    }
    
    public override bool m_bRequestRelease {
        get {
            // Release follows the icon reaching "end", not the _bClosing flag.
            return ( _mcEffect.getChildByName("iconMc") as pumpkin.display.MovieClip ).currentLabel == "end";
        }
    }
    
    public int m_height {
        get {
            if( _mcEffect == null ) {
                return 0;
            }
            
            // EffectMonsTraitMessage uses this height to place itself above stacked messages.
            return AScomp.toInt( _mcEffect.height );
        }
    }
    
    protected void _updatePos() {
        var monster = _creatureManager.getMonster( _targetId );
        if( monster != null ) {
            var gpos = monster.m_captionGlobalPos;
            gpos.y += _ofsY;
            
            setGlobalPos( gpos, false );
        }
    }
    
    protected override void _pause( bool bPause ) {
        // Only the "in" and "out" animations are stopped and resumed; any other label is left
        // alone.
        switch( (_mcEffect.getChildByName("iconMc") as pumpkin.display.MovieClip).currentLabel ) {
        case "in":
        case "out":
            var mc = _mcEffect.getChildByName( "iconMc" ) as pumpkin.display.MovieClip;
            if( bPause ) {
                mc.stop();
            }
            else {
                mc.play();
            }
            break;
        }
    }
    
    protected virtual pumpkin.display.MovieClip _createResource() {
        return ResourceManager.getInstance().createResource( "StatusIconMc", "UserInterface/UI_ParadeMenu.swf" );
    }
}
