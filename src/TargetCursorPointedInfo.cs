/** 示している対象情報 */
public class TargetCursorPointedInfo {
	protected object	_key;
	protected int		_priority;
	protected AsPoint	_pos;

	public TargetCursorPointedInfo( object key, int priority, AsPoint pos )
	{
		// pos must be non-null, because clone is called on it below.
		DebugUtil.assert( pos != null, "TargetCursorPointedInfo.as:14" );
        _key = key;
		_priority = priority;
		_pos = pos.clone();
	}

	/// <summary>
	/// TargetCursorLevelInfo matches keys by reference and type, so updates and removals must pass
	/// the same object.
	/// </summary>
	public object m_key { get { return _key; } }
	public int m_priority { get { return _priority; } }
	public AsPoint m_pos { get { return _pos.clone(); } }
}
