/*
 * Holds a monster's base stats, level, cost and ranks, read from a hashtable, plus separate stat
 * sets for passive offsets, equip offsets, forced display values and limits, and turns them into
 * colored display strings. The constructor parses the hashtable, and generate builds one from
 * plain arguments so every instance, clones included, goes through the same parsing. Setters fill
 * the offset, forced and limit sets. Each m_disp property combines base plus passive (or the
 * forced value) and passes it to _makeDispStr, which picks a color from the plus/minus flag, the
 * stat limit or a passive difference. Display flags are read on every access, so set them before
 * reading display strings.
 */
using System.Collections;

/// <summary>
/// MonsterBasicStatusプロフィール
/// </summary>
public class ProfileMonsBasicStatus
{
	/// <summary>
	/// Base values parsed in the constructor; only these feed the m_org getters and compareStatus.
	/// </summary>
	private BasicStatus		_originalStatus = new BasicStatus();
	/// <summary>
	/// Added to the base value in display strings unless a forced value is set; reset by
	/// clearPassiveOffset.
	/// </summary>
	private BasicStatus		_passiveStatusOffset = new BasicStatus();
	/// <summary>
	/// Written by setEquipOffset and deep-copied by clone.
	/// </summary>
	private BasicStatus		_equipStatusOffset = new BasicStatus();
	/// <summary>
	/// Per-stat maxima from setStatusLimit; a limit of 0 or less turns off the cap color in
	/// _makeDispStr.
	/// </summary>
	private BasicStatus		_statusLimit = new BasicStatus();

	private int 			_level;										// レベル
	private int				_levelMax;									// 最大レベル
	/// <summary>
	/// Stays null until setForceDispStatus; while null, the display properties pass -1, meaning
	/// "use base plus passive".
	/// </summary>
	private BasicStatus		_forceDispStatus;							// 画面表示用ステータス(設定されている場合はこれが有効)
	private int				_cost;										// コスト
	private int				_currentRank;								// 現在設定されているランク
	private int				_defaultRank;								// 追加されたモンスター原初値ランク
	private int				_capRank;									// キャップランク

	private bool			_bDispPlusMinus = false;					// 表示文字列をプラスマイナスにするフラグ
	private bool			_bDispFoodPassiveColor = false;				// 表示文字列餌パッシブ補正色つけるかフラグ
	private bool			_bDispCapRank = false;						// 表示文字列キャップランク表示にするかフラグ

	public ProfileMonsBasicStatus( Hashtable netData, int levelMax, int currentRank, int defaultRank, int capRank )
	{
		// Keys are matched exactly as written, so the table must use these spellings, as generate
		// does.
		this._level				= AScomp.toInt( netData["level"] );
		this._levelMax			= levelMax;
		this._originalStatus.m_hp	= AScomp.toInt( netData["HP"] );
		this._originalStatus.m_mp	= AScomp.toInt( netData["MP"] );
		this._originalStatus.m_atk	= AScomp.toInt( netData["Atk"] );
		this._originalStatus.m_def	= AScomp.toInt( netData["Def"] );
		this._originalStatus.m_agl	= AScomp.toInt( netData["Agl"] );
		this._originalStatus.m_int	= AScomp.toInt( netData["Int"] );
		this._originalStatus.m_crt	= AScomp.toFloat( netData["Crt"] );
		this._originalStatus.m_ddg	= AScomp.toFloat( netData["Ddg"] );
		this._originalStatus.m_luk	= AScomp.toInt( netData["Luk"] );
		this._cost 				= AScomp.toInt( netData[ "cost" ] );
		this._currentRank		= currentRank;
		this._defaultRank		= defaultRank;
		this._capRank			= capRank;
	}

	/// <summary>
	/// 生成時に使う。
	/// </summary>
	static public ProfileMonsBasicStatus generate( int level, int levelMax, int HP, int MP ,int Atk, int Def, int Agl, int Int, float Crt, float Ddg, int Luk, int cost, int rank, int fixedRank, int capRank )
	{
		// Uses the same keys the constructor reads; Crt and Ddg are stored as floats and read back
		// with toFloat.
		Hashtable netData = new Hashtable();
		netData.Add( "level", level );
		netData.Add( "HP",	HP );
		netData.Add( "MP",	MP );
		netData.Add( "Atk",	Atk );
		netData.Add( "Def",	Def );
		netData.Add( "Agl",	Agl );
		netData.Add( "Int",	Int );
		netData.Add( "Crt",	Crt );
		netData.Add( "Ddg",	Ddg );
		netData.Add( "Luk",	Luk );
		netData.Add( "cost", cost );

		return new ProfileMonsBasicStatus( netData, levelMax, rank, fixedRank, capRank );
	}

