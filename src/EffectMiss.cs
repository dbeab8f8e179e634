/// <summary>
/// Plays a "miss" or "invalid" clip at a position, with scroll adjust on and scroll follow off. If
/// the clip has a missEffect child, that child and both message children are set to a player or
/// enemy label by division, and the clip then plays.
/// </summary>
public class EffectMiss : EffectOneMc
{
    public EffectMiss( pumpkin.display.DisplayObjectContainer parent, AsPoint pos, int division, bool bInvalid ) {
        var mcName = bInvalid ? "invalidEffectMc" : "MissEffectMc";
        
        base.construct( ResourceManager.getInstance().createResource( mcName, "Effect/ParadeEffect.swf" ), parent, pos, true );
        _bScrollFollow  = false;
        _bAdjustScroll  = true;
        
        _setDivision( division );
    }
    
    public override void release() {
        base.release();
    }
    
    /// <summary>
    /// Returns the same symbol name the constructor picks for bInvalid.
    /// </summary>
    public static string getType( bool bInvalid ) {
        return bInvalid ? "invalidEffectMc" : "MissEffectMc";
    }
    
    protected void _setDivision( int division ) {
        var missEffect = _mcEffect.getChildByNameNullable( "missEffect" ) as pumpkin.display.MovieClip;
        
        // Without a missEffect child no labels are set, but the clip still plays.
        if( missEffect != null ) {
            // Division 0 means player; any other value uses the enemy label.
            var lab = division == 0 ? "player" : "enemy";
            ZnUtils.StopLabel( missEffect, lab );
            ZnUtils.StopLabel( _mcEffect.getChildByName( "missMes1" ) as pumpkin.display.MovieClip, lab );
            ZnUtils.StopLabel( _mcEffect.getChildByName( "missMes2" ) as pumpkin.display.MovieClip, lab );
        }
        
        _mcEffect.play();
    }
}
