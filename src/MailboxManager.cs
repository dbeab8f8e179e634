/*
 * Keeps the current mail list, replacing it whole on each setMails, hands out copies of it, and
 * writes the unread count to the user profile when asked.
 */
using System.Collections;

/// <summary>
/// 受信したメールの一覧。未読数はユーザー情報に反映する。
/// </summary>
public class MailboxManager
{
	private ArrayList _aMail = new ArrayList();

	public void setMails( ArrayList aMails )
	{
		_aMail = new ArrayList();
		foreach( Hashtable data in aMails )
		{
			_aMail.Add( new MailInfo( data ) );
		}
	}

	// 0: すべてのメール
	public ArrayList getMailbox( int box )
	{
		return new ArrayList( _aMail );
	}

	public void updateUnreadCount()
	{
		int count = 0;
		foreach( MailInfo mail in _aMail )
		{
			if( !mail.m_bRead ) count++;
		}
		ProfileSystem.m_profileUser.m_mailBoxUnreadCount = count;
	}
}
