/** コマンド指示 通信 */
public class MultiComSelectCommand : MultiComBase {

	public const string LABEL_UNIQUE_ID = "0";
	public const string LABEL_COMMAND   = "1";
	public const string LABEL_TARGET_ID = "2";
	public const string LABEL_SKILL_ID  = "3";
	public const string LABEL_NOW_ACTION_COUNT = "4";
	public const string LABEL_BAD_TEMPER = "5";

	/// <summary>
	/// No skill id is stored here. A skill id only appears under key "3" if setSkill is called
	/// afterwards.
	/// </summary>
	public MultiComSelectCommand( int command, int uniqueId, int targetId, int nowActionCount, bool bBadTemper ) : base( COM.SELECT_COMMAND, SEND.MASTER )
	{
		_param[ LABEL_UNIQUE_ID ] = uniqueId;
		_param[ LABEL_COMMAND   ] = command;
		_param[ LABEL_TARGET_ID ] = targetId;
		_param[ LABEL_NOW_ACTION_COUNT ] = nowActionCount;
		_param[ LABEL_BAD_TEMPER ] = bBadTemper;
	}
	/// <summary>
	/// Adds or overwrites key "3", so a second call keeps only the last skill id.
	/// </summary>
	public void setSkill( int skillId )
	{
		_param[ LABEL_SKILL_ID ] = skillId;
	}
}
