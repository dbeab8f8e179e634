using System.Collections;


/// <summary>
/// 休息所
/// </summary>
public class NetTaskInn : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskInn"/> class.
    /// </summary>
    public NetTaskInn( ZnCallback.NetResultCallback cbRecv )
    : base( cbRecv, true )
	{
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
        get { return 1800; }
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
			// The monster check runs only when the reply includes the list.
			if ( res.data.ContainsKey( "aMonsterList" ) )
			{
				ProfileSystem.m_profileUser.verifyMonster( res.data[ "aMonsterList" ] as ArrayList );
			}

			ProfileUser pu = ProfileSystem.m_profileUser;
			
			// Gold is overwritten with the server value.
			pu.m_gold = AScomp.toInt( res.data[ "gold" ] );
			
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
