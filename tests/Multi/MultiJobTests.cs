/*
 * Plays multiplayer scenarios end to end: the game is driven through the shared engine fixture,
 * and the second player is a bare MultiSynchronizerController on a WebSocket to the room server's
 * Url. Nothing moves except inside _game.runUntil, so every wait that involves the socket player
 * calls its control() in the predicate, and both sides advance in the same loop. Helpers build
 * rooms in either direction: the game hosts and the socket joins, or the socket hosts and the game
 * joins by code. Messages are read in two ways: _receive looks for keyed room replies, and
 * _command looks for battle commands under "data", keeping leftovers in _aReceived. battleToResult
 * plays a whole battle up to the result screen and is shared by several tests. Private state is
 * read by name through CoreGameFixture.field.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

// The multiplayer jobs from the home screen, two players through the room server stand-in: the game
// (one player) and a plain socket client (the other).
[Collection( "engine" )]
public class MultiJobTests : IClassFixture<SocketServerFixture>
{
	/// <summary>
	/// Engine fixture passed to the constructor; the tests share the game it runs, so each test
	/// starts by going home or to the title.
	/// </summary>
	private readonly CoreGameFixture _game;
	private readonly SocketServerFixture _server;
	/// <summary>
	/// Set by _openLobby. The two-rooms test sets it again after each battle, because the lobby
	/// process after the battle is a new object.
	/// </summary>
	private MultiLobbyProcessMain _lobby;

	public MultiJobTests( CoreGameFixture game, SocketServerFixture server )
	{
		_game = game;
		_server = server;
	}

	/// <summary>
	/// Re-read on every access from whatever process is current, so it follows process changes. It
	/// is only meaningful while the lobby that owns the room is current.
	/// </summary>
	private static object _room { get { return CoreGameFixture.field( ProcessMain.getInstance().m_currentProcess, "_room" ); } }

	/// <summary>
	/// The "" + turns the phase (or a null) into a string, so a missing room compares false instead
	/// of throwing.
	/// </summary>
	private bool _inRoom() { return "SELECT" == "" + CoreGameFixture.field( _room, "_phase" ); }

	// 二人目が受け取った key のデータ (来るまでゲームを進める)
	private Hashtable _receive( MultiSynchronizerController c, string key )
	{
		Hashtable found = null;
		// Each poll pumps the socket client and keeps polling until a reply carries key. Replies
		// without the key are not stored here, unlike _command. The key is also the failure
		// message.
		Assert.True( _game.runUntil( () => { c.control(); Hashtable r = c.getRoomResponse(); if( r != null && r[key] != null ) found = r[key] as Hashtable; return found != null; }, 10 ), key );
		return found;
	}

	// ロビーを開く
	private void _openLobby()
	{
		_game.home();
		// Seeding comes before the lobby opens, so the lobby's quest list reply already carries
		// the seeded monsters.
		MultiTestData.seed( _game );
		_lobby = _game.open<MultiLobbyProcessMain>( "paradeBtn", "multiEventBtn" );
		// The lobby is usable only once m_bCanJoinRoom is set; the callers' clicks rely on this.
		Assert.True( _game.runUntil( () => _lobby.m_bCanJoinRoom ) );
	}

	// 素のソケットの二人目が部屋のサーバにログインする (ログインは今のプレイヤーのプロフィールを送る)
	private MultiSynchronizerController _guestLogin( string guestId )
	{
		// A new socket and controller on every call, so each login is a separate room-server
		// session.
		MultiSynchronizerController guest = new MultiSynchronizerController( new Synchronizer( new WebSocket( _server.Url ) ), guestId );
		bool bLogin = false;
		// Login is started only from the connect callback, because it needs an open connection.
		// Either failure fails the test.
		guest.setConnect( r => guest.login( () => bLogin = true, e => Assert.Fail( "login " + e ) ), e => Assert.Fail( "connect " + e ) );
		// bLogin is set only by the login success callback, which control() delivers.
		Assert.True( _game.runUntil( () => { guest.control(); return bLogin; }, 10 ) );
		return guest;
	}

	// ロビーで一覧のクエストを選んで部屋を作り、素のソケットの二人目 (ログインしていなければする) が入る
	private MultiSynchronizerController _roomWithGuest( string guestId = "2002", bool bOpenLobby = true, MultiSynchronizerController guest = null, System.Action beforeJoin = null )
	{
		// With bOpenLobby false, the caller must already have _lobby open and joinable.
		if( bOpenLobby ) _openLobby();
		// 一覧の項目のタップ
		MultiLobbyQuestList list = (MultiLobbyQuestList)CoreGameFixture.field( _lobby, "_list" );
		// Calls the list's tap handler directly with the first entry; only one multiplayer quest
		// is offered.
		list._cbEventDetail( (ScrollViewItemBase)( (ArrayList)CoreGameFixture.field( CoreGameFixture.field( list, "_listCore" ), "_aItem" ) )[0] );
		_game.click( "createBtn" );
		_game.click( "menu1Btn" );
		// On timeout, the message lists the processes, which shows where the flow stopped.
		Assert.True( _game.runUntil( _inRoom ), string.Join( ",", _game.m_aProcess ) );
		Assert.True( MultiNetworkManager.getInstance().m_bHost );
		// Runs while the game is alone in the room and before the socket player logs in.
		if( beforeJoin != null ) beforeJoin();

		// A guest passed in is reused as is. The team case needs this because it logs in before
		// the game's player changes.
		guest = guest ?? _guestLogin( guestId );
		// Joins by the code the game got as host, for the same quest.
		guest.joinRoom( new MultiRoomData().setup( MultiNetworkManager.getInstance().m_code, SocketServerFixture.QUEST_ID ), e => Assert.Fail( "join " + e ) );
		return guest;
	}

	// 素のソケットの二人目が部屋を作り、ゲームがロビーから番号で入る (部屋の主の二人目が参加を受け入れる)
	private void _joinRoomOf( MultiSynchronizerController host )
	{
		// Captured so a changed room id marks the new room, even when this socket has hosted one
		// before, as in the two-rooms loop.
		string oldRoom = host.m_synchronizer.m_roomId;
		host.createRoom( new MultiRoomData().setup( string.Empty, SocketServerFixture.QUEST_ID ), e => Assert.Fail( "create " + e ) );
		Assert.True( _game.runUntil( () => { host.control(); return host.m_synchronizer.m_roomId != oldRoom; }, 10 ) );
		_game.click( "inputCodeBtn" );
		// The game types the socket's room id as the code.
		SystemKeyboard.getInstance().input( host.m_synchronizer.m_roomId );
		// The game's join request reaches the socket host as P_JOIN. Sending it back to everyone
		// under P_ACCEPT admits the game.
		host.m_synchronizer.send( "sendall", new Hashtable { { ROOM_PROTOCOL.P_ACCEPT, _receive( host, ROOM_PROTOCOL.P_JOIN ) } } );
		Assert.True( _game.runUntil( _inRoom ) );
		Assert.False( MultiNetworkManager.getInstance().m_bHost );
	}

	// 部屋の自分の席のモンスターを触って、一覧から選ぶ
	private void _chooseMonster( int id )
	{
		_game.click( "monsChangeBtn" );
		// The picker is created asynchronously after the button, so it must exist before it is
		// tapped.
		Assert.True( _game.runUntil( () => CoreGameFixture.field( _room, "_monsterSelect" ) != null ) );
		MonsterTestData.tap( CoreGameFixture.field( _room, "_monsterSelect" ), id, 3 );
		_game.click( "decisionBtn" );
	}

	// スタミナ (サーバの代わりの制御 9808) がクエストの消費より少ないと、部屋を作るときの確かめでスタミナ不足の窓が出る。
	// 「アイテム」で一覧を開き、持っている回復薬 (制御 9620 で二つ、回復量は 9614) を一つ使う (1709)。
	// スタミナは回復量だけ増え、回復薬は一つ減る: 端末でも、ログインし直したサーバの返事でも
	[Fact]
	public void stamina_item_short_of_the_quests_stamina_the_player_uses_a_stamina_item_from_the_room_check()
	{
		_game.home();
		// Text overrides given as id and text pairs. The no-pair call in finally runs even when an
		// assertion fails.
		_game.texts( 2724, "item", 1887, "gem", 1888, "quit" );
		try
		{
			// Gold 0 with two stamina items, so after one is used the count goes from 2 to 1.
			_game.send( 9620, new Hashtable { { "aItemList", new ArrayList { new Hashtable {
				{ "category", ProfileItem.CATEGORY_CONSUMED }, { "id", MonsterTestData.ITEM_STAMINA }, { "num", 2 } } } }, { "gold", 0 } } );
			_game.send( 9614, new Hashtable { { "aItemParam", new ArrayList { new Hashtable {
				{ "category", ProfileItem.CATEGORY_CONSUMED }, { "id", MonsterTestData.ITEM_STAMINA }, { "stamina", 4 } } } } } );
			// Stamina 0 against the quest's cost of 1, which is what makes the room check refuse.
			_game.send( 9808, new Hashtable { { "move", 0 } } );
			_game.relogin();
			_openLobby();
			MultiLobbyQuestList list = (MultiLobbyQuestList)CoreGameFixture.field( _lobby, "_list" );
			list._cbEventDetail( (ScrollViewItemBase)( (ArrayList)CoreGameFixture.field( CoreGameFixture.field( list, "_listCore" ), "_aItem" ) )[0] );
			_game.click( "createBtn" );
			_game.click( "menu1Btn" );
			// スタミナ不足の窓の「アイテム」、回復薬の一覧の行、使う数の窓の決定
			_game.click( "btn1" );
			// The checker hangs off the quest detail. Its use-item window appears only after the
			// "item" button, hence the wait.
			object checker = CoreGameFixture.field( CoreGameFixture.field( list, "_detail" ), "_checker" ), select = null;
			Assert.True( _game.runUntil( () => ( select = CoreGameFixture.field( checker, "_selectUseItem" ) ) != null, 10 ) );
			( (ScrollViewItemBase)( (ArrayList)CoreGameFixture.field( CoreGameFixture.field( select, "_selectItemScroll" ), "_aItem" ) )[0] ).touchStart();
			_game.click( "decideBtn" );
			// 0 stamina plus the recovery of 4 gives 4. The message shows the actual value on
			// timeout.
			Assert.True( _game.runUntil( () => ProfileSystem.m_profileUser.m_move == 4, 10 ), "stamina " + ProfileSystem.m_profileUser.m_move );
			Assert.Equal( 1, ProfileSystem.m_profileUser.getItemNum( ProfileItem.CATEGORY_CONSUMED, MonsterTestData.ITEM_STAMINA ) );
			// 結果の窓を閉じると確かめをやり直し、スタミナが足りるので部屋ができる
			_game.click( "btn1" );
			Assert.True( _game.runUntil( _inRoom, 10 ) );
			// A second re-login checks that the server kept both values (4 stamina, 1 item), not
			// just the device.
			_game.relogin();
			Assert.Equal( 4, ProfileSystem.m_profileUser.m_move );
			Assert.Equal( 1, ProfileSystem.m_profileUser.getItemNum( ProfileItem.CATEGORY_CONSUMED, MonsterTestData.ITEM_STAMINA ) );
		}
		finally
		{
			_game.texts();
		}
	}

	// 一覧の項目から開いたクエストの詳細を閉じると、報酬の画像 (クエストの報酬一つ) も解放されて枠から外れる
	[Fact]
	public void lobby_closing_a_quests_detail_releases_its_reward_images()
	{
		_openLobby();
		MultiLobbyQuestList list = (MultiLobbyQuestList)CoreGameFixture.field( _lobby, "_list" );
		list._cbEventDetail( (ScrollViewItemBase)( (ArrayList)CoreGameFixture.field( CoreGameFixture.field( list, "_listCore" ), "_aItem" ) )[0] );
		// Taken before closing, because closing clears _detail and the loaders would no longer be
		// reachable.
		List<PngImageLoader> rewards = (List<PngImageLoader>)CoreGameFixture.field( CoreGameFixture.field( list, "_detail" ), "_aLoader" );
		// Exactly one loader, because the quest has a single reward entry.
		Assert.Single( rewards );
		Assert.NotNull( rewards[0].parent );
		_game.click( "closeBtn" );
		Assert.True( _game.runUntil( () => CoreGameFixture.field( list, "_detail" ) == null, 10 ) );
		// The loader captured earlier must have left its parent once the detail is gone.
		Assert.Null( rewards[0].parent );
	}

	// 選んだモンスターはサーバが覚えていて、次の部屋でもそのモンスターで入る (持つモンスターに 0 は無い)
	[Fact]
	public void lobby_the_host_makes_a_room_for_the_picked_quest_a_guest_joins_and_gets_the_monster_the_host_picks_then_the_game_joins_the_guests_room_with_it()
	{
		MultiSynchronizerController guest = _roomWithGuest();
		// The socket join is asynchronous; two players in _aPlayer confirm it landed.
		Assert.True( _game.runUntil( () => ( (ICollection)CoreGameFixture.field( _room, "_aPlayer" ) ).Count == 2 ) );
		// -1 means nothing has been chosen yet; the seeded monsters are 1 and 2.
		Assert.Equal( -1, ProfileSystem.m_profileUser.m_multiMonsterId );
		_chooseMonster( MultiTestData.MONSTER_B );
		Assert.Equal( MultiTestData.MONSTER_B, AScomp.toInt( _receive( guest, ROOM_PROTOCOL.P_MONSTER )[ROOM_PROTOCOL.M_MONSTER_ID] ) );
		_game.click( "backBtn" );
		Assert.True( _game.runUntil( () => _lobby.m_bCanJoinRoom ) );

		// Roles swap: the former socket guest now hosts and the game joins its room by code.
		_joinRoomOf( guest );
		Assert.Equal( guest.m_synchronizer.m_roomId, MultiNetworkManager.getInstance().m_code );
		// No monster was picked this time, so a second MONSTER_B can only come from the remembered
		// choice.
		Assert.Equal( MultiTestData.MONSTER_B, AScomp.toInt( _receive( guest, ROOM_PROTOCOL.P_MONSTER )[ROOM_PROTOCOL.M_MONSTER_ID] ) );
		guest.setClose();
		_game.click( "backBtn" );
		// Two backs: from the room to the lobby, then from the lobby to home.
		_game.click( "backBtn" );
		Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess ) );
	}

	// 一人の部屋で開いたモンスターの一覧は他の席を隠す。一覧を開いたまま二人目が入ると、一番目の席が見えてその人が出る
	[Fact]
	public void lobby_a_guest_who_joins_while_the_host_picks_a_monster_shows_in_the_pickers_first_seat()
	{
		// The picker is opened before anyone joins, so the join arrives while the picker hides the
		// other seats.
		MultiSynchronizerController guest = _roomWithGuest( beforeJoin: () => {
			_game.click( "monsChangeBtn" );
			Assert.True( _game.runUntil( () => CoreGameFixture.field( _room, "_monsterSelect" ) != null ) );
		} );
		// Taken from the picker's own window. player1Mc is the seat that should show the newcomer.
		pumpkin.display.MovieClip seat = ( (pumpkin.display.MovieClip)CoreGameFixture.field( CoreGameFixture.field( _room, "_monsterSelect" ), "_wndMc" ) ).getChildByTree( "baseMc.player1Mc" ) as pumpkin.display.MovieClip;
		Assert.True( _game.runUntil( () => ( (ICollection)CoreGameFixture.field( _room, "_aPlayer" ) ).Count == 2 ) );
		// Shorter timeout; the seat should appear soon after the second player is counted.
		Assert.True( _game.runUntil( () => seat.visible, 5 ) );
		guest.setClose();
	}

	// 部屋の主が始めると (始める前の確かめ 7814 の返事で端末がクエストのスタミナ 1 を引く)、サーバも同じだけ引く:
	// タイトルに戻ってログインし直してもスタミナは減ったまま
	[Fact]
	public void stamina_the_host_starts_the_quest_and_its_stamina_stays_spent_after_logging_in_again()
	{
		MultiSynchronizerController guest = _roomWithGuest();
		// Read after the room exists and before the start. For example, 5 here must read 4 after
		// the start and again after re-login.
		int stamina = ProfileSystem.m_profileUser.m_move;
		_chooseMonster( MultiTestData.MONSTER_A );
		// Ready, confirm start, then close the confirmation.
		_game.click( "readyBtn" );
		_game.click( "decisionBtn" );
		_game.click( "btn1" );
		// Waiting for P_START ensures the start, and so the stamina deduction, has happened before
		// comparing.
		_receive( guest, ROOM_PROTOCOL.P_START );
		Assert.Equal( stamina - 1, ProfileSystem.m_profileUser.m_move );
		guest.setClose();
		_game.relogin();
		Assert.Equal( stamina - 1, ProfileSystem.m_profileUser.m_move );
	}

	// ホームのメニューからワイプして入ったロビーはワイプインし、URL で開いたチームの招待 (新しいプレイヤーへ) の加入の窓がロビーで出る
	[Fact]
	public void lobby_entering_the_lobby_a_team_invite_by_url_opens_its_join_window_there()
	{
		_game.home();
		// The team must exist before the lobby opens.
		MenusTeamTests.giveTeam( _game, "T34" );
		ProcessMain.getInstance().gotoTitle();
		// The wait result is not asserted, so a slow title change does not fail here.
		_game.runUntil( () => !( ProcessMain.getInstance().m_currentProcess is HomeMenuProcess ), 10 );
		_openLobby();
		// The invite link arrives while the lobby is the current process.
		ExpandUIViewPlugin.openURL( "game://?team=T34" );
		Assert.True( _game.runUntil( () => CoreGameFixture.findButton( "decideBtn" ) != null, 10 ) );
		// The join window opens over the lobby without leaving it.
		Assert.Same( _lobby, ProcessMain.getInstance().m_currentProcess );
		_game.click( "cancelBtn" );
		// After cancelling, the lobby must be usable again and the window gone.
		Assert.True( _game.runUntil( () => _lobby.m_bCanJoinRoom && CoreGameFixture.findButton( "decideBtn" ) == null ) );
	}

	// ロビーのスタンプ編集で、部屋のセットの 1 番を持っている 6 番に替える (一覧で 1 を外して 6 を選び、決定して戻る)。
	// 部屋のスタンプの 1 番のボタンで、二人目に 6 番の絵が届く
	[Fact]
	public void emotes_the_player_sets_an_owned_emote_in_the_setup_screen_and_sends_it_in_the_room()
	{
		_openLobby();
		_game.click( "stampCustomizeBtn" );
		// 部屋のセット (上の席) の変更ボタン: 対戦のセットのと同じ名前なので席から
		object custom = CoreGameFixture.field( CoreGameFixture.field( _lobby, "_list" ), "_emoteCustom" );
		// The customize screen is up once its back button exists.
		Assert.True( _game.runUntil( () => CoreGameFixture.findButton( "backBtn" ) != null ) );
		( (ButtonBase)CoreGameFixture.field( ( (IList)CoreGameFixture.field( custom, "_aSetSeat" ) )[0], "_btnChange" ) ).clickButton( new AsPoint( 0, 0 ) );
		// fixBtn belongs to the emote select window, which opens from the change button.
		Assert.True( _game.runUntil( () => CoreGameFixture.findButton( "fixBtn" ) != null ) );
		object select = CoreGameFixture.field( custom, "_selectWindow" );
		// Tapping 1 removes it from the set; tapping 6 then fills the freed first slot.
		_tapEmote( select, 1 );
		_tapEmote( select, MultiTestData.EMOTE_NUM );
		_game.click( "fixBtn" );
		_game.click( "backBtn" );
		Assert.True( _game.runUntil( () => _lobby.m_bCanJoinRoom ) );
		// Set type 0 (the room set) now starts with 6 and keeps 2 to 5.
		Assert.Equal( new List<int> { MultiTestData.EMOTE_NUM, 2, 3, 4, 5 }, ProfileSystem.m_profileUser.searchMultiEmoteSetList( 0 ).m_aIdList );

		// The lobby is already open, so it is not reopened or reseeded here.
		MultiSynchronizerController guest = _roomWithGuest( "2002", false );
		_game.click( "emotes1Btn" );
		// The first room button sends the emote in slot one, now 6, so the socket should see
		// e6.png.
		Assert.Equal( MultiTestData.emoteFile( MultiTestData.EMOTE_NUM ), _receive( guest, ROOM_PROTOCOL.P_EMOTE )[ROOM_PROTOCOL.M_EMOTEFILENAME] );
		guest.setClose();
		_game.click( "backBtn" );
		Assert.True( _game.runUntil( () => _lobby.m_bCanJoinRoom ) );
	}

	// スタンプ一覧のその番号のスタンプを触る (仮置きの絵には当たり判定の大きさが無いので、触ったスタンプを一覧に渡すところから)
	private static void _tapEmote( object select, int id )
	{
		// Works on the list's private scroll data rather than screen hits.
		object scroll = CoreGameFixture.field( select, "_scrollList" );
		// Find returns null when no button has this id, and btn.movie then throws.
		ButtonBase btn = ( (List<ButtonBase>)CoreGameFixture.field( scroll, "_aBtnList" ) ).Find( b => b.m_id == id );
		MultiEmoteInfo info = ( (List<MultiEmoteInfo>)CoreGameFixture.field( scroll, "_aEmoteList" ) ).Find( e => e.m_id == id );
		// Invokes the private handler that a real touch would reach, passing the button's movie
		// and the emote's info.
		scroll.GetType().GetMethod( "_updateListItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( scroll, new object[] { btn.movie, info } );
	}

	// 二人目はゲームサーバの別の利用者で、自分のモンスターを選んで準備する。二人目は読み込みと登場を終えたと知らせ、
	// ホストは全員がそろったと返して、クエストのボスと出会う。ホストがボスを倒すと、二人目も戦いの終わりとパレードの終わりを受け取る。
	// ホストは結果の画面で二人目をブラックリストに入れ (サーバが覚える)、次へでロビーへ戻る
	[Fact]
	public void battle_the_host_defeats_the_boss_both_reach_the_end_and_the_result_shows_then_the_host_black_lists_the_guest()
	{
		// battleToResult leaves the game on the result screen, which the blacklist flow starts
		// from.
		_blackListGuest( battleToResult() );
	}

	// 対戦の中のスタンプのメニューの 1 番のボタン (対戦のセットの 1 番目のスタンプ) が二人目に届き、
	// 二人目が送ったスタンプは二人目のモンスターの上に出る
	[Fact]
	public void emotes_an_emote_sent_from_the_battles_emote_menu_reaches_the_other_player_and_the_other_players_emote_shows()
	{
		battleToResult( null, ( guest, parade ) => {
			_game.click( "emotes1Btn" );
			// The game's emote arrives as an EMOTO command from the game, which is host here.
			Hashtable com = _command( guest, MultiComBase.COM.EMOTO );
			Assert.Equal( parade.m_multiCreatureManager.getMyMonster().m_uniqId, AScomp.toInt( com[MultiComEmote.LABEL_UNIQUE_ID] ) );
			// Emote id 1 is slot one of the battle set 1 to 5.
			Assert.Equal( 1, AScomp.toInt( com[MultiComEmote.LABEL_EMOTE_ID] ) );
			MultiBattleMonster other = null;
			// Side 0 holds both players' monsters; the one not marked m_bMyMons belongs to the
			// socket player.
			foreach( MultiBattleMonster m in parade.m_multiCreatureManager.getAliveMonsters( 0 ) ) if( !m.m_bMyMons ) other = m;
			_toHost( guest, new MultiComEmote( other.m_uniqId, 2 ) );
			// The emote view records the last emote shown, so 2 there proves the socket's emote
			// was displayed.
			Assert.True( _game.runUntil( () => 2 == (int)CoreGameFixture.field( CoreGameFixture.field( other, "_emoteView" ), "_lastEmoteId" ), 10 ) );
		} );
		// battleToResult returns on the result screen, so ending is left to the test.
		_game.click( "endBtn" );
		Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess is MultiLobbyProcessMain, 30 ) );
	}

	// 二人目の対戦のセット (6,2,3,4,5) にはホストのセット (1 から 5) に無い 6 番がある。二人目が自分のモンスターに送った 6 番が、ホストで二人目のモンスターの上に出る
	[Fact]
	public void emotes_a_guest_sends_an_emote_of_its_own_set_that_the_hosts_set_lacks_and_the_host_shows_it()
	{
		battleToResult( null, ( guest, parade ) => {
			MultiBattleMonster other = null;
			foreach( MultiBattleMonster m in parade.m_multiCreatureManager.getAliveMonsters( 0 ) ) if( !m.m_bMyMons ) other = m;
			_toHost( guest, new MultiComEmote( other.m_uniqId, MultiTestData.EMOTE_NUM ) );
			Assert.True( _game.runUntil( () => MultiTestData.EMOTE_NUM == (int)CoreGameFixture.field( CoreGameFixture.field( other, "_emoteView" ), "_lastEmoteId" ), 10 ) );
		}, new ArrayList { MultiTestData.EMOTE_NUM, 2, 3, 4, 5 } );
		_game.click( "endBtn" );
		Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess is MultiLobbyProcessMain, 30 ) );
	}

	// ゲームが二人目 (ゲスト)。部屋の主は素のソケットで、ゲームサーバの別の利用者。その端末がするパレードの開始 (部屋を作るときの確かめ 7815 と 7802) は、
	// 主の利用者で送ってからゲームの利用者に戻る。ゲームは同じ起動のまま二つの部屋に続けて入り、どちらの対戦でもボスと出会って攻撃を選び、
	// 主がボスを倒して終わらせると結果の画面からロビーへ戻る
	[Fact]
	public void battle_a_guest_plays_two_rooms_in_a_row_in_one_game_and_both_battles_are_fought_on_both_sides()
	{
		_game.home();
		MultiTestData.seed( _game );
		// The uuid identifies the current device's player, who becomes the game's side. guestId is
		// that player's id.
		string uuid = Preference.getInstance().m_uuid, guestId = ProfileSystem.m_profileUser.m_userId;
		// A new device gives a second player, who will be the socket host.
		_game.newDevice();
		_game.home();
		MultiTestData.seed( _game );
		string hostId = ProfileSystem.m_profileUser.m_userId;
		// Sent as the host's player, since the host's device is the one that makes these calls.
		_game.send( 7815, new Hashtable { { "eventId", SocketServerFixture.QUEST_ID } } );
		// Lists both players with their monsters: the host with A, the game with B.
		_game.send( 7802, new Hashtable { { "aInquiryId", new ArrayList { hostId, guestId } }, { "aUniqueId", new ArrayList { MultiTestData.MONSTER_A, MultiTestData.MONSTER_B } } } );
		// Restoring the uuid and logging in again returns the game to the first player.
		Preference.getInstance().m_uuid = uuid;
		_game.relogin();
		// The socket logs in as the host's player; the helper's name is about the bare socket, not
		// the role.
		MultiSynchronizerController host = _guestLogin( hostId );
		_openLobby();
		// Two rooms in one run check that leftover state from the first battle does not block the
		// second.
		for( int room = 0; room < 2; room++ )
		{
			_joinRoomOf( host );
			// 主は自分のモンスターを知らせて準備を終えている。ゲームがモンスターを選んで準備すると、主が始め、全員がそれに答えてそろう
			_chooseMonster( MultiTestData.MONSTER_B );
			// The game's own monster message is reused as a template; the user and monster are
			// then replaced with the host's.
			Hashtable mons = _receive( host, ROOM_PROTOCOL.P_MONSTER );
			mons[ROOM_PROTOCOL.M_USERID] = hostId;
			mons[ROOM_PROTOCOL.M_MONSTER_ID] = MultiTestData.MONSTER_A;
			Hashtable me = new Hashtable { { ROOM_PROTOCOL.M_USERID, hostId } };
			// The host announces its monster and readiness together, before the game readies.
			host.m_synchronizer.send( "sendall", new Hashtable { { ROOM_PROTOCOL.P_MONSTER, mons },
				{ ROOM_PROTOCOL.P_READY, new Hashtable { { ROOM_PROTOCOL.M_USERID, hostId }, { ROOM_PROTOCOL.M_FLAGREADY, true } } } } );
			_game.click( "readyBtn" );
			_receive( host, ROOM_PROTOCOL.P_READY );
			// The host starts, and acknowledges its own start in the same message.
			host.m_synchronizer.send( "sendall", new Hashtable { { ROOM_PROTOCOL.P_START, me }, { ROOM_PROTOCOL.P_STARTOK, me } } );
			_receive( host, ROOM_PROTOCOL.P_STARTOK );
			// ゲームが全員の答えを受けて始まりを待つところで、主が始めさせる
			Assert.True( _game.runUntil( () => "WAIT" == "" + CoreGameFixture.field( _room, "_phase" ), 10 ) );
			host.m_synchronizer.send( "sendall", new Hashtable { { ROOM_PROTOCOL.P_FORCESTART, new Hashtable() } } );
			Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess is MultiBattleParade ), string.Join( ",", _game.m_aProcess ) );
			MultiBattleParade parade = (MultiBattleParade)ProcessMain.getInstance().m_currentProcess;
			// 主の開始の知らせ、ゲームの読み込みの知らせに全員の読み込みの知らせ、ゲームの登場の知らせにそろった知らせを返す
			_toGuests( host, new MultiComGetParadeStartOk( 7, new ArrayList { 1, 2, 3, 4, 5 } ) );
			// Each wait checks that the game reached that step before the host sends the matching
			// reply.
			_command( host, MultiComBase.COM.LOAD_OK );
			_toGuests( host, new MultiComLoadOk( host.m_synchronizer.m_playerId, MultiComBase.SEND.SLAVE ) );
			_command( host, MultiComBase.COM.BATTLE_SYNCHRONIZE );
			_toGuests( host, new MultiComSynchronize() );
			// Both sides must be in battle: one boss on side 1 and two players on side 0.
			Assert.True( _game.runUntil( () => parade.m_multiCreatureManager.getAliveMonsters( 1 ).Count == 1, 20 ), "room " + room );
			Assert.Equal( 2, parade.m_multiCreatureManager.getAliveMonsters( 0 ).Count );
			// ゲームの攻撃の選択が主に届き、主がボスを倒して戦いとパレードを終える
			Assert.True( _game.runUntil( () => CoreGameFixture.findButton( "ActionAttackBtn" ) != null, 30 ) );
			_game.click( "ActionAttackBtn" );
			_game.click( "btn" );
			// The game's chosen command must reach the host before the host ends the fight.
			_command( host, MultiComBase.COM.SELECT_COMMAND );
			MultiBattleMonster boss = (MultiBattleMonster)parade.m_multiCreatureManager.getAliveMonsters( 1 )[0];
			// The host alone decides the kill, so the game simply follows the death, the battle
			// end and the parade end.
			_toGuests( host, new MultiComDeath( boss.m_uniqId, false, false, 0, false, 0 ) );
			_toGuests( host, new MultiComBattleEnd() );
			_toGuests( host, new MultiComParadeEnd() );
			Assert.True( _game.runUntil( () => CoreGameFixture.findButton( "endBtn" ) != null, 30 ), string.Join( ",", _game.m_aProcess ) );
			_game.click( "endBtn" );
			// _lobby is reassigned from the current process, because the next pass uses the new
			// lobby for its code entry.
			Assert.True( _game.runUntil( () => ( _lobby = ProcessMain.getInstance().m_currentProcess as MultiLobbyProcessMain ) != null && _lobby.m_bCanJoinRoom, 30 ), string.Join( ",", _game.m_aProcess ) );
		}
		// Closed once, after both rooms, because the same host session serves both passes.
		host.setClose();
	}

	// 二人目はチームの人: 部屋の二人目の席にそのチームの名前が出て、結果の画面でお誘いのボタンは出ない
	[Fact]
	public void team_a_team_members_team_shows_in_the_room_and_the_result_offers_no_invite_to_it()
	{
		battleToResult( "T28" );
		Assert.True( _game.runUntil( () => CoreGameFixture.findButton( "endBtn" ) != null ) );
		// The socket player is already in the game player's team, so there is no invite button.
		Assert.Null( CoreGameFixture.findButton( "teamInviteBtn" ) );
		_game.click( "endBtn" );
		Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess is MultiLobbyProcessMain, 30 ) );
	}

	// 二人目 (ゲームサーバの別の利用者) と部屋で戦い、結果の画面が出るまで (チームのお誘いの試験も使う)。
	// teamId: 二人目はそのチームの人 (チームを持ってログインし直し、部屋のサーバにログインしてからプレイヤーが替わる)。
	// 部屋の二人目の席にそのチームの名前が出るのを確かめる。inBattle: 戦いの中ですること。guestEmotes: 二人目の対戦のスタンプのセット
	internal MultiBattleParade battleToResult( string teamId = null, System.Action<MultiSynchronizerController, MultiBattleParade> inBattle = null, ArrayList guestEmotes = null )
	{
		_game.home();
		// guestEmotes is the socket player's battle set. With null, seed uses 1 to 5.
		MultiTestData.seed( _game, guestEmotes );
		// Read right after seeding, so the socket player becomes the user seeded here.
		string guestId = ProfileSystem.m_profileUser.m_userId;
		MultiSynchronizerController guest = null;
		// For a team, the socket logs in after the team and re-login, so the room server gets a
		// profile that includes the team.
		if( teamId != null )
		{
			MenusTeamTests.giveTeam( _game, teamId );
			_game.relogin();
			guest = _guestLogin( guestId );
		}
		// The wait result is not asserted, so a slow title change does not fail here.
		ProcessMain.getInstance().gotoTitle();
		_game.runUntil( () => !( ProcessMain.getInstance().m_currentProcess is HomeMenuProcess ), 10 );
		guest = _roomWithGuest( guestId, true, guest );
		if( teamId != null )
		{
			// Taken from the room's base movie. This is the socket player's seat, the second seat.
			pumpkin.display.DisplayObjectContainer team = ( (pumpkin.display.DisplayObject)CoreGameFixture.field( _room, "_baseMc" ) ).getChildByTree( "roomMc.player2Mc.infoMc.teamNameMc" );
			Assert.True( _game.runUntil( () => ( (ICollection)CoreGameFixture.field( _room, "_aPlayer" ) ).Count == 2 ) );
			Assert.True( team.visible );
			// The name text is "team " followed by the id; for "T28" that is "team T28".
			Assert.Equal( "team " + teamId, CoreGameFixture.findChild<BitmapTextField>( team ).text );
		}
		_chooseMonster( MultiTestData.MONSTER_A );
		// 二人目はホストのと別の番号のモンスター (どちらの利用者も 1 と 2 を持ち、番号は対戦の中でモンスターを見分ける)
		Hashtable mons = _receive( guest, ROOM_PROTOCOL.P_MONSTER );
		mons[ROOM_PROTOCOL.M_USERID] = guestId;
		mons[ROOM_PROTOCOL.M_MONSTER_ID] = MultiTestData.MONSTER_B;
		guest.m_synchronizer.send( "sendall", new Hashtable { { ROOM_PROTOCOL.P_MONSTER, mons },
			{ ROOM_PROTOCOL.P_READY, new Hashtable { { ROOM_PROTOCOL.M_USERID, guestId }, { ROOM_PROTOCOL.M_FLAGREADY, true } } } } );
		_game.click( "readyBtn" );
		_game.click( "decisionBtn" );
		// Ready, confirm start, then close the confirmation; the game then sends P_START.
		_game.click( "btn1" );
		_receive( guest, ROOM_PROTOCOL.P_START );
		// Only the socket's acknowledgement is missing; the game hosts and has already
		// acknowledged.
		guest.m_synchronizer.send( "sendall", new Hashtable { { ROOM_PROTOCOL.P_STARTOK, new Hashtable { { ROOM_PROTOCOL.M_USERID, guestId } } } } );
		Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess is MultiBattleParade ), string.Join( ",", _game.m_aProcess ) );
		MultiBattleParade parade = (MultiBattleParade)ProcessMain.getInstance().m_currentProcess;
		Hashtable com = _command( guest, MultiComBase.COM.GET_PARADE_START_OK );
		// The seed sent to the socket must equal the game's own battle random seed, so both sides
		// roll the same numbers.
		Assert.Equal( parade.m_multiBattleParam.m_rand.seed, AScomp.toUint( com[MultiComGetParadeStartOk.LABEL_RANDOM_SEED] ) );
		// The socket reports its load to the master, then waits for the load-complete reply before
		// synchronizing.
		_toHost( guest, new MultiComLoadOk( guest.m_synchronizer.m_playerId, MultiComBase.SEND.MASTER ) );
		_command( guest, MultiComBase.COM.LOAD_OK );
		_toHost( guest, new MultiComSynchronize( guest.m_synchronizer.m_playerId ) );
		_command( guest, MultiComBase.COM.BATTLE_SYNCHRONIZE );
		Assert.True( _game.runUntil( () => parade.m_multiCreatureManager.getAliveMonsters( 1 ).Count == 1, 20 ) );
		Assert.Equal( 2, parade.m_multiCreatureManager.getAliveMonsters( 0 ).Count );
		// Runs with both sides in battle and the boss alive.
		if( inBattle != null ) inBattle( guest, parade );
		// 行動ゲージがたまったら (実時間で約 10 秒) 攻撃を選んでボスを狙う。どのモンスターにも回避率 (最低 0.1) があり、攻撃が外れると
		// ダメージの結果 (MISS) だけが来るので、ゲージがまたたまるのを待って攻撃し直す (倒した攻撃ではホストはボスの死をダメージより先に送る)
		do
		{
			Assert.True( _game.runUntil( () => CoreGameFixture.findButton( "ActionAttackBtn" ) != null, 30 ) );
			_game.click( "ActionAttackBtn" );
			_game.click( "btn" );
			_command( guest, MultiComBase.COM.REQUEST_ATTACK );
		} while( AScomp.toInt( _command( guest, MultiComBase.COM.DEATH, MultiComBase.COM.DAMAGE )["com"] ) != (int)MultiComBase.COM.DEATH );
		// A DAMAGE that came after DEATH stays queued, and this search drops it on the way to
		// BATTLE_END.
		_command( guest, MultiComBase.COM.BATTLE_END );
		// The result counts as shown only once it exists and has a parent.
		Assert.True( _game.runUntil( () => CoreGameFixture.field( parade, "_multiResult" ) is MultiBattleResult r && r.parent != null, 30 ), string.Join( ",", _game.m_aProcess ) );
		_command( guest, MultiComBase.COM.PARADE_END );
		guest.setClose();
		// Returned on the result screen; callers still press end or use the result.
		return parade;
	}

	/// <summary>
	/// Needs the result screen from battleToResult; the socket player is already marked on the
	/// selection screen.
	/// </summary>
	private void _blackListGuest( MultiBattleParade parade )
	{
		// 選ぶ画面 (二人目に印が付いている) の決定、確かめるウィンドウのはい、サーバの返事の後の結果のウィンドウを閉じる
		_game.click( "reportBtn" );
		_game.click( "btn1" );
		_game.click( "btn1" );
		_game.click( "btn1" );
		BlackListMainControl blackList = (BlackListMainControl)CoreGameFixture.field( CoreGameFixture.field( parade, "_multiResult" ), "_blMainControl" );
		// m_bEnd plus the end button show the flow has finished.
		Assert.True( _game.runUntil( () => blackList.m_bEnd && CoreGameFixture.findButton( "endBtn" ) != null ) );
		// One entry sent: the single other player.
		Assert.Equal( 1, blackList.m_sendedBlackListCount );
		Assert.Null( CoreGameFixture.findButton( "reportBtn" ) );
		_game.click( "endBtn" );
		Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess is MultiLobbyProcessMain, 30 ), string.Join( ",", _game.m_aProcess ) );
	}

	// 二人目からホストへのコマンド
	private static void _toHost( MultiSynchronizerController guest, MultiComBase com )
	{
		// One command per message: a one-element data list of the command's parameters, typed
		// MASTER.
		guest.m_synchronizer.send( "send_m", new Hashtable { { "type", (int)MultiComBase.SEND.MASTER }, { "data", new ArrayList { com.m_param } } } );
	}

	// 部屋の主 (素のソケット) から全員へのコマンド
	private static void _toGuests( MultiSynchronizerController host, MultiComBase com )
	{
		// Same shape as _toHost, but sent to all and typed SLAVE.
		host.m_synchronizer.send( "sendall", new Hashtable { { "type", (int)MultiComBase.SEND.SLAVE }, { "data", new ArrayList { com.m_param } } } );
	}

	// 二人目が受け取った、ホストからのその番号 (どれか) のコマンド (同じ送りで届いた後のコマンドは次に探すときのために残す)
	private readonly Queue<Hashtable> _aReceived = new Queue<Hashtable>();
	/// <summary>
	/// Each instance has its own queue, and xUnit makes an instance per test, so leftovers stay
	/// within one test.
	/// </summary>
	private Hashtable _command( MultiSynchronizerController guest, params MultiComBase.COM[] aId )
	{
		Hashtable found = null;
		Assert.True( _game.runUntil( () => {
			guest.control();
			Hashtable r = guest.getRoomResponse();
			// Replies without a data list add nothing. Keyed room replies are consumed here and
			// never reach _receive.
			foreach( Hashtable c in ( r != null ? r["data"] as ArrayList : null ) ?? new ArrayList() ) _aReceived.Enqueue( c );
			// Commands before the match are dropped; commands after it stay queued. For example,
			// searching DEATH in [SELECT_COMMAND, DEATH, DAMAGE] drops SELECT_COMMAND, returns
			// DEATH and keeps DAMAGE.
			while( found == null && _aReceived.Count > 0 ) { Hashtable c = _aReceived.Dequeue(); if( System.Array.IndexOf( aId, (MultiComBase.COM)AScomp.toInt( c["com"] ) ) >= 0 ) found = c; }
			// The timeout message lists the ids being looked for.
			return found != null; }, 20 ), string.Join( ",", aId ) );
		return found;
	}
}
