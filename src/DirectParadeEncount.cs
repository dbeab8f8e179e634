/*
 * Plays the wave encounter direction. The constructor builds the wave message effect with the wave
 * count text, a status display for each living enemy in division 1, and a camera focus point.
 * Phases run FocusInDelay, then FocusIn (the camera zooms to the focus point), then Stay (until
 * the message animation reaches its end label), then FocusOut, which ends at once. Every control
 * call also ticks the message effect and the status displays. _end releases both, returns the
 * background from direct mode, sets an accel offset and stops the scroll.
 */
using System.Collections;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;


public class DirectParadeEncount : DirectBase
{
	private enum _Phase	{	None,
							FocusInDelay,
							FocusIn,
							Stay,
							FocusOut,
						};
	
	private BattleParam _battleParam;
	
	
	private _Phase	_phase;
	private int		_animFrame;
	
	private float _startBgCenterX;
	private float _startBgScale;
	
	
	private float _forcusPosX;
	
	
	private EffectOneMcAndMessage		_effectWaveMessage;					// エンカウント演出
	
	private CreatureManager				_creatureManager;					// クリーチャマネージャ	
	/// <summary>
	/// One MonsterOnStatus per living enemy. setPauseMenu hides them while the pause menu is open,
	/// and _end releases them.
	/// </summary>
	private ArrayList					_aEnemyStatus;
	
	
	public DirectParadeEncount( BattleParam battleParam, CreatureManager creatureManager, string encountMessage, string waveCountMessage )
	{
		_battleParam = battleParam;
		_creatureManager = creatureManager;
		
		// WaveのメッセージだけWave数に変更を加える
		MovieClip movieClip = ResourceManager.getInstance().createResource( "WaveMessageMc", getSwfPath() );
		// Only the child WaveTextMc.WaveTextDt gets the wave count text, before the clip is handed
		// to the effect.
		TextControl.setText( movieClip.getChildByTree("WaveTextMc.WaveTextDt"), waveCountMessage, false, true );
		
		_effectWaveMessage = new EffectOneMcAndMessage( encountMessage, movieClip, _battleParam.getPrioritySpr( 113 ) );
		
		_forcusPosX = 0.0f;
		_aEnemyStatus = new ArrayList();
		
		Sprite battleStatusSpr = _battleParam.getPrioritySpr( 107 );

		foreach( BattleMonster monster in creatureManager.getAliveMonsters( 1 ) )
		{
			MonsterOnStatus mon = new MonsterOnStatus( battleStatusSpr, _creatureManager, true );
			mon.setMonster( monster );
			_aEnemyStatus.Add( mon );
			// m_bSelected is set on each enemy shown with a status display.
			monster.m_bSelected = true;
			
			_forcusPosX += monster.m_posX;
		}
		_forcusPosX /= creatureManager.getAliveMonsters( 1 ).Count;
		
		float bgOffsetPosX = _bgOffset2CenterX( _battleParam.m_bgManager.m_offset, _battleParam.m_bgManager.m_scale );
		// Moves the focus 80% of the way from the current camera centre toward the enemies'
		// average X. Example: centre 500 and average 800 give 500 + 300 * 0.8 = 740.
		_forcusPosX = bgOffsetPosX + ( ( _forcusPosX - bgOffsetPosX ) * 0.8f );
		_bPause = true;
		_battleParam.m_bgManager.m_bDirect = true;
	}

	public static string getSwfPath()
	{
		return "Caption/CaptionWaveMessage.swf";
	}
	
	
	public override void start()
	{
		base.start();
		
		_setPhase( _Phase.FocusInDelay );
	}
	
	
	public override void exit()
	{
		_end();
		
		base.exit();
	}
	
	public override void setPauseMenu( bool bPause )
	{
		foreach( MonsterOnStatus s in _aEnemyStatus )
		{
			s.m_bVisible = !bPause;
		}
	}
	
	private int m_preFocusFrame
	{
		get{ return 1; }
	}
	
	private int m_focusInFrame
	{
		// A raw frame count, unlike the stay and focus-out values, which are converted from 15
		// fps.
		get{ return 30; }
	}
	
	private float m_focusInScale
	{
		get{ return 1.5f; }
	}
	
	private int m_stayFrame
	{
		get{ return ASutil.Calc15FrameRateTo( 25 ); }
	}
	
	private int m_focusOutFrame
	{
		get{ return ASutil.Calc15FrameRateTo( 5 ); }
	}
	
