/*
 * Shows an error message in a WindowMenu on display priority layer 16. It uses its own
 * ButtonManager and raises the input type level to 10 while it lives. An ENTER_FRAME listener
 * drives the window each frame. Once the window reports it has ended, the window and button
 * manager are torn down, the input level is restored and the exit callback runs once.
 * ErrorMessageData is a static table of error entries keyed by number, each with reload and
 * code-display flags and a message.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;

//======================================================
// Error publication dialog
//======================================================
public class ErrorDialog : Sprite
{
    /// <summary>
    /// Receives the dialog instance that has just finished closing.
    /// </summary>
    public delegate void CallbackFunc(ErrorDialog msg);

    /// <summary>
    /// TYPE_NO_BTN adds no button, because the constructor's switch only handles TYPE_RELOAD.
    /// </summary>
    public const int TYPE_NO_BTN = 0;
    public const int TYPE_RELOAD = 1;

    private ButtonManager _btnMgr;
    private WindowMenu _wnd;

    CallbackFunc _cbExit;

    // message = String to be displayed
    // cbExit= Called when the window closes, not called if null
    // dialogType=dialog type
    // wndSize=dialog size
    public ErrorDialog(string message, CallbackFunc cbExit = null, int dialogType = TYPE_NO_BTN, AsPoint wndSize = null)
    {
        _cbExit = cbExit;
        // Paired with endTypeLevel(10) in _releaseWnd, which runs only while _btnMgr is still set.
        InputManager.getInstance().startTypeLevel(10);
        _btnMgr = new ButtonManager();

        _btnMgr.initialize(10);
        _btnMgr.enable(true);

        WindowStyle iStyle = WindowStyle.getDefaultWindowStyle();
        // The window uses this dialog's private button manager, not the shared instance.
        iStyle.m_buttonManager = _btnMgr;

        if (wndSize != null)
        { // Specify the dialog size
            // Without wndSize the default style's size handling is kept.
            iStyle.m_fixedSize = wndSize;
        }

        _wnd = new WindowMenu(_cbDecide, 0, iStyle);
        _wnd.addWindowItem(new WindowText(message, 1.0f, false, true), false);

        switch (dialogType)
        {
            case TYPE_RELOAD:
                {
                    string wOkMessageStr = MessageManager.getInstance().getMessage(112);
                    WindowOuterButton wOkButtonStr = new WindowOuterButton(wOkMessageStr, delegate()
                    {
                        // The button just closes the window. Any follow-up action is left to the
                        // exit callback, which _onEnterFrame calls.
                        _wnd.close();
                    });
                    _wnd.addWindowItem(wOkButtonStr, false);
                }
                break;
        }
        ProcessMain.getInstance().getPriority(16).addChild(_wnd);
        this.addEventListener(CEvent.ENTER_FRAME, new EventDispatcher.EventCallback(_onEnterFrame));
        // Centres the window in a 1024x576 area, counting its height as 50 more. For example, a
        // 600x300 window opens at x = (1024-600)*0.5 = 212 and y = (576-350)*0.5 = 113.
        _wnd.open((1024.0f - _wnd.m_width) * 0.5f, (576.0f - (_wnd.m_height + 50.0f)) * 0.5f, 1);
    }

    public void release()
    {
        // If release() is called before the window ends, the exit callback is never invoked.
        this.removeEventListener(CEvent.ENTER_FRAME, new EventDispatcher.EventCallback(_onEnterFrame));
        _releaseWnd();
    }

    /// <summary>
    /// Each part is nulled once released, so a second call does nothing and the input level is
    /// ended only once.
    /// </summary>
    void _releaseWnd()
    {
        if (_wnd != null)
        {
            if (_wnd.parent != null)
                _wnd.parent.removeChild(_wnd);
            _wnd.release();
            _wnd = null;
        }
        if (_btnMgr != null)
        {
            _btnMgr.finalize();
            _btnMgr = null;
            InputManager.getInstance().endTypeLevel(10);
            // Refreshes mouse-over state on the shared manager once the dialog's own manager is
            // gone.
            ButtonManager.getInstance().updateOnMouse();
        }

    }

    //============================================
    // Processing during frame interval
    //      @param	none
    //============================================
    void _onEnterFrame(CEvent cevent)
    {
        if (_wnd != null)
        {
            _wnd.control();
            // Checked right after control(), so teardown happens on the same frame the window
            // reports its end.
            if (_wnd.isEnd())
            {
                _releaseWnd();
                if (_cbExit != null)
                {
                    // The callback is cleared before it is called, so it runs at most once even if
                    // it re-enters the dialog.
                    CallbackFunc func = _cbExit;
                    _cbExit = null;
                    func(this);
                }
            }
        }
    }

    // Message publication determination callback
    //      resultFlag = Result flag
    //      resultId = Additional Id or other information
    void _cbDecide(int resultFlag, int resultId)
    {
        // Every decide result, whatever its flag or id, only starts closing. Teardown follows in
        // _onEnterFrame.
        _wnd.close();
    }
}

/// <summary>
/// Each entry maps an error number under "no" to the flags "bReload" and "bDispCode" and a "msg"
/// string. bReload is false in every entry. Entries with bDispCode true use a template containing
/// the &lt;error_code&gt; and &lt;goto_title&gt; placeholders, while the others hold fixed text.
/// The last entry uses the number -1.
/// </summary>
static class ErrorMessageData
{
    public static readonly ArrayList m_aData = new ArrayList(new Hashtable[] {
        new Hashtable
        {
            {"no", 1002},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 1003},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 1004},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 1100},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 1101},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 1102},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 1103},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 7000},
            {"bReload", false},
            {"bDispCode", false},
            {"msg", "目前正在維護中。\n請稍後\n再登入遊玩。"},
        },
        new Hashtable
        {
            {"no", 7001},
            {"bReload", false},
            {"bDispCode", false},
            {"msg", "使用了禁用字。"},
        },
        new Hashtable
        {
            {"no", 8000},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 8001},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 8002},
            {"bReload", false},
            {"bDispCode", false},
            {"msg", "已多重登入遊玩。\n無法於複數裝置中同時遊玩。"},
        },
        new Hashtable
        {
            {"no", 8003},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 8004},
            {"bReload", false},
            {"bDispCode", false},
            {"msg", "勇者鬥惡龍 隨身怪物派對的\n新版本公布了。\n請重新下載。"},
        },
        new Hashtable
        {
            {"no", 8005},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 8006},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
        new Hashtable
        {
            {"no", 10000},
            {"bReload", false},
            {"bDispCode", false},
            {"msg", "帳號或密碼不符。\n請重新輸入。"},
        },
        new Hashtable
        {
            {"no", -1},
            {"bReload", false},
            {"bDispCode", true},
            {"msg", "發生了錯誤。\n錯誤代碼：<error_code><goto_title>"},
        },
    });
}
