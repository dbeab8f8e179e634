/*
 * Item-list page menu that shows each ProfileItem as a numbered item button built from its item
 * data. The text scale and button type can be set, and an optional title is appended after
 * construction. _initialize turns on number display before the base setup runs.
 */
using System.Collections;
using pumpkin.display;

public class ItemPageMenuNumber : WindowPageMenuAndInfo
{
    protected float _itemTextScale;
    protected int _buttonType;

    public ItemPageMenuNumber(ArrayList aItems, int numPageItem, WindowPageMenu.CallbackFunc cbNotify, DisplayObject parent, AsPoint position, AsPoint infoPosition, float itemTextScale = 1.5f, string title = null, string noItemMessage = "", int buttonType = 0)
    {
        // It needs to be earlier than Construct
        _itemTextScale = itemTextScale;
        _buttonType = buttonType;

        construct(aItems, numPageItem, cbNotify, parent, position, infoPosition, noItemMessage);

        if (title != null)
        {
            // The separator and title are added after construct, so they go into the menu that
            // construct built.
            _itemWindowMenu.addWindowItem(new WindowSeparator(), true);
            _itemWindowMenu.addWindowItem(new WindowText(title, 1.0f, false, true), true);
        }

    }

    protected override void _initialize()
    {
        _bNumberVisible = true;
        base._initialize();
    }

    protected override WindowItem _createWindowItem(int index, int num)
    {
        ProfileItem item = _aItems[index] as ProfileItem;
        ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObject(item);

        // Each button id is 100 plus num; for example, num 2 gives id 102.
        WindowItemButton wi = new WindowItemButton(itemData, 100 + num, _bNumberVisible, -1, _itemTextScale, null, _buttonType);

        wi.setMouseCallback(_itemOnMouseCallBack, _itemOffMouseCallBack);

        return wi;
    }

    protected override WindowItem _createNoItemWindow(string noItemMessage)
    {
        // Uses the stored _noItemMessage field with the same text scale as the item buttons.
        return new WindowText(_noItemMessage, _itemTextScale);
    }
}
