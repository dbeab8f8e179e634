/// <summary>
/// Stand-in for the engine side screen capture (Raster): drawing does not happen in this build, so
/// a requested capture is a blank texture of the screen's size; the frame buffer skip flag is kept.
/// </summary>
public class ScreenCaptureManager
{
	private static ScreenCaptureManager _instance;
	private UnityEngine.Texture2D _texture;

	public bool m_bSkipFrameBufferRender { get; private set; }

	public static ScreenCaptureManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ScreenCaptureManager();
		}
		return _instance;
	}

	public void Request()
	{
		_texture = new UnityEngine.Texture2D(UnityEngine.Screen.width, UnityEngine.Screen.height);
	}

	public void SetSkipFrameBufferRender(bool bSkip)
	{
		m_bSkipFrameBufferRender = bSkip;
	}

	public UnityEngine.Texture2D GetTexture2D()
	{
		return _texture;
	}
}
