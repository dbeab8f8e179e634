/*
 * Holds a route boss's id, species, level and shadow flag. setRouteBossInfo fills them from a
 * hashtable, and the properties expose them read-only.
 */
using System.Collections;

public class ProfileRouteBossInfo
{
	private int _bossId;
	private int _speciesId;
	private int _level;
	private bool _bShadow;

	public ProfileRouteBossInfo()
	{
	}

	public void setRouteBossInfo(Hashtable obj)
	{
		this._bossId = AScomp.toInt(obj["bossId"]);
		this._speciesId = AScomp.toInt(obj["speciesId"]);
		this._level = AScomp.toInt(obj["level"]);
		// Convert.ToBoolean gives false for null and true for any nonzero number. It throws
		// FormatException for a string other than true or false.
		this._bShadow = System.Convert.ToBoolean(obj["bShadow"]);
	}

	public int m_bossId
	{
		get { return this._bossId; }
	}
	
	public int m_speciesId
	{
		get { return this._speciesId; }
	}
	
	public int m_level
	{
		get { return this._level; }
	}

	public bool m_bShadow
	{
		get { return this._bShadow; }
	}
}
