using pumpkin.display;

/// <summary>
/// Stands in for the missing caption that names the area when the party comes into another world
/// or area: its image's clip is shown for a while (Control turns false when it has gone).
/// setPrevWorldArea records where the party was, and diffWorldArea tells whether that differs.
/// </summary>
public class AreaNameCaption : Sprite
{
	private static readonly int _DISP_FRAME = ASutil.Calc15FrameRateTo(30);

	private static int _prevWorldId = -1;
	private static int _prevAreaId = -1;

	private string _imageName;
	private MovieClip _captionMc;
	private int _count;

	public static void setPrevWorldArea(int worldId, int areaId)
	{
		_prevWorldId = worldId;
		_prevAreaId = areaId;
	}

	public static bool diffWorldArea(int worldId, int areaId)
	{
		return worldId != _prevWorldId || areaId != _prevAreaId;
	}

	public AreaNameCaption(string imageName)
	{
		_imageName = imageName;
	}

	//! 表示を始める (画像が無ければすぐ終わる)
	public void start()
	{
		setPrevWorldArea(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId);
		if (string.IsNullOrEmpty(_imageName)) return;
		_captionMc = ResourceManager.getInstance().createResource("areaNameMc", _imageName);
		addChild(_captionMc);
		ZnUtils.playLabel(_captionMc, "in");
		_count = _DISP_FRAME;
	}

	//! 表示中は true
	public bool Control()
	{
		if (_count > 0) _count -= ASutil.GetProgressFrame();
		return _count > 0;
	}

	public void Release()
	{
		ZnUtils.removeParent(_captionMc);
		_captionMc = null;
	}
}
