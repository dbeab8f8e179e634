/// <summary>
/// Stand-in for the game's missing table of bullet orbits (SkillParam.m_orbit): ConstDefine's
/// SKILL_BULLET_* codes.
/// </summary>
public static class SkillParamOrbit
{
	public const int FORM_NONE		= ConstDefine.SKILL_BULLET_NONE;
	public const int FORM_CURED		= ConstDefine.SKILL_BULLET_CURVE;
	public const int FORM_DIRECT	= ConstDefine.SKILL_BULLET_ABSORB;
}
