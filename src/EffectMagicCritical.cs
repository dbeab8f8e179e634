/// <summary>
/// Plays a full-screen critical clip on the battle ground sprite. Each frame it keeps the clip at
/// the screen origin and sends the colour of its "backColor" child to the monster as a
/// BATEVENT_SET_BACK_COLOR event. When the clip reaches "end" it is detached and nulled.
/// m_bRequestRelease then turns true, so the owner can release the effect.
/// </summary>
public class EffectMagicCritical : EffectBase
{
    pumpkin.display.MovieClip _mc;
    BattleMonster _mons;
    
    public EffectMagicCritical( BattleMonster mons ) {
        _mons = mons;
        _mc = ResourceManager.getInstance().createResource( "action", EffectMagicCritical.getSwfPath() );
        (_mons.m_manager.m_battleParam.m_sprGround as pumpkin.display.DisplayObjectContainer).addChild( _mc );
    }
    
    public static string getSwfPath() {
        return "Effect/MagicCritical.swf";
    }
    
    public override void release() {
        base.release();
    }
    
    public override bool m_bRequestRelease {
        get {
            return _mc == null;
        }
    }
    
    public override void control() {
        if( _mc != null ) {
            _updateBackColor();
            // Converting the global origin into ground coordinates keeps the clip at the screen's
            // top-left even while the ground moves.
            var gpos = _mons.m_manager.m_battleParam.m_sprGround.globalToLocal( new UnityEngine.Vector2() );
            _mc.x = gpos.x;
            _mc.y = gpos.y;
            if( _mc.currentLabel == "end" ) {
                // After this, control does nothing and m_bRequestRelease returns true.
                _mc.parent.removeChild( _mc );
                _mc = null;
            }
        }
    }
    
    protected virtual void _updateBackColor() {
        if( _mc != null ) {
            var back = _mc.getChildByName( "backColor" ) as pumpkin.display.MovieClip;
            // A new ColorTransform is built from the child's current colour and sent with the
            // event.
            var ct = ASutil.NewColorTransform( back.colorTransform );
            _mons.dispatchEvent( new BattleEvent( "BATEVENT_SET_BACK_COLOR", this, ct ) );
        }
    }
}
