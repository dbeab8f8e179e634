/// <summary>
/// Trait message under the TRAIT_EX code, holding an exec type as an int (BATTLE_START is 0) and a
/// monster id.
/// </summary>
public class MultiComTrait : MultiComBase {

	public enum EXEC_TYPE { BATTLE_START = 0, ACTION_START, TRAIT_SPECIFIC }
	public const string	LABEL_EXEC_TYPE		= "0";
	public const string	LABEL_MONS_ID		= "1";

	public MultiComTrait( EXEC_TYPE type, int monsId ) : base( COM.TRAIT_EX, SEND.SLAVE )
	{
		_param[ LABEL_EXEC_TYPE	] = ( int )type;
		_param[ LABEL_MONS_ID	] = monsId;
	}
}
