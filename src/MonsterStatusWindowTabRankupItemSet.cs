/*
 * Shows the items needed for a rank-up. update moves the base clip to frame "rankUp" plus the item
 * count, detaches the cached icons, looks up how many of each needed item are owned and fills
 * clips rankUpItem1, rankUpItem2 and so on. Each item clip gets an "enough" or "not" frame, the
 * item name, the owned and needed counts, a background label and the cached icon added under its
 * itemNull child.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using pumpkin.display;


public class MonsterStatusWindowTabRankupItemSet
{
	const string _LABEL_PREFIX = "rankUp";
	const string _LABEL_NUM_HOLD_MODE = "enough";
	const string _LABEL_NUM_LESS = "not";
	
	readonly RankupItemIconCacher _iconCacher;
	readonly MovieClip _baseMc;
	
	public MonsterStatusWindowTabRankupItemSet(MovieClip baseMc, RankupItemIconCacher iconCacher)
	{
		_baseMc = baseMc;
		_iconCacher = iconCacher;
	}
	
	public void visible(bool bEnable)
	{
		_baseMc.visible = bEnable;
	}
	
	public void update(List<RankupItemInfo> aItem, List<ProfileItemInventory> aOwned)
	{
		ZnUtils.StopLabel(_baseMc, _LABEL_PREFIX + aItem.Count);
		// Runs before the loop below adds icons to the item clips again.
		_iconCacher.removeParentAll();
		
		aItem.Select((needItem, i) => {
			// Matches the category first, then takes the first entry with the same id; when
			// nothing matches, the owned count is 0.
			ProfileItemInventory ownedItem = aOwned.Where(owned => owned.m_category == needItem.m_category)
												.FirstOrDefault(owned => owned.m_id == needItem.m_id);
			
			int ownedNum = (ownedItem == null) ? 0 : ownedItem.m_num;
			// index is 1-based to match the clip names, so the second needed item goes to
			// rankUpItem2.
			return new { needItemInfo = needItem, ownedNum = ownedNum, index = i + 1 };
		})
		.ToList()
		.ForEach(p => {
			MovieClip itemMc = _baseMc.getChildByName("rankUpItem" + p.index) as MovieClip;
			_printItem(itemMc, p.needItemInfo, p.ownedNum);
		});
	}
	
	private void _printItem(MovieClip itemMc, RankupItemInfo needItemInfo, int ownedNum)
	{
		// For example, needing 5 and owning 3 gives "not", and owning 5 or more gives "enough".
		ZnUtils.StopLabel(itemMc, ownedNum < needItemInfo.m_num ? _LABEL_NUM_LESS : _LABEL_NUM_HOLD_MODE);
		
		TextControl.setText(itemMc.getChildByTree("itemNameMc.textDt"), needItemInfo.m_name, false, true);
		TextControl.setText(itemMc.getChildByTree("haveNumMc.textDt"), ownedNum.ToString(), false, true);
		TextControl.setText(itemMc.getChildByTree("needNumMc.textDt"), needItemInfo.m_num.ToString(), false, true);
		ZnUtils.StopLabel(itemMc.getChildByName("itemBgColorMc"), needItemInfo.getBackGroundLabel());
		
		PngImageLoader pngLoader = _iconCacher.get(needItemInfo.m_category, needItemInfo.m_id);
		MovieClip itemNullMc = itemMc.getChildByName("itemNull") as MovieClip;
		itemNullMc.addChild(pngLoader);
	}
}
