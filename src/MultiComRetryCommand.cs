/// <summary>
/// Retry-command message carrying a unique id and a retry count, sent in the SLAVE direction.
/// </summary>
public class MultiComRetryCommand : MultiComBase {
	public const string LABEL_UNIQUE_ID     = "0";
	public const string LABEL_RETRY_COUNT   = "1";

	public MultiComRetryCommand( int uniqueId, int retryCount ) : base( COM.RETRY_COMMAND, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID    ] = uniqueId;
		_param[ LABEL_RETRY_COUNT  ] = retryCount;
	}
}
