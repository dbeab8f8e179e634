using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// Stands in for the missing carriage icon of the area map: the party's carriage (CarriageBase)
/// at a scale and position in a parent clip, with its motion and the avatar's icon and motion
/// that scripts change.
/// </summary>
public class CarriageIcon
{
	private CarriageBase _carriage = new CarriageBase();

	public float m_iconScale = 1f;
	public AsPoint m_pos = new AsPoint(0, 0);

	public bool m_bVisible
	{
		get { return _carriage.m_baseMc.visible; }
		set { _carriage.m_baseMc.visible = value; }
	}

	//! 画面に載っているか
	public bool m_bStage { get { return _carriage.m_baseMc.stage != null; } }
	public Rectangle m_globalRect { get { return _carriage.m_baseMc.getBounds(null); } }
	public float m_posY { get { return _carriage.m_baseMc.localToGlobal(new UnityEngine.Vector2()).y; } }

	public void setParent(DisplayObjectContainer parent)
	{
		parent.addChild(_carriage.m_baseMc);
	}

	public void setMotion(string label)
	{
		_carriage.setMotion(label);
	}

	//! 荷物の絵 (空なら元に戻す)
	public void changeIcon(string label)
	{
		ZnUtils.StopLabel(_carriage.m_baseMc, (label == string.Empty) ? "stop" : label);
	}

	//! 乗っているキャラクターの動き
	public void chagneIconAnime(string label)
	{
		_carriage.avaterMotion(label);
	}

	public void control()
	{
		_carriage.m_baseMc.scaleX = _carriage.m_baseMc.scaleY = m_iconScale;
		_carriage.m_baseMc.x = m_pos.x;
		_carriage.m_baseMc.y = m_pos.y;
		_carriage.control();
	}

	public void release()
	{
		_carriage.release();
	}
}
