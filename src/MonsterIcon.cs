using System.Collections;
using pumpkin.display;

/// <summary>
/// モンスターアイコン (種族の絵だけ)
/// Written from its callers (reference book, expedition, scout result, synthesis): the clip of a
/// species (MCMonsterIcon) placed at m_pos in the layer of setParent and drawn at m_baseScale,
/// as MonsterIconProf does for a monster with its profile. m_bIcon fits the clip into
/// m_iconSize.
/// </summary>
public class MonsterIcon {
	/// 種族から作るアイコンのクリップ
	protected class Clip : MCMonsterIcon {
		public Clip(int speciesId, bool bCoffin) {
			construct(speciesId, bCoffin);
		}
		public MovieClip m_monsMc { get { return _mcMons; } }
	}

	protected Clip _mcMons;
	protected DisplayObjectContainer _parent;
	protected AsPoint _pos = new AsPoint(0, 0);
	protected float _baseScale = 1f;

	public MonsterIcon(int speciesId, bool bCoffin = false) {
		_mcMons = new Clip(speciesId, bCoffin);
	}

	public static ArrayList getSwfPath() {
		return MCMonster.getSwfPath();
	}

	public virtual void release() {
		if (_mcMons != null) {
			_mcMons.release();
			_mcMons = null;
		}
		_parent = null;
	}

	//! モンスターの絵のクリップ
	public MovieClip getMc() { return _mcMons.m_monsMc; }

	public void setParent(DisplayObjectContainer parent) {
		_parent = parent;
		if (parent != null) parent.addChild(_mcMons);
		else ZnUtils.removeParent(_mcMons);
	}

	public AsPoint m_pos { get { return _pos.clone(); } set { _pos = value.clone(); } }
	public float m_posX { get { return _pos.x; } set { _pos.x = value; } }
	public float m_posY { get { return _pos.y; } set { _pos.y = value; } }
	public AsPoint m_globalPos { get { return _parent != null ? new AsPoint(_parent.localToGlobal(_pos.v)) : _pos.clone(); } }

	public float m_baseScale { get { return _baseScale; } set { _baseScale = value; } }
	public bool m_bIcon { set { _mcMons.m_bIcon = value; } }
	public float m_iconSize { set { _mcMons.m_iconSize = value; } }
	public bool m_bIconCenter { set { _mcMons.m_bIconCenter = value; } }
	public bool m_bFlipX { get { return _mcMons.m_bFlipX; } set { _mcMons.m_bFlipX = value; } }
	public bool m_bEndMotion { get { return _mcMons.m_bEndMotion; } }
	public bool m_bVisible { get { return _mcMons.m_bVisible; } set { _mcMons.m_bVisible = value; } }
	public DisplayObjectContainer m_shadowLayer { set { _mcMons.m_shadowLayer = value; } }

	//! 足元の位置と大きさ (置いている層の座標で)
	public PosScale calcBottomPosScale() {
		return _mcMons.calcBottomPosScale(_parent != null ? (DisplayObject)_parent : _mcMons);
	}

	public void setMotion(string label, bool bForce = false, bool bRandom = false) {
		_mcMons.setMotion(label, bForce, bRandom);
	}

	public virtual void control() {
		_mcMons.control(false);
		_mcMons.x = _pos.x;
		_mcMons.y = _pos.y;
		_mcMons.m_adjustScale = new AsPoint(_baseScale, _baseScale);
		_mcMons.draw();
	}
}
