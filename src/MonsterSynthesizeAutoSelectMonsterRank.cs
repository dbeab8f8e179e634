/// <summary>
/// おまかせ選択で選べるモンスターの階級
/// Written from its callers (the auto-select config, rank extractor and windows): the values are the
/// profile's rank numbers (ConstDefine.MONS_RANK_*), since the rank extractor casts m_rank to it.
/// </summary>
public enum MonsterSynthesizeAutoSelectMonsterRank
{
	D	= ConstDefine.MONS_RANK_D,
	C	= ConstDefine.MONS_RANK_C,
	B	= ConstDefine.MONS_RANK_B,
	A	= ConstDefine.MONS_RANK_A,
	S	= ConstDefine.MONS_RANK_S,
	SS	= ConstDefine.MONS_RANK_SS,
	SSS	= ConstDefine.MONS_RANK_SSS,
}
