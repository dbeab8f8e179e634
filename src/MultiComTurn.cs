/** ターン演出通信 */
public class MultiComTurn : MultiComBase {
	public const string LABEL_UNIQUE_ID = "0";
	public const string LABEL_STOCK_COUNT = "1";

	/// <summary>
	/// Records a unique id and a stock count, sent in the SLAVE direction.
	/// </summary>
	public MultiComTurn( int uniqueId, int stockCount ) : base( COM.TURN, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID ] = uniqueId;
		_param[ LABEL_STOCK_COUNT ] = stockCount;
	}
}
