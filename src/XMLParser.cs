/// <summary>
/// Stands in for the missing XML text parser (EmbedResources): the text parsed into its root node.
/// </summary>
public class XMLParser
{
	public XMLNode Parse(string text)
	{
		return XMLNode.parse(text);
	}
}
