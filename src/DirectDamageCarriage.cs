/*
 * Shows a carriage taking damage from one monster while the rest of the scene is dark. start()
 * excludes that monster from the tint, unpauses it and the carriage, and goes straight to the
 * fade-out. Each fade step then clears the carriage's tint again. _exec() is a small state
 * machine: it moves a hit-point clip to _dispPos, counts its number, waits, moves it back and
 * starts the fade-out. _end() stores _nextHp as the carriage HP and pauses both again.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class DirectDamageCarriage : DirectBaseFade {
	//------------------------------------------------------------------------------------------------------------
	//
	//	フィールド
	//
	//------------------------------------------------------------------------------------------------------------

	protected const int CD_START		= 0;
	/// <summary>
	/// Steps held in _execPhase; -1, set after CD_END, matches no case.
	/// </summary>
	protected const int CD_DAMAGE_COUNT	= 1;
	protected const int CD_DAMAGE_COUNT_END = 2;
	protected const int CD_WAIT			= 3;
	protected const int CD_END			= 4;
	
	protected static readonly int _FADE_FRAME_LOCAL =  ASutil.Calc15FrameRateTo(10);			//	暗転フレーム

	protected static readonly int	_MOVE_FRAME			= ASutil.Calc15FrameRateTo(6);			//	移動ﾌﾚｰﾑ数
	protected static readonly int	_WAIT_FRAME			= ASutil.Calc15FrameRateTo(15);			//	待機ﾌﾚｰﾑ数

	protected int _execPhase;
	
	protected BattleMonster _monster;
	protected int _nextHp;
	protected AsPoint _startPos = new AsPoint();						//	開始時のﾎﾟｼﾞｼｮﾝ
	protected AsPoint _dispPos = new AsPoint();							//	HPの数字ｴﾌｪｸﾄを表示するﾎﾟｼﾞｼｮﾝ

	protected MovieClip _hitPointMc;
	protected MCNumeric _numHitPoint;

	protected int _count;

	public DirectDamageCarriage(CreatureManager creatureManager, BattleMonster monster, int hp)
		: base(creatureManager)
	{
		_monster = monster;
		_nextHp = hp;
		_hitPointMc = null;
		_fadeFrame = _FADE_FRAME_LOCAL;
		_inoutFrame = _FADE_FRAME_LOCAL;
		_waitFrame = _FADE_FRAME_LOCAL;
		_dispPos = new AsPoint(256, 192);
		_bPause = true;
	}


	//	開始
	public override void start()
	{
		base.start();

		_aIgnoreId.Add(_monster.m_uniqId);
		
		_monster.m_bPause = false;
		_creatureManager.getCarriage().m_bPause = false;
		// Called right after base.start(), so the fade-in is replaced before it runs, and the fade
		// goes from _endAlpha back to _startAlpha.
		_startFadeOut();
	}

	protected override void _exec()
	{
		switch (_execPhase)
		{
		case CD_START:
		{
			_count += ASutil.GetProgressFrame();

			_hitPointMc.x = Interpolate.GetF(0, _MOVE_FRAME, _startPos.x, _dispPos.x, 0, _count);
			_hitPointMc.y = Interpolate.GetF(0, _MOVE_FRAME, _startPos.y, _dispPos.y, 0, _count);

			if (_count >= _MOVE_FRAME)
			{
				// The counter is reused from here on: it now holds the value the numeral shows.
				_count = AScomp.toInt(_numHitPoint.GetNumeric());
				_execPhase = CD_DAMAGE_COUNT;
			}
		}
		break;
		case CD_DAMAGE_COUNT:
		{
			_count -= ASutil.GetProgressFrame();
			_numHitPoint.SetNumeric(_count);
			ZnUtils.playLabel(_hitPointMc, "damage");
			ZnUtils.playLabel(_hitPointMc.getChildByName("HP_point"), "in");

			_execPhase = CD_DAMAGE_COUNT_END;
		}
		break;
		case CD_DAMAGE_COUNT_END:
		{
			if (AScomp.currentFrameLabel(_hitPointMc.getChildByName("HP_point")) == "end")
			{
				ZnUtils.playLabel(_hitPointMc.getChildByName("HP_point"), "stop");

				// Counting stops once the value is at or above _nextHp or at zero or below;
				// otherwise another count step runs.
				if (_count >= _nextHp  || _count <= 0)
				{
					_execPhase = CD_WAIT;
					_count = 0;
				}
				else
				{
					_execPhase = CD_DAMAGE_COUNT;
				}
			}
		}
		break;
		case CD_WAIT:
		{
			_count += ASutil.GetProgressFrame();

			if (_count >= _WAIT_FRAME)
			{
				_execPhase = CD_END;
				_count = 0;
			}
		}
		break;
		case CD_END:
		{
			_count += ASutil.GetProgressFrame();

			_hitPointMc.x = Interpolate.GetF(0, _MOVE_FRAME, _dispPos.x, _startPos.x, 0, _count);
			_hitPointMc.y = Interpolate.GetF(0, _MOVE_FRAME, _dispPos.y, _startPos.y, 0, _count);
			if (_count >= _MOVE_FRAME)
			{
				_execPhase = -1;
				_startFadeOut();
			}
		}
		break;
		}
		base._exec();
	}

	// 暗転表示
	protected override void _fade(ColorRGBA color)
	{
		base._fade(color);
		// Runs after the base send, so the carriage loses the tint on every fade step.
		_creatureManager.getCarriage().setColorTransform(new ColorTransform());
	}

	// 終了
	protected override void _end()
	{
		// The carriage HP changes only here, when the direct ends.
		_creatureManager.m_battleParam.m_hp_carriage = _nextHp;
		_monster.setDirectQue();
		_monster.m_bPause = true;
		_creatureManager.getCarriage().m_bPause = true;
		
		base._end();
	}
}
