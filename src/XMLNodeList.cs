/*
 * An ArrayList with ActionScript-style xml(index) and length() accessors.
 */
using System.Collections;

/// <summary>
/// XMLNode の並び。
/// </summary>
public class XMLNodeList : ArrayList
{
	public XMLNode xml(int index)
	{
		return this[index] as XMLNode;
	}

	public int length()
	{
		return Count;
	}
}
