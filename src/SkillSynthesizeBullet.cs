/*
 * Animates one ball of a synthesis effect as a small per-frame state machine driven by control().
 * The constructor places the clip and precomputes one position per frame. In the IN phase it waits
 * _delayFrame, then starts the InStayOutClip pop-in and raises m_ballInStarted. The owner then
 * calls startMove, after which control waits the new delay, raises m_moveStarted, steps along the
 * path and finally raises m_moveEnded with the ball at its end point.
 */
using pumpkin.display;
using UnityEngine;
using System;
using System.Collections.Generic;

internal class SkillSynthesizeBullet
{
	/// <summary>
	/// Empty handlers let the events be raised with no subscriber; release sets them to null, so
	/// control and startMove must not run afterwards.
	/// </summary>
	public event Action<int> m_moveStarted = (int a) => { };
	public event Action<SkillSynthesizeBullet> m_moveEnded = (SkillSynthesizeBullet a) => { };
	public event Action<int> m_ballInStarted = (int a) => { };

	private enum _PHASE : int
	{
		NONE = 0,
		IN,
		MOVE,
	}
	
	private const float	_ABSORB_BALL_POWER = 2f;
	private const float	_BALL_SCALE_PLUS = 0.05f;
	
	private _PHASE				_phase;
	private MovieClip			_baseMc;
	private InStayOutClip		_isoMc;
	private List< AsPoint >		_movePosList = new List<AsPoint>();
	private AsPoint				_startPos;
	private AsPoint				_endPos;
	private int					_uniqueId;
	private int					_frame;
	private int					_dFrame;
	private int					_maxFrame;
	private	int					_delayFrame;
	private bool				_bMain;
	
	public static readonly int FRAME_ATTACK_MOVE = ASutil.Calc15FrameRateTo( 11 );
	
	public SkillSynthesizeBullet(DisplayObjectContainer parent, AsPoint startPos, AsPoint targetPos, int uniqueId, int maxFrame, int startDelayFrame, bool bMain)
	{
		_startPos		= startPos;
		_endPos			= targetPos;
		_maxFrame		= maxFrame;
		_delayFrame		= startDelayFrame;
		_uniqueId		= uniqueId;
		_bMain			= bMain;
		
		_baseMc = ResourceManager.getInstance().createResource( "effectBallMc", "SkillSynthesize/SkillSynthesize.swf" );
		_baseMc.x = _startPos.x;
		_baseMc.y = _startPos.y;
		
		// The main ball starts at full size and eases with _getEasingQuartic; the others start at
		// 0.4 and use Interpolate.getEasingN with power 2.
		float scale = _bMain ? 1.0f : 0.4f;
		_baseMc.scaleX = scale;
		_baseMc.scaleY = scale;
		parent.addChild( _baseMc );
		
		_setMovePositionList();

		_phase = _PHASE.IN;
	}
	
	public MovieClip getMc() {
		return this._baseMc;
	}
	
	private void _moveEnded()
	{
		_phase = _PHASE.NONE;
		_baseMc.x = _endPos.x;
		_baseMc.y = _endPos.y;
		this.m_moveEnded( this );
	}
	
	public void plusBallScale() {
		// Each call adds 0.05 to both axes; for example a main ball goes from 1.0 to 1.05.
		_baseMc.scaleX += _BALL_SCALE_PLUS;
		_baseMc.scaleY += _BALL_SCALE_PLUS;
	}
	
	public void release() {
		_baseMc = ZnUtils.removeParent( _baseMc );
		this.m_moveStarted = null;
		this.m_moveEnded = null;
		this.m_ballInStarted = null;
	}

	public void control()
	{
		switch(_phase)
		{
		case _PHASE.IN:
			_controlIn();
			break;
		case _PHASE.MOVE:
			_controlMove();
			break;
		default:
			break;
		}
	}

	public void startMove(int delayFrame) {
		_phase			= _PHASE.MOVE;
		_delayFrame		= delayFrame;
		_frame			= 0;
		_dFrame			= 0;
	}

	//!	@brief	プルップルイン制御
	private void _controlIn() {
		_dFrame += ASutil.GetProgressFrame();
		if(this._dFrame >= this._delayFrame){//	ディレイ終了
			this._isoMc = new InStayOutClip(this._baseMc, false);
			this._isoMc.startIn(null, false);//	プルップルイン開始

			this.m_ballInStarted(this._uniqueId);

			// With phase NONE, control does nothing until startMove is called.
			this._phase = _PHASE.NONE;//	何もしなくなる
		}
	}
	
	//!	@brief	移動制御
	private void _controlMove()
	{
		if(_dFrame < _delayFrame)
		{
			_dFrame += ASutil.GetProgressFrame();
			if( _dFrame >= _delayFrame )
			{
				this.m_moveStarted(this._uniqueId);
			}
			return;
		}
		
		_move();
	}
	
	//!	@brief	プルップルイン終了時コールバック
	private void _cbInStayOutEnded(InStayOutClip iso) {
		this.m_moveEnded(this);
	}

	//!	@brief	 //	デフォルトイージング移動
	private void _move()
	{
		// Frames advance by the elapsed count, so one tick may skip path points. Once _frame
		// reaches _maxFrame, the clip snaps to _endPos through _moveEnded.
		_frame += ASutil.GetProgressFrame();
		if(_frame < _maxFrame)
		{
			_baseMc.x = _movePosList[_frame].x;
			_baseMc.y = _movePosList[_frame].y;
		}
		else
		{
			_moveEnded();
		}
	}
	
	// 0から最大まで増えていく処理
	private void _setMovePositionList()
	{
		if(_bMain)
		{
			for(int i = 0; i < _maxFrame; ++i)
			{
				float x = _getEasingQuartic( 0, _maxFrame, _startPos.x, _endPos.x, i);
				float y = _getEasingQuartic( 0, _maxFrame, _startPos.y, _endPos.y, i);
				_movePosList.Add( new AsPoint( x, y ) );
			}
		}
		else
		{
			for(int i = 0; i < _maxFrame; ++i)
			{
				float x = Interpolate.getEasingN(0, _maxFrame, _startPos.x, _endPos.x, _ABSORB_BALL_POWER, i);
				float y = Interpolate.getEasingN(0, _maxFrame, _startPos.y, _endPos.y, _ABSORB_BALL_POWER, i);
				_movePosList.Add( new AsPoint( x, y ) );
			}
		}
	}
	
	private float _getEasingQuartic( int startFrame, int endFrame, float startVal, float endVal, int frame )
	{
		// The guards return exact endpoints, because at f = 0 the formula alone gives startVal
		// plus 1/1024 of the distance. Example: start 0, end 100, 10 frames; frame 5 gives f 0.5
		// and 100 × 2^-5 = 3.125, and frame 9 gives 50.
		if( startFrame >= frame ) { return startVal; }
		if( endFrame <= frame ) { return endVal; }
		float valTotal = endVal - startVal;
		
		//時間を摘出
		float f = ((float)(frame - startFrame))/(float)(endFrame - startFrame);
		
		return valTotal * Mathf.Pow(2, 10 * (f - 1)) + startVal;
	}
}
