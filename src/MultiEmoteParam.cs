/// <summary>
/// Reads one emote definition from an XML node: the id attribute is converted to an int, and the
/// name and icon attributes are kept as strings, icon becoming the file name that the loaders
/// append to the stamp/balloon/ path.
/// </summary>
public class MultiEmoteParam {

	//=================================================================
	// 取得
	//=================================================================
	//-----------------------------------------------------------------
	public int		m_id{
		get; private set;}
	//-----------------------------------------------------------------
	public string	m_name{
		get; private set;}
	//-----------------------------------------------------------------
	public string	m_fileName{
		get; private set;}

	//=================================================================
	// 初期化
	//=================================================================
	//-----------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	public MultiEmoteParam(
			XMLNode		emoteXml)
	{
		m_id		= AScomp.toInt(emoteXml["@id"]);
		m_name		= (string)emoteXml["@name"];
		m_fileName	= (string)emoteXml["@icon"];
	}
}
