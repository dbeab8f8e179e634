/*
 * Builds jumping costs from profile tables and checks that AreaJumpingCost.getJumpingCost picks
 * the entry whose from and to ids match the asked direction. It returns the wing count by default,
 * the gem count when the fourth argument is true, and -1 when no entry matches.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

namespace Tests.Map
{
	public class AreaJumpingCostTests
	{
		private static AreaJumpingCost Cost(int from, int to, int wing, int gem)
		{
			AreaJumpingCost cost = new AreaJumpingCost();
			cost.setProfile(new Hashtable { { "fromId", from }, { "toId", to }, { "wingNum", wing }, { "gem", gem } });
			return cost;
		}

		[Fact]
		public void JumpingCostIsTakenForTheDirectionAsked()
		{
			// The two entries join the same camps in opposite directions with different prices, so
			// a lookup that ignored direction would return 4 for (3, 5).
			List<AreaJumpingCost> list = new List<AreaJumpingCost> { Cost(3, 5, 2, 30), Cost(5, 3, 4, 50) };
			Assert.Equal(2, AreaJumpingCost.getJumpingCost(list, 3, 5));
			Assert.Equal(30, AreaJumpingCost.getJumpingCost(list, 3, 5, true));
			Assert.Equal(4, AreaJumpingCost.getJumpingCost(list, 5, 3));
			Assert.Equal(-1, AreaJumpingCost.getJumpingCost(list, 3, 6));
		}
	}
}
