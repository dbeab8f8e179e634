/// <summary>
/// Sorts and filters lists of monsters by a chosen stat, and describes each sort option for
/// display. A table indexed by sort id supplies each option's message id, a dstatus value and a
/// cost-display flag, and the get/is helpers read from it. sortMons clones the input list, picks
/// one of the paired comparison callbacks by sort id, hands that callback to AScomp.sort and
/// returns the clone. Every comparison and filter callback first turns each list element into a
/// ProfileMonster through the shared static _cbChangeProfile converter, or by a plain cast when no
/// converter is set, so sortMons installs the icon converter before sorting and clears it
/// afterwards. When two monsters tie on the primary stat, _compareSortMonsProfCommon decides.
/// </summary>
public class MonsterSorter {
	/// <summary>
	/// Sort ids double as indexes into _A_SORT_DATA, so each value here must match the position of
	/// its entry in that table; apart from 0, the ids come in pairs, odd then even, giving the two
	/// directions of one key.
	/// </summary>
	public const int SORT_ID_FREE            =  0;
	public const int SORT_ID_NAME_ASC        =  1;
	public const int SORT_ID_NAME_DSC        =  2;
	public const int SORT_ID_SPNAME_ASC      =  3;
	public const int SORT_ID_SPNAME_DSC      =  4;
	public const int SORT_ID_NEW             =  5;
	public const int SORT_ID_OLD             =  6;
	public const int SORT_ID_RANK_ASC        =  7;
	public const int SORT_ID_RANK_DSC        =  8;
	public const int SORT_ID_COST_ASC        =  9;
	public const int SORT_ID_COST_DSC        = 10;
	public const int SORT_ID_LEVEL_ASC       = 11;
	public const int SORT_ID_LEVEL_DSC       = 12;
	public const int SORT_ID_HP_ASC          = 13;
	public const int SORT_ID_HP_DSC          = 14;
	public const int SORT_ID_MP_ASC          = 15;
	public const int SORT_ID_MP_DSC          = 16;
	public const int SORT_ID_ATK_ASC         = 17;
	public const int SORT_ID_ATK_DSC         = 18;
	public const int SORT_ID_DEF_ASC         = 19;
	public const int SORT_ID_DEF_DSC         = 20;
	public const int SORT_ID_AGL_ASC         = 21;
	public const int SORT_ID_AGL_DSC         = 22;
	public const int SORT_ID_INT_ASC         = 23;
	public const int SORT_ID_INT_DSC         = 24;
	public const int SORT_ID_LUK_ASC         = 25;
	public const int SORT_ID_LUK_DSC         = 26;

	/// <summary>
	/// Count of sort ids and the declared size of the table array; because the array initializer
	/// gives an explicit size, C# rejects the build unless exactly this many entries are listed, so
	/// adding an id means raising this value and adding a table entry together.
	/// </summary>
	public const int NUM_SORT_ID      = 27;

