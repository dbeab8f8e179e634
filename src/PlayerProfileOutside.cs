/*
 * Builds the outer frame of the profile screen from a library clip, plays its entry animation, and
 * wires a return button that is also registered with the Android back key handler. A click only
 * raises bPushClose. The owner then calls close, which disables the button and plays the exit
 * animation, and bClosed turns true when that animation finishes. Release unhooks the back key
 * handler, the animation helper and the button, and removes the clip from its parent.
 */
using pumpkin.display;

public class PlayerProfileOutside
{
    MovieClip _mc;

    InStayOutClip _isoMain;
    bool _bPushClose;
    bool _bClosed;

    ButtonBase _btnReturn;

    AndroidBackKey _backkey;

    public PlayerProfileOutside(PlayerProfileMain playerProfile, DisplayObjectContainer parent)
    {
        _mc = ResourceManager.getInstance().createResource("profileOutside", "Profile/UI_Profile.swf") as MovieClip;
        parent.addChild(_mc);

        // The helper starts the entry animation at once, and close later reuses it for the exit.
        _isoMain = new InStayOutClip(_mc);
        _isoMain.startIn();

        _bClosed = false;
        _bPushClose = false;

        TextControl.setIdText(_mc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 10);
        TextControl.setIdText(_mc.getChildByTree("titleBarMc.titleMc.textDt"), 922);

        // 閉じるボタン
        _btnReturn = new ButtonBase(_mc.getChildByTree("titleBarMc.backBtn") as MovieClip, _cbClick);
        ButtonManager.getInstance().addButton(_btnReturn);

        _backkey = new AndroidBackKey(this);
        _backkey.addBackKeyButton(_btnReturn);
    }

    //===============================================================
    // プロパティ
    //===============================================================
    public MovieClip m_mc { get { return _mc; } }
    public bool bPushClose { get { return _bPushClose; } }
    public bool bClosed { get { return _bClosed; } }

    public bool m_bynReturnEnable { get { return _btnReturn != null ? _btnReturn.isEnable() : false; } }

    public void Release()
    {
        if(_backkey != null)
        {
            _backkey.release();
        }
        _backkey = null;

        if (_isoMain != null) _isoMain.release();
        _isoMain = null;

        if (_btnReturn != null)
        {
            ButtonManager.getInstance().delButton(_btnReturn);
        }
        if (_mc != null && _mc.parent != null)
        {
            _mc.parent.removeChild(_mc);
        }
        _mc = null;
    }

    /// <summary>
    /// This only records the request; nothing closes until close is called.
    /// </summary>
    void _cbClick(ButtonBase buttonBase, AsPoint point)
    {
        _bPushClose = true;
    }

    public void close()
    {
        if (_btnReturn != null) _btnReturn.enable(false);
        // _isoMain must still exist here, so close has to be called before Release.
        _isoMain.startOut(_cbOut);
    }
    void _cbOut(InStayOutClip wnd)
    {
        _bClosed = true;
    }

    public void enable(bool sw)
    {
        _btnReturn.enable(sw);
    }

    protected void _cbTouch(ScrollViewItemBase item)
    {
    }

    public void control()
    {
    }
}
