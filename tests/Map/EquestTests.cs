/*
 * Feeds the EquestManager singleton quest tables shaped like server replies, then checks which
 * quests are accepted, found by place and counted as finished. Both tests call initialize first,
 * so neither depends on quests left by the other.
 */
using System.Collections;
using Xunit;

namespace Tests.Map
{
	[Collection("engine")]
	public class EquestTests
	{
		/// <summary>
		/// Builds a quest with one phase at place 1002, whose questNo equals its id and whose title
		/// is "t" followed by the id.
		/// </summary>
		private static Hashtable Quest(int id, int state, int progress, Hashtable attain)
		{
			return new Hashtable {
				{ "id", id }, { "state", state }, { "phase", 0 }, { "progress", progress },
				{ "data", new Hashtable { { "questNo", id }, { "type", 0 }, { "placeId", 1002 },
					{ "aPhase", new ArrayList { new Hashtable { { "title", "t" + id }, { "message", "m" }, { "attain", attain } } } } } },
			};
		}

		private static Hashtable Hunt(int num)
		{
			// A hunt goal for monster 9 between bases 1 and 2 of world 0, area 0; num is the count
			// needed.
			return new Hashtable { { "type", EquestAttainData.ATTAIN_TYPE_HUNT }, { "monsId", 9 }, { "num", num }, { "world", 0 }, { "area", 0 }, { "fromBase", 1 }, { "toBase", 2 } };
		}

		[Fact]
		public void QuestAcceptedOnTheMapIsClearedByTheJourneyThatHuntsItsMonsters()
		{
			EquestManager manager = EquestManager.getInstance();
			manager.initialize();
			// 翼の移動の返事で届く受諾中のクエスト (NetTaskWingMove.receive と同じ)
			manager.resetClearFlag();
			manager.updateAcceptEquest(Quest(1, (int)Equest.STATE.eSTATE_UNDER_PROGRESS, 0, Hunt(3)));
			manager.updateAcceptEquest(Quest(2, (int)Equest.STATE.eSTATE_UNDER_PROGRESS, 0, new Hashtable { { "type", EquestAttainData.ATTAIN_TYPE_MOVE }, { "placeId", 2 } }));
			Assert.Equal("t1", manager.findEquest(1).m_currentPhaseData.m_title);
			// The hunt and the move quest are both still uncleared.
			Assert.Equal(2, manager.getEquestNoneClearNum());
			Assert.Single(manager.getAcceptHuntQuest(new PlaceSpec(0, 0, 1)));
			Assert.Single(manager.getAcceptMoveQuest(new PlaceSpec(0, 0, 1)));
			Assert.Empty(manager.getFinishedEquestAry());

			// The journey's reply reaches the hunt's number: the quest is among the finished ones.
			NetTaskJourneyEnd journeyEnd = new NetTaskJourneyEnd(null, new Hashtable());
			Assert.True(journeyEnd.receive(new NetResult(0, new Hashtable {
				{ "aQuestInfo", new ArrayList { Quest(1, (int)Equest.STATE.eSTATE_UNDER_PROGRESS, 3, Hunt(3)) } },
			})));
			// The finished list holds the same object that findEquest returns.
			Assert.Equal(new ArrayList { manager.findEquest(1) }, manager.getFinishedEquestAry());

			// resetClearFlag empties the finished list again.
			manager.resetClearFlag();
			Assert.Empty(manager.getFinishedEquestAry());
		}

		[Fact]
		public void HuntShortOfItsNumberDoesNotClear()
		{
			EquestManager manager = EquestManager.getInstance();
			manager.initialize();
			manager.updateAcceptEquest(Quest(1, (int)Equest.STATE.eSTATE_UNDER_PROGRESS, 0, Hunt(3)));
			// Progress 2 of 3 does not clear the quest.
			Assert.False(manager.checkEQuestAttainHunt(Quest(1, (int)Equest.STATE.eSTATE_UNDER_PROGRESS, 2, Hunt(3))));
			// Quest 7 was never accepted, so even progress 9 does not clear it.
			Assert.False(manager.checkEQuestAttainHunt(Quest(7, (int)Equest.STATE.eSTATE_UNDER_PROGRESS, 9, Hunt(3))));
		}
	}
}
