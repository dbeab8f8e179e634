/*
 * Drives a window clip through a state machine that follows frame labels. Open plays "in", and
 * Control moves to the stay step once the clip reaches "stay", then registers one button per clip
 * info. Close removes the buttons and plays "out". When the clip reaches "end", the window hides
 * it and fires the close callback once. Control must be called every frame for any of these steps
 * to advance. A click stores the matching info id in selectedBtnId before the decide callback
 * runs.
 */
using System.Collections;
using pumpkin.display;

public class InOutWnd
{
    public delegate void CallbackFunc(InOutWnd wnd);
    public delegate UnityEngine.Object Close_cbClosedCallback(InOutWnd target);

    protected MovieClip _wndMc;

    protected const int _STEP_NONE = 0;
    protected const int _STEP_OPEN = 2;
    protected const int _STEP_STAY = 3;
    protected const int _STEP_CLOSE = 4;
    protected int _sStep;

    protected ArrayList _aBtnClipInfo;
    protected ArrayList _aBtn;

    protected CallbackFunc _cbOpen;
    protected CallbackFunc _cbClose;
    protected CallbackFunc _cbDecide;
    protected int _selectedBtnId;

    public InOutWnd(MovieClip wndMc)
    {
        _wndMc = wndMc;
        // Starts hidden at _STEP_NONE, so IsClose() is true until Open is called.
        _wndMc.visible = false;
    }

    public void Release()
    {
        // Pops the button manager level if buttons are still registered. The clip itself is not
        // detached here.
        _ReleaseBtn();
        _wndMc = null;
    }

    public int selectedBtnId { get { return _selectedBtnId; } }

    //================================
    // Is it open state?
    //================================
    public bool IsOpen()
    {
        // Also true during the closing animation, because only _STEP_NONE counts as closed.
        return _sStep != _STEP_NONE;
    }

    //================================
    // Is it closed state?
    //================================
    public bool IsClose()
    {
        return _sStep == _STEP_NONE;
    }

    //================================
    // Open
    // aBtnClipInfo...Button list systeminformation
    //================================
    public void Open(System.Collections.ArrayList aBtnClipInfo = null, CallbackFunc cbDecide = null)
    {
        _cbOpen = null;
        _cbDecide = cbDecide;
        // Buttons from an earlier open are removed before the new list is stored.
        _ReleaseBtn();

        _aBtnClipInfo = new ArrayList();
        if (aBtnClipInfo != null)
        {
            foreach (BtnClipInfo btnClipInfo in aBtnClipInfo)
            {
                // Null entries are dropped, so button indices follow positions in the stored list,
                // not in the caller's list.
                if (btnClipInfo != null)
                {
                    _aBtnClipInfo.Add(btnClipInfo.Clone());
                }
            }
        }

        _Step(_STEP_OPEN);
    }

    //================================
    // Close
    //================================
    public void Close(CallbackFunc cbClose = null)
    {
        _cbClose = cbClose;

        // Calling Close while still opening goes straight to the out animation. Since the stay
        // step is never reached, no buttons are created.
        _Step(_STEP_CLOSE);
    }

    //================================
    // Processing during frame interval
    //      @param	none
    //      @return	always true
    //================================
    public bool Control()
    {
        switch (_sStep)
        {
            case _STEP_OPEN:
                _ControlOpen();
                break;

            case _STEP_STAY:
                _ControlStay();
                break;

            case _STEP_CLOSE:
                _ControlClose();
                break;
        }

        return true;
    }

    //================================
    // Control step movement
    //      @param	sStep	Step to move to
    //      @return	none
    //================================
    protected void _Step(int sStep)
    {
        _sStep = sStep;

        switch (_sStep)
        {
            case _STEP_OPEN:
                _StepOpen();
                break;

            case _STEP_STAY:
                _StepStay();
                break;

            case _STEP_CLOSE:
                _StepClose();
                break;
        }
    }

    //================================
    // open to start
    //      @param none
    //      @return none
    //================================
    protected void _StepOpen()
    {
        _wndMc.visible = true;
        ZnUtils.playLabel(_wndMc, "in");
    }

    //================================
    // open
    //      @param none
    //      @return	none
    //================================
    protected void _ControlOpen()
    {
        // Checked every frame. If the clip never reaches "stay", the window stays in the open step
        // and gets no buttons.
        if (_wndMc.currentLabel == "stay")
        {
            _Step(_STEP_STAY);
            if (_cbOpen != null)
            {
                CallbackFunc tmp = _cbOpen;
                _cbOpen = null;

                tmp(this);
            }
        }
    }

    //================================
    // Stay Start
    //      @param none
    //      @return	none
    //================================
    protected void _StepStay()
    {
        _CreateBtn();
    }

    //================================
    // stopping
    //      @param none
    //      @return	none
    //================================
    protected void _ControlStay()
    {

    }

    //================================
    // Create button
    //================================
    protected void _CreateBtn()
    {
        _ReleaseBtn();

        if ((_aBtnClipInfo != null) && (_aBtnClipInfo.Count > 0))
        {
            // Each push here is matched by the pop in _ReleaseBtn, which runs only while _aBtn is
            // non-null.
            ButtonManager.getInstance().push();
            int max = _aBtnClipInfo.Count;
            _aBtn = new ArrayList();
            for (int i = 0; i < max; i++)
            {
                BtnClipInfo btnClipInfo = _aBtnClipInfo[i] as BtnClipInfo;
                ButtonBase btn = new ButtonBase(btnClipInfo.mc, _cbClickBtn);
                ButtonManager.getInstance().addButton(btn);
                _aBtn.Add(btn);
            }
            // Reset only when buttons exist. With no clip info, the previous selection id is kept.
            _selectedBtnId = -1;
        }
    }

    //================================
    // Release the button
    //================================
    protected void _ReleaseBtn()
    {
        if (_aBtn != null)
        {
            foreach (ButtonBase btn in _aBtn)
            {
                ButtonManager.getInstance().delButton(btn);
            }

            _aBtn = null;
            ButtonManager.getInstance().pop();
        }
    }

    //================================
    // Button feedback processing
    //================================
    protected void _cbClickBtn(ButtonBase btn, AsPoint pos)
    {
        int max = _aBtn.Count;
        for (int i = 0; i < max; i++)
        {
            // _aBtn and _aBtnClipInfo are filled in the same order, so index i maps a button back
            // to its info id. A button with no match leaves the id unchanged.
            if (_aBtn[i] == btn)
            {
                _selectedBtnId = (_aBtnClipInfo[i] as BtnClipInfo).id;
                break;
            }
        }
        if (_cbDecide != null)
        {
            _cbDecide(this);
        }
    }

    //============================
    // Close the screen, start showing
    //      @param none
    //      @return none
    //============================
    protected void _StepClose()
    {
        // Buttons are unregistered before the out animation starts, so none are active while
        // closing.
        _ReleaseBtn();

        ZnUtils.playLabel(_wndMc, "out");
    }

    //============================
    // Close the screen
    //      @param none
    //      @return	none
    //============================
    protected void _ControlClose()
    {
        if (_wndMc.currentLabel == "end")
        {
            _wndMc.visible = false;
            // The step is set to none before the callback runs, so the callback sees IsClose() as
            // true and can reopen the window.
            _Step(_STEP_NONE);
            if (_cbClose != null)
            {
                CallbackFunc tmp = _cbClose;
                _cbClose = null;

                tmp(this);
            }

        }
    }

}
