/*
 * Scales a display object by where its global center sits between a center point and left and
 * right limits. It uses full size near the center, a minimum size at or beyond either limit, and a
 * value from Interpolate.GetF in between. control() does nothing for invisible objects, so objects
 * hidden elsewhere keep their last scale.
 */
using pumpkin.display;
using UnityEngine;

public class SideScrollPositionTransformComponent
{
    private readonly DisplayObject _mc;
    private readonly float _centerGlobal;
    private readonly float _leftLimitGlobal;
    private readonly float _rightLimitGlobal;
    /// <summary>
    /// Truncated left-to-center distance. It is also used as the range on the right side, so both
    /// sides are treated as the same width.
    /// </summary>
    private readonly int _scaleChangeDistance;

    public SideScrollPositionTransformComponent(DisplayObject mc, float centerGlobal,
                                                float leftLimitGlobal, float rightLimitGlobal)
    {
        _mc = mc;
        _centerGlobal = centerGlobal;
        _leftLimitGlobal = leftLimitGlobal;
        _rightLimitGlobal = rightLimitGlobal;
        _scaleChangeDistance = (int) Mathf.Abs(_leftLimitGlobal - _centerGlobal);
    }

    //================================================================
    #region Private

    private const float _SCALE_MIN = 0.9f;
    /// <summary>
    /// Band of ±0.1 around the center in which the scale is exactly 1.
    /// </summary>
    private const float _MARGINE_SCALE_MAX = 0.1f;

    private Vector2 _mcGlobalPoint { get { return _mc.parent.localToGlobal(new Vector2(_mc.x, _mc.y)); } }
    private float _globalCenter { get { return _mcGlobalPoint.x; } }

    private void _adjustScale()
    {
        float scale;
        // At or past either limit, the scale is fixed at _SCALE_MIN. This check comes first, so
        // limits win over the other branches.
        if(_globalCenter <= _leftLimitGlobal || _globalCenter >= _rightLimitGlobal)
        {
            scale = _SCALE_MIN;
        }
        else if (_globalCenter < _centerGlobal - _MARGINE_SCALE_MAX)
        {
            // Left side: the distance from the left limit, truncated, goes into a
            // 0.._scaleChangeDistance range with values from _SCALE_MIN to 1. With limit 0 and
            // center 200, an object at x 50 passes 50 of 200.
            int num = (int) Mathf.Abs(_globalCenter - _leftLimitGlobal);
            scale = Interpolate.GetF(0, _scaleChangeDistance, _SCALE_MIN, 1f, 0f, num);
        }
        else if (_globalCenter > _centerGlobal + _MARGINE_SCALE_MAX)
        {
            // Right side: the distance is measured from the right limit, so an object near that
            // limit passes a small num, just as one near the left limit does.
            int num = (int)Mathf.Abs(_globalCenter - _rightLimitGlobal);
            scale = Interpolate.GetF(0, _scaleChangeDistance, _SCALE_MIN, 1f, 0f, num);
        }
        else
        {
            scale = 1f;
        }

        // X and Y get the same scale, so the aspect ratio is kept.
        _mc.scaleX = scale;
        _mc.scaleY = scale;
    }

    #endregion //Private
    //================================================================
    #region Public

    public void control()
    {
        if (_mc == null || _mc.parent == null || !_mc.visible) { return; }
        _adjustScale();
    }

    #endregion // Public
}
