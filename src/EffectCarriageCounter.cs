using pumpkin.display;

/// <summary>
/// The carriage's counter attack on a monster that strikes it: an effect over the carriage
/// whose "damage" label (m_damageFrame, at the running frame rate) is when the counter lands.
/// </summary>
public class EffectCarriageCounter : EffectFbg
{
	protected int _damageFrame;

	public EffectCarriageCounter(CreatureCarriage carriage)
		: base(true)
	{
		MovieClip mc = carriage.getMc();
		_createFbgClip(getSwfPath(), "counter", mc, mc, carriage.m_manager.m_battleParam.m_sprGround);
		_damageFrame = ASutil.Calc15FrameRateTo(_searchLabelFbg("damage"));
	}

	public int m_damageFrame { get { return _damageFrame; } }

	public static string getSwfPath()
	{
		return "Effect/TraitEffect.swf";
	}
}
