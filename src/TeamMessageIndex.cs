/*
 * Holds a message index made of two unsigned halves read from a hashtable's "low" and "high"
 * entries, and orders indices by the high half first and the low half second. Built from a null
 * hashtable, an instance is marked null: getHash then returns null and every comparison operator
 * returns false.
 */
using System.Collections;
using UnityEngine;

public class TeamMessageIndex
{
	private uint _low = 0;
	private uint _high = 0;
	/// <summary>
	/// Set only when the constructor gets a null hashtable; _low and _high then stay 0.
	/// </summary>
	private bool _bNull = false;

	public TeamMessageIndex ( Hashtable obj )
	{
		if( obj != null )
		{
			_low = AScomp.toUint( obj[ "low" ] );
			_high = AScomp.toUint( obj[ "high" ] );
			_bNull = false;
		}
		else
			_bNull = true;
	}


	public override bool Equals (object obj)
	{
		if (obj == null || GetType ( ) != obj.GetType())
		{
			return false;
		}
		TeamMessageIndex p = (TeamMessageIndex) obj;
		
		return Equals ( p );
	}
	public bool Equals ( TeamMessageIndex compTeamMessageIdx )
	{
		if( (object) compTeamMessageIdx == null )
			return false;
		return ( (_high == compTeamMessageIdx._high) && (_low == compTeamMessageIdx._low) );
	}

	public override int GetHashCode () 
	{
		// The space keeps the halves apart, so low 1, high 23 gives "1 23" and low 12, high 3
		// gives "12 3".
		string messageId = _low.ToString() + " " + _high.ToString();
		return messageId.GetHashCode();
	}

	public Hashtable getHash()
	{
		if( _bNull )
			return null;
		Hashtable temp = new Hashtable();

		temp[ "low" ] = _low;
		temp[ "high" ] = _high;

		return temp;
	}



	public static bool operator ==(TeamMessageIndex c1, TeamMessageIndex c2)
	{
		// Casting to object avoids calling this operator again; a null reference on either side,
		// even on both, gives false.
		if( (object) c1 == null || (object) c2 ==null ) return false;
		if( c1._bNull || c2._bNull )
			return false;
		return ( (c1._high == c2._high) && (c1._low == c2._low) );
	}

	public static bool operator !=(TeamMessageIndex c1, TeamMessageIndex c2)
	{
		// So != is true whenever either side is null or marked null.
		return !(c1 == c2);
	}

	public static bool operator <(TeamMessageIndex c1, TeamMessageIndex c2)
	{
		if( c1._bNull || c2._bNull )
			return false;
		// For example, high 1, low 9 is less than high 2, low 0.
		if( c1._high < c2._high )
			return true;
		if( (c1._high == c2._high) && (c1._low < c2._low) )
			return true;
		return false;
	}
	public static bool operator >(TeamMessageIndex c1, TeamMessageIndex c2)
	{
		if( c1._bNull || c2._bNull )
			return false;
		if( c1._high > c2._high )
			return true;
		if( (c1._high == c2._high) && (c1._low > c2._low) )
			return true;
		return false;
	}
	public static bool operator <=(TeamMessageIndex c1, TeamMessageIndex c2)
	{
		if( c1._bNull || c2._bNull )
			return false;
		if( c1._high < c2._high )
			return true;
		if( (c1._high == c2._high) && (c1._low <= c2._low) )
			return true;
		return false;
	}
	public static bool operator >=(TeamMessageIndex c1, TeamMessageIndex c2)
	{
		if( c1._bNull || c2._bNull )
			return false;
		if( c1._high > c2._high )
			return true;
		if( (c1._high == c2._high) && (c1._low >= c2._low) )
			return true;
		return false;
	}

}
