using System.Collections.Generic;

public class DirectMultiTargetChoiceFade : DirectBaseFadeQue
{
	protected List<MultiBattleMonster> _aChoiceMons;

	public DirectMultiTargetChoiceFade( CreatureManager creatureManager, List<MultiBattleMonster> aTargetMonster ) : base( creatureManager ) {
		_aChoiceMons = aTargetMonster;
		// One frame at 15 fps, converted to the running frame rate.
		_inoutFrame  = ASutil.Calc15FrameRateTo( 1 );
		_waitFrame   = ASutil.Calc15FrameRateTo( 1 );
		_bPause      = false;
		_endAlpha    = 0.75f;
		_bMultiFade  = true;
	}

	public override void start() {
		// 終了していたらセットしない
		if ( _bEnd || _phase != _PHASE_NONE ) { return; }
		base.start();
		// Chosen targets are excluded from the dimming fade.
		_aChoiceMons.ForEach(mons => _aIgnoreId.Add(mons.m_uniqId));
	}
	protected override void _dispatchColorTransEvent(pumpkin.geom.ColorTransform colorTrans) {
		base._dispatchColorTransEvent(colorTrans);
		// Lifts chosen targets above others while dimmed, ordered by Y.
		_aChoiceMons.ForEach(mons => mons.m_specialDepth = 676 + (int)mons.m_posY);
	}

	public override void exit() {
		base.exit();
		// Set after base.exit so _end below then skips restoring depth and base ending.
		_bEnd = true;
	}

	protected override void _end() {
		if ( !_bEnd ) {
			base._end();
			_aChoiceMons.ForEach(mons => mons.m_specialDepth = 0);
		}
	}

	public void fadeOut() {
		_startFadeOut();
	}

	public void resetTargetMonster(List<MultiBattleMonster> aTargetMonster)
	{
		// Restore the old targets' depth before switching so none stays raised.
		_aIgnoreId.Clear();
		_aChoiceMons.ForEach(mons => mons.m_specialDepth = 0);
		_aChoiceMons = aTargetMonster;
		_aChoiceMons.ForEach(mons => _aIgnoreId.Add(mons.m_uniqId));
	}
}
