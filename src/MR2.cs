/// <summary>
/// 音のデータ番号 (タイトルなどで使うもの)。
/// </summary>
public static class MR2
{
	public enum BgmList
	{
		R_BGM_003 = 3,
	}
	public enum MeList
	{
		PLAYER_LV_UP = 1,
	}
}
