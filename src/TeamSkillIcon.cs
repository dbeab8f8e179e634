/// <summary>
/// The icon of the team's skill; BattleTeamSkillIcon shows it in battle from this swf.
/// </summary>
public static class TeamSkillIcon
{
	public const string SWF_RESOURCE_PATH = "UserInterface/UI_TeamSkillIcon.swf";
}
