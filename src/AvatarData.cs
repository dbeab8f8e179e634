/// <summary>
/// 話し手の窓 (CharaWnd) に出す顔のID
/// </summary>
public static class AvatarData
{
	public const int PATTERN_ID_PROF_745 = 745;
}
