/// <summary>
/// 再開データの表の種類 (保存名は MultiBattleResumeDataKeyHelper.toStringEx)
/// </summary>
public enum MultiBattleResumeDataKey
{
	VERSION_KEY,
	ROOM_DATA,
	PLAYER,
	ACTION_DELAY_BONUS,
}
