/*
 * Emote message. One constructor stores a unique id and an emote id for MASTER sending. The other
 * replaces the table with a shallow copy of a received one.
 */
using System.Collections;

public class MultiComEmote : MultiComBase {
	public const string LABEL_UNIQUE_ID	= "0";
	public const string LABEL_EMOTE_ID	= "1";

	public MultiComEmote( int uniqueId, int emoteId ) : base( COM.EMOTO, SEND.MASTER )
	{
		_param[ LABEL_UNIQUE_ID	] = uniqueId;
		_param[ LABEL_EMOTE_ID ] = emoteId;
	}
    public MultiComEmote( Hashtable param, SEND send ) : base( COM.EMOTO, SEND.SLAVE )
	{
		_param = param.Clone() as Hashtable;
	}
}
