/*
 * Stores per-species damage multipliers from server data and applies them to player-side attacks
 * on enemies. createSlayerMonster turns the aSlayerMonster list into parallel id and ratio lists
 * for the constructor. The constructor fills a lookup dictionary and a second copy that holds the
 * ratios as text for display.
 */
using System.Collections.Generic;

public class SlayerMonsterParam : ISlayerMonster
{
	public Dictionary<int /*species*/, string /*ratio*/> m_dispMonsIdPerDic {
		get;
		private set;
	}
	
	private Dictionary<int /*species*/, int /*ratio*/> m_monsIdPerDic {
		get;
		set;
	}
	
	public SlayerMonsterParam(List<int> listSpeciesId, List<int> listRatio)
	{
		m_monsIdPerDic = new Dictionary<int, int>();
		
		// The lists pair by index, so listRatio needs at least as many entries; a repeated species
		// id makes Dictionary.Add throw.
		for(int i = 0; i < listSpeciesId.Count; ++i)
		{
			m_monsIdPerDic.Add( listSpeciesId[i], listRatio[i] );
		}
		
		Dictionary<int, string> dic = new Dictionary<int, string>();
		
		List<int> speciesIdList = new List<int>( m_monsIdPerDic.Keys );
		speciesIdList.ForEach(
			(int speciesId) => 
			{
				dic.Add(speciesId, m_monsIdPerDic[speciesId].ToString() );
			}
		);
		
		m_dispMonsIdPerDic = dic;
	}
	
	/// <summary>
	/// システム通信データを元に、スレイヤー情報を作成する
	/// </summary>
	public static ISlayerMonster createSlayerMonster(System.Collections.Hashtable netObject)
	{
		List<int> listSpeciesId = new List<int>();
		List<int> listRatio = new List<int>();
		
		// A missing or null entry gives empty lists, and calcSlayerDamage then leaves all damage
		// unchanged.
		if( netObject.ContainsKey("aSlayerMonster") && netObject["aSlayerMonster"] != null )
		{
			System.Collections.ArrayList aSMInfo = netObject["aSlayerMonster"] as System.Collections.ArrayList;
			foreach( System.Collections.Hashtable info in aSMInfo )
			{
				listSpeciesId.Add( AScomp.toInt(info["speciesId"]) );
				listRatio.Add( AScomp.toInt(info["ratio"]) );
			}
		}
		
		return new SlayerMonsterParam( listSpeciesId, listRatio );
	}
	
	public DamageInfo calcSlayerDamage(DamageInfo damageInfo, BattleMonster attack, BattleMonster defense)
	{
		// ダンジョンの敵キャラ以外には影響しない
		if( ! attack.m_bDivPlayer || ! defense.m_bDivEnemy )
		{
			return damageInfo;
		}
		
		// 倍率チェック
		if( ! m_monsIdPerDic.ContainsKey(attack.m_profMons.m_speciesId))
		{
			return damageInfo;
		}
		
		// Keyed by the attacker's species. For example, damage 120 with ratio 3 becomes 360, and
		// the ratio is also recorded on damageInfo.
		int ratio = m_monsIdPerDic[attack.m_profMons.m_speciesId];
		damageInfo.m_slayerDamageRatio = ratio;
		
		// 倍率を乗算
		damageInfo.m_value = (int)UnityEngine.Mathf.CeilToInt((float)damageInfo.m_value * (float)ratio);
		
		return damageInfo;
	}
}
