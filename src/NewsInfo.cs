/*
 * Holds one news entry read from a server Hashtable: its group priority, category and text lines.
 * The text list is converted item by item into a string array. Equality compares priority and
 * text, but not category.
 */
using System.Collections;

public sealed class NewsInfo : System.IEquatable<NewsInfo>
{
	public NewsInfo(Hashtable newsObj)
	{
		m_groupPriority = AScomp.toInt(newsObj["groupPriority"]);
		m_category = AScomp.toInt(newsObj["category"]);
		m_aText = _convertToStringCollection(newsObj["aText"] as ArrayList);
	}
	
	public int m_groupPriority { get; set; }
	
	public string[] m_aText { get; set; }
	
	public int m_category { get; set; }
	
	public bool m_bIsError
	{
		get
		{
			// A missing aText list leaves m_aText null, which also counts as an error, as does an
			// empty list or a priority of -1.
			return m_groupPriority == -1 || m_aText == null || m_aText.Length <= 0;
		}
	}
	
	private string[] _convertToStringCollection(ArrayList aTextObj)
	{
		if (aTextObj == null)
		{
			return null;
		}
		
		string[] aText = new string[aTextObj.Count];
		
		for (int i = 0; i < aTextObj.Count; i++)
		{
			aText[i] = AScomp.toString(aTextObj[i]);
		}
		
		return aText;
	}
	
	public bool Equals(NewsInfo other)
	{
		return m_groupPriority == other.m_groupPriority && _textEquals(m_aText, other.m_aText);
	}
	
	private static bool _textEquals(string[] a, string[] b)
	{
		// Reference equality covers both arrays being null as well as both being the same array; a
		// null on one side only, or a differing length, is unequal.
		if (a == b)
		{
			return true;
		}
		if (a == null || b == null || a.Length != b.Length)
		{
			return false;
		}
		for (int i = 0; i < a.Length; i++)
		{
			if (a[i] != b[i])
			{
				return false;
			}
		}
		return true;
	}
}
