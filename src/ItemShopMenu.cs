/// <summary>
/// Stands in for the missing camp item shop menu, of which its callers (the item list rows, the
/// fitting window, AreaMap's shop list) use only the file its clips come from.
/// </summary>
public class ItemShopMenu
{
	public static string getFileName { get { return "main/areamap_ItemShop.swf"; } }
}
