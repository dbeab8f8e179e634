/*
 * Sends an expedition lottery request with protocol 5201. On success it writes the returned gold,
 * gem total and any ticket count back into the user profile, then runs the shared receive step.
 * The request parameters are fixed in the constructor from the expedition info and the expedition
 * profile at that moment, so later profile changes do not reach a task that is already built.
 */
using System.Collections;


/// <summary>
/// 派遣タスク
/// </summary>
public class NetTaskExpeditionLottery : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskExpeditionLottery"/> class.
    /// </summary>
    public NetTaskExpeditionLottery( ZnCallback.NetResultCallback cbRecv, ExpeditionInfoParam expeditionInfo, bool bRepeat,
                                        int useCampaignId, int payment )
    : base( cbRecv, true )
	{
		_param[ "expeditionInfo" ] = expeditionInfo.toConnectObject();
        _param[ "bRepeat" ] = bRepeat;

        // Type 1 always sends bFree as false. Any other type copies the free flag held in the
        // expedition profile.
        if( expeditionInfo.m_type == 1 )
        {
            _param[ "bFree" ] = false;
        }
        else
        {
            _param[ "bFree" ] = ProfileSystem.getInstance().m_profileExpedition.m_bFree;
        }

        // The coupon flag is read from the expedition profile whatever the expedition type.
        _param[ "bUseCoupon" ] = ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon;  // すすめパレードクーポン利用の有無

        _param[ "campaignId" ] = useCampaignId;
        _param[ "payment" ] = payment;
    }


    /// <summary>
    /// プロトコルIDを返す(必須)
    /// </summary>
    public override int m_protocolId
    {
        get { return 5201; }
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
            // 所持数更新
            ProfileSystem.m_profileUser.m_gold = AScomp.toInt(res.data[ "gold" ]);

            System.Collections.Hashtable gemhs = res.data[ "gem" ] as System.Collections.Hashtable;
            // The gem reply is a table, and only its total is passed on to be checked against the
            // locally held gem count.
            ProfileSystem.m_profileUser.verifyGem( AScomp.toInt( gemhs[ "total" ] ) );

            // verifyTicket is optional. When it is absent, no item count changes.
            if( res.data[ "verifyTicket" ] != null )
            {
                System.Collections.Hashtable verifyTicketHs = res.data[ "verifyTicket" ] as System.Collections.Hashtable;
                int itemCategory = AScomp.toInt( verifyTicketHs[ "category" ] );
                int itemId = AScomp.toInt( verifyTicketHs[ "id" ] );
                int itemNum = AScomp.toInt( verifyTicketHs[ "num" ] );

                // Sets the item count to the server's num as an absolute value rather than adding
                // to it.
                ProfileSystem.m_profileUser.setItemNum( itemCategory, itemId, itemNum );
            }

			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
