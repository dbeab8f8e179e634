/*
 * Holds cursor flags plus a list of pointed entries kept in descending priority, with newer
 * entries placed before older ones of equal priority. Entries are found by key. Re-adding a key at
 * the same priority replaces the entry in its old slot, while a new priority moves it. The first
 * entry supplies m_pointedPos.
 */
using System.Collections;

/** ターゲットカーソルが指示するレベル私示情報 */
public class TargetCursorLevelInfo {
    public bool m_bCatchStandby;
    public ItemSpec m_itemSpec;
    public bool m_bOnButton;
    public IPickupObject m_pickupObject;

	public bool m_bLook = false;
	public bool m_bVisible;

	protected ArrayList	_aPointedInfo = new ArrayList();	// Array< TargetCursorPointedInfo >

	public TargetCursorLevelInfo()
	{
		m_bVisible = true;
	}
	/// <summary>
	/// Null when the list is empty; otherwise the top entry's m_pos.
	/// </summary>
	public AsPoint m_pointedPos { get { return ( _aPointedInfo.Count > 0 ) ? ( _aPointedInfo[0] as TargetCursorPointedInfo ).m_pos : null; } }

    public void clearPointedInfo() { _aPointedInfo.Clear(); }

	/** 示す情報を追加 ( プライオリティは 後評価 or 下位最評価。等プライオリティの情報は削除して挿入 ) */
	public void addPointedInfo( TargetCursorPointedInfo info )
	{
		int num = _aPointedInfo.Count;

		int idx = _findPointedInfoIdx( info.m_key );
		if ( 0 <= idx )
		{
			TargetCursorPointedInfo pre_info = _aPointedInfo[ idx ] as TargetCursorPointedInfo;
			_aPointedInfo.RemoveAt( idx );
			// An unchanged priority keeps the old slot, so the order among equal priorities does
			// not shift.
			if ( pre_info.m_priority == info.m_priority ) { _aPointedInfo.Insert( idx, info ); return; }
		}

		idx = 0;
		num = _aPointedInfo.Count;
		for ( ; idx < num; idx++ )
		{
			TargetCursorPointedInfo tinfo = _aPointedInfo[ idx ] as TargetCursorPointedInfo;
			// Inserts before the first entry of equal or lower priority, shifting it down, so
			// that entry is kept. Example: priorities [5,3], adding 4 gives [5,4,3].
			if ( info.m_priority >= tinfo.m_priority ) { _aPointedInfo.Insert( idx, info ); return; }
		}
		// Reached when the list is empty or every entry has a higher priority, so the new entry
		// goes last.
		_aPointedInfo.Add( info );
	}

	/** 示す情報を削除 */
	public void removePointedInfo( object key )
	{
		int idx = _findPointedInfoIdx( key );
		if ( 0 <= idx )
		{
			_aPointedInfo.RemoveAt( idx );
		}
	}

	/** 指定キーの情報が何番目にあるか ( 見つからない時は -1 ) */
	protected int _findPointedInfoIdx( object key )
	{
		int num = _aPointedInfo.Count;
		// key must be non-null, since GetType is called on it.
		System.Type type = key.GetType();
		for ( int i = 0; i < num; i++ )
		{
			TargetCursorPointedInfo info = _aPointedInfo[ i ] as TargetCursorPointedInfo;
			System.Type itype = info.m_key.GetType();
			// == on object compares references, so two separately boxed 7s do not match.
			if ( info.m_key == key && itype == type ) { return i; }
		}
		return -1;
	}
}
