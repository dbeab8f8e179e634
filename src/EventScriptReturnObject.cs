using System;

/// <summary>
/// Stands in for the missing value that a script command callback hands back to EventScriptVM: an
/// int or a string, or null for no value.
/// </summary>
public class EventScriptReturnObject
{
	public object m_value { get; set; }

	public static EventScriptReturnObject CreateInteger(int value)
	{
		EventScriptReturnObject obj = new EventScriptReturnObject();
		obj.m_value = value;
		return obj;
	}

	public bool isInteger()
	{
		return m_value is int;
	}

	public bool isString()
	{
		return m_value is string;
	}

	public int readInteger()
	{
		return Convert.ToInt32(m_value);
	}

	public string readString()
	{
		return m_value as string;
	}

	public EventScriptReturnObject clone()
	{
		EventScriptReturnObject obj = new EventScriptReturnObject();
		obj.m_value = m_value;
		return obj;
	}
}
