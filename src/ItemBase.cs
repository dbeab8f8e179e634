using pumpkin.display;

/// <summary>
/// An item lying on the battle field (ItemManager): its clip in the depth field, its place in the
/// battle layer, and what it is (m_info). It is picked up when touched or when a player monster
/// walks over it.
/// </summary>
public class ItemBase : IDepthObject
{
	protected const float _PICK_DISTANCE = 48f;

	protected MovieClip _mc;
	protected ItemInfo _info;
	protected AsPoint _pos;
	protected bool _bRequestRelease;

	public ItemBase(ItemInfo info, AsPoint pos, MovieClip mc, DisplayObjectContainer parent)
	{
		_info = info;
		_pos = pos.clone();
		_mc = mc != null ? mc : new MovieClip();
		_mc.x = _pos.x;
		_mc.y = _pos.y;
		if (parent != null) parent.addChild(_mc);
	}

	public virtual void release()
	{
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
	}

	public ItemInfo m_info { get { return _info; } }
	public AsPoint m_pos { get { return _pos.clone(); } }
	public AsPoint m_globalPos { get { return _mc != null && _mc.parent != null ? new AsPoint(_mc.parent.localToGlobal(_pos.v)) : _pos.clone(); } }
	public bool m_bRequestRelease { get { return _bRequestRelease; } }

	public void requestRelease() { _bRequestRelease = true; }

	public MovieClip getMc() { return _mc; }
	public float getDepth() { return _pos.y; }

	// 拾える距離にいるか
	public bool isNear(AsPoint pos)
	{
		return _pos.subtract(pos).length <= _PICK_DISTANCE;
	}

	public bool hitTest(AsPoint globalPos)
	{
		return m_globalPos.subtract(globalPos).length <= _PICK_DISTANCE;
	}
}
