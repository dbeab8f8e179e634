using System.Collections;

/// <summary>
/// 図鑑のモンスター 1 体
/// Written from DetailMonsterView and ReferenceBookInfoSorter: the species' data (tribe, rank,
/// skill slots, default skills, traits, resists, notes) with what the player has done with it
/// (how many were beaten, whether one was scouted). m_id is the species id.
/// </summary>
public class ReferenceBookInfoMonster : ReferenceBookInfoBase
{
	public int m_tribe;
	public int m_rank;
	public int m_killNum;
	public bool m_bIsScout;
	public string m_trivia = string.Empty;
	public int m_skillSlotNum;
	public ArrayList m_aDefaultSkillId = new ArrayList();
	public ArrayList m_aDefaultSkillLv = new ArrayList();
	public ArrayList m_aTraitId = new ArrayList();
	public int m_latentTraitId;
	public ProfileMonsterSpecies.DispResistsInfo m_resistsInfo = new ProfileMonsterSpecies.DispResistsInfo();

	public override bool isMonster() { return true; }

	public ReferenceBookInfoMonster(ProfileMonsterSpecies species)
	{
		m_id = species.m_speciesId;
		m_number = species.m_referenceBookNum;
		m_name = species.m_name;
		m_kana = species.m_kana;
		m_tribe = species.m_tribe;
		m_rank = species.m_rank;
		m_trivia = species.m_trivia;
		m_skillSlotNum = MonsterCommon.getNumSkillSlotByRank(species.m_rank);
		if (species.m_aDefaultSkillIds != null) m_aDefaultSkillId = species.m_aDefaultSkillIds;
		if (species.m_aDefaultSkillLvs != null) m_aDefaultSkillLv = species.m_aDefaultSkillLvs;
		if (species.m_aTraitId != null) m_aTraitId = species.m_aTraitId;
		m_latentTraitId = species.m_latentTraitId;
		m_resistsInfo = species.getDispResists(species.m_aResistVal);
	}
}
