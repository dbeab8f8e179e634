/// <summary>
/// Death message. It stores a unique id, the LABEL_B_DEAD_ROCKET, LABEL_B_SLAIN_MESSAGE and
/// LABEL_B_SAIGONOAGAKI flags as bools, a revive type and an action number, under keys "0" to "5".
/// </summary>
public class MultiComDeath : MultiComBase {

	public const string LABEL_UNIQUE_ID		= "0";
	public const string LABEL_B_DEAD_ROCKET	= "1";
	public const string LABEL_B_SLAIN_MESSAGE= "2";
	public const string LABEL_REVIVE_TYPE	= "3";
	public const string LABEL_B_SAIGONOAGAKI = "4";
	public const string LABEL_ACTIONNUM		= "5";

	public MultiComDeath( int uniqueId, bool bDeadRocket, bool bSlainMessage, int reviveType, bool bSaigonoAgaki, int actionNum ) : base( COM.DEATH, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID         ] = uniqueId;
		_param[ LABEL_B_DEAD_ROCKET     ] = bDeadRocket;
		_param[ LABEL_B_SLAIN_MESSAGE	] = bSlainMessage;
		_param[ LABEL_REVIVE_TYPE		] = reviveType;
		_param[ LABEL_B_SAIGONOAGAKI	] = bSaigonoAgaki;
        _param[ LABEL_ACTIONNUM         ] = actionNum;
	}
}