	/// <summary>
	/// Maps one list element, whatever its type, to the ProfileMonster that the sort and filter
	/// callbacks read.
	/// </summary>
	public delegate ProfileMonster callbackChangeProfile( object a );
	/// <summary>
	/// Instance property over a static field: setting it through any instance changes the converter
	/// used by every static callback below, and sortMons clears it when it finishes.
	/// </summary>
	public callbackChangeProfile	m_cbChangeProfile {
		get { return _cbChangeProfile;  }
		set { _cbChangeProfile = value; }
	}
	/// <summary>
	/// Shared converter read by all callbacks; null means elements are cast straight to
	/// ProfileMonster.
	/// </summary>
	protected static callbackChangeProfile	_cbChangeProfile = null;
	/// <summary>
	/// Called at the end of sortMons, so a later call, or a filter run outside sortMons, falls back
	/// to the plain cast.
	/// </summary>
	private static void resetChangeProf() { _cbChangeProfile = null; }
	/// <summary>
	/// Installs _cbChangeIconProf, for lists whose elements are MonsterIconProf objects rather than
	/// ProfileMonster.
	/// </summary>
	private static void setChangeIconProf() {
		_cbChangeProfile = _cbChangeIconProf;
	}
	protected static ProfileMonster _cbChangeIconProf( object a ) {
		// Every element must be a MonsterIconProf here: for any other type the as cast yields null
		// and reading m_profMons throws NullReferenceException.
		MonsterIconProf icon = a as MonsterIconProf;
		return icon.m_profMons;
	}

	
	/// <summary>
	/// One Hashtable per sort id, in sort-id order: msgId feeds getSortName, dstatus is returned by
	/// getSortDstatus, and bDispCost is true only for the two cost entries at ids 9 and 10. Values
	/// are stored boxed, so the readers convert them on the way out.
	/// </summary>
	protected static System.Collections.ArrayList _A_SORT_DATA = new System.Collections.ArrayList(
		new System.Collections.Hashtable[ NUM_SORT_ID ] {
			new System.Collections.Hashtable() {
				{ "msgId"    , 270 },
				{ "dstatus"  , 0 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 272 },
				{ "dstatus"  , 0 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 273 },
				{ "dstatus"  , 0 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 275 },
				{ "dstatus"  , 0 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 276 },
				{ "dstatus"  , 0 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 280 },
				{ "dstatus"  , 12 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 281 },
				{ "dstatus"  , 12 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 283 },
				{ "dstatus"  , 0 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 284 },
				{ "dstatus"  , 0 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 286 },
				{ "dstatus"  , 0 },
				{ "bDispCost", true },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 287 },
				{ "dstatus"  , 0 },
				{ "bDispCost", true },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 299 },
				{ "dstatus"  , 11 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 300 },
				{ "dstatus"  , 11 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 302 },
				{ "dstatus"  , 5 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 303 },
				{ "dstatus"  , 5 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 305 },
				{ "dstatus"  , 6 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 306 },
				{ "dstatus"  , 6 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 308 },
				{ "dstatus"  , 7 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 309 },
				{ "dstatus"  , 7 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 311 },
				{ "dstatus"  , 8 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 312 },
				{ "dstatus"  , 8 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 314 },
				{ "dstatus"  , 9 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 315 },
				{ "dstatus"  , 9 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 317 },
				{ "dstatus"  , 10 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 318 },
				{ "dstatus"  , 10 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 2464 },
				{ "dstatus"  , 14 },
				{ "bDispCost", false },
			},
			new System.Collections.Hashtable() {
				{ "msgId"    , 2465 },
				{ "dstatus"  , 14 },
				{ "bDispCost", false },
			}
		}
	);
	public void release()
	{

	}

	/// <summary>
	/// Indexes the table directly, so a sortId below 0 or at or above NUM_SORT_ID throws
	/// ArgumentOutOfRangeException from ArrayList rather than returning -1; the -1 path covers only
	/// an entry that is not a Hashtable.
	/// </summary>
	public static int getSortMessageId( int sortId ) {
		System.Collections.Hashtable d_sort = _A_SORT_DATA[ sortId ] as System.Collections.Hashtable;
		// Example: sortId 5 reads entry 5 and returns 280.
		return AScomp.toInt( d_sort != null ? d_sort[ "msgId" ] : -1 );
	}
	
	/// <summary>
	/// Turns the table's message id into text through MessageManager; an id of -1 gives
	/// string.Empty without calling MessageManager.
	/// </summary>
	public static string getSortName( int sortId ) {
		int messageId = getSortMessageId( sortId );
		return ( messageId != -1 ) ?
				MessageManager.getInstance().getMessage( messageId ) : string.Empty;
	}
	
	/// <summary>
	/// Same lookup as getSortMessageId but on the dstatus key, falling back to 0 rather than -1;
	/// for example, sortId 11 and sortId 12 both give 11, since the two directions of one key share
	/// a dstatus.
	/// </summary>
	public static int getSortDstatus( int sortId ) {
		System.Collections.Hashtable d_sort = _A_SORT_DATA[ sortId ] as System.Collections.Hashtable;
		return AScomp.toInt( d_sort != null ? d_sort[ "dstatus" ] : 0 );
	}
	
	/// <summary>
	/// Reads bDispCost with Convert.ToBoolean, so with the current table only SORT_ID_COST_ASC and
	/// SORT_ID_COST_DSC return true; an entry that is not a Hashtable gives false.
	/// </summary>
	public static bool isSortDispCost( int sortId ) {
		System.Collections.Hashtable d_sort = _A_SORT_DATA[ sortId ] as System.Collections.Hashtable;
		return ( d_sort != null ? System.Convert.ToBoolean( d_sort[ "bDispCost" ] ) : false );
	}
	
	
	// ■入手日付が新しい順
	public static bool cbSortNew( object a, object b ) {
		// With no converter set, each element must already be a ProfileMonster; otherwise as gives
		// null and the field read below throws.
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Subtracts a's born time from b's and returns true when the result is positive. Example:
		// a born at 100 and b at 150 give n = 50, so true; the final order depends on how
		// AScomp.sort applies this bool.
		int n = b_mpf.m_bornTime - a_mpf.m_bornTime;
		
		if ( n == 0 ) {
			// false skips the born-time step in the shared tie-break, because the born times are
			// already known to be equal here and that step would only yield 0 again.
			n = _compareSortMonsProfCommon( a_mpf, b_mpf, false );
		}
		// A tie that survives every tie-break gives n = 0 and therefore false, the same result as
		// a negative n.
		return ( n > 0 );
	}
	// ■入手日付が古い順
	public static bool cbSortOld( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Reverse of cbSortNew: n is a minus b, so a born at 150 and b at 100 give 50 and true.
		int n = a_mpf.m_bornTime - b_mpf.m_bornTime;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf, false );
		}
		return ( n > 0 );
	}
	// ■ランクが高い順
	public static bool cbSortRankAsc( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// n > 0 when a's rank exceeds b's; for example, ranks 4 and 2 give n = 2 and true. Equal
		// ranks go to the full tie-break, born time included.
		int n = a_mpf.m_rank - b_mpf.m_rank;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	// ■ランクが低い順
	public static bool cbSortRankDes( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Operands are swapped against cbSortRankAsc, so ranks 4 and 2 give -2 and false. The
		// tie-break call is not swapped, so for equal ranks both callbacks return the same bool.
		int n = b_mpf.m_rank - a_mpf.m_rank;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	
	// ■コストが高い順
	public static bool cbSortCostAsc( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Same pattern on m_cost; costs 30 and 25 give n = 5 and true.
		int n = a_mpf.m_cost - b_mpf.m_cost;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	// ■コストが低い順
	public static bool cbSortCostDes( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Cost with operands swapped: costs 30 and 25 give -5 and false, and equal costs fall to
		// the same tie-break as cbSortCostAsc.
		int n = b_mpf.m_cost - a_mpf.m_cost;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	
	// ■レベルが高い順
	public static bool cbSortLevelAsc( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Level is also a key inside _compareSortMonsProfCommon, but here the levels are already
		// equal when it is called, so that step yields 0 and the result is decided by reference
		// book number, then experience, then born time.
		int n = a_mpf.m_level - b_mpf.m_level ;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	// ■レベルが低い順
	public static bool cbSortLevelDes( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Levels 20 and 15 give -5 and false here, where cbSortLevelAsc gives true.
		int n = b_mpf.m_level - a_mpf.m_level;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	
	// ■最大HPが高い順
	public static bool cbSortMaxHpAsc( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Compares m_totalHp; totals 500 and 480 give 20 and true.
		int n = a_mpf.m_totalHp - b_mpf.m_totalHp;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	// ■最大HPが低い順
	public static bool cbSortMaxHpDes( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// HP operands swapped: 500 and 480 give -20 and false.
		int n = b_mpf.m_totalHp - a_mpf.m_totalHp;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	
	// ■最大MPが高い順
	public static bool cbSortMaxMpAsc( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Compares m_totalMp; 60 and 45 give 15 and true.
		int n = a_mpf.m_totalMp - b_mpf.m_totalMp;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	// ■最大MPが低い順
	public static bool cbSortMaxMpDes( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// MP operands swapped: 60 and 45 give -15 and false.
		int n = b_mpf.m_totalMp - a_mpf.m_totalMp;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	
	// ■ちから(攻撃力)が高い順
	public static bool cbSortAtkAsc( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Compares m_totalAtk as a minus b; equal totals go to the shared tie-break with born time
		// included.
		int n = a_mpf.m_totalAtk - b_mpf.m_totalAtk;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	// ■ちから(攻撃力)が低い順
	public static bool cbSortAtkDes( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Attack operands swapped, so the bool is inverted for every pair whose totals differ.
		int n = b_mpf.m_totalAtk - a_mpf.m_totalAtk;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	
	// ■まもり(防御力)が高い順
	public static bool cbSortDefAsc( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Compares m_totalDef; 90 and 100 give -10 and false.
		int n = a_mpf.m_totalDef - b_mpf.m_totalDef;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	// ■まもり(防御力)が低い順
	public static bool cbSortDefDes( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Defence operands swapped: 90 and 100 give 10 and true.
		int n = b_mpf.m_totalDef - a_mpf.m_totalDef;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	
	// ■すばやさ(素早さ)が高い順
	public static bool cbSortAglAsc( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Compares m_totalAgl as a minus b and returns true only for a positive difference.
		int n = a_mpf.m_totalAgl - b_mpf.m_totalAgl;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	// ■すばやさ(素早さ)が低い順
	public static bool cbSortAglDes( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Agility operands swapped; equal agility gives the same bool as cbSortAglAsc.
		int n = b_mpf.m_totalAgl - a_mpf.m_totalAgl;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	
	// ■かしこさ(魔力)が高い順
	public static bool cbSortIntAsc( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Compares m_totalInt; totals of 70 and 70 tie and defer to _compareSortMonsProfCommon.
		int n = a_mpf.m_totalInt - b_mpf.m_totalInt;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	// ■かしこさ(魔力)が低い順
	public static bool cbSortIntDes( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Intelligence operands swapped: totals 70 and 40 give -30 and false.
		int n = b_mpf.m_totalInt - a_mpf.m_totalInt;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	
	// ■うんのよさ(運の良さ)が高い順
	public static bool cbSortLukAsc( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Compares m_totalLuk; 40 and 35 give 5 and true.
		int n = a_mpf.m_totalLuk - b_mpf.m_totalLuk;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}
	// ■うんのよさ(運の良さ)が低い順
	public static bool cbSortLukDes( object a, object b ) {
		ProfileMonster a_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( a ) : a as ProfileMonster;
		ProfileMonster b_mpf = ( _cbChangeProfile != null ) ? _cbChangeProfile( b ) : b as ProfileMonster;
		// Luck operands swapped, with the same tie-break as every other primary-key callback.
		int n = b_mpf.m_totalLuk - a_mpf.m_totalLuk;
		
		if ( n == 0 ) {
			n = _compareSortMonsProfCommon( a_mpf, b_mpf );
		}
		return ( n > 0 );
	}




	// ■スキルフィルタ:メラコークス
	public static bool cbFilterSkillMera( object a, int index, System.Collections.ArrayList ary ) {
		// The decision comes from the element's skills alone. sortMons clears the converter when
		// it returns, so to filter a list of icons the caller must set m_cbChangeProfile first;
		// otherwise every element must be a ProfileMonster.
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			// A skill is skipped only when all three conditions hold: it is a real skill, m_roots
			// is not 3, and its m_level exceeds the monster's. Example: a level-10 monster with a
			// level-12 skill of roots 1 skips that skill, while the same skill with roots 3 is
			// checked.
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			// Scans every resist id of each checked skill; the first match ends the whole search
			// with true.
			foreach( int nRstId in eachSkill.m_skillParam.m_aResist ) {
				if ( nRstId == 0 ) {
					return true;
				}
			}
		}
		// Reached when no checked skill has the id, including when the skill list is empty.
		return false;
	}
	
	// ■スキルフィルタ:ヒャドコークス
	public static bool cbFilterSkillHyado( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			foreach( int nRstId in eachSkill.m_skillParam.m_aResist ) {
				// Identical to cbFilterSkillMera except that it matches resist id 3.
				if ( nRstId == 3 ) {
					return true;
				}
			}
		}
		return false;
	}
	
	// ■スキルフィルタ:イオコークス
	public static bool cbFilterSkillIo( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			foreach( int nRstId in eachSkill.m_skillParam.m_aResist ) {
				// Matches resist id 1; the skip rule and early return are the same as in the other
				// resist filters.
				if ( nRstId == 1 ) {
					return true;
				}
			}
		}
		return false;
	}
	
	// ■スキルフィルタ:バギコークス
	public static bool cbFilterSkillBagi( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			foreach( int nRstId in eachSkill.m_skillParam.m_aResist ) {
				// Matches resist id 2; a monster whose only id-2 skill is above its level and not
				// roots 3 gets false.
				if ( nRstId == 2 ) {
					return true;
				}
			}
		}
		return false;
	}
	
	// ■スキルフィルタ:デインコークス
	public static bool cbFilterSkillDein( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			foreach( int nRstId in eachSkill.m_skillParam.m_aResist ) {
				// Matches resist id 4.
				if ( nRstId == 4 ) {
					return true;
				}
			}
		}
		return false;
	}
	
	// ■スキルフィルタ:ギラコークス
	public static bool cbFilterSkillGira( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			foreach( int nRstId in eachSkill.m_skillParam.m_aResist ) {
				// Matches resist id 6, while cbFilterSkillDoruma below uses 5, so the literals do
				// not follow the order of the methods.
				if ( nRstId == 6 ) {
					return true;
				}
			}
		}
		return false;
	}
	
	// ■スキルフィルタ:ドルマコークス
	public static bool cbFilterSkillDoruma( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			foreach( int nRstId in eachSkill.m_skillParam.m_aResist ) {
				// Matches resist id 5.
				if ( nRstId == 5 ) {
					return true;
				}
			}
		}
		return false;
	}
	
	// ■スキルフィルタ:ザキコークス
	public static bool cbFilterSkillZaki( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			foreach( int nRstId in eachSkill.m_skillParam.m_aResist ) {
				// Matches resist id 18, the only resist filter whose id lies outside 0 to 6.
				if ( nRstId == 18 ) {
					return true;
				}
			}
		}
		return false;
	}
	
	// ■【回復系】スキルフィルタ
	public static bool cbFilterSkillHealing( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			// Category filters test m_skillParam.m_category instead of the resist list: this one
			// matches 2, cbFilterSkillRevival matches 3, cbFilterSkillCure 4 and
			// cbFilterSkillPowerup 5. The skip rule is the same as in the resist filters.
			if ( eachSkill.m_skillParam.m_category == 2 ) {
				return true;
			}
		}
		return false;
	}
	
	// ■【蘇生系】スキルフィルタ
	public static bool cbFilterSkillRevival( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			// Same loop as cbFilterSkillHealing, matching category 3.
			if ( eachSkill.m_skillParam.m_category == 3 ) {
				return true;
			}
		}
		return false;
	}
	
	// ■【状態異常回復系】スキルフィルタ
	public static bool cbFilterSkillCure( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			// Matches category 4.
			if ( eachSkill.m_skillParam.m_category == 4 ) {
				return true;
			}
		}
		return false;
	}
	
	// ■【能力アップ系スキルフィルタ】
	public static bool cbFilterSkillPowerup( object a, int index, System.Collections.ArrayList ary ) {
		ProfileMonster mpf = (_cbChangeProfile != null) ? _cbChangeProfile( a ) : a as ProfileMonster;
		System.Collections.ArrayList aMonsSkill = mpf.m_aMonsSkill;
		foreach( ProfileMonsterSkill eachSkill in aMonsSkill ) {
			if (( eachSkill.m_bNothingSkill == false )&&( eachSkill.m_roots != 3 )&&(eachSkill.m_level > mpf.m_level)){
				continue;  // 未習得スキルの場合は対象外
			}
			// Matches category 5; one matching usable skill is enough for true.
			if ( eachSkill.m_skillParam.m_category == 5 ) {
				return true;
			}
		}
		return false;
	}




	// ■公開 ソート処理実行(モンスター)
	//		*一瞬本番関数内でchangeClass()しても良さそうなものだが
	//		サーバーのレスポンス待ちeventが入るケースが頻発して
	//		イベント登録直後に消されると困ること（例 falseで登録して trueで呼びたい）
	public static System.Collections.ArrayList sortMons( System.Collections.ArrayList aSrcMons, int sortId, bool bIconToProf = true ) {
		// ArrayList.Clone makes a shallow copy, so sorting reorders only the returned list; the
		// caller's list keeps its order, while the element objects are shared between both lists.
		System.Collections.ArrayList aNextMons = aSrcMons.Clone() as System.Collections.ArrayList;		

		// With bIconToProf false, whatever converter is already in _cbChangeProfile is used,
		// including one set through m_cbChangeProfile, or the plain cast if none is set.
		if ( bIconToProf ) {
			// モンスターアイコンをprofに情報変更する
			setChangeIconProf();
		}

		// Each id picks one callback for AScomp.sort; ids without a sorting case leave the clone
		// in input order.
		switch( sortId ) {
		// Free order falls through to the newest-first callback, so ids 0 and 5 give identical
		// results.
		case SORT_ID_FREE:   // とりあえずNEW順と同じ
		case SORT_ID_NEW:
			AScomp.sort( aNextMons, cbSortNew );
			break;
		case SORT_ID_OLD:
			AScomp.sort( aNextMons, cbSortOld );
			break;
		
		// The four name ids have no comparator and only raise the assert; if the assert returns,
		// the unsorted clone is returned and the converter is still cleared.
		case SORT_ID_NAME_ASC:
			DebugUtil.assert( false, "invalid sort id" );  // 使われない
			break;
		case SORT_ID_NAME_DSC:
			DebugUtil.assert( false, "invalid sort id" );  // 使われない
			break;
		case SORT_ID_SPNAME_ASC:
			DebugUtil.assert( false, "invalid sort id" );  // 使われない
			break;
		case SORT_ID_SPNAME_DSC:
			DebugUtil.assert( false, "invalid sort id" );  // 使われない
			break;
			
		case SORT_ID_RANK_ASC:	// ■ランクが高い順
			AScomp.sort( aNextMons, cbSortRankAsc );
			break;
		case SORT_ID_RANK_DSC:	// ■ランクが低い順
			AScomp.sort( aNextMons, cbSortRankDes );
			break;
		
		case SORT_ID_COST_ASC:	// ■コストが高い順
			AScomp.sort( aNextMons, cbSortCostAsc );
			break;
		case SORT_ID_COST_DSC:	// ■コストが低い順
			AScomp.sort( aNextMons, cbSortCostDes );
			break;
		
		case SORT_ID_LEVEL_ASC:	// ■レベルが高い順
			AScomp.sort( aNextMons, cbSortLevelAsc );
			break;
		case SORT_ID_LEVEL_DSC:	// ■レベルが低い順
			AScomp.sort( aNextMons, cbSortLevelDes );
			break;
		
		case SORT_ID_HP_ASC:	// ■最大HPが高い順
			AScomp.sort( aNextMons, cbSortMaxHpAsc );
			break;
		case SORT_ID_HP_DSC:	// ■最大HPが低い順
			AScomp.sort( aNextMons, cbSortMaxHpDes );
			break;
			
		case SORT_ID_MP_ASC:	// ■最大MPが高い順
			AScomp.sort( aNextMons, cbSortMaxMpAsc );
			break;
		case SORT_ID_MP_DSC:	// ■最大MPが低い順
			AScomp.sort( aNextMons, cbSortMaxMpDes );
			break;
		
		case SORT_ID_ATK_ASC:	// ■ちから(攻撃力)が高い順
			AScomp.sort( aNextMons, cbSortAtkAsc );
			break;
		case SORT_ID_ATK_DSC:	// ■ちから(攻撃力)が低い順
			AScomp.sort( aNextMons, cbSortAtkDes );
			break;
		
		case SORT_ID_DEF_ASC:	// ■まもり(防御力)が高い順
			AScomp.sort( aNextMons, cbSortDefAsc );
			break;
		case SORT_ID_DEF_DSC:	// ■まもり(防御力)が低い順
			AScomp.sort( aNextMons, cbSortDefDes );
			break;
		
		case SORT_ID_AGL_ASC:	// ■すばやさ(素早さ)が高い順
			AScomp.sort( aNextMons, cbSortAglAsc );
			break;
		case SORT_ID_AGL_DSC:	// ■すばやさ(素早さ)が低い順
			AScomp.sort( aNextMons, cbSortAglDes );
			break;
		
		case SORT_ID_INT_ASC:	// ■かしこさ(魔力)が高い順
			AScomp.sort( aNextMons, cbSortIntAsc );
			break;
		case SORT_ID_INT_DSC:	// ■かしこさ(魔力)が低い順
			AScomp.sort( aNextMons, cbSortIntDes );
			break;
		
		case SORT_ID_LUK_ASC:	// ■うんのよさ(運の良さ)が高い順
			AScomp.sort( aNextMons, cbSortLukAsc );
			break;
		case SORT_ID_LUK_DSC:	// ■うんのよさ(運の良さ)が低い順
			AScomp.sort( aNextMons, cbSortLukDes );
			break;
		
		// Also covers any id outside 0 to 26; like the name ids it returns the clone unsorted, and
		// since this method never indexes the table, no range exception arises here.
		default:
			DebugUtil.assert( false, "invalid sort id" );
			break;
		}

		// ●ソート対象を消しておく
		resetChangeProf();
		
		// resetChangeProf runs just above on every path that leaves the switch normally; an
		// exception thrown from a callback skips it and leaves the converter set.
		return aNextMons;
	}


	// ■共通比較処理
	protected static int _compareSortMonsProfCommon( ProfileMonster monsL, ProfileMonster monsR, bool bBornTime = true ) {
		// Tie-break order: species reference book number as L minus R, then level as R minus L,
		// then current experience as R minus L, then born time as L minus R; the first nonzero
		// difference is returned. Example: book numbers 5 and 8 give -3 at once, and equal book
		// numbers with levels 20 and 15 give -5.
		int n = monsL.m_profSpecies.m_referenceBookNum - monsR.m_profSpecies.m_referenceBookNum;
		if ( n == 0 ) {
			// Level and experience use the opposite operand order from book number and born time,
			// so within one tie-break a smaller book number and a higher level both push n
			// negative.
			n = monsR.m_level - monsL.m_level;
			if( n == 0 ) {
				n = monsR.m_nowExp - monsL.m_nowExp;
				if( n == 0 ) {
					// When bBornTime is false, n stays 0 here, so callers that already compared
					// born time get 0 back for monsters that are equal on every key.
					if( bBornTime ) {  // 順番よくわからなくて必須ではないのでflag追加して対策
						n = monsL.m_bornTime - monsR.m_bornTime;
					}
				}
			}
		}
		// Callers only test the sign, through n > 0, so the size of the returned difference does
		// not matter.
		return n;
	}
}
