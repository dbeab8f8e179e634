/// <summary>
/// An item dropped on the field by a defeated monster; only its art is preloaded by the battle, the
/// item itself is an ItemBase.
/// </summary>
public static class ItemDrop
{
	public const string SYMBOL = "DropItemMc";

	public static string getSwfPath()
	{
		return "item/drop_item.swf";
	}
}
