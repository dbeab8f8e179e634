/*
 * Holds one battle player's identity, team state and monster ids, filled from a lobby seat by
 * setRoomPlayer and saved to or restored from a Hashtable for resuming. convertToResumeData and
 * convert use the same eight keys, so a round trip restores every field. m_battleUniqueId is the
 * only field with a public setter and is not taken from the lobby seat.
 */
using System.Collections;

/// <summary>
/// 対戦に入ったプレイヤー1人分 (ロビーの席から作り、再開データに保存する)
/// </summary>
public class MultiRoomPlayer
{
	public int		m_playerId			{ get; private set; }
	public string	m_userId			{ get; private set; }
	public string	m_name				{ get; private set; }
	public int		m_vipRank			{ get; private set; }
	public string	m_teamName			{ get; private set; }
	public bool		m_bTeamJoined		{ get; private set; }
	// ロビーで選んだモンスターと、対戦で割り当てたモンスターの固有ID
	public int		m_lobbyUniqueId		{ get; private set; }
	/// <summary>
	/// setRoomPlayer leaves this at 0, so it holds a battle monster id only after something assigns
	/// it here.
	/// </summary>
	public int		m_battleUniqueId	{ get; set; }

	// チームに入っていない他人だけ誘える
	public bool m_bDispTeamInvite { get { return !m_bTeamJoined && m_userId != ProfileSystem.m_profileUser.m_userId; } }
	/// <summary>
	/// Follows the same rule as m_bDispTeamInvite: false for the local player or for anyone already
	/// in a team.
	/// </summary>
	public bool m_bCanTeamInvite { get { return m_bDispTeamInvite; } }

	public MultiRoomPlayer()
	{
		m_userId = string.Empty;
		m_name = string.Empty;
		m_teamName = string.Empty;
	}

	public void setRoomPlayer( MultiLobbyRoomPlayer p )
	{
		m_playerId = p.m_position;
		m_userId = p.m_userId;
		m_name = p.m_name;
		m_vipRank = p.m_vipRank;
		m_teamName = p.m_teamName;
		m_bTeamJoined = p.m_bTeamJoined;
		m_lobbyUniqueId = p.m_monsterId;
	}

	public Hashtable convertToResumeData()
	{
		Hashtable data = new Hashtable();
		data["playerId"] = m_playerId;
		data["userId"] = m_userId;
		data["name"] = m_name;
		data["vipRank"] = m_vipRank;
		data["teamName"] = m_teamName;
		data["bTeamJoined"] = m_bTeamJoined;
		data["lobbyUniqueId"] = m_lobbyUniqueId;
		data["battleUniqueId"] = m_battleUniqueId;
		return data;
	}

	public void convert( Hashtable data )
	{
		m_playerId = AScomp.toInt( data["playerId"] );
		m_userId = AScomp.toString( data["userId"] );
		m_name = AScomp.toString( data["name"] );
		m_vipRank = AScomp.toInt( data["vipRank"] );
		m_teamName = AScomp.toString( data["teamName"] );
		m_bTeamJoined = AScomp.toBoolean( data["bTeamJoined"] );
		m_lobbyUniqueId = AScomp.toInt( data["lobbyUniqueId"] );
		m_battleUniqueId = AScomp.toInt( data["battleUniqueId"] );
	}
}
