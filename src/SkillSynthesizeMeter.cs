/*
 * Drives an animated percentage meter whose colour label follows the shown number. setMeter stores
 * a new target and raises a flag. The next control call restarts the number animation from the
 * current value toward the target, ticks it, and then switches the colour label for the band the
 * displayed value is in.
 */
using pumpkin.display;
using UnityEngine;

internal class SkillSynthesizeMeter
{
    private const int _METER_ANIME_FRAME = 3;
    /// <summary>
    /// Thresholds are in tenths of a percent, matching _getPercent, so 250 means 25.0%.
    /// </summary>
    private const int _PERCENT_BLUE = 250;
    private const int _PERCENT_CYAN = 500;
    private const int _PERCENT_GREEN = 750;
    private const int _PERCENT_ORENGE = 1000;
    private const int _PERCENT_MAX = 1000;

    private MovieClip _baseMc;
    private int _percent;
    private bool _bUpdate;

    private MCNumeric _numPercent;

    public SkillSynthesizeMeter(MovieClip baseMc, float per)
    {
        _baseMc = baseMc;
        _percent = _getPercent(per);
        _numPercent = new MCNumeric(_baseMc, _percent);
        _numPercent.SetShowZero(_METER_ANIME_FRAME);
    }

    public void release()
    {
        _baseMc = null;
        _numPercent = null;
    }

    public void control()
    {
        // 値の更新があった場合は変化っさせる.
        if (_bUpdate)
        {
            _numPercent.ResetAnimation();
            // Only the animation target is capped at 1000; _percent itself can go above it.
            int per = Mathf.Min(_PERCENT_MAX, _percent);
            _numPercent.AddAnimation(AScomp.toInt(_numPercent.GetNumeric()), per, 3);
            _bUpdate = false;
        }

        _numPercent.control();

        _update();
    }

    public void setMeter(float per)
    {
        _bUpdate = true;
        _percent = _getPercent(per);
    }

    public void reset()
    {
        _bUpdate = false;
        _numPercent.ResetAnimation();
        _numPercent.SetNumeric(0);
    }

    // 表示、非表示を切り替える.
    public void setVisible(bool bVisible)
    {
        if (_baseMc != null)
        {
            _baseMc.visible = bVisible;
        }
    }

    /// <summary>
    /// Scales by ten and truncates, for example 37.56 becomes 375, which falls in the cyan band of
    /// 250 to 499.
    /// </summary>
    private int _getPercent(float per)
    {
        float percent = per * 10f;
        return (int)percent;
    }

    /// <summary>
    /// Bands follow the animated value, not the target, so the colour changes while the number
    /// counts.
    /// </summary>
    private void _update()
    {
        int numeric = AScomp.toInt(_numPercent.GetNumeric());

        if (numeric < _PERCENT_BLUE)
        {
            ZnUtils.StopLabel(_baseMc, "color_blue");
        }
        else if (numeric < _PERCENT_CYAN)
        {
            ZnUtils.StopLabel(_baseMc, "color_cyan");
        }
        else if (numeric < _PERCENT_GREEN)
        {
            ZnUtils.StopLabel(_baseMc, "color_green");
        }
        else if (numeric < _PERCENT_ORENGE)
        {
            ZnUtils.StopLabel(_baseMc, "color_orenge");
        }
        else if (_baseMc.currentLabel != "color_red")
        {
            ZnUtils.playLabel(_baseMc, "color_red");
        }
    }
}
