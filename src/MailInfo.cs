/*
 * Reads one mail's id, present category and read flag from a server hashtable; the selection flag
 * starts false and is set by the screens.
 */
using System.Collections;

/// <summary>
/// メール1通(サーバの aMails の要素)。m_selectFlag は画面での選択。
/// </summary>
public class MailInfo
{
	public int m_id { get; private set; }
	public int m_presentCategory { get; private set; }
	public bool m_bRead { get; private set; }
	public bool m_selectFlag;

	public MailInfo( Hashtable data )
	{
		m_id = AScomp.toInt( data[ "id" ] );
		m_presentCategory = AScomp.toInt( data[ "presentCategory" ] );
		m_bRead = AScomp.toBoolean( data[ "bRead" ] );
	}
}
