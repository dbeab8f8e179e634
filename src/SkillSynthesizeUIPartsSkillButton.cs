/*
 * Skill slot button with a separate detail button inside it. A press on a visible detail button of
 * an enabled button calls the detail-down callback and sets a flag. While that flag is set, the
 * normal press and click are suppressed. A mouse-up callback registered with InputManager calls
 * the detail-up callback and clears the flag. release removes that callback. A normal click shows
 * the check icon; hideCheckIcon and resetCheck hide it again.
 */
using System;
using pumpkin.display;
using pumpkin.events;

public class SkillSynthesizeUIPartsSkillButton : ButtonBase
{
    private Action<ButtonBase, AsPoint, int> _cbDetailButtonDowned;

    private Action<ButtonBase, AsPoint, int> _cbDetailButtonUpped;

    private DisplayObject _detailButtonMc;

    private DisplayObject _checkIconMc;

    /// <summary>
    /// Set true by a detail-button press and cleared only in _mouseUpped.
    /// </summary>
    private bool _bIsDowningDetailButton;

    public SkillSynthesizeUIPartsSkillButton(
        DisplayObjectContainer containerObj,
        ZnCallback.ButtonCallback cbClick,
        Action<ButtonBase, AsPoint, int> cbDetailButtonDowned,
        Action<ButtonBase, AsPoint, int> cbDetailButtonUpped,
        int slot) : base(containerObj, cbClick, null, null, null)
    {
        _detailButtonMc = containerObj.getChildByName("DetailsBtnMc");
        _checkIconMc = containerObj.getChildByName("checkIconMc");

        _cbDetailButtonDowned = cbDetailButtonDowned;
        _cbDetailButtonUpped = cbDetailButtonUpped;

        m_slot = slot;

        _checkIconMc.visible = false;

        // Registers only a mouse-up handler, so mouse-up is seen even when it happens off the
        // button; release removes the handler.
        InputManager.getInstance()
            .addMouseCallback(
                this,
                0,
                null,
                null,
                new InputManager.InputCallbackFunc(_mouseUpped));
    }

    /// <summary>
    /// Slot value given by the caller and passed back in both detail callbacks.
    /// </summary>
    public int m_slot { get; private set; }

    public void enableDetailButton(bool bEnable)
    {
        _detailButtonMc.visible = bEnable;
    }

    public void hideCheckIcon()
    {
        _checkIconMc.visible = false;
    }

    public void resetCheck()
    {
        hideCheckIcon();
    }

    public override void release()
    {
        base.release();

        InputManager.getInstance().delMouseCallback(this);

        _cbDetailButtonDowned = null;
        _cbDetailButtonUpped = null;
    }

    protected override void _clickMouse(AsPoint pt)
    {
        // A click that comes from a detail-button press neither shows the check icon nor reaches
        // the click callback.
        if (_bIsDowningDetailButton) return;

        _checkIconMc.visible = true;

        base._clickMouse(pt);
    }

    protected override void _downMouse(AsPoint point)
    {
        // The detail press is taken only when the button is enabled, the detail clip is visible
        // and hit, and a down callback is set. Otherwise the normal press handling runs.
        if (_bEnable && _detailButtonMc.visible && AScomp.hitTestPoint(
            _detailButtonMc, point.x, point.y) && _cbDetailButtonDowned != null)
        {
            _bIsDowningDetailButton = true;

            _cbDetailButtonDowned(this, point, m_slot);
        }

        if (!_bIsDowningDetailButton) base._downMouse(point);
    }

    private bool _mouseUpped(CEvent e)
    {
        // Returns false and leaves the flag as it is unless the button is enabled, a detail press
        // is in progress, and the detail clip is still visible.
        if (!_bEnable || !_bIsDowningDetailButton || !_detailButtonMc.visible) return false;

        if (_cbDetailButtonUpped != null)
        {
            _cbDetailButtonUpped(this, InputManager.getInstance().getPoint(), m_slot);
        }

        _bIsDowningDetailButton = false;

        return true;
    }
}
