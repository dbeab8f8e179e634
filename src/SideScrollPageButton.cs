/*
 * Wraps one header tab clip, its clickable button under tabBtnMc, an optional icon and a "new"
 * badge. initialize loads the icon, sets the badge and applies focus or unfocus. Each focus or
 * unfocus call switches the clip's label, rebuilds the button and re-attaches the icon. The
 * enabled flag is stored separately, so it survives each rebuild. Clicks and the first "new" state
 * are raised as events, which start with empty handlers so they can fire with no subscriber.
 */
using System;
using pumpkin.display;

public class SideScrollPageButton
{
    /// <summary>
    /// Raised on every click of the tab button, passing this tab.
    /// </summary>
    public event Action<SideScrollPageButton> m_clicked = p => {};
    /// <summary>
    /// Raised at most once per instance, the first time updateNew receives true.
    /// </summary>
    public event Action<ISideScrollItem, MovieClip> m_newed = (p, p2) => { };
    public SideScrollPageButton(MovieClip rootMc, ISideScrollItem item)
    {
        _rootMc = rootMc;
        _item = item;
    }
    public string m_id { get { return _item.m_id; } }

    //----------------------------------------------------------------
    #region Public

    public bool m_bIsFocus { get; private set; }
    public MovieClip m_rootMc { get { return _rootMc; } }

    public void initialize(bool bFocus)
    {
        // With no image file name, _img stays null and _pasteIcon skips it in later focus calls.
        if (!string.IsNullOrEmpty(_item.m_buttonImageFileName))
        {
            _img = _displayIcon(_rootMc, _item.m_buttonImageFileName);
        }
        updateNew(_item.m_bNew);
        if (bFocus)
        {
            focus();
        }
        else
        {
            unfocus();
        }
    }

    public void release()
    {
        // Deletes the button through ButtonManager and releases the icon image, then drops every
        // event handler. This instance is not meant to be used after it.
        if(_btn != null)
        {
            ButtonManager.getInstance().delButton(_btn, true);
            _btn = null;
        }
        if(_img != null)
        {
            _img.release();
            _img = null;
        }
        m_clicked = null;
        m_newed = null;
    }

    public void updateNew(bool bNew)
    {
        // _bNewFired is never reset, so only the first true raises m_newed. The badge's visibility
        // still follows every call.
        if(bNew && !_bNewFired)
        {
            _bNewFired = true;
            _onNewed();
        }
        _rootMc.getChildByName("tabNewMc").visible = bNew;
    }

    /// <summary>
    /// Before the first focus or unfocus, _btn is null, so the flag is only stored and gets applied
    /// when the button is created.
    /// </summary>
    public void enable(bool bEnable)
    {
        _bEnable = bEnable;
        if (_btn != null) { _btn.enable(_bEnable); }
    }

    public void focus()
    {
        if(_btn != null)
        {
            // Removes the previous button before a new one is created on the same tabBtnMc, so
            // only one registration exists at a time.
            ButtonManager.getInstance().delButton(_btn, true);
        }
        ZnUtils.StopLabel(_rootMc, "on");
        // The button is built after the label change so it wraps tabBtnMc as the "on" label leaves
        // it. The icon is then re-parented into that clip's iconNull.
        _btn = ButtonManager.getInstance().createButton(_rootMc.getChildByName("tabBtnMc"), _buttonClicked);
        _pasteIcon(_rootMc, _img);
        enable(_bEnable);
        m_bIsFocus = true;
    }

    /// <summary>
    /// Same rebuild as focus(), but on the "off" label, and clears m_bIsFocus.
    /// </summary>
    public void unfocus()
    {
        if(_btn != null)
        {
            ButtonManager.getInstance().delButton(_btn, true);
        }
        ZnUtils.StopLabel(_rootMc, "off");
        _btn = ButtonManager.getInstance().createButton(_rootMc.getChildByName("tabBtnMc"), _buttonClicked);
        _pasteIcon(_rootMc, _img);
        enable(_bEnable);
        m_bIsFocus = false;
    }

    #endregion //Public
    //================================================================
    #region Private

    private readonly MovieClip _rootMc;
    private readonly ISideScrollItem _item;
    private ButtonBase _btn;
    private bool _bEnable;
    private ExpeditionScoutPngImage _img;
    private bool _bNewFired;

    private void _buttonClicked(ButtonBase btn, AsPoint point)
    {
        m_clicked(this);
    }

    /// <summary>
    /// Returns null without creating an image when tabBtnMc.iconNull is missing or is not a
    /// container.
    /// </summary>
    private ExpeditionScoutPngImage _displayIcon(DisplayObject rootMc, string iconFileName)
    {
        DisplayObjectContainer iconNull = rootMc.getChildByTree("tabBtnMc.iconNull") as DisplayObjectContainer;
        if (iconNull == null) { return null; }

        var img = new ExpeditionScoutPngImage(iconFileName, true);
        img.setParent(iconNull);

        return img;
    }

    private void _pasteIcon(DisplayObject rootMc, ExpeditionScoutPngImage img)
    {
        if (img == null) { return; }
        DisplayObjectContainer iconNull = rootMc.getChildByTree("tabBtnMc.iconNull") as DisplayObjectContainer;
        if (iconNull == null) { return; }

        img.setParent(iconNull);
    }

    private void _onNewed()
    {
        m_newed(_item, _rootMc);
    }

    #endregion //Private
}
