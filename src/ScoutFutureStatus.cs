using System.Collections;

/// <summary>
/// スカウトしたモンスターの予想ステータス
/// Written from ScoutMonster, ExpeditionScoutData and ScoutStatus: the server's "futureStatus"
/// table. Without one (or without its level) there is no prediction and level stays -1.
/// </summary>
public class ScoutFutureStatus
{
	public int level = -1;
	public int Hp = -1;
	public int Mp = -1;
	public int Atk = -1;
	public int Def = -1;
	public int Agl = -1;
	public int Int = -1;

	public void setNetData(Hashtable data)
	{
		if (data == null) return;
		level	= _get(data, "level");
		Hp		= _get(data, "hp");
		Mp		= _get(data, "mp");
		Atk		= _get(data, "atk");
		Def		= _get(data, "def");
		Agl		= _get(data, "agl");
		Int		= _get(data, "int");
	}

	private static int _get(Hashtable data, string key)
	{
		return data.ContainsKey(key) ? AScomp.toInt(data[key]) : -1;
	}
}
