/// <summary>
/// ウィンドウの空き行
/// Written from ScoutStatus: an empty item of the given height.
/// </summary>
public class WindowItemSpace : WindowItem
{
	public WindowItemSpace(float height) : base()
	{
		_size.y = height;
		_bRearrangement = true;
	}
}
