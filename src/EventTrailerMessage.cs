using pumpkin.display;

/// <summary>
/// Stands in for the missing trailer (preview) message of the event scripts (TRAILERMESSAGE): a
/// clip that plays its text in and out, then calls back.
/// </summary>
public class EventTrailerMessage
{
	private const string _SWF = "Event/trailerMessage.swf";

	private MovieClip _mc;
	private ZnCallback.DefaultCallback _cbEnd;

	public EventTrailerMessage(DisplayObjectContainer parent, string message, ZnCallback.DefaultCallback cbEnd)
	{
		_cbEnd = cbEnd;
		_mc = ResourceManager.getInstance().createResource("trailerMessageMc", _SWF);
		TextControl.setText(_mc.getChildByTree("messageMc.textDt"), message);
		parent.addChild(_mc);
		ZnUtils.playLabel(_mc, "in");
	}

	//! 再生が終わったら呼び返す
	public void control()
	{
		if (_mc == null || _cbEnd == null) return;
		if (_mc.currentLabel == "end" || !_mc.isPlaying) {
			ZnCallback.DefaultCallback cb = _cbEnd;
			_cbEnd = null;
			cb();
		}
	}

	public void release()
	{
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
		_cbEnd = null;
	}
}
