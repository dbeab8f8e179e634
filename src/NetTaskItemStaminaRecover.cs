/// <summary>
/// アイテム消費によるスタミナ回復
/// </summary>
public class NetTaskItemStaminaRecover : NetTask
{
	/// <summary>
	/// Initializes a new instance of the <see cref="NetTaskItemStaminaRecover"/> class.
	/// </summary>
	public NetTaskItemStaminaRecover( ZnCallback.NetResultCallback cbRecv, int itemId, int itemNum )
	: base( cbRecv, true )
	{
		_param[ "itemId" ] = itemId;
        _param[ "itemNum" ] = itemNum;
	}
	
    /// <summary>
    /// プロトコルIDを返す(必須)
    /// </summary>
    public override int m_protocolId
    {
        // The item id and count decide what the server uses up.
        get { return 1709; }
    }

	public override void release()
	{
		base.release();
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
			// The stamina notification is cleared in the same way as for the gem refill.
			if (PushNotificationPlugin.IsRegisteredLocalPushNotification((int)PushNotificationPlugin.ENUM_DESIGNATED_ID.STAMINA))
			{
				PushNotificationPlugin.UnregistLocalPushNotification((int)PushNotificationPlugin.ENUM_DESIGNATED_ID.STAMINA);
			}
	
			// Receive -> UpdateProfileSystem
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
