/*
 * Rank-up variant of the item scroll list that creates one row per item through its own row type,
 * sized from the rank-up button symbol.
 */
using pumpkin.display;
using System.Collections.Generic;
using UnityEngine;

internal class HoldItemListRankupScroll : HoldItemListItemScroll
{
	public HoldItemListRankupScroll(MovieClip mc, List<ProfileItemData> aItemData, HoldItemListMain.CallBackClickItemDetail cbItemClick) : base(mc, aItemData, cbItemClick)
	{
	}

	/// <summary>
	/// The template symbol is created only to read its height. Each row is a zero-width filled
	/// rectangle of that height, wrapped in a rank-up row and added through _addItem.
	/// </summary>
	protected override void _setScrollItem(List<ProfileItemData> aItemData)
	{
		MovieClip movieClip = ResourceManager.getInstance().createResource("otherListRankUpItemBtnMc", "OtherMenu/UI_OtherItem.swf");
		foreach (ProfileItemData current in aItemData)
		{
			MovieClip movieClip2 = new MovieClip();
			movieClip2.graphics.beginFill(default(Color));
			movieClip2.graphics.drawRect(0f, 0f, 0f, movieClip.height);
			movieClip2.graphics.endFill();
			HoldItemListRankupScrollItem item = new HoldItemListRankupScrollItem(movieClip2, current);
			base._addItem(item);
		}
	}
}
