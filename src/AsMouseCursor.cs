/// <summary>
/// マウスカーソルの形。
/// </summary>
public enum AsMouseCursor
{
	ARROW = 0,
}
