// Stand-in for the JSON object type that comes with the socket.io plug-in: a JSON value (object,
// array, string, number, bool or null) that the socket events carry.
using System.Collections.Generic;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	public string str;
	public double n;
	public bool b;
	public List<string> keys = new List<string>();
	public List<JSONObject> list = new List<JSONObject>();

	public JSONObject(Type t)
	{
		type = t;
	}

	public void AddField(string name, string val)
	{
		JSONObject obj = new JSONObject(Type.STRING);
		obj.str = val;
		AddField(name, obj);
	}

	public void AddField(string name, JSONObject obj)
	{
		type = Type.OBJECT;
		keys.Add(name);
		list.Add(obj);
	}

	public JSONObject GetField(string name)
	{
		int idx = keys.IndexOf(name);
		return idx < 0 ? null : list[idx];
	}

	public bool HasField(string name)
	{
		return keys.Contains(name);
	}
}
