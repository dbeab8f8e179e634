/*
 * Display-only row in the sell confirmation list. On load it replaces its placeholder with the
 * SellItemListBtn resource, sets the rank frames, the name with its plus value, a fixed price
 * label and the formatted price, and then attaches an item icon. Every touch handler returns
 * false, so the row never reacts to taps.
 */
using pumpkin.display;
using UnityEngine;

/// <summary>
/// 装備アイテム売却確認ダイアログ用アイテムリストアイテム
/// </summary>
public class ItemMenuEquipSellItem : ScrollViewItemBase
{
    private ProfileEquip _equip;
    private ItemIcon _icon;

    public ItemMenuEquipSellItem(MovieClip dummyMc, ProfileEquip equip)
        : base(dummyMc)
    {
        _equip = equip;
    }

    public override void release()
    {
        base.release();
        // The icon is only detached from its parent here, and then the reference is dropped.
        if (_icon != null && _icon.parent != null)
        {
            _icon.parent.removeChild(_icon);
        }
        _icon = null;
    }

    protected override void _afterLoad()
    {
        _mc.graphics.clear();
        m_sprite.removeAllChildren();

        MovieClip mc = ResourceManager.getInstance().createResource("SellItemListBtn", ItemShopMenu.getFileName);
        construct(mc);

        // Uses the same "%5dG" formatting as the equipment list, so 120 becomes "  120G".
        string price = ZnUtils.str2zenkaku(Printf.printf("%" + 5 + "dG", _equip.m_equip.m_sell));

        (_mc.getChildByName("itemBgRankMc") as MovieClip).gotoAndStop(EquipCommon.A_LABEL_RANK[_equip.m_equip.m_rank]);
        (_mc.getChildByName("itemRankMc") as MovieClip).gotoAndStop(EquipCommon.A_LABEL_RANK[_equip.m_equip.m_rank]);
        string plusText = string.Empty;
        // A plus value of 0 or less adds nothing; a value of 3 appends "+3" after
        // ZnUtils.str2zenkaku.
        if (_equip.m_plus > 0)
        {
            plusText = ZnUtils.str2zenkaku(Printf.printf("+%d", _equip.m_plus));
        }
        TextControl.setText(_mc.getChildByTree("itemNameMc.textDt"), _equip.m_equip.m_name + plusText);
        TextControl.setText(_mc.getChildByTree("SellingPriceMc.textDt"), "売値");
        TextControl.setText(_mc.getChildByTree("priceNumMc.textDt"), price);

        _icon = new ItemIcon(_equip.m_equip.m_spec);
        ((_mc.getChildByTree("itemNull") as MovieClip) as DisplayObjectContainer).addChild(_icon);
    }


    protected override bool _touch()
    {
        return false;
    }


    protected override bool _longTouch()
    {
        return false;
    }

    protected override bool _touchDown()
    {
        return false;
    }

}
