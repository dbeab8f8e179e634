/*
 * Requests the farm screen with protocol 1023. When the reply carries a monster list, it replaces
 * the user's monster profiles with that list.
 */
using System.Collections;
using ServerProtocol;


/// <summary>
/// 秘密の果樹園画面のタスク
/// </summary>
public class NetTaskFarm : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskFarm( ZnCallback.NetResultCallback cbRecv )
	: base( cbRecv, true )
	{
		// bAllMonster is sent only until a full monster list has been received once. After that
		// the key is left out of the request.
		if ( !ProfileSystem.getInstance().m_bAllMonsterRecieve )
		{
			_param[ "bAllMonster" ] = true;
		}
	}

	public override void release()
	{
		base.release();
	}

    /// <summary>
    /// プロトコルIDを返す(必須)
    /// </summary>
    public override int m_protocolId
    {
		get { return 1023; }
    }

    /// <summary>
    /// プロトコル送信(必須)
    /// </summary>
    public override void request( NetSender.EndCallback cbResult )
    {
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
    }

    /// <summary>
	/// プロトコル受信(必須)
	/// </summary>
	public override bool receive( NetResult res )
	{
		if ( res.errorCode == 0 )
		{
			// The flag is raised only when the list actually arrives, so a reply without
			// aMonsterList leaves the next request still asking for it.
			if( res.data[ "aMonsterList" ] != null )
			{
				ProfileSystem.getInstance().m_bAllMonsterRecieve = true;
				ProfileSystem.m_profileUser.setMonsterProfileAll( res.data[ "aMonsterList" ] as ArrayList );
			}

			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
