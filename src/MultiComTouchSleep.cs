/** 寝顔通信 */
public class MultiComTouchSleep : MultiComBase {

	public const string LABEL_MONS_ID = "0";

	/// <summary>
	/// Sent in the MASTER direction with only a monster id.
	/// </summary>
	public MultiComTouchSleep( int monsId ) : base( COM.TOUCH_SLEEP, SEND.MASTER )
	{
		_param[ LABEL_MONS_ID ] = monsId;
	}
}
