/** 反射エフェクト演出通信 */
public class MultiComReflectEffect : MultiComBase {
	public const string LABEL_UNIQUE_ID         = "0";
	public const string LABEL_TARGET_ID         = "1";
	public const string LABEL_EFFECT_TYPE       = "2";
	public const string LABEL_ACTION_NUM        = "3";
	public const string LABEL_GENERATE_TIME     = "4";

	/// <summary>
	/// Stores a unique id, a target id, an effect type, an action number and a generation time in
	/// milliseconds under keys "0" to "4". Every field is written on every call.
	/// </summary>
	public MultiComReflectEffect( int uniqueId, int targetId, int effectType, int actionNum, int generateMiliSec ) : base( COM.REFLECT_EFFECT, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID         ] = uniqueId;
		_param[ LABEL_TARGET_ID         ] = targetId;
		_param[ LABEL_EFFECT_TYPE       ] = effectType;
		_param[ LABEL_ACTION_NUM        ] = actionNum;
		_param[ LABEL_GENERATE_TIME     ] = generateMiliSec;
	}

}
