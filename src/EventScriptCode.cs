/// <summary>
/// Stands in for the missing layout constants of the event script byte code. The header is one
/// DWORD: the offset of the sound effect table (WORD count, then WORD ids), 0 when there is none.
/// The commands start right after it.
/// </summary>
public static class EventScriptCode
{
	public const int B_SE_TABLE	= 0;	//!< SEテーブルのオフセット
	public const int B_START_PC	= 4;	//!< 実行開始位置
}
