/*
 * Builds one owned emote from a server Hashtable row: id and getDate are read as ints, and the
 * file name is copied from the MultiEmoteParam that MultiEmoteManager holds for that id.
 */
using System.Collections;

public class MultiEmoteInfo {
	//=================================================================
	// 取得
	//=================================================================
	//-----------------------------------------------------------------
	public int		m_id{
		get; private set;}
	//-----------------------------------------------------------------
	public int		m_getDate{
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
	public void setInfo(
			Hashtable	info)
	{
		m_id			= AScomp.toInt(info["id"]);
		m_getDate		= AScomp.toInt(info["getDate"]);

		// The param's file name is read straight away, so a param must exist for every id
		// received.
		MultiEmoteParam param = MultiEmoteManager.getInstance().getParamById(m_id);
		m_fileName = param.m_fileName;
	}
}
