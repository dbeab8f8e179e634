/// <summary>
/// Absorb-miss message. It holds the unique and target ids, the bPlaySe flag, an action number and
/// a generation time in milliseconds. Keys start at "1", and nothing is stored under "0".
/// </summary>
public class MultiComEffectAbsorbMiss : MultiComBase {
	public const string LABEL_UNIQUE_ID         = "1";
	public const string LABEL_TARGET_ID         = "2";
	public const string LABEL_B_PLAY_SE			= "3";
	public const string LABEL_ACTION_NUM        = "4";
	public const string LABEL_GENERATE_TIME     = "5";

	public MultiComEffectAbsorbMiss( int uniqueId, int targetId, bool bPlaySe, int actionNum, int generateMiliSec ) : base( COM.EFFECT_ABSORB_MISS, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID         ] = uniqueId;
		_param[ LABEL_TARGET_ID         ] = targetId;
		_param[ LABEL_B_PLAY_SE			] = bPlaySe;
		_param[ LABEL_ACTION_NUM        ] = actionNum;
		_param[ LABEL_GENERATE_TIME     ] = generateMiliSec;
	}
}
