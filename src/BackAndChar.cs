using System.Collections;
using pumpkin.display;

/// <summary>
/// Stands in for the missing background-and-character view of the facility screens (InnMenu,
/// MultiShopMenu): a background clip and a character clip at a point, faded in and out together
/// over a number of frames (the black mask image covers them while faded out). m_bEnd is true once
/// a fade out has finished. The owner runs control() each frame.
/// </summary>
public class BackAndChar
{
	private const string _MASK_FILE_PATH = "Event/Bg/mask.png";

	private Sprite _base;
	private MovieClip _backMc;
	private MovieClip _charMc;
	private int _fadeFrame;
	private int _frame;
	private bool _bFadeIn;
	private bool _bFading;
	private bool _bEnd;
	private ZnCallback.DefaultCallback _cbFadeEnd;

	public bool m_bEnd { get { return _bEnd; } }

	public static string getMaskFilePath()
	{
		return _MASK_FILE_PATH;
	}

	public static ArrayList getRegistFileNameArray()
	{
		return new ArrayList { _MASK_FILE_PATH };
	}

	public BackAndChar(DisplayObjectContainer parent)
	{
		_base = new Sprite();
		_base.alpha = 0.0f;
		parent.addChild(_base);
	}

	public void release()
	{
		ZnUtils.removeParent(_base);
		_base = null;
		_backMc = null;
		_charMc = null;
		_cbFadeEnd = null;
	}

	public void setBack(string swfPath)
	{
		ZnUtils.removeParent(_backMc);
		_backMc = ResourceManager.getInstance().createResource("BackMc", swfPath);
		_base.addChildAt(_backMc, 0);
	}

	/// <param name="label">The character's first label ("_normal" when null).</param>
	/// <param name="bFlip">Turns the character to face right.</param>
	public void setChar(string swfPath, AsPoint pos, string label = null, bool bFlip = false)
	{
		ZnUtils.removeParent(_charMc);
		_charMc = ResourceManager.getInstance().createResource("CharMc", swfPath);
		_charMc.x = pos.x;
		_charMc.y = pos.y;
		if (bFlip)
		{
			_charMc.scaleX = -_charMc.scaleX;
		}
		_base.addChild(_charMc);
		setCharLabel(label != null ? label : "_normal");
	}

	public void setCharLabel(string label)
	{
		if (_charMc != null)
		{
			ZnUtils.StopLabel(_charMc, label);
		}
	}

	public void startFadeIn(int frame, ZnCallback.DefaultCallback cbEnd = null)
	{
		_startFade(true, frame, cbEnd);
	}

	public void startFadeOut(int frame, ZnCallback.DefaultCallback cbEnd = null)
	{
		_startFade(false, frame, cbEnd);
	}

	private void _startFade(bool bIn, int frame, ZnCallback.DefaultCallback cbEnd)
	{
		_bFadeIn = bIn;
		_fadeFrame = System.Math.Max(1, frame);
		_frame = 0;
		_bFading = true;
		_bEnd = false;
		_cbFadeEnd = cbEnd;
	}

	public void control()
	{
		if (!_bFading || _base == null)
		{
			return;
		}
		_frame += ASutil.GetProgressFrame();
		float ratio = System.Math.Min(1.0f, (float)_frame / _fadeFrame);
		_base.alpha = _bFadeIn ? ratio : 1.0f - ratio;
		if (ratio < 1.0f)
		{
			return;
		}
		_bFading = false;
		_bEnd = !_bFadeIn;
		ZnCallback.DefaultCallback cb = _cbFadeEnd;
		_cbFadeEnd = null;
		if (cb != null)
		{
			cb();
		}
	}
}
