/*
 * Displays the multi-shop's buy or sell rows in a ScrollViewBase list and keeps them in step with
 * fresh data. Each update removes rows with no matching entry, updates matching rows in place,
 * inserts a new row for each unmatched entry at that entry's index, and relayouts. Row clicks are
 * forwarded through m_selectListItemClicked. A row's detail button is turned into its
 * ProfileItemData and raised as m_detailButtonClicked. release detaches the rows' detail handlers
 * before the base release.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using pumpkin.display;

public class MultiShopScrollList:ScrollViewBase
{

    public event Action<MultiShopScrollListItem> m_selectListItemClicked = (MultiShopScrollListItem a) => { };
    public event Action<ProfileItemData> m_detailButtonClicked = (ProfileItemData a) => { };

    public MultiShopScrollList(MovieClip mc)
    {
        // Only the item-click callback is passed; the other two callbacks are null.
        this.construct(mc, this._cbListItemClicked, null, null);
    }

    private void _scrollListDetailButtonClicked(int category,int id)
    {
        var itemData = ProfileSystem.m_pItemDataManager.getItemObjectFromId(category, id);
        this.m_detailButtonClicked(itemData);
    }

    public override void release()
    {
        this.m_selectListItemClicked = null;
        this.m_detailButtonClicked = null;

        // Detaches this list's handler from each row before the base release.
        foreach(var item in _aItem)
        {
            ((MultiShopScrollListItem)item).m_detailButtonClicked -= this._scrollListDetailButtonClicked;
        }
        base.release();
    }

    public override void control()
    {
        base.control();
    }

    /// <summary>
    /// BuyListを更新します。
    /// </summary>
    /// <param name="buyItemList">表示するBuyItemのList。新規のアイテム or 変更があったアイテム</param>
    /// <param name="bPotisonReset">最上部にスクロールするかどうか</param>
    public void updateBuyList(List<MultiShopBuyItemData> buyItemList,bool bPotisonReset = true)
    {
        // Scrolls back to the top only when bPotisonReset is true, its default.
        if (bPotisonReset)
        {
            _calcTouchScroll.m_scrollPos = 0;
        }
        // idの異なるもの
        var removeList = _aItem.OfType<MultiShopScrollListItem>().Where(p => this._firstOrDefaultByBuyItem(buyItemList, p)==null);
        removeList.ToList().ForEach(
            p =>
            {
                _aItem.Remove(p);
                p.release();
            }
        );

        // insertIndex follows the entry's position in buyItemList, so a new row lands at that
        // index while an updated row keeps its current place.
        int insertIndex = 0;
        foreach (var itemData in buyItemList)
        {
            //アイテム更新
            var setUpdateItem = _aItem.OfType<MultiShopScrollListItem>().FirstOrDefault(p => p.isUpdateBuyItem(itemData.m_id, itemData.m_itemCategory, itemData.m_itemId));
            if (setUpdateItem != null)
            {
                setUpdateItem.setBuyItemData(itemData);
            }
            //新規アイテム追加
            else
            {
                var wkScrollViewItem = new MultiShopScrollListItem();
                wkScrollViewItem.m_detailButtonClicked += this._scrollListDetailButtonClicked;
                wkScrollViewItem.setBuyItemData(itemData);
                this._insertItem(insertIndex, wkScrollViewItem);
            }
            insertIndex++;
        }
        // Relayouts once more after the loop, which also covers updates with no insert.
        this._updateItemList();
    }

    /// <summary>
    /// sellListを更新します。
    /// </summary>
    /// <param name="sellItemInventoryList">表示するsellItemのList。新規のアイテム or 変更があったアイテム</param>
    /// <param name="bPotisonReset">最上部にスクロールするかどうか</param>
    public void updateSellList(List<ProfileItemInventory> sellItemInventoryList, bool bPotisonReset = true)
    {

        if (bPotisonReset)
        {
            _calcTouchScroll.m_scrollPos = 0;
        }

        // 存在しないものを削除
        var removeList = _aItem.OfType<MultiShopScrollListItem>().Where(p => this._firstOrDefaultBySellItem(sellItemInventoryList, p) == null);
        removeList.ToList().ForEach(
            p =>
            {
                _aItem.Remove(p);
                p.release();
            }
        );

        // Because two orderby clauses become consecutive OrderBy calls, the result is ordered by
        // m_id, with entries sharing an id kept in m_category order by the stable sort. ToList
        // builds a new list, leaving the caller's list unchanged.
        sellItemInventoryList =
            (from p in sellItemInventoryList
                 select new
                 {
                     p,
                 } into result
                 orderby result.p.m_category
                 orderby result.p.m_id
                 select result.p).ToList();


        int insertIndex = 0;
        foreach (var itemData in sellItemInventoryList)
        {
            // 既にいるものは更新
            var setUpdateItem = _aItem.OfType<MultiShopScrollListItem>().FirstOrDefault(p => p.isUpdateSellItem(itemData.m_category, itemData.m_id));
            if (setUpdateItem != null)
            {
                setUpdateItem.setSellItemData(itemData);
            }
            // 新規アイテムは追加
            else
            {
                var wkScrollViewItem = new MultiShopScrollListItem();
                wkScrollViewItem.m_detailButtonClicked += this._scrollListDetailButtonClicked;
                wkScrollViewItem.setSellItemData(itemData);
                this._insertItem(insertIndex, wkScrollViewItem);
            }
            insertIndex++;
        }
        this._updateItemList();
    }

    private void _cbListItemClicked(ScrollViewItemBase itemBase)
    {
        // The as cast passes null on to listeners for any row that is not a
        // MultiShopScrollListItem.
        var item = itemBase as MultiShopScrollListItem;
        this.m_selectListItemClicked(item);
    }

    private void _insertItem(int index, MultiShopScrollListItem item)
    {
        // Each new row gets the base view's touch handlers, is inserted into _aItem at index and
        // has its sprite added under listPartsNull, followed by a relayout.
        item.setTouchCallback(this._cbTouchStart, this._cbLongTouch, this._cbTouchDown, this._cbTouchEnd);
        this._aItem.Insert(index, item);
        DisplayObjectContainer listPartsMc = this._baseMc.getChildByName("listPartsNull") as DisplayObjectContainer;
        listPartsMc.addChild(item.m_sprite);
        this._updateItemList();
    }

    private MultiShopBuyItemData _firstOrDefaultByBuyItem(List<MultiShopBuyItemData> buyList, MultiShopScrollListItem buyItem)
    {
        // Returns null when no entry matches, which marks the row for removal.
        return buyList.FirstOrDefault(
            p=>
            buyItem.isUpdateBuyItem(p.m_id, p.m_itemCategory, p.m_itemId)
        );
    }

    private ProfileItemInventory _firstOrDefaultBySellItem(List<ProfileItemInventory> sellItemInventoryList, MultiShopScrollListItem sellItem)
    {
        return sellItemInventoryList.FirstOrDefault(
            p =>
            sellItem.isUpdateSellItem(p.m_category, p.m_id)
        );
    }
}
