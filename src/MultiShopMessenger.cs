/*
 * Shows a character message window for the multi-shop and reports which button the player chose.
 * notify stores the selected shop entry. openMessage dispatches on MESSAGE_TYPE to a builder that
 * loads message text, fills in item data where needed and hands it to setOpenMessage, which
 * creates the CharaWnd. The owner must call control every frame so the window updates and is
 * released once closed. The chosen button maps to one of three events, raised only after the
 * window's close finishes; release clears those events and the window.
 */
using System;

using pumpkin.display;
using pumpkin.display;

public class MultiShopMessenger : IMultiShopObservable< MultiShopData >
{
    public enum MESSAGE_TYPE
    {
        DEALING,
        POINT_INSUFFICIENT,
        POINT_OVER,
        ITEM_MAX,
        DEALING_RESULT,
        DEALING_PERIOD,
        DEALING_UPDATE,
    }

    /// <summary>
    /// Each event starts with an empty handler so it can be raised without a null check; release
    /// sets them to null, which _cbDecideCharaWindow guards against.
    /// </summary>
    public event Action m_charaWindowCloseClicked = () => { };
    public event Action m_windowYesNoWindowYesClicked = () => { };
    public event Action m_windowYesNoWindowNoClicked = () => { };

    private DisplayObjectContainer _parent;
    private CharaWnd _charaWnd;
    private MultiShopData _selectData;

    public MultiShopMessenger(DisplayObjectContainer parent)
    {
        _parent = parent;
    }

    public void release()
    {
        m_charaWindowCloseClicked = null;
        m_windowYesNoWindowYesClicked = null;
        m_windowYesNoWindowNoClicked = null;

        if (_charaWnd != null)
        {
            _charaWnd.release();
        }
        _charaWnd = null;
    }

    // IMultiShopObservable
    public void notify(MultiShopData t)
    {
        // The dealing-check, max-item and period builders read this entry, so notify must have
        // been called before opening those message types.
        _selectData = t;
    }

    public void control()
    {
        if (_charaWnd != null)
        {
            _charaWnd.control();
            // Once the window reports closed it is released and cleared, so control stops driving
            // it and the next message builds a fresh window.
            if (_charaWnd.isClosed() == true)
            {
                _charaWnd.release();
                _charaWnd = null;
            }
        }
    }

    //キャラメッセージオープン
    public void openMessage(MultiShopMessenger.MESSAGE_TYPE type)
    {
        switch (type)
        {
            case MESSAGE_TYPE.DEALING:
                _openDealingCheckMessage();
                break;

            case MESSAGE_TYPE.POINT_INSUFFICIENT:
                _openWarningPointInsufficient();
                break;

            case MESSAGE_TYPE.POINT_OVER:
                _openWarningPointOver();
                break;

            case MESSAGE_TYPE.ITEM_MAX:
                _openWarningMaxItem();
                break;

            case MESSAGE_TYPE.DEALING_RESULT:
                _openDealingResltMessage();
                break;

            case MESSAGE_TYPE.DEALING_PERIOD:
                _openWarningPeriod();
                break;

            case MESSAGE_TYPE.DEALING_UPDATE:
                _openWarningListUpdate();
                break;
        }
    }

    private void _openDealingCheckMessage()
    {
        int messageId = (_selectData.m_type == 0) ? 2654 : 2655; // : 取引確認メッセージ
        string text = MessageManager.getInstance().getMessage(messageId);
        // Category 1 takes the name from the item data manager; any other category is looked up as
        // an emote by m_itemId.
        string itemName = (_selectData.m_category == 1)
                        ? ProfileSystem.m_pItemDataManager.getItemNameFromId(_selectData.m_categoryId, _selectData.m_itemId)
                        : MultiEmoteManager.getInstance().getParamById(_selectData.m_itemId).m_name;
        // The third argument is the total cost, e.g. price 30 with quantity 4 gives 120.
        text = Printf.printf(text, _selectData.m_num, itemName, _selectData.m_price * _selectData.m_num);
        this.setOpenMessage(text, 1);
    }

    private void _openWarningPointInsufficient()
    {
        string text = MessageManager.getInstance().getMessage(2656);// : Ａポイントが足りません
        this.setOpenMessage(text, 2);
    }

    private void _openWarningPointOver()
    {
        string text = MessageManager.getInstance().getMessage(2657);// : ゲーム内ポイントが最大数に達しています
        this.setOpenMessage(text, 1);
    }

    private void _openWarningMaxItem()
    {
        string text = MessageManager.getInstance().getMessage(2660);// %1は持ちきれないよ
        string itemName = ProfileSystem.m_pItemDataManager.getItemNameFromId(_selectData.m_categoryId, _selectData.m_itemId);
        text = Printf.printf(text, itemName);
        this.setOpenMessage(text, 2);
    }
    private void _openWarningPeriod()
    {
        string text = MessageManager.getInstance().getMessage(2658);// %1は終了済み
        string itemName = ProfileSystem.m_pItemDataManager.getItemNameFromId(_selectData.m_categoryId, _selectData.m_itemId);
        text = Printf.printf(text, itemName);
        this.setOpenMessage(text, 2);
    }

    private void _openWarningListUpdate()
    {
        string text = MessageManager.getInstance().getMessage(2659);// 商品数が足りません
        this.setOpenMessage(text, 2);
    }

    private void _openDealingResltMessage()
    {
        string text = MessageManager.getInstance().getMessage(2661);// 交換に成功しました
        this.setOpenMessage(text, 2);
    }

    private void setOpenMessage(string text, int buttonType)
    {
        // Each call builds a new window and stores it in _charaWnd, where control picks it up;
        // buttonType is passed straight to setMessage.
        _charaWnd = new CharaWnd(0, AvatarData.PATTERN_ID_PROF_745, null);
        _charaWnd.setParentAndPos(_parent, new AsPoint(AScomp.toFloat(CharaWnd.LARGE_R_CENTER_W), AScomp.toFloat(576) - 8f));
        _charaWnd.setMessage(new System.Collections.ArrayList { text }, buttonType, _cbDecideCharaWindow);
    }

    private void _cbDecideCharaWindow(CharaWnd charaWnd)
    {
        Action closedAction = null;
        // Button id 0 maps to the yes event, 1 to the no event and 2 to the close event; any other
        // id leaves closedAction null.
        switch (charaWnd.selectedBtnId)
        {
            case 0:
                closedAction = this.m_windowYesNoWindowYesClicked;
                break;

            case 1:
                closedAction = this.m_windowYesNoWindowNoClicked;
                break;

            case 2:
                closedAction = this.m_charaWindowCloseClicked;
                break;
        }

        // The event is raised from the close callback, so listeners run only after the window has
        // finished closing; a null closedAction is skipped.
        charaWnd.close((CharaWnd a) =>
            {
                if (closedAction != null)
                {
                    closedAction();
                }
            }
        );
    }
}
