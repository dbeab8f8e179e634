/*
 * WipeOut places a black cover at a point and grows it from scale 0 to 1 over the given number of
 * Control calls; WipeIn shrinks it back to 0 and then removes it. Control must be called each
 * frame for either to finish.
 */
using System;
using UnityEngine;
using pumpkin.display;

/// <summary>
/// 画面切り替えのワイプ。WipeOut で指定位置から覆いを広げて画面を隠し、WipeIn で覆いを縮めて見せる。
/// 動き終わりにコールバックを呼ぶ。
/// </summary>
public class WipeInOut
{
	private Sprite _parent;
	private Sprite _cover;
	private int _frame;
	private int _count;
	private bool _bOut;
	private Action _cbEnd;

	public WipeInOut(Sprite parent)
	{
		_parent = parent;
	}

	public void WipeOut(int frame, AsPoint pos, Action cbEnd = null)
	{
		if (_cover == null) {
			_cover = new Sprite();
			// The rectangle spans twice the screen in each direction around the cover's origin, so
			// at full scale it hides the screen from any on-screen point.
			_cover.graphics.drawSolidRectangle(Color.black, -Config.SCREEN_WIDTH, -Config.SCREEN_HEIGHT, Config.SCREEN_WIDTH * 2, Config.SCREEN_HEIGHT * 2);
			_parent.addChild(_cover);
		}
		_cover.x = pos.x;
		_cover.y = pos.y;
		_bOut = true;
		_start(frame, cbEnd);
	}

	public void WipeIn(int frame, Action cbEnd = null)
	{
		if (_cover == null) {
			if (cbEnd != null) cbEnd();
			return;
		}
		_bOut = false;
		_start(frame, cbEnd);
	}

	//! 覆いきっている
	public bool IsWipeShow()
	{
		return _cover != null && _bOut && _count == 0;
	}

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

	private void _start(int frame, Action cbEnd)
	{
		_cbEnd = cbEnd;
		_frame = _count = Math.Max(frame, 0);
		_update();
	}

	private void _update()
	{
		// With frame 4, _start gives rate 0, then Control gives 0.25, 0.5, 0.75 and 1; frame 0
		// ends at once inside _start.
		float rate = (_frame == 0) ? 1f : 1f - (float)_count / _frame;
		float scale = _bOut ? rate : 1f - rate;
		_cover.scaleX = _cover.scaleY = scale;
		if (_count > 0) return;
		if (!_bOut) {
			_parent.removeChild(_cover);
			_cover = null;
		}
		// The callback is cleared before it runs, so a callback that starts another wipe keeps its
		// own.
		Action cb = _cbEnd;
		_cbEnd = null;
		if (cb != null) cb();
	}
}
