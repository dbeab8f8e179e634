/// <summary>
/// 派遣クーポンの購入タスク
/// </summary>
public class NetTaskGemExpeditionCoupon : NetTask
{
	/// <summary>
	/// Initializes a new instance of the <see cref="NetTaskGemExpeditionCoupon"/> class.
	/// </summary>
	public NetTaskGemExpeditionCoupon( ZnCallback.NetResultCallback cbRecv, int price )
	: base( cbRecv, true )
	{
		// The price is sent as given by the caller; the reply is left to the shared handler.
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
        // Coupon purchase; no local state is changed here on success.
        get { return 7002; }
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
