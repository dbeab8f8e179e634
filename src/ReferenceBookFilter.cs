using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// 図鑑の絞り込み
/// Written from its caller (the reference book's list, ListView2) and the sort window beside it
/// (ReferenceBookSort): a single-choice window of "all" and the monster tribes (MonsterCommon's tribe
/// names); the filter id is the chosen tribe + 1 (ReferenceBookCatalog: 0 is all), and getFilterTextId gives its name's
/// message id (all: the button's title). The window's title is not in the files.
/// </summary>
public class ReferenceBookFilter : WindowSelectSingleWindowBase {
	private int _selectId;

	public int m_selectId { get { return _selectId; } }

	public ReferenceBookFilter(DisplayObjectContainer parent) {
		_selectId = -1;
		List<WindowSelectButtonBase> buttonList = new List<WindowSelectButtonBase>();
		buttonList.Add(new WindowSelectButtonSelect(MessageManager.getInstance().getMessage(getFilterTextId(ReferenceBookCatalog.FILTER_ID_ALL)), _cbSelect, ReferenceBookCatalog.FILTER_ID_ALL));
		for (int tribe = 0; tribe < MonsterCommon.A_TRIBE_MSG_ID.Count; ++tribe) {
			buttonList.Add(new WindowSelectButtonSelect(MonsterCommon.getTribeName(tribe), _cbSelect, tribe + 1));
		}
		construct(parent, string.Empty, new ArrayList(), buttonList);
	}

	public static int getFilterTextId(int filterId) {
		return (filterId == ReferenceBookCatalog.FILTER_ID_ALL) ? 1242 : (int)MonsterCommon.A_TRIBE_MSG_ID[filterId - 1];
	}

	private void _cbSelect(int filterId) { _selectId = filterId; }
}
