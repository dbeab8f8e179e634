/*
 * Holds a destination given as a type and a place id. They are set by the constructor, both
 * defaulting to 0, or by setProfile from the type and placeId keys.
 */
using System.Collections;

public class ProfileDestination
{
	protected int _placeId;
	protected int _type;
	
	public ProfileDestination(int type = 0 , int placeId = 0) {
		this._placeId = placeId;
		this._type = type;
	}
	
	public int m_placeId{
		get { return this._placeId; }
	}
	
	public int m_type{
		get{ return this._type; }
	}
	
	public void setProfile(Hashtable itemObj) {
		this._type = AScomp.toInt(itemObj["type"]);
		this._placeId = AScomp.toInt(itemObj["placeId"]);
	}
} 
