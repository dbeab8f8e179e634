/*
 * Holds one multiplayer quest event read from a Hashtable and decides whether the current user may
 * join it. The constructor copies the fields, falls back to defaults for missing comments and rank
 * lists, and builds reward and required-item objects. canLobbyJoin and makeCanNotLobbyJoinText run
 * the same checks in the same order against ProfileSystem.m_profileUser, and their monster checks
 * look only at monsters with m_bEnableParade set. canParadeByMonster applies the monster rules to
 * a single monster. makeDispJoinRequirement turns the set conditions into display text, and the
 * getters return copies of the reward list and the required item.
 */
using System.Collections;

using System.Collections.Generic;

using System.Linq;



/**

 * 	マルチ募集イベントクエスト情報

 */

public class MultiQuestEventData

{

	//===============================================================

	public MultiQuestEventData( Hashtable data )

	{

		_eventId			= AScomp.toInt( data["eventId"] );

		_image				= AScomp.toString( data["image"] );

		_startTime			= AScomp.toInt( data["startTime"] );

		_endTime			= AScomp.toInt( data["endTime"] );

		_stamina			= AScomp.toInt( data["stamina"] );

		_title				= AScomp.toString( data["title"] );

		_help				= AScomp.toString( data["help"] );

		_bossName			= AScomp.toString( data["bossName"] );

		_bossLv				= AScomp.toInt( data["bossLv"] );

		_speciesId			= AScomp.toInt( data["bossId"] );

		_needLevel			= AScomp.toInt( data["openCarLv"] );

		_bannerType			= AScomp.toInt( data["imgSize"] );

	
		// 参加条件

		_openMultiLv				= AScomp.toInt( data["openMultiLv"] );

		_enableMonsType				= AScomp.toInt( data["enableMonsType"] );

		// A missing rank list becomes an empty list, which later means no rank limit. When
		// present, every element must be an int for ToArray(typeof(int)) to succeed.
		_aEnableMonsRank			= data["aEnableMonsRank"] == null
										? new List<int>()
										: new List<int>( (data["aEnableMonsRank"] as ArrayList).ToArray( typeof(int) ) as int[] );

		_enableMonsSex				= AScomp.toInt( data["enableMonsSex"] );



		// バナーコメント

		m_partyComment				= string.IsNullOrEmpty( data["partyComment"] as string ) ? MessageManager.getInstance().getMessage( 1661 ) : data["partyComment"] as string;

		m_enemyComment				= string.IsNullOrEmpty( data["enemyComment"] as string ) ? MessageManager.getInstance().getMessage( 1661 ) : data["enemyComment"] as string;



		m_bClear					= AScomp.toBoolean( data["bClear"]				);

		m_bSpeedClear				= AScomp.toBoolean( data["bSpeedClear"]			);

		m_bPerfectClear				= AScomp.toBoolean( data["bPerfectClear"]		);

		
		_aReward		= new ArrayList();

		// data must contain an "aReward" list, and each entry must be a Hashtable. A missing list
		// would make the foreach fail on null.
		foreach(Hashtable base_value in data["aReward"] as ArrayList) {

			_aReward.Add( new ProfileRewardItem( base_value ) );

		}



		// Without "requireItem", _requireItem stays null, and m_requireItem then returns null.
		if(data["requireItem"] != null) {

			_requireItem = new MultiRequireItemInfo( data["requireItem"] as Hashtable );

		}

	}



	public int 		m_eventId					{ get{ return _eventId; } }

	public int		m_needLevel					{ get{ return _needLevel; } }

	public string	m_image						{ get{ return _image; } }

	public int		m_startTime					{ get{ return _startTime; } }

	public int		m_endTime					{ get{ return _endTime; } }

	public int		m_stamina					{ get{ return _stamina; } }

	public string	m_title						{ get{ return _title; } }

	public string	m_help						{ get{ return _help; } }

	public string	m_bossName					{ get{ return _bossName; } }

	public int		m_speciesId					{ get{ return _speciesId; } }

	public int		m_bossLv					{ get{ return _bossLv; } }

	public string	m_partyComment				{ get; set; }

	public string	m_enemyComment				{ get; set; }

	

	/// <summary>
	/// Returns a shallow copy: callers may add or remove entries without changing this event, but
	/// the reward objects are shared.
	/// </summary>
	public ArrayList m_aReward					{ get{ return _aReward.Clone() as ArrayList; } }

	/// <summary>
	/// Each read builds a new MultiRequireItemInfo, so two reads never return the same instance.
	/// </summary>
	public MultiRequireItemInfo m_requireItem	{ get{ return _requireItem != null? _requireItem.clone(): null; } }

	public int		m_bannerType				{ get{ return _bannerType; } }



