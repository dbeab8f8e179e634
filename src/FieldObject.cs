using pumpkin.display;

/// <summary>
/// An object that an event script puts on the battle field (a clip of a swf at a place of the
/// field); it is sorted by depth with the monsters and moves with the field.
/// </summary>
public class FieldObject : IDepthObject
{
	protected MovieClip _mc;
	protected DepthField _depthField;
	protected AsPoint _pos;

	public FieldObject(string swfPath, string linkage, DepthField depthField, AsPoint pos)
	{
		_depthField = depthField;
		_pos = pos.clone();
		_mc = ResourceManager.getInstance().createResource(linkage, swfPath);
		_mc.x = _pos.x;
		_mc.y = _pos.y;
	}

	public void release()
	{
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
		_depthField = null;
	}

	public MovieClip getMc() { return _mc; }
	public float getDepth() { return _pos.y; }

	public void control()
	{
		if (_mc == null) return;
		float scale = _depthField.calcDepthScale(_pos.y);
		_mc.scaleX = _mc.scaleY = scale;
	}
}
