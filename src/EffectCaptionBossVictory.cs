using pumpkin.display;

/// <summary>
/// The caption of a boss battle's end (victory, defeat, failure): it holds for the given frames
/// and then goes out; _PhaseOut tells when it has started to go out.
/// </summary>
public class EffectCaptionBossVictory : EffectCaption
{
	public EffectCaptionBossVictory(MovieClip mc, DisplayObjectContainer parent, int stayFrame)
		: base(mc, parent, Config.SCREEN_CENTER_POS, stayFrame)
	{
	}

	public bool _PhaseOut()
	{
		return _mcEffect != null && _mcEffect.currentLabel == "out";
	}
}
