using pumpkin.display;
using UnityEngine;

/// <summary>
/// Stands in for the missing base of everything the area map shows on its field: an id and a
/// kind (AreaIcon), a point on the map (m_orgPoint) that AreaMapField turns into a place on the
/// screen (m_baseVec), the icon's clip inside a base clip, and a button that answers a click
/// while the icon is enabled.
/// </summary>
public class AreaIconBase
{
	public delegate bool ClickCallback(AreaIconBase icon, object data);

	protected PriorityAreaMap _priority;
	protected Sprite _iconBaseMc = new Sprite();
	protected MovieClip _iconMc;
	protected ButtonBase _button;
	protected bool _bEnable = true;
	protected bool _bBtnEnable = true;

	public int m_id { get; protected set; }
	public int m_iconType { get; protected set; }
	public int m_routeId { get; protected set; }
	public Vector3 m_orgPoint;			//!< マップ上の位置
	public Vector3 m_baseVec;			//!< 画面上の位置 (AreaMapField が決める)
	public float m_iconSize = 1f;

	public AreaIconBase(PriorityAreaMap priority)
	{
		_priority = priority;
	}

	public MovieClip getIconMc() { return _iconMc; }
	public Sprite getIconBaseMc() { return _iconBaseMc; }

	public bool m_bVisible
	{
		get { return _iconBaseMc.visible; }
		set { _iconBaseMc.visible = value; }
	}

	//! アイコンの絵を置く
	protected void _setIconMc(MovieClip mc)
	{
		if (_iconMc != null && _iconMc.parent != null) _iconMc.parent.removeChild(_iconMc);
		_iconMc = mc;
		_iconBaseMc.addChild(_iconMc);
	}

	//! クリックを受けるボタン
	protected void _setButton(DisplayObject mc, ZnCallback.ButtonCallback cbClick)
	{
		_removeButton();
		_button = new ButtonBase(mc, delegate(ButtonBase button, AsPoint pt) {
			if (_bEnable && _bBtnEnable && cbClick != null) cbClick(button, pt);
		});
		ButtonManager.getInstance().addButton(_button, AreaMap.BUTTON_PRIO_ICON);
	}

	protected void _removeButton()
	{
		if (_button != null) ButtonManager.getInstance().delButton(_button, true);
		_button = null;
	}

	//! フィールドの操作を受けるか
	public virtual void enable(bool bEnable)
	{
		_bEnable = bEnable;
	}

	//! ボタンを押せるか
	public virtual void btnEnable(bool bEnable)
	{
		_bBtnEnable = bEnable;
	}

	public virtual void control()
	{
	}

	//! エリアのデータが読み直された
	public virtual void verifyProfile(AreaProfile areaProfile, System.Collections.ArrayList aRegistFileName)
	{
	}

	public virtual void release()
	{
		_removeButton();
		if (_iconBaseMc.parent != null) _iconBaseMc.parent.removeChild(_iconBaseMc);
	}
}
