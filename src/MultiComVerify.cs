/// <summary>
/// Verification message carrying a unique id, HP, MP and an action number under public keys "0" to
/// "3".
/// </summary>
public class MultiComVerify : MultiComBase {

	public const string LABEL_UNIQUE_ID     = "0";
	public const string LABEL_HP            = "1";
	public const string LABEL_MP            = "2";
	public const string LABEL_ACTIONNUM     = "3";

	public MultiComVerify( int uniqueId, int hp, int mp, int actionNum ) : base( COM.VERIFY, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID ] = uniqueId;
		_param[ LABEL_HP        ] = hp;
		_param[ LABEL_MP        ] = mp;
		_param[ LABEL_ACTIONNUM ] = actionNum;
	}
}
