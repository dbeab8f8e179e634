/** スキル使用 通信 */
public class MultiComRequestSkillUse : MultiComBase {

	public const string LABEL_UNIQUE_ID    = "0";
	public const string LABEL_SKILL_ID     = "1";
	public const string LABEL_START_RESULT = "2";
	public const string LABEL_ACTIONNUM    = "6";

	/// <summary>
	/// Stores a unique id, a skill id, a start result and an action number. The action number sits
	/// under key "6", which leaves "3" to "5" unused.
	/// </summary>
	public MultiComRequestSkillUse( int uniqueId, int skillId, int startResult, int actionNum ) : base( COM.REQUEST_SKILL_USE, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID    ] = uniqueId;
		_param[ LABEL_SKILL_ID     ] = skillId;
		_param[ LABEL_START_RESULT ] = startResult;
		_param[ LABEL_ACTIONNUM    ] = actionNum;
	}
}
