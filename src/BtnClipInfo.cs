using pumpkin.display;

/// <summary>
/// A button of a window (InOutWnd): its id, the clip that becomes the button, and a value the
/// caller keeps with it.
/// </summary>
public class BtnClipInfo
{
	public int id;
	public MovieClip mc;
	public object param;

	public BtnClipInfo(int id, MovieClip mc, object param)
	{
		this.id = id;
		this.mc = mc;
		this.param = param;
	}

	public BtnClipInfo Clone()
	{
		return new BtnClipInfo(id, mc, param);
	}
}
