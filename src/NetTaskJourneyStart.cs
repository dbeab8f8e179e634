/*
 * Starts a quest with protocol 1010. It sends the destination base and encounter start index from
 * the profile, plus whether a skip item or gems are used.
 */
using ServerProtocol;


/// <summary>
/// クエスト開始セットの通信を行う。
/// </summary>
public class NetTaskJourneyStart : NetTask
{
    public NetTaskJourneyStart( ZnCallback.NetResultCallback cbRecv, bool useSkipItem = false, bool useSkipGem = false )
    : base( cbRecv, true )
	{
		// Both values are read when the task is constructed, so they must already be set in the
		// profile before it is created.
		_param[ "toBaseId" ] = ProfileSystem.m_profileUser.m_toBaseId;
		_param[ "startIdx" ] = ProfileSystem.getInstance().m_battleResumData.m_encountAreaIdx;

        _param[ "bUseSkipItem" ] = useSkipItem;
        _param[ "bUseGem" ] = useSkipGem;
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
        get { return 1010; }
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
			_receiveCommon( res );
			// The quest profile is set after _receiveCommon, with true as the second argument.
			ProfileSystem.m_profileUser.setQuestProfile( res.data,true );
			return true;
		}

		return false;
	}
}
