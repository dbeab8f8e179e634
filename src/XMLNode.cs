/*
 * Parses XML text with System.Xml into a tree of XMLNode tables: each element keeps its name, its
 * attributes, its direct text joined together, and one XMLNodeList per child element name. All
 * children are also kept in _elements in document order, so each child is reachable both ways.
 */
using System.Collections;
using System.Xml;

/// <summary>
/// XML の要素一つ。Hashtable として "@名前" に属性値 (文字列、無ければ空文字)、"_text" に本文、"_name" に要素名、
/// 子要素名に XMLNodeList を持つ。
/// </summary>
public class XMLNode : Hashtable
{
	private XMLNodeList _elements = new XMLNodeList();

	//! "@名前" は無い属性でも空文字 (ActionScript の XML と同じ)
	public override object this[object key]
	{
		get {
			object v = base[key];
			if (v == null && key is string && ((string)key).StartsWith("@")) return string.Empty;
			return v;
		}
		set { base[key] = value; }
	}

	//! 属性値。無ければ空文字
	public string attribute(string name)
	{
		return this["@" + name] as string;
	}

	//! 要素名
	public string localName()
	{
		return this["_name"] as string;
	}

	//! 子要素すべて (文書順)
	public XMLNodeList elements()
	{
		return _elements;
	}

	//! 名前の一致する子要素
	public XMLNodeList elements(string name)
	{
		return GetNodeList(name);
	}

	public XMLNodeList GetNodeList(string name)
	{
		// A name with no children gives a new empty list that is not stored, so adding to it
		// leaves the node unchanged.
		XMLNodeList list = this[name] as XMLNodeList;
		return list != null ? list : new XMLNodeList();
	}

	//! 文字列を読み、根の要素を返す
	public static XMLNode parse(string text)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(text);
		return _create(doc.DocumentElement);
	}

	private static XMLNode _create(XmlElement e)
	{
		XMLNode node = new XMLNode();
		node["_name"] = e.Name;
		foreach (XmlAttribute a in e.Attributes) {
			node["@" + a.Name] = a.Value;
		}
		string text = string.Empty;
		foreach (XmlNode c in e.ChildNodes) {
			XmlElement ce = c as XmlElement;
			if (ce == null) {
				// Only direct text and CDATA are joined, and comments are skipped; for
				// <a>x<b>y</b>z</a>, a's text is "xz" and b's is "y".
				if (c is XmlText || c is XmlCDataSection) text += c.Value;
				continue;
			}
			XMLNode child = _create(ce);
			node._elements.Add(child);
			// The first child of a given name creates its list, and later children of that name
			// are appended to it.
			if (!(node[ce.Name] is XMLNodeList)) node[ce.Name] = new XMLNodeList();
			(node[ce.Name] as XMLNodeList).Add(child);
		}
		node["_text"] = text;
		return node;
	}
}
