/*
 * Builds the formation payload for protocol 1021 when the task is constructed. Each monster
 * flagged for the carriage party adds its formation object to aMonster, in profile list order.
 */
using System.Collections;


/// <summary>
/// 陣形の編成内容を送信するタスク
/// </summary>
public class NetTaskFormationSend : NetTask
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetTaskFormationSend( ZnCallback.NetResultCallback cbRecv )
    : base( cbRecv, true )
	{
		// An empty party still sends aMonster, as an empty list.
		_param[ "aMonster" ] = new ArrayList();
		
		foreach ( ProfileMonster monster in ProfileSystem.m_profileUser.m_aMonsterList )
		{
			if ( monster.m_bCarriageParty )
			{
				( _param[ "aMonster" ] as ArrayList ).Add( monster.getFormationObject() );
			}
			
			// Update flags are cleared for every monster, in the party or not, at construction
			// time. This happens before the request is sent or its result is known.
			monster.resetUpdateFlag();
		}
	}

	/// <summary>
	/// プロトコルを送信する
	/// </summary>
	/// <param name="cbResult">完了コールバック</param>
	public override void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}

	/// <summary>
    /// プロトコルIDを返す
    /// </summary>
    public override int m_protocolId
    {
        get
        {
            return 1021;
        }
    }

	/// <summary>
	/// プロトコルを受信する
	/// </summary>
	/// <param name="res">受信データ</param>
	/// <returns>処理結果</returns>
	public override bool receive( NetResult res )
	{
		// 受信完了
		if( res.errorCode == 0 )
		{
			_receiveCommon( res );
			return true;
		}
		
		return false;
	}
}
