/// <summary>
/// Stands in for the missing lot drawing (HomeMonsterIcon, SkillMajingiri), on the game's global
/// random generator.
/// </summary>
public static class LotUtil
{
	/// <summary>
	/// Draws 0 to total-1 and returns the index of the entry the draw falls in, taking the entries'
	/// odds one after another; past them all, the lot's default. Example: odds {80, 10} of 100 give 0
	/// for a draw under 80, 1 under 90, else the default.
	/// </summary>
	public static int decideByLot(LotInfo lot)
	{
		int draw = ZnRandom.globalInstance().getRange16(0, lot.m_total - 1);
		int sum = 0;
		for (int i = 0; i < lot.m_aProb.Count; i++)
		{
			sum += AScomp.toInt(lot.m_aProb[i]);
			if (draw < sum)
			{
				return i;
			}
		}
		return lot.m_default;
	}

	/// <summary>
	/// True with the given chance in percent.
	/// </summary>
	public static bool lotIntPercentage(int percent)
	{
		return ZnRandom.globalInstance().getRange16(0, 99) < percent;
	}
}