	public bool		m_bClear					{ get; private set; }

	public bool		m_bSpeedClear				{ get; private set; }

	public bool		m_bPerfectClear				{ get; private set; }

	

	// MARK : パーティ参加条件

	public bool isRewardMonster() {

		// Returns true when any reward has m_type 4, and false for an empty list.
		foreach(ProfileRewardItem item in _aReward) {

			if(item.m_type == 4) {

				return true;

			}

		}

		return false;

	}



	public bool isRewardEquip() {

		foreach(ProfileRewardItem item in _aReward) {

			if(item.m_type == 6) {

				return true;

			}

		}

		return false;

	}



	public List<string> makeDispJoinRequirement( int line )

	{

		// 以下は条件を満たしていない場合に、条件としてセットされているべきメッセージをセットする。

		List<string> aCondition = new List<string>();

		string baseMessage = MessageManager.getInstance().getMessage( 2524 );

		// A multi level of 1 or less adds no condition text.
		if(1 < _openMultiLv) {

			aCondition.Add( baseMessage.Replace("/level/", _openMultiLv.ToString()) );

		}



		baseMessage = MessageManager.getInstance().getMessage( 2525 );

		// -1 means no tribe limit. Any other value indexes MonsterCommon.A_TRIBE_MSG_ID.
		if ( _enableMonsType != -1 )

		{

			aCondition.Add( baseMessage.Replace("/tribe/", MessageManager.getInstance().getMessage((int)MonsterCommon.A_TRIBE_MSG_ID[_enableMonsType])) );

		}



		if ( 0 < _aEnableMonsRank.Count )

		{

			string message = string.Empty;

			if( _aEnableMonsRank.Count() == 1 ) {

				baseMessage = MessageManager.getInstance().getMessage( 2528 );

				message = baseMessage.Replace("/rank/", MessageManager.getInstance().getMessage((int)MonsterCommon.A_RANK_MSG_ID[_aEnableMonsRank[0]]));

			}

			else {

				// When the list holds several ranks and one of them is 2, the highest rank is
				// shown with message 2527; otherwise the lowest is shown with 2526. Example: [2,3]
				// shows rank 3 with 2527, and [3,4] shows rank 3 with 2526.
				if(_aEnableMonsRank.Contains(2)) {

					int MinRank = (int)MonsterCommon.A_RANK_MSG_ID[_aEnableMonsRank.Max()];

					baseMessage = MessageManager.getInstance().getMessage( 2527 );

					message = baseMessage.Replace("/rank/", MessageManager.getInstance().getMessage(MinRank));

				}

				else {

					int MinRank = (int)MonsterCommon.A_RANK_MSG_ID[_aEnableMonsRank.Min()];

					baseMessage = MessageManager.getInstance().getMessage( 2526 );

					message = baseMessage.Replace("/rank/", MessageManager.getInstance().getMessage(MinRank));

				}

			}

			aCondition.Add( message );

		}



		if( _enableMonsSex != -1 ) {

			// -1 adds nothing; 1 picks message 2530, and any other value picks 2529.
			string message = _enableMonsSex == 1? MessageManager.getInstance().getMessage( 2530 ): MessageManager.getInstance().getMessage( 2529 );

			aCondition.Add( message );

		}



		List<string> aCutList = new List<string>();

		for(int i = 0; i < aCondition.Count && i < line; i++ ) {

			aCutList.Add( aCondition[i] );

		}



		return aCutList;

	}




	// マルチロビーからパーティ参加にいけるか？

	// NOTE : 手持ちモンスターのパレード設定状況を加味して、入れるか入れないか判断しているので注意（手持ちを外すとマルチに入れない可能性もある）

	public bool canLobbyJoin()

	{

		// The user-level checks come before the monster checks. m_limitMove must be at least the
		// event's stamina cost.
		if ( ProfileSystem.m_profileUser.m_level         < m_needLevel

		||   ProfileSystem.m_profileUser.m_multiRank     < _openMultiLv

		||	 ProfileSystem.m_profileUser.m_limitMove	 < m_stamina		)

		{

			return false;

		}



		if(_canLobbyJoinByMonsterTribe() == false) {

			return false;

		}

		if(_canLobbyJoinByMonsterRank() == false) {

			return false;

		}

		if(_canLobbyJoinByMonsterSex() == false) {

			return false;

		}



		return true;

	}



	// マルチメニューが参加できなかった時のテキストを出力する

