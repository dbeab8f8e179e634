/*
 * Holds multiplayer rank-up data: gained exp, a list of next-exp values and the raised level. The
 * hashtable constructor also passes limitLv to the user profile as it runs.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class ProfileMultiRankup
{
	public int m_exp { get; private set; }
	public List<int> m_aExpNext { get; private set; }
	public int m_raisedRank { get; private set; }


	public ProfileMultiRankup()
	{
		// The parameterless form leaves exp and rank at 0 with an empty list, for results that
		// have no lvUpMulti.
		m_aExpNext = new List<int>();
	}

	public ProfileMultiRankup( Hashtable obj ) : this()
	{
        this.m_exp = AScomp.toInt( obj["exp"] );
		var array = obj["aExpNext"] as ArrayList;
		if( array != null )
		{
			// OfType<int> keeps only elements boxed as int, so a list of 100 and 200.0 becomes
			// just 100.
			m_aExpNext = array.OfType< int >().ToList();
		}
        this.m_raisedRank = AScomp.toInt( obj["level"] );
		ProfileSystem.m_profileUser.setMultiRankLimit( AScomp.toInt( obj["limitLv"] ) );
    }
}
