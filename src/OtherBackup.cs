/*
 * Shows the backup registration page in a web view screen and tracks whether that screen is
 * closed. open() disables the grand menu and loads the URL held by ProfileSystem. The web view's
 * close callback marks the screen closed and re-enables the menu, so callers poll m_bClose to
 * learn when the user has left.
 */
using pumpkin.display;
using pumpkin.events;

public class OtherBackup
{
    //--------------------------------------
    #region 変数
    //--------------------------------------
    WindowWebViewScreen    _webViewWindow;
    bool    _bClose;
    #endregion

    //--------------------------------------
    #region メソッド
    //--------------------------------------
    public OtherBackup(Sprite parent)
    {
        // The flag starts true so the screen reads as closed before open() is called.
        _bClose = true;
        _webViewWindow = new WindowWebViewScreen(parent, new WindowWebViewScreen.CallbackFunc(_cbCloseWebView), null);
    }
    
    public void release()
    {
        if (_webViewWindow != null)
        {
            _webViewWindow.release();
            _webViewWindow = null;
        }
    }
    
    public void open()
    {
        ProcessMain.getInstance().m_grandmenu.enable(false);
        
        _bClose = false;
        _webViewWindow.open(ProfileSystem.getInstance().m_backupRegistUrl);
    }
    
    public bool m_bClose
    {
        get
        {
            return _bClose;
        }
    }
    
    private void _cbCloseWebView(WindowWebViewScreen wnd)
    {
        _bClose = true;
        ProcessMain.getInstance().m_grandmenu.enable(true);
    }
    #endregion
}
