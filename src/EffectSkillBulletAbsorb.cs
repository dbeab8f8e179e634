/*
 * Reverses a skill bullet's path, starting it at the target's collision point and ending it at the
 * caster's position plus the hit offset.
 */
using UnityEngine;

public class EffectSkillBulletAbsorb : EffectSkillBullet
{
	public EffectSkillBulletAbsorb(BattleMonster fromMons, SkillBase skill, BattleMonster targetMons, AsPoint hitPosOfs) : base(fromMons, skill, targetMons, hitPosOfs)
	{
	}

	protected override AsPoint _getStartPos()
	{
		BattleMonster monster = this._mons.m_manager.getMonster(this._targetId);
		// A missing target gives a default AsPoint start.
		if ((object)monster == null)
		{
			return new AsPoint();
		}
		return monster.globalToLayer(monster.m_collisionGlobalPos);
	}

	protected override AsPoint _getEndPos()
	{
		return this._mons.m_pos.add(this._hitPosOfs);
	}

	protected override void _updateEndPos()
	{
		// Recomputing here lets the end point follow a caster who moves.
		this._nowEndPos = this._getEndPos();
	}
}
