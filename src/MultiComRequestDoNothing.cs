/** DoNothing通信 */
public class MultiComRequestDoNothing : MultiComBase {

	public const string LABEL_UNIQUE_ID = "0";

	/// <summary>
	/// Carries only a unique id under key "0", in the SLAVE direction.
	/// </summary>
	public MultiComRequestDoNothing( int uniqueId ) : base( COM.REQUEST_DO_NOTHING, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID ] = uniqueId;
	}
}
