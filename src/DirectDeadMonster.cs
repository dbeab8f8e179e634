/*
 * A pause fade for a monster finish. It keeps the default black fade from 0 to 0.5 and lets the
 * dead monster and its attacker keep moving while all else is dark. It holds for _waitFrame
 * frames, then fades out and pauses the listed monsters again.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class DirectDeadMonster : DirectBaseFadeQue
{
	protected int _count;
	
	public DirectDeadMonster(CreatureManager creatureManager, BattleMonster deadMonster, BattleMonster attackMonster)
		: base(creatureManager)
	{
		_inoutFrame = Config.MONSTER_FINISH_INOUT_FRAME;
		_waitFrame  = Config.MONSTER_FINISH_STOP_FRAME;
		_bPause		= true;
	}

	//	対象となる敵を追加
	public void addMonster(BattleMonster deadMonster, BattleMonster attackMonster)
	{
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
		// The hold runs down in progressed frames; zero or below starts the fade-out.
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
