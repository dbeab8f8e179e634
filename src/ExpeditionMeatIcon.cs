/*
 * Drops a treasure bitmap from above into place while fading it in, then plays a one-off effect
 * and sound. The constructor attaches a holder sprite to the parent and loads the bitmap into it.
 * setFall arms the drop with a start delay, and control must then be called once per frame. Each
 * call counts down the delay, steps the holder's y and alpha, and when the drop completes switches
 * back to the wait phase. Position and alpha are applied to the holder sprite, so the bitmap moves
 * and fades with it.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

/// <summary>
/// 探索お宝アイコン
/// </summary>
public class ExpeditionMeatIcon
{
	/// <summary>開始位置</summary>
	private const float	_START_POS		= -150.0f;
	/// <summary>終了位置</summary>
	private const float _END_POS		= 0.0f;
	/// <summary>終了フレーム数</summary>
	private static readonly int _END_FRAME = ASutil.Calc15FrameRateTo( 5 );
	/// <summary>落下時の初速</summary>
	private const float _FALL_SPEED		= -37.5f;
	/// <summary>待機フェーズ</summary>
	private const int	_PHASE_WAIT		= 0;
	/// <summary>落下フェーズ</summary>
	private const int	_PHASE_FALL		= 1;

	// 現在のフェーズ
	private int			_phase;

	// 親DisplayObject
	private DisplayObjectContainer _parent			= null;
	// 位置計算用Spr
	private Sprite _sprBase							= null;
	// Bitmap
	private Bitmap _bmp								= null;

	/// <summary>
	/// Frames still to wait before the drop starts; it is reduced by elapsed frames, so it can pass
	/// below zero.
	/// </summary>
	private int _waitFrame							= 0;
	/// <summary>
	/// Frames elapsed since the drop began; only the constructor zeroes it, and setFall does not
	/// reset it.
	/// </summary>
	private int _animFrame							= 0;
	/// <summary>
	/// Effect clip created when the drop ends; control removes it once its current label reads
	/// "end".
	/// </summary>
	private MovieClip _mcEff						= null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="parent">親DisplayObjectContainer</param>
	/// <param name="userSelect">選択状態</param>
	public ExpeditionMeatIcon( DisplayObjectContainer parent, ExpeditionSelectInfo userSelect )
	{
		_parent = parent;
		_sprBase = new Sprite();

		_animFrame = 0;

		//親を指定
		setParent( _parent );

		//お宝アイコンを作成
		setIcon( userSelect );
	}

	/// <summary>
	/// 落下アニメが終わったか
	/// </summary>
	public bool m_bFallEnd
	{
		// The phase field starts at 0, which equals _PHASE_WAIT, so this reports true both before
		// setFall and after a drop completes.
		get { return _phase == _PHASE_WAIT; }
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void release()
	{
		// Each step checks for null before detaching effect, bitmap and holder, so a second call
		// finds nothing left to remove.
		if( _mcEff != null )
		{
			if( _mcEff.parent != null )
			{
				_mcEff.parent.removeChild( _mcEff );
			}
			_mcEff = null;
		}
		if( _bmp != null && _bmp.parent != null )
		{
			_bmp.parent.removeChild( _bmp );
		}
		_bmp = null;
		if( _sprBase != null && _sprBase.parent != null )
		{
			_sprBase.parent.removeChild( _sprBase );
		}
		_sprBase = null;
	}

	/// <summary>
	/// 親を変更
	/// </summary>
	/// <param name="parent"></param>
	public void setParent( DisplayObjectContainer parent )
	{
		_parent = parent;

		// _parent is overwritten with null before the holder is detached, so a drop that finishes
		// afterwards has no container for its effect.
		if( parent == null )
		{
			//Viewから外れる
			if( _sprBase.parent != null )
			{
				_sprBase.parent.removeChild( _sprBase );
			}
		}
		else
		{
			//Viewを変更
			_parent.addChild( _sprBase );
		}
	}

	/// <summary>
	/// このアイコンを生成
	/// </summary>
	/// <param name="info">選択状態</param>
	private void setIcon( ExpeditionSelectInfo info )
	{
		// Bitmap生成
		_bmp = ResourceManager.getInstance().createBitmap( info.getExpeditionMeatFile() );

		// Bitmapの座標をTopLeftに
		_bmp.x = -( _bmp.width * 0.5f );
		// Offsetting by half the size puts the bitmap's centre at the holder's origin; an 80 by 60
		// image sits at (-40, -30).
		_bmp.y = -( _bmp.height * 0.5f );

		// BitmapをViewに追加
		_sprBase.addChild( _bmp );
	}

	/// <summary>
	/// 落下セット
	/// </summary>
	/// <param name="wait"></param>
	public void setFall( int wait )
	{
		_waitFrame = wait;

		_setPhase( _PHASE_FALL );
	}

	/// <summary>
	/// フェーズセット
	/// </summary>
	/// <param name="phase"></param>
	private void _setPhase( int phase )
	{
		_phase = phase;

		switch( _phase )
		{
		case _PHASE_WAIT:
			break;
		case _PHASE_FALL:
			_phaseFall();
			break;
		}
	}

	/// <summary>
	/// 制御
	/// </summary>
	public void control()
	{
		if( _mcEff != null && _mcEff.currentLabel == "end" )
		{
			if( _mcEff.parent != null )
			{
				_mcEff.parent.removeChild( _mcEff );
			}
			_mcEff = null;
		}

		switch( _phase )
		{
		case _PHASE_WAIT:
			break;
		case _PHASE_FALL:
			_controlFall();
			break;
		}
	}

	/// <summary>
	/// 落下フェーズ
	/// </summary>
	private void _phaseFall()
	{
		// 初期位置、アルファ値設定
		_sprBase.y	= _START_POS;
		_sprBase.alpha = 0.0f;
	}

	/// <summary>
	/// 落下フェーズ制御
	/// </summary>
	private void _controlFall()
	{
		// With wait 3 and one elapsed frame per call, the counter goes 2, 1, 0, so the drop starts
		// on the third call; a wait of 0 or less starts it on the first.
		_waitFrame -= ASutil.GetProgressFrame();
		if( _waitFrame > 0 )
		{
			return;
		}

		// 座標計算
		_sprBase.y = Interpolate.GetF( 0, _END_FRAME, _START_POS, _END_POS, _FALL_SPEED, _animFrame );

		// アルファ値計算
		_sprBase.alpha = Interpolate.GetF( 0, _END_FRAME / 2, 0.0f, 1.0f, 0.0f, _animFrame );

		// フレームカウンタインクリメント
		_animFrame += ASutil.GetProgressFrame();

		// フレームが終端を超えた
		if( _animFrame > _END_FRAME )
		{
			// 値を終端値に合わせる
			_sprBase.y = Interpolate.GetF( 0, _END_FRAME, _START_POS, _END_POS, _FALL_SPEED, _END_FRAME );

			// Alpha uses half the frame range, _END_FRAME / 2 in integer division, while position
			// uses the full range; both are evaluated at _END_FRAME to pin the final values.
			_sprBase.alpha = Interpolate.GetF( 0, _END_FRAME / 2, 0.0f, 1.0f, 0.0f, _END_FRAME );

			// 演出終了
			_mcEff = ResourceManager.getInstance().createResource( "MystifyEffectMc", "Effect/mystifyEffect.swf" );
			_mcEff.scaleX = 0.5f;
			_mcEff.scaleY = 0.5f;
			// The effect goes into _parent rather than the holder, so the holder's y does not move
			// it; _parent must still be non-null here.
			_parent.addChild( _mcEff );
			AsSoundManager.getInstance().playSe( (int)AsSoundManager.SEID.MYSTIFY_ON, 1.0f, 2 );

			// 待機処理に移行
			_setPhase( _PHASE_WAIT );
		}
	}
}
