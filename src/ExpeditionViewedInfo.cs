/*
 * Snapshot of an expedition's new flag, type, id and version, whose identity rests on id and type
 * alone. Equals and GetHashCode both use m_uniqueId, so sets treat entries that differ only in
 * version or new flag as equal. convertToHashtable packs id, type and version but leaves out
 * m_bNew.
 */
using System;
using System.Collections;

// check前のApp_Infoからパースします
public class ExpeditionViewedInfo : IEquatable<ExpeditionViewedInfo>
{
	public ExpeditionViewedInfo(ExpeditionInfoParam info)
	{
		m_bNew = info.m_bNew;
		m_type = info.m_type;
		m_id = info.m_id;
		m_version = info.m_version;
	}

	public bool m_bNew { get; private set; }
	public int m_type { get; private set; }
	public int m_id { get; private set; }
    public int m_version { get; private set; }

	// タイプでIDを一意に識別するためのキー
	public string m_uniqueId
	{
		get
		{	
			// Example: id 12 and type 3 give "12 3"; the space keeps id 1 with type 23 apart from
			// id 12 with type 3.
			return m_id + " " + m_type; 
		}
	}

	/////////////////

	public bool Equals(ExpeditionViewedInfo other)
	{
		if(other == null) return false;
		return m_uniqueId == other.m_uniqueId;
	}

	public override int GetHashCode()
	{
		return m_uniqueId.GetHashCode();
	}

	public Hashtable convertToHashtable()
	{
        Hashtable uploadParam = new Hashtable();
		uploadParam["id"] = m_id;
		uploadParam["type"] = m_type;
		uploadParam["version"] = m_version;
		
		return uploadParam;
	}
}
