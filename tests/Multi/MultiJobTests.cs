using System.Collections;
using System.Collections.Generic;
using Xunit;

// The multi part's jobs from the home screen, two players through the room server stand-in: the game
// (one player) and a plain socket client (the other).
[Collection( "engine" )]
public class MultiJobTests : IClassFixture<SocketServerFixture>
{
	private readonly CoreGameFixture _game;
	private readonly SocketServerFixture _server;
	private MultiLobbyProcessMain _lobby;

	public MultiJobTests( CoreGameFixture game, SocketServerFixture server )
	{
		_game = game;
		_server = server;
	}

	private static object _room { get { return CoreGameFixture.field( ProcessMain.getInstance().m_currentProcess, "_room" ); } }

	private bool _inRoom() { return "SELECT" == "" + CoreGameFixture.field( _room, "_phase" ); }

	// 二人目が受け取った key のデータ (来るまでゲームを進める)
	private Hashtable _receive( MultiSynchronizerController c, string key )
	{
		Hashtable found = null;
		Assert.True( _game.runUntil( () => { c.control(); Hashtable r = c.getRoomResponse(); if( r != null && r[key] != null ) found = r[key] as Hashtable; return found != null; }, 10 ), key );
		return found;
	}

	// ロビーで一覧のクエストを選んで部屋を作り、素のソケットの二人目が入る
	private MultiSynchronizerController _roomWithGuest( string guestId = "2002" )
	{
		_game.home();
		MultiTestData.seed( _game );
		_lobby = _game.open<MultiLobbyProcessMain>( "paradeBtn", "multiEventBtn" );
		Assert.True( _game.runUntil( () => _lobby.m_bCanJoinRoom ) );
		ProfileSystem.m_profileUser.updateMultiEmoteSetList( new MultiEmoteSetList( 0, new List<int> { MultiTestData.EMOTE_ID } ) );
		// 一覧の項目のタップ
		MultiLobbyQuestList list = (MultiLobbyQuestList)CoreGameFixture.field( _lobby, "_list" );
		list._cbEventDetail( (ScrollViewItemBase)( (ArrayList)CoreGameFixture.field( CoreGameFixture.field( list, "_listCore" ), "_aItem" ) )[0] );
		_game.click( "createBtn" );
		_game.click( "menu1Btn" );
		Assert.True( _game.runUntil( _inRoom ), string.Join( ",", _game.m_aProcess ) );
		Assert.True( MultiNetworkManager.getInstance().m_bHost );

		MultiSynchronizerController guest = new MultiSynchronizerController( new Synchronizer( new WebSocket( _server.Url ) ), guestId );
		bool bLogin = false;
		guest.setConnect( r => guest.login( () => bLogin = true, e => Assert.Fail( "login " + e ) ), e => Assert.Fail( "connect " + e ) );
		Assert.True( _game.runUntil( () => { guest.control(); return bLogin; }, 10 ) );
		guest.joinRoom( new MultiRoomData().setup( MultiNetworkManager.getInstance().m_code, SocketServerFixture.QUEST_ID ), e => Assert.Fail( "join " + e ) );
		return guest;
	}

