/** エスケープ通信 */
public class MultiComRequestEscape : MultiComBase {

	public const string LABEL_UNIQUE_ID = "0";

	/// <summary>
	/// Like the do-nothing request, it holds just a unique id under "0".
	/// </summary>
	public MultiComRequestEscape( int uniqueId ) : base( COM.REQUEST_ESCAPE, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID ] = uniqueId;
	}
}
