/// <summary>
/// 石消費によるスタミナ回復
/// </summary>
public class NetTaskGemStaminaRecover : NetTask
{
	/// <summary>
	/// Initializes a new instance of the <see cref="NetTaskGemStaminaRecover"/> class.
	/// </summary>
	public NetTaskGemStaminaRecover( ZnCallback.NetResultCallback cbRecv, int price )
	: base( cbRecv, true )
	{
		// The price is sent as passed in.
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
        get { return 7000; }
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
			// The stamina local notification is removed on success, since stamina has been
			// refilled.
			if (PushNotificationPlugin.IsRegisteredLocalPushNotification((int)PushNotificationPlugin.ENUM_DESIGNATED_ID.STAMINA))
			{
				PushNotificationPlugin.UnregistLocalPushNotification((int)PushNotificationPlugin.ENUM_DESIGNATED_ID.STAMINA);
			}
	
			// Receive -> UpdateProfileSystem
			_receiveCommon( res );
			// The profile update happens after the notification is cleared.
			return true;
		}

		return false;
	}
}
