/// <summary>
/// Condition created for id 3 that plays sound effect 163 on construction and otherwise keeps base
/// behavior.
/// </summary>
public class ConditionParalyze : Condition
{

	public ConditionParalyze(ConditionManager manager, int conditionId) : base(manager, conditionId)
	{
		AsSoundManager.getInstance().playSe(163);
	}

	public override void		release()
	{
		base.release();
	}
}
