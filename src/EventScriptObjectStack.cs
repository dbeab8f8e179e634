using System.Collections.Generic;

/// <summary>
/// Stands in for the missing operand stack of EventScriptVM. pop and top give null when it is
/// empty.
/// </summary>
public class EventScriptObjectStack
{
	private List<EventScriptObject> _aObject = new List<EventScriptObject>();

	public int m_size
	{
		get { return _aObject.Count; }
	}

	public void push(EventScriptObject obj)
	{
		_aObject.Add(obj);
	}

	public EventScriptObject pop()
	{
		if (_aObject.Count == 0) {
			return null;
		}
		EventScriptObject obj = _aObject[_aObject.Count - 1];
		_aObject.RemoveAt(_aObject.Count - 1);
		return obj;
	}

	public EventScriptObject top()
	{
		return (_aObject.Count == 0) ? null : _aObject[_aObject.Count - 1];
	}

	public void clear()
	{
		_aObject.Clear();
	}

	public void release()
	{
		_aObject.Clear();
	}
}
