/// <summary>
/// Stand-in for the game's missing table of praise kinds (SkillHitResult.m_praise): -1 means no
/// praise, as SkillHitResult starts.
/// </summary>
public static class PARAISE
{
	public const int NONE = -1;
}