	[Fact]
	public void lobby_the_host_makes_a_room_for_the_picked_quest_a_guest_joins_and_gets_the_hosts_monster_its_change_and_emote_then_the_game_joins_the_guests_room()
	{
		MultiSynchronizerController guest = _roomWithGuest();
		int first = ProfileSystem.m_profileUser.m_multiMonsterId;
		Assert.Equal( first, AScomp.toInt( _receive( guest, ROOM_PROTOCOL.P_MONSTER )[ROOM_PROTOCOL.M_MONSTER_ID] ) );
		Assert.True( _game.runUntil( () => ( (ICollection)CoreGameFixture.field( _room, "_aPlayer" ) ).Count == 2 ) );
		// 自分の席のモンスターを触って、もう一匹に替える
		_game.click( "monsChangeBtn" );
		Assert.True( _game.runUntil( () => CoreGameFixture.field( _room, "_monsterSelect" ) != null ) );
		MonsterTestData.tap( CoreGameFixture.field( _room, "_monsterSelect" ), 1 - first, 3 );
		_game.click( "decisionBtn" );
		Assert.True( _game.runUntil( () => { guest.control(); Hashtable r = guest.getRoomResponse();
			return r != null && r[ROOM_PROTOCOL.P_MONSTER] is Hashtable m && AScomp.toInt( m[ROOM_PROTOCOL.M_MONSTER_ID] ) == 1 - first; }, 10 ), "monster " + ProfileSystem.m_profileUser.m_multiMonsterId );
		_game.click( "emotes1Btn" );
		Assert.Equal( MultiTestData.EMOTE_FILE, _receive( guest, ROOM_PROTOCOL.P_EMOTE )[ROOM_PROTOCOL.M_EMOTEFILENAME] );
		_game.click( "backBtn" );
		Assert.True( _game.runUntil( () => _lobby.m_bCanJoinRoom ) );

		// 二人目の作った部屋に番号で入る
		string hostRoom = guest.m_synchronizer.m_roomId;
		guest.createRoom( new MultiRoomData().setup( string.Empty, SocketServerFixture.QUEST_ID ), e => Assert.Fail( "create " + e ) );
		Assert.True( _game.runUntil( () => { guest.control(); return guest.m_synchronizer.m_roomId != hostRoom; }, 10 ) );
		_game.click( "inputCodeBtn" );
		SystemKeyboard.getInstance().input( guest.m_synchronizer.m_roomId );
		// 部屋の主 (二人目) が参加を受け入れる
		guest.m_synchronizer.send( "sendall", new Hashtable { { ROOM_PROTOCOL.P_ACCEPT, _receive( guest, ROOM_PROTOCOL.P_JOIN ) } } );
		Assert.True( _game.runUntil( _inRoom ) );
		Assert.False( MultiNetworkManager.getInstance().m_bHost );
		Assert.Equal( guest.m_synchronizer.m_roomId, MultiNetworkManager.getInstance().m_code );
		guest.setClose();
		_game.click( "backBtn" );
		_game.click( "backBtn" );
		Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess ) );
	}

	// 二人目はゲームサーバの別の利用者で、自分のモンスターを選んで準備する。二人目は読み込みと登場を終えたと知らせ、
	// ホストは全員がそろったと返して、クエストのボスと出会う。ホストがボスを倒すと、二人目も戦いの終わりとパレードの終わりを受け取る。
	// ホストは結果の画面で二人目をブラックリストに入れ (サーバが覚える)、次へでロビーへ戻る
	[Fact]
	public void battle_the_host_defeats_the_boss_both_reach_the_end_and_the_result_shows_then_the_host_black_lists_the_guest()
	{
		_blackListGuest( battleToResult() );
	}

	// 二人目 (ゲームサーバの別の利用者) と部屋で戦い、結果の画面が出るまで (チームのお誘いの試験も使う)
	internal MultiBattleParade battleToResult()
	{
		_game.home();
		MultiTestData.seed( _game );
		string guestId = ProfileSystem.m_profileUser.m_userId;
		ProcessMain.getInstance().gotoTitle();
		_game.runUntil( () => !( ProcessMain.getInstance().m_currentProcess is HomeMenuProcess ), 10 );
		MultiSynchronizerController guest = _roomWithGuest( guestId );
		// 二人目はホストのと別の番号のモンスター (どちらの利用者も 0 と 1 を持ち、番号は対戦の中でモンスターを見分ける)
		Hashtable mons = _receive( guest, ROOM_PROTOCOL.P_MONSTER );
		mons[ROOM_PROTOCOL.M_USERID] = guestId;
		mons[ROOM_PROTOCOL.M_MONSTER_ID] = 1 - AScomp.toInt( mons[ROOM_PROTOCOL.M_MONSTER_ID] );
		guest.m_synchronizer.send( "sendall", new Hashtable { { ROOM_PROTOCOL.P_MONSTER, mons },
			{ ROOM_PROTOCOL.P_READY, new Hashtable { { ROOM_PROTOCOL.M_USERID, guestId }, { ROOM_PROTOCOL.M_FLAGREADY, true } } } } );
		_game.click( "readyBtn" );
		_game.click( "decisionBtn" );
		_game.click( "btn1" );
		_receive( guest, ROOM_PROTOCOL.P_START );
		guest.m_synchronizer.send( "sendall", new Hashtable { { ROOM_PROTOCOL.P_STARTOK, new Hashtable { { ROOM_PROTOCOL.M_USERID, guestId } } } } );
		Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess is MultiBattleParade ), string.Join( ",", _game.m_aProcess ) );
		MultiBattleParade parade = (MultiBattleParade)ProcessMain.getInstance().m_currentProcess;
		Hashtable com = _command( guest, MultiComBase.COM.GET_PARADE_START_OK );
		Assert.Equal( parade.m_multiBattleParam.m_rand.seed, AScomp.toUint( com[MultiComGetParadeStartOk.LABEL_RANDOM_SEED] ) );
		_toHost( guest, new MultiComLoadOk( guest.m_synchronizer.m_playerId, MultiComBase.SEND.MASTER ) );
		_command( guest, MultiComBase.COM.LOAD_OK );
		_toHost( guest, new MultiComSynchronize( guest.m_synchronizer.m_playerId ) );
		_command( guest, MultiComBase.COM.BATTLE_SYNCHRONIZE );
		Assert.True( _game.runUntil( () => parade.m_multiCreatureManager.getAliveMonsters( 1 ).Count == 1, 20 ) );
		Assert.Equal( 2, parade.m_multiCreatureManager.getAliveMonsters( 0 ).Count );
		// 行動ゲージがたまったら (実時間で約 10 秒) 攻撃を選んでボスを狙う
		Assert.True( _game.runUntil( () => CoreGameFixture.findButton( "ActionAttackBtn" ) != null, 30 ) );
		_game.click( "ActionAttackBtn" );
		_game.click( "btn" );
		_command( guest, MultiComBase.COM.REQUEST_ATTACK );
		_command( guest, MultiComBase.COM.DEATH );
		_command( guest, MultiComBase.COM.BATTLE_END );
		Assert.True( _game.runUntil( () => CoreGameFixture.field( parade, "_multiResult" ) is MultiBattleResult r && r.parent != null, 30 ), string.Join( ",", _game.m_aProcess ) );
		_command( guest, MultiComBase.COM.PARADE_END );
		guest.setClose();
		return parade;
	}

	private void _blackListGuest( MultiBattleParade parade )
	{
		// 選ぶ画面 (二人目に印が付いている) の決定、確かめるウィンドウのはい、サーバの返事の後の結果のウィンドウを閉じる
		_game.click( "reportBtn" );
		_game.click( "btn1" );
		_game.click( "btn1" );
		_game.click( "btn1" );
		BlackListMainControl blackList = (BlackListMainControl)CoreGameFixture.field( CoreGameFixture.field( parade, "_multiResult" ), "_blMainControl" );
		Assert.True( _game.runUntil( () => blackList.m_bEnd && CoreGameFixture.findButton( "endBtn" ) != null ) );
		Assert.Equal( 1, blackList.m_sendedBlackListCount );
		Assert.Null( CoreGameFixture.findButton( "reportBtn" ) );
		_game.click( "endBtn" );
		Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess is MultiLobbyProcessMain, 30 ), string.Join( ",", _game.m_aProcess ) );
	}

	// 二人目からホストへのコマンド
	private static void _toHost( MultiSynchronizerController guest, MultiComBase com )
	{
		guest.m_synchronizer.send( "send_m", new Hashtable { { "type", (int)MultiComBase.SEND.MASTER }, { "data", new ArrayList { com.m_param } } } );
	}

	// 二人目が受け取った、ホストからのその番号のコマンド
	private Hashtable _command( MultiSynchronizerController guest, MultiComBase.COM id )
	{
		Hashtable found = null;
		Assert.True( _game.runUntil( () => {
			guest.control();
			Hashtable r = guest.getRoomResponse();
			foreach( Hashtable c in ( r != null ? r["data"] as ArrayList : null ) ?? new ArrayList() ) if( AScomp.toInt( c["com"] ) == (int)id ) found = c;
			return found != null; }, 20 ), id.ToString() );
		return found;
	}
}
