/*
 * Trait-execution message under the TRAIT code, not TRAIT_EX. It holds a unique id, an action
 * number, a generation time, a trait id and a nested info Hashtable stored as given.
 */
using System.Collections;

public class MultiComTraitExecute : MultiComBase {

	public const string LABEL_UNIQUE_ID		= "0";
	public const string LABEL_ACTION_NUM	= "1";
	public const string LABEL_GENERATE_TIME	= "2";
	public const string LABEL_TRAIT_ID		= "3";
	public const string LABEL_TRAIT_INFO	= "4";


	public MultiComTraitExecute( int uniqId, int actionNum, int time, int traitId, Hashtable info ) : base( COM.TRAIT, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID	] = uniqId;
		_param[ LABEL_ACTION_NUM] = actionNum;
		_param[ LABEL_GENERATE_TIME]=time;
		_param[ LABEL_TRAIT_ID	] = traitId;
		_param[ LABEL_TRAIT_INFO] = info;
	}
}
