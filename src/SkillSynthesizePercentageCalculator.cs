/*
 * Computes skill-synthesis success percentages. calcPercentage adds the instructor's skill
 * percentage from getPercentage to the summed supporter percentages, and returns 0 until the
 * selection is complete. getPercentageList applies getPercentage to every skill of one monster in
 * slot order. Sums are rounded to two decimals at each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public static class SkillSynthesizePercentageCalculator
{
	private const int _ROUND_DIGIT = 2;
	

	public static float calcPercentage( SkillSynthesizeData data, SkillSynthesizeSelectMonsterStatus status, SkillSynthesizeBuff buff )
	{
		if ( status.m_bSelectCompleted )
		{
			List<float> list = new List<float>()
			{
				getPercentage( status.m_instructor, status.m_selectedSkill, data, buff ),
				_getPercentageFromSupporter( status, data )
			};

			float modifiedPercentage = list.Aggregate<float>( ( sum, per ) => { 
				sum += per; 
				return (float)Math.Round( sum, _ROUND_DIGIT ); 
			});

			// Adding 0.09 and truncating to one decimal lifts the hundredths to the next tenth.
			// For example, 32.54 becomes 32.63, then 326.3, then 326, giving 32.6.
			modifiedPercentage += 0.09f;
			modifiedPercentage = (int)( modifiedPercentage * 10 ) / (float)10;
			return modifiedPercentage;
		}

		return 0.0f;
	}

	public static List<float> getPercentageList( ProfileMonster profMonster, SkillSynthesizeData data, SkillSynthesizeBuff buff )
	{
		return profMonster.getAllSkillOrderbySlot( true ).Select( skill => getPercentage( profMonster, skill, data, buff ) ).ToList();
	}

	public static float getPercentage( ProfileMonster instructorMonster, ProfileMonsterSkill skill, SkillSynthesizeData data, SkillSynthesizeBuff buff )
	{
		// -1 marks a slot with no skill, so getPercentageList still returns one entry per slot.
		if ( skill.m_bNothingSkill )
		{
			return -1.0f;
		}

		float per = data.m_paramTable.getPercentage( skill );
		// The table percentage is multiplied by the couple count plus one, capped at the effective
		// limit plus one. With base 10, m_numCouple 2 and m_effectiveCoupleNum 1, this gives
		// min(3, 2) = 2 and a result of 20; a campaign +5 and a team +3 then give 28.
		per = (float)Math.Round( per * (float)Mathf.Min( instructorMonster.m_numCouple + 1, data.m_effectiveCoupleNum + 1 ), _ROUND_DIGIT );

		if ( buff.m_bHasBuffCampain )
		{
			per += buff.m_campaignAddVal;
		}

		if ( buff.m_bHasBuffTeam )
		{
			per += buff.m_teamAddVal;
		}

		return (float)Math.Round( per, _ROUND_DIGIT );
	}

	private static float _getPercentageFromSupporter( SkillSynthesizeSelectMonsterStatus status, SkillSynthesizeData data )
	{
		// The early return also keeps the unseeded Aggregate away from an empty list, where it
		// could not run.
		if ( status == null || status.m_aSupporter == null || status.m_aSupporter.Count == 0 ) {
			return 0.0f;
		}

		List<ProfileMonster> supporterList = status.m_aSupporter;
		float per = supporterList
			.Select( p => data.getSupporterPercentage( p ) )
			.Aggregate<float>( ( sum, per_ ) => { 
				sum += per_;
				return (float)Math.Round( sum, _ROUND_DIGIT );
			});
		
		return per;
	}
}
