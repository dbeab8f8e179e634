/// <summary>
/// Revive-miss message carrying only a unique id, an action number and a generation time in
/// milliseconds, under keys "1" to "3".
/// </summary>
public class MultiComEffectReviveMiss : MultiComBase {
	public const string LABEL_UNIQUE_ID         = "1";
	public const string LABEL_ACTION_NUM        = "2";
	public const string LABEL_GENERATE_TIME     = "3";

	public MultiComEffectReviveMiss( int uniqueId, int actionNum, int generateMiliSec ) : base( COM.EFFECT_REVIVE_MISS, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID         ] = uniqueId;
		_param[ LABEL_ACTION_NUM        ] = actionNum;
		_param[ LABEL_GENERATE_TIME     ] = generateMiliSec;
	}
}
