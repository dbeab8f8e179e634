/*
 * Plays a projectile skill's animation as a phase machine. control() dispatches on _phase once per
 * frame, and _setPhase runs a phase's entry routine only when the phase actually changes. The
 * phases run in order: an optional pre-shot effect, then a bullet to the target (or, for the
 * return orbit, an absorb effect drawn back to the caster), then the base-class hit, then an
 * optional reflected bullet, then a short end wait. _bulletEff holds the live projectile effect;
 * it is freed when its movement ends and again in release(). Entry routines can call _setPhase
 * themselves, so one call can pass through several phases.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/**
 * 飛び道具系の技発動演出
 */
public class EmissionSkillBullet : EmissionSkill {
	//------------------------------
	//エフェクトデータ
	protected const string _EFFECT_SYMBOL		= "pre_bullet_front";

	//------------------------------
	//内部ステート
	protected const int _PHASE_NONE				= 0;
	protected const int _PHASE_PRE_BULLET		= 1;
	protected const int _PHASE_BULLET			= 2;
	protected const int _PHASE_HIT				= 3;
	protected const int _PHASE_BULLET_REF		= 4;
	protected const int _PHASE_REFLECT			= 5;
	protected const int _PHASE_ENDWAIT			= 6;

	protected int					_phase;
	protected EffectSkillBullet		_bulletEff;
	/// <summary>
	/// Frames left in the pre-shot phase, taken from the pre-shot effect's m_nextFrame.
	/// </summary>
	protected int					_preBulletWait;

	protected string				_targetNick;

	/// <summary>
	/// Countdown for the end-wait phase, set when that phase starts.
	/// </summary>
	protected int					_animFrame;


	/**
	 * コンストラクタ
	 */
	public EmissionSkillBullet( BattleMonster mons, int tension, SkillBase skill, int targetId, ArrayList aTarget ) : base( mons, tension, skill, targetId, null, aTarget )
	{
		// _phase starts at its default 0 (_PHASE_NONE), so this counts as a change and runs the
		// pre-shot entry routine at once.
		_setPhase( _PHASE_PRE_BULLET );
		// The target's nickname is kept here for the reflect message shown in _changeBullet.
		_targetNick = _mons.m_manager.getMonster( _targetId ).m_nick;
	}

	/**
	 * 解放
	 */
	override public void release()
	{
		_releaseBulletEff();

		base.release();
	}

	/**
	 * 制御
	 */
	override public void control()
	{
		// While paused, no phase advances and no countdown moves.
		if( _bPause )
		{
			return;
		}
		switch( _phase )
		{
		case _PHASE_PRE_BULLET:		_controlPreBullt();		break;
		case _PHASE_BULLET:			_controlBullet();		break;
		case _PHASE_HIT:			_controlHit();			break;
		case _PHASE_BULLET_REF:		_controlBulletRef();	break;
		case _PHASE_REFLECT:		_controlReflect();		break;
		case _PHASE_ENDWAIT:		_controlEndWait();		break;
		}
	}

	////////////////////////////////////////////////////////////////
	//

	/**
	 * プリストリームが存在するかどうか
	 */
	public static bool isPreBullet( SkillBase skill )
	{
		McManager.NoErrorCheck();
		// A skill has a pre-shot stage only when its swf yields a resource for the
		// pre_bullet_front symbol.
		return ( ResourceManager.getInstance().createResource( _EFFECT_SYMBOL, skill.m_skillParam.m_swfPath ) != null );
	}


	////////////////////////////////////////////////////////////////
	//

	/**
	 * バレットのエフェクト解放
	 */
	protected void _releaseBulletEff()
	{
		if( _bulletEff != null ) {
			_mons.m_effectManager.releaseEffect( _bulletEff );
			_bulletEff = null;
		}
	}

