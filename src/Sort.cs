/// <summary>
/// Stands in for the missing numeric comparisons of the sorts (PlayerProfileTitle,
/// MonsterSynthesizeProcess, SkillSynthesizeDirectBase): the value each element gives is compared
/// as a number; the result is above 0 when a goes after b.
/// </summary>
public static class Sort
{
	public delegate object ValueFunc(object x);

	//! 昇順. a の値が大きければ正.
	public static int CheckNUMERIC(object a, object b, ValueFunc getValue)
	{
		return AScomp.toDouble(getValue(a)).CompareTo(AScomp.toDouble(getValue(b)));
	}

	//! 降順. a の値が小さければ正.
	public static int CheckNUMERIC_DESC(object a, object b, ValueFunc getValue)
	{
		return -CheckNUMERIC(a, b, getValue);
	}
}
