/*
 * Builds the scout result clip under parent and plays "in". It adds one MonsterIcon per scouted
 * monster, each put into "monsNull1", "monsNull2" and so on. control ticks the icons each frame
 * and sets the end flag once the clip's frame label reads "end". A tap plays "out" through _close.
 * release frees the icons, takes the clip off its parent and finally lets the base drop the mouse
 * callback.
 */
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// スカウトしたモンスターが複数のときの結果: 仲間になったモンスターの一覧
/// Written from ExpeditionProcess: one icon per scouted monster on "monsNull1".., the SS get icon
/// when the campaign gives one; a tap closes it.
/// </summary>
public class ExpeditionResultMany : ExpeditionResultBase
{
	private MovieClip _mc;
	private List<MonsterIcon> _aIcon = new List<MonsterIcon>();

	public ExpeditionResultMany(DisplayObjectContainer parent, DisplayObjectContainer iconParent, List<ExpeditionScoutData> aScout, bool bShowSSGetIcon)
	{
		_mc = ResourceManager.getInstance().createResource("ScoutResultMc", "Expedition/UI_Expedition.swf");
		parent.addChild(_mc);
		_mc.getChildByName("ssGetIconMc").visible = bShowSSGetIcon;
		for (int i = 0; i < aScout.Count; i++) {
			MonsterIcon icon = new MonsterIcon(aScout[i].m_monster.m_speciesId, false);
			icon.m_bIcon = true;
			icon.setMotion("stay", false, false);
			// i + 1 puts the first monster (i = 0) into "monsNull1".
			icon.setParent(_mc.getChildByName("monsNull" + (i + 1)) as DisplayObjectContainer);
			_aIcon.Add(icon);
		}
		ZnUtils.playLabel(_mc, "in");
		// Closable from the start, so the first tap already closes. The base click handler clears
		// the flag, so only one tap plays "out".
		_bClosable = true;
	}

	public override void control()
	{
		foreach (MonsterIcon icon in _aIcon) icon.control();
		if (AScomp.currentFrameLabel(_mc) == "end") _bEnd = true;
	}

	protected override void _close()
	{
		ZnUtils.playLabel(_mc, "out");
	}

	public override void release()
	{
		foreach (MonsterIcon icon in _aIcon) icon.release();
		_aIcon.Clear();
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
		// Runs last, after the icons and clip are gone, so the mouse callback stays registered
		// while the clip is still being torn down.
		base.release();
	}
}
