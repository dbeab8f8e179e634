/// <summary>
/// 中断からの再開の種類 (ProfileSystem.m_resumeType)。PARADE_HOST はホストとして中断した協力対戦
/// </summary>
public static class ResumeType
{
	public const int PARADE_HOST = 17;
}
