/*
 * Keeps at most one cover on parent and moves its alpha one step per Control call. FadeOut
 * replaces any cover with a new one, either a screen-sized solid rectangle or the given object,
 * and raises its alpha to 1 over frame calls. FadeIn lowers the current cover and removes it when
 * done. A frame count of 0 or less reaches the end state at once.
 */
using UnityEngine;
using pumpkin.display;

/// <summary>
/// 画面全体のフェード。FadeOut で覆いを 0 から不透明に、FadeIn で不透明から消す。
/// 覆いは黒か白の矩形、または渡された表示物。
/// </summary>
public class Fade
{
	public enum FadeType { Black, White }

	private Sprite _parent;
	private DisplayObject _cover;
	private int _frame;
	private int _count;
	private bool _bOut;

	//! alpha が 0 より大きければ、その濃さの黒で覆った状態から始める
	public Fade(Sprite parent, float alpha = 0f)
	{
		_parent = parent;
		if (alpha > 0f) {
			// FadeOut(0) makes a fully opaque black cover right away, and the next line then sets
			// the starting alpha.
			FadeOut(0);
			_cover.alpha = alpha;
		}
	}

	public void FadeInitialize(int frame)
	{
		_removeCover();
		// Drops the cover at once with no fade, and zeroes both counters so IsStop becomes true.
		_frame = _count = 0;
	}

	public void FadeOut(int frame, FadeType type = FadeType.Black, DisplayObject displayObject = null)
	{
		_removeCover();
		if (displayObject == null) {
			Sprite spr = new Sprite();
			spr.graphics.drawSolidRectangle(type == FadeType.White ? Color.white : Color.black, 0, 0, Config.SCREEN_WIDTH, Config.SCREEN_HEIGHT);
			displayObject = spr;
		}
		_cover = displayObject;
		_parent.addChild(_cover);
		_bOut = true;
		_frame = _count = System.Math.Max(frame, 0);
		_update();
	}

	public void FadeIn(int frame)
	{
		// With no cover there is nothing to fade, so the call changes nothing.
		if (_cover == null) return;
		_bOut = false;
		_frame = _count = System.Math.Max(frame, 0);
		_update();
	}

	public void release()
	{
		_removeCover();
	}

	//! 覆いきっている
	public bool IsFadeShow()
	{
		return _cover != null && _bOut && _count == 0;
	}

	//! 動いていない
	public bool IsStop()
	{
		return _count == 0;
	}

	public void Control()
	{
		if (_count > 0) {
			_count--;
			_update();
		}
	}

	private void _update()
	{
		if (_cover == null) return;
		// Example: _frame 10 and _count 4 give rate 0.6, so alpha is 0.6 when fading out and 0.4
		// when fading in. _frame 0 gives rate 1, which is the end state.
		float rate = (_frame == 0) ? 1f : 1f - (float)_count / _frame;
		_cover.alpha = _bOut ? rate : 1f - rate;
		if (!_bOut && _count == 0) {
			_removeCover();
		}
	}

	private void _removeCover()
	{
		if (_cover != null && _cover.parent != null) {
			_cover.parent.removeChild(_cover);
		}
		_cover = null;
	}
}
