/// <summary>
///  表示対象派遣情報の取得
/// </summary>
public class NetTaskExpeditionTopInfo : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskExpeditionTopInfo"/> class.
    /// </summary>
    public NetTaskExpeditionTopInfo( ZnCallback.NetResultCallback cbRecv )
    : base( cbRecv, true )
	{
	}

    /// <summary>
    /// プロトコルIDを返す(必須)
    /// </summary>
    public override int m_protocolId
    {
        // Sends no parameters; the reply is handled only by the shared handler.
        get { return 5202; }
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
		// A failed reply leaves the profile as it was and returns false.
		if ( res.errorCode == 0 )
		{
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
