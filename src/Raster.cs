/*
 * Builds a horizontal wave distortion of a captured screen image. The image is sliced into one
 * strip per screen pixel row, each a bitmap on a layer under priority layer 1, and each strip is
 * shifted sideways by the sine of an angle that grows down the rows. control() must be called
 * every frame. A pending request spends that frame asking ScreenCaptureManager for a capture and
 * clears _capflag, so the next animating frame rebuilds the strips from the new texture. change()
 * blends amplitude and cycle toward targets over a frame count, accel() grows them without limit,
 * and release() detaches the layer.
 */
using System;

public class Raster
{
	public const int RASTER_NONE = 0;
	public const int RASTER_EXEC = 1;
	public const int RASTER_CHANGE = 2;
	public const int RASTER_ACCEL = 3;
	/// <summary>
	/// Holds one of the RASTER_* values; control() switches on the raw numbers 0 to 3, which match
	/// them.
	/// </summary>
	private int _phase;
	/// <summary>
	/// True once the strips have been built from the current capture; a new capture request clears
	/// it so the strips are rebuilt.
	/// </summary>
	private bool _capflag;
	/// <summary>
	/// When set, the next control() call only requests a capture and does not animate.
	/// </summary>
	private bool _reqflag;
	private bool _skipflag;
	private pumpkin.display.Sprite _layer;
	private pumpkin.display.Bitmap[] _lines;
	private float _now;
	private float _speed;
	private float _amp;
	private float _cycle;
	private float _nextAmp;
	private float _prevAmp;
	private float _nextCycle;
	private float _prevCycle;
	private int _frame;
	private int _totalFrame;
	private float _accelAmp;
	private float _accelCycle;
	public Raster()
	{
		_layer = new pumpkin.display.Sprite();
		((pumpkin.display.DisplayObjectContainer)ProcessMain.getInstance().getPriority(1)).addChild((pumpkin.display.DisplayObject)_layer);
		_speed = ASutil.Calc15FrameRateToFloat2(5f);
		_amp = 0f;
		_cycle = 1f;
		_now = 0f;
		_phase = 0;
		_capflag = false;
		_reqflag = false;
		_skipflag = false;
	}
	public void m_speed(float val)
	{
		_speed = val;
	}
	public void m_amp(float val)
	{
		_amp = val;
	}
	public void m_cycle(float val)
	{
		_cycle = val;
	}
	public void setParam(float amp, float cycle)
	{
		_amp = amp;
		_cycle = cycle;
	}
	/// <summary>
	/// Keeps the current values as the blend start and schedules a new capture, so the first
	/// control() after this call only captures. Phase 2 drops back to 1 once the blend is done, and
	/// the final values stay in place.
	/// </summary>
	public void change(float amp, float cycle, int frame)
	{
		_prevAmp = _amp;
		_prevCycle = _cycle;
		_nextAmp = amp;
		_nextCycle = cycle;
		_frame = 0;
		_totalFrame = frame;
		_reqflag = true;
		_skipflag = false;
		_phase = 2;
	}
	/// <summary>
	/// Has no end point: amp and cycle grow by these amounts per progress frame until another call
	/// changes the phase.
	/// </summary>
	public void accel(float amp, float cycle)
	{
		_accelAmp = amp;
		_accelCycle = cycle;
		_reqflag = true;
		_skipflag = false;
		_phase = 3;
	}
	public bool m_bChange()
	{
		return _phase == 2;
	}
	/// <summary>
	/// sw2 also tells the capture manager to skip frame buffer rendering while capturing;
	/// resumeSkip() undoes that only if it was set.
	/// </summary>
	public void setRequest(bool sw, bool sw2 = false)
	{
		_reqflag = sw;
		_skipflag = sw2;
	}
	public void resumeSkip()
	{
		if (_skipflag)
		{
			ScreenCaptureManager.GetInstance().SetSkipFrameBufferRender(false);
		}
		_skipflag = false;
	}
	public void release()
	{
		if (_layer != null && _layer.parent != null)
		{
			_layer.parent.removeChild(_layer);
		}
		_lines = null;
		_layer = null;
	}
	public void control()
	{
		// Nothing moves on a request frame; because _capflag is now false, the next update
		// rebuilds the strips from the fresh texture.
		if (_reqflag)
		{
			ScreenCaptureManager.GetInstance().Request();
			if (_skipflag)
			{
				ScreenCaptureManager.GetInstance().SetSkipFrameBufferRender(true);
			}
			_capflag = false;
			_reqflag = false;
			return;
		}
		switch (_phase)
		{
		case 0:
			break;
		case 1:
			_updateSprites();
			break;
		case 2:
			_frame += ASutil.GetProgressFrame();
			_cycle = Interpolate.GetF(0, _totalFrame, _prevCycle, _nextCycle, 0f, _frame);
			_amp = Interpolate.GetF(0, _totalFrame, _prevAmp, _nextAmp, 0f, _frame);
			// _frame can pass _totalFrame when more than one frame elapsed, so the test uses >=
			// instead of equality.
			if (_frame >= _totalFrame)
			{
				_phase = 1;
			}
			_updateSprites();
			break;
		case 3:
			_cycle += _accelCycle * (float)ASutil.GetProgressFrame();
			_amp += _accelAmp * (float)ASutil.GetProgressFrame();
			_updateSprites();
			break;
		}
	}
	private void _updateSprites()
	{
		if (!_capflag)
		{
			_makeSprites();
		}
		// The wave scrolls by _speed times the number of frames elapsed; for example, speed 2 with
		// a progress of 2 frames adds 4 degrees.
		_now += _speed * (float)ASutil.GetProgressFrame();
		float angle = _now;
		// Row i uses the angle _now plus (i+1)*_cycle degrees. For example, with _now 0, cycle 1
		// and amp 10, row 0 is at 1 degree, its offset is about 0.17, and its x is about -1024.17.
		for (int i = 0; i < _lines.Length; i++)
		{
			angle += _cycle;
			// Each strip is three stage widths wide. With zero adjust offsets, the base x of -1024
			// puts its middle third, which shows UV 0..1, on stage x 0..1024, and the sine offset
			// moves it left or right from there.
			double offset = Math.Sin((double)angle * 3.141592653589793 / 180.0) * (double)_amp;
			((pumpkin.display.DisplayObject)_lines[i]).x = -1024f - Convert.ToSingle(offset);
		}
	}
	private void _makeSprites()
	{
		// The material is created for this object and textured with the latest capture, so every
		// strip samples the same image.
		UnityEngine.Texture2D texture2D = ScreenCaptureManager.GetInstance().GetTexture2D();
		pumpkin.swf.TextureManager.MaterialReference materialReference = pumpkin.swf.TextureManager.instance.createDynamicMaterialReference(pumpkin.swf.TextureManager.baseBitmapShader, this);
		UnityEngine.Material material = materialReference.material;
		material.mainTexture = texture2D;
		float uvLeft = 0f;
		float uvTop = 0f;
		float uvRight = 1f;
		float uvBottom = 1f;
		float uvWidth = uvRight - uvLeft;
		float uvHeight = uvBottom - uvTop;
		float adjustX = ASutil.GetMainDriver().xAdjustPos / ASutil.GetMainDriver().StageScale;
		float adjustY = ASutil.GetMainDriver().yAdjustPos / ASutil.GetMainDriver().StageScale;
		// Widens the 1024x576 stage by the driver's adjust offsets divided by the stage scale, so
		// the strips also cover any border area.
		float stageLeft = 0f - adjustX;
		float stageTop = 0f - adjustY;
		float stageRight = Convert.ToSingle(1024) + adjustX;
		float stageBottom = Convert.ToSingle(576) + adjustY;
		float stageWidth = stageRight - stageLeft;
		float stageHeight = stageBottom - stageTop;
		int lineCount = UnityEngine.Screen.height;
		float lineCountF = Convert.ToSingle(lineCount);
		// The UV rect starts one texture width to the left and spans three widths, matching the
		// three-stage-width strip so that only its middle third shows the UV range 0..1.
		float x = uvLeft - uvWidth;
		float uvY = uvTop;
		float width = uvWidth + uvWidth * 2f;
		// Each row gets 1/lineCount of the texture height and of the stage height; for example,
		// Screen.height 720 with stageHeight 576 gives 0.8 stage units per strip.
		float uvLineHeight = uvHeight / lineCountF;
		float posX = stageLeft;
		float posY = stageTop;
		float width2 = stageWidth * 3f;
		float posLineHeight = stageHeight / lineCountF;
		// Strips from an earlier capture are removed first, so repeated captures do not stack
		// layers of bitmaps.
		if (_lines != null)
		{
			for (int i = 0; i < _lines.Length; i++)
			{
				((pumpkin.display.DisplayObjectContainer)_layer).removeChild((pumpkin.display.DisplayObject)_lines[i]);
			}
		}
		_lines = new pumpkin.display.Bitmap[lineCount];
		for (int i = 0; i < lineCount; i++)
		{
			_lines[i] = new pumpkin.display.Bitmap();
			UnityEngine.Rect bottomUV = new UnityEngine.Rect(x, uvY, width, uvLineHeight);
			UnityEngine.Rect uv = new UnityEngine.Rect(posX, posY, width2, posLineHeight);
			((pumpkin.display.Sprite)_lines[i]).graphics.drawRectUV(material, bottomUV, uv);
			((pumpkin.display.DisplayObjectContainer)_layer).addChild((pumpkin.display.DisplayObject)_lines[i]);
			uvY += uvLineHeight;
			posY += posLineHeight;
		}
		_capflag = true;
	}
}
