/// <summary>
/// Links one directed route, previous id to next id, to a sound id; reversed routes don't match.
/// </summary>
internal class AreaMoveFieldSe
{
	private int _prevId;

	private int _nextId;

	private int _seId;

	public AreaMoveFieldSe(int prevId, int nextId, int se)
	{
		_prevId = prevId;
		_nextId = nextId;
		_seId = se;
	}

	public bool isRoute(int prevId, int nextId)
	{
		return prevId == _prevId && nextId == _nextId;
	}

	public int getSe()
	{
		return _seId;
	}
}
