using ServerProtocol;


/// <summary>
/// イベント固有画面表示取得タスク
/// </summary>
public class NetTaskEventUI : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskEventUI"/> class.
    /// </summary>
    public NetTaskEventUI( ZnCallback.NetResultCallback cbRecv )
    : base( cbRecv, true )
	{
	}


    /// <summary>
    /// プロトコルIDを返す(必須)
    /// </summary>
    public override int m_protocolId
    {
        // No parameters are added for this protocol, so the request carries only what the base
        // task puts in.
        get { return 100050; }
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
		// The profile is touched only through the shared handler and only on success.
		if ( res.errorCode == 0 )
		{
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
