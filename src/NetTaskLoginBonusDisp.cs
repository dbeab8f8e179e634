using System.Collections;


/// <summary>
/// ログインボーナス、チュートリアル報酬 表示情報取得通信
/// </summary>
public class NetTaskLoginBonusDisp : NetTask
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskLoginBonusDisp"/> class.
    /// </summary>
    public NetTaskLoginBonusDisp( ZnCallback.NetResultCallback cbRecv )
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
        get { return 100100; }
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
			// A missing loginBonusDisp is passed on as null.
			ProfileSystem.getInstance().setLoginBonus( 
                    res.data[ "loginBonusDisp" ] as Hashtable );

			_receiveCommon( res );

			return true;
		}
		return false;
	}
}
