using System.Collections;

// Test data of the multiplayer screens: the game's data as the download puts it, written before the game
// starts (writeGameData: the quest's boss and the player's monster species, the player title 0, the
// emote table); and on the server stand-in the two monsters the player holds (1 and 2, no 0) and the
// emotes it owns with its sets (its control EMOTES_SET). The carriage comes from the login and
// item/item_cart.xml.
public static class MultiTestData
{
	public const int SPECIES_ID = 9102, MONSTER_A = 1, MONSTER_B = 2, EMOTES_SET = 9700;
	// 持っているスタンプ 1 から 6、部屋と対戦のセットは 1 から 5 (MULTI_EMOTE_SELECT_MAX)
	public const int EMOTE_NUM = 6;

	public static string emoteFile( int id ) { return "e" + id + ".png"; }

	//! ゲームのデータ (ログインが種族と称号の表を、ロビーがスタンプの表を読む) を表のファイルに足す
	public static void writeGameData()
	{
		MonsterTestData.addRows( "parameter/MonsterParameter.xml", MonsterTestData.speciesRow( SocketServerFixture.BOSS_ID, "boss", 3, 1 ) + MonsterTestData.speciesRow( SPECIES_ID, "m", 1, 1 ) );
		MonsterTestData.addRows( "parameter/Title.xml", "<title id=\"0\" title=\"t\"/>" );
		string emotes = "";
		for( int id = 1; id <= EMOTE_NUM; id++ ) emotes += "<emote id=\"" + id + "\" name=\"e" + id + "\" icon=\"" + emoteFile( id ) + "\"/>";
		MonsterTestData.addRows( MultiEmoteManager.FILE_NAME, emotes );
	}

	//! battleSet: 対戦のセット (無ければ部屋のと同じ 1 から 5)
	public static void seed( CoreGameFixture game, ArrayList battleSet = null )
	{
		ArrayList owned = new ArrayList();
		for( int id = 1; id <= EMOTE_NUM; id++ ) owned.Add( new Hashtable { { "id", id }, { "getDate", 0 } } );
		ArrayList set = new ArrayList { 1, 2, 3, 4, 5 };
		game.send( EMOTES_SET, new Hashtable { { "aEmoteList", owned }, { "aSetList", new ArrayList {
			new Hashtable { { "type", 0 }, { "aEmoteId", set } }, new Hashtable { { "type", 1 }, { "aEmoteId", battleSet ?? set } } } } } );
		ArrayList mons = new ArrayList();
		for( int id = MONSTER_A; id <= MONSTER_B; id++ )
		{
			mons.Add( new Hashtable { { "id", id }, { "speciesId", SPECIES_ID }, { "level", 1 }, { "levelMax", 99 }, { "rank", 1 }, { "stateBit", 6 },
				{ "nowHp", 10 }, { "HP", 10 }, { "Atk", 100 }, { "aSkill", new ArrayList() }, { "aTrait", new ArrayList() },
				{ "aParameterDetail", new ArrayList { new Hashtable { { "level", 1 }, { "HP", 10 } } } } } );
		}
		// サーバの代わり (monsters の試験用の制御 9610) にモンスターを持たせる (ロビーのクエスト一覧の返事で端末にも来る)
		game.send( 9610, new Hashtable { { "aMonster", mons } } );
	}
}
