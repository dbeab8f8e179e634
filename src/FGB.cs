/// <summary>
/// Indexes of the three clips of an EffectFbg: in front of the monster, behind it, and on the
/// ground under it.
/// </summary>
public static class FGB
{
	public const int FRNT = 0;
	public const int BACK = 1;
	public const int FG = 2;
	public const int NUM = 3;
}
