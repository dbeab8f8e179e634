/*
 * Boss entrance caption loaded from the multi battle swf that drives a mission display callback.
 * The callback gets false when the caption enters its stay phase and true when the caption ends.
 * release drops the callback first, so neither call happens afterwards.
 */
using System;

public class EffectMultiCaptionBossEntrance : EffectCaptionBossEntrance
{
	private Action<bool> _cbDispMission;
	protected override string PATH { get { return "Caption/CaptionMultiParade.swf"; } }

	public EffectMultiCaptionBossEntrance(pumpkin.display.DisplayObjectContainer parent, BattleMonster boss, Action<bool> cbDispMission) : base(parent, boss)
	{
		_cbDispMission = cbDispMission;
	}

	public override void release() {
		_cbDispMission = null;
		base.release();
	}

	protected override void _changeStay() {
		base._changeStay();
		if ( _cbDispMission != null ) { _cbDispMission( false ); }
	}
	protected override void _changeOut() {
		base._changeOut();
	}
	protected override void _end() {
		base._end();
		if ( _cbDispMission != null ) { _cbDispMission( true ); }
	}
}
