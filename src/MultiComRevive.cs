/// <summary>
/// Revive message with a unique id, HP, a position and an action number. Unlike the pickup message,
/// it stores the position's x and y without an int cast.
/// </summary>
public class MultiComRevive : MultiComBase {
	public const string LABEL_UNIQUE_ID = "0";
    public const string LABEL_HP = "1";
    public const string LABEL_POSITION_X = "2";
    public const string LABEL_POSITION_Y = "3";
    public const string LABEL_ACTIONNUM = "4";

	public MultiComRevive( int uniqueId, int hp, AsPoint pos, int actionNum ) : base( COM.REVIVE, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID     ] = uniqueId;
        _param[LABEL_HP] = hp;
        _param[LABEL_POSITION_X] = pos.x;
        _param[LABEL_POSITION_Y] = pos.y;
        _param[LABEL_ACTIONNUM] = actionNum;
	}
}
