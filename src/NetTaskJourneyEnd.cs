/*
 * Sends the quest end results with protocol 1011. On success it updates stamina and equest
 * progress, then runs the shared receive step. The constructor copies each result field from the
 * caller's table into the request. Derived tasks can reuse the quest-end handling through the
 * protected method.
 */
using System.Collections;
using ServerProtocol;


/// <summary>
/// クエスト終了セットの通信を行う。
/// </summary>
public class NetTaskJourneyEnd : NetTask 
{
	// 適用されたアイテム効果
	protected ArrayList _aItemEffect;
	
	
    /// <summary>
    /// Initializes a new instance of the <see cref="NetTaskJourneyEnd"/> class.
    /// </summary>
	public NetTaskJourneyEnd( ZnCallback.NetResultCallback cbRecv, Hashtable sendObj, bool onSkipParade = false )
	: base( cbRecv, true )
	{
		_param[ "questResult" ] = sendObj[ "questResult" ];
		_param[ "aMonsBattleResult" ] = sendObj[ "aMonsBattleResult" ];
		_param[ "aItem" ] = sendObj[ "aItem" ];
		// The request key getTreasureNum is read from the source key numTreature.
		_param[ "getTreasureNum" ] = sendObj[ "numTreature" ];
		_param[ "gold" ] = sendObj[ "gold" ];
		_param[ "aUseItem" ] = sendObj[ "aUseItem" ];
		_param[ "aMonsKillInfo" ] = sendObj[ "aMonsKillInfo" ];
		_param[ "aItemEffect" ] = sendObj[ "aItemEffect" ];
		
		_param[ "encountIdx" ] = sendObj[ "encountIdx" ];
		_param[ "average" ] =  sendObj[ "average"];
		_param[ "damage" ] =  sendObj[ "damage"];
		
		_param[ "sumDamage" ] = sendObj[ "sumDamage"];
		_param[ "sumHeal" ] = sendObj[ "sumHeal" ];
		_param[ "sumAction" ] = sendObj[ "sumAction"];
		_param[ "sumDrag" ] = sendObj[ "sumDrag"];
		
		// bSkipParade comes from the constructor argument rather than from sendObj, and defaults
		// to false.
		_param[ "bSkipParade" ] = onSkipParade;
		// Holds the same aItemEffect list object that was placed in the request.
		_aItemEffect = (ArrayList)sendObj[ "aItemEffect" ];
		
		// The equest clear flag is reset here when the task is built, and again when a successful
		// reply is handled.
		EquestManager.getInstance().resetClearFlag();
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
        get { return 1011; }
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
			_recieveCommonJoureneyEnd( res );
			_receiveCommon( res );
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// クエスト終了時の共通受信処理
	/// </summary>
	protected void _recieveCommonJoureneyEnd( NetResult res )
	{
		Hashtable userData = res.data[ "userData" ] as Hashtable;
		// userData is expected in every successful reply. Stamina is checked against it before the
		// push registration is checked again.
		ProfileSystem.m_profileUser.verifyStamina( userData );
		
		// 上限をこえた場合の再登録
		ProfileSystem.m_profileUser.veryfyStaminaPush();
		
		EquestManager.getInstance().resetClearFlag();
		
		// EQuest 更新がある場合。
		if ( res.data[ "aQuestInfo" ] != null )
		{
			ArrayList questInfoList = res.data[ "aQuestInfo" ] as ArrayList;
			foreach (Hashtable cur in questInfoList)
			{				
				// Each quest info entry is first checked for its hunt condition, and that result
				// decides how the accepted quest is updated.
				bool bAttain = EquestManager.getInstance().checkEQuestAttainHunt(cur);
				EquestManager.getInstance().updateAcceptEquest(cur, bAttain);	// クリア条件を満たしたらユーザー情報を更新						
			}
		}
		
		// レスポンスから入手できる報酬情報をユーザプロフィールのEQuest報酬情報に追加する
		if ( res.data[ "aQuestReward" ] != null )
		{
			ArrayList arewardInfoList = res.data[ "aQuestReward" ] as ArrayList;
		
			EquestManager.getInstance().addAcceptEQuestReward( arewardInfoList );
		}
		
		// Rental items, like rewards and quest info, are applied only when the reply includes
		// them.
		if(res.data[ "aRentalItem" ] != null)
		{
			EquestManager.getInstance().subAcceptEQuestItems(res.data[ "aRentalItem" ] as ArrayList);
		}
	}
	
}
