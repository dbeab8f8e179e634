/*
 * Attack request. It records the attacker and target ids, the remote and bad-temper flags, the
 * action number, the current action count and an enemy position list. The list is stored as given,
 * even null. Keys "2" and "5" are not used.
 */
using System.Collections;

/** 攻撃 通信 */
public class MultiComRequestAttack : MultiComBase {
	public const string LABEL_UNIQUE_ID     = "0";
	public const string LABEL_TARGET_ID     = "1";
	public const string LABEL_B_REMOTE      = "3";
	public const string LABEL_B_BADTEMPER   = "4";
	public const string LABEL_ACTIONNUM     = "6";
    public const string LABEL_ENEMYPOS      = "7";
	public const string LABEL_NOW_ACTION_COUNT = "8";


	public MultiComRequestAttack( int uniqueId, int targetId, bool bRemote, bool bBadTemper, int actionNum, int nowActionCount, ArrayList aEnemyPosition ) : base( COM.REQUEST_ATTACK, SEND.SLAVE )
	{
		_param[ LABEL_UNIQUE_ID ]   = uniqueId;
		_param[ LABEL_TARGET_ID ]   = targetId;
		_param[ LABEL_B_REMOTE  ]   = bRemote;
		_param[ LABEL_B_BADTEMPER ] = bBadTemper;
		_param[ LABEL_ACTIONNUM ]   = actionNum;
		_param[ LABEL_NOW_ACTION_COUNT ] = nowActionCount;
		_param[ LABEL_ENEMYPOS	]   = aEnemyPosition;
	}
}
