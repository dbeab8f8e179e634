/// <summary>
/// Stands in for the missing world types of the briefings (ProfileEventBriefing): the briefing
/// kinds ParadeBriefing tells apart (TYPE_PARADE, TYPE_EVENT).
/// </summary>
public static class ProfileWorldBase
{
	public enum WORLD_TYPE
	{
		PARADE = ParadeBriefing.TYPE_PARADE,
		EVENT = ParadeBriefing.TYPE_EVENT,
	}
}
