using System.Collections.Generic;

/// <summary>
/// Stands in for the missing message set of a camp facility (InnMenu, LotteryCore,
/// ItemMenuFittingEquip): the message elements (@id, @text) of one file under message/, in the
/// form MessageManager reads its own table, loaded when made; getMessage(n) is the text of id n.
/// </summary>
public class AreaCampFacilitiesConversation
{
	private string _filePath;
	private Dictionary<int, string> _aMessage = new Dictionary<int, string>();

	public bool m_bLoaded { get; private set; }

	public AreaCampFacilitiesConversation(string fileName)
	{
		_filePath = "message/" + fileName;
		ResourceManager.getInstance().load(_filePath, loader => { _update(); m_bLoaded = true; }, loader => { m_bLoaded = true; }, false);
	}

	private void _update()
	{
		XMLNode xml = ResourceManager.getInstance().createXml(_filePath);
		foreach (XMLNode node in xml.elements("message"))
		{
			_aMessage[AScomp.toInt(node.attribute("id"))] = AScomp.toString(node.attribute("text")).Replace("/n/", "\n");
		}
	}

	//! 番号のメッセージ. 無ければ空文字列.
	public string getMessage(int no)
	{
		string message;
		return _aMessage.TryGetValue(no, out message) ? message : string.Empty;
	}
}
