using System.Collections;

/// <summary>
/// Gold dropped on the field by a defeated monster; only its art is preloaded by the battle, the
/// gold itself is an ItemBase whose ItemInfo holds the amount.
/// </summary>
public static class ItemGold2
{
	public const string SYMBOL = "GoldMc";

	public static ArrayList getSwfPath()
	{
		return new ArrayList(new string[] { "item/gold.swf", "item/gold_big.swf" });
	}
}
