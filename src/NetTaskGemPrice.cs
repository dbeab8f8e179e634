/// <summary>
/// 石の値段一覧取得タスク
/// </summary>
public class NetTaskGemPrice : NetTask
{
	/// <summary>
	/// Initializes a new instance of the <see cref="NetTaskGemPrice"/> class.
	/// </summary>
	public NetTaskGemPrice( ZnCallback.NetResultCallback cbRecv )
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
        // Takes no parameters; the price list is read by the shared handler or the callback.
        get { return 7100; }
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
		// Failure returns false without touching the profile.
		if ( res.errorCode == 0 )
		{
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
