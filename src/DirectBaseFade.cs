/*
 * Darkens the battle display by sending a colour transform each frame, driven by a phase machine.
 * start() enters the fade-in, and _control() runs one step per frame for the current phase.
 * Fade-in raises the alpha from _startAlpha to _endAlpha, exec holds it, fade-out lowers it back,
 * and _end() clears it. Nothing here leaves the exec phase; subclasses call _startFadeOut() for
 * that. Monsters whose ids are in _aIgnoreId get their colour reset after each send, so they stay
 * unshaded.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;


public class DirectBaseFade : DirectBase
{
	//------------------------------------------------------------------------------------------------------------
	//
	//	フィールド
	//
	//------------------------------------------------------------------------------------------------------------

	protected const int _PHASE_NONE			=	0;
	/// <summary>
	/// Values held in _phase; _control() dispatches on them, and _PHASE_NONE runs no step.
	/// </summary>
	protected const int _PHASE_FADEIN		=	1;
	protected const int _PHASE_EXEC			=	2;
	protected const int _PHASE_FADEOUT		=	3;
	protected const int _PHASE_WAIT_END		=	4;

	protected const int _FADE_FRAME		=	15;							//	暗転フレーム

	protected int _phase;
	protected CreatureManager _creatureManager;							//	クリーチャー管理クラス(戦闘用)

	/// <summary>
	/// Unique ids of monsters, looked up through _creatureManager, whose colour is reset after each
	/// non-null send and whose pause flag _pauseIgnoreMonster sets.
	/// </summary>
	protected ArrayList _aIgnoreId;

	/// <summary>
	/// Frames gathered in the current fade-in or fade-out; start() and _startFadeOut() reset it to
	/// 0.
	/// </summary>
	protected int	_fadeCount;
	protected int	_fadeFrame;											//	フェード完了までのフレーム数
	protected int	_inoutFrame;										//	入りと抜けの時間
	protected int	_waitFrame;											//	待機時間

	protected ColorRGBA	_colorBase;
	protected ColorTransform _colorTrans;								//	表示カラー変換用クラス

	/// <summary>
	/// When true, the end of the fade-out calls _end() at once; when false, the phase stays at
	/// _PHASE_WAIT_END until something else ends it.
	/// </summary>
	protected bool	_bAutoEnd;


	protected float	_startAlpha;
	protected float	_endAlpha;
	//------------------------------------------------------------------------------------------------------------
	//
	//	publicメソッド
	//
	//------------------------------------------------------------------------------------------------------------

	//	コンストラクタ
	public DirectBaseFade(CreatureManager creatureManager)
	{
		_creatureManager = creatureManager;
		_bAutoEnd		= true;

		_aIgnoreId = new ArrayList();

		// The colour starts as opaque white and is then set to black below, keeping alpha 1 until
		// the first fade step rewrites it.
		_colorBase = new ColorRGBA();
		_colorBase.r = 1;
		_colorBase.g = 1;
		_colorBase.b = 1;
		_colorBase.a = 1;

		_inoutFrame = _FADE_FRAME;
		_waitFrame = _FADE_FRAME;

		// 初期化
		_phase = _PHASE_NONE;

		_colorBase.r = 0;
		_colorBase.g = 0;
		_colorBase.b = 0;
		_startAlpha = 0;
	
		// By default the fade runs from clear to half-dark; subclasses overwrite these two values
		// to change the depth.
		_endAlpha = 0.5f;

	}
		
	//	開始
	public override void start()
	{
		
		base.start();
		
		// フェード カウンタをクリア
		_fadeCount = 0;
		// Both fades last _inoutFrame frames, so a subclass sets the fade length by changing
		// _inoutFrame in its constructor.
		_fadeFrame = _inoutFrame;

		// フェード開始
		_phase = _PHASE_FADEIN;
	}
	
	//	終了
	public override void exit()
	{
		// 強制終了かもしれないのでフェード終了処理を追加しておく
		if (_phase != _PHASE_NONE)
		{
			// A forced exit still clears the tint and sets _bEnd, so no darkening is left on
			// screen.
			_end();
		}
		base.exit();
	}
	
	//	制御
	protected override void _control()
	{
		switch (_phase)
		{
		case _PHASE_FADEIN:		_fadeIn();		break;
		case _PHASE_EXEC:		_exec();		break;
		case _PHASE_FADEOUT:	_fadeOut();		break;
		case _PHASE_WAIT_END:	_waitEnd();		break;
		}
	}

	protected void _fadeIn() {

		// Frames progressed this tick are added, so the fade length stays in frame units even when
		// several frames pass at once.
		_fadeCount += ASutil.GetProgressFrame();

		// Alpha follows _fadeCount, from _startAlpha at 0 to _endAlpha at _fadeFrame.
		_colorBase.a = Interpolate.GetF(0, _fadeFrame,
										_startAlpha, _endAlpha,
										0, _fadeCount);

		_fade(_colorBase);

		if (_fadeCount >= _fadeFrame) {
			_startExec();
		}
	}

	protected virtual void _exec()
	{
		_fade(_colorBase);
	}

	protected virtual void _fadeOut() {

		_fadeCount += ASutil.GetProgressFrame();
		// The same curve runs backwards, from _endAlpha at 0 to _startAlpha at _fadeFrame.
		_colorBase.a = Interpolate.GetF(0, _fadeFrame,
										_endAlpha, _startAlpha,
										0, _fadeCount);

		_fade(_colorBase);

		if (_fadeCount >= _fadeFrame) {
			_fadeEnd();
			if (_bAutoEnd) {
				_end();
			} else {
				_phase = _PHASE_WAIT_END;
			}
		}
	}

	protected virtual void _fadeEnd()
	{
		// A null transform marks the end of the darkening, and _dispatchColorTransEvent skips the
		// ignore-list reset for it.
		_dispatchColorTransEvent(null);
	}

	protected virtual void _waitEnd()
	{
	}

	protected virtual void _fade(ColorRGBA color)
	{
		// Only the low 24 bits of the colour are passed; the alpha goes separately.
		_colorTrans = ZnUtils.createColorTransform(
			(uint)(color.RGB & 0xFFFFFF), color.a);
		_dispatchColorTransEvent(_colorTrans);
	}

	protected virtual void _dispatchColorTransEvent(ColorTransform colorTrans)
	{
		dispatchEvent(new BattleEvent("BATEVENT_DIRECT_COLOR_TRANS", colorTrans));

		// The event tints everything first; then each ignored monster gets an empty
		// ColorTransform, which undoes the tint for it.
		if (colorTrans != null)
		{
			ColorTransform colorTransNo = new ColorTransform();

			// 暗転から除外するクリーチャーのカラーを戻す
			foreach(int mid in _aIgnoreId)
			{
				BattleMonster monster = _creatureManager.getMonster(mid);
				if (monster != null)
				{
					monster.setColorTransform(colorTransNo);
				}
			}
		}
	}

	protected virtual void _startExec()
	{
		_phase = _PHASE_EXEC;
	}

	protected virtual void _startFadeOut()
	{
		_fadeCount = 0;
		_fadeFrame = _inoutFrame;
		_phase = _PHASE_FADEOUT;
	}

	protected virtual void _end()
	{
		// The zero alpha is sent before _phase goes back to none, so a transparent transform
		// replaces the tint.
		_colorBase.g = _colorBase.b = _colorBase.r = _colorBase.a = 0;
		_fade(_colorBase);
		_phase = _PHASE_NONE;
		_bEnd = true;
	}

	/// <summary>
	/// True pauses and false resumes each listed monster that _creatureManager still finds; ids it
	/// cannot find are skipped.
	/// </summary>
	protected virtual void _pauseIgnoreMonster(bool bPause)
	{
		// フェードアウト対象外に設定された敵の一時停止解除
		foreach(int mid in _aIgnoreId)
		{
			BattleMonster monster = _creatureManager.getMonster(mid);
			if (monster != null)
			{
				monster.m_bPause = bPause;
			}
		}
	}
}
