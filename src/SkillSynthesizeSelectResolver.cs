/*
 * Checks the monsters chosen for consumption against the team's starting members.
 * resolveSelectConsume counts the starting-party members and the monsters above rank 5 in that
 * list. It then sets at most one error or one warning on a fresh SkillSynthesizeResolverAnswer,
 * whose enums start at NONE. The helper extensions map each error or warning to a message id.
 */
using System.Collections.Generic;
using System.Linq;


public class SkillSynthesizeSelectResolver
{
	public SkillSynthesizeSelectResolver()
	{
	}

	// 消費素材をエラーチェック
	public SkillSynthesizeResolverAnswer resolveSelectConsume( SkillSynthesizeEditData editData, List<ProfileMonster> aConsumeMonster )
	{
		SkillSynthesizeResolverAnswer answer = new SkillSynthesizeResolverAnswer();

		int numStartingMemInMaterial  = aConsumeMonster
			.Count( p => p.m_bCarriageParty );

		int numHighRankInMaterial = aConsumeMonster
			.Count( p => p.m_rank > 5 );

		// It is an error when the material holds at least as many starting members as are alive.
		// For example, 3 starting members with 1 dead leaves 2 alive, so consuming 2 gives
		// NO_STARTING_MEMBER_WITH_DEAD. With no living starting member, even an empty list gives
		// an error, since 0 >= 0.
		if ( numStartingMemInMaterial >= ( editData.m_numStartingMember - editData.m_numStartingMemberDead ) ) {
			if ( editData.m_numStartingMemberDead > 0 ) {
				answer.m_error = SkillSynthesizeResolverAnswer.SkillSynthesizeMessageError.NO_STARTING_MEMBER_WITH_DEAD;
			} else {
				answer.m_error = SkillSynthesizeResolverAnswer.SkillSynthesizeMessageError.NO_STARTING_MEMBER;
			}
		} else if ( numStartingMemInMaterial > 0 ) {
			// The high-rank count covers all material, not only the starting members. So one
			// starting member plus any other monster above rank 5 gives
			// SELECT_HIGH_STARTING_MEMBER.
			if ( numHighRankInMaterial > 0 ) {
				answer.m_warning = SkillSynthesizeResolverAnswer.SkillSynthesizeMessageWarning.SELECT_HIGH_STARTING_MEMBER;
			} else {
				answer.m_warning = SkillSynthesizeResolverAnswer.SkillSynthesizeMessageWarning.SELECT_STATING_MEMBER;
			}
		} else if ( numHighRankInMaterial > 0 ) {
			answer.m_warning = SkillSynthesizeResolverAnswer.SkillSynthesizeMessageWarning.SELECT_HIGH_RANK_MEMBER;
		}

		return answer;
	}
}

public class SkillSynthesizeResolverAnswer
{
	public SkillSynthesizeResolverAnswer(){}

	public bool m_bHasErrorOrWarning
	{
		get { return m_bError || m_bWarning;}
	}

	public bool m_bError
	{
		// NONE is the first member, so a new answer reports no error until m_error is assigned.
		get { return !( m_error == SkillSynthesizeResolverAnswer.SkillSynthesizeMessageError.NONE );}
	}

	public bool m_bWarning
	{
		get { return !( m_warning == SkillSynthesizeResolverAnswer.SkillSynthesizeMessageWarning.NONE );}
	}

	public SkillSynthesizeResolverAnswer.SkillSynthesizeMessageError m_error { get; set; }
	public SkillSynthesizeResolverAnswer.SkillSynthesizeMessageWarning m_warning { get; set; }
	
	public enum SkillSynthesizeMessageError
	{
		NONE,
		NO_STARTING_MEMBER,
		NO_STARTING_MEMBER_WITH_DEAD,
	}

	public enum SkillSynthesizeMessageWarning
	{
		NONE,
		SELECT_STATING_MEMBER,
		SELECT_HIGH_RANK_MEMBER,
		SELECT_HIGH_STARTING_MEMBER
	}
}

public static class SkillSynthesizeMessageDefineHelper
{
	/// <summary>
	/// NONE and any other value map to -1.
	/// </summary>
	public static int getMessageId( this SkillSynthesizeResolverAnswer.SkillSynthesizeMessageError error )
	{
		switch( error )
		{
		case SkillSynthesizeResolverAnswer.SkillSynthesizeMessageError.NO_STARTING_MEMBER:
			return 2594;
		case SkillSynthesizeResolverAnswer.SkillSynthesizeMessageError.NO_STARTING_MEMBER_WITH_DEAD:
			return 2595;
		default:
			return -1;
		}
	}

	public static int getMessageId( this SkillSynthesizeResolverAnswer.SkillSynthesizeMessageWarning error )
	{
		switch( error )
		{
		case SkillSynthesizeResolverAnswer.SkillSynthesizeMessageWarning.SELECT_STATING_MEMBER:
			return 2591;
		case SkillSynthesizeResolverAnswer.SkillSynthesizeMessageWarning.SELECT_HIGH_RANK_MEMBER:
			return 2592;
		case SkillSynthesizeResolverAnswer.SkillSynthesizeMessageWarning.SELECT_HIGH_STARTING_MEMBER:
			return 2593;
		default:
			return -1;
		}
	}
}
