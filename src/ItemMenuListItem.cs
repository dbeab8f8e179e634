/*
 * Holds one item row of the shop list. It keeps the item and the buy or sell price chosen at
 * construction, and builds its display when the scroll view base calls _afterLoad. Touches are
 * accepted only after that build, while long touch and touch-down are always refused.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.events;
 
public class ItemMenuListItem:ScrollViewItemBase
{
    private int						_id				= 0;
    private ProfileItemData			_itemData		= null;
	private bool					_bAfterLoad		= false;		// loadが終わったか
	private ItemIcon				_icon			= null;
	private int						_price			= 0;
    
    public ItemMenuListItem(MovieClip mc,ProfileItemData itemData, bool bBuy):base(mc)
	{	
		_itemData		= itemData;
	    _bAfterLoad		= false;
	    // The price is fixed here; _id stays 0 until setId is called.
	    _price = (bBuy) ? _itemData.m_buy : _itemData.m_sell;
	    _id             = 0;
	}
	
	public void setId(int val)
	{
	    _id           = val;
	}
    
    //ゲッタ
    public int m_id
    {
        get{return _id;}
    }
	
	public override void release()
	{
        if(_icon != null){_icon.Release();}
		_icon = null;
        base.release();
	}

    public void touhEnd()
    {
        // Passes the end of a touch on to the base class with this row.
        base._touchEnd(this);
    }

	override protected bool _touch()
	{
	    // Refuses touches until _afterLoad has built the row and its icon.
	    if(_bAfterLoad == false || _icon == null || _mc == null){ return false; }
		return true;
	}

	override protected bool _longTouch()
	{
		return false;
	}

	override protected bool _touchDown()
	{
		return false;
	}
	
	// 初期化する
	override protected void _afterLoad()
	{
		// The flag makes the build run once until it is reset.
		if( _bAfterLoad == false )
		{
			_mc.graphics.clear();
			
			//もう一度セッティングしなおす時にもこの関数が使われているのでここで一度DSPオブジェクトをクリアしとく
			(m_sprite as DisplayObjectContainer).removeAllChildren();
			
			MovieClip mc= ResourceManager.getInstance().createResource("ItemListBtn", ItemShopMenu.getFileName);
            construct(mc);
            
            int defDig = 5;
            // The price is right-aligned to five digits with a "G" suffix and made full-width; for
            // example 300 becomes "  300G".
            string price = ZnUtils.str2zenkaku(Printf.printf("%"+defDig+"dG",_price));
            TextControl.setText((_mc.getChildByTree("itemNameMc.textDt")), _itemData.m_name);
            TextControl.setText((_mc.getChildByTree("priceNumMc.textDt")), price);
            TextControl.setIdText((_mc.getChildByTree("numPossessTitleMc.textDt")), 570);
            int itemNum = 0;
            // Category 12 counts owned items through getEquipItemNum and shows rank clips from the
            // item data. Other categories use getItemNum, hide the rank clip and set the
            // background to the first rank label.
            if(_itemData.m_category == 12)
            {
                itemNum = ProfileSystem.m_profileUser.getEquipItemNum(_itemData.m_category ,_itemData.m_id);
            }
            else
            {
                itemNum = ProfileSystem.m_profileUser.getItemNum(_itemData.m_category ,_itemData.m_id);
            }
            TextControl.setText((_mc.getChildByTree("numMc.textDt")), ZnUtils.int2zen(itemNum));
            if(_itemData.m_category == 12)
            {
                //ランク設置
                ProfileItemEquip equipItem = ProfileSystem.m_pItemDataManager.getItemObjectFromId(12,_itemData.m_id) as ProfileItemEquip;
                (_mc.getChildByTree("itemRankMc") as MovieClip).visible = true;
                (_mc.getChildByTree("itemRankMc") as MovieClip).gotoAndStop(EquipCommon.A_LABEL_RANK[equipItem.m_rank]);
                (_mc.getChildByTree("itemBgRankMc") as MovieClip).gotoAndStop(EquipCommon.A_LABEL_RANK[equipItem.m_rank]);
            }
            else
            {
                (_mc.getChildByTree("itemRankMc") as MovieClip).visible = false;
                (_mc.getChildByTree("itemBgRankMc") as MovieClip).gotoAndStop(EquipCommon.A_LABEL_RANK[0]);
            }

            _icon = new ItemIcon(_itemData.m_spec , 0);
            (_mc.getChildByName("itemNull") as  DisplayObjectContainer).addChild(_icon);
			
			// Set after the build so later calls skip it and touches are accepted.
			_bAfterLoad = true;
		}
	}
}
