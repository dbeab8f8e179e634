using pumpkin.display;
using UnityEngine;

/// <summary>
/// Stands in for the missing extra icon that a script puts beside a camp (the symbol named by the
/// script, from the map's symbol file): it can be shown or hidden, animated, and moved to another
/// camp. It calls back once on its first frame, when it stands on the field.
/// </summary>
public class AreaIconExtra : AreaIconBase
{
	protected AreaMapField _field;
	protected AreaIconBase _baseIcon;
	private ZnCallback.DefaultCallback _cbReady;
	private Vector3 _moveFrom;
	private Vector3 _moveTo;
	private int _moveFrame;
	private int _moveCount;
	private ZnCallback.DefaultCallback _cbMoveEnd;

	public AreaIconExtra(string symbolName, int id, PriorityAreaMap priority, AreaMapField field, AreaIconBase baseIcon, float offsetX, float offsetY, ZnCallback.DefaultCallback cbReady)
		: base(priority)
	{
		m_id = id;
		m_iconType = AreaIcon.ID_EXTRA;
		_field = field;
		_baseIcon = baseIcon;
		_cbReady = cbReady;
		_setIconMc(ResourceManager.getInstance().createResource(symbolName, "map/AreaMap/areaMapBtn.swf"));
		_iconMc.x = offsetX;
		_iconMc.y = offsetY;
		verify();
	}

	//! 基準の拠点の位置に合わせる
	public void verify()
	{
		if (_baseIcon != null) m_orgPoint = _baseIcon.m_orgPoint;
	}

	public void disp(bool bDisp)
	{
		m_bVisible = bDisp;
	}

	public void anime(string label)
	{
		ZnUtils.playLabel(_iconMc, label);
	}

	//! frame フレームで to の (x, y) ずれた位置へ
	public void move(Vector3 to, float x, float y, int frame, ZnCallback.DefaultCallback cbEnd)
	{
		_moveFrom = m_orgPoint;
		_moveTo = to;
		_iconMc.x = x;
		_iconMc.y = y;
		_moveFrame = Mathf.Max(frame, 1);
		_moveCount = 0;
		_cbMoveEnd = cbEnd;
	}

	public override void control()
	{
		if (_cbReady != null) {
			ZnCallback.DefaultCallback cb = _cbReady;
			_cbReady = null;
			cb();
		}
		if (_cbMoveEnd != null) {
			_moveCount++;
			float t = (float)_moveCount / _moveFrame;
			m_orgPoint = _moveFrom + (_moveTo - _moveFrom) * t;
			if (_moveCount >= _moveFrame) {
				ZnCallback.DefaultCallback cb = _cbMoveEnd;
				_cbMoveEnd = null;
				cb();
			}
		}
	}
}
