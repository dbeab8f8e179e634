/// <summary>
/// 石消費による効果拡張の購入に関するタスク
/// </summary>
public class NetTaskGemExtend : NetTask
{
	/// <summary>
	/// Initializes a new instance of the <see cref="NetTaskGemExtend"/> class.
	/// </summary>
	public NetTaskGemExtend( ZnCallback.NetResultCallback cbRecv, int extendType, int price )
	: base( cbRecv, true )
	{
		// Extension type and price go out together; the caller chooses both.
		_param[ "extendType" ] = extendType;
		_param[ "price" ] = price;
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
        // The profile is updated only through the shared handler.
        get { return 7001; }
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
