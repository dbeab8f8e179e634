/*
 * Pickup message. One constructor records a unique id, an int position and the action as an int.
 * The other rebuilds the message from a received table, taking its code from the "com" entry and
 * using a shallow copy of the table.
 */
using System.Collections;

/** ピックアップ通信 */
public class MultiComPickup : MultiComBase {

	public const string LABEL_UNIQUE_ID	= "0";
	public const string LABEL_POS_X		= "1";
	public const string LABEL_POS_Y		= "2";
	public const string LABEL_ACTION	= "3";

	private MultiConst.PICKUP_ACTION _acttion;

	public MultiComPickup( int uniqueId, MultiConst.PICKUP_ACTION act, AsPoint pos ) : base( COM.PICKUP, SEND.MASTER )
	{
		_param[ LABEL_UNIQUE_ID	] = uniqueId;
		// The int cast truncates toward zero, so 12.9 becomes 12 and -0.5 becomes 0.
		_param[ LABEL_POS_X		] = ( int )pos.x;
		_param[ LABEL_POS_Y		] = ( int )pos.y;
		_param[ LABEL_ACTION	] = ( int )act;
		_acttion = act;
	}
	public MultiComPickup( Hashtable param, SEND send ) : base( ( COM )AScomp.toInt( param[ "com" ] ), send )
	{
		_param = param.Clone() as Hashtable;
	}
	public MultiConst.PICKUP_ACTION m_action { get { return _acttion; } }
}
