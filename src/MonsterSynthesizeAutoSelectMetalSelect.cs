/// <summary>
/// おまかせ選択でのメタル系モンスターの扱い
/// Written from its callers: the value is the saved id and the index of the "metalSelect{n}Btn"
/// button, in the order of the buttons' texts (2456 include, 2457 only, 2458 none).
/// </summary>
public enum MonsterSynthesizeAutoSelectMetalSelect
{
	INCLUDE	= 0,
	ONLY	= 1,
	NONE	= 2,
}
