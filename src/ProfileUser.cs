/*
 * Holds the player's account state on the client, filled from server hashtables: level and
 * experience, currencies, stamina, position, items, equipment, monsters and assorted flags.
 * setProfile drives the full load. It hands sub-tables of one server table to setCarriageProfile,
 * the item, equipment, equipped-id and monster loaders, and the mini map. Later verify, add and
 * set calls patch single parts from smaller server replies. Items are keyed by category plus id,
 * equipment and the equipped-flag table by unique id, and monsters by m_uniqId, so lookups, merges
 * and removals scan the lists for those keys. Stamina is a current value, a cap and an epoch time
 * at which it becomes full; m_move, controlStamina and the push-notification method read and move
 * these together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProfileUser : ProfileBase{
	private	string			_name;
	private	int				_level;
	private	int				_levelMax;
	private	int				_honor;
	private	int				_entryMax;
	private	int				_monsterMax;
	private	int				_costMax;
	private	int				_equipMax;
	private ProfileTeamInfo	_team = new ProfileTeamInfo();
	private	int				_move;
	private int 			_limitMove;
	private	int				_mailBoxUnreadCount;
	private	int				_gold;
	private	int				_multiPoint;
	private	int				_age;
	private	int				_gem;
	private	int				_exp;
	private	int				_nextLevelExp;
	private	int				_prevLevelExp;
	private	int				_multiRankLimit;
	private	ProfileCarriage	_carriage;
	private	int				_elapsedDays;
	private	ArrayList		_aItemList = new ArrayList();
	private	ArrayList		_aEquipItem = new ArrayList();
	/// <summary>
	/// Maps an equipment unique id to whether it is worn; ids never added read as not equipped in
	/// getEquipped, and unequipping stores false rather than deleting the key.
	/// </summary>
	private	Hashtable		_hEquippedId = new Hashtable();
	private	string			_userId;
	public	string			m_mailAddress;
	private	ArrayList		_aMonsterList;
	private	int				_totalMonster;
	/// <summary>
	/// Both carriage ids use -1 for absence, which the private m_bToolCarriage and
	/// m_bChurchCarriage properties test.
	/// </summary>
	private	int				_toolCarriage;
	private	int				_churchCarriage;
	private	PlaceSpec		_placeSpec;
	private	int				_toBaseId;
	ProfileBriefing			_briefing;
	/// <summary>
	/// Starts at -1 and changes only through m_multiMonsterId; reset leaves it alone.
	/// </summary>
	int						_multiMonsterId = -1;
	List<MultiEmoteSetList> _aMultiEmote;
	private int _oldBaseId;
	private	int			_characterIconId;
	private	int			_titleId;
	private	bool				_bNewMail;
	private	bool				_bParadeSuccess;

	// シーンごとに配置が異なるので、配列位置で扱う.
	public	ArrayList	_aGameSetting;

	// 搬送事業で使用する
	private	ArrayList	_aPassenger;
	private	ArrayList	_aDestination;
	/// <summary>
	/// Set by the m_aDestination setter and cleared by its getter, so it tells whether a new
	/// destination list has arrived since the last read.
	/// </summary>
	private	bool		_bUpdateDestination;

	private	ArrayList	_aGuildRankInfo;

	private ArrayList	_aWingMove;		// 翼で行ったことのあるワールドIDリスト
	private	ArrayList	_aRecovery;		// ワールドマップＨＰ回復の魔法陣記録
	private	ProfileMiniMap	_miniMap;
	private	ArrayList	_aActionLog = new ArrayList();
	private	int		_createTime;
	private ArrayList	_aChangeCampIcon;	// きゃんぷシリーズ名前変更の記録.

	private bool _bMonsterBuff;
	/// <summary>
	/// Epoch seconds at which stamina will reach _limitMove; _moveHealSec is the seconds per point,
	/// and _bMoveRecover says whether that timer is counting.
	/// </summary>
	private	int		_moveRecoverTime;
	private	int		_moveHealSec;
	private	bool	_bMoveRecover;
	private	uint	_homeReloadTime;
	private int		_informationUnreadCount;
	public	bool	m_isMailRegistered;
	private	bool	_bPlantCompletion;
	private bool	_bEventUINotify;
	private List<CampaignInformationData> _eventUIContentNotifyFlags;

	private bool _bNewGame;

	private	bool	_bReviveConnect;

	/// <summary>
	/// Filled by addPeriodWorldArea; areas with no entry here are always open to isEnableArea.
	/// </summary>
	private ArrayList	_aAreaTimeLimitInfo = new ArrayList();
	/// <summary>
	/// One time window for one world and area, with start and end compared against the epoch
	/// seconds that isEnableArea passes in.
	/// </summary>
	private class AreaTimeLimitInfo
	{
		private	int	_worldId;
		private	int	_areaId;
		private	int	_startSec;
		private	int	_endSec;
		
		public AreaTimeLimitInfo( int worldId, int areaId, int startSec, int endSec )
		{
			_worldId = worldId;
			_areaId = areaId;
			_startSec = startSec;
			_endSec = endSec;
		}

		/// <summary>
		/// Both bounds are inclusive: with start 100 and end 200, times 100 and 200 return true and
		/// 201 returns false.
		/// </summary>
		public	bool	isInTime( int timeSec )
		{
			if( timeSec < _startSec || _endSec < timeSec )
			{
				return	false;
			}
			
			return	true;
		}
		
		public	int	m_worldId
		{
			get	{	return _worldId;}
		}

		public	int	m_areaId
		{
			get	{	return _areaId;}
		}
	}
	
	/// <summary>
	/// Every field starts from the defaults in reset; server data arrives later through setProfile.
	/// </summary>
	public	ProfileUser()
	{
		reset();
	}
	
	public  string	m_name
	{
		set {_name=value;}
		get {return _name;}
	}
	public	int	m_level
	{
		get {return _level;}
	}
	public	int	m_levelMax
	{
		get {return _levelMax;}
	}
	public	int	m_honor
	{
		get {return _honor;}
	}
	public	int	m_entryMax
	{
		get {return _entryMax;}
	}
	public	int	m_monsterMax
	{
		set {_monsterMax=value;}
		get {return _monsterMax;}
	}
	public	int	m_costMax
	{
		get {return _costMax;}
	}
	public	int	m_equipMax
	{
		set {_equipMax=value;}
		get {return _equipMax;}
	}
	public	ProfileTeamInfo	m_team
	{
		get{ return _team; }
	}
	public	int	m_move
	{
		get {return _move;}
        // The recovery timer is shifted by the change before _move is stored.
        // _calcNextRecoveryTime may add to _move on its at-limit branch, but the following
        // assignment leaves _move equal to value either way.
        set {
			_calcNextRecoveryTime(value - _move);
            _move = value;
        }
	}
	public int m_limitMove
	{
		get { return _limitMove; }
	}
	public	bool	m_bMove
	{
		get {return _move>0;}
	}
	public	int	m_mailBoxUnreadCount
	{
		set {_mailBoxUnreadCount=value;}
		get {return _mailBoxUnreadCount;}
	}
	public	int	m_gold
	{
        get {return _gold;}
        set {
                // Positive amounts are capped at 99999999; zero and negative values are stored
                // unchanged.
                if (value >= 1)
                {
                    _gold = Mathf.Min(value, 99999999);
                }
                else
                {
                    _gold = value;
                }
            }
	}
	public	int	m_multiPoint
	{
		// Values above 5000 are stored as 5000; lower values, including negatives, pass through.
		set {_multiPoint = Mathf.Min(value, 5000);}
		get {return _multiPoint;}
	}
	public	int m_age
	{
		set {_age=value;}
		get {return _age;}
	}
	public	int	m_gem
	{
		// Returns 0 whenever the Gem system switch is on, whatever _gem holds. Otherwise the
		// stored value is capped at 99999999 only on read, so useGem and addGem keep working on
		// the raw number.
		get { if(ProfileSystem.getInstance().isSystemSwitch(ProfileSystem.InitSystemSwitch.Gem)) return 0; return Mathf.Min(_gem, 99999999); }
	}
	public	void	verifyGem( int gem )
	{
		_gem = gem;
	}
	public	void	useGem( int price )
	{
		_gem -= price;
	}
	public	void	addGem( int price )
	{
		_gem += price;
	}

	public	Gem	m_gemDetail
	{
		get;
		private	set;
	}
	public	void	verifyGemDetail( Gem gemDetal )
	{
		m_gemDetail	= gemDetal;
	}
	/// <summary>
	/// Spends free gems first and takes any remainder from paid ones. With 30 free and a price of
	/// 50, restGem is 20, so free becomes 0 and pay drops by 20. With a price of 20, restGem is -10
	/// and free drops to 10. m_gemDetail must have been set through verifyGemDetail first.
	/// </summary>
	public	void	useGemDetail( int price )
	{
		int		restGem	= price - m_gemDetail.m_free;
		
		if( restGem > 0 )
		{
			m_gemDetail.m_free = 0;
			m_gemDetail.m_pay = m_gemDetail.m_pay - restGem;
		}
		else
		{
			m_gemDetail.m_free = m_gemDetail.m_free - price;
		}
	}

	public	int	m_exp
	{
		set {_exp=value;}
		get {return _exp;}
	}
	public	int	m_nextLevelExp
	{
		get {return _nextLevelExp;}
	}
	public	int	m_prevLevelExp
	{
		get {return _prevLevelExp;}
	}

	public	int	m_multiRank
	{
		get;
		private	set;
	}
	public	int	m_multiExp
	{
		get;
		private	set;
	}
	public	int	m_multiNextLevelExp
	{
		get;
		private	set;
	}
	public	int	m_multiRankLimit
	{
		get	{	return _multiRankLimit;	}
	}

	public ProfileCarriage	m_carriage
	{
		get{ return _carriage;	}
	}

	public ArrayList	m_aEquipItem
	{
		// ArrayList.Clone makes a shallow copy, so callers can reorder or shrink the returned list
		// without touching _aEquipItem, but the ProfileEquip objects in it are shared.
		get{ return _aEquipItem.Clone() as ArrayList;}
	}

	public int	m_elapsedDays
	{
		get { return _elapsedDays;}
	}

	public string m_userId
	{
		get { return _userId;}
	}

	public ArrayList	m_aMonsterList
	{
		// Shallow copy as with m_aEquipItem; the monster objects in it are the live ones.
		get{ return _aMonsterList.Clone() as ArrayList;}
	}

	public int	m_totalMonster
	{
		set { _totalMonster = value; }
		get { return _totalMonster; }
	}


	/// <summary>
	/// Builds a new list of monsters whose m_bCarriageParty flag is set, the same filter used by
	/// getPartyMonsterAry and getFormationMonsters.
	/// </summary>
	public ArrayList	m_aPartyMonster
	{
		get{
			ArrayList	aRv = new ArrayList();

			foreach (ProfileMonster pMonster in _aMonsterList) {
				if (pMonster.m_bCarriageParty) {
					aRv.Add(pMonster);
				}
			}

			return aRv;
		}
	}

	private	bool	m_bToolCarriage
	{
		get { return (_toolCarriage == -1) ? false : true; }
	}

	private	int	m_toolCarriageId
	{
		get { return _toolCarriage; }
	}

	private bool	m_bChurchCarriage
	{
		get { return (_churchCarriage == -1) ? false : true; }
	}

	private	int	m_churchCarriageId
	{
		get { return _churchCarriage; }
	}

	public PlaceSpec	m_placeSpec
	{
		get { return _placeSpec; }
		// Stores value.clone() instead of the argument itself, and resets _toBaseId to 1 on every
		// assignment.
		set { _placeSpec = value.clone(); _toBaseId = 1;}
	}
	public	int	m_worldId
	{
		// World, area and base all read through _placeSpec, which setCarriageProfile and reset
		// replace with a new instance.
		get { return _placeSpec.world; }
	}
	public	int	m_areaId
	{
		get { return _placeSpec.area; }
	}
	public	int m_baseId
	{
		set { _placeSpec.baseId = value; }
		get { return _placeSpec.baseId; }
	}
	public	int m_toBaseId
	{
		set { _toBaseId = value; }
		get { return _toBaseId; }
	}

	public ProfileBriefing	m_briefing
	{
		set { _briefing = value; }
		get { return _briefing; }
	}

	public	int	m_vipRank	{ get; set; }

	public	int	m_multiMonsterId
	{
		get { return _multiMonsterId; }
		set { _multiMonsterId = value; }
	}

	public	List<MultiEmoteSetList>	m_aMultiEmote
	{
		get { return _aMultiEmote; }
		set { _aMultiEmote = value; }
	}
	/// <summary>
	/// Returns the first set list whose m_setListType equals type, or null when none does;
	/// m_aMultiEmote must not be null.
	/// </summary>
	public MultiEmoteSetList searchMultiEmoteSetList( int type )
	{
		MultiEmoteSetList setList = m_aMultiEmote.Find( emote => emote.m_setListType == type );
		return	setList;
	}
	public	void	updateMultiEmoteSetList( MultiEmoteSetList newSetList )
	{
		// A type not yet held gets a new set list appended first; updateIdList then runs on the
		// found or new list in either case.
		MultiEmoteSetList setList = searchMultiEmoteSetList( newSetList.m_setListType );
		if( setList == null )
		{
			setList = new MultiEmoteSetList( newSetList.m_setListType, newSetList.m_aIdList );
			m_aMultiEmote.Add( setList );
		}
		setList.updateIdList( newSetList.m_aIdList );
	}

	public int m_oldBaseId
	{
		set { _oldBaseId = value; }
		get { return _oldBaseId; }
	}
	public bool m_baseIdCheck
	{
		get
		{
			// Since reset sets m_oldBaseId to -1, this stays true until a caller stores the
			// current base id in m_oldBaseId.
			return ( m_oldBaseId != m_baseId);
		}
	}

	public ArrayList m_aActionLog
	{
		get{ return _aActionLog; }
	}

	public	int	m_characterIconId
	{
		set { _characterIconId = value; }
		get { return _characterIconId; }
	}
	public	int	m_titleId
	{
		set { _titleId = value; }
		get { return _titleId; }
	}
	
	public	bool	m_bNewMail
	{
		set{ _bNewMail = value; }
		get{ return _bNewMail; }
	}
	public	bool	m_bParadeSuccess
	{
		set{ _bParadeSuccess = value; }
		get{ return _bParadeSuccess; }
	}

	public bool	getGameSetting( int index )
	{
		// index is a position in the server's aGameSetting array, so it must be below that array's
		// Count; the entry is turned into a bool by AScomp.toBoolean.
		return AScomp.toBoolean( _aGameSetting[index] );
	}

	public ArrayList m_aPassenger
	{
		// Both setter and getter clone, so neither the caller's list nor the stored one can change
		// the other; a null stored list is returned as null.
		set { _aPassenger = value.Clone() as ArrayList; }
		get{ return (_aPassenger == null) ? null : (_aPassenger.Clone() as ArrayList);}
	}

	public ArrayList m_aDestination
	{
		set { _aDestination = value.Clone() as ArrayList; _bUpdateDestination=true; }
		// Reading this property clears m_bUpdateDestination, so a caller that checks the flag
		// should read the list only when it means to consume the update.
		get{
			_bUpdateDestination = false;
			return (_aDestination == null) ? null : (_aDestination.Clone() as ArrayList);
		}
	}
	
	public bool m_bUpdateDestination
	{
		get { return _bUpdateDestination; }
	}

	public ArrayList m_aGuildRankInfo
	{
		set { _aGuildRankInfo = value.Clone() as ArrayList; }
		get{ return (_aGuildRankInfo == null) ? null : (_aGuildRankInfo.Clone() as ArrayList); }
	}

	public	ArrayList	m_aWingMove
	{
		get {
			// Sorts the stored list in place, then returns a new list without zero entries, so
			// addWingMove's sorted order is kept and zeros never reach callers.
			_aWingMove.Sort();

			ArrayList ar = new ArrayList();
			foreach( int val in _aWingMove )
			{
				if( val != 0 )
				{
					ar.Add(val);
				}
			}

			return ar;
		}
	}
	public	ArrayList	m_aRecovery
	{
		get{
			ArrayList ar = new ArrayList();
			// Entries with placeId 0 are skipped; the returned list is new, but the info objects
			// in it are the stored ones.
			foreach( AreaMapRecoveryInfo info in _aRecovery )
			{
				if( info.m_placeId != 0 )
				{
					ar.Add( info );
				}
			}
			return ar;
		}
	}
	public	ProfileMiniMap	m_miniMap
	{
		get { return _miniMap; }
	}

	public	int	m_createTime
	{
		set { _createTime = value; }
		get { return _createTime; }
	}

	public	ArrayList	m_aChangeCampIcon
	{
		get { return _aChangeCampIcon.Clone() as ArrayList; }
	}

	public bool m_bMonsterBuff
	{
		get { return _bMonsterBuff; }
	}

	public	int	m_moveRecoverTime
	{
		get { return _moveRecoverTime; }
		set { _moveRecoverTime = value; }
	}
	public	int	m_moveHealSec
	{
		get { return _moveHealSec; }
	}

	public	uint	m_homeReloadTime
	{
		get{ return _homeReloadTime; }
		set{ _homeReloadTime = value; }
	}
	
	public int m_informationUnreadCount
	{
		set {_informationUnreadCount=value;}
		get {return _informationUnreadCount;}
	}

	public	bool	m_bPlantCompletion
	{
		set{ _bPlantCompletion = value; }
		get{ return _bPlantCompletion; }
	}
	
	public bool m_bNewGame
	{
		set { _bNewGame = value; }
		get { return _bNewGame; }
	}

	public bool m_bReviveConnect
	{
		get { return _bReviveConnect;}
		set { _bReviveConnect = value;}
	}

	private class ChangeCampIconInfo
	{
		private	int		_placeId;
		private	string	_name;

		public ChangeCampIconInfo( int placeId, string name )
		{
			_placeId = placeId;
			_name = name;
		}

		public int m_placeId
		{
			get{ return _placeId; }
		}

		public string m_name
		{
			get{ return _name; }
			set{ _name = value; }
		}
	}

	//--------------------------------------------------
	// method
	//--------------------------------------------------
	public override void setProfile(Hashtable objectData)
	{
        // Sub-tables are passed on in a set order: carriage and stamina data first, then team,
        // items, equipment, equipped flags, monsters and the mini map. The item, equipment and
        // equipped-id loaders iterate their arrays with foreach. So aItemList, aEquipItem and
        // aEquippedId must be present, since foreach over a null list throws.
        _userId = AScomp.toString(AScomp.toUint(objectData["inquiryId"]));

        // 機種変時のPINコード用に格納.
        this.m_mailAddress = AScomp.toString(objectData["mailAddress"]);

        setCarriageProfile(objectData["userData"] as Hashtable);
        _team.setProfile(objectData["team"] as Hashtable);
		// vipRank is optional; when it is absent the previous m_vipRank is kept.
		if (objectData["vipRank"] != null)
		{
			m_vipRank = AScomp.toInt(objectData["vipRank"]);
		}
		setItemProfile(objectData);
        setEquipItemProfile(objectData);
        setEquippedIdProfile(objectData);

		// The monster list is replaced before merging, so _setMonsterProfile appends every server
		// monster fresh instead of updating entries left from an earlier load.
		ProfileSystem.getInstance().m_bAllMonsterRecieve = false;

        _aMonsterList = new ArrayList();
        setMonsterProfileAll(objectData["aMonsterList"] as ArrayList);

		// The total comes from the server rather than the list's Count, so it can differ from the
		// number of monsters actually held.
		_totalMonster = AScomp.toInt(objectData["totalMonster"]);

		_miniMap = new ProfileMiniMap();
		_miniMap.setProfile(objectData["miniMap"] as Hashtable);
		
		// The server array is kept by reference, not copied.
		_aGameSetting = objectData["aGameSetting"] as ArrayList;
	}
	
	//----------------------------------------
	/// Carriageインサート.
	//----------------------------------------
	public void setCarriageProfile(Hashtable objectData)
	{
		// A missing name becomes the empty string; every other numeric key goes through
		// AScomp.toInt.
		_name			 = (objectData["name"]!=null)?(string)objectData["name"]:string.Empty;
		_level			 = AScomp.toInt(objectData["level"]);
		// The level cap is fixed here instead of read from the table.
		_levelMax = 999;
		_honor			 = AScomp.toInt(objectData["honor"]);
		_entryMax		 = AScomp.toInt(objectData["entryMax"]);
		_monsterMax		 = AScomp.toInt(objectData["monsterMax"]);
		_costMax		 = AScomp.toInt(objectData["cost"]);
		_move			 = AScomp.toInt(objectData["move"]);
		_limitMove		 = AScomp.toInt(objectData["limitMove"]);
		_equipMax		 = AScomp.toInt(objectData["equipMax"]);
		_gold			 = AScomp.toInt(objectData["gold"]);
		_multiPoint		 = AScomp.toInt(objectData["multiBattlePoint"]);
		_exp			 = AScomp.toInt(objectData["exp"]);
		_nextLevelExp	 = AScomp.toInt(objectData["nextExp"]);
		_prevLevelExp	 = AScomp.toInt(objectData["prevExp"]);
		this.m_multiRank = AScomp.toInt( objectData[ "multiLevel" ] );
		this.m_multiExp = AScomp.toInt( objectData[ "multiExp" ] );
		this.m_multiNextLevelExp = AScomp.toInt( objectData[ "nextMultiExp" ] );
		_toBaseId = AScomp.toInt(objectData["toBaseId"]);
		_elapsedDays = AScomp.toInt(objectData["totalDays"]);
		_characterIconId = AScomp.toInt(objectData["characterIconId"]);
		_titleId = AScomp.toInt(objectData["titleId"]);
		_createTime = AScomp.toInt(objectData[ "createTime" ]);

		_toolCarriage = AScomp.toInt(objectData["toolCarriage"]);
		_churchCarriage = AScomp.toInt(objectData["churchCarriage"]);

		_carriage = new ProfileCarriage();
		_carriage.setProfile(objectData["carriage"] as Hashtable);

		// A fresh PlaceSpec is built and filled from worldId, areaId and baseId, so any instance
		// stored earlier through m_placeSpec is dropped.
		_placeSpec = new PlaceSpec(-1, -1, -1);
		_placeSpec.world	= AScomp.toInt(objectData["worldId"]);
		_placeSpec.area		= AScomp.toInt(objectData["areaId"]);
		_placeSpec.baseId	= AScomp.toInt(objectData["baseId"]);

		// スタミナ
		verifyStamina(objectData);

		// New-mail state is cleared on each carriage load.
		_bNewMail = false;
	}

	public void verifyUserDataMax(Hashtable objectData)
	{
		// Only the monster cap is refreshed; every other limit keeps its loaded value.
		_monsterMax		 = AScomp.toInt(objectData["monsterMax"]);
	}

	public void verifyStamina(Hashtable objectData)
	{
		// Recover time, heal seconds and move are updated only when their keys are present, but
		// limitMove is always reassigned. _bMoveRecover is then recomputed from the result: move 8
		// with limit 10 starts the timer, and move 10 stops it.
		if( objectData == null ) return;

		if (objectData.ContainsKey("moveRecoverTime")) {
			_moveRecoverTime = AScomp.toInt(objectData["moveRecoverTime"]);
		}
		if (objectData.ContainsKey("moveHealSec")) {
			_moveHealSec = AScomp.toInt(objectData["moveHealSec"]);
		}
		if (objectData.ContainsKey("move")) {
			_move = AScomp.toInt(objectData["move"]);
		}
		_limitMove = AScomp.toInt(objectData["limitMove"]);

		_bMoveRecover = (_move < _limitMove);
	}
	
	public void veryfyStaminaPush()
	{
		// Below the stamina cap, a local push is scheduled for _moveRecoverTime, converted from
		// epoch seconds by ZnUtils.unixTime2Date. At or above the cap, any pending push of the
		// same type is removed.
		if( _limitMove > _move )
		{
			// スタミナ回復push通知
			string sTitle = MessageManager.getInstance().getMessage("ID_PUSH_ST_REC_TITLE");
			string sBody = MessageManager.getInstance().getMessage("ID_PUSH_ST_REC_BODY");
			var tRecvTime = ZnUtils.unixTime2Date(_moveRecoverTime);
			// スタミナ回復push通知を登録する
			PushNotificationPlugin.RegistLocalPushNotification(
				(int)PushNotificationPlugin.ELocalPushMsgType.BOOST_SP_REPLAY,
				new System.DateTime(
					tRecvTime.fullYear
					, tRecvTime.month + 1 /* monthがUnity=0-11 Server=1-12なので */
					, tRecvTime.date
					, tRecvTime.hours
					, tRecvTime.minutes
					, tRecvTime.seconds)
				, sTitle
				, sBody
			);
		}
		else
		{
			// スタミナ回復push通知を解除する
			if(PushNotificationPlugin.IsRegisteredLocalPushNotification((int)PushNotificationPlugin.ELocalPushMsgType.BOOST_SP_REPLAY) == true)
			{
				PushNotificationPlugin.UnregistLocalPushNotification((int)PushNotificationPlugin.ELocalPushMsgType.BOOST_SP_REPLAY);
			}
		}
	}
	
	public void moveArea( int worldId,  int areaId, int toBaseId )
	{
		// Only world, area and destination base change; _placeSpec.baseId is left for a later
		// m_baseId assignment.
		_placeSpec.world	= worldId;
		_placeSpec.area		= areaId;
		_toBaseId			= toBaseId;
	}

	//----------------------------------------
	/// _aItemListのインサート.
	//----------------------------------------
	public void setItemProfile(Hashtable objectData)
	{
		// Replaces the inventory with a new list and merges each server entry through
		// addItemProfile, so duplicate category-and-id rows in the server array are summed into
		// one.
		_aItemList = new ArrayList();

		foreach(Hashtable itemObject in (objectData["aItemList"] as ArrayList)){
			this.addItemProfile(itemObject);
		}
	}

	public void addItemProfile(Hashtable itemObject)
	{
		// Builds a throwaway entry from the table and merges it by category plus id. A match gets
		// the count added, category 11 capped at 1 and negatives raised to 0: holding 3 and adding
		// -5 gives -2, stored as 0. Without a match, the new entry is clamped to at least 0 and
		// appended.
		ProfileItemInventory	pItem = new ProfileItemInventory(-1, -1, 0, -1,  0);
		pItem.setProfile(itemObject);

		// ★データ重複していたら足し算する.
		foreach( ProfileItemInventory inventory in _aItemList )
		{
			if( inventory.m_category == pItem.m_category && pItem.m_id == inventory.m_id )
			{
                inventory.m_num += pItem.m_num;
                if (inventory.m_category == 11 && inventory.m_num > 1)
                {
                    inventory.m_num = 1;
                }
				if( inventory.m_num < 0 )
				{
					inventory.m_num = 0;
				}
				return;
			}
		}
		// ★見つかりませんでしたら追加する.
		if( pItem.m_num < 0 )
		{
			pItem.m_num = 0;
		}
		_aItemList.Add( pItem );
	}

	public void setItemProfileSingle(Hashtable itemObject)
	{
		// Unlike addItemProfile, a match takes the incoming count as it is, without adding,
		// capping or clamping; only a new entry is raised to at least 0 before it is appended.
		ProfileItemInventory	pItem = new ProfileItemInventory(-1, -1, 0, -1,  0);
		pItem.setProfile(itemObject);

		// ★データ重複していたら置き換える.
		foreach( ProfileItemInventory inventory in _aItemList )
		{
			if( inventory.m_category == pItem.m_category && pItem.m_id == inventory.m_id )
			{
				inventory.m_num = pItem.m_num;

				return;
			}
		}
		// ★見つかりませんでしたら追加する.
		if( pItem.m_num < 0 )
		{
			pItem.m_num = 0;
		}
		_aItemList.Add( pItem );
	}

	//----------------------------------------
	/// _aEquipItemのインサート.
	//----------------------------------------
	public void setEquipItemProfile(Hashtable objectData)
	{
		// Replaces the equipment list; every loaded entry gets m_isNew false, the default of
		// addEquipProfile.
		_aEquipItem = new ArrayList();
        foreach(Hashtable equipObject in (objectData["aEquipItem"] as ArrayList)){
            this.addEquipProfile(equipObject);
        }
	}

    public void addEquipProfile(Hashtable equipObject, bool isNew = false)
	{
		ProfileEquip	pEquip = new ProfileEquip();
		pEquip.setProfile(equipObject);
		pEquip.m_isNew = isNew;
		_aEquipItem.Add(pEquip);
	}

    public void updateEquipProfile(Hashtable itemObject, bool isNew = true)
    {
        // Updates the first held piece with the same unique id and sets its m_isNew, then tells
        // the monster wearing that id, if any, to refresh. An id not held changes nothing in the
        // list, but the monster check still runs.
        ProfileEquip pEquip = new ProfileEquip();
        pEquip.setProfile(itemObject);
        foreach (ProfileEquip profile in _aEquipItem)
        {
            if (profile.m_uniqueId != pEquip.m_uniqueId)
            {
                continue;
            }
            profile.updateProfile(pEquip);
            profile.m_isNew = isNew;
            break;
        }
        ProfileMonster monster = equipMountCheck(pEquip.m_uniqueId);
        if (monster != null)
        {
            monster.updateEquip(pEquip.m_uniqueId);
        }
    }

	public void removeEquipProfile(int UniqueId)
	{
		// Removes only the first piece with this unique id and stores false for that id in the
		// equipped table.
		for (int i = 0; i < _aEquipItem.Count; i++)
		{
			ProfileEquip	pEquip = _aEquipItem[i] as ProfileEquip;
			if( pEquip.m_uniqueId != UniqueId )
				continue;

			_aEquipItem.RemoveAt(i);

			setEquippedId( UniqueId, false );
			break;
		}
	}

	//-----------------------------
	// 所持してる装備品のidをもとに、所持数を返す
	// idを使う関数をつかわなければいけない理由はClientでuniqueIdがわからないため
	//-----------------------------
	public int getEquipItemNum( int category, int id )
	{
		// Counts held pieces by master category and id, so several copies of one equipment type
		// each add 1.
		int num = 0;
		for (int i = 0; i < _aEquipItem.Count; i++)
		{
			ProfileEquip	profile = _aEquipItem[i] as ProfileEquip;
			if( profile.m_equip.m_category != category || profile.m_equip.m_id != id )
				continue;
			
			num++;
		}
		return num;
	}

	public	bool	equipSynthesis()
	{
		//合成可能な装備品が無ければ false 、あれば true

		for (int i = 0; i < _aEquipItem.Count; i++)
		{
			ProfileEquip	profile = _aEquipItem[i] as ProfileEquip;
			for (int j = 0; j < _aEquipItem.Count; j++)
			{
				if( i == j ) continue;
				ProfileEquip	compareProfile = _aEquipItem[j] as ProfileEquip;

				if( profile.m_equip.testSyntheEquip( compareProfile.m_equip.m_id ) )
					return true;
			}
		}
		return false;
	}
	
	public	bool	equipSynthesisDelete()
	{
		// Returns true as soon as any held piece has m_plus above 0, and false for an empty list.
		bool	Rv = false;

		for (int i = 0; i < _aEquipItem.Count; i++)
		{
			ProfileEquip profile = _aEquipItem[i] as ProfileEquip;
			// 強化値が一つでも存在するのなら
			if(profile.m_plus > 0)
			{
				Rv = true;
				break;
			}
		}
		return	Rv;
	}
	
	public ProfileMonster	equipMountCheck( int uniqueId )
	{
		// Returns the first monster whose m_equipUniqueId matches, or null when none wears it.
		ProfileMonster pMonster = null;
		foreach (ProfileMonster monster in _aMonsterList)
        {
			if (monster.m_equipUniqueId == uniqueId)
			{
				pMonster = monster;
				break;
			}
		}
		return	pMonster;
	}

	public	void	removeMonsterEquip( int equipUniqueId )
	{
		// Only the first monster wearing the piece is changed: its equipment id is set to -1 and
		// the piece's id is marked unequipped.
		foreach (ProfileMonster pMonster in _aMonsterList)
		{
			if( pMonster.m_equipUniqueId == equipUniqueId )
			{
				pMonster.updateEquip( -1 );
				setEquippedId( equipUniqueId, false );
				break;
			}
		}
	}


	/// <summary>
	/// 装備(m_aEquipItem)のm_isNewをすべて、falseにする.
	/// </summary>
	public	void	resetEquipIsNew()
	{
		int	numEquip	= _aEquipItem.Count;
		for( int i = 0; i < numEquip; i++ )
		{
			// Writes through the references in _aEquipItem, so callers holding pieces obtained
			// from m_aEquipItem see the change too.
			ProfileEquip pEquip = (ProfileEquip)_aEquipItem[i];
			pEquip.m_isNew	= false;
		}
	}

	/// <summary>
	/// 装備フラグのインサート
	/// </summary>
	public void setEquippedIdProfile(Hashtable objectData)
	{
		// Rebuilds the flag table so every id from aEquippedId maps to true and any id not listed
		// reads as false.
		_hEquippedId = new Hashtable();

		foreach(int equipUniqueId in (objectData["aEquippedId"] as ArrayList)){
			this.setEquippedId( equipUniqueId, true );
		}
	}

	public void setEquippedId( int equipUniqueId, bool bEquipped )
	{
		_hEquippedId[equipUniqueId] = bEquipped;
	}

	public bool getEquipped( int equipUniqueId )
	{
		// Ids never stored return false instead of a missing-key result.
		return ( _hEquippedId.ContainsKey( equipUniqueId ) ) ? AScomp.toBoolean( _hEquippedId[ equipUniqueId ] ) : false;
	}

	/// <summary>
	/// 全モンスターインサート.
	/// </summary>
	public void setMonsterProfileAll(ArrayList aMonsData )
	{
        // A null array leaves the current monster list as it is.
        if (aMonsData != null)
        {
            this._setMonsterProfile(aMonsData);
        }
	}

	/// <summary>
	/// モンスターの追加
	/// </summary>
	public void addMonster( Hashtable monsData  )
	{
		// Appends without checking for an existing m_uniqId, and counts the monster in
		// _totalMonster.
		ProfileMonster	pMonster = new ProfileMonster();
		pMonster.setProfile(monsData);

		_aMonsterList.Add(pMonster);
		_totalMonster++;
	}

	/// <summary>
	/// モンスターの削除
	/// </summary>
	public void removeMonster( int uniqId )
	{
		// Rebuilds the list without every monster of this id and marks each removed monster's
		// equipment unequipped. _totalMonster drops by the number removed: 5 monsters with one
		// match leave 4 and subtract 1, while no match subtracts 0.
		int	monsterNum = _aMonsterList.Count;

		ArrayList pAry = new ArrayList();
		foreach (ProfileMonster monster in _aMonsterList) {
			if ( monster.m_uniqId != uniqId )
			{
				pAry.Add(monster);
			}
			else
			{
				setEquippedId( monster.m_equipUniqueId, false );
			}
		}
		_aMonsterList = pAry;
		_totalMonster -= monsterNum - _aMonsterList.Count;
	}

	public ArrayList getPartyMonsterAry()
	{
		ArrayList	retArray = new ArrayList();
		foreach (ProfileMonster monster in _aMonsterList) {
			if (monster.m_bCarriageParty) {
				retArray.Add(monster);
			}
		}
		return	retArray;
	}
	
	
	/// <summary>
	/// quest時のインサート.
	/// <exam>残りHP表示する時に、Questが持ってきたデータでupdateする時.</exam>
	/// </summary>
	public void setQuestProfile(Hashtable objectData, bool bVerify = false)
	{
		// The quest's monster data is applied only when no monsters are held yet or bVerify is
		// true, so ordinary quest replies don't overwrite loaded monsters.
		if( _aMonsterList.Count <= 0 || bVerify )
		{
			this._setMonsterProfile(objectData["aMonsterList"] as ArrayList);
		}
	}

	//----------------------------------------
	/// _aMonsterListのインサート.
	//----------------------------------------
	protected void _setMonsterProfile(ArrayList aMonsData)
	{
		// Merges by matching the table's id key against m_uniqId: a match is updated in place and
		// a new id is appended. _totalMonster is not changed here.
		foreach( Hashtable monsData in aMonsData ){
			bool	b_exist	= false;
			foreach (ProfileMonster monster in _aMonsterList)
            {
				if( AScomp.toInt( monsData["id"] ) == monster.m_uniqId ){
					monster.setProfile(monsData);
					b_exist = true;
					break;
				}
			}
			if( b_exist == false )
			{
				ProfileMonster	pMonster = new ProfileMonster();
				pMonster.setProfile(monsData);
				_aMonsterList.Add(pMonster);
			}
		}
	}

	public ProfileMonster getMonsterProfile( int uniqId )
	{
		foreach (ProfileMonster monster in _aMonsterList)
        {
			if( monster.m_uniqId == uniqId )
			{
				return	monster;
			}
		}
		return null;
	}

	public void setMonsterEquip( int monsUniqueId, int equipUniqueId, bool bSendToServer = true )
	{
		// Unknown monster ids do nothing. The mission 20 clear request is sent only when sending
		// is allowed, the mission isn't cleared yet, the equipment actually changes and the new id
		// isn't -1.
		ProfileMonster pMonster = getMonsterProfile( monsUniqueId );
		if( pMonster != null )
		{
			// ミッションクリア
			if( bSendToServer 
				&& ProfileSystem.getInstance().isClearMission(20) == false 
				&& pMonster.m_equipUniqueId != equipUniqueId
				&& equipUniqueId != -1 )
			{
				NetMediator.getInstance().request( new NetTaskMissionClear( null, 20 ) );
			}

			// The old piece is marked unequipped before updateEquip replaces m_equipUniqueId,
			// since afterwards the old id can no longer be read. The new id is flagged only when
			// it is found in _aEquipItem, so -1 leaves nothing flagged.
			setEquippedId( pMonster.m_equipUniqueId, false );
			pMonster.updateEquip(equipUniqueId);
			ProfileEquip pEquip = getProfileEquip(equipUniqueId);
			if( pEquip != null )
			{
				setEquippedId( pEquip.m_uniqueId, true );
			}
		}
	}

	public ArrayList getDeadMonsterAry()
	{
		ArrayList	aRv = new ArrayList();

		foreach (ProfileMonster pMonster in _aMonsterList) {
			// Collects monsters flagged m_bDead, in list order.
			if (pMonster.m_bDead) {
				aRv.Add(pMonster);
			}
		}

		return aRv;
	}

	/// <summary>
	/// パーティモンスターを返す.
	/// </summary>
	public ArrayList getFormationMonsters()
	{
		ArrayList aRv = new ArrayList();
		foreach (ProfileMonster pMonster in _aMonsterList)
        {
			if (pMonster.m_bCarriageParty)
			{
				aRv.Add( pMonster );
			}
		}
		return	aRv;
	}

	/// <summary>
	/// 送信してないアップデートしたモンスターを返す.
	/// </summary>
	public ArrayList getUpdateMonster()
	{
		ArrayList	aRv = new ArrayList();

		foreach( ProfileMonster pMonster in _aMonsterList )
		{
			// A monster is listed when any one of its three pending-update flags is set.
			if (pMonster.m_bUpdateEquip || pMonster.m_bUpdateStrategy || pMonster.m_bUpdateaPermitSkill)
			{
				aRv.Add( pMonster );
			}
		}
		return	aRv;
	}


	/// <summary>
	/// パーティが出発しているか判定
	/// </summary>
	public bool	isCarriageParty()
	{
		// True as soon as one held monster is in the party; an empty list gives false.
		foreach (ProfileMonster pMonster in _aMonsterList)
        {
			if (pMonster.m_bCarriageParty)
			{
				return true;
			}
		}

		return false;
	}

	public void	clearAllMonsterProfLvup()
	{
		// Clears level-up data and captured-skill data on every held monster.
		foreach (ProfileMonster pMonster in _aMonsterList) {
			pMonster.m_profLvup = null;
			pMonster.clearCaptureMonsSkill();
		}
	}

	/// <summary>
	/// reset.
	/// </summary>
	public override void reset()
	{
        // Called by the constructor, so these are the values before any server data. Some fields,
        // such as _name, _honor, _move, _carriage and the equipment list, are left as they were.
        _level = 1;
        _entryMax = 3;
		_monsterMax = 100;
		_costMax = 0;
		_equipMax = 0;
        _gold = 0;
        _multiPoint = 0;
        _exp = 0;
        _age = -1;
        _gem = 0;
        _toBaseId = 1;
		_oldBaseId = -1;
		_elapsedDays = 0;

		_placeSpec = new PlaceSpec( -1, -1, -1 );
		// The default position is world 1, area 1, base 1, not the -1 values passed to the
		// constructor.
		_placeSpec.world = 1;
		_placeSpec.area	= 1;
		_placeSpec.baseId = 1;

        AScomp.splice(_aItemList, 0, -1, null);

		_aMonsterList = new ArrayList();

		_aWingMove = new ArrayList();

		_aRecovery = new ArrayList();

		_aDestination = new ArrayList();

		_aChangeCampIcon = new ArrayList();

		_bMonsterBuff = false;

		_homeReloadTime = 0;

		_informationUnreadCount = 0;

		_bEventUINotify = false;
		_eventUIContentNotifyFlags = null;

		m_isMailRegistered = false;

		_bPlantCompletion = false;

		_bNewGame = false;

		_totalMonster = 0;

		// Starts true on every reset, unlike the other flags reset here, which start false.
		_bReviveConnect =true;

		m_aMultiEmote = new List<MultiEmoteSetList>();

		_team.reset();
	}

	/// <summary>
	/// 冒険から帰還したときの、ユーザープロフィールの更新.
	/// </summary>
	public void setCarriageLevelup(ProfileJourneyResult pQuestResult)
	{
        // Level-based stats change only when the journey raised the level, while experience is
        // added every time. On a level-up, the last two entries of m_aCarriageExp become the next
        // and previous thresholds, so that list needs at least two entries.
        if(pQuestResult.m_carriageLevel > 0)
        {
    		// 経験値以前に、レベルアップした時用.
            _level     += pQuestResult.m_carriageLevel;
            _costMax   += pQuestResult.m_carriageCost;
            _entryMax  += pQuestResult.m_carriageEntryMax;
            _nextLevelExp = AScomp.toInt(pQuestResult.m_aCarriageExp[pQuestResult.m_aCarriageExp.Count-1]);
            _prevLevelExp = AScomp.toInt(pQuestResult.m_aCarriageExp[pQuestResult.m_aCarriageExp.Count-2]);
        }

        _exp += pQuestResult.m_exp;
	}

	public	void	setMultiRankLimit( int limit )
	{
		// The limit only ever rises: with 30 stored, a call with 20 keeps 30 and a call with 40
		// stores 40.
		if( _multiRankLimit < limit )
		{
			_multiRankLimit = limit;
		}
	}

	public	void	setMultiRankup( ProfileMultiRankup pMultirankup )
	{
		// Rank rises only for a positive m_raisedRank; experience is added unconditionally.
		if	(pMultirankup.m_raisedRank > 0)
		{
			m_multiRank += pMultirankup.m_raisedRank;
		}

		m_multiExp += pMultirankup.m_exp;
	}
	
	/// <summary>
	/// 翼所持しているか判定する.
	/// <returns>所持しているという判定</returns>
	/// </summary>
	public bool		hasChimerasWing()
	{
		// Passes false for bUseble, so an entry held with a count of 0 still counts as present.
		return			(getProfileItemInventoryBySpec( ItemSpec.getSpecFromId( 1000 ), false ) != null);
	}

	/// <summary>
	/// ★アイテムスペックからアイテム情報を取得.
	/// <param name="bUseble">使用感の有無</param>
	/// <returns>見つからなかったら、nullで返す.</returns>
	/// </summary>
	public ProfileItemInventory getProfileItemInventoryBySpec( ItemSpec itemSpec, bool bUseble = false )
	{
		return			getProfileItemInventory( itemSpec.m_category, itemSpec.m_id, bUseble );
	}
	
	/// <summary>
	/// ★category & idからアイテム情報を取得.
	/// <param name="bUseble">使用感の有無</param>
	/// <returns>見つからなかったら、nullで返す.</returns>
	/// </summary>
	public ProfileItemInventory getProfileItemInventory( int category, int id, bool bUseble = false )
	{
		foreach( ProfileItemInventory item in _aItemList )
		{
			if( item.m_category == category && item.m_id == id )
			{
				// With bUseble true, a match with a count of 0 or less is skipped and the scan
				// goes on; with false, the first match is returned whatever its count.
				if( bUseble == false || ( bUseble && item.m_num > 0 ) )
				{
					return item;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// ★全部アイテムのプロフィールのコピーを取得.
	/// <returns>アイテム情報のコピー</returns>
	/// </summary>
	public ArrayList	getItemAllAry()
	{
		// The new list shares the inventory objects, so changing an entry through it changes the
		// profile.
		return	new ArrayList( _aItemList );
	}
	/// <summary>
	/// ★持ってるアイテム.
	/// <returns>アイテム情報のコピー</returns>
	/// </summary>
	public ArrayList	getItemInventoryAry( int category )
	{
		ArrayList	aInit = new ArrayList();

		foreach( ProfileItemInventory item in _aItemList )
		{
			// Only entries with a positive count are returned.
			if( item.m_category == category && item.m_num > 0 )
			{
				aInit.Add( item );
			}
		}
		return	aInit;
	}
	
	public ArrayList	getCanSellItemInventoryAry(  )
	{
		ArrayList	aInit = new ArrayList();

		foreach( ProfileItemInventory item in _aItemList )
		{
			// Besides a positive count, the item master data from m_pItemDataManager must allow
			// selling; the category version below checks the multi-sell flag instead.
			if( item.m_num > 0 && ProfileSystem.m_pItemDataManager.getItemObject( item ).m_bIsCanSell )
			{
				aInit.Add( item );
			}
		}

		return aInit;
	}

	public List<ProfileItemInventory> getCanSellItemInventoryByCategoryId( int categoryId )
	{
		// Limited to one category and returned as a generic list.
		var initList = new List<ProfileItemInventory>();

		foreach( ProfileItemInventory item in _aItemList )
		{
			if( item.m_num > 0 && ProfileSystem.m_pItemDataManager.getItemObject( item ).m_bIsCanMultiSell
				&& item.m_category == categoryId )
			{
				initList.Add( item );
			}
		}

		return initList;
	}
	
	public ArrayList	getCanSynthesizeItemInventoryAry(  )
	{
		ArrayList	aInit = new ArrayList();

		foreach( ProfileItemInventory item in _aItemList )
		{
			// Uses the m_bIsCanSynthe flag of the item master data, with the same positive-count
			// rule.
			if( item.m_num > 0 && ProfileSystem.m_pItemDataManager.getItemObject( item ).m_bIsCanSynthe )
			{
				aInit.Add( item );
			}
		}

		return aInit;
	}
	
	/// <summary>
	/// ★持ってるアイテムのアイコンパスのリストを返す.
	/// </summary>
	public ArrayList	getItemIconPathAry( ArrayList aItemCategory, int iconSize )
	{
		ArrayList	aRv = new ArrayList();
		ProfileItemDataManager pItemManager = ProfileSystem.m_pItemDataManager;

		foreach( int category in aItemCategory )
		{
			ArrayList	aInit = getItemInventoryAry( category );
			foreach( ProfileItemInventory item in aInit )
			{
				// Paths come out grouped in the order of aItemCategory, then in inventory order
				// within each category.
				aRv.Add( pItemManager.getFileNameFromItemBase( item, iconSize, true ) );
			}
		}

		return aRv;
	}

	/// <summary>
	/// ★引数アイテムをプロフィールに追加する.
	/// <param name="addedItem">追加するアイテム</param>
	/// </summary>
	public void	addItem( ProfileItemInventory addedItem )
	{
		// Counts of 0 or less are ignored. A held item gets its expiry replaced only by a positive
		// one, and its count is summed with a cap of 99, or 999 for ITEM_OTOMO_ORB: holding 95 and
		// adding 10 gives 99. Category 11 is held at no more than 1.
		if( addedItem.m_num > 0 )
		{
			// ★has item?
			var item = this.getProfileItemInventory( addedItem.m_category, addedItem.m_id );
			if( item != null )
			{
				if( addedItem.m_expire > 0 )
				{
					item.m_expire = addedItem.m_expire;
				}
				int maxNum = 99;
				if (addedItem.m_category == (int)eKindType.ITEM_OTOMO_ORB)
					maxNum = 999;
				item.m_num = ZnUtils.min(item.m_num + addedItem.m_num, maxNum);
				if (item.m_category == 11 && item.m_num > 1)
				{
					item.m_num = 1;
				}
			}
			else
			{
				// The argument itself is trimmed to 1 for category 11 before addedItem.clone() is
				// appended, so the caller's object changes too.
				if (addedItem.m_category == 11 && addedItem.m_num > 1)
				{
					addedItem.m_num = 1;
				}
				_aItemList.Add( addedItem.clone() );
			}
		}
	}
	public void	addItemBySpec( ItemSpecNum addedItem )
	{
		ProfileItemInventory	itemInventory = new ProfileItemInventory( addedItem.item.m_category, addedItem.item.m_id, addedItem.num, -1, 0 );
		addItem( itemInventory );
	}

	public void verifyItemByNetItemInfo(Hashtable itemInfo)
	{
		// Wraps a server item table in a throwaway entry so verifyItem can apply it.
		var itemProfile = new ProfileItemInventory(-1, -1, 0, -1, 0);
		itemProfile.setProfile(itemInfo);

		this.verifyItem(itemProfile);
	}
	public void verifyItem(ProfileItemInventory item)
	{
		// ★アイテムINVに持ってるか持っていないか.
		var pItemInventory = this.getProfileItemInventory(item.m_category, item.m_id);
		// Treats the server count as final. A held item takes the new count, or is spliced out of
		// the list when the count is 0 or less; an unheld item is added only for a positive count.
		// Expiry is copied only when positive.
		if( pItemInventory != null )
		{
			if( item.m_expire > 0 )
			{
				pItemInventory.m_expire = item.m_expire;
			}
			if( item.m_num > 0 )
			{
				pItemInventory.m_num = item.m_num;//置き換え.
			}else{
				AScomp.splice( _aItemList, AScomp.indexOf(_aItemList, pItemInventory), 1, null  );
			}
		}else{
			if(item.m_num > 0)
			{
				this.addItem( item );
			}
		}
	}
	public void verifyItemCategory(int category, ArrayList aItem)
	{
		// Drops the whole category first, then adds every given item through addItem, so the 99
		// and 999 caps apply to the new counts too.
		this._removeItemCategory( category );
		foreach( ProfileItemInventory item in aItem )
		{
			this.addItem( item );
		}
	}
	private void _removeItemCategory(int category)
	{
		// Keeps items outside the category in a new list; with -1 the filter is skipped and aNew
		// stays empty, so the whole inventory is cleared.
		ArrayList	aNew	= new ArrayList();
		if( category != -1 )
		{
			foreach( ProfileItemInventory pInventory in _aItemList )
			{
				if( pInventory.m_spec.m_category != category )
				{
					aNew.Add( pInventory );
				}
			}
		}

		_aItemList = aNew;
	}

	public	bool	isHaveRevivalItem()
	{
		// Looks only at held consumables with a positive count, and asks the item data whether any
		// of them has the revival consume category.
		ArrayList aItemAry = getItemInventoryAry((int)eKindType.ITEM_CONSUME);
		foreach( ProfileItemInventory inv in aItemAry )
		{
			var item = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( inv.m_spec ) as ProfileItemConsume;
			if(item != null && item.m_consumeCategory == ConstDefine.ITEM_CONSUME_CATEGORY_REVIVAL )
				return true;
		}

		return false;
	}
	
	public	int	getItemNumById( int itemId )
	{
		// Converts the plain id with ItemSpec.getSpecFromId before the category-and-id lookup.
		return	getItemNumBySpec( ItemSpec.getSpecFromId( itemId ) );
	}
	public	int	getItemNumBySpec( ItemSpec itemSpec )
	{
		return getItemNum( itemSpec.m_category, itemSpec.m_id );
	}
	/// <summary>
	/// ★持ってる数.
	/// </summary>
	public	int	getItemNum( int category, int id )
	{
		ProfileItemInventory	itemInventory = getProfileItemInventory( category, id );
		// Returns the first match's count, even if 0 or negative, and 0 when the item isn't held.
		if( itemInventory != null )
		{
			return	itemInventory.m_num;
		}
		return	0;
	}

	public	bool	isValidItemById( int itemId )
	{
		return	isValidItemByItemSpec( ItemSpec.getSpecFromId( itemId ) );
	}
	/// <summary>
	/// ★アイテムが使用準備が出来てるかどうか(有効かどうか).
	/// <param name="itemSpec">アイテムスペック</param>
	/// <returns>有効かどうか</returns>
	/// </summary>
	public	bool	isValidItemByItemSpec( ItemSpec itemSpec )
	{
		// An entry needs a positive count. m_expire of 0 or less means it never expires; otherwise
		// it is valid only while now is before m_expire. With m_expire 1000, time 999 is valid and
		// 1000 is not.
		ProfileItemInventory	item = getProfileItemInventoryBySpec( itemSpec );
		if( item != null )
		{
			// ★持ってる数
			if( item.m_num <= 0 ) return false;

			//★期限切れならfalseを返す
			if(item.m_expire <= 0) return true;
			int nowTime = ProfileSystem.getInstance().getNowEpochTime();
			if(nowTime >= item.m_expire) return false;

			return true;
		}
		return false;
	}
	public	bool	isValidItemBySpec( ItemSpec itemSpec )
	{
		// Goes through m_itemId and ItemSpec.getSpecFromId instead of using the spec's category
		// and id directly.
		return isValidItemById( itemSpec.m_itemId );
	}

	/// <summary>
	/// 所持アイテムの数をセットする
	/// </summary>
	public void setItemNum(int sCategory , int id, int num)
	{
		// A held item takes num and is spliced out when num is 0. An unheld item with positive num
		// is added through addItemProfile, from a table built with the same keys the server uses.
		ProfileItemInventory	item = getProfileItemInventory(sCategory, id);
        if (item != null)
        {
			// ★持ってる数
            item.m_num = num;
            if (num == 0)
            {
				AScomp.splice( _aItemList, AScomp.indexOf(_aItemList, item), 1, null);//置き換え.
            }
        } else if (item == null && num > 0) {
            Hashtable serverData = new Hashtable();
            serverData["category"] = sCategory;
            serverData["id"]       = id;
            serverData["num"]      = num;
            this.addItemProfile(serverData);
        }
	}

	/// <summary>
	/// 装備IDで装備情報を検索する.
	/// <param name="uniqueId">ユニークID</param>
	/// <returns>装備が見つからないときはnull</returns>
	/// </summary>
	public ProfileEquip getProfileEquip(int uniqueId)
	{
		foreach (ProfileEquip profile in _aEquipItem)
		{
			if (profile.m_uniqueId == uniqueId)
			{
				return profile;
			}
		}
		return null;
	}

	public	string	getMonsterNumPerMaxMessage()
	{
		string	num;
		
		// Fills the message's num and max placeholders, each replaced everywhere by the regex's g
		// flag. The values are _totalMonster and _monsterMax, padded to three characters by %3d
		// and then passed through ZnUtils.str2zenkaku.
		string	sMonsterMaxNum = MessageManager.getInstance().getMessage( "ID_MONSTER_MAX_NUM" );
		
		num	= ZnUtils.str2zenkaku( Printf.printf( "%3d", _totalMonster ) );
		sMonsterMaxNum	= AScomp.replace( sMonsterMaxNum, new RegexPack( "/num/", "g" ), num );
		
		num	= ZnUtils.str2zenkaku( Printf.printf( "%3d", _monsterMax ) );
		sMonsterMaxNum	= AScomp.replace( sMonsterMaxNum, new RegexPack( "/max/", "g" ), num );
		
		return	sMonsterMaxNum;
	}
		
	public	void	addPeriodWorldArea( ArrayList aTimeLimit )
	{
		// Replaces all earlier windows with the given list.
		_aAreaTimeLimitInfo = new ArrayList();
		
		foreach( Hashtable info in aTimeLimit )
		{
			_aAreaTimeLimitInfo.Add( new AreaTimeLimitInfo( AScomp.toInt( info["worldId"]), AScomp.toInt( info["areaId"] ), AScomp.toInt( info["startSec"] ), AScomp.toInt( info["endSec"] ) ) );
		}
	}
	public	bool	isEnableArea( PlaceSpec placeSpec, int timeSec = -1 )
	{
		// Areas without a window are enabled; for a listed area, the first matching window decides
		// through isInTime. timeSec -1 means the current epoch time.
		int		nowSec = ProfileSystem.getInstance().getNowEpochTime();

		if(timeSec != -1)
		{
			nowSec = timeSec;
		}

		bool	isEnable = true;
		foreach( AreaTimeLimitInfo areaInfo in _aAreaTimeLimitInfo )
		{
			if( areaInfo.m_worldId == placeSpec.world && areaInfo.m_areaId == placeSpec.area )
			{
				isEnable = areaInfo.isInTime( nowSec );
				break;
			}
		}
		
		return	isEnable;
	}

	public	void	addWingMove( ArrayList aAdd )
	{
		// A null list is ignored; ids already held are not added again, and the list is sorted
		// afterwards.
		if( aAdd == null )
		{
			return;
		}

		foreach( int i in aAdd )
		{
			if( AScomp.indexOf( _aWingMove, i ) == -1 )
			{
				_aWingMove.Add( i );
			}
		}

		_aWingMove.Sort();
	}

	public	void	setRecovery( ArrayList aSet )
	{
		// Replaces the recovery records; each areaName must be a string or null, since the cast
		// throws for any other type.
		_aRecovery = new ArrayList();
		foreach( Hashtable structure in aSet )
		{
			AreaMapRecoveryInfo	info = new AreaMapRecoveryInfo( AScomp.toInt( structure["placeId"] ), (string)structure["areaName"] );
			_aRecovery.Add( info );
		}
	}

	public bool isExistRemoteMonsterInParty()
	{
		// Party checks scan only monsters with m_bCarriageParty; the versions without InParty
		// below scan every held monster. Remote covers both m_bRemote and m_bCloseRemote.
		ArrayList aPartyMonster = getPartyMonsterAry();
		foreach (ProfileMonster profile in aPartyMonster)
		{
			if (profile.m_profSpecies.m_bRemote || profile.m_profSpecies.m_bCloseRemote)
			{
				return	true;
			}
		}
		return	false;
	}

	public bool isExistSkyMonsterInParty()
	{
		ArrayList aPartyMonster = getPartyMonsterAry();
		foreach (ProfileMonster profile in aPartyMonster)
		{
			if (profile.m_profSpecies.m_bSky)
			{
				return	true;
			}
		}
		return	false;
	}

	public bool isExistHugeMonsterInParty()
	{
		ArrayList aPartyMonster = getPartyMonsterAry();
		foreach (ProfileMonster profile in aPartyMonster)
		{
			if (profile.m_profSpecies.m_bHuge)
			{
				return	true;
			}
		}
		return	false;
	}

	public bool isExistRemoteMonster()
	{
		foreach (ProfileMonster profile in _aMonsterList)
		{
			if (profile.m_profSpecies.m_bRemote || profile.m_profSpecies.m_bCloseRemote)
			{
				return	true;
			}
		}
		return	false;
	}

	public bool isExistSkyMonster()
	{
		foreach (ProfileMonster profile in _aMonsterList)
		{
			if (profile.m_profSpecies.m_bSky)
			{
				return	true;
			}
		}
		return	false;
	}

	public bool isExistHugeMonster()
	{
		foreach (ProfileMonster profile in _aMonsterList)
		{
			if (profile.m_profSpecies.m_bHuge)
			{
				return	true;
			}
		}
		return	false;
	}

	/// <summary>
	/// 変化したモンスター情報で上書きする
	/// </summary>
	public void verifyMonster( ArrayList aMonster )
	{
		// Only monsters already held are updated; data for an unknown id is ignored, unlike
		// _setMonsterProfile, which appends it.
		foreach( Hashtable monsData in aMonster )
		{
			foreach( ProfileMonster pMonster in _aMonsterList ) {
				if( pMonster.m_uniqId == AScomp.toInt( monsData["id"] ) ){
					pMonster.setProfile( monsData );
					break;
				}
			}
		}
	}

	public	void	addChangeCampIcon( int placeId, string name )
	{
		// Keeps one record per placeId: a new place is appended and a known one gets its name
		// overwritten.
		ChangeCampIconInfo	info = _getChangeCampIcon( placeId );
		if( info == null )
		{
			info = new ChangeCampIconInfo( placeId, name );
			_aChangeCampIcon.Add( info );
		}
		else
		{
			info.m_name = name;
		}
	}
	private	ChangeCampIconInfo	_getChangeCampIcon( int placeId )
	{
		foreach( ChangeCampIconInfo iconInfo in _aChangeCampIcon )
		{
			if( iconInfo.m_placeId == placeId )
			{
				return	iconInfo;
			}
		}

		return	null;
	}

	public	string	getChangeCampIcon( int placeId )
	{
		// Returns null when no record exists for the place.
		var iconInfo = _getChangeCampIcon( placeId );
		if( iconInfo != null )
		{
			return	iconInfo.m_name;
		}
		
		return	null;
	}

	public	ArrayList	getChangeCampIconListFromArea( int areaId )
	{
		// Converts areaId to a PlaceSpec and keeps the names of records whose place falls in that
		// area by PlaceSpec.isArea.
		PlaceSpec		placeSpec	= PlaceSpec.getSpecFromId( areaId );
		
		ArrayList	aRv = new ArrayList();
		foreach( ChangeCampIconInfo iconInfo in _aChangeCampIcon )
		{
			if( placeSpec.isArea( PlaceSpec.getSpecFromId( iconInfo.m_placeId ) ) )
			{
				aRv.Add( iconInfo.m_name );
			}
		}

		return	aRv;
	}

	public	void	resetChangeCampIcon()
	{
		_aChangeCampIcon = new ArrayList();
	}
	
	public	void	controlStamina()
	{
		// Recomputes the current stamina from the time left. With limit 10, 300 seconds per point
		// and 650 seconds until full, ceil(650 / 300) is 3 points still missing, so _move becomes
		// 7. Nothing changes when the timer isn't running or stamina is already at the limit.
		if( _bMoveRecover && _move < _limitMove )
		{
			int		minute = AScomp.toInt( Mathf.Ceil( AScomp.toFloat( getStaminaRestTimeAll() ) / _moveHealSec ) );
			_move = _limitMove - minute;
		}
	}
	
	public	int	getStaminaRestTimeAll()
	{
		int		unixTime	= ProfileSystem.getInstance().getNowEpochTime();
		int		rv	= _moveRecoverTime - unixTime;
		// Clamped at 0, so a recovery time already past reads as no time left.
		return	Mathf.Max( rv, 0 );
	}
	public	int	getStaminaRestTime()
	{
		// Seconds until the next single point: 650 seconds left at 300 per point gives 50.
		return	getStaminaRestTimeAll() % _moveHealSec;
	}

	public	void	_calcNextRecoveryTime( int sub )
	{
		// sub is the change in stamina, negative for spending, and reaching the limit stops the
		// timer. Below the limit, each lost point pushes _moveRecoverTime later by _moveHealSec
		// and each gained point pulls it earlier: at 8 of 10, spending 2 gives sub -2 and adds 2 *
		// _moveHealSec.
		if( _move + sub >= _limitMove )
		{
			_move += sub;

			_bMoveRecover = false;
		}
		else
		{
			// When stamina was at or above the limit, no timer was running. Only the part that drops
			// below the limit counts, and the timer restarts from now. With limit 10, going from
			// 12 to 8 gives sub -4 + 2 = -2, so recovery ends at now + 2 * _moveHealSec.
			if( _move >= _limitMove )
			{
				sub += _move - _limitMove;
				_moveRecoverTime = ProfileSystem.getInstance().getNowEpochTime();
			}
			_moveRecoverTime -= ( _moveHealSec * sub );

			_bMoveRecover = true;
		}
	}

	//--------------------------------------------------
	// Event
	//--------------------------------------------------
	public void	setEventUINotify(bool bNotify)
	{
		// Switches to whole-event mode by dropping the per-content list, so shouldShowEventUIBadge
		// returns this flag alone.
		_bEventUINotify = bNotify;
		// set全体通知モードにスイッチ
		_eventUIContentNotifyFlags = null;
	}
	
	public void	setEventUIContentNotify(List<CampaignInformationData> eventDataList)
	{
		// Switches to per-content mode; while the list is set, _bEventUINotify is ignored.
		_eventUIContentNotifyFlags = eventDataList;
	}
	
	public void	setEventUIContentNotify(int type, bool notify)
	{
		// Needs the per-content list to be set and to contain an entry of this type, which
		// DebugUtil.assert checks before the flag is written.
		var flag = _eventUIContentNotifyFlags.Find(f => f.type == type);
		DebugUtil.assert(flag != null, "type not found in _eventUIContentNotifyFlags");
		flag.bNotify = notify;
	}
	
	public	bool	shouldShowEventUIBadge()
	{
		// In per-content mode the badge shows when any entry has bNotify set, and an empty list
		// shows none.
		if (_eventUIContentNotifyFlags == null) {
			// set全体通知モードだったらそれを返す
			return (_bEventUINotify);
		}
		
		// Contents毎にチェックし一つでも通知するものがあったらtrueを返す
		foreach (CampaignInformationData f in _eventUIContentNotifyFlags) {
			if (f.bNotify) {
				return	true;
			}
		}
		return	false;
	}
}
