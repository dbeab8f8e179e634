/*
 * Runs a quantity-selection window for a multi-shop item. Per-digit up and down buttons change the
 * chosen count, the total price is shown, and the decide button raises
 * m_multiShopNumSelectDecideButtonClicked with that count. The count stays between 1 and a limit:
 * m_maxNum when the entry's m_type is 0, otherwise the number the user owns. The constructor loads
 * the clip and decide button. open must then be called per item to size the digits, rebuild the
 * counter buttons and fill the texts before the in-animation enables input. close disables input
 * and removes the counter buttons after the out-animation, and release tears everything down.
 */
using System;
using System.Collections.Generic;


using pumpkin.display;
using pumpkin.display;


public class MultiShopNumSelect
{
    /// <summary>
    /// Fewest digits open will use; larger limits add one digit per extra power of ten.
    /// </summary>
    private const int MIN_DIGIT = 2;

    /// <summary>
    /// Starts with an empty handler so it can be raised without subscribers; release sets it to
    /// null.
    /// </summary>
    public event Action<int> m_multiShopNumSelectDecideButtonClicked = (int a) => { };

    private MovieClip _mc;
    private InStayOutClip _iso;
    private ButtonBase _decideBtn;
    private List<ButtonBase> _upButtonList = new List<ButtonBase>();
    private List<ButtonBase> _downButtonList = new List<ButtonBase>();

    private DisplayObjectContainer _parent;
    private MultiShopData _selectItem;
    private ProfileItemData _profileItemData;
    private PngImageLoader _image =null;

    private int _hasNum = 0;
    private int _selectNum = 0;
    private int _digit = MIN_DIGIT;

    public MultiShopNumSelect(DisplayObjectContainer parent)
    {
        _parent = parent;
        _init();
    }

    /**ストップ判定*/
    public bool m_bStay
    {
        // Reports false once release has cleared _iso.
        get{ return (_iso != null) ? _iso.m_bStay : false; }
    }

    public void release()
    {
        this.m_multiShopNumSelectDecideButtonClicked = null;
        if (_upButtonList != null)
        {
            _upButtonList.ForEach(upBtn =>ButtonManager.getInstance().delButton(upBtn, true));
        }
        _upButtonList = null;

        if (_downButtonList != null)
        {
            _downButtonList.ForEach(downBtn => ButtonManager.getInstance().delButton(downBtn, true));
        }
        _downButtonList = null;

        if (_decideBtn != null)
        {
            ButtonManager.getInstance().delButton(_decideBtn, true);

        }
        _decideBtn = null;

        if (_image != null)
        {
            _image.release();
        }
        _image = null;

        if (_iso != null)
        {
            _iso.release();
        }
        _iso = null;
        _mc = ZnUtils.removeParent(_mc);
    }

    public void control()
    {
    }

    public void open(MultiShopData selectData)
    {
        _selectNum = 1;
        _selectItem = selectData;
        _hasNum = ProfileSystem.m_profileUser.getItemNum(_selectItem.m_categoryId, _selectItem.m_itemId);
        _profileItemData = ProfileSystem.m_pItemDataManager.getItemObjectFromId(_selectItem.m_categoryId, _selectItem.m_itemId);
        // The limit sets the digit count: each division by 10 while it is above 99 adds a digit,
        // so 500 gives 3, 5000 gives 4 and 12345 gives 5.
        var setNum = (selectData.m_type == 0 ? selectData.m_maxNum : _hasNum);
        _digit = MIN_DIGIT;
        {
            var setNumMc = _mc.getChildByName("numberSelectMc") as MovieClip;
            while (setNum > 99)
            {
                setNum /= 10;
                _digit++;
            }
            var digitStr = "tenThousand";
            // Only 3 and 4 digits get their own label; 2 digits and 5 or more fall back to the
            // default label.
            switch (_digit)
            {
                case 3:
                    digitStr = "hundredThousand";
                    break;
                case 4:
                    digitStr = "million";
                    break;
                default:
                    digitStr = "tenThousand";
                    break;
            }
            ZnUtils.StopLabel(setNumMc, digitStr);
        }

        // Counter buttons are rebuilt on every open because close deletes them.
        _createCounterButton();

        this._setItemImage();
        this._setItemData();
        this._setSelectNum();

        // Input is enabled only after the in-animation completes.
        _iso.startIn(a => this._setEnable(true));

    }

