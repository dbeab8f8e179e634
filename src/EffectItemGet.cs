/// <summary>
/// Plays the item or treasure-box pickup clip at a position, with the scroll follow and scroll
/// adjust flags set. getSymbol returns the same symbol choice for callers.
/// </summary>
public class EffectItemGet : EffectOneMc
{
    public EffectItemGet( pumpkin.display.Sprite parent, AsPoint pos, bool bBox )
    {
        // These names must match those returned by getSymbol.
        var mc_name = bBox ? "tresureboxgetEffectMc" : "ItemgetEffectMc";
    
        construct( ResourceManager.getInstance().createResource( mc_name, "Effect/ParadeEffect.swf" ), parent, pos, false );
        _bScrollFollow = true;
        _bAdjustScroll = true;
    }
    
    public static string getSymbol( bool bBox ) {
        return bBox ? "tresureboxgetEffectMc" : "ItemgetEffectMc";
    }
}
