/*
 * Damage message. It records the result as an int, the unique and target ids, an optional extra
 * Hashtable, an action number and a generation time in milliseconds, all under public labels.
 */
using System.Collections;

/** ダメージ演出通信 */
public class MultiComDamage : MultiComBase {
	public const string LABEL_RESULT            = "0";
	public const string LABEL_UNIQUE_ID         = "1";
	public const string LABEL_TARGET_ID         = "2";
	public const string LABEL_PARAM             = "4";
	public const string LABEL_ACTION_NUM        = "5";
	public const string LABEL_GENERATE_TIME     = "6";

	public MultiComDamage( MultiOrderAttackDamage.RESULT result, int uniqueId, int targetId, Hashtable sendParam, int actionNum, int generateMiliSec ) : base( COM.DAMAGE, SEND.SLAVE )
	{
		_param[ LABEL_RESULT			] = ( int ) result;
		_param[ LABEL_UNIQUE_ID         ] = uniqueId;
		_param[ LABEL_TARGET_ID         ] = targetId;
		// With a null sendParam the LABEL_PARAM key is never added, so receivers must expect it to
		// be missing.
		if ( sendParam != null ) _param[ LABEL_PARAM ] = sendParam;
		_param[ LABEL_ACTION_NUM        ] = actionNum;
		_param[ LABEL_GENERATE_TIME     ] = generateMiliSec;
	}
}
