/*
 * Builds a sort-choice window as a tree of buttons and records which leaf was picked. The
 * constructor collects four top-level buttons and hands them to the base class's construct. Each
 * top-level button opens a child window. The status branch adds one more level of eight buttons,
 * each with its own child. Every leaf is a two-option child made by _createOrderChild, whose
 * buttons call _cbSelect with a fixed sort id, and m_selectId exposes the result.
 */
using pumpkin.display;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// モンスターソート選択画面.
/// </summary>
public class MonsterSortWindow : WindowSelectMultiWindowBase
{
	/// <summary>
	/// Starts at -1, and only _cbSelect changes it, so -1 means no leaf option has been picked in
	/// this window yet.
	/// </summary>
	private	int		_selectId;
	public	int		m_selectId	{	get{return _selectId;}	}

	public MonsterSortWindow(DisplayObjectContainer parent)
	{
		_selectId		= -1;
		MessageManager messageManager = MessageManager.getInstance();
		List<WindowSelectButtonBase> buttonList = new List<WindowSelectButtonBase>();
		// The four buttons go into one list in this order, and construct receives them together
		// with an empty ArrayList and the title from message 269.
		buttonList.Add(_createSortRank());
		buttonList.Add(_createSortLevel());
		buttonList.Add(_createSortGet());
		buttonList.Add(_createSortStatus());
		construct(parent,messageManager.getMessage(269),new ArrayList(),buttonList);
	}

	public override void release()
	{
		base.release();
	}
	/// <summary>
	/// ランクソート選択肢作成.
	/// </summary>
	/// <returns>The sort rank.</returns>
	private WindowSelectButtonBase _createSortRank()
	{
		MessageManager messageManager = MessageManager.getInstance();
		// For example, picking the first option of this child ends in a call to _cbSelect(8), and
		// the second in _cbSelect(7).
		WindowSelectChildWindow childWindow = _createOrderChild(
			messageManager.getMessage(284),8,
			messageManager.getMessage(283),7
		);

		return new WindowSelectButtonBase(messageManager.getMessage(282),childWindow);
	}
	/// <summary>
	/// レベルソート選択肢作成.
	/// </summary>
	/// <returns>The sort level.</returns>
	private WindowSelectButtonBase _createSortLevel()
	{
		MessageManager messageManager = MessageManager.getInstance();
		WindowSelectChildWindow childWindow = _createOrderChild(
			messageManager.getMessage(300),12,
			messageManager.getMessage(299),11
		);

		return new WindowSelectButtonBase(messageManager.getMessage(298),childWindow);
	}

	/// <summary>
	/// 取得日付選択肢作成.
	/// </summary>
	/// <returns>The sort get.</returns>
	private WindowSelectButtonBase _createSortGet()
	{
		MessageManager messageManager = MessageManager.getInstance();
		// Here the first option passes 5 and the second 6, so the id order does not follow the
		// message id order used in the other branches.
		WindowSelectChildWindow childWindow = _createOrderChild(
		messageManager.getMessage(280),5,
		messageManager.getMessage(281),6
		);
		return new WindowSelectButtonBase(messageManager.getMessage(278),childWindow);
	}

	/// <summary>
	/// ステータスソート選択肢作成.
	/// </summary>
	/// <returns>The sort status.</returns>
	private WindowSelectButtonBase _createSortStatus()
	{
		MessageManager messageManager = MessageManager.getInstance();
		// Unlike the other branches, this child holds eight buttons that each open their own
		// two-option child, so status sort ids are chosen two levels below the top button.
		WindowSelectChildWindow childWindow = new WindowSelectChildWindow(new List<WindowSelectButtonBase>
			{
				new WindowSelectButtonBase(messageManager.getMessage(301),_createOrderChild(
					messageManager.getMessage(303),14,
					messageManager.getMessage(302),13
				)),
				new WindowSelectButtonBase(messageManager.getMessage(304),_createOrderChild(
					messageManager.getMessage(306),16,
					messageManager.getMessage(305),15
				)),
				new WindowSelectButtonBase(messageManager.getMessage(307),_createOrderChild(
					messageManager.getMessage(309),18,
					messageManager.getMessage(308),17
				)),
				new WindowSelectButtonBase(messageManager.getMessage(310),_createOrderChild(
					messageManager.getMessage(312),20,
					messageManager.getMessage(311),19
				)),
				new WindowSelectButtonBase(messageManager.getMessage(313),_createOrderChild(
					messageManager.getMessage(315),22,
					messageManager.getMessage(314),21
				)),
				new WindowSelectButtonBase(messageManager.getMessage(316),_createOrderChild(
					messageManager.getMessage(318),24,
					messageManager.getMessage(317),23
				)),
				new WindowSelectButtonBase(messageManager.getMessage(285),_createOrderChild(
					messageManager.getMessage(287),10,
					messageManager.getMessage(286),9
				)),
				new WindowSelectButtonBase(messageManager.getMessage(2463),_createOrderChild(
					messageManager.getMessage(2465),26,
					messageManager.getMessage(2464),25
				)),
			},false);
		return new WindowSelectButtonBase("依能力值",childWindow);
	}

	/// <summary>
	/// 降順昇順の選択肢.
	/// </summary>
	/// <returns>The order child.</returns>
	/// <param name="labelU">Label u.</param>
	/// <param name="sortIdU">Sort identifier u.</param>
	/// <param name="labelD">Label d.</param>
	/// <param name="sortIdD">Sort identifier d.</param>
	private WindowSelectChildWindow _createOrderChild(string labelU,int sortIdU,string labelD,int sortIdD)
	{
		// Both leaf buttons share the one _cbSelect callback, and only the int given with each
		// button tells them apart, which makes sortIdU and sortIdD the sole result of this child.
		WindowSelectChildWindow childWindow = new WindowSelectChildWindow(
			new List<WindowSelectButtonBase>{
				new WindowSelectButtonSelect(labelU,new ZnCallback.IntCallback(_cbSelect),sortIdU,null),
				new WindowSelectButtonSelect(labelD,new ZnCallback.IntCallback(_cbSelect),sortIdD,null)
			},true);

		return childWindow;
	}

	protected void	_cbSelect(int retId)
	{
		// No check is made on retId, and a later pick overwrites an earlier one, so m_selectId
		// reports the last leaf chosen.
		_selectId = retId;
	}
}
