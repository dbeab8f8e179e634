/// <summary>
/// A monster shown on the battle field only to be looked at (CreatureManager.createViewerMonster):
/// it is built like a battle monster of its side and keeps its AI type, but it starts where its
/// formation puts it.
/// </summary>
public class ViewerMonster : BattleMonster
{
	public ViewerMonster(CreatureManager manager, int division, ProfileMonster profMons)
		: base(manager, division, profMons)
	{
	}
}
