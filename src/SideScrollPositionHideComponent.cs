/*
 * Hides a display object while it lies entirely outside a horizontal band given in global
 * coordinates, and shows it otherwise. Its global center is found through its parent's
 * localToGlobal. The left and right edges are taken as that center minus and plus half its width,
 * which assumes the object is centered on its x.
 */
using pumpkin.display;
using UnityEngine;

public class SideScrollPositionHideComponent
{
    private readonly DisplayObject _mc;
    private readonly float _leftLimitGlobal;
    private readonly float _rightLimitGlobal;

    public SideScrollPositionHideComponent(DisplayObject mc, float leftLimitGlobal, float rightLimitGlobal)
    {
        _mc = mc;
        _leftLimitGlobal = leftLimitGlobal;
        _rightLimitGlobal = rightLimitGlobal;
    }

    //================================================================
    #region Private

    private Vector2 _mcGlobalPoint { get { return _mc.parent.localToGlobal(new Vector2(_mc.x, _mc.y)); } }
    private float _globalLeftPoint { get { return _mcGlobalPoint.x - _mc.width / 2f; } }
    private float _globalRightPoint { get { return _mcGlobalPoint.x + _mc.width / 2f; } }

    #endregion //Private
    //================================================================
    #region Public

    public void control()
    {
        // Without a clip or parent, visibility is left as it was.
        if (_mc == null || _mc.parent == null) { return; }

        // Hidden only when it is fully past a limit. With center 100 and width 40, it spans
        // 80..120, so a left limit of 130 hides it, while a limit of 110 keeps it visible.
        if (_globalRightPoint < _leftLimitGlobal)
        {
            _mc.visible = false;
        }
        else if (_globalLeftPoint > _rightLimitGlobal)
        {
            _mc.visible = false;
        }
        else
        {
            _mc.visible = true;
        }
    }

    #endregion // Public
}
