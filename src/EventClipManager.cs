/*
 * Keeps the event's clips under one root Sprite, keyed by ids that makeClip hands out in
 * increasing order. Stacking order is by layer, then by creation, and it is rebuilt after every
 * creation or layer change. Timed moves, fades and colour changes are handed to each MCEventClip
 * and advance in control(), which also drives the vertical shake of the root. The is... queries
 * report completion and treat an unknown id as finished.
 */
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing clip manager of event scripts and adventure scenes: it loads the
/// scene's files, makes clips from their symbols on layers under one root, and moves, fades,
/// colours, masks and shakes them. The changes run in control() once a frame.
/// </summary>
public class EventClipManager
{
	//! moveClip の位置の基準
	public static class eBindBasePos
	{
		public const int TOP_LEFT = 0;
		public const int BOTTOM_LEFT = 1;
	}

	/// <summary>
	/// Every clip is added under this sprite, so setParent moves them all at once and the shake
	/// shifts them together.
	/// </summary>
	private Sprite _root = new Sprite();
	private Dictionary<int, MCEventClip> _aClip = new Dictionary<int, MCEventClip>();
	private List<string> _aResource = new List<string>();
	/// <summary>
	/// Ids are never reused, even after deleteClip, so a stale id finds nothing.
	/// </summary>
	private int _nextId = 0;
	private int _shakeFrame = 0;
	private int _shakePattern = 0;

	public EventClipManager(DisplayObjectContainer parent)
	{
		setParent(parent);
	}

	public void setParent(DisplayObjectContainer parent)
	{
		// The root is detached first so it has at most one parent; a null parent leaves it
		// detached.
		if (_root.parent != null) _root.parent.removeChild(_root);
		if (parent != null) parent.addChild(_root);
	}

	//==============================================================================
	// リソース
	//------------------------------------------------------------------------------
	public void loadResource(string path)
	{
		// The path is kept so that isLoadedResource with an empty path checks it too.
		_aResource.Add(path);
		ResourceManager.getInstance().load(path);
	}

	//! 空文字なら読み込みを頼んだものすべて
	public bool isLoadedResource(string path)
	{
		if (!string.IsNullOrEmpty(path)) return ResourceManager.getInstance().isLoaded(path);
		return ResourceManager.getInstance().isLoadedArray(_aResource);
	}

	//==============================================================================
	// クリップ
	//------------------------------------------------------------------------------
	//! ファイルのシンボルからクリップを作る(disp 0 なら非表示)。IDを返す
	public int makeClip(string fileName, string clipName, int x, int y, int layer, int disp)
	{
		MovieClip mc = ResourceManager.getInstance().createResource(clipName, fileName);
		// A missing symbol returns -1 and uses up no id.
		if (mc == null) return -1;
		mc.x = x;
		mc.y = y;
		mc.visible = (disp != 0);
		int id = _nextId++;
		_aClip[id] = new MCEventClip(id, mc, layer);
		_root.addChild(mc);
		// The new clip was added on top; the sort then moves it to its layer.
		_sortLayer();
		return id;
	}

	//! マスク用のクリップを作る
	public void setClipMaskContinuous(string fileName, string clipName, int x, int y, int layer, int disp)
	{
		makeClip(fileName, clipName, x, y, layer, disp);
	}

	public MCEventClip getClip(int id)
	{
		MCEventClip clip;
		return _aClip.TryGetValue(id, out clip) ? clip : null;
	}

	public void deleteClip(int id)
	{
		MCEventClip clip = getClip(id);
		if (clip == null) return;
		if (clip.m_mcObj.parent != null) clip.m_mcObj.parent.removeChild(clip.m_mcObj);
		_aClip.Remove(id);
	}

	public void setClipLayer(int id, int layer)
	{
		MCEventClip clip = getClip(id);
		if (clip == null) return;
		clip.m_layer = layer;
		_sortLayer();
	}

	private void _sortLayer()
	{
		List<MCEventClip> aClip = new List<MCEventClip>(_aClip.Values);
		// Example: clips id 0 on layer 2, id 1 on layer 1 and id 2 on layer 2 are re-added in the
		// order 1, 0, 2. This relies on addChild moving an existing child to the top, so id 2 ends
		// uppermost.
		aClip.Sort((a, b) => (a.m_layer != b.m_layer) ? a.m_layer.CompareTo(b.m_layer) : a.m_id.CompareTo(b.m_id));
		foreach (MCEventClip clip in aClip) {
			// A clip that is no longer under the root is not put back.
			if (clip.m_mcObj.parent == _root) _root.addChild(clip.m_mcObj);
		}
	}

