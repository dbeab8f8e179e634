/// <summary>
/// Stands in for the missing command record that EventScriptByteCode.readCommand hands to the VM.
/// </summary>
public class EventScriptCommand
{
	private int _code;

	public EventScriptCommand(int code)
	{
		_code = code;
	}

	public int m_code
	{
		get { return _code; }
	}

	public EventScriptCommand clone()
	{
		return new EventScriptCommand(_code);
	}
}
