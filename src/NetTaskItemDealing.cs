/*
 * Sends an item sale request with protocol 2900 for one category, id, count and type. It then
 * applies the server's resulting item counts and gold to the user profile.
 */
using System.Collections;


/// <summary>
/// アイテム売却
/// </summary>
public class NetTaskItemDealing : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskItemDealing"/> class.
    /// </summary>
	public NetTaskItemDealing( ZnCallback.NetResultCallback cbRecv,
							   int categoy,
							   int id,
							   int num,
							   int type )
    : base( cbRecv, true )
	{
		// The request key is category, even though the constructor argument is named categoy.
		_param[ "category" ] = categoy;
        _param[ "id" ]       = id;
        _param[ "num" ]      = num;
        _param[ "type" ]     = type;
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
        get { return 2900; }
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
            ArrayList aDealingItem = res.data[ "aDealingItem" ] as ArrayList;

            foreach ( Hashtable dealingItem in aDealingItem )
            {
                // Null entries in aDealingItem are skipped.
                if ( dealingItem != null )
                {
                    // Each entry sets the stored count to the server's value rather than
                    // subtracting the sold amount locally.
                    ProfileSystem.m_profileUser.setItemNum(
                            AScomp.toInt( dealingItem[ "category" ] ),
                            AScomp.toInt( dealingItem[ "id" ] ),
                            AScomp.toInt( dealingItem[ "num" ] ) );
                }
            }

            ProfileUser pu = ProfileSystem.m_profileUser;
            // Gold is overwritten with the server total after all item counts are applied and
            // before the shared receive step.
            pu.m_gold = AScomp.toInt( res.data[ "gold" ] );

            _receiveCommon( res );

			return true;
		}

		return false;
	}
}
