/*
 * Reads one shop item from a server Hashtable into read-only properties, converting each value
 * through AScomp.
 */
using System.Collections;

/// <summary>
/// 協力対戦ショップで買える品1つ (サーバの aItemList の1件)。restNum / limitNum の -1 は数の制限なし、
/// startTime / endTime の 0 は期限なし
/// </summary>
public class MultiShopBuyItemData
{
	public int		m_id			{ get; private set; }
	public int		m_category		{ get; private set; }
	public int		m_itemCategory	{ get; private set; }
	public int		m_itemId		{ get; private set; }
	public int		m_point			{ get; private set; }
	public int		m_restNum		{ get; private set; }
	public int		m_limitNum		{ get; private set; }
	public int		m_startTime		{ get; private set; }
	public int		m_endTime		{ get; private set; }
	public bool		m_bNewIcon		{ get; private set; }
	public string	m_getTitle		{ get; private set; }

	public MultiShopBuyItemData( Hashtable data )
	{
		m_id			= AScomp.toInt( data["id"] );
		m_category		= AScomp.toInt( data["category"] );
		m_itemCategory	= AScomp.toInt( data["itemCategory"] );
		m_itemId		= AScomp.toInt( data["itemId"] );
		m_point			= AScomp.toInt( data["point"] );
		// A missing restNum key becomes -1, the no-limit value; a key that is present is converted
		// as sent, so a server-sent -1 also means no limit.
		m_restNum		= data.ContainsKey( "restNum" ) ? AScomp.toInt( data["restNum"] ) : -1;
		// Uses the same default as restNum, for the purchase limit.
		m_limitNum		= data.ContainsKey( "limitNum" ) ? AScomp.toInt( data["limitNum"] ) : -1;
		// startTime and endTime get no default, so an absent key hands null to AScomp.toInt.
		m_startTime		= AScomp.toInt( data["startTime"] );
		m_endTime		= AScomp.toInt( data["endTime"] );
		m_bNewIcon		= AScomp.toBoolean( data["bNewIcon"] );
		m_getTitle		= AScomp.toString( data["getTitle"] );
	}
}
