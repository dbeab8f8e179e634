using pumpkin.display;
using pumpkin.events;

/// <summary>
/// スカウト結果表示の基底
/// Written from ExpeditionProcess, which makes a solo or a many result after the scout direct,
/// runs control each frame until isEnd, then releases it. A tap closes the result once it may be
/// closed.
/// </summary>
public abstract class ExpeditionResultBase
{
	protected bool _bEnd;
	protected bool _bClosable;

	protected ExpeditionResultBase()
	{
		InputManager.getInstance().addMouseCallback(this, 0, null, _cbClick);
	}

	public bool isEnd() { return _bEnd; }

	public abstract void control();

	public virtual void release()
	{
		InputManager.getInstance().delMouseCallback(this);
	}

	protected abstract void _close();

	private bool _cbClick(CEvent cevent)
	{
		if (_bClosable) {
			_bClosable = false;
			_close();
		}
		return false;
	}
}
