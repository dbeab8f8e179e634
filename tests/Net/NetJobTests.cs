using System;
using System.Collections;
using System.Threading;
using Xunit;

// The network layer's jobs, through the game's own tasks, NetMediator and NetManager, against
// the server stand-in over HTTP.
[Collection( "engine" )]
public class NetJobTests : IDisposable
{
	private readonly GameServerFixture _server;
	private readonly CoreGameFixture _game;

	public NetJobTests( CoreGameFixture game )
	{
		_game = game;
		_server = game.server();
		// エラー表示の置き場 (ProcessMain) があるタイトル画面まで起動しておく
		Assert.True( game.runUntil( () => game.m_aProcess.Contains( "LoginWaitingProcess" ) ) );
		// Reinitializing here clears connection and queue state an earlier test in the collection
		// may have left behind.
		NetManager.getInstance().initialize();
		NetMediator.getInstance().restart();
		ProfileSystem.getInstance().reset();
		ProfileSystem.m_pItemDataManager.loadData();
		// 毎回新しい端末(新しいユーザー)
		Preference.getInstance().m_uuid = Guid.NewGuid().ToString();
	}

	// The frame loop's part: NetMediator.control once a frame until done.
	private static void pump( Func<bool> done )
	{
		// The loop ends either on done or at the limit; the Assert after it fails the test instead
		// of letting it hang.
		DateTime limit = DateTime.Now.AddSeconds( 20 );
		while( !done() && DateTime.Now < limit )
		{
			NetMediator.getInstance().control();
			// The short sleep keeps the loop from spinning between control calls.
			Thread.Sleep( 2 );
		}
		Assert.True( done() );
	}

	// The start's order: connection list, prelogin, session, login.
	private NetResult login()
	{
		NetResult res = null;
		NetMediator m = NetMediator.getInstance();
		// Only the last task carries a callback, so pump waits on the login result alone; the
		// earlier tasks have to finish first for it to arrive.
		m.request( new NetTaskGetURL( null ) );
		m.request( new NetTaskPrelogin( null ) );
		m.request( new NetTaskNativeSessionCreate( null ) );
		m.request( new NetTaskNativeSessionUpdate( null ) );
		m.request( new NetTaskLogin( r => res = r, "token" ) );
		pump( () => res != null );
		return res;
	}

	private static NetResult request( Func<ZnCallback.NetResultCallback, NetTask> make )
	{
		NetResult res = null;
		// The callback captured here sets res, and pump waits until it is non-null; a reply that
		// never calls back fails the test after 20 seconds.
		NetMediator.getInstance().request( make( r => res = r ) );
		pump( () => res != null );
		return res;
	}

	[Fact]
	public void LoginHomeAndJourneyReachTheServerAndUpdateTheProfile()
	{
		login();
		Assert.True( ProfileSystem.getInstance().m_bLogin );
		Assert.True( ProfileSystem.m_profileUser.m_bNewGame );
		uint inquiryId = ProfileSystem.getInstance().m_inquiryId;
		// A non-zero inquiry id means the server assigned one, and the user id is its decimal
		// text.
		Assert.NotEqual( 0u, inquiryId );
		Assert.Equal( inquiryId.ToString(), ProfileSystem.m_profileUser.m_userId );

		request( cb => new NetTaskHome( cb ) );
		// The next home reload must be at least 299 seconds ahead of the server-aligned clock.
		Assert.True( ProfileSystem.m_profileUser.m_homeReloadTime >= ProfileSystem.getInstance().getNowEpochTime() + 299 );

		request( cb => new NetTaskJourneyStart( cb ) );
		Hashtable end = new Hashtable();
		end[ "gold" ] = 120;
		end[ "aItemEffect" ] = new ArrayList();
		NetResult res = request( cb => new NetTaskJourneyEnd( cb, end ) );
		// The 120 gold sent with the journey's end comes back in the reply's userData.
		Assert.Equal( 120, AScomp.toInt( ( res.data[ "userData" ] as Hashtable )[ "gold" ] ) );

		// 同じ端末の次のログインは保存されたユーザー
		ProfileSystem.getInstance().reset();
		// reset keeps m_uuid, so this login is the same stored player: not a new game, same
		// inquiry id, and 120 gold read back from the server.
		login();
		Assert.False( ProfileSystem.m_profileUser.m_bNewGame );
		Assert.Equal( inquiryId, ProfileSystem.getInstance().m_inquiryId );
		Assert.Equal( 120, ProfileSystem.m_profileUser.m_gold );
	}

