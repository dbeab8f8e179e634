using System.Collections;
using System.Collections.Generic;
using System.Reflection;

// Test data of the multi part: the master rows the lobby reads (the quest's boss and the player's
// monster species, the player title 0, one emote) and two monsters the player holds (on the server stand-in), and empty parts for the
// carriage (the item master is empty).
public static class MultiTestData
{
	public const int SPECIES_ID = 9102, EMOTE_ID = 1;
	public const string EMOTE_FILE = "hi.png";

	public static void seed( CoreGameFixture game )
	{
		MonsterTestData.addSpecies( SocketServerFixture.BOSS_ID, "boss", 3, 1 );
		MonsterTestData.addSpecies( SPECIES_ID, "m", 1, 1 );
		FieldInfo f = typeof( PlayerProfileManager ).GetField( "_aTitleInfo", BindingFlags.NonPublic | BindingFlags.Instance );
		if( f.GetValue( PlayerProfileManager.getInstance() ) == null ) f.SetValue( PlayerProfileManager.getInstance(), new ArrayList() );
		( (ArrayList)f.GetValue( PlayerProfileManager.getInstance() ) ).Add( new TitleInfo( new Hashtable { { "@id", 0 }, { "@title", "t" } } ) );
		Dictionary<int, MultiEmoteParam> emotes = (Dictionary<int, MultiEmoteParam>)CoreGameFixture.field( MultiEmoteManager.getInstance(), "_aParam" );
		emotes[EMOTE_ID] = new MultiEmoteParam( XMLNode.parse( "<emote id=\"1\" name=\"hi\" icon=\"" + EMOTE_FILE + "\"/>" ) );
		ArrayList mons = new ArrayList();
		for( int id = 0; id < 2; id++ )
		{
			mons.Add( new Hashtable { { "id", id }, { "speciesId", SPECIES_ID }, { "level", 1 }, { "levelMax", 99 }, { "rank", 1 }, { "stateBit", 6 },
				{ "nowHp", 10 }, { "HP", 10 }, { "Atk", 100 }, { "aSkill", new ArrayList() }, { "aTrait", new ArrayList() },
				{ "aParameterDetail", new ArrayList { new Hashtable { { "level", 1 }, { "HP", 10 } } } } } );
		}
		// 端末とサーバの代わり (monsters の試験用の制御 9610) にモンスターを持たせる
		ProfileSystem.m_profileUser.setMonsterProfileAll( mons );
		// 預かり所の枠 (サーバの代わりは 0 と答える) は持つ分だけ
		ProfileSystem.m_profileUser.m_monsterMax = mons.Count;
		NetResult res = null;
		NetManager.getInstance().sendProtocol( 9610, new Hashtable { { "aMonster", mons } }, r => res = r, ( retry, end ) => end() );
		Xunit.Assert.True( game.runUntil( () => res != null, 10 ) );
	}
}
