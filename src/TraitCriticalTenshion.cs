/// <summary>
/// キョクタンナキメ：会心の一撃が出ると、テンションが係数だけ上がる特性。
/// </summary>
public class TraitCriticalTenshion : TraitBase
{
	public TraitCriticalTenshion(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}

	public void executeTenshion(BattleMonster attack, BattleMonster defence)
	{
		if (!_checkExecute()) {
			return;
		}
		// Runs only after _checkExecute passes. The timing is notified before the coefficient, as
		// an int, is added.
		notifyStartTiming();
		_mons.addTension(AScomp.toInt(m_param.m_coefficient));
	}
}
