/// <summary>
/// A WindowMenu that only displays its items (the trait title window over a monster): it takes
/// no input of its own, and changeHorz sets how it sits horizontally on its anchor (align: 0
/// left, 1 centre, 2 right) and its scale.
/// </summary>
public class WindowMenuDisp : WindowMenu
{
	protected int _horzAlign;

	public WindowMenuDisp(WindowBase.DecideCallback cbDecide, int type, WindowStyle style)
		: base(cbDecide, type, style)
	{
	}

	public int m_horzAlign { get { return _horzAlign; } }

	public void changeHorz(int align, float scale)
	{
		_horzAlign = align;
		scaleX = scaleY = scale;
	}
}
