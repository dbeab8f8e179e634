/*
 * Shows a startup error message in a clip on display priority layer 16. It uses its own
 * ButtonManager and raises the input type level to 10. All three buttons start hidden. Only when
 * the profile flag m_bNetRetryCancelToTitle is set is the centre button shown and wired to return
 * to the title, so otherwise no button is shown.
 */
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;
using pumpkin.events;

//=================================
// Startup error display
//=================================
public class LoadErrorDialog
{

    protected MovieClip _wndMc;

    protected ButtonBase _titleButton; // Title button

    protected ButtonManager _buttonManager;

    //============================================
    // Constructor
    //      @param	message	message to display
    //      @return	none
    //============================================
    public LoadErrorDialog(string message)
    {
        // Only the click path ends this level; release() on its own leaves it raised.
        InputManager.getInstance().startTypeLevel(10);
        // Create a button manager
        _buttonManager = new ButtonManager();
        _buttonManager.initialize(10);
        _buttonManager.enable(true);

        Sprite wndParent = ProcessMain.getInstance().getPriority(16);
        // Create a window
        _wndMc = (MovieClip)ResourceManager.getInstance().createResource("ErrorDialogLightMc", "UserInterface/UI_ErrorDialog.swf");
        wndParent.addChild(_wndMc);

        //============================================
        // Button initial setting
        //============================================
        _wndMc.getChildByTree("windowMc.buttonLMc").visible = false;
        _wndMc.getChildByTree("windowMc.buttonRMc").visible = false;
        _wndMc.getChildByTree("windowMc.buttonCMc").visible = false;
        if (ProfileSystem.getInstance().m_bNetRetryCancelToTitle == true)
        {
            _wndMc.getChildByTree("windowMc.buttonCMc").visible = true;
            // Message id 2129 labels the centre button.
            TextControl.setIdText(_wndMc.getChildByTree("windowMc.buttonCMc.textMc.textDt"), 2129);

            _titleButton = new ButtonBase(_wndMc.getChildByTree("windowMc.buttonCMc"), _cbClick);

            _buttonManager.addButton(_titleButton);
        }

        TextControl.setText(_wndMc.getChildByTree("windowMc.messageMc.textDt"), message);
        ZnUtils.playLabel(_wndMc, "in");
    }

    //============================================
    // Release the button manager & window
    //      @param	none
    //      @return	none
    //============================================
    public virtual void release()
    {
        // Each field is nulled after its step, so calling release() again has no effect.
        if (_titleButton != null)
        {
            _buttonManager.delButton(_titleButton);
            _titleButton.release();
        }
        _titleButton = null;

        if (_buttonManager != null)
        {
            _buttonManager.finalize();
        }
        _buttonManager = null;

        if (_wndMc != null)
        {
            if (_wndMc.parent != null)
                _wndMc.parent.removeChild(_wndMc);
            _wndMc = null;
        }
    }

    //============================================
    // Callback at the time of button click
    //      @param	none
    //      @return	none
    //============================================
    protected virtual void _cbClick(ButtonBase btn, AsPoint pt)
    {
        // The input level is ended and the dialog released before gotoTitle is called.
        _buttonManager.delButton(_titleButton);
        InputManager.getInstance().endTypeLevel(10);
        release();
        ProcessMain.getInstance().gotoTitle();
    }
}
