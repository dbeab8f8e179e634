using pumpkin.display;

/// <summary>
/// The boss's name plate shown at a boss battle's end: name, level and two lines of text. It is
/// played in by playIn (countSttart restarts its stay), and held until playOut unless a stay of
/// frames is given.
/// </summary>
public class EffectCaptionBoss : EffectCaption
{
	public EffectCaptionBoss(MovieClip mc, DisplayObjectContainer parent, string bossName, string bossLv, string text1, string text2, int stayFrame,
		BattleFailedCaption.FAIL_STATE failState = BattleFailedCaption.FAIL_STATE.ANNIHILATION)
		: base(mc, parent, Config.SCREEN_CENTER_POS, stayFrame)
	{
		_setText("nameMc", bossName);
		_setText("lvMc", bossLv);
		_setText("text1Mc", text1);
		_setText("text2Mc", text2);
		stop();
		visible(false);
	}

	protected void _setText(string name, string text)
	{
		if (_mcEffect == null) return;
		DisplayObject mc = _mcEffect.getChildByNameNullable(name);
		if (mc != null) TextControl.setText(mc, text);
	}

	public void countSttart()
	{
		_stayFrame = 0;
	}

	public void playIn()
	{
		visible(true);
		if (_mcEffect != null) ZnUtils.pauseMc(_mcEffect, false);
		play();
	}
}
