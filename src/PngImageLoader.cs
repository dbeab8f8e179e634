using pumpkin.display;
using UnityEngine;

/// <summary>
/// PNG画像の読み込み表示
/// Written from its callers (icons, banners, stamps): a sprite that loads one PNG, a file of
/// the resources or an http(s) URL, and calls cbLoaded once it is in. setIconSize scales it to
/// a square of that size and setIconCenter puts its centre on the sprite's origin. The PNG is
/// not drawn here (the display library draws nothing).
/// </summary>
public class PngImageLoader : Sprite {
	public delegate void CallbackFunc(PngImageLoader loader);

	private const float _DEFAULT_SIZE = 128f;	// アイコン画像の大きさ

	private string _path;
	private CallbackFunc _cbLoaded;
	private WWW _www;
	private byte[] _bytes;
	private bool _bLoaded;
	private bool _bReleased;
	private bool _bCenter;
	private Sprite _imageSpr = new Sprite();

	public PngImageLoader(string path, CallbackFunc cbLoaded = null, DisplayObjectContainer accessParent = null) {
		_path = path;
		_cbLoaded = cbLoaded;
		addChild(_imageSpr);
		if (path.StartsWith("http://") || path.StartsWith("https://")) {
			_www = new WWW(path);
			ASutil.GetMainDriver().AddDelayExec(_checkWww);
		} else {
			ResourceManager.getInstance().load(path, _onLoaded, _onLoaded);
		}
	}

	public string m_filePath { get { return _path; } }
	public bool m_bLoaded { get { return _bLoaded; } }
	public byte[] m_bytes { get { return _bytes; } }

	public void release() {
		_bReleased = true;
		_cbLoaded = null;
		if (_www != null) {
			_www.Dispose();
			_www = null;
		}
		if (parent != null) parent.removeChild(this);
	}

	public void setIconSize(int size) {
		_imageSpr.scaleX = _imageSpr.scaleY = size / _DEFAULT_SIZE;
		_layout();
	}

	public void setIconCenter() {
		_bCenter = true;
		_layout();
	}

	private void _layout() {
		float offset = _bCenter ? -_DEFAULT_SIZE * _imageSpr.scaleX * 0.5f : 0f;
		_imageSpr.x = _imageSpr.y = offset;
	}

	private bool _checkWww() {
		if (_bReleased) return true;
		if (!_www.isDone) return false;
		_bytes = _www.error == null ? _www.bytes : null;
		_loaded();
		return true;
	}

	private void _onLoaded(ResourceManager.IResourceLoader loader) {
		if (_bReleased) return;
		_bytes = loader.m_bytes;
		_loaded();
	}

	private void _loaded() {
		_bLoaded = true;
		if (_cbLoaded != null) _cbLoaded(this);
	}
}
