/*
 * Condition-update message for one monster. It carries the monster's id plus up to three condition
 * lists: added, removed and near end. The static readers take a received Hashtable and pull each
 * field back out through the same private keys, so writer and readers must change together.
 */
using System.Collections;

/** コンディションアップデート通信 */
public class MultiComConditionUpdate : MultiComBase {

	private const string _LABEL_MONS_ID				= "0";
	private const string _LABEL_ADD_LIST			= "1";
	private const string _LABEL_REMOVE_LIST			= "2";
	private const string _LABEL_NEAR_END_LIST		= "3";
    
	/** コンストラクタ */
	public MultiComConditionUpdate( int monsId, ArrayList aAddCondition, ArrayList aRemoveCondition, ArrayList aNearEndMomentCondition ) : base( COM.CONDITION, SEND.SLAVE )
	{
		_param[ _LABEL_MONS_ID ] = monsId;
		// A null or empty list is left out entirely, so the key is absent rather than holding an
		// empty list, and the matching reader returns null.
		if ( aAddCondition != null && aAddCondition.Count > 0 ) _param[ _LABEL_ADD_LIST ] = aAddCondition;
		if ( aRemoveCondition != null && aRemoveCondition.Count > 0 ) _param[ _LABEL_REMOVE_LIST ] = aRemoveCondition;
		if ( aNearEndMomentCondition != null && aNearEndMomentCondition.Count > 0 ) _param[ _LABEL_NEAR_END_LIST ] = aNearEndMomentCondition;
	}


	/** パラメータからモンスターIdを取得する */
	public static int getMonsIdFromNetData( Hashtable param ) { return AScomp.toInt( param[ _LABEL_MONS_ID ] ); }
	/// <summary>
	/// Yields null both when the key is absent and when the stored value is not an ArrayList,
	/// because as returns null for a wrong type.
	/// </summary>
	public static ArrayList getAddListFromNetData( Hashtable param ) { if ( param[ _LABEL_ADD_LIST ] == null ) return null;  return param[ _LABEL_ADD_LIST ] as ArrayList; }
	public static ArrayList getRemoveListFromNetData( Hashtable param ) { if ( param[ _LABEL_REMOVE_LIST ] == null ) return null;  return param[ _LABEL_REMOVE_LIST ] as ArrayList; }
	public static ArrayList getNearEndListFromNetData( Hashtable param ) { if ( param[ _LABEL_NEAR_END_LIST ] == null ) return null;  return param[ _LABEL_NEAR_END_LIST ] as ArrayList; }
}
