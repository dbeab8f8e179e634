using ServerProtocol;


/// <summary>
/// フレンド紹介
/// </summary>
public class NetTaskInviteInput : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskInviteInput"/> class.
    /// </summary>
	public NetTaskInviteInput( ZnCallback.NetResultCallback cbRecv,
                                string inviteCode )
        : base( cbRecv, true )
	{
		// The invite code is sent as typed.
		_param[ "inviteCode" ] = inviteCode;
	}

    /// <summary>
    /// プロトコルIDを返す(必須)
    /// </summary>
    public override int m_protocolId
    {
        get { return 7201; }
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
			return true;
		}

		return false;
	}
}
