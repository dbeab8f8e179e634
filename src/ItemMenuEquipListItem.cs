/*
 * Scroll-list row used to pick equipment for selling. On load it builds its visuals from the
 * ItemSellListBtn resource and shows the name or a sort-dependent status, the price, the rank, an
 * equipped marker and a check mark that toggles on tap. Items that can't be sold or are currently
 * equipped are drawn disabled and ignore taps and hover effects. The icon exists only while the
 * row is in the visible range, and is released when the row leaves that range or is released. A
 * detail button, created only for sellable items, passes the item to the callback given at
 * construction.
 */
using pumpkin.display;
using pumpkin.events;
using UnityEngine;
using pumpkin.geom;

/// <summary>
/// アイテムメニュー装備一覧のアイテム
/// </summary>
public class ItemMenuEquipListItem : ScrollViewItemBase
{
    /// <summary>
    /// Receives the row's equipment when the detail button is pressed.
    /// </summary>
    public delegate void CallbackFunc(ProfileEquip item);

    private int _id;
    private MovieClip _sheetMc;
    private MovieClip _checkMc;
    private ProfileEquip _itemData;
    private ItemIcon _icon;
    private ButtonBase _detailBtn;

    /// <summary>
    /// Chooses between the item name and a sort status in setTitleText; it is kept so _afterLoad
    /// can apply it again.
    /// </summary>
    private bool _bDispName;
    /// <summary>
    /// Status type used for the title text; -1, the constructor default, means no sort and always
    /// shows the item name.
    /// </summary>
    private int _sortType;
    private bool _bAfterLoad;
    private bool _bCheck;

    private CallbackFunc _cbDetail;
    /// <summary>
    /// True when the user profile reports this item as equipped; it is set in _afterLoad, so it
    /// stays false until the row has loaded.
    /// </summary>
    private bool _bMount;

    public ItemMenuEquipListItem(MovieClip mc, ProfileEquip itemData, bool bCheck = false, CallbackFunc cbDetail = null)
        : base(mc)
    {
        _itemData = itemData;
        _cbDetail = cbDetail;
        _bAfterLoad = false;
        _bCheck = bCheck;

        _id = 0;
        _sortType = -1;
    }

    public void setId(int val)
    {
        _id = val;
    }
    public int m_id
    {
        get { return _id; }
    }
    public bool m_bEnable
    {
        get { return _bEnable; }
    }
    public ProfileEquip m_itemData
    {
        get { return _itemData; }
    }
    public bool m_bCheck
    {
        get { return _bCheck; }
    }
    public bool m_bTouchOk
    {
        get
        {
            // A tap counts only for a sellable, unequipped, enabled row, and only when the touch
            // point is not over a registered button such as the detail button, so pressing that
            // button does not also toggle the check.
            return _itemData.m_equip.m_bIsCanSell && !_bMount && _bEnable && _getHitButton(InputManager.getInstance().getPoint()) == null;
        }
    }
    public override void release()
    {
        // The icon may already be gone if the row has left the visible range; it is detached and
        // released before base.release runs.
        if (_icon != null)
        {
            ZnUtils.removeParent(_icon);
            _icon.Release();

        }
        _icon = null;
        _delButton(_detailBtn);
        _detailBtn = null;

        base.release();
    }

    public void setSortType(int statusType)
    {
        _sortType = statusType;
    }

    public void setTitleText(bool bDispName)
    {
        // アイテム名表示エリアの存在チェック
        if (_mc.getChildByTreeNullable("itemNameMc") == null)
        {
            return;
        }
        _bDispName = bDispName;
        // Example: with _bDispName false and _sortType 2, the label shows EquipCommon's status
        // text for type 2; with _sortType still at -1, it falls back to the name.
        if (_bDispName || _sortType == -1)
        {
            TextControl.setText(_mc.getChildByTree("itemNameMc.textDt"), _itemData.m_dispPlusName);
        }
        else
        {
            TextControl.setText(_mc.getChildByTree("itemNameMc.textDt"), EquipCommon.getDispStatusText(_sortType, _itemData));
        }
    }

    public void touchEnd(ScrollViewItemBase item)
    {
        _touchEnd(item);
    }

    protected override bool _touch()
    {
        if (!m_bTouchOk)
        {
            return false;
        }
        setCheckMark();

        return true;
    }

    protected override bool _longTouch()
    {
        return false;
    }

    protected override bool _touchDown()
    {
        return false;
    }


