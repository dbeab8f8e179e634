using ServerProtocol;


/// <summary>
/// イベント選択画面のイベント時間取得タスク
/// </summary>
public class NetTaskEventListCheckTime : NetTask
{
	/// <summary>
	/// Initializes a new instance of the <see cref="NetTaskEventListCheckTime"/> class.
	/// </summary>
	public NetTaskEventListCheckTime( ZnCallback.NetResultCallback cbRecv,
										ProfileEventBriefing eventBriefing )
	: base( cbRecv, true )
	{
		// The base constructor is passed true here, unlike the setup tasks, which pass false.
		_param["eventId"] = eventBriefing.m_eventId;
		// Both values are copied from the briefing at construction, so later edits to it are not
		// sent.
		_param["level"] = eventBriefing.m_level;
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
        get { return 2103; }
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
		// Any non-zero error code skips the profile update and returns false to the caller.
		if ( res.errorCode == 0 )
		{
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
