/*
 * A single-choice window offering two sort orders, obtain ascending and obtain descending.
 * initialize builds one button per order, labelled by that order's message id and carrying its int
 * code, then constructs the window with title message 269. A button press converts the code back
 * into a SkillSynthesizeSortType and raises m_sortTypeSelected. m_closed is raised only when the
 * base close handler leaves _bClose set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

public class SkillSynthesizeUIPartsInstructorSortWindow : WindowSelectSingleWindowBase
{
	public event Action<SkillSynthesizeSortType> m_sortTypeSelected = delegate(SkillSynthesizeSortType a)
	{
	};

	public event Action m_closed = delegate()
	{
	};

	private void _onClosed()
	{
		this.m_closed();
	}

	public void initialize(DisplayObjectContainer parent)
	{
		MessageManager messageManager = MessageManager.getInstance();
		List<WindowSelectButtonBase> buttons = new List<WindowSelectButtonBase>
		{
			new WindowSelectButtonSelect(messageManager.getMessage(SkillSynthesizeSortTypeHelper.toButtonMessageId(SkillSynthesizeSortType.OBTAIN_ASC)), new ZnCallback.IntCallback(this._cbSelect), SkillSynthesizeSortTypeHelper.toInt(SkillSynthesizeSortType.OBTAIN_ASC), null),
			new WindowSelectButtonSelect(messageManager.getMessage(SkillSynthesizeSortTypeHelper.toButtonMessageId(SkillSynthesizeSortType.OBTAIN_DEC)), new ZnCallback.IntCallback(this._cbSelect), SkillSynthesizeSortTypeHelper.toInt(SkillSynthesizeSortType.OBTAIN_DEC), null)
		};
		this.construct(parent, MessageManager.getInstance().getMessage(269), new ArrayList(), buttons);
	}

	public override void release()
	{
		base.release();
		// Base cleanup runs first, and the events are then nulled, which drops all subscribers.
		this.m_sortTypeSelected = null;
		this.m_closed = null;
	}

	protected override void _cbClose(WindowSelectDisplay wnd)
	{
		base._cbClose(wnd);
		if (this._bClose)
		{
			this._onClosed();
		}
	}

	private void _cbSelect(int retId)
	{
		// retId is the code given to the button through toInt in initialize, and convert maps it
		// back to the sort type.
		this.m_sortTypeSelected(SkillSynthesizeSortTypeHelper.convert(retId));
	}
}
