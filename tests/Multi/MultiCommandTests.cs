using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

// The battle's commands as the parade sends and applies them: MultiNetworkManager packs them (with
// the frame counter) into the socket's encoding, and MultiBattleResponseCommand routes what comes
// back by its type (MASTER: to the host, SLAVE: to everyone) to the battle param. The socket here is
// the one the game switches to when the battle goes on in this device alone (changeLocal), which
// encodes and decodes as the online one does.
[Collection( "engine" )]
public class MultiCommandTests : IDisposable
{
	private readonly MultiNetworkManager _net = MultiNetworkManager.getInstance();
	private readonly MultiBattleParam _param;
	private readonly MultiBattleResponseCommand _response = new MultiBattleResponseCommand();

	public MultiCommandTests()
	{
		// 戦闘の準備は馬車の HP を読む: 馬車か部品が無ければ (ログイン前、マスタに無い部品) 空の部品を持たせる
		ProfileCarriage carriage = ProfileSystem.m_profileUser.m_carriage;
		if( carriage == null )
		{
			carriage = new ProfileCarriage();
			typeof( ProfileUser ).GetField( "_carriage", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( ProfileSystem.m_profileUser, carriage );
		}
		if( carriage.m_proof == null ) carriage.m_proof = new ProfileItemCarriage();
		if( carriage.m_carriar == null ) carriage.m_carriar = new ProfileItemCarriage();
		if( carriage.m_wheel == null ) carriage.m_wheel = new ProfileItemCarriage();
		_param = new MultiBattleParam( new PriorityMultiBattle() );
	}

	private void _start( MasterType master )
	{
		_net.disconnect( false );
		_net.changeLocal( (int)master, new int[0] );
		_net.setResumedRoomData( new MultiRoomData().setup( "1", 7 ) );
		_response.m_battleParam = _param;
	}

	// 溜めたコマンドを送り、cond まで受信を回す (パレードの control と同じ順)
	private void _pump( Func<bool> cond )
	{
		DateTime end = DateTime.Now.AddSeconds( 5 );
		while( !cond() )
		{
			Assert.True( DateTime.Now < end, "timed out" );
			_net.updateCommand();
			_net.control();
			_response.update();
		}
	}

	public void Dispose()
	{
		_response.release();
		_net.disconnect( false );
	}

	[Fact]
	public void guestEmoteGoesThroughTheHostToEveryone()
	{
		_start( MasterType.SERVER );
		List<int[]> shown = new List<int[]>();
		_param.m_cbEmote = ( uniqId, emoteId ) => shown.Add( new[] { uniqId, emoteId } );
		_net.sendCommand( new MultiComEmote( 3, 12 ) );
		_pump( () => shown.Count > 0 );
		Assert.Equal( new[] { 3, 12 }, shown[0] );
	}

	[Fact]
	public void paradeStartSeedReachesTheGuestsSoBothRollTheSameNumbers()
	{
		_start( MasterType.CLIENT );
		uint seed = 0xF0000001;
		_net.sendCommand( new MultiComGetParadeStartOk( seed, new ArrayList { 4, 8 } ) );
		_pump( () => _param.m_bGetParadeStartOk );
		ZnRandom expected = new ZnRandom( seed );
		for( int i = 0; i < 5; i++ ) Assert.Equal( expected.get32(), _param.m_rand.get32() );
		Assert.Equal( new List<int> { 4, 8 }, _param.m_aEmoteIdList );
	}

	[Fact]
	public void loadOkFromEachGuestReachesTheHostAndTheHostsOneReleasesEveryone()
	{
		_start( MasterType.SERVER );
		_net.sendCommand( new MultiComLoadOk( 2, MultiComBase.SEND.MASTER ) );
		_net.sendCommand( new MultiComLoadOk( 3, MultiComBase.SEND.MASTER ) );
		_pump( () => _param.m_aLoadOkId.Count >= 2 );
		Assert.Equal( new List<int> { 2, 3 }, _param.m_aLoadOkId );
		Assert.False( _param.m_bLoadOk );

		_net.sendCommand( new MultiComLoadOk( -1, MultiComBase.SEND.SLAVE ) );
		_pump( () => _param.m_bLoadOk );
	}

	[Fact]
	public void afterTheGameEndsOnlyTheParadeEndIsApplied()
	{
		_start( MasterType.CLIENT );
		_response.gameEnd();
		_net.sendCommand( new MultiComGetParadeStartOk( 1, new ArrayList() ) );
		_net.sendCommand( new MultiComParadeEnd() );
		_pump( () => _param.m_bSyncParadeEnd );
		Assert.False( _param.m_bGetParadeStartOk );
	}
}
