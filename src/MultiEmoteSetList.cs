/*
 * Holds one set of chosen emote ids together with a type number, read from and written to a
 * Hashtable with the keys type and aEmoteId.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

public class MultiEmoteSetList
{
	public MultiEmoteSetList( int type = -1, List<int> aList = null )
	{
		m_setListType	= type;
		m_aIdList		= aList;
	}

	public int			m_setListType	{ get; private set; }
	public List<int>	m_aIdList		{ get; private set; }

	public void updateIdList( List<int> aIdList)
	{
		// Stores a copy, so later edits to the caller's list do not change this set.
		m_aIdList = new List<int>(aIdList);
	}

	public void setInfo(Hashtable info)
	{
		m_setListType = AScomp.toInt(info["type"]);
		m_aIdList = new List<int>();
		foreach ( int emoteId in ( info["aEmoteId"] as ArrayList) )
		{
			m_aIdList.Add( emoteId );
		}
	}

	public Hashtable createNetData()
	{
		var ret = new Hashtable();
		ret["type"]		= m_setListType;
		ret["aEmoteId"]	= new ArrayList(m_aIdList);
		return ret;
	}
}
