/// <summary>
/// 受信データの値を変換する拡張 (AScomp と同じ変換)
/// </summary>
public static class ObjectConvertExtension
{
	/// <summary>
	/// Each extension forwards to the AScomp method of the same name, so o.toInt() equals
	/// AScomp.toInt(o).
	/// </summary>
	public static string toString( this object o ) { return AScomp.toString( o ); }
	public static int toInt( this object o ) { return AScomp.toInt( o ); }
	public static bool toBoolean( this object o ) { return AScomp.toBoolean( o ); }
}
