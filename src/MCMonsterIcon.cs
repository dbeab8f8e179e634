using pumpkin.geom;

/// <summary>
/// Stands in for the missing icon form of the monster clip (MCMonsterIconProf, ScoutMonster): the
/// clip of MCMonster, which in icon mode (m_bIcon) is drawn to fit a square of m_iconSize; a
/// centred icon (m_bIconCenter) stands with its middle, not its feet, on the position.
/// </summary>
public class MCMonsterIcon : MCMonster
{
	protected float _iconSize = 64.0f;
	protected bool _bIconCenter;
	protected bool _bIcon;

	public virtual float m_iconSize
	{
		get { return _iconSize; }
		set
		{
			_iconSize = value;
			updateDrawScale();
		}
	}

	public virtual bool m_bIconCenter
	{
		get { return _bIconCenter; }
		set { _bIconCenter = value; }
	}

	public bool m_bIcon
	{
		get { return _bIcon; }
		set
		{
			_bIcon = value;
			updateDrawScale();
		}
	}

	//! アイコンなら枠に収まる大きさ.
	public override void updateDrawScale()
	{
		base.updateDrawScale();
		if (!_bIcon || _mcMons == null)
		{
			return;
		}
		Rectangle rect = _mcMons.getBounds(_mcMons);
		float size = System.Math.Max(rect.width, rect.height);
		if (size > 0.0f)
		{
			_drawScale = _iconSize / size;
		}
	}

	public override void draw()
	{
		base.draw();
		if (_bIcon && _bIconCenter)
		{
			_monsBase.y += _iconSize * 0.5f;
		}
	}
}
