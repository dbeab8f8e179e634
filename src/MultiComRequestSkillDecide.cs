/*
 * Skill-decide message holding a unique id, a skill id and a nested parameter Hashtable. The table
 * is stored as the same reference, even when null.
 */
using System.Collections;

/** スキル発動 通信 */
public class MultiComRequestSkillDecide : MultiComBase {

	public const string LABEL_UNIQUE_ID = "0";
	public const string LABEL_SKILL_ID  = "1";
	public const string LABEL_PARAM     = "2";

	public MultiComRequestSkillDecide( int uniqueId, int skillId, Hashtable param ) : base( COM.REQUEST_SKILL_DECIDE, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID ] = uniqueId;
		_param[ LABEL_SKILL_ID  ] = skillId;
		_param[ LABEL_PARAM     ] = param;
	}
}
