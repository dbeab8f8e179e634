using System.Collections;
using Xunit;

// The team board's rules as the board reply (NetTaskTeamBoardList) and the board rows
// (TeamMemberBoardScrollItem) use them: messages in index order, one per index, and the ranks; and
// the team entry of the login reply (ProfileTeamInfo.setProfile), which the board button follows.
public class TeamBoardRuleTests
{
	private static Hashtable _message(uint low, string text)
	{
		return new Hashtable { { "index", new Hashtable { { "low", low }, { "high", 0u } } }, { "message", text } };
	}

	[Fact]
	public void board_keeps_messages_in_index_order_and_the_newest_is_asked_after()
	{
		ProfileTeamInfo team = new ProfileTeamInfo();
		team.addBoardMessage(new ArrayList { _message(5, "b"), _message(2, "a") });
		// 同じインデックスは置き換え
		team.addBoardMessage(new ArrayList { _message(5, "b2") });
		Assert.Equal(new[] { "a", "b2" }, team.m_aBoardMessage.ConvertAll(m => m.m_message).ToArray());
		Assert.True(team.getLaseMessageIndex() == team.m_aBoardMessage[1].m_index);
		Assert.True(team.getStartMessageIndex() == team.m_aBoardMessage[0].m_index);
		team.removeBoardMessage();
		Assert.False(team.m_bBoardReceived);
	}

	[Fact]
	public void leader_outranks_sub_leader_who_outranks_a_member_on_the_board()
	{
		ProfileTeamInfo team = new ProfileTeamInfo();
		team.setProfile(new Hashtable { { "teamId", "T1" }, { "leaderInquiryId", 10u }, { "aSubLeaderInquiryId", new ArrayList { 11u } } });
		Assert.True(team.m_bTeamJoined);
		Assert.True(team.getLeaderAuthInBBS(10) > team.getLeaderAuthInBBS(11));
		Assert.True(team.getLeaderAuthInBBS(11) > team.getLeaderAuthInBBS(12));
	}

	[Fact]
	public void team_entry_with_no_team_leaves_the_team_held_before_and_tells_the_join_listeners()
	{
		ProfileTeamInfo team = new ProfileTeamInfo();
		System.Collections.Generic.List<bool> told = new System.Collections.Generic.List<bool>();
		team.addJoinStatusCallback(told.Add);
		team.setProfile(new Hashtable { { "teamId", "T1" } });
		team.setProfile(new Hashtable { { "teamId", "" } });
		Assert.False(team.m_bTeamJoined);
		Assert.Equal(new[] { true, false }, told);
	}
}
