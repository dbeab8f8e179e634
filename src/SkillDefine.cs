/// <summary>
/// Skills whose effect clips other effects borrow: the instant-death skill (EffectZaki) and the
/// knock-down skill (the smoke of a monster that goes down), by their EFFECT_SKILL ids.
/// </summary>
public static class SkillDefine
{
	public static class Id
	{
		public const int SKILL_ID_ZAKI = (int)EFFECT_SKILL.CONFUSION_SINGLE;
		public const int SKILL_ID_DOWNSWOON = (int)EFFECT_SKILL.STUN;
	}
}
