using pumpkin.display;

/// <summary>
/// Stands in for the missing item of a menu window (WindowMenu and its items: text, buttons,
/// separators, spaces, the scout status rows): a sprite the menu stacks and runs each frame.
/// _size is the size an item without art gives itself; _bRearrangement marks that the menu should
/// lay it out again.
/// </summary>
public class WindowItem : Sprite
{
	protected AsPoint _size = new AsPoint(0, 0);
	protected bool _bRearrangement;
	protected bool _bEnable = true;

	public AsPoint m_size { get { return _size.clone(); } }
	public bool m_bEnable { get { return _bEnable; } }

	public WindowItem()
	{
	}

	public virtual void control()
	{
		_bRearrangement = false;
	}

	public virtual void enable(bool bEnable)
	{
		_bEnable = bEnable;
	}

	public virtual void release()
	{
		removeAllChildren();
		if (parent != null)
		{
			parent.removeChild(this);
		}
	}
}
