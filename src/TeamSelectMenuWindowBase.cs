using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing base of the team windows (TeamJoinConfirmWindow): the window clip is
/// built by _setup when the window is made and added to the parent; the buttons are made by
/// _createBtn (through _addBtn) on the first open. It starts closed; closing calls cbClosed.
/// </summary>
public abstract class TeamSelectMenuWindowBase : WindowInStayOut
{
	protected DisplayObjectContainer _parent;
	protected ZnCallback.DefaultCallback _cbClosed;
	private List<ButtonBase> _aBtn = new List<ButtonBase>();
	private bool _bCreatedBtn;
	protected bool _bEnable;

	protected virtual ButtonManager m_buttonManager { get { return ButtonManager.getInstance(); } }

	public TeamSelectMenuWindowBase(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbClosed)
	{
		_parent = parent;
		_cbClosed = cbClosed;
		_bClosed = true;
		_setup();
		_parent.addChild(_wndMc);
	}

	protected abstract void _setup();

	protected abstract void _createBtn();

	public override void release()
	{
		foreach (ButtonBase btn in _aBtn)
		{
			m_buttonManager.delButton(btn);
		}
		_aBtn.Clear();
		_cbClosed = null;
		ZnUtils.removeParent(_wndMc);
		_parent = null;
		base.release();
	}

	public virtual void open()
	{
		if (!_bCreatedBtn)
		{
			_bCreatedBtn = true;
			_createBtn();
		}
		_openCore();
	}

	public virtual void enable(bool bEnable)
	{
		_bEnable = bEnable;
		foreach (ButtonBase btn in _aBtn)
		{
			btn.enable(bEnable);
		}
	}

	protected ButtonBase _addBtn(DisplayObject mc, ZnCallback.ButtonCallback cbClick)
	{
		ButtonBase btn = new ButtonBase(mc, cbClick);
		m_buttonManager.addButton(btn);
		_aBtn.Add(btn);
		return btn;
	}

	protected override void _procEndClose()
	{
		base._procEndClose();
		if (_cbClosed != null)
		{
			_cbClosed();
		}
	}
}
