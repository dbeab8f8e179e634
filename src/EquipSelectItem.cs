/*
 * One row of an equipment selection scroll list. _afterLoad builds the row clip and the detail
 * button, and _setupDisplay applies name, rank colour, new marker, sparkle, equipped state and the
 * selectable look. The item icon exists only while the row is in the visible range: _inRange
 * creates it and _outOfRange frees it. Touching the row calls _cbSelect only when the item can be
 * equipped, and the detail button always calls _cbDetail.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;
using pumpkin.ui;

public class EquipSelectItem : ScrollViewItemBase
{
    /// <summary>
    /// Labels for selectBase.listSeatMc; "on" is used only when the item is both equipped and
    /// equippable.
    /// </summary>
    private const string _LABEL_EQUIP_SELECT_ON = "on";
    private const string _LABEL_EQUIP_SELECT_OFF = "off";

    private ProfileEquip _profEquip;
    private ItemIcon _icon;

    private ButtonBase _detailBtn;

    private ScrollViewBase.CallbackFunc _cbSelect;
    private ScrollViewBase.CallbackFunc _cbDetail;

    private int _sortType;
    private bool _bDispName;

    private bool _bEquip;    // 装備済み
    private bool _bCanEquip; // 装備可能     // 装備済みでも実際には装備可能と表示されているケースがあるため、別フラグで持つ

    public EquipSelectItem(MovieClip baseMc, ProfileEquip profEquip, bool bEquip, bool bCanEquip, ScrollViewBase.CallbackFunc cbSelect, ScrollViewBase.CallbackFunc cbDetail)
        : base(baseMc)
    {
        _cbSelect = cbSelect;
        _cbDetail = cbDetail;

        _profEquip = profEquip;
        _bEquip = bEquip;   // 装備済み
        _bCanEquip = bCanEquip; // 装備可能かどうか

        // -1 means no sort stat, so setTitleText shows the item name.
        _sortType = -1;
    }
    public ProfileEquip m_profEquip { get { return _profEquip; } }

    /// <summary>
    /// Old children are removed before construct, so the row clip is not stacked. setTitleText runs
    /// last and can replace the name that _setupDisplay wrote with the sort stat text.
    /// </summary>
    protected override void _afterLoad()
    {
        m_sprite.removeAllChildren();

        construct(ResourceManager.getInstance().createResource("equipItemListBtnMc", "UserInterface/UI_Equip.swf"));
        _setupDisplay();

        //==============
        // ボタン登録
        _detailBtn = new ButtonBase(_mc.getChildByName("detailBtn"), _cbDetailBtn);

        TextControl.setIdText(_detailBtn.getMc().getChildByTree("textMc.textDt"), 2064);
        
        _addButton(_detailBtn);


        // テキスト表示を再設定
        setTitleText(_bDispName);
    }

    // 装備中のアイコンの表示を制御
    public void setEquipState(bool bEquip)
    {
        _bEquip = bEquip;

        if (_mc.getChildByTreeNullable("equipIcon") == null)
            return;

        (_mc.getChildByName("equipIcon") as MovieClip).visible = _bEquip;
        // An equipped item that cannot be equipped gets the "off" seat, while its equipped marker
        // is still shown.
        ZnUtils.StopLabel(_mc.getChildByTree("selectBase.listSeatMc"), (_bEquip && _bCanEquip) ? _LABEL_EQUIP_SELECT_ON : _LABEL_EQUIP_SELECT_OFF);
    }

    // 表示設定
    private void _setupDisplay()
    {
        // 装備名
        TextControl.setText(_mc.getChildByTree("textMc.textDt"), _profEquip.m_dispPlusName, false, true, null, false);

        // ランク色
        ZnUtils.StopLabel(_mc.getChildByName("itemRankMc"), EquipCommon.A_LABEL_RANK[_profEquip.m_equip.m_rank]);
        // Rank colour for the frame and the background both come from the same label in
        // EquipCommon.A_LABEL_RANK.
        ZnUtils.StopLabel(_mc.getChildByName("itemBgRankMc"), EquipCommon.A_LABEL_RANK[_profEquip.m_equip.m_rank]);

        // NEWフラグ
        (_mc.getChildByName("newIcon") as MovieClip).visible = _profEquip.m_isNew;
        (_mc.getChildByName("itemKiraMc") as MovieClip).visible = (_profEquip.m_equip.m_spType != -1);

        // 装備状態
        setEquipState(_bEquip);

        // 表示のみ制御
        ZnUtils.StopLabel(_mc, _bCanEquip ? "offMouse" : "disable");
    }

    /// <summary>
    /// Any existing icon is detached and released before a new one is made, so a row entering the
    /// range twice keeps only one icon.
    /// </summary>
    protected override void _inRange()
    {
        base._inRange();

        // アイコン生成
        if (_icon != null)
        {
            if (_icon.parent != null) _icon.parent.removeChild(_icon);
            _icon.Release();
            _icon = null;
        }
        _icon = new ItemIcon(_profEquip.m_equip.m_spec, ItemIcon.TPYE.WEAPON);
        (_mc.getChildByName("itemNull") as DisplayObjectContainer).addChild(_icon);
    }

    /// <summary>
    /// Icons are freed when rows leave the visible range, so only visible rows hold one.
    /// </summary>
    protected override void _outOfRange()
    {
        base._outOfRange();

        // アイコン破棄
        if (_icon != null)
        {
            ZnUtils.removeParent(_icon);
            _icon.Release();
            _icon = null;
        }
    }

    /// <summary>
    /// Only stores the stat; the text changes on the next setTitleText call.
    /// </summary>
    public void setSortType(int statusType)
    {
        _sortType = statusType;
    }

    public void setTitleText(bool bDispName)
    {
        if (_mc.getChildByTreeNullable("textMc") == null)
            return;

        _bDispName = bDispName;

        // フラグかソートが設定されなかったら、名前を設定
        if ((_bDispName == true) || (_sortType == -1))
        {
            // The name is shown when bDispName is set or no sort stat is set; otherwise
            // EquipCommon.getDispStatusText gives the text for _sortType.
            TextControl.setText(_mc.getChildByTree("textMc.textDt"), _profEquip.m_dispPlusName, false, true, null, false);
        }
        else
        {
            TextControl.setText(_mc.getChildByTree("textMc.textDt"), EquipCommon.getDispStatusText(_sortType, _profEquip), false, true, null, false);
        }
    }

    /// <summary>
    /// The base class is released first, and then the icon and the detail button that this row
    /// created.
    /// </summary>
    public override void release()
    {
        base.release();
        _profEquip = null;
        if (_icon != null)
        {
            if (_icon.parent != null) _icon.parent.removeChild(_icon);
            _icon.Release();
            _icon = null;
        }

        if (_detailBtn != null)
        {
            _detailBtn.release();
            _detailBtn = null;
        }
    }
    public override void control()
    {
        base.control();
    }

    public void touchEnd()
    {
        _touchEnd(this);
    }

    /// <summary>
    /// A hit on the row returns true even when the item cannot be equipped, so the touch is
    /// consumed but no selection is made.
    /// </summary>
    protected override bool _touch()
    {
        var pos = InputManager.getInstance().getPoint();

        if (AScomp.hitTestPoint(_mc, pos.x, pos.y))
        {
            if (_bCanEquip)     // 装備可能ならタッチ判定
                _cbSelect(this);

            return true;
        }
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

    /// <summary>
    /// Rows that cannot be equipped skip the base hover effect but still pass hover to the current
    /// button, so the detail button still highlights.
    /// </summary>
    protected override void _onMouseItem( AsPoint pos )
    {
        if (_bCanEquip)
            base._onMouseItem( pos );
        else if (_onButton != null)
            _onButton.onButton( pos );
    }

    // マウスから外れたアイテム
    protected override void _offMouseItem()
    {
        // Same rule as _onMouseItem when the pointer leaves the row.
        if (_bCanEquip)
            base._offMouseItem();
        else if (_onButton != null)
            _onButton.offButton( null );
    }


    /// <summary>
    /// The detail button always calls _cbDetail with this row, whether or not the item can be
    /// equipped.
    /// </summary>
    private void _cbDetailBtn(ButtonBase button, AsPoint pt)
    {
        _cbDetail(this);
    }
}
