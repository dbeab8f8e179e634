/// <summary>
/// Draws a flattened ring on the ground around a global position, with its width set from a given
/// distance. Pausing does not affect it.
/// </summary>
public class EffectItemBoundCircle : EffectOneMc
{
    protected const float _CIRCLE_SIZE = 340f;
    
    public EffectItemBoundCircle( AsPoint gpos, pumpkin.display.DisplayObjectContainer parent, int distance ) {
        var mc = ResourceManager.getInstance().createResource( "SkillEff_l_Mc", "BattleCommonResource" );
        construct( mc, parent, null, false );
        // _CIRCLE_SIZE is used as the art's full width, so distance 170 gives scaleX 340/340 = 1
        // and scaleY 0.3, a squashed ellipse.
        _mcEffect.scaleX = distance * 2 / EffectItemBoundCircle._CIRCLE_SIZE;
        _mcEffect.scaleY = _mcEffect.scaleX * 0.3f;
        
        setGlobalPos( gpos, true );
    }
    
    public override void release() {
        base.release();
    }
    
    /// <summary>
    /// The empty override replaces the base pause handling, so the ring is left alone on pause.
    /// </summary>
    protected override void _pause( bool bPause ) {
    }
}