	/// <summary>
	/// 複製
	/// </summary>
	/// <returns></returns>
	public ProfileMonsBasicStatus clone()
	{
		// Rebuilds through generate from the base values, then copies flags and clones each stat
		// set so the copy shares no BasicStatus objects with this instance.
		ProfileMonsBasicStatus copy = ProfileMonsBasicStatus.generate( m_level, m_levelMax, m_orgHp, m_orgMp, m_orgAtk, m_orgDef, m_orgAgl, m_orgInt, m_orgCrt, m_orgDdg, m_orgLuk, m_cost, _currentRank, _defaultRank, _capRank );

		copy._bDispPlusMinus		= this._bDispPlusMinus;
		copy._bDispFoodPassiveColor	= this._bDispFoodPassiveColor;
		copy._bDispCapRank			= this._bDispCapRank;

		copy._equipStatusOffset	= this._equipStatusOffset.clone();
		copy._passiveStatusOffset	= this._passiveStatusOffset.clone();
		// A copy made while no forced status is set keeps null and so shows base plus passive.
		if (_forceDispStatus != null) {
			copy._forceDispStatus	= this._forceDispStatus.clone();
		}
		copy._statusLimit 			= this._statusLimit.clone();

		return copy;
	}

	public void clearPassiveOffset()
	{
		_passiveStatusOffset.clear();
	}

	// 原始ステータス用
	public int m_level { get { return _level; } }
	public int m_levelMax { get { return _levelMax; } }
	public int m_cost { get { return _cost; } }
	public int m_orgHp { get { return _originalStatus.m_hp; } }
	public int m_orgMp { get { return _originalStatus.m_mp; } }
	public int m_orgAtk { get { return _originalStatus.m_atk; } }
	public int m_orgDef { get { return _originalStatus.m_def; } }
	public int m_orgAgl { get { return _originalStatus.m_agl; } }
	public int m_orgInt { get { return _originalStatus.m_int; } }
	public float m_orgCrt { get { return _originalStatus.m_crt; } }
	public float m_orgDdg { get { return _originalStatus.m_ddg; } }
	public int m_orgLuk { get { return _originalStatus.m_luk; } }

	/// <summary>
	/// Luk is not touched here, so the passive Luk offset keeps its earlier value.
	/// </summary>
	public void setPassiveOffset( int hp, int mp, int atk, int def, int agl, int inte, float crt, float ddg )
	{
		_passiveStatusOffset.m_hp  = hp;
		_passiveStatusOffset.m_mp  = mp;
		_passiveStatusOffset.m_atk = atk;
		_passiveStatusOffset.m_def = def;
		_passiveStatusOffset.m_agl = agl;
		_passiveStatusOffset.m_int = inte;
		_passiveStatusOffset.m_crt = crt;
		_passiveStatusOffset.m_ddg = ddg;
	}

	public void setEquipOffset( int hp, int mp, int atk, int def, int agl, int inte, float crt, float ddg )
	{
		_equipStatusOffset.m_hp  = hp;
		_equipStatusOffset.m_mp  = mp;
		_equipStatusOffset.m_atk = atk;
		_equipStatusOffset.m_def = def;
		_equipStatusOffset.m_agl = agl;
		_equipStatusOffset.m_int = inte;
		_equipStatusOffset.m_crt = crt;
		_equipStatusOffset.m_ddg = ddg;
		_equipStatusOffset.m_ddg = ddg;
	}

	public void setForceDispStatus( int hp, int mp, int atk, int def, int agl, int inte, float crt, float ddg, int luk )
	{
		// A new object each call, so a clone holding an earlier forced status is not changed.
		_forceDispStatus = new BasicStatus();

		_forceDispStatus.m_hp  = hp;		// 画面表示最終HP
		_forceDispStatus.m_mp  = mp;
		_forceDispStatus.m_atk = atk;
		_forceDispStatus.m_def = def;
		_forceDispStatus.m_agl = agl;
		_forceDispStatus.m_int = inte;
		_forceDispStatus.m_crt = crt;
		_forceDispStatus.m_ddg = ddg;
		_forceDispStatus.m_luk = luk;
	}

