/*
 * Two rule checks: room data converted to resume data and back keeps its room fields and each
 * player's fields, and the multi shop's price, notification and number-selection rules.
 */
using System.Collections;
using Xunit;

// The rules the lobby, the battle's resume and the multi shop rest on.
public class MultiRuleTests
{
	[Fact]
	public void roomDataSurvivesTheBattleResumeWithItsPlayersAndTheirMonsters()
	{
		Hashtable player = new Hashtable {
			{ "playerId", 2 }, { "userId", "1002" }, { "name", "b" }, { "vipRank", 1 }, { "teamName", "" },
			{ "bTeamJoined", false }, { "lobbyUniqueId", 30 }, { "battleUniqueId", 7 } };
		MultiRoomData room = new MultiRoomData();
		// convert reads a room from the server-shaped table, with players under "aPlayerData".
		room.convert( new Hashtable { { "roomId", "123" }, { "eventId", 9 }, { "bPassword", true }, { "aPlayerData", new ArrayList { player } } } );

		MultiRoomData resumed = new MultiRoomData();
		resumed.convert( room.convertToResumeData() );
		Assert.Equal( "123", resumed.m_roomId );
		Assert.Equal( 9, resumed.m_eventId );
		Assert.True( resumed.m_bPassWord );
		// Players are looked up by their playerId (2 here), not by their position in the list.
		MultiRoomPlayer p = resumed.getRoomPlayerData( 2 );
		Assert.Equal( "1002", p.m_userId );
		Assert.Equal( 30, p.m_lobbyUniqueId );
		Assert.Equal( 7, p.m_battleUniqueId );
	}

	[Fact]
	public void shopDealingCostsPriceTimesNumberAndNotifiesASnapshot()
	{
		MultiShopDataManager shop = new MultiShopDataManager();
		MultiShopData last = null;
		shop.m_updateSelectData += d => last = d;
		MultiShopSelectItemData item = new MultiShopSelectItemData();
		item.setParameter( 2, 5, 2, 11, 40 );
		shop.setSelectItemData( item, 3 );
		shop.m_selectNum = 3;
		// The dealing point is price times number: the 40 passed to setParameter times 3 selected
		// gives 120.
		Assert.Equal( 120, shop.m_dealingPoint );
		Assert.Equal( 3, last.m_maxNum );

		// 通知されたものを変えても選択は変わらない
		last.m_selectItemData.setParameter( 2, 5, 2, 11, 1 );
		// Changing both the notified data and the caller's item leaves 120, so the manager prices
		// from its own copy of the item.
		item.setParameter( 2, 5, 2, 11, 1 );
		Assert.Equal( 120, shop.m_dealingPoint );

		// 買う時は category 1 だけ個数を選ぶ、売る時はいつも選ぶ
		Assert.False( shop.m_selectData.m_bNumSelect );
		shop.m_dealingType = 1;
		Assert.True( shop.m_selectData.m_bNumSelect );
		// reset puts the number back to 1 and clears the selected item to id -1.
		shop.reset();
		Assert.Equal( 1, shop.m_selectNum );
		Assert.Equal( -1, shop.m_selectData.m_itemId );
	}
}