    protected override void _onMouseItem(AsPoint pos)
    {
        // Hover highlighting follows the same rule as m_bTouchOk without the button test, so
        // disabled or equipped rows don't react.
        if (_bEnable && !_bMount)
        {
            if (_itemData.m_equip.m_bIsCanSell)
            {
                base._onMouseItem(pos);
            }
        }
    }
    protected override void _offMouseItem()
    {
        if (_bEnable && !_bMount)
        {
            if (_itemData.m_equip.m_bIsCanSell)
            {
                base._offMouseItem();
            }
        }
    }

    protected override void _afterLoad()
    {
        if (_bAfterLoad)
        {
            return;
        }

        // Clears the placeholder graphics and children before construct builds the real resource
        // into this row.
        _mc.graphics.clear();
        m_sprite.removeAllChildren();

        MovieClip mc = ResourceManager.getInstance().createResource("ItemSellListBtn", ItemShopMenu.getFileName);
        construct(mc);

        ProfileItemEquip equip = _itemData.m_equip;

        // ダミー入手できないアイテムは詳細ボタンを出さない
        if (equip.m_bIsCanSell)
        {
            // Only sellable items get a detail button; cbDetailButton checks sellability again
            // before calling back.
            _detailBtn = new ButtonBase(_mc.getChildByTree("detailBtnMc"), cbDetailButton, null, null, null);
            _addButton(_detailBtn);
        }
        TextControl.setIdText(_mc.getChildByTree("detailBtnMc.DetailsBtnTextMc.textDt"), 18);
        _sheetMc = _mc.getChildByTree("baseMc.listSeatMc") as MovieClip;
        _checkMc = _mc.getChildByTree("CheckBoxMc") as MovieClip;
        setCheckMark();


        string price;
        // 通常アイテム
        if (equip.m_bIsCanSell)
        {
            // The format string becomes "%5dG", so a sell value of 120 yields "  120G",
            // right-aligned to five digits, before ZnUtils.str2zenkaku.
            price = ZnUtils.str2zenkaku(Printf.printf("%" + 5 + "dG", equip.m_sell));
        }
        // ダミーアイテム
        else
        {
            price = MessageManager.getInstance().getMessage(591);
        }
        TextControl.setText(_mc.getChildByTree("itemNameMc.textDt"), _itemData.m_dispPlusName);
        TextControl.setText(_mc.getChildByTree("priceNumMc.textDt"), AScomp.toString(price));

        TextControl.setIdText(_mc.getChildByTree("HeadTextMc.textDt"), 583);


        (_mc.getChildByTree("itemBgRankMc") as MovieClip).gotoAndStop(EquipCommon.A_LABEL_RANK[equip.m_rank]);
        (_mc.getChildByTree("itemRankMc") as MovieClip).gotoAndStop(EquipCommon.A_LABEL_RANK[equip.m_rank]);
        // The equipped state is read once per load.
        _bMount = ProfileSystem.m_profileUser.getEquipped(_itemData.m_uniqueId);

        (_mc.getChildByTree("equipIcon") as MovieClip).visible = _bMount;
        // "offMouse" is the default frame; "disable" replaces it for unsellable or equipped items.
        _mc.gotoAndStop("offMouse");
        // ダミー入手できないアイテムは選択できないので表示変更
        if (!_itemData.m_equip.m_bIsCanSell || _bMount)
        { 
            _mc.gotoAndStop("disable");
        }

        // Applies the title choice again, because the name was written unconditionally a few lines
        // above.
        setTitleText(_bDispName);
    }


    protected override void _inRange()
    {
        base._inRange();
        // The icon lives only while the row is in range; _outOfRange releases it.
        _icon = new ItemIcon(_itemData.m_equip.m_spec);
        (_mc.getChildByName("itemNull") as DisplayObjectContainer).addChild(_icon);
    }

    protected override void _outOfRange()
    {
        base._outOfRange();
        if (_icon != null)
        {
            ZnUtils.removeParent(_icon);
            _icon.Release();
            _icon = null;
        }
    }

    /// <summary>
    /// チェックマークつける
    /// </summary>
    private void setCheckMark()
    {
        // Toggles rather than sets, so every call alternates between the check/on and blank/off
        // frames.
        _bCheck = !_bCheck;

        string checkLabel = _bCheck ? "check" : "blank";
        string sheetLabel = _bCheck ? "on" : "off";
        _checkMc.gotoAndStop(checkLabel);
        _sheetMc.gotoAndStop(sheetLabel);

    }

    private void cbDetailButton(ButtonBase btn, AsPoint pos)
    {
        // 詳細
        if (_cbDetail != null && _itemData.m_equip.m_bIsCanSell)
        {
            _cbDetail(_itemData);
        }
    }
}
