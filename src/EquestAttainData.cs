using System.Collections;

/// <summary>
/// Stands in for the missing attain condition of a quest phase: 0 hunt (EquestAttainHuntData),
/// 1 move (EquestAttainMoveData), 2 delivery (EquestAttainDeliveryData).
/// </summary>
public class EquestAttainData
{
	public const int ATTAIN_TYPE_HUNT = 0;
	public const int ATTAIN_TYPE_MOVE = 1;
	public const int ATTAIN_TYPE_DELIVERY = 2;

	public int m_attainType { get; protected set; }

	public static EquestAttainData create(Hashtable o)
	{
		int type = AScomp.toInt(o["type"]);
		switch (type) {
		case ATTAIN_TYPE_HUNT: return new EquestAttainHuntData(o);
		case ATTAIN_TYPE_MOVE: return new EquestAttainMoveData(o);
		case ATTAIN_TYPE_DELIVERY: return new EquestAttainDeliveryData(o);
		}
		EquestAttainData data = new EquestAttainData();
		data.m_attainType = type;
		return data;
	}
}
