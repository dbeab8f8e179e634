/*
 * Holds one reward's item, currency, monster and equipment data. setParameter fills it from a
 * hashtable, and -1 marks a number that was never set.
 */
using System.Collections;

public class ProfileRewardInfo
{
	private ProfileMonster _mons;
	private ProfileEquip _equip;

	public ProfileRewardInfo()
	{
		// The item fields stay -1 when setParameter finds no itemInfo.
		m_itemCategory = -1;
		m_itemId = -1;
		m_itemNum = -1;
		m_gold = -1;
		m_iconId = -1;
		m_titleId = -1;
		m_gem = -1;
	}

	public int m_itemCategory { get; private set; }
	
	public int m_itemId { get; private set; }
	
	public int m_itemNum { get; private set; }
	public int m_gold { get; private set; }
	public int m_iconId { get; private set; }
	public int m_titleId { get; private set; }
	public int m_gem { get; private set; }

	public ProfileMonster m_mons
	{
		get{ return this._mons; }
	}
	
	public ProfileEquip m_equip
	{
		get{ return this._equip; }
	}

	public void setParameter ( Hashtable data )
	{
		if (data ["itemInfo"] != null) {
			Hashtable itemInfo = (Hashtable)data ["itemInfo"];
			m_itemCategory = AScomp.toInt (itemInfo ["category"]);
			m_itemId = AScomp.toInt (itemInfo ["id"]);
			m_itemNum = AScomp.toInt (itemInfo ["num"]);
		}
		
		// Monster and equipment profiles are built only when their entries exist; otherwise they
		// stay null.
		if ((Hashtable)data ["monster"] != null) {
			Hashtable monsterInfo = (Hashtable)data ["monster"];
			this._mons = new ProfileMonster ();
			this._mons.setProfile (monsterInfo);
		}
		if ((Hashtable)data ["equip"] != null) {
			Hashtable equipInfo = (Hashtable)data ["equip"];
			this._equip = new ProfileEquip ();
			this._equip.setProfile (equipInfo);
		}
		// These four are always overwritten with whatever AScomp.toInt returns, even for a missing
		// key, so their -1 defaults do not outlast setParameter.
		m_gold = AScomp.toInt (data ["gold"]);
		m_iconId = AScomp.toInt (data ["iconId"]);
		m_titleId = AScomp.toInt (data ["titleId"]);
		m_gem = AScomp.toInt (data ["gem"]);
	}
}
