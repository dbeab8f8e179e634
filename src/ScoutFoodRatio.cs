/// <summary>
/// お肉の効き目の、モンスターの階級ごとの倍率
/// Written from ScoutMonster, which reads it by the monster's rank (ConstDefine.MONS_RANK_F to
/// MONS_RANK_SSS). The master table is not here: every rank takes the meat's own rate.
/// </summary>
public static class ScoutFoodRatio
{
	public static readonly float[] aScoutFoodRatio = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
}