	[Fact]
	public void AJourneyEndBooksTheStaminaNoticeForWhenTheStaminaIsFull()
	{
		new UnityEngine.GameObject( "PushNotificationPlugin" ).AddComponent<PushNotificationPlugin>();
		login();
		// スタミナ 10 のうち 4 (サーバの代わりの試験用の制御 9808)
		bool bSet = false;
		// The callback only flags that the control call finished.
		NetManager.getInstance().sendProtocol( 9808, new Hashtable { { "move", 4 } }, r => bSet = true, null );
		pump( () => bSet );
		request( cb => new NetTaskJourneyStart( cb ) );
		Hashtable end = new Hashtable();
		end[ "aItemEffect" ] = new ArrayList();
		request( cb => new NetTaskJourneyEnd( cb, end ) );
		// 満タンになる時刻 (一つ 300 秒で残り 6) に回復の知らせ
		Assert.Equal( 4, ProfileSystem.m_profileUser.m_move );
		// Six missing points at 300 seconds each give 1800 seconds; the range 1795 to 1800 allows
		// up to five seconds to pass after the end.
		Assert.InRange( ProfileSystem.m_profileUser.getStaminaRestTimeAll(), 6 * 300 - 5, 6 * 300 );
		Assert.True( PushNotificationPlugin.IsRegisteredLocalPushNotification( (int)PushNotificationPlugin.ELocalPushMsgType.BOOST_SP_REPLAY ) );
	}

	[Fact]
	public void TheProfileReadsWhatTheServerKeeps()
	{
		login();
		request( cb => new NetTaskSetUserName( cb, "Ayu" ) );
		ProfileSystem.getInstance().reset();
		login();
		Assert.Equal( "Ayu", ProfileSystem.m_profileUser.m_name );
		Assert.Equal( 10, ProfileSystem.m_profileUser.m_move );
		// サーバ時刻に合わせた現在時刻
		Assert.InRange( ProfileSystem.getInstance().getNowEpochTime(), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5 );
	}

	[Fact]
	public void AnotherPlayersProfileIsAskedForByTheirId()
	{
		login();
		request( cb => new NetTaskSetUserName( cb, "Ayu" ) );
		string ayu = ProfileSystem.m_profileUser.m_userId;
		// 別の端末の別のプレイヤーが、その id でプロフィールを求める
		ProfileSystem.getInstance().reset();
		// A new uuid makes the next login a different player on another device.
		Preference.getInstance().m_uuid = Guid.NewGuid().ToString();
		login();
		request( cb => new NetTaskSetUserName( cb, "Ren" ) );
		NetResult res = request( cb => new NetTaskPlayerProfile( cb, ayu ) );
		Assert.Equal( "Ayu", res.data[ "name" ] );
		Assert.Equal( ayu, res.data[ "profileUserId" ] );
	}

