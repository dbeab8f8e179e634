using ServerProtocol;


/// <summary>
/// ホーム画面表示に必要な情報を取得する
/// 不定期に同じコマンドをたたく可能性がある
/// </summary>
public class NetTaskHome : NetTask
{
	/// <summary>
	/// Seconds until the next home reload: now plus 300.
	/// </summary>
	float _RELOAD_WAIT_TIEM = 300f;

    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskHome"/> class.
    /// </summary>
    public NetTaskHome( ZnCallback.NetResultCallback cbRecv )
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
        get { return 1050; }
    }


    /// <summary>
    /// プロトコル送信(必須)
    /// </summary>
    public override void request( NetSender.EndCallback cbResult )
    {
		// Set at send time, so a resend picks up the current sign-in state.
		_param[ "bAchievementOn" ] = SocialWrapper.getInstance().isAuthenticated;
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
    }

    /// <summary>
	/// プロトコル受信(必須)
	/// </summary>
	public override bool receive( NetResult res )
	{
		if ( res.errorCode == 0 )
		{
			ProfileSystem.getInstance().setSystemProfile( res.data );
			
			// Example: with an epoch now of 1000, the reload time becomes 1300.
			ProfileSystem.m_profileUser.m_homeReloadTime = AScomp.toUint(ProfileSystem.getInstance().getNowEpochTime() + (int)_RELOAD_WAIT_TIEM);
			// Unread mail and read but unclaimed mail are summed into one badge count.
			ProfileSystem.m_profileUser.m_mailBoxUnreadCount = AScomp.toInt( res.data[ "mailBoxUnreadCount" ] )
															 + AScomp.toInt( res.data[ "mailBoxReadUnreceiveCount" ] );

            // 石数の検算
            ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(res.data[ "gem" ]));

			int messageNum = AScomp.toInt( res.data[ "informationUnreadCount" ] );
			// Assigned from the server's current count on each call.
			ProfileSystem.m_profileUser.m_informationUnreadCount = messageNum;
			ProfileSystem.m_profileUser.m_bPlantCompletion = System.Convert.ToBoolean( res.data[ "bPlantCompletion" ] );
			
			// Raised only: once the register notice has been shown this session, a reload does not clear it.
			ProfileSystem.m_profileUser.m_isMailRegistered |= AScomp.toBoolean( res.data[ "bMailRegist" ] );
			
			_receiveCommon( res );
			return true;
		}
		
		return false;
	}
}
