using pumpkin.display;

/// <summary>
/// 9 分割で伸ばす枠
/// Written from its callers (the status window's and the shop list's frames): the frame child
/// partName of the clip is laid out to the given size.
/// </summary>
public static class Scale9Mc
{
	public static void Update(DisplayObjectContainer mc, string partName, AsPoint size)
	{
		DisplayObject part = mc.getChildByNameNullable(partName);
		if (part == null) return;
		part.width = size.x;
		part.height = size.y;
	}
}