	public string m_dispLevel
	{
		get
		{
			if (_bDispCapRank)
				return string.Empty;
			// Passing cap -1 instead of leaving it null keeps _makeDispStr from using the default
			// cap of 9999.
			return _makeDispStr( m_level, m_levelMax, cap : -1 );
		}
	}

	/// <summary>
	/// パッシブ補正値を加算して表示文字列を作成する
	/// </summary>
	/// <param name="orgValue"></param>
	/// <param name="passiveValue"></param>
	/// <param name="forceValue"></param>
	/// <param name="max"></param>
	/// <returns></returns>
	private string _makeDispIntValueCore( int orgValue, int passiveValue, int forceValue, int max )
	{
		// -1 is the "not forced" marker, so a forced value of -1 cannot be shown. Example: base
		// 120, passive 15, no forced status gives 135, shown pink only if the food-passive flag is
		// set and no cap color applies.
		int val = ( forceValue == -1 ) ? ( orgValue + passiveValue ) : forceValue;
		bool bDiffOriginal = ( passiveValue != 0 );
		return _makeDispStr( val, max, ( bDiffOriginal && _bDispFoodPassiveColor ) );
	}

	private string _makeDispNumberValue( float orgValue, float passiveValue, float forceValue, float max )
	{
		// Float version of the same rule; the marker is matched exactly against -1.0f and bNumber
		// is passed on to the string formatting.
		float val = ( forceValue == -1.0f ) ? ( orgValue + passiveValue ) : forceValue;
		bool bDiffOriginal = ( passiveValue != 0 );
		return _makeDispStr( val, max, ( bDiffOriginal && _bDispFoodPassiveColor ), cap : -1, bNumber : true );
	}

	private string _makeDispIntValue( int orgValue, int passiveValue, int forceValue, int max )
	{
		string dispStr = _makeDispIntValueCore( orgValue, passiveValue, forceValue, max );
		if (_bDispCapRank)
		{
			// In cap-rank mode the 0x66FFCC tag is removed from the string, then any non-empty
			// result is wrapped in that tag and full-width parentheses, so "135" becomes the tag
			// followed by "（135）".
			dispStr = AScomp.replace( dispStr, TextControl.createColorTag( 0x66FFCC ), string.Empty );
			if (0 < dispStr.Length)
				dispStr = TextControl.createColorTag( 0x66FFCC ) + "（" + dispStr + "）";
		}
		return dispStr;
	}

	public string m_dispHp { get { return _makeDispIntValue( m_orgHp, _passiveStatusOffset.m_hp, _forceDispStatus == null ? -1 : _forceDispStatus.m_hp, _statusLimit.m_hp ); } }

	public string m_dispMp { get { return _makeDispIntValue( m_orgMp, _passiveStatusOffset.m_mp, _forceDispStatus == null ? -1 : _forceDispStatus.m_mp, _statusLimit.m_mp ); } }

	public string m_dispAtk { get { return _makeDispIntValue( m_orgAtk, _passiveStatusOffset.m_atk, _forceDispStatus == null ? -1 : _forceDispStatus.m_atk, _statusLimit.m_atk ); } }

	public string m_dispDef { get { return _makeDispIntValue( m_orgDef, _passiveStatusOffset.m_def, _forceDispStatus == null ? -1 : _forceDispStatus.m_def, _statusLimit.m_def ); } }

	public string m_dispAgl { get { return _makeDispIntValue( m_orgAgl, _passiveStatusOffset.m_agl, _forceDispStatus == null ? -1 : _forceDispStatus.m_agl, _statusLimit.m_agl ); } }

	public string m_dispInt { get { return _makeDispIntValue( m_orgInt, _passiveStatusOffset.m_int, _forceDispStatus == null ? -1 : _forceDispStatus.m_int, _statusLimit.m_int ); } }

	public string m_dispCrt
	{
		get
		{
			// Crt and Ddg, like level, show nothing in cap-rank mode, while the integer stats show
			// the parenthesized form.
			if (_bDispCapRank)
				return string.Empty;
			return _makeDispNumberValue( m_orgCrt, _passiveStatusOffset.m_crt, _forceDispStatus == null ? -1.0f : _forceDispStatus.m_crt, _statusLimit.m_crt );
		}
	}

	public string m_dispDdg
	{
		get
		{
			if (_bDispCapRank)
				return string.Empty;
			return _makeDispNumberValue( m_orgDdg, _passiveStatusOffset.m_ddg, _forceDispStatus == null ? -1.0f : _forceDispStatus.m_ddg, _statusLimit.m_ddg );
		}
	}