	public void setClipDisp(int id, int disp)
	{
		MCEventClip clip = getClip(id);
		if (clip != null) clip.m_mcObj.visible = (disp != 0);
	}

	public void setClipPosition(int id, int x, int y)
	{
		moveClip(id, x, y, 0, 0);
	}

	public AsPoint getClipPosition(int id)
	{
		MCEventClip clip = getClip(id);
		return (clip != null) ? new AsPoint(clip.m_mcObj.x, clip.m_mcObj.y) : null;
	}

	public AsPoint getClipSize(int id)
	{
		MCEventClip clip = getClip(id);
		return (clip != null) ? new AsPoint(clip.m_mcObj.width, clip.m_mcObj.height) : null;
	}

	public void setClipScale(int id, float x, float y)
	{
		MCEventClip clip = getClip(id);
		if (clip == null) return;
		clip.m_mcObj.scaleX = x;
		clip.m_mcObj.scaleY = y;
	}

	public void moveClip(int id, int x, int y, int frame, int mode)
	{
		MCEventClip clip = getClip(id);
		if (clip != null) clip.move(x, y, frame, mode);
	}

	public bool isMovedClip(int id)
	{
		MCEventClip clip = getClip(id);
		// An unknown or deleted id counts as done, so a script waiting on it does not stall.
		return clip == null || clip.isMoved();
	}

	//! type 0:フェードイン 1:フェードアウト
	public void fadeClip(int id, int type, int frame)
	{
		MCEventClip clip = getClip(id);
		if (clip != null) clip.fade(type, frame);
	}

	public bool isFadedClip(int id)
	{
		MCEventClip clip = getClip(id);
		return clip == null || clip.isFaded();
	}

	public void setClipColor(int id, int r, int g, int b, int a, int frame)
	{
		MCEventClip clip = getClip(id);
		if (clip != null) clip.color(r, g, b, a, frame);
	}

	public bool isColoredClip(int id)
	{
		MCEventClip clip = getClip(id);
		return clip == null || clip.isColored();
	}

	//! ラベルから再生する(playmode 0:再生 それ以外:停止)
	public void setClipLabel(int id, string label, int playmode)
	{
		MCEventClip clip = getClip(id);
		if (clip == null) return;
		if (playmode == 0) {
			clip.m_mcObj.gotoAndPlay(label);
		} else {
			clip.m_mcObj.gotoAndStop(label);
		}
	}

	//! ラベルの再生が終わったか
	public bool isEndClip(int id, string cipher, string label)
	{
		MCEventClip clip = getClip(id);
		// Done when the clip is gone, has stopped, or has left the label.
		return clip == null || !clip.m_mcObj.isPlaying || clip.m_mcObj.currentLabel != label;
	}

	public void setClipMask(int id, int maskId)
	{
		MCEventClip clip = getClip(id);
		MCEventClip mask = getClip(maskId);
		// Both ids must exist, otherwise nothing changes.
		if (clip != null && mask != null) clip.m_mcObj.setMask(mask.m_mcObj);
	}

	public void deleteClipMask(int id)
	{
		MCEventClip clip = getClip(id);
		if (clip != null) clip.m_mcObj.setMask(null);
	}

	//! フィルターは描画しないので何もしない
	public void setClipFilter(int id, int level, string filterName)
	{
	}

	//==============================================================================
	// 画面振動
	//------------------------------------------------------------------------------
	public void startShake(int pattern, int second)
	{
		_shakePattern = pattern;
		// Seconds become frames through ASutil.FRAME_RATE; for example, 2 seconds at a rate of 30
		// gives 60 frames.
		_shakeFrame = second * ASutil.FRAME_RATE;
	}

	public bool isEndedShake()
	{
		return _shakeFrame <= 0;
	}

	public void control()
	{
		// Loops over a copy so the dictionary can change during the updates without breaking the
		// loop.
		foreach (MCEventClip clip in new List<MCEventClip>(_aClip.Values)) {
			clip.control();
		}
		if (_shakeFrame > 0) {
			_shakeFrame--;
			int width = _shakePattern + 1;
			// The offset swaps sign every frame and returns to 0 on the last one. With pattern 1
			// the width is 2, and from 60 frames the first frame leaves 59 (odd), so y is -2; then
			// +2, and so on.
			_root.y = (_shakeFrame == 0) ? 0 : ((_shakeFrame % 2 == 0) ? width : -width);
		}
	}
}
