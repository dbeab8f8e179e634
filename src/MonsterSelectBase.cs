using System.Collections;
using pumpkin.display;

/// <summary>
/// Stands in for the missing base of the trait selection screens of the monster couple
/// (MonsterTraitSelect, MonsterPreTraitSelect). The screen clip holds the choice list, built by
/// the subclass's _initialize into _aButton / _aList, and the chosen slots (_aSelect, up to
/// _selectMax, with the remove buttons in _aSelectButton). Decide, cancel and reset are the clip's
/// baseMc.decideBtn / cancelBtn / resetBtn. Deciding with fewer picks than could be made calls
/// cbWarning first; then the subclass's _decideNext ends the selection (step 5, m_bSelect).
/// </summary>
public abstract class MonsterSelectBase : Sprite
{
	protected const int _STEP_NONE = 0;
	protected const int _STEP_OPEN = 1;
	protected const int _STEP_SELECT = 2;
	protected const int _STEP_DECIDED = 5;

	protected MovieClip _mc;
	protected ArrayList _aButton = new ArrayList();
	protected ArrayList _aList = new ArrayList();
	protected ArrayList _aSelect = new ArrayList();
	protected ArrayList _aSelectButton = new ArrayList();
	protected bool _bSelect;
	protected int _selectMax;
	protected int _stepNo;
	protected ButtonBase _decideBtn;
	protected ButtonBase _cancelBtn;
	protected ButtonBase _resetBtn;
	protected AndroidBackKey _backkey;
	protected ZnCallback.DefaultCallback _cbWarning;

	public bool m_bSelect { get { return _bSelect; } }

	protected void construct(DisplayObjectContainer parent, MovieClip mc, ArrayList aList, ArrayList aNewList, int selectMax, ZnCallback.DefaultCallback cbWarning)
	{
		_mc = mc;
		_selectMax = selectMax;
		_cbWarning = cbWarning;
		addChild(_mc);
		parent.addChild(this);
		for (int i = 0; i < _selectMax; i++)
		{
			_aSelectButton.Add(null);
		}
		_decideBtn = _createButton("baseMc.decideBtn", _cbDecide);
		_cancelBtn = _createButton("baseMc.cancelBtn", _cbCancel);
		_resetBtn = _createButton("baseMc.resetBtn", _cbReset);
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_cancelBtn);
		_initialize(aList, aNewList);
		_step(_STEP_OPEN);
	}

	private ButtonBase _createButton(string path, ZnCallback.ButtonCallback cb)
	{
		ButtonBase button = new ButtonBase(_mc.getChildByTree(path), cb);
		ButtonManager.getInstance().addButton(button, 0, false);
		return button;
	}

	public virtual void release()
	{
		foreach (ButtonBase button in new ButtonBase[] { _decideBtn, _cancelBtn, _resetBtn })
		{
			if (button != null) ButtonManager.getInstance().delButton(button, true);
		}
		foreach (object obj in _aButton)
		{
			if (obj != null) ButtonManager.getInstance().delButton(obj as ButtonBase, true);
		}
		foreach (object obj in _aSelectButton)
		{
			if (obj != null) ButtonManager.getInstance().delButton(obj as ButtonBase, true);
		}
		_aButton.Clear();
		_aSelectButton.Clear();
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;
		ZnUtils.removeParent(this);
		_mc = null;
	}

	public virtual void control()
	{
		if (_stepNo == _STEP_OPEN && (_mc.currentLabel == "stay" || _mc.currentLabel == null || _mc.totalFrames <= 1))
		{
			_step(_STEP_SELECT);
		}
	}

	protected void _step(int step)
	{
		_stepNo = step;
		switch (step)
		{
			case _STEP_OPEN:
				_enableButton(false);
				ZnUtils.playLabel(_mc, "in");
				break;
			case _STEP_SELECT:
				_enableButton(true);
				_disableSelectButton();
				break;
			case _STEP_DECIDED:
				_enableButton(false);
				break;
		}
	}

	protected void _enableButton(bool bEnable)
	{
		_decideBtn.enable(bEnable);
		_cancelBtn.enable(bEnable);
		_resetBtn.enable(bEnable);
		foreach (object obj in _aButton)
		{
			(obj as ButtonBase).enable(bEnable);
		}
		foreach (object obj in _aSelectButton)
		{
			if (obj != null) (obj as ButtonBase).enable(bEnable);
		}
	}

	/// <summary>
	/// Puts a pick in the first empty slot (or after the last) and returns the slot's index.
	/// </summary>
	protected int _addSelect(object item)
	{
		int index = _aSelect.IndexOf(null);
		if (index < 0)
		{
			index = _aSelect.Count;
			_aSelect.Add(item);
		}
		else
		{
			_aSelect[index] = item;
		}
		while (_aSelectButton.Count <= index)
		{
			_aSelectButton.Add(null);
		}
		return index;
	}

	protected abstract void _initialize(ArrayList aList, ArrayList aNewList);

	protected abstract void _resetSelectMc(int num);

	protected abstract void _disableSelectButton();

	protected abstract int _getSelectedNum();

	protected abstract int _getSelectedListMax();

	protected virtual void _decideNext()
	{
		_bSelect = true;
		_step(_STEP_DECIDED);
	}

	protected virtual void _cbReset(ButtonBase button, AsPoint pt)
	{
	}

	protected virtual void _cbCancel(ButtonBase button, AsPoint pt)
	{
	}

	/// <summary>
	/// Empties the slot of the remove button pressed; the subclass then updates its list.
	/// </summary>
	protected virtual void _cbRemoveClick(ButtonBase button, AsPoint pt)
	{
		int index = _aSelectButton.IndexOf(button);
		if (index < 0)
		{
			return;
		}
		_aSelect[index] = null;
		_aSelectButton[index] = null;
		ButtonManager.getInstance().delButton(button, true);
		_resetSelectMc(index + 1);
	}

	private void _cbDecide(ButtonBase button, AsPoint pt)
	{
		if (_getSelectedNum() < System.Math.Min(_selectMax, _getSelectedListMax()) && _cbWarning != null)
		{
			_cbWarning();
		}
		_decideNext();
	}
}
