/*
 * Starts a movie clip playing toward a named label and invokes a callback once the clip reports
 * that label. initialize must set the target first. playLabel starts playback and enters PLAY, and
 * control must then be called each frame to poll currentLabel. On a match the manager passes
 * through NOTIFY, returns to NONE and fires the callback. _step ignores a move to the phase it is
 * already in.
 */
using pumpkin.events;
using System;
using pumpkin.manager;
using pumpkin.swf;
using pumpkin.display;

public class SkillSynthesizeUILabelManager
{
    private enum _PHASE
    {
        NONE, PLAY, NOTIFY,
    }

    private _PHASE _phase = _PHASE.NONE;
    private string _labelTo;
    private MovieClip _target;
    private Action _cbPlayEnded;

    public SkillSynthesizeUILabelManager()
    {

    }

    public void initialize(MovieClip target)
    {
        this._target = target;
    }

    public void playLabel(string labelTo, Action cbPlayEnded)
    {
        this._cbPlayEnded = cbPlayEnded;
        _labelTo = labelTo;

        // If a play is already running, _step returns early and playback is not restarted, but the
        // new label and callback still replace the old ones.
        _step(_PHASE.PLAY);
    }

    public void stopLabel(string stopLabel)
    {
        ZnUtils.StopLabel(this._target, stopLabel);
    }

    public void control()
    {
        switch (_phase)
        {
        case _PHASE.NONE:
            break;
        case _PHASE.PLAY:
            _controlPlay();
            break;
        case _PHASE.NOTIFY:

            break;
        }
    }

    public void release()
    {
        _target = null;
        _cbPlayEnded = null;
    }

    private void _step(_PHASE phase)
    {
        // The guard keeps a repeated step from re-running that phase's entry action.
        if (_phase == phase)
        {
            return;
        }

        this._phase = phase;

        switch (_phase)
        {

        case _PHASE.NONE:
            break;
        case _PHASE.PLAY:
            _stepPlay();
            break;
        case _PHASE.NOTIFY:
            _stepNotify();
            break;
        }
    }

#region Phase_Play

    private void _stepPlay()
    {
        ZnUtils.playLabel(this._target, this._labelTo);
    }

    private void _controlPlay()
    {
        // The check is an exact label match made once per control call.
        if (this._target.currentLabel == this._labelTo)
        {
            _step(_PHASE.NOTIFY);
        }
    }

#endregion // Phase_Play

#region Phase_Notify

    private void _stepNotify()
    {
        Action cbPlayEnded = this._cbPlayEnded;
        // The callback is cleared before it is called, so it fires at most once per playLabel.
        this._cbPlayEnded = null;
        // The phase is NONE before the callback runs, so the callback can call playLabel to start
        // another play.
        _step(_PHASE.NONE);
        if (cbPlayEnded != null)
        {
            cbPlayEnded();
        }
    }

#endregion // Phase_Notify
}
