/*
 * Single-target skill action built in the target monster's own layers and following it through the
 * inherited target tracking.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

/**
 * 単体.
 */
public class EffectSkillActionOne : EffectSkillActionTarget
{
	public EffectSkillActionOne(BattleMonster mons, SkillParam skillParam, BattleMonster targetMons)
	:base(mons, skillParam, targetMons)
	{
		_createActionMcToMons(targetMons);
		AsPoint scale = new AsPoint();
		// Skills with hierarchy 2 use a fixed scale of 1; the others use the target's effect
		// scale.
		if (_skillParam.m_hierarchy == 2)
		{
			scale.y = scale.x = 1;

		}
		else
		{
			scale.y = scale.x = targetMons.m_effectScale;
		}
		// Mirrored only when the skill is reversible and the caster is flipped.
		if(_skillParam.m_bReversible && _mons.m_mcMons.m_bFlipX){
			scale.x *= -1;
		}
		setScaleFgb(scale);
	}
	
	public override void release()
	{
		base.release();
	}
}
