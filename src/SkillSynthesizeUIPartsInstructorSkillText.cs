/*
 * Shows two skill previews for the slot chosen in a skill-synthesize selection: FROM shows the
 * base monster's skill in that slot and TO shows the instructor's. initialize builds both
 * SkillPreview objects from named child clips, subscribes to their detail-button events and starts
 * them disabled. Each preview reports a press with a global Vector2, which this class wraps in an
 * AsPoint and raises together with the preview's TYPE. notify must follow initialize because it
 * indexes the preview map directly. release unsubscribes from both previews, releases them and
 * empties the map.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using UnityEngine;

public class SkillSynthesizeUIPartsInstructorSkillText : ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>
{
	private readonly Dictionary<SkillSynthesizeUIPartsInstructorSkillText.TYPE, SkillSynthesizeUIPartsInstructorSkillText.SkillPreview> _previewMap = new Dictionary<SkillSynthesizeUIPartsInstructorSkillText.TYPE, SkillSynthesizeUIPartsInstructorSkillText.SkillPreview>();

	private SkillSynthesizeSelectMonsterStatus _status;

	public event Action<SkillSynthesizeUIPartsInstructorSkillText.TYPE, AsPoint> m_detailButtonDowned = delegate(SkillSynthesizeUIPartsInstructorSkillText.TYPE a, AsPoint b)
	{
	};

	public event Action m_detailButtonUpped = delegate()
	{
	};

	private void _detailButtonDowned(SkillSynthesizeUIPartsInstructorSkillText.TYPE type, Vector2 detailBtnMcPoint)
	{
		this.m_detailButtonDowned(type, new AsPoint(detailBtnMcPoint));
	}

	private void _detailButtonUpped()
	{
		this.m_detailButtonUpped();
	}

	public void notify(SkillSynthesizeSelectMonsterStatus status)
	{
		this._status = status;
		// A preview is updated only when its monster and a slot are both present; otherwise it
		// keeps what it showed before.
		if (status.m_baseMonster != null)
		{
			if (this._status.m_skillSlot != null)
			{
				// The nullable slot is converted with toDefineInt into the int form that
				// getMonsSkillBySlot takes.
				ProfileMonsterSkill monsSkillBySlot = this._status.m_baseMonster.getMonsSkillBySlot(SkillSynthesizeSkillSlotHelper.toDefineInt(this._status.m_skillSlot.Value), false);
				this._previewMap[SkillSynthesizeUIPartsInstructorSkillText.TYPE.FROM].setSkill(monsSkillBySlot);
			}
		}
		if (status.m_instructor != null)
		{
			if (this._status.m_skillSlot != null)
			{
				ProfileMonsterSkill monsSkillBySlot2 = this._status.m_instructor.getMonsSkillBySlot(SkillSynthesizeSkillSlotHelper.toDefineInt(this._status.m_skillSlot.Value), false);
				this._previewMap[SkillSynthesizeUIPartsInstructorSkillText.TYPE.TO].setSkill(monsSkillBySlot2);
			}
		}
	}

	public void initialize(MovieClip container)
	{
		this._previewMap[SkillSynthesizeUIPartsInstructorSkillText.TYPE.FROM] = new SkillSynthesizeUIPartsInstructorSkillText.SkillPreview(container.getChildByName("sKillPreview01Mc") as MovieClip, SkillSynthesizeUIPartsInstructorSkillText.TYPE.FROM);
		this._previewMap[SkillSynthesizeUIPartsInstructorSkillText.TYPE.TO] = new SkillSynthesizeUIPartsInstructorSkillText.SkillPreview(container.getChildByName("sKillPreview02Mc") as MovieClip, SkillSynthesizeUIPartsInstructorSkillText.TYPE.TO);
		foreach (SkillSynthesizeUIPartsInstructorSkillText.SkillPreview skillPreview in this._previewMap.Values)
		{
			skillPreview.m_detailButtonDowned += this._detailButtonDowned;
			skillPreview.m_detailButtonUpped += this._detailButtonUpped;
		}
		// Previews start disabled, so their mouse callbacks ignore input until enable(true) is
		// called.
		this.enable(false);
	}

	public void release()
	{
		foreach (SkillSynthesizeUIPartsInstructorSkillText.SkillPreview skillPreview in this._previewMap.Values)
		{
			skillPreview.m_detailButtonDowned -= this._detailButtonDowned;
			skillPreview.m_detailButtonUpped -= this._detailButtonUpped;
			skillPreview.release();
		}
		this._previewMap.Clear();
		this.m_detailButtonDowned = null;
		this.m_detailButtonUpped = null;
	}

	public void enable(bool bEnable)
	{
		foreach (SkillSynthesizeUIPartsInstructorSkillText.SkillPreview skillPreview in this._previewMap.Values)
		{
			skillPreview.enable(bEnable);
		}
	}

	public enum TYPE
	{
		FROM,
		TO
	}

	/// <summary>
	/// One preview panel: it fills the level and name texts from a skill and registers itself with
	/// InputManager to detect presses on its own detail-button clip.
	/// </summary>
	private class SkillPreview
	{
		private MovieClip _skillSeatMc;

		private MovieClip _detailBtnMc;

		private TextField _skillLevelText;

		private TextField _skillNameText;

		private DisplayObjectContainer _noNameTextMc;

		private TextField _noNameText;

		private SkillSynthesizeUIPartsInstructorSkillText.TYPE _type;

		private bool _bEnable;

		private bool _bDowned;

		public event Action<SkillSynthesizeUIPartsInstructorSkillText.TYPE, Vector2> m_detailButtonDowned = delegate(SkillSynthesizeUIPartsInstructorSkillText.TYPE a, Vector2 b)
		{
		};

		public event Action m_detailButtonUpped = delegate()
		{
		};

		public SkillPreview(MovieClip skillPreviewMc, SkillSynthesizeUIPartsInstructorSkillText.TYPE type)
		{
			this._type = type;
			this._skillSeatMc = (skillPreviewMc.getChildByName("skillSeatMc") as MovieClip);
			this._detailBtnMc = (skillPreviewMc.getChildByName("DetailsBtnMc") as MovieClip);
			this._skillLevelText = (skillPreviewMc.getChildByTree("skillLvMc.textDt") as TextField);
			this._skillNameText = (skillPreviewMc.getChildByTree("skillNameMc.textDt") as TextField);
			this._noNameText = (skillPreviewMc.getChildByTree("skillNameMc.noTextDt") as TextField);
			// The no-name field gets id 64, the same message setSkill shows for an empty skill.
			TextControl.setIdText(this._noNameText, 64, false, true);
			InputManager inputManager = InputManager.getInstance();
			InputManager.InputCallbackFunc downcb = new InputManager.InputCallbackFunc(this._mouseDowned);
			InputManager.InputCallbackFunc upcb = new InputManager.InputCallbackFunc(this._mouseUpped);
			// The preview object itself is the callback key, and enable and release refer to the
			// registration through this same reference.
			inputManager.addMouseCallback(this, 0, null, null, upcb, downcb, 0);
			// _bEnable is still false at this point, so the callbacks start disabled.
			InputManager.getInstance().enableMouseCallback(this, this._bEnable);
		}

		private static readonly string _GRAY_TAG = TextControl.createColorTag(8421504u);

		private Vector2 _detailButtonPointGlobal
		{
			get
			{
				return this._detailBtnMc.localToGlobal(Vector2.zero);
			}
		}

		private void _onDetailButtonDowned()
		{
			this._bDowned = true;
			Vector2 detailButtonPointGlobal = this._detailButtonPointGlobal;
			// The reported point is the detail button's right edge, its global origin shifted by
			// its width. For example, an origin x of 100 and a width of 40 give 140.
			detailButtonPointGlobal.x += this._detailBtnMc.width;
			this.m_detailButtonDowned(this._type, detailButtonPointGlobal);
		}

		private void _onDetailButtonUpped()
		{
			this._bDowned = false;
			this.m_detailButtonUpped();
		}

		private bool _mouseDowned(CEvent e)
		{
			// Input is ignored when the preview is disabled or the detail button is hidden.
			if (!this._bEnable || !this._detailBtnMc.visible)
			{
				return false;
			}
			AsPoint point = InputManager.getInstance().getPoint();
			if (AScomp.hitTestPoint(this._detailBtnMc, point.x, point.y))
			{
				this._onDetailButtonDowned();
				return true;
			}
			return false;
		}

		private bool _mouseUpped(CEvent e)
		{
			// A release counts only if the press started on the detail button, which _bDowned
			// tracks.
			if (this._bEnable && this._bDowned)
			{
				this._onDetailButtonUpped();
				return true;
			}
			return false;
		}

		public void enable(bool bEnable)
		{
			this._bEnable = bEnable;
			// A pending press is closed with an up event first, because once disabled, _mouseUpped
			// would ignore the release and listeners would never get it.
			if (this._bDowned)
			{
				this._onDetailButtonUpped();
			}
			InputManager.getInstance().enableMouseCallback(this, this._bEnable);
		}

		public void release()
		{
			this.m_detailButtonDowned = null;
			this.m_detailButtonUpped = null;
			InputManager.getInstance().delMouseCallback(this);
		}

		public void setSkill(ProfileMonsterSkill skill)
		{
			// A null or nothing skill hides the detail button, clears the level and name, and
			// shows message 64 with the gray tag in the no-name field.
			if (skill == null || skill.m_bNothingSkill)
			{
				this._detailBtnMc.visible = false;
				TextControl.setText(this._skillLevelText, string.Empty, false, true, null, false);
				TextControl.setText(this._skillNameText, string.Empty, false, true, null, false);
				TextControl.setText(this._noNameText, SkillSynthesizeUIPartsInstructorSkillText.SkillPreview._GRAY_TAG + MessageManager.getInstance().getMessage(64), false, true, null, false);
			}
			else
			{
				this._detailBtnMc.visible = true;
				string message = MessageManager.getInstance().getMessage(217);
				// The level line is message 217 followed by the level number, passed through
				// str2zenkaku.
				TextControl.setText(this._skillLevelText, ZnUtils.str2zenkaku(message + skill.m_level), false, true, null, false);
				TextControl.setText(this._skillNameText, skill.m_skillParam.m_name, false, true, null, false);
				TextControl.setText(this._noNameText, string.Empty, false, true, null, false);
			}
			// The seat clip stops on the label built from the skill's slot, such as "skill3" for
			// slot 3; with a null skill the seat is left as it was.
			if (skill != null)
			{
				ZnUtils.StopLabel(this._skillSeatMc, "skill" + skill.m_slot);
			}
		}
	}
}
