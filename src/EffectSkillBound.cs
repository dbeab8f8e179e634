/*
 * Base for skill range markers. It attaches a clip through EffectOneMc.construct and then records
 * the caster, the skill parameters and an optional target id, where -1 means none.
 */
using pumpkin;
using pumpkin.display;
using System.Collections;
using UnityEngine;

/**
 * 特技対象範囲.
 */
public class EffectSkillBound : EffectOneMc
{
	protected const int ID_EFFECT_SKILL_AREA = 0;
		
	protected BattleMonster _mons;
	protected SkillParam _skillParam;
	protected int _targetId;

	/// <summary>
	/// Subclasses use this constructor and call construct themselves.
	/// </summary>
	public EffectSkillBound()
	{ }

	public EffectSkillBound(BattleMonster mons, MovieClip mc, DisplayObjectContainer parent, SkillParam skillParam, int targetId)
	{
		construct(mons, mc, parent, skillParam, targetId);
	}

	static public ArrayList getSwfPath()
	{
		ArrayList arr = new ArrayList();
		arr.Add("Effect/SkillAreaEffect.swf");
		return arr;
	}

	public void construct(BattleMonster mons, MovieClip mc, DisplayObjectContainer parent, SkillParam skillParam, int targetId = -1)
	{
		// The clip is attached first; the fields are set afterward, so subclasses can only read
		// _skillParam once construct returns.
		base.construct(mc, parent);
		_mons = mons;
		_skillParam = skillParam;
		_targetId = targetId;
	}

	public override void release()
	{
		// The references are dropped before the base class detaches the clip.
		_mons = null;
		_skillParam = null;
		base.release();
	}

}
