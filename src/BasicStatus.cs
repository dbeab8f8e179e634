/// <summary>
/// Holds seven int stats and two float stats as properties that store any value unchecked; the
/// constructor resets them through clear(), and clone() copies all nine into a new instance.
/// </summary>
class BasicStatus
{
	private int _hp;

	public int m_hp
	{
		get
		{
			return _hp;
		}
		set
		{
			_hp = value;
		}
	}

	private int _mp;

	public int m_mp
	{
		get
		{
			return _mp;
		}
		set
		{
			_mp = value;
		}
	}

	private int _atk;

	public int m_atk
	{
		get
		{
			return _atk;
		}
		set
		{
			_atk = value;
		}
	}

	private int _def;

	public int m_def
	{
		get
		{
			return _def;
		}
		set
		{
			_def = value;
		}
	}

	private int _agl;

	public int m_agl
	{
		get
		{
			return _agl;
		}
		set
		{
			_agl = value;
		}
	}

	private int _int;

	public int m_int
	{
		get
		{
			return _int;
		}
		set
		{
			_int = value;
		}
	}

	private float _crt;

	public float m_crt
	{
		get
		{
			return _crt;
		}
		set
		{
			_crt = value;
		}
	}

	private float _ddg;

	public float m_ddg
	{
		get
		{
			return _ddg;
		}
		set
		{
			_ddg = value;
		}
	}

	private int _luk;

	public int m_luk
	{
		get
		{
			return _luk;
		}
		set
		{
			_luk = value;
		}
	}

	public BasicStatus()
	{
		// Routing construction through clear() means a new instance and a cleared one hold
		// identical all-zero values.
		clear();
	}

	public void clear()
	{
		// The chained assignment runs right to left, so m_luk gets 0 first and each outer stat
		// takes that same 0.
		m_hp = (m_mp = (m_atk = (m_def = (m_agl = (m_int = (m_luk = 0))))));
		m_crt = (m_ddg = 0f);
	}

	/// <summary>
	/// Every stat is a value type, so the copy shares no state; later changes to either object
	/// leave the other unchanged.
	/// </summary>
	public BasicStatus clone()
	{
		return new BasicStatus
		{
			m_hp = m_hp,
			m_mp = m_mp,
			m_atk = m_atk,
			m_def = m_def,
			m_agl = m_agl,
			m_int = m_int,
			m_crt = m_crt,
			m_ddg = m_ddg,
			m_luk = m_luk
		};
	}
}