    public void reOpen()
    {
        // When the in-animation is not resting, it is replayed before enabling; otherwise input is
        // simply re-enabled, for instance after the decide button disabled it.
        if (_iso.m_bStay == false)
        {
            _iso.startIn(a => _setEnable(true));
        }
        else
        {
            _setEnable(true);
        }
    }

    public void close()
    {
        _setEnable(false); // 押せないようにしてからOUTアニメ
        // Counter buttons are deleted only after the out-animation finishes.
        _iso.startOut(a => _releaseCounterButton());
    }

    private void _init()
    {
        _mc = ResourceManager.getInstance().createResource("numberSelectWinMc", MultiShopControl.m_resourcePath);
        _parent.addChild(_mc);
        _iso = new InStayOutClip(_mc, false);

        // 言語ＩＤセット
        var numberSelectMc = _mc.getChildByName("numberSelectMc") as MovieClip;
        TextControl.setIdText(numberSelectMc.getChildByTree("numPossessTitleMc.textDt"), 570);
        TextControl.setIdText(numberSelectMc.getChildByTree("purchaseTitleMc.textDt"), 2639);
        TextControl.setIdText(numberSelectMc.getChildByTree("purchaseUnitTextMc.textDt"), 109);
        TextControl.setIdText(numberSelectMc.getChildByTree("totalCostTitleMc.textDt"), 2640);

        // 購入ボタン
        _decideBtn = ButtonManager.getInstance().createButton(numberSelectMc.getChildByName("buyBtn"), _cbDecideButtonClicked);
        TextControl.setIdText(numberSelectMc.getChildByTree("buyBtn.textMc.textDt"), 9);

        // Buttons stay disabled until open's in-animation completes.
        _setEnable(false);
    }

    private void _setEnable(bool bEnable)
    {
        if (_decideBtn != null)
        {
            _decideBtn.enable(bEnable);
        }

        _setCuntoerButtonEnable(bEnable);
    }

    private void _setCuntoerButtonEnable(bool bEnable)
    {
        // Up and down buttons are paired by index. Pairs beyond _digit stay disabled whatever
        // bEnable is; e.g. with _digit 3 and four pairs, pair index 3 is always off.
        var count = Math.Min(_upButtonList.Count, _downButtonList.Count);
        // Before the first open _selectItem is null and the limit falls back to _hasNum.
        var selectMax = (_selectItem != null && _selectItem.m_type == 0 ? _selectItem.m_maxNum : _hasNum);

        for (var i = 0; i < count; i++)
        {
            var upButton = _upButtonList[i];
            var downButton = _downButtonList[i];

            if (i + 1 > _digit)
            {
                upButton.enable(false);
                downButton.enable(false);
            }
            else
            {
                // Up is disabled for every digit once the count equals the limit, and down once it
                // equals 1; otherwise both follow bEnable.
                if (_selectNum != selectMax)
                {
                    upButton.enable(bEnable);
                }
                else
                {
                    upButton.enable(false);
                }
                if (_selectNum != 1)
                {
                    downButton.enable(bEnable);
                }
                else
                {
                    downButton.enable(false);
                }
            }
        }
    }

    private void _createCounterButton()
    {
        _releaseCounterButton();

        var numberSelectMc = _mc.getChildByName("numberSelectMc") as MovieClip;

        // Looks up at most four button pairs with suffixes 1 to 4 and stops at the first missing
        // pair. The 0-based index becomes the button id, which getDigitValue turns into the step:
        // id 0 adds 1, id 2 adds 100.
        for (int i = 0; i < 4; i++)
        {
            var upButtonMc = numberSelectMc.getChildByNameNullable("arrowUp" + (i + 1) + "Btn") as MovieClip;
            var downButtonMc = numberSelectMc.getChildByNameNullable("arrowDown" + (i + 1) + "Btn") as MovieClip;
            if (upButtonMc == null || downButtonMc == null)
            {
                break;
            }
            var upButton = ButtonManager.getInstance().createButton(upButtonMc, _cbNumUpButtonClicked);
            upButton.setId(i);
            this._upButtonList.Add(upButton);

            ButtonBase downButton = ButtonManager.getInstance().createButton(downButtonMc, _cbNumDownButtonClicked);
            downButton.setId(i);
            this._downButtonList.Add(downButton);
        }
        // New buttons start disabled until _setEnable(true) runs.
        _setCuntoerButtonEnable(false);
    }

