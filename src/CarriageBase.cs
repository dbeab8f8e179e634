/*
 * Builds the carriage clip from the first registered swf, hangs the avatar's base clip inside it
 * and forwards every avatar call to CarriageAvater. control must run each frame so the avatar
 * advances. release clears icons, releases the avatar and detaches the clip. After release, most
 * members dereference _baseMc or _avater unchecked, so the object must not be used again.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// The party's carriage as drawn in battle and on the area map: its clip, its motion (walk, stop,
/// damage), the avatar riding it (CarriageAvater) and the counter icons shown on it. m_speed is
/// its walking speed; drawShadow fills the shadow sprite under it.
/// </summary>
public class CarriageBase
{
	protected MovieClip _baseMc;
	protected CarriageAvater _avater;
	protected float _speed;
	protected ArrayList _aIcon = new ArrayList();

	public CarriageBase()
	{
		// Index 0 of the registration list is "Carriage/carriage_base.swf", so the "CarriageMc"
		// symbol is read from that file and the list order matters.
		_baseMc = ResourceManager.getInstance().createResource("CarriageMc", getRegistFileNameArray()[0] as string);
		_avater = new CarriageAvater();
		_baseMc.addChild(_avater.m_pBase);
		_speed = 1f;
	}

	public static ArrayList getRegistFileNameArray()
	{
		ArrayList list = new ArrayList(new string[] { "Carriage/carriage_base.swf", "Carriage/carriage_normal.swf" });
		// The avatar's files go after the carriage's own two, so a caller that preloads this list
		// also loads what CarriageAvater needs.
		list.AddRange(CarriageAvater.getRegistFileNameArray());
		return list;
	}

	public void release()
	{
		delIcon();
		if (_avater != null) {
			_avater.release();
			_avater = null;
		}
		// The null and parent checks let release run twice without error.
		if (_baseMc != null && _baseMc.parent != null) {
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
	}

	public MovieClip m_baseMc { get { return _baseMc; } }
	public float m_speed { get { return _speed; } set { _speed = value; } }
	public bool m_bAvaterAutoMotionReturn { set { _avater.m_bAutoMotionReturn = value; } }

	// ダメージを受ける範囲(グローバル)
	public Rectangle m_damageGlobalRect { get { return _baseMc.getBounds(null); } }

	public void control()
	{
		_avater.control();
	}

	public void pause(bool bPause)
	{
		ZnUtils.pauseMc(_baseMc, bPause);
	}

	public void setMotion(string label)
	{
		ZnUtils.playLabel(_baseMc, label);
	}

	public void avaterMotion(string label, object param = null) { _avater.StepMotion(label, param); }
	public void avaterEndMotion() { _avater.endMotion(); }
	public void setEndFrameGotoLabel(string label) { _avater.setEndFrameGotoLabel(label); }
	public bool isAvaterMotionStop() { return _avater.isAvaterMotionStop(); }
	public AsPoint getItemNullGlobalPos() { return _avater.getItemNullGlobalPos(); }
	public AsPoint getArrowGlobalPos() { return _avater.getArrowGlobalPos(); }
	public void changeArrowAnim(string label) { _avater.changeArrowAnim(label); }

	// 馬車の足元に楕円の影を描く
	public void drawShadow(Sprite shadowSpr)
	{
		// The shadow rectangle is taken from the clip's bounds in its own space. For example, with
		// rect.x -60, width 120 and height 80, and the clip at (300, 400), the shadow starts at
		// (240, 392) and is 120x16, centred on the clip's y.
		Rectangle rect = _baseMc.getBounds(_baseMc);
		shadowSpr.graphics.clear();
		shadowSpr.graphics.beginFill(new UnityEngine.Color(0, 0, 0, 0.5f));
		shadowSpr.graphics.drawRect(_baseMc.x + rect.x, _baseMc.y - rect.height * 0.1f, rect.width, rect.height * 0.2f);
		shadowSpr.graphics.endFill();
	}

	// カウンターアイコンを全部消す
	public void delIcon()
	{
		// Icons are detached inside the loop, and the list is cleared only after it, so the
		// iteration is never disturbed.
		foreach (DisplayObject icon in _aIcon) {
			if (icon.parent != null) icon.parent.removeChild(icon);
		}
		_aIcon.Clear();
	}
}
