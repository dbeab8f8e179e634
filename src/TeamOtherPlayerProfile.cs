/*
 * Turns each "aMonsterList" entry of another player's data into a ProfileMonster for its caravan.
 */
using System.Collections;

/// <summary>
/// 他のプレイヤーのプロフィール(遭遇した敵キャラバンなど)
/// </summary>
public class TeamOtherPlayerProfile : ProfileBase
{
	// キャラバンのモンスター(ProfileMonster)
	public ArrayList m_aMonsterProf { get; private set; }

	public TeamOtherPlayerProfile()
	{
		m_aMonsterProf = new ArrayList();
	}

	public override void setProfile( Hashtable objectData )
	{
		// The list is replaced first, so null data or a missing list leaves it empty rather than
		// keeping the old monsters.
		m_aMonsterProf = new ArrayList();
		ArrayList aMonster = ( objectData != null ) ? objectData[ "aMonsterList" ] as ArrayList : null;
		if( aMonster == null ) return;
		// Each entry must be a Hashtable; anything else makes the foreach cast throw.
		foreach( Hashtable monsData in aMonster )
		{
			ProfileMonster mons = new ProfileMonster();
			mons.setProfile( monsData );
			m_aMonsterProf.Add( mons );
		}
	}
}
