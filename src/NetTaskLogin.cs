/*
 * Logs in with protocol 1000 using a token and an optional mail address and password. On success
 * it loads the resume type, system switches, event script triggers and warp cost entries from the
 * reply, then runs the shared receive step.
 */
using System.Collections;


/// <summary>
/// LOGIN通信
/// </summary>
public class NetTaskLogin : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskLogin"/> class.
    /// </summary>
    public NetTaskLogin( ZnCallback.NetResultCallback cbRecv,
                                string token,
                                string mailAddress = null,
                                string password = null )
    : base( cbRecv, true )
	{
        _param[ "token" ] = token;
        // The mail address and password keys are left out entirely when null rather than sent as
        // empty values.
        if( mailAddress != null )
        {
            _param[ "mailAddress" ] = mailAddress;
        }
        if( password != null )
        {
            _param[ "password" ] = password;
        }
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
        get { return 1000; }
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
			ProfileSystem.getInstance().m_resumeType = System.Convert.ToInt32( res.data[ "resumeType" ] );
			
			ProfileSystem.getInstance().varifySystemSwitch( res.data[ "aSystemSwitch" ] as ArrayList );
			
			// Registered event infos are cleared before the reply's list is registered, so only
			// infos from this reply remain.
			EventScriptManager.getInstance().allUnregisterInfos();  // コンティニューでは、一度システムデータをクリアしてから内容を入れ直す 
			// A missing or non-list aEventInfo is treated as an empty list, which leaves no infos
			// registered.
			foreach ( Hashtable info in res.data[ "aEventInfo" ] as ArrayList ?? new ArrayList() )
			{
				// eventId and triggerId are converted to int and then cast to uint for
				// registration.
				EventScriptManager.getInstance().registerInfo( (uint)AScomp.toInt( info[ "eventId" ] ), (uint)AScomp.toInt( info[ "triggerId" ] ), info[ "aParam" ] as ArrayList );
			}

			// 陣形生成時ワープゲートの利用金額を取得
			if (res.data[ "aWingNum" ] != null) {

				// Each aWingNum entry becomes one jump cost added to the profile. No existing
				// entries are removed here first.
				foreach ( Hashtable wing in res.data[ "aWingNum" ] as ArrayList )
				{
					AreaJumpingCost areaJumpingCost = new AreaJumpingCost();
					areaJumpingCost.setProfile(wing);
					ProfileSystem.getInstance().addJumpingCost(areaJumpingCost);
				}
			}
			
			_receiveCommon( res );

			return true;
		}
		return false;
	}
}
