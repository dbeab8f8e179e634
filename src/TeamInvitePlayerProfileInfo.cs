/*
 * Holds the profile of a player being invited to a team, filled from a server hashtable by
 * setData. The setters are private, so the values change only when setData runs again.
 */
using System.Collections;

/// <summary>
/// チームへ誘う相手のプロフィール (NetTaskTeamPreInvite の playerProfile)。キーは PlayerProfileInfo と同じ
/// </summary>
public class TeamInvitePlayerProfileInfo
{
	public string	m_name				{ get; private set; }
	public uint		m_inquiryId			{ get; private set; }
	public int		m_characterIconId	{ get; private set; }
	public int		m_titleId			{ get; private set; }
	public int		m_level				{ get; private set; }
	public int		m_exp				{ get; private set; }
	public int		m_nextExp			{ get; private set; }
	public int		m_honor				{ get; private set; }
	public int		m_nowCost			{ get; private set; }
	public int		m_maxCost			{ get; private set; }
	public int		m_gold				{ get; private set; }
	public int		m_multiLevel		{ get; private set; }
	public int		m_multiExp			{ get; private set; }
	public int		m_multiExpNext		{ get; private set; }
	public int		m_multiLevelLimit	{ get; private set; }

	/// <summary>
	/// Every property is overwritten on each call, so the object reflects the last hashtable
	/// passed. Several keys differ from the property names, as the lines below show.
	/// </summary>
	public void setData( Hashtable obj )
	{
		m_name				= AScomp.toString( obj["name"] );
		// The inquiry id is the one value read as unsigned.
		m_inquiryId			= AScomp.toUint( obj["inquiryId"] );
		m_characterIconId	= AScomp.toInt( obj["charaIcon"] );
		m_titleId			= AScomp.toInt( obj["titleId"] );
		m_level				= AScomp.toInt( obj["level"] );
		m_exp				= AScomp.toInt( obj["exp"] );
		m_nextExp			= AScomp.toInt( obj["nextExp"] );
		m_honor				= AScomp.toInt( obj["honor"] );
		// The current cost is read from the plain "cost" key, not "nowCost".
		m_nowCost			= AScomp.toInt( obj["cost"] );
		m_maxCost			= AScomp.toInt( obj["maxCost"] );
		m_gold				= AScomp.toInt( obj["gold"] );
		m_multiLevel		= AScomp.toInt( obj["multiLevel"] );
		m_multiExp			= AScomp.toInt( obj["multiExp"] );
		m_multiExpNext		= AScomp.toInt( obj["nextMultiExp"] );
		// The multi level cap comes from "limitMultiLv", the next multi exp from "nextMultiExp".
		m_multiLevelLimit	= AScomp.toInt( obj["limitMultiLv"] );
	}
}
