/*
 * Manages one side of the skill-set choice: it fills the given clips with a monster's title, trait
 * count and skill slots, and raises events for its decide button and its detail buttons. Callers
 * use it in this order: constructor, initialize, which runs _setup once, then setMonster, then
 * createButton. mouseDown and mouseUp are fed by the owning window and act only while enable(true)
 * is in force. The events start as empty delegates, so raising them with no subscribers does
 * nothing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

public sealed class MonsterCoupleSkillSetWindow
{
	public event Action<MonsterCoupleSkillSetWindow, ProfileMonster> m_decideButtonClicked = delegate(MonsterCoupleSkillSetWindow sender, ProfileMonster monster)
	{
	};

	public event Action<MonsterCoupleSkillSetWindow, ProfileMonsterSkill, Rectangle> m_detailButtonDowned = delegate(MonsterCoupleSkillSetWindow sender, ProfileMonsterSkill skill, Rectangle rect)
	{
	};

	public event Action m_detailButtonUpped = delegate()
	{
	};

	public MonsterCoupleSkillSetWindow(MonsterCoupleSkillSetWindow.Type type = MonsterCoupleSkillSetWindow.Type.LEFT)
	{
		this.m_type = type;
	}

	private DisplayObjectContainer _titleMc;

	private DisplayObjectContainer _traitCountMc;

	private DisplayObjectContainer _skillSetMc;

	private DisplayObjectContainer _decideButtonMc;

	private DisplayObjectContainer _selectFrameIconMc;

	private TextField _traitNumTextField;

	private ProfileMonster _monster;

	private ButtonBase _decideButton;

	private bool _bIsSetupped;

	private bool _bIsButtonCreated;

	/// <summary>
	/// Set when a press lands on a detail button. It blocks further presses until mouseUp clears
	/// it, so each down event is paired with one up event.
	/// </summary>
	private bool _bDowned;

	private bool _bEnable;

	/// <summary>
	/// Stays -1 until _setup chooses the title message by side.
	/// </summary>
	private int _titleTextId = -1;

	/// <summary>
	/// setMonster appends one clip per slot 1 to 4; mouseDown maps list index i to skill slot i+1.
	/// </summary>
	private List<MovieClip> _aDetailButtonMc = new List<MovieClip>();

	public MonsterCoupleSkillSetWindow.Type m_type { get; private set; }

	/// <summary>
	/// Raises the event first and then shows the check icon; the owner's handler also calls
	/// select(), which shows the same icon.
	/// </summary>
	private void _onDecideButtonClicked(ButtonBase btn, AsPoint pos)
	{
		this.m_decideButtonClicked(this, this._monster);
		this._selectFrameIconMc.visible = true;
	}

	private void _onDetailButtonDowned(ProfileMonsterSkill skill, Rectangle globalRect)
	{
		this.m_detailButtonDowned(this, skill, globalRect);
	}

	private void _onDetailButtonUped()
	{
		this.m_detailButtonUpped();
	}

	/// <summary>
	/// Finds checkIconMc inside the skill-set clip and hides it, then runs the one-time setup.
	/// Returning this lets the owner chain setMonster onto the call.
	/// </summary>
	public MonsterCoupleSkillSetWindow initialize(DisplayObjectContainer titleMc, DisplayObjectContainer traitCountMc, DisplayObjectContainer skillSetMc, DisplayObjectContainer decideButtonMc)
	{
		this._titleMc = titleMc;
		this._traitCountMc = traitCountMc;
		this._skillSetMc = skillSetMc;
		this._selectFrameIconMc = (this._skillSetMc.getChildByName("checkIconMc") as MovieClip);
		this._selectFrameIconMc.visible = false;
		this._decideButtonMc = decideButtonMc;
		this._setup();
		return this;
	}

	/// <summary>
	/// Deletes the button and drops the clip and monster references; the events are set to null.
	/// </summary>
	public void release()
	{
		if (this._decideButton != null)
		{
			ButtonManager.getInstance().delButton(this._decideButton, true);
			this._decideButton = null;
		}
		this._titleMc = null;
		this._traitCountMc = null;
		this._skillSetMc = null;
		this._decideButtonMc = null;
		this._monster = null;
		this.m_decideButtonClicked = null;
		this.m_detailButtonDowned = null;
		this.m_detailButtonUpped = null;
	}

	/// <summary>
	/// _bEnable is stored even before the button exists, because mouseDown and mouseUp check it.
	/// </summary>
	public void enable(bool bEnable)
	{
		if (this._decideButton != null)
		{
			this._decideButton.enable(bEnable);
		}
		this._bEnable = bEnable;
	}

	/// <summary>
	/// The title is the side's message formatted with the monster's m_nick, and the trait count is
	/// m_numCouple converted by ZnUtils.str2zenkaku. ToDictionary throws if two skills share an
	/// m_slot.
	/// </summary>
	public void setMonster(ProfileMonster profileMonster)
	{
		this._monster = profileMonster;
		string message = Printf.printf(new object[]
		{
			MessageManager.getInstance().getMessage(this._titleTextId),
			this._monster.m_nick
		});
		TextControl.setText(this._titleMc, message, false, true, null, false);
		TextControl.setText(this._traitNumTextField, ZnUtils.str2zenkaku(profileMonster.m_numCouple.ToString()), false, true, null, false);
		HelperSkillSlot.setupSkill(this._skillSetMc, profileMonster, null);
		HelperSkillSlot.setupSkillByLevel(this._skillSetMc, profileMonster, null);
		IDictionary<int, ProfileMonsterSkill> dictionary = profileMonster.getAllSkillOrderbySlot(true).ToDictionary((ProfileMonsterSkill p) => p.m_slot);
		// The detail button of each slot from 1 to 4 is shown only when that slot has a skill not
		// flagged m_bNothingSkill. For example, if slot 3 is missing, skill3Mc.DetailsBtnMc is
		// hidden.
		for (int num = 1; num <= 4; num++)
		{
			MovieClip movieClip = this._skillSetMc.getChildByTree("skill" + num + "Mc.DetailsBtnMc") as MovieClip;
			if (dictionary.ContainsKey(num) && !dictionary[num].m_bNothingSkill)
			{
				movieClip.visible = true;
			}
			else
			{
				movieClip.visible = false;
			}
			this._aDetailButtonMc.Add(movieClip);
		}
	}

	/// <summary>
	/// Turns on every skill slot's visuals and shows the check icon; disSelect reverses both.
	/// </summary>
	public void select()
	{
		HelperSkillSlot.changeAllEnable(this._skillSetMc, true);
		this._selectFrameIconMc.visible = true;
	}

	public void disSelect()
	{
		HelperSkillSlot.changeAllEnable(this._skillSetMc, false);
		this._selectFrameIconMc.visible = false;
	}

	/// <summary>
	/// Ignores the press when disabled or when a press is already held. It hit-tests each visible
	/// detail button's bounds in stage coordinates against the input point; the first match claims
	/// the press and reports that slot's skill with its bounds.
	/// </summary>
	public bool mouseDown(CEvent e)
	{
		if (!this._bEnable)
		{
			return false;
		}
		if (this._bDowned)
		{
			return false;
		}
		AsPoint point = InputManager.getInstance().getPoint();
		for (int num = 0; num < this._aDetailButtonMc.Count; num++)
		{
			if (this._aDetailButtonMc[num].visible)
			{
				Rectangle bounds = this._aDetailButtonMc[num].getBounds(this._aDetailButtonMc[num].stage);
				if (AScomp.containsPoint(bounds, point))
				{
					this._bDowned = true;
					ProfileMonsterSkill monsSkillBySlot = this._monster.getMonsSkillBySlot(num + 1, false);
					this._onDetailButtonDowned(monsSkillBySlot, bounds);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// An up event is consumed only when this side captured the matching press.
	/// </summary>
	public bool mouseUp(CEvent e)
	{
		if (this._bEnable && this._bDowned)
		{
			this._bDowned = false;
			this._onDetailButtonUped();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Runs only once; text id 1546 labels the button.
	/// </summary>
	public void createButton()
	{
		if (!this._bIsButtonCreated)
		{
			this._decideButton = ButtonManager.getInstance().createButton(this._decideButtonMc, new ZnCallback.ButtonCallback(this._onDecideButtonClicked), null, null);
			TextControl.setIdText(this._decideButton.movie.getChildByTree("textMc.textDt"), 1546, false, true);
			this._bIsButtonCreated = true;
		}
	}

	private void _setup()
	{
		if (!this._bIsSetupped)
		{
			HelperSkillSlot.setupSeatColor(this._skillSetMc);
			// The LEFT side uses message 1548 and the RIGHT side 1547.
			this._titleTextId = (((this.m_type != MonsterCoupleSkillSetWindow.Type.LEFT) ? 1547 : 1548));
			TextControl.setIdText(this._traitCountMc.getChildByTree("TitleTextMc.textDt"), 1561, false, true);
			this._traitNumTextField = (this._traitCountMc.getChildByTree("NumTextMc.textDt") as TextField);
			this._bIsSetupped = true;
		}
	}

	public enum Type
	{
		LEFT,
		RIGHT
	}
}
