/*
 * Target message sent MASTER with a unique id and a target id, or rebuilt as a shallow copy of a
 * received table.
 */
using System.Collections;

/** ターゲット通信 */
public class MultiComTarget : MultiComBase {

	public const string LABEL_UNIQUE_ID = "0";
	public const string LABEL_TARGET_ID = "1";
	public const string LABEL_SKILL_ID  = "2";
	public const string LABEL_UPDATE_MAKER = "3";

	public MultiComTarget( int uniqueId, int targetId, int skillId = -1, bool bUpdateMaker = false ) : base( COM.TARGET, SEND.MASTER )
	{
		_param[ LABEL_UNIQUE_ID ] = uniqueId;
		_param[ LABEL_TARGET_ID ] = targetId;
		// -1 is the default and stores neither key, so bUpdateMaker is dropped unless a skill id
		// is given.
		if ( skillId != -1 ) {
			_param[ LABEL_SKILL_ID ] = skillId;
			_param[ LABEL_UPDATE_MAKER ] = bUpdateMaker;
		}
	}
	public MultiComTarget( Hashtable param, SEND send ) : base( ( COM )AScomp.toInt( param[ "com" ] ), send )
	{
		_param = param.Clone() as Hashtable;
	}
}
