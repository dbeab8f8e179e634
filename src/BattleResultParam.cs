using System.Collections;

/// <summary>
/// What a quest battle gathers for its result: the kills of every won encounter, the monsters
/// that escaped, the items and treasure boxes picked up, the items used, the gold, the monsters
/// caught and the last encounter reached. _createSendParam sends it to the server.
/// </summary>
public class BattleResultParam
{
	public int m_gold;
	public int m_catchCount;
	public int m_encountIdx;
	public ArrayList m_aItemList = new ArrayList();			// ItemInfo
	public ArrayList m_aFieldTreasureBox = new ArrayList();	// ItemInfo
	public ArrayList m_aUseItem = new ArrayList();			// 使ったアイテムの id
	public ArrayList m_aEscapeMonster = new ArrayList();	// BattleMonsterInfo
	protected ArrayList _aMonsKillInfo = new ArrayList();	// BjMonsKillInfo
	protected ArrayList _aItemEffect = new ArrayList();		// コース中のアイテム効果

	public void release()
	{
		foreach (BjMonsKillInfo info in _aMonsKillInfo) {
			info.release();
		}
		_aMonsKillInfo.Clear();
	}

	// 一戦分の撃破情報を足す
	public void addMonsKillInfo(ArrayList aKillInfo)
	{
		_aMonsKillInfo.AddRange(aKillInfo);
	}

	// 倒したモンスターの ProfileMonster
	public ArrayList getKillMonsterArray()
	{
		ArrayList list = new ArrayList();
		foreach (BjMonsKillInfo info in _aMonsKillInfo) {
			list.Add(info.m_profMons);
		}
		return list;
	}

	public ArrayList getNetMonsKillInfoAry()
	{
		ArrayList list = new ArrayList();
		foreach (BjMonsKillInfo info in _aMonsKillInfo) {
			list.Add(info.getNetMonsKillInfo());
		}
		return list;
	}

	public ArrayList getNetCourceItemEffectAry()
	{
		return new ArrayList(_aItemEffect);
	}
}
