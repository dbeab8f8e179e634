/*
 * Same flow as DirectCriticalDeadMonster but without addMonster: a blue or red tint chosen by
 * attacker side, a hold of _waitFrame frames, then the fade-out.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class DirectCriticalMonster : DirectBaseFadeQue
{
	protected int _count;
	
	public DirectCriticalMonster(CreatureManager creatureManager, BattleMonster deadMonster, BattleMonster attackMonster)
		: base(creatureManager)
	{
		_inoutFrame = Config.MONSTER_CRITICAL_INOUT_FRAME;
		_waitFrame  = Config.MONSTER_CRITICAL_STOP_FRAME;
		_bPause		= true;

		if (attackMonster.m_bDivPlayer)
		{
			_colorBase.b = 1;
		}
		else
		{
			_colorBase.r = 1;
		}

		_startAlpha = 0.1f;
		_endAlpha = 0.3f;
	}


	public override void start()
	{
		base.start();
		
		// フェードアウト対象外に設定された敵の一時停止解除
		_pauseIgnoreMonster(false);
		
		// フェードアウト開始までの待機時間を設定
		_count = _waitFrame;
	}

	protected override void _exec()
	{
		// The hold runs down in progressed frames; once the fade-out starts, the exec phase is not
		// entered again.
		_count -= ASutil.GetProgressFrame();
		if (_count <= 0)
		{
			_startFadeOut();
		}

		base._exec();
	}

	protected override void _end()
	{
		// フェードアウト対象外に設定された敵の一時停止リセット
		_pauseIgnoreMonster(true);

		base._end();
	}
}
