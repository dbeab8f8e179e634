using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 新しく表示した派遣情報を報告する
/// </summary>
public class NetTaskExpeditionViewedNew : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskExpeditionViewedNew"/> class.
    /// </summary>
    public NetTaskExpeditionViewedNew( ZnCallback.NetResultCallback cbRecv,
                                        List<ExpeditionViewedInfo> aViewedNew )
    : base( cbRecv, true )
	{
        // Each viewed entry becomes a Hashtable; an empty list sends an empty array.
        IEnumerable<Hashtable> seq = aViewedNew.Select( p => p.convertToHashtable() );

        // Wrapped in an ArrayList so the parameter has the same list type used by the other array
        // parameters here.
        _param[ "aViewed" ] = new ArrayList( seq.ToList() );
	}


    /// <summary>
    /// プロトコルIDを返す(必須)
    /// </summary>
    public override int m_protocolId
    {
        // Only reports what was viewed; the reply goes through the shared handler alone.
        get { return 5206; }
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
