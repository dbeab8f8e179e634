/*
 * Holds a team's member count and its leader's name, icon id and title id, read from a hashtable
 * alongside the fields TeamInfoBase fills.
 */
using System.Collections;


public class TeamBasicInfo : TeamInfoBase
{
	protected int _memberNum;                      // メンバー数 ( Normal : 一般, Sub : 交代要員, Leader : リーダー )
	protected string _leaderName;                  // リーダー名前
	protected int _leaderIconId;                   // リーダーアイコンId
	protected int _leaderTitleId;                  // リーダー敬称Id

	public int m_memberNum { get { return _memberNum; } }
	public string m_leaderName { get { return _leaderName; } }
	public int m_leaderIconId { get { return _leaderIconId; } }
	public int m_leaderTitleId { get { return _leaderTitleId; } }

	public TeamBasicInfo()
	{
		_memberNum = 0;
		_leaderName = string.Empty;
		// Both ids stay -1 until setData fills them.
		_leaderIconId = -1;
		_leaderTitleId = -1;
	}

	public override void setData( Hashtable obj )
	{
		_memberNum = AScomp.toInt( obj["numMember"] );
		// obj must contain a "leader" Hashtable; for anything else the cast gives null and the
		// reads below throw.
		Hashtable leaderData = obj["leader"] as Hashtable;
		_leaderName = AScomp.toString( leaderData["name"] );
		_leaderIconId = AScomp.toInt( leaderData["characterIconId"] );
		_leaderTitleId = AScomp.toInt( leaderData["titleId"] );
		base.setData( obj );
	}
}
