/// <summary>
/// Result codes passed to error and connect callbacks; MultiSynchronizerController reports
/// SYNC_RES_NG on a synchronizer error and SYNC_RES_DISCONNECTED on a timeout.
/// </summary>
public class MultiNetworkId
{
	public const int			SYNC_RES_NONE				= 0;
	public const int			SYNC_RES_OK					= 10000;
	public const int			SYNC_RES_NG					= 10001;
	public const int			SYNC_RES_CONNECT_ERROR		= 10002;
	public const int			SYNC_RES_DISCONNECTED		= 10003;
	public const int			SYNC_RES_MAINTENANCE		= 10004;

	public const int			SYNC_RES_ROOM_NOT_FOUND		= 11001;
	public const int			SYNC_RES_ROOM_FULL			= 11002;
	public const int			SYNC_RES_ROOM_ALREADY_JOIN	= 11003;
}
