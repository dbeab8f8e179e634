using ServerProtocol;


/// <summary>
/// フレンド紹介
/// </summary>
public class NetTaskInviteIn : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskInviteIn"/> class.
    /// </summary>
	public NetTaskInviteIn( ZnCallback.NetResultCallback cbRecv )
    : base( cbRecv, true )
	{
	}


    /// <summary>
    /// プロトコルIDを返す(必須)
    /// </summary>
    public override int m_protocolId
    {
        // Takes no parameters; the reply goes through the shared handler.
        get { return 7200; }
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
