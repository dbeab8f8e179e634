/*
 * Builds a sort-choice window with two buttons that report 0 or 1 through _cbSortId; m_selectId
 * stays -1 until a button is pressed and then holds the most recent choice.
 */
using System.Collections.Generic;

/**
 * プロフィールアイコンのソート用パネル
 **/
public class PlayerProfileChangeIconSort : WindowSelectSingleWindowBase
{
	private int _selectId = -1;

	/// <summary>
	/// The m_select identifier.
	/// </summary>
	public int m_selectId {get{return _selectId;}}

	public PlayerProfileChangeIconSort(pumpkin.display.DisplayObjectContainer parent)
	{
		MessageManager messageManager = MessageManager.getInstance ();
		List<WindowSelectButtonBase> aBtn = new List<WindowSelectButtonBase>() 
		{
			new WindowSelectButtonSelect(messageManager.getMessage(955), _cbSortId, 0),
			new WindowSelectButtonSelect(messageManager.getMessage(956), _cbSortId, 1),
		};
		// The window title is message 952, and an empty ArrayList is passed as the construct
		// argument that sits between the title and the button list.
		construct(parent, messageManager.getMessage(952),new System.Collections.ArrayList() , aBtn );
	}

	// ソートID
	private void _cbSortId(int selectId)
	{
		_selectId = selectId;
	}
}
