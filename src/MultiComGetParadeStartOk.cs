/*
 * Parade-start acknowledgement holding an unsigned random seed and an emote id list, both stored
 * as given.
 */
using System.Collections;

public class MultiComGetParadeStartOk : MultiComBase {
	public const string LABEL_RANDOM_SEED   = "0";
	public const string LABEL_EMOTE_ID_LIST = "1";

	public MultiComGetParadeStartOk( uint rSeed, ArrayList aEmoteId ) : base( COM.GET_PARADE_START_OK, SEND.SLAVE )
	{
		_param[ LABEL_RANDOM_SEED   ] = rSeed;
		_param[ LABEL_EMOTE_ID_LIST ] = aEmoteId;
	}
}