    private void _releaseCounterButton()
    {
        if (_upButtonList != null)
        {
            _upButtonList.ForEach(upBtn => ButtonManager.getInstance().delButton(upBtn, true));
        }
        // The lists are emptied rather than replaced so _createCounterButton can refill them.
        _upButtonList.Clear();

        if (_downButtonList != null)
        {
            _downButtonList.ForEach(downBtn => ButtonManager.getInstance().delButton(downBtn, true));
        }
        _downButtonList.Clear();
    }

    private void _setItemImage()
    {
        if (_image != null)
        {
            _image.release();
        }
        var filepath = ProfileSystem.m_pItemDataManager.getFileNameFromId(_selectItem.m_categoryId, _selectItem.m_itemId, 0, true);
        _image = new PngImageLoader(filepath);
        var imageNullMc = _mc.getChildByTree("numberSelectMc.itemNull") as MovieClip;
        imageNullMc.addChild(_image);
    }

    private void _setItemData()
    {
        // The starting count comes from the entry's m_num, raised to at least 1, replacing the 1
        // set in open.
        _selectNum = Math.Max(_selectItem.m_num, 1);
        var price = _selectItem.m_price;
        MovieClip numberSelectMc = _mc.getChildByName("numberSelectMc") as MovieClip;

        TextControl.setText(numberSelectMc.getChildByTree("itemNameMc.textDt"), _profileItemData.m_name);
        TextControl.setText(numberSelectMc.getChildByTree("priceNumMc.textDt"), price + MessageManager.getInstance().getMessage(2641)); // : "Ａポイント"
        TextControl.setText(numberSelectMc.getChildByTree("numMc.textDt"), _hasNum.ToString());
    }

    private void _setSelectNum()
    {
        var wkTotalPrice = _selectItem.m_price;
        wkTotalPrice *= _selectNum;
        var totalPriceStr = MessageManager.getInstance().getMessage(2641); // : "Ａポイント"
        // The total is formatted right-aligned in five characters before conversion by
        // str2zenkaku, e.g. price 30 times 4 gives "  120".
        totalPriceStr = ZnUtils.str2zenkaku(Printf.printf("%" + 5 + "d", wkTotalPrice)) + totalPriceStr;

        var numberSelectMc = _mc.getChildByName("numberSelectMc") as MovieClip;
        var setNum = _selectNum;

        // Digits are written least significant first into SelectNum0Mc, SelectNum1Mc and so on;
        // 120 with _digit 3 puts 0, 2 and 1 into indices 0, 1 and 2. The loop stops early at a
        // missing clip.
        for (int i = 0; i < _digit; i++)
        {
            var dmc = numberSelectMc.getChildByNameNullable("SelectNum" + i + "Mc");
            if (dmc == null)
            {
                break;
            }
            TextControl.setText(dmc.getChildByName("textDt"), string.Empty + (setNum % 10));
            setNum /= 10;
        }

        TextControl.setText(numberSelectMc.getChildByTree("totalCostNumMc.textDt"), totalPriceStr);
    }

    /** keta桁のべき乗を返します */
    private static int getDigitValue(int digit)
    {
        // Multiplies by 10 digit times, so 0 gives 1 and 3 gives 1000; the button ids used here
        // are 0 to 3.
        var returnValue = 1;
        for (int i = 0; i < digit; i++)
        {
            returnValue *= 10;
        }
        return returnValue;
    }

    // ***********************************************
    // callback
    // ***********************************************
    private void _cbDecideButtonClicked(ButtonBase btn, AsPoint pos)
    {
        this._setEnable(false);// ボタンを押せないように
        // Input stays disabled after deciding until reOpen or another open enables it.
        this.m_multiShopNumSelectDecideButtonClicked(this._selectNum);
    }

    private void _cbNumUpButtonClicked(ButtonBase btn, AsPoint pos)
    {
        int addValue = getDigitValue(btn.m_id);
        var selectMax = (_selectItem.m_type == 0 ? _selectItem.m_maxNum : _hasNum);
        // Adds the step and clamps to the limit, e.g. count 95 with limit 120: the tens button
        // gives 105 and the hundreds button gives 120.
        _selectNum = Math.Min(_selectNum + addValue, selectMax);
        this._setSelectNum();
        // Refreshing enablement here disables up or down when the count reaches the limit or 1.
        _setCuntoerButtonEnable(true);
    }

    private void _cbNumDownButtonClicked(ButtonBase btn, AsPoint pos)
    {
        int subValue = getDigitValue(btn.m_id);
        // Subtracts the step and clamps to 1, so count 7 with the tens button gives 1.
        _selectNum = Math.Max(_selectNum - subValue, 1);
        this._setSelectNum();
        _setCuntoerButtonEnable(true);
    }
}
