/*
 * Skill-cancel message with a unique id and an MP value. Its keys are private, so receivers read
 * them only through the two static getters, which convert with AScomp.toInt.
 */
using System.Collections;

/** スキルキャンセル通信 */
public class MultiComRequestSkillCancel : MultiComBase {
	private const string _LABEL_UNIQUE_ID	= "0";
	private const string _LABEL_MP			= "1";

	public MultiComRequestSkillCancel( int uniqueId, int mp ) : base( COM.REQUEST_SKILL_CANCEL, SEND.SLAVE )
	{
		_param[ _LABEL_UNIQUE_ID	] = uniqueId;
		_param[ _LABEL_MP			] = mp;
	}

	public static int getUniqIdFromNetData( Hashtable param ) { return AScomp.toInt( param[ _LABEL_UNIQUE_ID ] ); }
	public static int getMpFromNetData( Hashtable param ) { return AScomp.toInt( param[ _LABEL_MP ] ); }
}
