/*
 * Rank-up row that keeps the item row's behaviour but supplies its own symbol name.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

internal class HoldItemListRankupScrollItem : HoldItemListItemScrollItem
{
	public HoldItemListRankupScrollItem(MovieClip mc, ProfileItemData itemData) : base(mc, itemData)
	{
	}

	protected override string _getSymbolName()
	{
		return "otherListRankUpItemBtnMc";
	}
}
