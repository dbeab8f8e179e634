/*
 * Plain data holder for a battle monster; m_profSpecies fetches species data from the manager on
 * every read.
 */
using UnityEngine;

public class BattleMonsterInfo
{
	// 通常初期化
	public BattleMonsterInfo()
	{
	}

	public ProfileMonsterSpecies m_profSpecies	{get{return ProfileMonsterSpeciesManager.getInstance().getSpeciesData(m_speciesId);}}

	public int		m_speciesId;
	public int		m_uniqueId;

	// モンスター生成モード
	public bool		m_bBoss;
	public int		m_level;
	public int		m_exp;
}
