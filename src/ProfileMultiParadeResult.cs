/*
 * Parses a multiplayer parade result hashtable into reward items, first-play bonuses, dead
 * monsters, first-clear statuses, equipment, stamina, rank-up data and a blacklist of user ids.
 * setProfile must run before the getters and addItemInventory, which read only what it filled.
 * Reward monsters are added to the user profile during setProfile itself, while items and
 * equipment are added only when addItemInventory is called. First-play bonus values are reported
 * only when MultiNetworkManager says this side is host.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ProfileMultiParadeResult : ProfileJourneyResult
{
	public ArrayList m_aReward;
	/// <summary>
	/// Maps hitMonsId to the bonus count for kind 4 rewards. Those rewards never enter m_aReward.
	/// </summary>
	private Dictionary<int,int> _dicFirstPlayBonus = new Dictionary<int, int>();
	/// <summary>
	/// Keys 0, 1 and 2 hold clearStatus, speedClearStatus and perfectClearStatus.
	/// </summary>
	private Dictionary<int, int> _dicFirstClearReward = new Dictionary<int, int>();
	/// <summary>
	/// setProfile appends to this list, and neither it nor reset clears it.
	/// </summary>
	private List<string> _blackListSendedUserId = new List<string>();

	public ProfileMultiRankup m_rankupData { get; private set; }


	public ProfileMultiParadeResult()
	{
	}
	
	public override void setProfile( Hashtable objectData )
	{
		// プロパティ取得
		m_aReward = new ArrayList();
		if( objectData["aReward"] != null )
		{
			foreach( Hashtable rewardObj in objectData["aReward"] as ArrayList )
			{
				ProfileMultiQuestRewardItem rewardItem = new ProfileMultiQuestRewardItem( rewardObj );
				// Kind 4 is stored as a first-play bonus, and a later one for the same monster id
				// overwrites the earlier one. For example, hitMonsId 12 with num 50 makes
				// getFirstPlayBonusByUserId(12) return 50 on the host.
				if( rewardItem.m_kind == 4 )
				{
					_dicFirstPlayBonus[ rewardItem.m_hitMonsId ] = rewardItem.m_num;
				}
				else
				{
					m_aReward.Add( rewardItem );
					if( rewardItem.m_type == QuestBonus.TYPE_MONSTER && rewardItem.m_monster != null )
					{// モンスターを追加
						// The monster is added from the raw monster hashtable here, because
						// addItemInventory has no case for monster rewards.
						ProfileSystem.m_profileUser.addMonster( rewardObj["monster"] as Hashtable );
					}
				}
			}
		}
		
		// 死亡したモンスター
		m_deadMonster = new ArrayList();
		if( objectData["aDeadMonster"] != null )
		{
			foreach( Hashtable deadMonstObj in objectData["aDeadMonster"] as ArrayList )
			{
				// Only uniqueId and speciesId are filled in for each dead monster.
				BattleMonsterInfo deadMonsInfo = new BattleMonsterInfo();
				deadMonsInfo.m_uniqueId		= AScomp.toInt( deadMonstObj["uniqueId"] );
				deadMonsInfo.m_speciesId	= AScomp.toInt( deadMonstObj["speciesId"] );
				m_deadMonster.Add( deadMonsInfo );
			}
		}
		// These three are overwritten on every call, and getFirstClearRewardLabel turns them into
		// text.
		_dicFirstClearReward[ 0 ] = AScomp.toInt( objectData["clearStatus"] );
		_dicFirstClearReward[ 1 ] = AScomp.toInt( objectData["speedClearStatus"] );
		_dicFirstClearReward[ 2 ] = AScomp.toInt( objectData["perfectClearStatus"] );

		// アクセサリー獲得結果
		m_aGetEquip = objectData["aGetEquip"] as ArrayList;
		
		// スタミナ回復量設定
		if( objectData["stamina"] != null )
		{// スタミナ位置更新
			m_stamina = AScomp.toInt(objectData["stamina"]);
		}
		else
		{// なぜかスタミナが帰ってこない場合は現在のスタミナ量を再設定
			// When stamina is missing, the user's current m_move is kept, so m_stamina is always
			// set.
			m_stamina = ProfileSystem.m_profileUser.m_move;
		}

		// A missing lvUpMulti gives an empty ProfileMultiRankup, so m_rankupData is never null
		// after setProfile.
		m_rankupData = objectData["lvUpMulti"] != null ? new ProfileMultiRankup( objectData["lvUpMulti"] as Hashtable ) : new ProfileMultiRankup();

		if(objectData["aBlackList"] != null){
			foreach(var id in objectData["aBlackList"] as ArrayList){
				this._blackListSendedUserId.Add(AScomp.toString(id));
			}
		}
	}
	
	public override void reset()
	{
		base.reset();
		// Only the reward list is cleared beyond the base reset. The bonus and clear-status
		// dictionaries and the blacklist are kept.
		m_aReward = new ArrayList();
	}
	
	public int getFirstPlayBonusByUserId( int monsId )
	{
		// Returns 0 for a guest, and on the host for any monster id without a bonus.
		return _dicFirstPlayBonus.ContainsKey( monsId ) && MultiNetworkManager.getInstance().m_bHost ? _dicFirstPlayBonus[ monsId ] : 0;
	}
	
	public int getTotalFirstPlayBonus()
	{
		var total = 0;
		if( MultiNetworkManager.getInstance().m_bHost )
		{
			// Sums every stored bonus, so bonuses of 50 and 30 give 80. A guest always gets 0.
			_dicFirstPlayBonus.Values.ToList().ForEach( p => total += p );
		}
		return total;
	}
	
	public string getFirstClearRewardLabel( int kind )
	{
		// Kinds other than 0, 1 and 2 are noClear. A status of 1 gives clearAlready and 2 gives
		// firstClear, so speedClearStatus 2 makes kind 1 return firstClear.
		if( !_dicFirstClearReward.ContainsKey( kind ) )
		{
			return "noClear";
		}
		var label = "noClear";
		switch( _dicFirstClearReward[ kind ] )
		{
		case 1:
			label = "clearAlready";
			break;
			
		case 2:
			label = "firstClear";
			break;
			
		default:
			label = "noClear";
			break;
		}
		return label;
	}

	public bool isBooleanBlackListSendedUser(string userId)
	{
		// This is an exact string match against the ids that AScomp.toString produced in
		// setProfile.
		return this._blackListSendedUserId.Contains(userId);
	}
	
	public override void addItemInventory()
	{
		var profUser = ProfileSystem.m_profileUser;
		foreach( ProfileMultiQuestRewardItem rewardItem in m_aReward )
		{
			// Item rewards use their own id, while gem, title, exp and VIP-point rewards are added
			// as fixed item specs with the reward count. Any other type, monsters included, adds
			// nothing here.
			switch( rewardItem.m_type )
			{
			case QuestBonus.TYPE_ITEM://アイテム
				profUser.addItemBySpec( new ItemSpecNum( ItemSpec.getSpecFromId( rewardItem.m_id ), rewardItem.m_num ) );
				break;
				
			case QuestBonus.TYPE_GEM://ジェム
				profUser.addItemBySpec( new ItemSpecNum( ItemSpec.getSpecFromId( 589825 ), rewardItem.m_num ) );
				break;
				
			case QuestBonus.TYPE_TITLE://称号
				profUser.addItemBySpec( new ItemSpecNum( ItemSpec.getSpecFromId( 589826 ), rewardItem.m_num ) );
				break;
				
			case QuestBonus.TYPE_EXP_NAPK://経験値
				profUser.addItemBySpec( new ItemSpecNum( ItemSpec.getSpecFromId( 589828 ), rewardItem.m_num ) );
				break;
				
			case QuestBonus.TYPE_VIP_POINT://VIPPT
				profUser.addItemBySpec( new ItemSpecNum( ItemSpec.getSpecFromId( 589832 ), rewardItem.m_num ) );
				break;
			}
		}
		
		// aGetEquip may be absent. Each entry is passed to addEquipProfile with true.
		if( m_aGetEquip != null )
		{
			foreach( Hashtable equipObj in m_aGetEquip )
			{
				profUser.addEquipProfile( equipObj, true );//装備品
			}
		}
	}
}
