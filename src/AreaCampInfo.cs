/*
 * infoStart keeps the container and shows it; infoEnd hides and forgets it, so a second infoEnd
 * does nothing.
 */
using System;
using pumpkin.display;

// 拠点の情報板 (ブリーフィングで拠点の案内を出す)。AreaCamp.m_campInfo が持つ
public class AreaCampInfo
{
	public const int TYPE_BRIEFING = 1;

	private DisplayObjectContainer	_mc;

	// 情報板を mc に出す
	public void infoStart(DisplayObjectContainer mc, int type, Action<bool> cbExit, bool bWing, bool bClose)
	{
		_mc = mc;
		if (_mc != null) _mc.visible = true;
	}

	public void infoEnd()
	{
		if (_mc != null) _mc.visible = false;
		_mc = null;
	}
}
