using pumpkin.display;

/// <summary>
/// スカウトのお皿に置いたお肉のアイコン
/// Written from ScoutItemStock: the item's icon drops onto its anchor clip over a few frames;
/// m_bAnimeEnd (and m_bEnd, which the stock uses for the icons it doesn't keep) once it has landed.
/// </summary>
public class ScoutItemIcon2
{
	private const int _DROP_FRAME = 8;
	private const float _DROP_HEIGHT = 60f;

	private ItemIcon _icon;
	private int _frame;

	public ScoutItemIcon2(ProfileItem profile, MovieClip anchorMc)
	{
		_icon = new ItemIcon(profile.m_spec);
		_icon.y = -_DROP_HEIGHT;
		if (anchorMc != null) anchorMc.addChild(_icon);
	}

	public bool m_bAnimeEnd { get { return _frame >= _DROP_FRAME; } }
	public bool m_bEnd { get { return m_bAnimeEnd; } }

	public void control()
	{
		if (_icon == null || m_bAnimeEnd) return;
		_frame++;
		_icon.y = -_DROP_HEIGHT * (_DROP_FRAME - _frame) / _DROP_FRAME;
	}

	public void release()
	{
		if (_icon != null) {
			_icon.Release();
			_icon = null;
		}
	}
}
