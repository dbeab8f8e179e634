/*
 * Plays a hit clip at the impact point with a given rotation and scale. When the species flags
 * hit-following, it records the impact's offset from the target's logical position.
 */
using pumpkin.display;
using pumpkin.geom;

public class EffectRemoteHit : EffectOneMc
{
	protected CreatureManager _manager;
	protected int _targetId;
	protected AsPoint _hitPosOfs;

	public EffectRemoteHit(BattleMonster fromMons, BattleMonster targetMons, AsPoint pos, float rotation, AsPoint scale)
	{
		bool bTrackingMonsterAfterHit = fromMons.m_dispProfSpecies.m_bRemoteHitFollow;
		_manager = fromMons.m_manager;
		// -1 is stored when following is off or there is no target; the later lookup then uses
		// that id.
		_targetId = (bTrackingMonsterAfterHit && targetMons != null)? targetMons.m_uniqId : -1;
		_hitPosOfs = new AsPoint();

		MovieClip mc = ResourceManager.getInstance().createResource("HitMc", "Monster/"+fromMons.m_swfExName);
		DisplayObjectContainer parent = fromMons.m_manager.m_battleParam.m_sprEffect;
		construct(mc, parent, pos);
		_mcEffect.rotation = rotation;
		_mcEffect.scaleX = scale.x;
		_mcEffect.scaleY = scale.y;

		//着弾地点とターゲットの位置の差分を算出
		BattleMonster target = _manager.getMonster(_targetId);
		// For an impact at (120, 80) and a target at (100, 50), the offset is (20, 30); without a
		// target it stays the default point.
		if (target != null) _hitPosOfs = pos.subtract(target.m_logicalGlobalPos);
	}
}
