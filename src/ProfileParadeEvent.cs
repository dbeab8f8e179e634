/// <summary>
/// パレードイベントの種類
/// Written from its callers: the parade type of an event briefing that makes it a boss event
/// (the home and area screens test the same value, 1, by hand).
/// </summary>
public class ProfileParadeEvent {
	public const int BOSS = 1;
}
