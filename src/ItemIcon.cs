using pumpkin.display;

/// <summary>
/// アイテムのアイコン
/// Written from its callers (item lists, seed and equipment windows): the item's icon PNG
/// (ProfileItemDataManager's file name) as a sprite to add anywhere; a size above 0 scales it
/// to that square. Weapons use the same icon.
/// </summary>
public class ItemIcon : Sprite {
	public enum TPYE {
		NORMAL = 0,
		WEAPON = 1,
	}

	private PngImageLoader _loader;

	public ItemIcon(ItemSpec spec, int size = 0) {
		_loader = new PngImageLoader(ProfileSystem.m_pItemDataManager.getFileNameFromSpec(spec, size), null, null);
		if (size > 0) _loader.setIconSize(size);
		addChild(_loader);
	}

	public ItemIcon(ItemSpec spec, TPYE type) : this(spec, 0) {
	}

	public void Control() {
	}

	public void Release() {
		if (_loader != null) {
			_loader.release();
			_loader = null;
		}
		if (parent != null) parent.removeChild(this);
	}
}