	public string m_dispLuk
	{
		get
		{
			return _makeDispIntValue( m_orgLuk, _passiveStatusOffset.m_luk, _forceDispStatus == null ? -1 : _forceDispStatus.m_luk, _statusLimit.m_luk );
		}
	}

	/// <summary>
	/// Max -1 never passes the "max &gt; 0" check, so cost gets no limit color.
	/// </summary>
	public string m_dispCost { get { return _makeDispStr( m_cost, -1, cap : -1 ); } }

	public void setStatusLimit( ProfileMonster profile )
	{
		// Only the seven integer limits are set; Crt and Ddg limits keep their previous values. A
		// null profile clears all limits.
		if (null != profile) {
			_statusLimit.m_hp  = profile.m_maxHp;
			_statusLimit.m_mp  = profile.m_maxMp;
			_statusLimit.m_atk = profile.m_maxAtk;
			_statusLimit.m_def = profile.m_maxDef;
			_statusLimit.m_agl = profile.m_maxAgl;
			_statusLimit.m_int = profile.m_maxInt;
			_statusLimit.m_luk = profile.m_maxLuk;
		}
		else {
			_statusLimit.clear();
		}
	}

	// 餌パッシブの数値反映色つけフラグ
	public bool m_bDispFoodPassiveColor { set { _bDispFoodPassiveColor = value; } }

	// キャップランク表示フラグ
	public bool m_bDispCapRank { set { _bDispCapRank = value; } }

	// 比較対象ステータス
	public int compareStatus( ProfileMonsBasicStatus compareTargetStatus )
	{
		// Returns 1 if any of the eight base stats (Luk not included) is below the target's, else
		// 0. Example: HP 100 against 120 gives 1 even if every other stat is higher.
		if ( m_orgHp < compareTargetStatus.m_orgHp ||
			 m_orgMp < compareTargetStatus.m_orgMp ||
			 m_orgAtk < compareTargetStatus.m_orgAtk ||
			 m_orgDef < compareTargetStatus.m_orgDef ||
			 m_orgAgl < compareTargetStatus.m_orgAgl ||
			 m_orgInt < compareTargetStatus.m_orgInt ||
			 m_orgCrt < compareTargetStatus.m_orgCrt ||
			 m_orgDdg < compareTargetStatus.m_orgDdg ){
			return 1;
		}

		return 0;
	}

	// 比較対象コスト
	public int compareCost( ProfileMonsBasicStatus compareTargetStatus )
	{
		int compareCost = compareTargetStatus.m_cost;
		// Positive when the target costs more: target 30, this 25 gives 5.
		return (compareCost - _cost);
	}

	// プラスマイナス表示フラグ
	public bool m_bDispPlusMinus { set { _bDispPlusMinus = value; } }

	/// <summary>
	/// 表示文字列作成
	/// </summary>
	/// <returns></returns>
	private string _makeDispStr( object value, object max, bool bDiffOriginal = false, object cap = null, bool bNumber = false )
	{
		// Only callers that leave cap unset get 9999; callers passing -1 keep -1.
		if (null == cap) {
			cap = 9999;
		}

		// プラスマイナスの場合はデータなしは表示なしにする
		if (_bDispPlusMinus && null == value) {
			return string.Empty;
		}
	
		string strColor = string.Empty;	
		if (_bDispPlusMinus) {
			// In plus/minus mode the color depends only on the value, and the limit and passive
			// colors are skipped.
			strColor = MonsterCommon.getUpDownColor( AScomp.toInt( value ));
		}
		else {
			// strColor is always empty at this point, so in practice the test is just max > 0. The
			// limit color wins over the passive color below.
			if (strColor == string.Empty && 0 < AScomp.toInt( max )) {
				strColor = MonsterCommon.getStatusCapColor( AScomp.toInt( value ), AScomp.toInt( max ), AScomp.toInt( cap ) );
			}

			// カラー化するかどうか
			if (strColor == string.Empty && bDiffOriginal)
				strColor = TextControl.createColorTag( 0xFF5596 );
		}

		// The value is converted with AScomp.toInt even for Crt and Ddg, and bNumber tells
		// getStatusString to format it as a number.
		return strColor + MonsterCommon.getStatusString( AScomp.toInt( value ), _bDispPlusMinus, bNumber );
	}
}
