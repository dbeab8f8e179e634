using UnityEngine;

/// <summary>
/// Stands in for the missing icon of a hunt quest: it stands halfway along the road where the
/// quest's monsters are to be hunted.
/// </summary>
public class AreaIconHuntQuest : AreaIconQuestBase
{
	public AreaIconHuntQuest(Equest quest, PriorityAreaMap priority, string symbolFile, QuestCallback cbInfo)
		: base(quest, priority, symbolFile, cbInfo)
	{
		FieldSpec spec = EquestManager.getInstance().getFieldSpec(quest);
		Vector3 from = MapManager.GetInstance().GetMapObjectPosition(AreaCamp.getNullName(spec.fromBase));
		Vector3 to = MapManager.GetInstance().GetMapObjectPosition(AreaCamp.getNullName(spec.toBase));
		m_orgPoint = (from + to) / 2f;
	}
}
