/*
 * A pause fade for a critical kill. The scene darkens with a blue tint when the attacker is on the
 * player side and red otherwise, with alpha going from 0.1 to 0.3. The listed monsters keep
 * moving, and after _waitFrame frames at full tint the fade goes out and pauses them again.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class DirectCriticalDeadMonster : DirectBaseFadeQue
{
	protected int _count;
	
	public DirectCriticalDeadMonster(CreatureManager creatureManager, BattleMonster deadMonster, BattleMonster attackMonster)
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

	//	対象となる敵を追加
	public void addMonster(BattleMonster deadMonster, BattleMonster attackMonster)
	{
		// Each id is added once, so repeated calls for the same pair add no duplicates.
		if(AScomp.indexOf(_aIgnoreId, deadMonster.m_uniqId) == -1)
		{
			_aIgnoreId.Add (deadMonster.m_uniqId);
		}
		
		if(AScomp.indexOf(_aIgnoreId, attackMonster.m_uniqId) == -1)
		{
			_aIgnoreId.Add(attackMonster.m_uniqId);
		}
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
		// Counts the hold down in progressed frames; at zero or below, the fade-out starts.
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
