/*
 * Builds a scroll list with one row per unique equipment id, looking each id up in the user
 * profile; rows show the name and a count and ignore touches.
 */
using pumpkin.display;
using pumpkin.ui;
using UnityEngine;


public class EquipRemoveScroll : ScrollViewBase
{

    public EquipRemoveScroll(DisplayObjectContainer baseMc, int[] aEquipUniqueId)
        :base(baseMc, null, null, null, 7)
    {
        // 各アイテム準備

        foreach (int uniqueId in aEquipUniqueId)
        {
            // Ids are resolved one by one and added in array order, so the rows follow the order
            // of aEquipUniqueId.
            var profEquip = ProfileSystem.m_profileUser.getProfileEquip(uniqueId);
            var item = new EquipRemoveScrollItem(profEquip);

            _addItem(item);
        }
    }
}

public class EquipRemoveScrollItem : ScrollViewItemBase
{
    public EquipRemoveScrollItem(ProfileEquip equip)
    {
        // Each row creates its own clip from EquipRemoveList's SWF, so that resource must already
        // be loaded when the list is built.
        var mc = ResourceManager.getInstance().createResource("itemListBtn", EquipRemoveList.RESOURCE_PATH);
        construct(mc);

        // 装備名
        TextControl.setText(mc.getChildByTree("nameMc.nameDt"), equip.m_dispPlusName, false, true, null, false);

        // 個数
        TextControl.setText(mc.getChildByTree("numMc.numDt"), ZnUtils.str2zenkaku("1個"), false, true, null, false);
    }

    /// <summary>
    /// All touch handlers return false, so rows never react to input and the list is display only.
    /// </summary>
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
