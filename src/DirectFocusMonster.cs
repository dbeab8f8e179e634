/*
 * Runs a battle camera sequence that zooms the background onto one monster, holds, then zooms out
 * to a scale fitted to how widely the monsters are spread. _setPhase runs a one-time entry hook
 * when the phase changes, and _control runs that phase's per-frame hook. _animFrame is reset on
 * entry and advanced by progress frames. The constructor sets _bPause and hands the background
 * manager over to this direction with m_bDirect. _end undoes that and the other flag changes.
 * Durations, zoom scale and target pausing come from virtual getters, so subclasses can retime the
 * sequence without changing the phase logic.
 */
using System.Collections;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class DirectFocusMonster :DirectBase 
{
	/// <summary>
	/// _PHASE_NONE has no entry or per-frame hook, so once _end sets it the direction does nothing
	/// more.
	/// </summary>
	protected const int _PHASE_NONE =			0;
	protected const int _PHASE_PRE_ZOOM	=		1;
	protected const int _PHASE_ZOOM_IN =		2;
	protected const int _PHASE_STAY =			3;
	protected const int _PHASE_ZOOM_OUT =		4;
	
	/// <summary>
	/// Durations are given as frame counts at 15 fps and converted by ASutil.Calc15FrameRateTo. The
	/// rest of the code reads them only through the virtual m_ getters.
	/// </summary>
	protected static readonly int _PRE_ZOOM_FRAME = ASutil.Calc15FrameRateTo( 3 );
	protected static readonly int _ZOOM_IN_FRAME = ASutil.Calc15FrameRateTo( 5 );
	protected static readonly int _STAY_FRAME = ASutil.Calc15FrameRateTo( 30 );
	protected static readonly int _ZOOM_OUT_FRAME = ASutil.Calc15FrameRateTo( 10 );
	protected const float _ZOOM_IN_SCALE = 2.0f;
	
	protected BattleParam _battleParam;
	protected CreatureManager _creatureManager;
	/// <summary>
	/// The monster is stored by unique id and looked up on every use, so if it disappears
	/// mid-direction the camera simply stops following it while the timers keep running.
	/// </summary>
	protected int _monsUniqId;
	protected int _phase;
	protected int _animFrame;
	/// <summary>
	/// Camera centre and scale captured when zoom-in begins; they are the start points of the
	/// zoom-in interpolation.
	/// </summary>
	protected float _startBgCenterX;
	protected float _startBgScale;
	
	/// <summary>
	/// Set by _battleOffset when zoom-out begins and used as the zoom-out's target scale.
	/// </summary>
	private float _nextScale;		// 次のステージのScale
	
	public DirectFocusMonster( BattleParam battleParam, CreatureManager creatureManager, BattleMonster mons )
	{
		_bPause = true;
		_battleParam = battleParam;
		_creatureManager = creatureManager;
		_monsUniqId = mons.m_uniqId;
		
		// m_bDirect stays true until _end clears it.
		_battleParam.m_bgManager.m_bDirect = true;
	}
	
	protected virtual int m_preZoomFrame
	{
		get{ return _PRE_ZOOM_FRAME; }
	}
	
	protected virtual int m_zoomInFrame
	{
		get{ return _ZOOM_IN_FRAME; }
	}
	
	protected virtual float m_zoomInScale
	{
		get{ return _ZOOM_IN_SCALE; }
	}
		
	protected virtual int m_stayFrame
	{
		get{ return _STAY_FRAME; }
	}
	
	protected virtual int m_zoomOutFrame
	{
		get{ return _ZOOM_OUT_FRAME; }
	}
		
	/// <summary>
	/// When false, start unpauses the target monster and _end pauses it again.
	/// </summary>
	protected virtual bool m_bTargetPause
	{
		get{ return false; }
	}
	

	public override void start()
	{
		base.start();
		
		if( !m_bTargetPause )
			_setPauseMonster( false );
		_setPhase( _PHASE_PRE_ZOOM );
	}
	
	
	public override void exit()
	{
		_end();
		
		base.exit();
	}
	
	
	protected virtual void _setPhase( int phase )
	{
		// Setting the current phase again is ignored, so an entry hook never resets _animFrame
		// mid-phase.
		if( _phase != phase )
		{
			_phase = phase;
			switch( _phase )
			{
			case _PHASE_PRE_ZOOM:	_changePreZoom();	break;
			case _PHASE_ZOOM_IN:	_changeZoomIn();	break;
			case _PHASE_STAY:		_changeStay();		break;
			case _PHASE_ZOOM_OUT:	_changeZoomOut();	break;
			}
		}
	}
	
	
	protected override void _control()
	{
		switch( _phase )
		{
		case _PHASE_PRE_ZOOM:	_controlPreZoom();	break;
		case _PHASE_ZOOM_IN:	_controlZoomIn();	break;
		case _PHASE_STAY:		_controlStay();		break;
		case _PHASE_ZOOM_OUT:	_controlZoomOut();	break;
		}
	}
	
	// offset から centerXに変換
	protected float _bgOffset2CenterX( float offset, float scale )
	{
		// Converts a left-edge pixel offset into a background centre coordinate. Example: offset
		// 0, scale 2, scrollPos 100 gives 100 + 512 / 2 = 356.
		return _battleParam.m_bgInfo.m_scrollPos + ( ( offset + 512.0f ) / scale );
	}
	
	// centerX から offsetに変換
	protected float _bgCenterX2Offset( float centerX, float scale )
	{
		float offset = ( ( centerX - _battleParam.m_bgInfo.m_scrollPos ) * scale ) - 512.0f;
		// Negative offsets clamp to 0, so this is only the inverse of _bgOffset2CenterX away from
		// the left edge. With scrollPos 100, centre 356 at scale 2 gives 0, and centre 200 at
		// scale 2 gives -312, which becomes 0.
		offset = ZnUtils.maxNumber( offset , 0.0f );
		return offset;
	}
	
	
	/// <summary>
	/// The only state this method changes is _nextScale, which is derived from the horizontal
	/// spread of the monsters. The field width is clamped to 307.2..921.6 and shifted to 0..614,
	/// then mapped to 0..1. The rate is multiplied by 0.3, 0.8 and 1.5 (0.36 in all), so the scale
	/// runs from 1.25 for a narrow field down to 0.89 for a wide one.
	/// </summary>
	protected void _battleOffset()
	{
		ArrayList aGlobalMinMaxX = _creatureManager.getMonsterGlobalMinMax();
		// 戦場分のXサイズ
		float fieldSizeX = AScomp.toFloat(aGlobalMinMaxX[1]) - AScomp.toFloat(aGlobalMinMaxX[0]) + 48.0f;
		
		// 必要なオフセット量の算出
		// 普通（同一）の倍率時オフセット量
		float nomalOffsetSizeX = 1.0f / _battleParam.m_bgManager.m_nextScale * 1024.0f;
		// フィットしていない画面左半分のピクセル数
		float scaleOffset = ( AScomp.toFloat(aGlobalMinMaxX[0]) - ( ( nomalOffsetSizeX - fieldSizeX ) * 0.6f ) ) - 24.0f;
		if( scaleOffset < 0.0f )
		{
			// フィットに必要ならマージン幅まで詰める
			scaleOffset = 0.0f;
		}
		// フィットしていない画面右半分のピクセル数
		float offsetRate = Mathf.Max( 307.2f, Mathf.Min( 921.6f, fieldSizeX ) ) - 307.2f;
		// The cast truncates the fraction before interpolating, so the rate moves in whole-pixel
		// steps.
		offsetRate = Interpolate.GetF( 0, 614 , 0.0f , 1.0f , 0.0f , (int)( offsetRate ) );
		
		float offsetWide = offsetRate * 0.3f;
		// 0.8の値は試行錯誤で決定
		offsetWide *= 0.8f;
		offsetWide *= 1.5f;
		_nextScale = 1.25f - offsetWide;
	}
	
	
	protected virtual void _changePreZoom()
	{
		// m_bUpdateLimit stays false for the whole direction; _end sets it back to true.
		_battleParam.m_bUpdateLimit = false;
		_animFrame = 0;
	}
	
	protected virtual void _controlPreZoom()
	{
		_animFrame += ASutil.GetProgressFrame();
		// The comparison is strict, so this phase lasts until more than m_preZoomFrame frames have
		// passed.
		if( _animFrame > m_preZoomFrame )
		{
			_setPhase( _PHASE_ZOOM_IN );
		}
	}
	
	protected virtual void _changeZoomIn()
	{
		_animFrame = 0;
		_startBgScale = _battleParam.m_bgManager.m_scale;
		_startBgCenterX = _bgOffset2CenterX( _battleParam.m_bgManager.m_offset, _startBgScale );
		
		// 必殺技発動演出のモンスターを変更する
		BattleMonster monster = _creatureManager.getMonster( _monsUniqId );
		if( monster != null )
			monster.m_specialDepth = 676;
	}
	
	protected virtual void _controlZoomIn()
	{
		_animFrame += ASutil.GetProgressFrame();
		
		BattleMonster monster = _creatureManager.getMonster( _monsUniqId );
		if( monster != null )
		{
			float endCenterX = monster.m_posX;
			// Centre and scale both move from the captured start values to the monster's current X
			// and m_zoomInScale. The result is converted to an offset at the interpolated scale,
			// so the monster stays centred as the zoom grows.
			float bgCenterX = Interpolate.GetF( 0, m_zoomInFrame, _startBgCenterX, endCenterX, ( endCenterX - _startBgCenterX ) / 4.0f, _animFrame );
			float bgScale = Interpolate.GetF( 0, m_zoomInFrame, _startBgScale, m_zoomInScale, ( m_zoomInScale - _startBgScale ) / 4.0f, _animFrame );
			
			
			float bgOffset = _bgCenterX2Offset( bgCenterX, bgScale );
			
			_battleParam.m_bgManager.setScaleAndOffset( bgScale, bgOffset );
		}
		
		// Checked even when the monster is gone, so the phase still finishes on time.
		if( _animFrame >= m_zoomInFrame )
		{
			_setPhase( _PHASE_STAY );
		}
	}
	
	
	protected virtual void _changeStay()
	{
		_animFrame = 0;
	}
	
	protected virtual void _controlStay()
	{
		_animFrame += ASutil.GetProgressFrame();
		if( _animFrame >= m_stayFrame )
		{
			_setPhase( _PHASE_ZOOM_OUT );
		}
	}
	
	
	protected virtual void _changeZoomOut()
	{
		_animFrame = 0;
		_battleOffset();
	}
	
	protected virtual void _controlZoomOut()
	{
		_animFrame += ASutil.GetProgressFrame();
		
		BattleMonster monster = _creatureManager.getMonster( _monsUniqId );
		if( monster != null )
		{
			// The zoom-out still follows the monster. The offset is blended from its value at the
			// zoom-in scale to its value at the current scale, and both are recomputed from the
			// monster's X on every frame.
			float bgScale = Interpolate.GetF( 0, m_zoomOutFrame, m_zoomInScale, _nextScale, ( _nextScale - m_zoomInScale ) / ( -4.0f ), _animFrame );
			float endCenterX = monster.m_posX;
			float bgOffset = Interpolate.GetF( 0, m_zoomOutFrame, _bgCenterX2Offset( endCenterX, m_zoomInScale ), _bgCenterX2Offset( endCenterX, bgScale ), 0, _animFrame );
			
			_battleParam.m_bgManager.setScaleAndOffset( bgScale, bgOffset );
		}
		
		if( _animFrame >= m_zoomOutFrame )
		{
			// Calls _end directly instead of moving to another phase, which sets _bEnd and
			// restores the battle state.
			_end();
		}
	}
	
	protected virtual void _end()
	{
		// _end can be reached both from _controlZoomOut and from exit, and this guard makes the
		// restore run only once.
		if( !_bEnd )
		{
			_battleParam.m_bUpdateLimit = true;
			_battleParam.m_bgManager.m_bDirect = false;
			BattleMonster monster = _creatureManager.getMonster( _monsUniqId );
			if( monster != null )
				monster.m_specialDepth = 0;
			
			if( !m_bTargetPause )
				_setPauseMonster( true );
			
			_bEnd = true;
			_setPhase( _PHASE_NONE );
		}
	}
	
	protected virtual void _setPauseMonster( bool bPause )
	{
		// Builds a one-element list of ids, so only the focused monster's m_bPause is changed.
		ArrayList aIDs = new ArrayList(new int[] { _monsUniqId } );
		
		foreach( int id in aIDs )
		{
			BattleMonster monster = _creatureManager.getMonster( id );
			if( monster != null )
				monster.m_bPause = bPause;
		}
	}
}
