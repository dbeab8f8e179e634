/*
 * Draws a circular skill range whose width matches the skill distance, using a different symbol
 * for the player's side and the enemy side.
 */
using pumpkin;
using pumpkin.display;

/**
 * 円形
 */
public class EffectSkillBoundCircle : EffectSkillBound
{
	protected const float _CIRCLE_SIZE = 340;
	
	public EffectSkillBoundCircle( BattleMonster mons, DisplayObjectContainer parent, SkillParam skillParam )
	{
		MovieClip mc;
		// m_bDivPlayer chooses between the player-side symbol and the enemy symbol from the same
		// swf.
		if( mons.m_bDivPlayer ){
			mc = ResourceManager.getInstance().createResource("SkillEff_l_Mc", EffectSkillBound.getSwfPath() [ID_EFFECT_SKILL_AREA] as string);
		} else {
			mc = ResourceManager.getInstance().createResource("SkillEff_l_enemyMc", EffectSkillBound.getSwfPath() [ID_EFFECT_SKILL_AREA] as string);
		}
		construct(mons, mc, parent, skillParam, -1);
		// The width scale is the diameter over _CIRCLE_SIZE, so a distance of 170 gives 1.0, and
		// the height is squashed to 0.3 of that. It must come after construct, which sets
		// _skillParam.
		_mcEffect.scaleX = _skillParam.m_distance * 2 / _CIRCLE_SIZE;
		_mcEffect.scaleY = _mcEffect.scaleX * 0.3f;
	}
	
	public override void release()
	{
		base.release();
	}
}
