
// スキル合成で教えるスキルの枠 (1 から 4)
public enum SkillSynthesizeSkillSlot
{
	SKILL_1,
	SKILL_2,
	SKILL_3,
	SKILL_4,
}
