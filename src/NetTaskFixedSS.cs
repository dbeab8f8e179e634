using ServerProtocol;


/// <summary>
/// Takes no parameters and leaves the reply to the shared handler.
/// </summary>
public class NetTaskFixedSS : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskFixedSS"/> class.
    /// </summary>
	public NetTaskFixedSS( ZnCallback.NetResultCallback cbRecv )
    : base( cbRecv, true )
	{
	}


    /// <summary>
    /// プロトコルIDを返す(必須)
    /// </summary>
    public override int m_protocolId
    {
        // Same send and receive shape as the other parameterless tasks.
        get { return 100300; }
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
