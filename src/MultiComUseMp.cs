/*
 * MP-use message holding a unique id and a fixed MP amount under private keys "1" and "2". The
 * static getters read them back with AScomp.toInt.
 */
using System.Collections;

public class MultiComUseMp : MultiComBase {

	private const string _LABEL_UNIQUE_ID	= "1";
	private const string _LABEL_FIXED_MP	= "2";

	public MultiComUseMp( int uniqueId, int fixedMp) : base( COM.USE_MP, SEND.SLAVE )
	{
		_param[ _LABEL_UNIQUE_ID	] = uniqueId;
		_param[ _LABEL_FIXED_MP		] = fixedMp;
	}

	public static int getUniqIdFromNetData( Hashtable param ) { return AScomp.toInt( param[ _LABEL_UNIQUE_ID ] ); }
	public static int getMpFromNetData( Hashtable param ) { return AScomp.toInt( param[ _LABEL_FIXED_MP ] ); }

}
