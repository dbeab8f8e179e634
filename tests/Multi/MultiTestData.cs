using System.Collections;
using System.IO;
using System.Reflection;

// Test data of the multi part: the master rows the lobby reads (the quest's boss and the player's
// monster species, the player title 0), the emote table as the download puts it, and on the server
// stand-in the two monsters the player holds (1 and 2, no 0) and the emotes it owns with its sets
// (its control EMOTES_SET); and empty parts for the carriage (the item master is empty).
public static class MultiTestData
{
	public const int SPECIES_ID = 9102, MONSTER_A = 1, MONSTER_B = 2, EMOTES_SET = 9700;
	// 持っているスタンプ 1 から 6、部屋と対戦のセットは 1 から 5 (MULTI_EMOTE_SELECT_MAX)
	public const int EMOTE_NUM = 6;

	public static string emoteFile( int id ) { return "e" + id + ".png"; }

	public static void seed( CoreGameFixture game )
	{
		MonsterTestData.addSpecies( SocketServerFixture.BOSS_ID, "boss", 3, 1 );
		MonsterTestData.addSpecies( SPECIES_ID, "m", 1, 1 );
		FieldInfo f = typeof( PlayerProfileManager ).GetField( "_aTitleInfo", BindingFlags.NonPublic | BindingFlags.Instance );
		if( f.GetValue( PlayerProfileManager.getInstance() ) == null ) f.SetValue( PlayerProfileManager.getInstance(), new ArrayList() );
		( (ArrayList)f.GetValue( PlayerProfileManager.getInstance() ) ).Add( new TitleInfo( new Hashtable { { "@id", 0 }, { "@title", "t" } } ) );
		string table = Path.Combine( ResourceManager.m_resourceRoot, MultiEmoteManager.FILE_NAME );
		Directory.CreateDirectory( Path.GetDirectoryName( table ) );
		string xml = "<data>";
		ArrayList owned = new ArrayList();
		for( int id = 1; id <= EMOTE_NUM; id++ )
		{
			xml += "<emote id=\"" + id + "\" name=\"e" + id + "\" icon=\"" + emoteFile( id ) + "\"/>";
			owned.Add( new Hashtable { { "id", id }, { "getDate", 0 } } );
		}
		File.WriteAllText( table, xml + "</data>" );
		ArrayList set = new ArrayList { 1, 2, 3, 4, 5 };
		_send( game, EMOTES_SET, new Hashtable { { "aEmoteList", owned }, { "aSetList", new ArrayList {
			new Hashtable { { "type", 0 }, { "aEmoteId", set } }, new Hashtable { { "type", 1 }, { "aEmoteId", set } } } } } );
		ArrayList mons = new ArrayList();
		for( int id = MONSTER_A; id <= MONSTER_B; id++ )
		{
			mons.Add( new Hashtable { { "id", id }, { "speciesId", SPECIES_ID }, { "level", 1 }, { "levelMax", 99 }, { "rank", 1 }, { "stateBit", 6 },
				{ "nowHp", 10 }, { "HP", 10 }, { "Atk", 100 }, { "aSkill", new ArrayList() }, { "aTrait", new ArrayList() },
				{ "aParameterDetail", new ArrayList { new Hashtable { { "level", 1 }, { "HP", 10 } } } } } );
		}
		// サーバの代わり (monsters の試験用の制御 9610) にモンスターを持たせる (ロビーのクエスト一覧の返事で端末にも来る)
		_send( game, 9610, new Hashtable { { "aMonster", mons } } );
	}

	private static void _send( CoreGameFixture game, int protocolId, Hashtable param )
	{
		NetResult res = null;
		NetManager.getInstance().sendProtocol( protocolId, param, r => res = r, ( retry, end ) => end() );
		Xunit.Assert.True( game.runUntil( () => res != null, 10 ) );
	}
}
