/*
 * Builds four skill-slot buttons from a parent clip and keeps them in step with the selected base
 * monster. The constructor's _setup wraps slots 1 to 4 in slot containers and colours their seats.
 * It then registers one button per container with ButtonManager, keyed by slot number. Button
 * presses are relayed as SkillSynthesizeSkillSlot events: a click clears the check icon on every
 * other button before raising m_buttonClicked, and detail-button press and release raise
 * m_detailButtonDowned and m_detailButtonUpped. notify refills the slot texts for a new base
 * monster and reapplies the last state stored by enable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;

public class SkillSynthesizeUIPartsInstructorSkillButtonSet : ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>
{
	private const string _PREFIX = "skill";

	private const string _SUFIX = "Btn";

	/// <summary>
	/// Holds one entry for each of slots 1 to 4, because _createButton adds a button for every
	/// container _setup creates, and enable indexes it directly by slot.
	/// </summary>
	private Dictionary<int, SkillSynthesizeUIPartsSkillButton> _buttonMap = new Dictionary<int, SkillSynthesizeUIPartsSkillButton>();

	private MovieClip _skillSlotSetMc;

	private ProfileMonster _currentMonster;

	private List<HelperSkillSlot.ISkillSlotContainer> _aSkillContainer;

	private bool _bEnable;

	public SkillSynthesizeUIPartsInstructorSkillButtonSet(MovieClip skillSlotSetMc)
	{
		this._skillSlotSetMc = skillSlotSetMc;
		this._setup();
	}

	public event Action<SkillSynthesizeSkillSlot> m_buttonClicked = delegate(SkillSynthesizeSkillSlot a)
	{
	};

	public event Action<SkillSynthesizeSkillSlot, AsPoint> m_detailButtonDowned = delegate(SkillSynthesizeSkillSlot a, AsPoint b)
	{
	};

	public event Action m_detailButtonUpped = delegate()
	{
	};

	private void _skillSlotButtonClicked(ButtonBase btnReceived, AsPoint point)
	{
		foreach (SkillSynthesizeUIPartsSkillButton skillSynthesizeUIPartsSkillButton in this._buttonMap.Values)
		{
			// Equals against the received ButtonBase picks out the clicked button, and every other
			// button loses its check icon, so only one slot shows as checked.
			if (!skillSynthesizeUIPartsSkillButton.Equals(btnReceived))
			{
				skillSynthesizeUIPartsSkillButton.hideCheckIcon();
			}
		}
		this.m_buttonClicked(SkillSynthesizeSkillSlotHelper.convert(btnReceived.m_id));
	}

	private void _skillSlotDetailButtonDowned(ButtonBase btn, AsPoint point, int slot)
	{
		this.m_detailButtonDowned(SkillSynthesizeSkillSlotHelper.convert(btn.m_id), point);
	}

	private void skillSlotDetailButtonUpped(ButtonBase btn, AsPoint point, int slot)
	{
		this.m_detailButtonUpped();
	}

	public void notify(SkillSynthesizeSelectMonsterStatus status)
	{
		// A status without a base monster leaves the current buttons and texts unchanged.
		if (status.m_baseMonster == null)
		{
			return;
		}
		this._currentMonster = status.m_baseMonster;
		// Texts are cleared before they are refilled, so a monster with fewer skills keeps no
		// stale names from the previous one.
		HelperSkillSlot.reset(this._aSkillContainer);
		HelperSkillSlot.setupSkill(this._aSkillContainer, this._currentMonster, null);
		HelperSkillSlot.changeTextColorOnlyNothingSkill(this._aSkillContainer, this._currentMonster, null);
		foreach (SkillSynthesizeUIPartsSkillButton skillSynthesizeUIPartsSkillButton in this._buttonMap.Values)
		{
			// All buttons are shown first, and the enable call below hides and disables again
			// those beyond the monster's slot count.
			skillSynthesizeUIPartsSkillButton.visible(true);
		}
		this.enable(this._bEnable);
	}

	public void release()
	{
		if (this._aSkillContainer != null)
		{
			this._aSkillContainer.Clear();
			this._aSkillContainer = null;
		}
		// Each button is removed from ButtonManager before the map is cleared, and the three
		// events are then set to null, which drops every subscriber.
		using (Dictionary<int, SkillSynthesizeUIPartsSkillButton>.ValueCollection.Enumerator enumerator = this._buttonMap.Values.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ButtonBase button = enumerator.Current;
				ButtonManager.getInstance().delButton(button, true);
			}
		}
		this._buttonMap.Clear();
		this.m_buttonClicked = null;
		this.m_detailButtonDowned = null;
		this.m_detailButtonUpped = null;
	}

	public void enable(bool bEnable)
	{
		this._bEnable = bEnable;
		// Before any monster is known, every button simply takes the flag.
		if (this._currentMonster == null)
		{
			foreach (SkillSynthesizeUIPartsSkillButton skillSynthesizeUIPartsSkillButton in this._buttonMap.Values)
			{
				skillSynthesizeUIPartsSkillButton.enable(bEnable);
			}
		}
		else
		{
			List<ProfileMonsterSkill> allSkillOrderbySlot = this._currentMonster.getAllSkillOrderbySlot(true);
			List<SkillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer> list = (from p in this._aSkillContainer
			select p as SkillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer).ToList<SkillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer>();
			int num = 0;
			// num is the zero-based list index for slot i. For example, with m_skillSlotNum 3,
			// slots 1 to 3 take the flag here and slot 4 is hidden and disabled by the second
			// loop.
			for (int i = 1; i <= this._currentMonster.m_skillSlotNum; i++)
			{
				this._buttonMap[i].enable(bEnable);
				// The detail clip is optional in the container, so slots without one are skipped;
				// otherwise it is hidden for an empty skill and shown for a real one.
				if (list[num].m_detailButtonMc != null)
				{
					if (allSkillOrderbySlot[num].m_bNothingSkill)
					{
						list[num].m_detailButtonMc.visible = false;
					}
					else
					{
						list[num].m_detailButtonMc.visible = true;
					}
				}
				num++;
			}
			for (int j = this._currentMonster.m_skillSlotNum + 1; j <= 4; j++)
			{
				this._buttonMap[j].visibleAndEnable(false);
			}
		}
	}

	public void reset()
	{
		foreach (SkillSynthesizeUIPartsSkillButton skillSynthesizeUIPartsSkillButton in this._buttonMap.Values)
		{
			skillSynthesizeUIPartsSkillButton.resetCheck();
		}
	}

	private void _setup()
	{
		this._aSkillContainer = new List<HelperSkillSlot.ISkillSlotContainer>(4);
		for (int i = 1; i <= 4; i++)
		{
			this._aSkillContainer.Add(new SkillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer(this._skillSlotSetMc, i));
		}
		HelperSkillSlot.setupSeatColor(this._aSkillContainer);
		this._createButton();
		this._bEnable = true;
	}

	private void _createButton()
	{
		foreach (SkillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer skillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer in from p in this._aSkillContainer
		select p as SkillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer)
		{
			SkillSynthesizeUIPartsSkillButton ev = new SkillSynthesizeUIPartsSkillButton(skillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer.m_buttonMc, new ZnCallback.ButtonCallback(this._skillSlotButtonClicked), new Action<ButtonBase, AsPoint, int>(this._skillSlotDetailButtonDowned), new Action<ButtonBase, AsPoint, int>(this.skillSlotDetailButtonUpped), skillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer.m_slot);
			// The slot number doubles as the button's id in ButtonManager and as its key in
			// _buttonMap.
			ButtonManager.getInstance().addButton(ev, skillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer.m_slot, false);
			this._buttonMap[skillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer.m_slot] = ev;
		}
	}
}
