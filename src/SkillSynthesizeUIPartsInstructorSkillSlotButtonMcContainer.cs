/*
 * Looks up one skill slot's clips and text fields inside a skill-button set clip by slot number,
 * for use by the HelperSkillSlot routines. The button clip is the child whose name is built from
 * the slot; for example, slot 2 gives "skill2Btn". When that child is missing, m_bExist is false
 * and every other reference stays null. The detail-button clip is fetched with a nullable lookup,
 * so it can be null even when the slot exists.
 */
using pumpkin.display;
using pumpkin.text;

public class SkillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer : HelperSkillSlot.ISkillSlotContainer
{
	public SkillSynthesizeUIPartsInstructorSkillSlotButtonMcContainer(MovieClip skillSlotButtonSetMc, int slot)
	{
		this.m_slot = slot;
		this.m_skillMc = (skillSlotButtonSetMc.getChildByName("skill" + slot + "Btn") as MovieClip);
		if (this.m_bExist)
		{
			this.m_skillSeatMc = (this.m_skillMc.getChildByName("skillMc") as MovieClip);
			this.m_levelTextField = (this.m_skillSeatMc.getChildByTree("skillLvMc.textDt") as TextField);
			this.m_noSkillTextDt = (this.m_skillSeatMc.getChildByTree("skillNameMc.noTextDt") as TextField);
			this.m_skillTextDt = (this.m_skillSeatMc.getChildByTree("skillNameMc.textDt") as TextField);
			this.m_detailButtonMc = (this.m_skillMc.getChildByNameNullable("DetailsBtnMc") as MovieClip);
		}
	}

	public bool m_bExist
	{
		get
		{
			return this.m_skillMc != null;
		}
	}

	public int m_slot { get; private set; }

	public MovieClip m_skillMc { get; private set; }

	public MovieClip m_skillSeatMc { get; private set; }

	public TextField m_levelTextField { get; private set; }

	public TextField m_skillTextDt { get; private set; }

	public TextField m_noSkillTextDt { get; private set; }

	public MovieClip m_buttonMc
	{
		get
		{
			return this.m_skillMc;
		}
	}

	public MovieClip m_detailButtonMc { get; private set; }

	public void reset()
	{
		this.resetText();
	}

	public void resetText()
	{
		TextControl.setText(this.m_levelTextField, string.Empty, false, true, null, false);
		TextControl.setText(this.m_skillTextDt, string.Empty, false, true, null, false);
		TextControl.setText(this.m_noSkillTextDt, string.Empty, false, true, null, false);
	}

	public void changeVisibleSeat(bool bVisible)
	{
	}

	public bool isHitDetailButton(AsPoint point)
	{
		// Returns false without a hit test when the slot has no detail button.
		return !(this.m_detailButtonMc == null) && ASutil.HitTestPoint(this.m_detailButtonMc, point.x, point.y, false);
	}
}
