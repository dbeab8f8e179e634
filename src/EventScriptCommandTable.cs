/// <summary>
/// Stands in for the missing command table of the event script byte code: the control commands
/// that EventScriptVM runs itself (a command is a WORD). Any other code goes to the callbacks that
/// the script manager, the screens and the AI register (100 and up).
/// </summary>
public static class EventScriptCommandTable
{
	public const int CM_ENDFILE	= 1;	//!< 式を評価して捨てる
	public const int CM_COMBLK	= 2;	//!< 条件ブロック(次にCM_GOTO)
	public const int CM_GOTO	= 3;	//!< ジャンプ(DWORDアドレス)
	public const int CM_RETURN	= 4;	//!< 値を返して終了
	public const int CM_STOP	= 5;	//!< 終了
}
