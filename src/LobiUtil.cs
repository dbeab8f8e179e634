/// <summary>
/// Stand-in for the bridge to the outside Lobi chat service (LobiContentView, MultiLobbyRoom),
/// which is not part of this build: opening the official community or the multiplayer group only
/// logs the request.
/// </summary>
public static class LobiUtil
{
	public static void OpenOfficialCommunity()
	{
		UnityEngine.Debug.Log("LobiUtil: open the official community");
	}

	public static void OpenOfficialMultiGroup()
	{
		UnityEngine.Debug.Log("LobiUtil: open the official multiplayer group");
	}
}
