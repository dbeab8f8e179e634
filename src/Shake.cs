/// <summary>
/// Shakes the registered sprites by writing offsets from a fixed decaying table, scaled by size,
/// into their x and/or y on each control() call while the step is 1. start() selects the axes with
/// mode bits: 1 for x, 2 for y and 4 for loop. If neither axis bit is set it stops at once. Without
/// the loop bit, the run ends after the table's eleven entries, and stop() returns every registered
/// sprite to 0,0. For example, size 3 produces 15, -15, 12, -12 and so on down to 0. The loop
/// iterates over a copy of the layer list.
/// </summary>
public class Shake
{
	public const int SHAKE_NONE = 0;
	public const int SHAKE_PROCESS = 1;
	public const int SHAKEMODE_X = 1;
	public const int SHAKEMODE_Y = 2;
	public const int SHAKEMODE_LOOP = 4;
	protected System.Collections.ArrayList _aLayer;
	protected int _shakeStep;
	protected int _shakeCount;
	protected int _shakeCountMax;
	protected int _shakeMode;
	protected int _shakeMultiple;
	private System.Collections.ArrayList aShakeTable = new System.Collections.ArrayList(new int[]
	{
		5,
		-5,
		4,
		-4,
		3,
		-3,
		2,
		-2,
		1,
		-1,
		0
	});
	public Shake()
	{
		_aLayer = new System.Collections.ArrayList();
	}
	public void release()
	{
		_aLayer = null;
	}
	public void control()
	{
		int shakeStep = _shakeStep;
		if (shakeStep == 1)
		{
			_execShake();
		}
	}
	public void addLayer(pumpkin.display.Sprite layer)
	{
		_aLayer.Add(layer);
	}
	public void start(int size, int mode)
	{
		_shakeStep = 1;
		_shakeCount = 0;
		_shakeCountMax = aShakeTable.Count;
		_shakeMode = mode;
		_shakeMultiple = size;
		if ((_shakeMode & 3) == 0)
		{
			stop();
		}
	}
	public void stop()
	{
		_shakeStep = 0;
		foreach (pumpkin.display.Sprite sprite in _aLayer)
		{
			sprite.x = 0f;
			sprite.y = 0f;
		}
	}
	public int m_shakeStep
	{
		get
		{
			return _shakeStep;
		}
	}
	protected void _execShake()
	{
		float offset = AScomp.toFloat(AScomp.toInt(aShakeTable[_shakeCount]) * _shakeMultiple);
		System.Collections.ArrayList layers = _aLayer.Clone() as System.Collections.ArrayList;
		foreach (pumpkin.display.Sprite sprite in layers)
		{
			if ((_shakeMode & 1) != 0)
			{
				sprite.x = offset;
			}
			if ((_shakeMode & 2) != 0)
			{
				sprite.y = offset;
			}
		}
		_shakeCount++;
		if (_shakeCount >= _shakeCountMax)
		{
			if ((_shakeMode & 4) != 0)
			{
				_shakeCount = 0;
			}
			else
			{
				stop();
			}
		}
	}
}
