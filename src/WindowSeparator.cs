/// <summary>
/// Stands in for the missing separator item of a menu window (ScoutStatus, ItemPageMenuNumber): an
/// empty row between the items above and below it.
/// </summary>
public class WindowSeparator : WindowItem
{
	private const float _HEIGHT = 8.0f;

	public WindowSeparator()
	{
		_size.y = _HEIGHT;
		_bRearrangement = true;
	}
}
