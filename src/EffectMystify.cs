/// <summary>
/// Plays a mystify clip chosen by type through MonsterCommon.getMystfyType, scaled evenly by scale,
/// with scroll follow and scroll adjust on.
/// </summary>
public class EffectMystify : EffectOneMc
{
    public EffectMystify( pumpkin.display.DisplayObjectContainer parent, float scale, int type = 0 ) : base(
        ResourceManager.getInstance().createResource( MonsterCommon.getMystfyType(type), EffectMystify.getSwfPath() ),
        parent, null, false
    ) {
        _bScrollFollow  = true;
        _bAdjustScroll  = true;
        // The same scale is used on both axes, so the clip keeps its proportions.
        _mcEffect.scaleX = _mcEffect.scaleY = scale;
    }
    
    public static string getSwfPath() {
        return "Effect/mystifyEffect.swf";
    }
    
    public override void release() {
        base.release();
    }
}
