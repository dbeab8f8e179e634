using System.Collections;

/// <summary>
/// The popup of a monster's growth on the result screen; only its swf is preloaded by the battle.
/// </summary>
public static class BattleResultGrowPopup
{
	public static ArrayList getSwfPath()
	{
		return new ArrayList(new string[] { "UserInterface/UI_MonsGrowList.swf" });
	}
}