	[Fact]
	public void AFailingReplyDoesNotReachTheCallerAndShowsTheErrorDialog()
	{
		login();
		bool called = false;
		Hashtable end = new Hashtable();
		end[ "aItemEffect" ] = new ArrayList();
		// 出発していない旅の終了はサーバがエラーで返す
		NetMediator.getInstance().request( new NetTaskJourneyEnd( r => called = true, end ) );
		// A failing reply never reaches the callback, so the wait is for the queue to empty
		// instead.
		pump( () => !NetMediator.getInstance().isRequest() );
		Assert.False( called );
		Assert.True( ProcessMain.getInstance().m_bDispError );
		// ダイアログのボタンでタイトルへ戻る
		ProcessBase old = ProcessMain.getInstance().m_currentProcess;
		_game.click( "buttonCMc" );
		// Clicking the dialog button must change the current process within the limit of 10 given
		// to runUntil.
		Assert.True( _game.runUntil( () => ProcessMain.getInstance().m_currentProcess != old, 10 ) );
	}

	[Fact]
	public void ALostConnectionTakesTheRetryPathAndTheResentRequestIsAnswered()
	{
		login();
		_server.dropNext( 1 );
		NetResult res = null;
		int retries = 0;
		Hashtable param = new Hashtable();
		// With one connection dropped, the first send is lost; calling retryProc resends and gets
		// answered, so the handler runs once and errorCode is 0.
		NetManager.getInstance().sendProtocol( 1050, param, r => res = r, ( retryProc, endProc ) => { retries++; retryProc( null ); } );
		pump( () => res != null );
		Assert.Equal( 1, retries );
		Assert.Equal( 0, res.errorCode );

		// 中断を選べば接続エラーで終わる
		_server.dropNext( 1 );
		res = null;
		// Choosing endProc instead of a retry ends the call with the connection error code.
		NetManager.getInstance().sendProtocol( 1050, param, r => res = r, ( retryProc, endProc ) => endProc() );
		pump( () => res != null );
		Assert.Equal( NetSender.ERROR_CONNECTION, res.errorCode );
	}

	[Fact]
	public void AGemPurchaseEndsUnpaidWithTheBillingStandIn()
	{
		login();
		int gem = ProfileSystem.m_profileUser.m_gem;
		GoogleIAB.testSetPaid( false );
		InAppPaymentWrapper wrapper = InAppPaymentWrapper.getInstance();
		InAppPaymentResult init = null, result = null;
		wrapper.Init( r => init = r );
		Assert.NotNull( init );
		Assert.True( wrapper.IsBillingSupported() );
		Hashtable item = new Hashtable();
		item[ "itemId" ] = "gem.100";
		item[ "yen" ] = 120;
		item[ "coin" ] = 100;
		wrapper.SetProductId( "gem.100", new InAppPaymentItemGem( item ) );
		wrapper.Purchase( "gem.100", r => result = r );
		pump( () => result != null );
		Assert.Equal( InAppPaymentErrorCode.ERROR_CODE_PURCHASE_USER_CANCEL, result.errorCode );
		Assert.False( wrapper.HasIncompletePurchase() );
		Assert.Equal( gem, ProfileSystem.m_profileUser.m_gem );
		wrapper.Uninit();
	}

	[Fact]
	public void TheDeviceKeyIsKeptAndABrokenFileReadsEmpty()
	{
		// ログインした端末の鍵が次の起動のために残る
		_game.newDevice();
		_game.home();
		// The uuid saved by the login must equal the one the device used.
		Assert.Equal( Preference.getInstance().m_uuid, new Preference.UUIDPref().getUUID() );

		// 書き換えられたファイル(マジックナンバー不一致)は空として読む
		TemporaryFile file = new TemporaryFile( "broken", false );
		Hashtable h = new Hashtable();
		h[ "id" ] = "x";
		file.save( h );
		Assert.Equal( "x", file.load()[ "id" ] );
		string path = UnityEngine.Application.persistentDataPath + "/broken";
		byte[] bytes = System.IO.File.ReadAllBytes( path );
		// Flipping the first byte breaks the file's magic number, so load must return an empty
		// table.
		bytes[ 0 ] ^= 0xff;
		System.IO.File.WriteAllBytes( path, bytes );
		Assert.Empty( file.load() );
	}

	public void Dispose()
	{
		CoreGameFixture.logout();
	}
}
