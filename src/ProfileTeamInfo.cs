using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stands in for the missing team part of the player's profile (ProfileUser.m_team; ProcessMain,
/// HomeMenuProcess and the team board): the team the player is in, its leaders, the board messages
/// received so far and the board's wait times. joinTeam and reset tell the join listeners.
/// </summary>
public class ProfileTeamInfo
{
	//! 掲示板の権限.
	public const int AUTH_MEMBER = ConstDefine.TEAM_LEADER_AUTH_TYPE_MEMBER;
	public const int AUTH_SUB_LEADER = ConstDefine.TEAM_LEADER_AUTH_TYPE_SUB_LEADER;
	public const int AUTH_LEADER = ConstDefine.TEAM_LEADER_AUTH_TYPE_LEADER;

	private System.Action<bool> _cbJoinStatus;
	private List<TeamBoardMessage> _aBoardMessage = new List<TeamBoardMessage>();

	public string m_teamId { get; set; }
	public string m_teamName { get; set; }
	public bool m_bHasNotice { get; set; }
	public int m_teamLimitReleaseTime { get; set; }
	public uint m_leaderInquiryId { get; set; }
	public List<uint> m_aSubLeaderInquiryId { get; private set; }
	public List<string> m_aEnableRoom { get; private set; }
	public ProfileTeamBBS m_profTeamBBS { get; private set; }
	//! 掲示板の再取得間隔と書き込み間隔(秒).
	public int m_bbsReloadTime { get; set; }
	public int m_bbsInputTime { get; set; }
	public int m_lastBoardRequestTime { get; set; }
	public int m_lastScrollRequestTime { get; set; }
	public int m_lastInputBoardTime { get; set; }
	public bool m_bBoardReceived { get; private set; }
	public List<TeamBoardMessage> m_aBoardMessage { get { return _aBoardMessage; } }

	public bool m_bTeamJoined { get { return !string.IsNullOrEmpty(m_teamId); } }

	public ProfileTeamInfo()
	{
		m_profTeamBBS = new ProfileTeamBBS();
		reset();
	}

	/// <summary>
	/// Leaves the team and forgets what was received of it; a player who was in a team is told
	/// to the join listeners.
	/// </summary>
	public void reset()
	{
		bool bJoined = m_bTeamJoined;
		m_teamId = string.Empty;
		m_teamName = string.Empty;
		m_bHasNotice = false;
		m_teamLimitReleaseTime = 0;
		m_leaderInquiryId = 0;
		m_aSubLeaderInquiryId = new List<uint>();
		m_aEnableRoom = new List<string>();
		removeBoardMessage();
		if (bJoined && _cbJoinStatus != null)
		{
			_cbJoinStatus(false);
		}
	}

	/// <summary>
	/// Reads the team entry of a server reply; keys that are missing keep their values.
	/// </summary>
	public void setProfile(Hashtable obj)
	{
		if (obj == null)
		{
			return;
		}
		bool bJoined = m_bTeamJoined;
		if (obj.ContainsKey("teamId")) m_teamId = AScomp.toString(obj["teamId"]);
		if (obj.ContainsKey("teamName")) m_teamName = AScomp.toString(obj["teamName"]);
		if (obj.ContainsKey("bHasNotice")) m_bHasNotice = AScomp.toBoolean(obj["bHasNotice"]);
		if (obj.ContainsKey("teamLimitReleaseTime")) m_teamLimitReleaseTime = AScomp.toInt(obj["teamLimitReleaseTime"]);
		if (obj.ContainsKey("leaderInquiryId")) m_leaderInquiryId = AScomp.toUint(obj["leaderInquiryId"]);
		if (obj.ContainsKey("bbsReloadTime")) m_bbsReloadTime = AScomp.toInt(obj["bbsReloadTime"]);
		if (obj.ContainsKey("bbsInputTime")) m_bbsInputTime = AScomp.toInt(obj["bbsInputTime"]);
		ArrayList aSub = obj["aSubLeaderInquiryId"] as ArrayList;
		if (aSub != null)
		{
			m_aSubLeaderInquiryId = new List<uint>();
			foreach (object id in aSub) m_aSubLeaderInquiryId.Add(AScomp.toUint(id));
		}
		ArrayList aRoom = obj["aEnableRoom"] as ArrayList;
		if (aRoom != null)
		{
			m_aEnableRoom = new List<string>();
			foreach (object room in aRoom) m_aEnableRoom.Add(AScomp.toString(room));
		}
		if (bJoined != m_bTeamJoined && _cbJoinStatus != null)
		{
			_cbJoinStatus(m_bTeamJoined);
		}
	}

	public void joinTeam(string teamId, string teamName)
	{
		m_teamId = teamId;
		m_teamName = teamName;
		if (_cbJoinStatus != null)
		{
			_cbJoinStatus(true);
		}
	}

	public void addJoinStatusCallback(System.Action<bool> cb)
	{
		_cbJoinStatus += cb;
	}

	public void removeJoinStatusCallback(System.Action<bool> cb)
	{
		_cbJoinStatus -= cb;
	}

	/// <summary>
	/// The board authority of a player: the leader above the sub leaders above the members.
	/// </summary>
	public int getLeaderAuthInBBS(uint inquiryId)
	{
		if (inquiryId == m_leaderInquiryId)
		{
			return AUTH_LEADER;
		}
		return m_aSubLeaderInquiryId.Contains(inquiryId) ? AUTH_SUB_LEADER : AUTH_MEMBER;
	}

	/// <summary>
	/// Adds the messages of a board reply, oldest first; a message already held is replaced.
	/// </summary>
	public void addBoardMessage(ArrayList aMessage)
	{
		m_bBoardReceived = true;
		if (aMessage == null)
		{
			return;
		}
		foreach (object obj in aMessage)
		{
			Hashtable messageObj = obj as Hashtable;
			if (messageObj == null)
			{
				continue;
			}
			TeamBoardMessage message = new TeamBoardMessage(messageObj);
			_aBoardMessage.RemoveAll(p => p.m_index == message.m_index);
			_aBoardMessage.Add(message);
		}
		_aBoardMessage.Sort((a, b) => a.m_index < b.m_index ? -1 : (a.m_index > b.m_index ? 1 : 0));
	}

	/// <summary>
	/// Marks a held message deleted.
	/// </summary>
	public void deleteBoardMessage(TeamMessageIndex index)
	{
		foreach (TeamBoardMessage message in _aBoardMessage)
		{
			if (message.m_index == index)
			{
				message.m_bDelete = true;
			}
		}
	}

	public void removeBoardMessage()
	{
		_aBoardMessage.Clear();
		m_bBoardReceived = false;
	}

	//! 最新メッセージのインデックス. 無いときは空のインデックス.
	public TeamMessageIndex getLaseMessageIndex()
	{
		return _aBoardMessage.Count > 0 ? _aBoardMessage[_aBoardMessage.Count - 1].m_index : new TeamMessageIndex(null);
	}

	//! 最古メッセージのインデックス. 無いときは空のインデックス.
	public TeamMessageIndex getStartMessageIndex()
	{
		return _aBoardMessage.Count > 0 ? _aBoardMessage[0].m_index : new TeamMessageIndex(null);
	}
}
