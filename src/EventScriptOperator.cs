/// <summary>
/// Stands in for the missing operator table of the event script byte code: one byte each, read by
/// EventScriptByteCode.readObject. C_INT, C_WRD, C_STR and C_OBJ carry an operand after the byte
/// (DWORD, WORD, WORD length + UTF-8, BYTE kind + WORD register index); the others stand alone.
/// </summary>
public static class EventScriptOperator
{
	public const int L_END		= 0;	//!< 式の終わり
	public const int C_INT		= 1;	//!< 整数リテラル(DWORD)
	public const int C_WRD		= 2;	//!< 整数リテラル(WORD)
	public const int C_STR		= 3;	//!< 文字列リテラル
	public const int C_OBJ		= 4;	//!< レジスタ(0:整数 1:文字列)
	public const int C_MESSAGE	= 5;	//!< メッセージ連結
	public const int C_EXCALL	= 6;	//!< コマンド呼び出し
	public const int C_COMMA	= 7;
	public const int C_ASSIGN	= 8;
	public const int C_ADD		= 9;
	public const int C_SUB		= 10;
	public const int C_MUL		= 11;
	public const int C_DIV		= 12;
	public const int C_MOD		= 13;
	public const int C_AND		= 14;
	public const int C_OR		= 15;
	public const int C_XOR		= 16;
	public const int C_LNOT		= 17;
	public const int C_LAND		= 18;
	public const int C_LOR		= 19;
	public const int C_EQUAL	= 20;
	public const int C_UNEQUAL	= 21;
	public const int C_SMALLER	= 22;
	public const int C_BIGGER	= 23;
	public const int C_SMALLEREQ	= 24;
	public const int C_BIGGEREQ	= 25;
}
