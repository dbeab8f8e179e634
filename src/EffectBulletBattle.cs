/*
 * Places a bullet clip from a BulletAlgo every frame, copying its position, rotation and
 * horizontal flip, while re-reading the target's position so the flight bends toward a moving
 * target. construct must run first. It stores the shooter and target id before base.construct and
 * computes both end points before _createBulletAlgo, which reads them. Then _updateClip puts the
 * clip on the algorithm's first point.
 */
using pumpkin.display;

/// <summary>
/// Bullet flying from one monster to another in the battle layer. Subclasses choose the flight
/// (_createBulletAlgo) and may change the start and end points; the end point follows the target
/// every frame. The effect asks for release once the bullet arrives.
/// </summary>
public class EffectBulletBattle : EffectOneMc
{
	// ConstDefine の REMOTE_BULLET_*
	public enum BULLET_TYPE : int {
		CURVE		= ConstDefine.REMOTE_BULLET_CURVE,
		STRAIGHT	= ConstDefine.REMOTE_BULLET_STRAIGHT,
	}

	protected BattleMonster _mons;
	protected int _targetId = -1;
	protected AsPoint _hitPosOfs;
	protected AsPoint _nowStartPos;
	protected AsPoint _nowEndPos;
	protected BulletAlgo _bulletAlgo;

	public EffectBulletBattle() { }

	public void construct(DisplayObject mc, DisplayObject parent, BattleMonster fromMons, BattleMonster targetMons, AsPoint hitPosOfs)
	{
		_mons = fromMons;
		// The target is kept as a unique id and looked up each frame, so a target that leaves the
		// battle reads as null.
		_targetId = targetMons != null ? targetMons.m_uniqId : -1;
		_hitPosOfs = hitPosOfs != null ? hitPosOfs : new AsPoint();
		base.construct(mc, parent, null, false);
		_nowStartPos = _getStartPos();
		_nowEndPos = _getEndPos();
		_createBulletAlgo();
		_updateClip();
	}

	public override void release()
	{
		_bulletAlgo = null;
		_mons = null;
		base.release();
	}

	/// <summary>
	/// A null algorithm counts as finished, so a released or never-built bullet asks for release at
	/// once.
	/// </summary>
	public bool m_bMoveEnd { get { return _bulletAlgo == null || _bulletAlgo.m_bMoveEnd; } }

	public override bool m_bRequestRelease { get { return m_bMoveEnd; } }

	public AsPoint m_bulletGlobalPos { get { return getGlobalPos(); } }
	public float m_bulletRotation { get { return _mcEffect != null ? _mcEffect.rotation : 0f; } }
	public AsPoint m_bulletScale { get { return _mcEffect != null ? new AsPoint(_mcEffect.scaleX, _mcEffect.scaleY) : new AsPoint(1, 1); } }

	public override void control()
	{
		// While paused or after release, neither the end point nor the clip moves.
		if (_pauseCount > 0 || _bulletAlgo == null) return;
		_updateEndPos();
		_bulletAlgo.control(_nowEndPos);
		_updateClip();
	}

	protected virtual void _createBulletAlgo()
	{
		_bulletAlgo = new BulletAlgoStraight(_nowStartPos, _nowEndPos, Config.BULLET_MOVE_FRAME_CF, 1, 1f);
	}

	// 始点：攻撃側の魔法位置
	protected virtual AsPoint _getStartPos()
	{
		return _mons.globalToLayer(_mons.m_magicGlobalPos);
	}

	// 終点：ターゲットの位置＋ヒット位置
	protected virtual AsPoint _getEndPos()
	{
		BattleMonster target = _mons.m_manager.getMonster(_targetId);
		if (target == null) {
			// When the target is gone, the last known end point is kept. At construction there is
			// none yet, so the end becomes the start point: a start of (100,50) gives an end of
			// (100,50).
			return _nowEndPos != null ? _nowEndPos : _nowStartPos;
		}
		return target.m_pos.add(_hitPosOfs);
	}

	protected virtual void _updateEndPos()
	{
		_nowEndPos = _getEndPos();
	}

	protected void _updateClip()
	{
		if (_mcEffect == null || _bulletAlgo == null) return;
		AsPoint pos = _bulletAlgo.m_nowPos;
		_mcEffect.x = pos.x;
		_mcEffect.y = pos.y;
		_mcEffect.rotation = _bulletAlgo.m_rotation;
		// The scale's size is kept and only its sign is set. A scaleX of -1.5 becomes 1.5 when not
		// flipped and -1.5 when flipped.
		float sx = _mcEffect.scaleX < 0 ? -_mcEffect.scaleX : _mcEffect.scaleX;
		_mcEffect.scaleX = _bulletAlgo.m_bFlipX ? -sx : sx;
	}
}
