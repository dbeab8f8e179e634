/// <summary>
/// Hit-effect message built from an EffectSkillHit. It reads the target's m_uniqId, the skill's
/// m_id, the hit offset and the flip flag from the effect, then adds bWeekHit, bCritical, the
/// action number and the generation time. eff, its m_mons and its m_skill must all be non-null. The
/// offset goes through AScomp.toInt into the X and Y keys, and both keys are left out when
/// m_hitPosOfs is null.
/// </summary>
public class MultiComEffectHit : MultiComBase {
	public const string LABEL_UNIQUE_ID         = "1";
	public const string LABEL_TARGET_ID         = "2";
    public const string LABEL_SKILL_ID			= "3";
	public const string LABEL_OFFSET_X			= "4";
	public const string LABEL_OFFSET_Y			= "5";
	public const string LABEL_B_FLIP_X			= "6";
	public const string LABEL_B_WEEK_HIT        = "7";
	public const string LABEL_B_CRITICAL        = "8";
	public const string LABEL_ACTION_NUM        = "9";
	public const string LABEL_GENERATE_TIME     = "10";

	public MultiComEffectHit( int uniqueId, EffectSkillHit eff, bool bWeekHit, bool bCritical, int actionNum, int generateMiliSec ) : base( COM.EFFECT_HIT, SEND.SLAVE )
	{
		BattleMonster mons = eff.m_mons;
		_param[ LABEL_UNIQUE_ID         ] = uniqueId;
		_param[ LABEL_TARGET_ID         ] = mons.m_uniqId;
		SkillBase skill = eff.m_skill;
		_param[ LABEL_SKILL_ID			] = skill.m_id;
		AsPoint ofs = eff.m_hitPosOfs;
		if ( ofs != null )
		{
			_param[ LABEL_OFFSET_X		] = AScomp.toInt( ofs.x );
			_param[ LABEL_OFFSET_Y		] = AScomp.toInt( ofs.y );
		}
		_param[ LABEL_B_FLIP_X			] = eff.m_bFlipX;
		_param[ LABEL_B_WEEK_HIT		] = bWeekHit;
		_param[ LABEL_B_CRITICAL		] = bCritical;
		_param[ LABEL_ACTION_NUM        ] = actionNum;
		_param[ LABEL_GENERATE_TIME     ] = generateMiliSec;
	}
}
