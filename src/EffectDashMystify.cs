using pumpkin.display;

/// <summary>
/// Mystify trail left where a monster dashes (metal dash), turned by scaleX to the dash direction;
/// the type selects the symbol as in EffectMystify.
/// </summary>
public class EffectDashMystify : EffectOneMc
{
	public EffectDashMystify(DisplayObjectContainer parent, AsPoint globalPos, float scaleX, int type, bool bAdjustScroll)
	{
		construct(ResourceManager.getInstance().createResource(MonsterCommon.getMystfyType(type), EffectMystify.getSwfPath()), parent, globalPos);
		_bAdjustScroll = bAdjustScroll;
		if (_mcEffect != null) {
			_mcEffect.scaleX *= scaleX;
		}
	}
}
