/*
 * A monster list window for choosing the base monster in skill synthesis, set to mode 2 with
 * rank-up enabled. Selecting an item makes the first selected monster the base and enables the
 * decide button, and an empty selection clears both. Decide raises m_selected with the base, and
 * back clears the base before the base-class handling runs. _bDecideButtonEnable remembers the
 * decide state so that a general enable call cannot turn the button back on while no base is
 * chosen.
 */
using System;
using pumpkin.display;
using pumpkin.events;

public class SkillSynthesizeUIPartsMonsterListBasicMonster : SkillSynthesizeUIPartsMonsterListWindowBase
{
	private bool _bDecideButtonEnable;

	public SkillSynthesizeUIPartsMonsterListBasicMonster(DisplayObjectContainer parent, int cbtType = 0) : base(parent)
	{
		this._mode = 2;
		this._bEnableRankup = true;
	}

	protected override string _listPartsSymbolName
	{
		get
		{
			return "ListPartsSkillSynthesize";
		}
	}

	protected override bool _bIsSetSkillTitle
	{
		get
		{
			return false;
		}
	}

	public event Action<ProfileMonster> m_selected = delegate(ProfileMonster a)
	{
	};

	protected override void _onDecideButtonClicked()
	{
		this.m_selected(base._baseMonster);
	}

	protected override void _onBackButtonClicked()
	{
		this._setBaseMonster(null);
		base._onBackButtonClicked();
	}

	public override void open()
	{
		// open sets the decide button from whether a base monster is already set.
		if (this._bIsSetBaseMonster)
		{
			this._changeDecideButtonEnable(true);
		}
		else
		{
			this._changeDecideButtonEnable(false);
		}
		base.open();
	}

	public override void enable(bool bEnable)
	{
		base.enable(bEnable);
		// After base.enable, a stored disabled state is applied to the decide button again.
		if (!this._bDecideButtonEnable)
		{
			this._changeDecideButtonEnable(false);
		}
	}

	protected override void _onRelease()
	{
		this.m_selected = null;
	}

	protected override void _setup()
	{
		base._setup();
		TextControl.setIdText(this._wndMc.getChildByTree("baseMc.tilteMc.textDt"), 2575, false, true);
	}

	protected override void _cbSelectMonster()
	{
		if (this._aSelectMons.Count > 0)
		{
			this._setBaseMonster(this._aSelectMons[0] as ProfileMonster);
			this._changeDecideButtonEnable(true);
		}
		else
		{
			this._setBaseMonster(null);
			this._changeDecideButtonEnable(false);
		}
	}

	protected override void _createItem(int index)
	{
		ScrollViewItemBase ev = new SkillSynthesizeUIPartsMonsterSelectItemBasicMonster(index, this._itemHeight, this._sortId, new ZnCallback.IntCallback(this._cbItemInRange), new ZnCallback.IntCallback(this._cbItemOutRange));
		this._addItem(ev);
	}

	protected override bool _checkSelect(ProfileMonster profMons)
	{
		if (profMons == null)
		{
			return false;
		}
		// A monster already in the selection always counts as selectable. Any other monster
		// qualifies only if it can be a synthesis pupil, is not dead and is not
		// skill-synthesis-only.
		foreach (ProfileMonster current in this._aSelectMons)
		{
			if (profMons.m_uniqId == current.m_uniqId)
			{
				return true;
			}
		}
		return profMons.m_bEnableSynthePupil && !profMons.m_bDead && !profMons.m_bEnableSkillSyntheOnly;
	}

	protected override void _onEndCloseStatusWnd(CEvent cevent)
	{
		base._onEndCloseStatusWnd(cevent);
		// After the status window closes, the existing base monster is set again through
		// _setBaseMonster.
		if (base._baseMonster != null)
		{
			this._setBaseMonster(base._baseMonster);
		}
	}

	private void _changeDecideButtonEnable(bool bEnable)
	{
		this._bDecideButtonEnable = bEnable;
		this._decideButton.enable(bEnable);
	}

	private void _setSelectBase()
	{
		this._aSelectMons.Clear();
		if (base._baseMonster != null)
		{
			this._aSelectMons.Add(base._baseMonster);
		}
		base.setMonsterList(this._aDispMons, true);
	}
}