	public string makeCanNotLobbyJoinText() {

		// The checks run in the same order as canLobbyJoin, so the first failing rule gives the
		// text. Empty is returned when every check passes, and the two methods must be changed
		// together.
		if( ProfileSystem.m_profileUser.m_level < m_needLevel ) {

			return Printf.printf( MessageManager.getInstance().getMessage( 2535 ), m_needLevel );

		}

		if(ProfileSystem.m_profileUser.m_multiRank < _openMultiLv) {

			return  string.Format( "マルチレベルが　{0}必要です", _openMultiLv );

		}

		if(ProfileSystem.m_profileUser.m_limitMove < m_stamina)

		{

			return	string.Format( "スタミナが　{0}必要です", m_stamina);

		}



		if(_canLobbyJoinByMonsterTribe() == false) {

			return "モンスター系統未所持";

		}

		if(_canLobbyJoinByMonsterRank() == false) {

			return "モンスターランク未所持";

		}

		if(_canLobbyJoinByMonsterSex() == false) {

			return "モンスター性別未所持";

		}



		return string.Empty;

	}



	// あるモンスターで、パーティに参加できるか？

	public bool canParadeByMonster( ProfileMonster profMons )

	{

		// -1 for tribe or sex, and an empty rank list, each mean no limit on that rule. The
		// monster must pass every rule that is set.
		if ( _enableMonsType != -1

		&&	 _enableMonsType != profMons.m_profSpecies.m_tribe		)

		{

			return false;

		}



		if (  0 < _aEnableMonsRank.Count

		&& !  _aEnableMonsRank.Any( a => a == profMons.m_rank ) )

		{

			return false;

		}



		if ( _enableMonsSex != -1

		&&   _enableMonsSex != profMons.m_sex					)

		{

			return false;

		}



		return true;

	}



	// パレード設定中の手持ちに、条件の系統のモンスターがいるか？

	private bool _canLobbyJoinByMonsterTribe()

	{

		// Every helper rebuilds this list from m_aMonsterList. Each element must be a
		// ProfileMonster for the typed ToArray to succeed.
		List<ProfileMonster> aParadeMons = (ProfileSystem.m_profileUser.m_aMonsterList.ToArray( typeof(ProfileMonster) ) as ProfileMonster[])
											.Where( mons => mons.m_bEnableParade ).ToList();



		if ( _enableMonsType != -1

		&&	 ! aParadeMons.Any( mons => mons.m_profSpecies.m_tribe == _enableMonsType ) )

		{

			return false;

		}



		return true;

	}



	// パレード設定中の手持ちに、条件のレア度のモンスターがいるか？

	private bool _canLobbyJoinByMonsterRank()

	{

		List<ProfileMonster> aParadeMons = (ProfileSystem.m_profileUser.m_aMonsterList.ToArray( typeof(ProfileMonster) ) as ProfileMonster[])
											.Where( mons => mons.m_bEnableParade ).ToList();



		// At least one parade monster must have a listed rank. Example: allowed ranks [3,4] with
		// parade monsters of rank 2 and 5 gives false.
		if ( 0 < _aEnableMonsRank.Count

		&&	 ! aParadeMons.Any( mons => _aEnableMonsRank.Contains( mons.m_rank ) ) )

		{

			return false;

		}



		return true;

	}



	// パレード設定中の手持ちに、条件の性別のモンスターがいるか？

	private bool _canLobbyJoinByMonsterSex()

	{

		List<ProfileMonster> aParadeMons = (ProfileSystem.m_profileUser.m_aMonsterList.ToArray( typeof(ProfileMonster) ) as ProfileMonster[])
											.Where( mons => mons.m_bEnableParade ).ToList();



		if ( _enableMonsSex != -1

		&&	 ! aParadeMons.Any( mons => mons.m_sex == _enableMonsSex ) )

		{

			return false;

		}



		return true;

	}





	protected int _eventId;						// マルチクエストイベントのeventId

	protected int _needLevel;					// 必要なドバンクルのレベル

	protected string _image;					// バナー画像

	protected int _startTime;					// 日時(開始)

	protected int _endTime;						// 日時(終了)

	protected int _stamina;

	protected string _title;					// クエスト名

	protected string _help;

	protected string _bossName;					// ボスのモンスター名

	protected int _speciesId;					// ボスのモンスターID

	protected int _bossLv;						// ボスのレベル

	protected ArrayList _aReward;				// 祝砲報酬リスト

	protected MultiRequireItemInfo _requireItem;	// 乱入に使うアイテム

	protected int _bannerType;					// バナーの大きさ

	

	

	// 以下は参加条件系。

	private int _openMultiLv;						// 必要な最低マルチランクレベル

	private int	_enableMonsType;					// 参加条件となるモンスター系統

	private List<int> _aEnableMonsRank;				// 参加条件となるモンスターレア度リスト

	private int _enableMonsSex;						// 参加条件となるモンスターの性別

}
