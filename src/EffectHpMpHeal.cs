/// <summary>
/// Shows a heal effect over a battle monster, using the HP or MP recover symbol depending on
/// bHpHeal, and can add a "suction" overlay when the heal is an absorb. The constructor builds the
/// clip, hands value and division to _setValue, and attaches the overlay. It then places the effect
/// at the monster's draw center plus a fixed offset. control repeats that placement every frame
/// unless paused, so the effect tracks the moving monster. The static helpers return the same
/// symbol names and swf paths the constructor uses, for callers that look them up in advance.
/// </summary>
public class EffectHpMpHeal : EffectHitBase
{
    protected BattleMonster  _mons;
    protected AsPoint        _offset;
    
    public EffectHpMpHeal( pumpkin.display.DisplayObjectContainer parent, BattleMonster mons, AsPoint offset, bool bHpHeal, bool bAbsorb, int value, int division ) {
        _mons   = mons;
        _offset = offset;
        
        // Both getters return the same swf, so here only the symbol name differs between HP and
        // MP.
        var swfPath   = bHpHeal ? EffectHpMpHeal.getSwfPathHpHeal() : EffectHpMpHeal.getSwfPathMpHeal();
        var symbol    = bHpHeal ? "HpRecoverEffectMc"               : "MpRecoverEffectMc";
        // The clip must be built before the value setup, the scaling and the child lookups that
        // follow.
        base.construct( ResourceManager.getInstance().createResource( symbol, swfPath ), parent, null );
        
        _setValue( value, division, false );
        
        // The overlay below is scaled by 1/size, so it keeps its own size: with size 2 it would
        // get 0.5, giving 1 overall.
        var size = 1f;
        setScale( size );
        
        if( bAbsorb ) {
        var suctionMc = ResourceManager.getInstance().createResource( "HitEffectPlusMc", EffectHpMpHeal.getSwfPathHpHeal() );
            // The overlay's typeMc is held still on the "suction" label rather than played.
            ZnUtils.StopLabel( suctionMc.getChildByName( "typeMc" ) as pumpkin.display.MovieClip, "suction" );
            // The overlay is only attached when the effect clip has a "nullMc" anchor; otherwise
            // it is created but never added.
            if( m_mcEffect.getChildByNameNullable( "nullMc" ) != null ) {
                suctionMc.scaleY = suctionMc.scaleX = 1f / size;
                ( m_mcEffect.getChildByName("nullMc") as pumpkin.display.DisplayObjectContainer ).addChild( suctionMc );
            }
        }
        
        _setEffectPos();
        
        // UnityEngine.Random.Range with ints excludes the upper bound, so the starting frame is 0
        // or 1.
        _mcEffect.setFrame( UnityEngine.Random.Range( 0, 2 ) );
    }
    
    public override void release() {
        base.release();
    }
    
    public override void control() {
        // While paused the effect stops following the monster and stays where it was.
        if( _pauseCount > 0 ) {
            return;
        }
        
        _setEffectPos();
    }
    
    /// <summary>
    /// Because both getters return the same path, this list holds that one string twice.
    /// </summary>
    public static System.Collections.ArrayList getRegistFileNameArray() {
        return new System.Collections.ArrayList( new string[] {
            EffectHpMpHeal.getSwfPathHpHeal(),
            EffectHpMpHeal.getSwfPathMpHeal()
        });
    }
    
    public static string getSymbol( bool bHpHeal ) {
        if( bHpHeal ) {
            return "HpRecoverEffectMc";
        }
        else {
            return "MpRecoverEffectMc";
        }
    }
    
    public static string getSwfPath( bool bHpHeal ) {
        if( bHpHeal ) {
            return EffectHpMpHeal.getSwfPathHpHeal();
        }
        else {
            return EffectHpMpHeal.getSwfPathMpHeal();
        }
    }
    
    public static string getSwfPathHpHeal() {
        return "Effect/ParadeEffect.swf";
    }
    
    public static string getSwfPathMpHeal() {
        return "Effect/ParadeEffect.swf";
    }
    
    protected void _setEffectPos() {
        // With no monster the offset is used as an absolute position, e.g. offset (10,-20) lands
        // at global (10,-20).
        var gpos = _mons != null ? _mons.m_drawCenterGlobalPos : new AsPoint();
        gpos = gpos.add( _offset );
        
        setGlobalPos( gpos, true );
    }
}
