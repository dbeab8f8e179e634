/*
 * Tension message with a unique id and an amount to add. Its keys are private and are read back
 * only through the static getters, which use AScomp.toInt.
 */
using System.Collections;

public class MultiComTension : MultiComBase {
	private const string _LABEL_UNIQUE_ID = "0";
	private const string _LABEL_ADD_TENSION = "1";
	public MultiComTension( int uniqueId, int addTension ) : base( COM.TENSION, SEND.SLAVE )
	{
		_param[ _LABEL_UNIQUE_ID ] = uniqueId;
		_param[ _LABEL_ADD_TENSION ] = addTension;
	}
	public static int getUniqIdFromNetData( Hashtable param ) { return AScomp.toInt( param[ _LABEL_UNIQUE_ID ] ); }
	public static int getAddTensionFromNetData( Hashtable param ) { return AScomp.toInt( param[ _LABEL_ADD_TENSION ] ); }
}
