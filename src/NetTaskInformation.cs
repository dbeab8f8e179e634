/// <summary>
/// お知らせ画面遷移時に呼ばれる、「New!!」表示用に使用するNetTask
/// </summary>
public class NetTaskInformation : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskInformation"/> class.
    /// </summary>
    public NetTaskInformation( ZnCallback.NetResultCallback cbRecv,
                                int page )
    : base( cbRecv, true )
	{
		// The page number is sent as given.
		_param[ "pageNo" ] = page;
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
        get { return 1031; }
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
			// The reply is left to the shared handler.
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
