/// <summary>
/// Battle-sync message. The form with a unique id goes MASTER; the empty form goes SLAVE with no
/// fields.
/// </summary>
public class MultiComSynchronize : MultiComBase {
	public const string LABEL_UNIQUE_ID = "0";

	public MultiComSynchronize( int uniqueId ) : base( COM.BATTLE_SYNCHRONIZE, SEND.MASTER )
	{
		_param[ LABEL_UNIQUE_ID ] = uniqueId;
	}
	public MultiComSynchronize() : base( COM.BATTLE_SYNCHRONIZE, SEND.SLAVE )
	{
	}
}
