/*
 * Requests the formation screen with protocol 1020 and asks for the full monster list until it has
 * been received. On success it stores the returned list in the user profile.
 */
using ServerProtocol;
using System.Collections;


/// <summary>
/// 陣形画面のタスク
/// </summary>
public class NetTaskFormation: NetTask
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NetTaskFormation( ZnCallback.NetResultCallback cbRecv )
    : base( cbRecv, true )
	{
		if( ! ProfileSystem.getInstance().m_bAllMonsterRecieve )
		{
			// 送信
			_param[ "bAllMonster" ] = true;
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
			return 1020;
		}
	}

	/// <summary>
	/// プロトコルを受信する
	/// </summary>
	/// <param name="res">受信データ</param>
	/// <returns>処理結果</returns>
	public override bool receive( NetResult res )
	{
		if ( res.errorCode == 0 )
		{
			// The flag is set on every successful reply, whether or not aMonsterList is present.
			ProfileSystem.getInstance().m_bAllMonsterRecieve = true;
			
			_receiveCommon( res );
			
			// Runs after _receiveCommon. If the reply has no aMonsterList, the as-cast passes
			// null.
			ProfileSystem.m_profileUser.setMonsterProfileAll( res.data[ "aMonsterList" ] as ArrayList );
			
			return true;
		}
		
		return false;
	}


}
