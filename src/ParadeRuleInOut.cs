/*
 * Writes the rule's title into the clip only when a rule exists and asks to be displayed; startIn
 * and startOut play the clip's "in" and "out" labels.
 */
using pumpkin.display;

/// <summary>
/// 出陣前の説明に出すパレードルールの札 (説明の窓と一緒に出入りする)。ルールが無いか表示しないルールなら隠す
/// </summary>
public class ParadeRuleInOut
{
	private MovieClip _mc;

	public ParadeRuleInOut( MovieClip mc, IParadeRule rule )
	{
		_mc = mc;
		bool bDisp = rule != null && rule.m_bDispEffect;
		mc.visible = bDisp;
		if( bDisp )
		{
			TextControl.setText( mc.getChildByTree( "titleMc.textDt" ), rule.m_dispTitle );
		}
	}

	public void release()
	{
		_mc = null;
	}

	public void startIn()
	{
		ZnUtils.playLabel( _mc, "in" );
	}

	public void startOut()
	{
		ZnUtils.playLabel( _mc, "out" );
	}
}
