/*
 * Base for skill actions tied to one target monster. It tracks the target by unique id, and once
 * the target can't be found it keeps the last position seen.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

/**
 * 特技.
 */
public class EffectSkillActionTarget : EffectSkillAction
{
	protected int _targetUniqId;
	protected AsPoint _targetPos;

	public EffectSkillActionTarget(BattleMonster mons, SkillParam skillParam, BattleMonster targetMons)
	:base(mons, skillParam)
	{
		_targetUniqId = targetMons.m_uniqId;
		// Stored in the caster's layer space so it can be turned back into global coordinates
		// after the view moves.
		_targetPos = _mons.globalToLayer(targetMons.m_orgGlobalPos);
	}
	
	public override void release()
	{
		base.release();
	}

	/* virtual */ protected override void _updatePos()
	{
		BattleMonster targetMons = _mons.m_manager.getMonster(_targetUniqId);
		AsPoint pos;
		if( targetMons != null ){
			// Skills whose bound is revivable follow the target's current global position; the
			// others use its original one.
			pos = (! _skillParam.isBoundRivivable())?	targetMons.m_orgGlobalPos
													  : targetMons.m_globalPos;
			_targetPos = _mons.globalToLayer(pos);
		} else {
			// With the target gone, the last layer position is converted back into global
			// coordinates, so the effect stays on the same spot in the battlefield.
			pos = _mons.layerToGlobal(_targetPos);
		}
		setGlobalPosFgb(pos);
	}
}
