///毒毒が使う「ベタン」
public class SkillBetan : SkillDamageHp
{
	public SkillBetan(int skillId, BattleMonster mons) :
		base(skillId, mons)
	{
	}

	protected override void _createCalcDamageObj()
	{
		// Overrides the factory hook so this skill's _calcDmgObj is a CalcDamageSkillBetan.
		_calcDmgObj = new CalcDamageSkillBetan();
	}
}