	/**
	 * フェイズ設定
	 */
	protected void _setPhase( int phase )
	{
		// Setting the current phase again does nothing, so each entry routine runs once per
		// change.
		if( _phase != phase )
		{
			_phase = phase;

			switch( _phase )
			{
			case _PHASE_PRE_BULLET:		_chagePreBullet();		break;
			case _PHASE_BULLET:			_changeBullet();		break;
			case _PHASE_HIT:			_changeHit();			break;
			case _PHASE_BULLET_REF:		_changeBulletRef();		break;
			case _PHASE_REFLECT:		_changeReflect();		break;
			case _PHASE_ENDWAIT:		_changeEndWait();		break;
			}
		}
	}

	// 命中エフェクト
	protected override void _addHitEffect( EffectSkillHit eff )
	{
		base._addHitEffect( eff );
	}

	/**
	 * プリストリーム開始
	 */
	protected void _chagePreBullet()
	{
		if( isPreBullet( _skill ) )
		{
			BattleMonster mons = null;
			// For the return orbit the pre-shot effect plays on the target; otherwise it plays on
			// the caster.
			if( _skill.m_skillParam.m_orbit == SkillParam.ORBIT_RETURN )
			{
				mons = _mons.m_manager.getMonster( _targetId );
			}
			else
			{
				mons = _mons;
			}
			// If that monster is missing, the pre-shot stage is skipped and the bullet starts at
			// once.
			if( mons == null ) {
				_setPhase( _PHASE_BULLET );
			}
			else {
				EffectSkillPreBullet preBullet = new EffectSkillPreBullet( mons, _skill );
				_preBulletWait = preBullet.m_nextFrame;
				_mons.m_effectManager.addEffect( preBullet );
			}
		}
		else
		{
			_setPhase( _PHASE_BULLET );
		}
	}

	// プリストリーム中
	protected void _controlPreBullt()
	{
		// Decrement, then test: with m_nextFrame 10 the bullet starts on the 10th unpaused control
		// call, and with 0 or less it starts on the first.
		_preBulletWait--;
		if( _preBulletWait <= 0 )
		{
			_setPhase( _PHASE_BULLET );
		}
	}

	/**
	 * バレット開始
	 */
	protected void _changeBullet()
	{
		var mons = _mons.m_manager.getMonster( _targetId );
		// With no target, no projectile is made and the hit phase starts directly.
		if( mons == null )
		{
			_setPhase( _PHASE_HIT );
			return;
		}
		if( _skill.m_skillParam.m_orbit == SkillParam.ORBIT_RETURN )
		{
			// For the return orbit the hit is judged before any projectile appears. Reflect, skip
			// and fail all end through _endReflect, which goes to the end wait and never reaches
			// the hit phase.
			var hitResult = _checkHit( mons, false, false );
			// 反射時は中で _endReflect呼び出し
			if( hitResult.m_hitCheckResult == HitInfoHelper.CHECK_REFLECT ) {
				mons.reflectEffect( _mons, HitInfoHelper.getInstance().checkReflectEffect( hitResult ) );
				_mons.setReflectMessage( _mons, _targetNick, null );
				_endReflect();
				return;
			}
			else if( hitResult.m_hitCheckResult == HitInfoHelper.CHECK_SKIP ) {
				mons.attackedMiss( _mons, false, _skill.m_skillParam.m_hierarchy, true );
				_endReflect();
				return;
			}
			else if( hitResult.m_hitCheckResult == HitInfoHelper.CHECK_FAIL ) {
				mons.attackedMiss( _mons, false, _skill.m_skillParam.m_hierarchy, false );
				_endReflect();
				return;
			}
			// The absorb effect aims at the centre of the caster's collision rectangle: a rect at
			// (100,50) sized 40x60 gives (120,80), which is then converted to the caster clip's
			// local space.
			AsPoint pos = _mons.m_collisionGlobalPos;
			pos.add( new AsPoint( _mons.m_collisionGlobalRect.width / 2, _mons.m_collisionGlobalRect.height / 2 ) );

			_hitPosOfs = new AsPoint( _mons.m_mcMons.globalToLocal( pos.v ) );

			_bulletEff = new EffectSkillBulletAbsorb( _mons, _skill, mons, _hitPosOfs );
		}
		else
		{
			// A normal bullet aims at a random damage point on the target, stored in the target's
			// local coordinates.
			_hitPosOfs = new AsPoint( mons.m_mcMons.globalToLocal( mons.calcRandomDamageGlobalPos().v ) );

			_bulletEff = new EffectSkillBullet( _mons, _skill, mons, _hitPosOfs );
		}
		_mons.m_effectManager.addEffect( _bulletEff );

		// The bullet sound plays only when one is configured.
		if( _skill.m_skillParam.m_seBullet != AsSoundManager.SOUND_SE_NONE )
		{
			AsSoundManager.getInstance().playSe( _skill.m_skillParam.m_seBullet, 1f, 2, 0 );
		}
	}

