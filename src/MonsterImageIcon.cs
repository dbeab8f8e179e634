using pumpkin.display;

/// <summary>
/// モンスターのアイコン画像
/// Written from its callers (selection lists, lobby, wanted info...): the species' icon PNG
/// ("monsterIcon/" + its image name) placed into a parent, sized to a square, centred or not,
/// flipped or not. Subclasses with another image use the empty constructor and _load.
/// </summary>
public class MonsterImageIcon {
	private const string _ICON_DIR = "monsterIcon/";

	protected PngImageLoader _loader;
	private bool _bFlipX;
	private int _size = -1;
	private bool _bCenter;

	public MonsterImageIcon() {
	}

	public MonsterImageIcon(int speciesId) {
		_load(_ICON_DIR + ProfileMonsterSpeciesManager.getInstance().getSpeciesData(speciesId).m_imageName);
	}

	protected void _load(string path) {
		_loader = new PngImageLoader(path, null, null);
		_apply();
	}

	public bool m_bLoaded { get { return _loader != null && _loader.m_bLoaded; } }
	public float m_x { get { return _loader.x; } set { _loader.x = value; } }
	public float m_y { get { return _loader.y; } set { _loader.y = value; } }
	public bool m_bFlipX { get { return _bFlipX; } set { _bFlipX = value; _apply(); } }

	public void release() {
		if (_loader != null) {
			_loader.release();
			_loader = null;
		}
	}

	public void setParent(DisplayObjectContainer parent, int index = -1) {
		if (index < 0 || index > parent.numChildren) parent.addChild(_loader);
		else parent.addChildAt(_loader, index);
	}

	public void setPosition(float x, float y) {
		_loader.x = x;
		_loader.y = y;
	}

	public void setIconSize(int size) {
		_size = size;
		_apply();
	}

	public void setIconCenter() {
		_bCenter = true;
		_apply();
	}

	public void setMask(DisplayObject mask) {
		_loader.setMask(mask);
	}

	private void _apply() {
		if (_loader == null) return;
		if (_size > 0) _loader.setIconSize(_size);
		if (_bCenter) _loader.setIconCenter();
		_loader.scaleX = _bFlipX ? -1f : 1f;
	}
}
