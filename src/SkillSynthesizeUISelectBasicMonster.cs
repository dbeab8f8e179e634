/*
 * Wraps a monster-list window for choosing the base monster. The window is created on the first
 * `open` and wired so that selection, the back button (reported as a cancel) and window close
 * raise this class's events. Each `open` refills the list from the latest edit data and shows the
 * count against the user's maximum. It also preselects the monster remembered from the last status
 * notification. `notify` with edit data must come before `open`.
 */
using pumpkin.display;
using System;
using System.Collections;

public class SkillSynthesizeUISelectBasicMonster : ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>, ISkillSynthesizeObservable<SkillSynthesizeEditData>, ISkillSynthesizeUI
{
	private SkillSynthesizeSelectMonsterStatus _selectStatus;
	private SkillSynthesizeEditData _editData;
	private DisplayObjectContainer _parent;
	private SkillSynthesizeUIPartsMonsterListBasicMonster _window;
	private bool _bSetuped;
	/// <summary>
	/// Set only by a status notification arriving after the window exists, so the first `open`
	/// selects whatever it held, null unless set earlier.
	/// </summary>
	private ProfileMonster _reserveSelectMonsterNextOpen;

	public event Action<ProfileMonster> m_selected = delegate {};
	public event Action m_selectCanceled = delegate {};
	public event Action m_windowClosed = delegate {};

	public SkillSynthesizeUISelectBasicMonster(DisplayObjectContainer parent, SkillSynthesizeSelectMonsterStatus model)
	{
		this._parent = parent;
		this._selectStatus = model;
	}

	private void _onSelected(ProfileMonster monster)
	{
		this.m_selected(monster);
	}

	private void _onSelectCanceled()
	{
		this.m_selectCanceled();
	}

	/// <summary>
	/// The back button is reported to the owner as a cancelled selection.
	/// </summary>
	private void _backButtonClicked()
	{
		this._onSelectCanceled();
	}

	private void _windowClosed()
	{
		this.m_windowClosed();
	}

	public void notify(SkillSynthesizeSelectMonsterStatus model)
	{
		this._selectStatus = model;
		// Before the window exists, only the field is stored; `_setup` passes it to the window
		// later.
		if (this._window != null) {
			this._window.setData(model);
			this._reserveSelectMonsterNextOpen = model.m_baseMonster;
		}
	}

	public void notify(SkillSynthesizeEditData editData)
	{
		this._editData = editData;
	}

	public void release()
	{
		if (this._window != null) {
			this._window.m_selected -= this._onSelected;
			this._window.m_backButtonClicked -= this._backButtonClicked;
			this._window.m_windowClosed -= this._windowClosed;
			this._window.release();
			this._window = null;
		}
		this.m_selected = null;
		this.m_selectCanceled = null;
		this.m_windowClosed = null;
	}

	public void control()
	{
		if (this._window != null) {
			this._window.control();
		}
	}

	public void open()
	{
		if (!this._bSetuped) {
			this._setup();
		}
		// The monster list is copied into a new `ArrayList` before being handed to the window.
		this._window.setMonsterList(new ArrayList(this._editData.m_aMonster), true);
		this._window.updateMonsterNum(this._editData.Count, ProfileSystem.m_profileUser.m_monsterMax);
		this._window.select(this._reserveSelectMonsterNextOpen);
		this._window.open();
	}

	public void enable(bool bEnable)
	{
		if (this._window != null) {
			this._window.enable(bEnable);
		}
	}

	public void close()
	{
		if (this._window != null) {
			this._window.close();
		}
	}

	private void _setup()
	{
		this._window = new SkillSynthesizeUIPartsMonsterListBasicMonster(this._parent, 0);
		// The window starts disabled until the owner calls `enable`.
		this._window.enable(false);
		this._window.setData(this._selectStatus);
		this._window.m_selected += this._onSelected;
		this._window.m_backButtonClicked += this._backButtonClicked;
		this._window.m_windowClosed += this._windowClosed;
		this._bSetuped = true;
	}
}
