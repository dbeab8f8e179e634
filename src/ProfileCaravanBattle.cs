/*
 * Holds the data for a battle against another caravan, filled by setNetEncount. Player monsters
 * come from aMonsterList and are kept only when they are in the carriage party. The enemy caravan
 * becomes a TeamOtherPlayerProfile, and m_aEnemyMons builds a new list from its monsters on each
 * read.
 */
using System.Collections;

public class ProfileCaravanBattle {
	
	protected ArrayList _aPlayerMons;
	protected TeamOtherPlayerProfile _status = null;
	
	public ProfileCaravanBattle() {
		_aPlayerMons = null;
	}
	
	public ArrayList m_aPlayerMons {
		get {
			// The list is null until setNetEncount runs, so reading it earlier throws.
			return this._aPlayerMons.Clone() as ArrayList;
		}
	}
	
	public ArrayList m_aEnemyMons {
		get {
			return new ArrayList(m_status.m_aMonsterProf);
		}
	}
	
	public TeamOtherPlayerProfile m_status {
		get {
			return this._status;
		}
	}

	public void setNetEncount(Hashtable encount) {
		this._aPlayerMons = new ArrayList();
        foreach (Hashtable mapMonWork in encount["aMonsterList"] as ArrayList)
        {
            // Null entries in the list are skipped.
            if (mapMonWork != null)
            {
                ProfileMonster monProf = new ProfileMonster();
                monProf.setProfile(mapMonWork);
                if (monProf.m_bCarriageParty)
                {
                    this._aPlayerMons.Add(monProf);
                }
            }
		}
		
		this._status = new TeamOtherPlayerProfile();
		// The enemy profile is replaced on each call, so m_status and m_aEnemyMons reflect only
		// the latest encounter.
		this._status.setProfile(encount["enemyCaravan"] as Hashtable);
	}
}
