/** スキル選択 通信 */
public class MultiComRequestSkillStart : MultiComBase {
	public const string LABEL_UNIQUE_ID		= "0";
	public const string LABEL_TARGET_ID     = "1";
	public const string LABEL_SKILL_ID      = "2";
	public const string LABEL_TRAIT_ID      = "3";
	public const string LABEL_NOW_ACTION_COUNT = "4";
	public const string LABEL_CRITICAL      = "5";
	public const string LABEL_WHIMSY_MESSAGE = "6";


	/// <summary>
	/// Parameter order differs from key order: skillId comes before whimsyMessage and targetId, so
	/// positional callers must follow this signature, not the labels.
	/// </summary>
	public MultiComRequestSkillStart( int uniqueId, int skillId, string whimsyMessage, int targetId, bool bCritical, int traitId, int nowActionCount ) : base( COM.REQUEST_SKILL_START, SEND.SLAVE )
	{
		_param[	LABEL_UNIQUE_ID		]	= uniqueId;
		_param[ LABEL_TARGET_ID		]	= targetId;
		_param[ LABEL_SKILL_ID		]	= skillId;
		_param[ LABEL_TRAIT_ID		]	= traitId;
		_param[ LABEL_CRITICAL		]	= bCritical;
		// The message string is stored whatever it holds, null included.
		_param[ LABEL_WHIMSY_MESSAGE]	= whimsyMessage;
		_param[ LABEL_NOW_ACTION_COUNT ] = nowActionCount;
	}
}
