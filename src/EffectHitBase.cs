using pumpkin.display;

/// <summary>
/// A popup with a number (damage, heal): the clip's "textMc" shows the value, coloured for the
/// side that takes it. The clip plays to its "end" label and is then released.
/// </summary>
public class EffectHitBase : EffectOneMc
{
	protected int _value;

	public EffectHitBase() { }

	public int m_value { get { return _value; } }

	protected void _setValue(int value, int division, bool bCritical)
	{
		_value = value;
		if (_mcEffect == null) return;
		DisplayObject textMc = _mcEffect.getChildByNameNullable("textMc");
		if (textMc == null) return;
		uint color = bCritical ? 0xFFFF00u : (division == BattleConfig.DIVISION_PLAYER ? 0xFF8080u : 0xFFFFFFu);
		TextControl.setText(textMc, TextControl.createColorTag(color) + value.ToString());
	}
}