	// バレット中
	protected void _controlBullet()
	{
		// The effect reports when its movement has ended; it is freed before the hit phase so that
		// _bulletEff is null again.
		if( _bulletEff.m_bMoveEnd )
		{
			_releaseBulletEff();
			_setPhase( _PHASE_HIT );
		}
	}

	/**
	 * ヒットエフェクト対象取得
	 */
	protected override BattleMonster _getHitEffectMons( BattleMonster targetMons )
	{
		// For the return orbit, hit effects appear on the caster, where the absorb effect ends.
		if( _skill.m_skillParam.m_orbit == SkillParam.ORBIT_RETURN )
		{
			return _mons;
		}
		return targetMons;
	}

	// ヒット終了
	protected override void _endHit( bool end = false )
	{
		// Any entry in either reflect list sends a bullet back; otherwise the skill goes straight
		// to the end wait.
		if( _aReflect.Count > 0 || _aReflectAdd.Count > 0 )
		{
			_setPhase( _PHASE_BULLET_REF );
		}
		else
		{
			_endReflect();
		}
	}

	/**
	 * 反射バレット開始
	 */
	protected void _changeBulletRef()
	{
		BattleMonster mons = _mons.m_manager.getMonster( _targetId );

		// Only non-return orbits get a reflected bullet, which flies from the target to the
		// caster. For the return orbit _bulletEff stays null and the skill ends at once.
		_bulletEff = null;
		if( _skill.m_skillParam.m_orbit != SkillParam.ORBIT_RETURN )
		{
			_hitPosOfs = new AsPoint( mons.m_mcMons.globalToLocal( mons.calcRandomDamageGlobalPos().v ) );

			_bulletEff = new EffectSkillBullet( mons, _skill, _mons, _hitPosOfs );
		}

		if( _bulletEff == null )
		{
			_endReflect();
			return;
		}
		_mons.m_effectManager.addEffect( _bulletEff );

		if( _skill.m_skillParam.m_seBullet != AsSoundManager.SOUND_SE_NONE )
		{
			AsSoundManager.getInstance().playSe( _skill.m_skillParam.m_seBullet, 1f, 2, 0 );
		}
	}

	// 反射バレット中
	protected void _controlBulletRef()
	{
		// After the reflected bullet arrives, the reflect phase applies its outcome.
		if( _bulletEff.m_bMoveEnd )
		{
			_releaseBulletEff();
			_setPhase( _PHASE_REFLECT );
		}
	}

	// 反射終了
	protected override void _endReflect()
	{
		// 反射完了時に一旦フレームを回す
		_setPhase( _PHASE_ENDWAIT );
	}

	/**
	 * 終了ウエイト開始
	 */
	protected void _changeEndWait()
	{
		// A successful hit holds the end for a while: starting from 7, the end event fires on the
		// 8th control call. Starting from 0, it fires on the first call.
		_animFrame = _core.m_bHitSuccess ? 7 : 0;
	}

	// 終了ウエイト中
	protected void _controlEndWait()
	{
		// Moving to _PHASE_NONE stops further dispatch, so the hit-end event and the release
		// request happen once.
		if( _animFrame == 0 )
		{
			dispatchEvent( new BattleEvent( "BATEVENT_SKILL_HIT_END", null, null ) );

			_bRequestRelease = true;
			_setPhase( _PHASE_NONE );
		}
		
		//（画面がスキップされた時にも適切に終了させてあげるため、毎回数えずそのまま放置）
		_animFrame--;
	}
}