	private bool m_bTargetPause
	{
		get{ return false; }
	}	

	
	private void _setPhase( _Phase phase )
	{
		if( _phase != phase )
		{
			_phase = phase;
			switch( _phase )
			{
			case _Phase.FocusInDelay:	_changePreFocus();	break;
			case _Phase.FocusIn:		_changeFocusIn();	break;
			case _Phase.Stay:			_changeStay();		break;
			case _Phase.FocusOut:		_changeFocusOut();	break;
			}
		}
	}
	
	
	protected override void _control()
	{
		switch( _phase )
		{
		case _Phase.FocusInDelay:		_controlPreFocus();		break;
		case _Phase.FocusIn:			_controlFocusIn();		break;
		case _Phase.Stay:				_controlStay();			break;
		case _Phase.FocusOut:			_controlFocusOut();		break;
		}
		
		// The message effect is null after _end, so it is checked before ticking.
		if( _effectWaveMessage != null )
			_effectWaveMessage.control();
		
		// The list is cleared in _end, so status displays stop being ticked after that.
		foreach( MonsterOnStatus s in _aEnemyStatus )
		{
			s.control();
		}
	}
	
	// offset から centerXに変換
	private float _bgOffset2CenterX( float offset, float scale )
	{
		return _battleParam.m_bgInfo.m_scrollPos + ( ( offset + 512.0f ) / scale );
	}
	
	// centerX から offsetに変換
	private float _bgCenterX2Offset( float centerX, float scale )
	{
		// Clamps negative offsets to 0, like the offset-to-centre pair in DirectFocusMonster.
		float offset = ( ( centerX - _battleParam.m_bgInfo.m_scrollPos ) * scale ) - 512.0f;
		offset = ZnUtils.maxNumber( offset , 0.0f );
		return offset;
	}
	
	private void _changePreFocus()
	{

		_animFrame = 0;
	}
	
	
	private void _controlPreFocus()
	{
		_animFrame += ASutil.GetProgressFrame();
		// With m_preFocusFrame of 1, the zoom starts only after more than one progress frame.
		if( _animFrame > m_preFocusFrame )
		{
			_setPhase( _Phase.FocusIn );
		}
	}
	
	private void _changeFocusIn()
	{
		_animFrame = 0;
		_startBgScale = _battleParam.m_bgManager.m_scale;
		_startBgCenterX = _bgOffset2CenterX( _battleParam.m_bgManager.m_offset, _startBgScale );
	}
	
	private void _controlFocusIn()
	{
		_animFrame += ASutil.GetProgressFrame();

		float endCenterX = _forcusPosX;
		// The camera moves toward the fixed _forcusPosX computed at construction, rather than
		// following any monster as it moves.
		float bgCenterX = Interpolate.GetF( 0, m_focusInFrame, _startBgCenterX, endCenterX, ( endCenterX - _startBgCenterX ) / 4.0f, _animFrame );
		float bgScale = Interpolate.GetF( 0, m_focusInFrame, _startBgScale, m_focusInScale, ( m_focusInScale - _startBgScale ) / 4.0f, _animFrame );
		
		
		float bgOffset = _bgCenterX2Offset( bgCenterX, bgScale );
		
		_battleParam.m_bgManager.setScaleAndOffset( bgScale, bgOffset );
		
		if( _animFrame >= m_focusInFrame )
		{
			_setPhase( _Phase.Stay );
		}
	}
	
	
	private void _changeStay()
	{
		// How long Stay lasts depends on the message animation reaching its end label, not on a
		// frame count.
		_effectWaveMessage.playIn();
	}
	
	private void _controlStay()
	{
		if( _effectWaveMessage.isEndLabel() )
		{
			_setPhase( _Phase.FocusOut );
		}
	}
	
	
	private void _changeFocusOut()
	{
	}
	
	private void _controlFocusOut()
	{
		// FocusOut has no animation of its own; the direction ends on the first control call in
		// this phase.
		_end();
	}
	
	private void _end()
	{
		// _end is reachable from both exit and _controlFocusOut, and this guard makes the release
		// run only once.
		if( !_bEnd )
		{
			// 戦闘ステータス表示の開放
			foreach( MonsterOnStatus mon in _aEnemyStatus )
			{
				mon.release();
			}
			_aEnemyStatus.Clear();
			
			// エンカウント演出の開放
			if( _effectWaveMessage != null )
			{
				_effectWaveMessage.release();
			}
			_effectWaveMessage = null;
			
			
			_battleParam.m_bgManager.m_bDirect = false;
			// Sets an accel offset and stops the scroll right after m_bDirect is cleared.
			_battleParam.m_bgManager.setupAccelOffset( -48.0f );
			_battleParam.StopScroll();
			
			_bEnd = true;
			// Moving to None stops the phase switch in _control, while the null message and empty
			// status list make the rest of _control do nothing.
			_setPhase( _Phase.None );
		}
	}
	
	private void _setPauseMonster( bool bPause )
	{
	}
}
