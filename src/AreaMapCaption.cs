using pumpkin.display;
using pumpkin.events;

/// <summary>
/// Stands in for the missing caption of a road opening on the area map: it plays its clip in and,
/// once the clip stops or reaches "end", takes the clip and the cinema frame off the screen and
/// calls back. It runs on the clip's own frames.
/// </summary>
public class AreaMapCaption
{
	public delegate void EndCallback(AreaMapCaption caption);

	private MovieClip _mc;
	private MovieClip _cinemaMc;
	private EndCallback _cbEnd;

	public AreaMapCaption(MovieClip mc, MovieClip cinemaMc, EndCallback cbEnd)
	{
		_mc = mc;
		_cinemaMc = cinemaMc;
		_cbEnd = cbEnd;
		ZnUtils.playLabel(_mc, "in");
		_mc.addEventListener(CEvent.ENTER_FRAME, _onEnterFrame);
	}

	private void _onEnterFrame(CEvent e)
	{
		if (_mc == null || (_mc.isPlaying && _mc.currentLabel != "end")) return;
		EndCallback cb = _cbEnd;
		_cbEnd = null;
		if (cb != null) cb(this);
	}

	public void release()
	{
		if (_mc != null) {
			_mc.removeEventListener(CEvent.ENTER_FRAME, _onEnterFrame);
			ZnUtils.removeParent(_mc);
		}
		ZnUtils.removeParent(_cinemaMc);
		_mc = null;
		_cinemaMc = null;
	}
}
