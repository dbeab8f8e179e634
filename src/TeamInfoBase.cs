using System.Collections;

/// <summary>
/// Stands in for the missing base of the team summaries (TeamBasicInfo): the team's id, name,
/// level, member cap, slogan, introduction, founding date and how it takes new members, read
/// from a server hashtable.
/// </summary>
public class TeamInfoBase
{
	//! 加入方法 (ConstDefine.TEAM_JOIN_STATUS_*).
	public enum AcceptType
	{
		ACCEPT = ConstDefine.TEAM_JOIN_STATUS_ACCEPT,
		NO_JOIN = ConstDefine.TEAM_JOIN_STATUS_NO_ACCEPT,
		PASSWORD = ConstDefine.TEAM_JOIN_STATUS_PASSWORD,
	}

	protected string _teamId = string.Empty;
	protected string _teamName = string.Empty;
	protected int _level;
	protected int _memberMax;
	protected int _sloganType;
	protected string _introduction = string.Empty;
	protected int _acceptType;
	protected AsDate _createdDate = new AsDate(0);

	public string m_teamId { get { return _teamId; } }
	public string m_teamName { get { return _teamName; } }
	public int m_level { get { return _level; } }
	public int m_memberMax { get { return _memberMax; } }
	public int m_sloganType { get { return _sloganType; } }
	public string m_introduction { get { return _introduction; } }
	public int m_acceptType { get { return _acceptType; } }
	public AsDate m_createdDate { get { return _createdDate; } }

	public virtual void setData(Hashtable obj)
	{
		_teamId = AScomp.toString(obj["teamId"]);
		_teamName = AScomp.toString(obj["teamName"]);
		_level = AScomp.toInt(obj["level"]);
		_memberMax = AScomp.toInt(obj["maxMember"]);
		_sloganType = AScomp.toInt(obj["sloganType"]);
		_introduction = AScomp.toString(obj["introduction"]);
		_acceptType = AScomp.toInt(obj["acceptType"]);
		// 結成日はエポック秒.
		_createdDate = new AsDate(AScomp.toDouble(obj["createdTime"]) * 1000.0);
	}
}
