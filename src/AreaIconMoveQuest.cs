/// <summary>
/// Stands in for the missing icon of a move or delivery quest: it stands at the camp the quest
/// leads to.
/// </summary>
public class AreaIconMoveQuest : AreaIconQuestBase
{
	public AreaIconMoveQuest(Equest quest, PriorityAreaMap priority, string symbolFile, QuestCallback cbInfo)
		: base(quest, priority, symbolFile, cbInfo)
	{
		EquestAttainData attain = quest.m_currentPhaseData.m_attainData;
		PlaceSpec spec = (attain is EquestAttainMoveData) ? (attain as EquestAttainMoveData).m_placeSpec : (attain as EquestAttainDeliveryData).m_placeSpec;
		m_orgPoint = MapManager.GetInstance().GetMapObjectPosition(AreaCamp.getNullName(spec.baseId));
	}
}
