/// <summary>
/// 캐러밴에 설정된 자신의 정보를 담고 있는 클래스
/// </summary>
public class ProfileVSCaravanStatus
{
	//===================================================================================
	// MEMBER VARIABLE
	//===================================================================================

	protected string _name;
	/// <summary>
	/// Loaded from the "userId" key and written back under that same key by copyData.
	/// </summary>
	protected int _id;
	protected int _level;
	protected int _characterIconId;
	protected int _titleId;

	//===================================================================================
	// CONSTRUCTOR
	//===================================================================================

	public ProfileVSCaravanStatus()
	{
	}

	//===================================================================================
	// PUBLIC VARIABLE
	//===================================================================================

	public string m_name
	{
		get
		{
			return _name;
		}
	}
	public int m_id
	{
		get
		{
			return _id;
		}
	}
	public int m_level
	{
		get
		{
			return _level;
		}
	}
	public int m_characterIconId
	{
		get
		{
			return _characterIconId;
		}
	}
	public int m_titleId
	{
		get
		{
			return _titleId;
		}
	}

	//===================================================================================
	// GET/SET
	//===================================================================================

	/// <summary>
	/// 전달받은 데이터에서 캐러밴 정보를 설정한다.
	/// </summary>
	public void setNetVSCaravanStatus(System.Collections.Hashtable status)
	{
		// Every field is overwritten on each call; a key missing from the table reads as null from
		// the Hashtable, and whatever the AScomp converter returns for null becomes the stored
		// value.
		_name = AScomp.toString(status["name"]);
		_id = AScomp.toInt(status["userId"]);
		_level = AScomp.toInt(status["level"]);
		_characterIconId = AScomp.toInt(status["characterIconId"]);
		_titleId = AScomp.toInt(status["titleId"]);
	}

	/// <summary>
	/// Builds a table with the same five keys that setNetVSCaravanStatus reads, so passing the
	/// result to setNetVSCaravanStatus on another instance reproduces these values.
	/// </summary>
	public System.Collections.Hashtable copyData()
	{
		// A new table is made on each call, so a caller can change it without touching this
		// object's fields.
		System.Collections.Hashtable data = new System.Collections.Hashtable();
		data["name"] = _name;
		data["userId"] = _id;
		data["level"] = _level;
		data["characterIconId"] = _characterIconId;
		data["titleId"] = _titleId;
		return data;
	}
}
