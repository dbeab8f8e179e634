/*
 * Turns a NetResult from a skill-synthesis request into a typed answer.
 * SkillSynthesizeNetResultStructure reads each known key of result.data once in its constructor
 * and keeps defaults where a value is null. SkillSynthesizeNetTaskResolver.resolve then classifies
 * it: any false validity flag yields a warning, and otherwise bResult chooses success or failure.
 * The helper extension maps the chosen Answer to a message id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SkillSynthesizeNetTaskResolver
{
	public SkillSynthesizeNetTaskResolver()
	{
	}

	public SkillSynthesizeNetTaskResolveAnswer resolve( NetResult result )
	{
		SkillSynthesizeNetResultStructure answerData = new SkillSynthesizeNetResultStructure( result );

		SkillSynthesizeNetTaskResolveAnswer enhanceNetResolveAnswer = new SkillSynthesizeNetTaskResolveAnswer();
		enhanceNetResolveAnswer.m_data = answerData;

		// Invalid data takes precedence over bResult, so a true bResult with coupleMax flagged
		// invalid still gives Warning with ProbabilityChanged. resolve itself never produces
		// Result.Error or Answer.CriticalError.
		if ( answerData.m_bHasDataInvalid )
		{
			enhanceNetResolveAnswer.m_result = SkillSynthesizeNetTaskResolveAnswer.Result.Warning;
			enhanceNetResolveAnswer.m_answer = SkillSynthesizeNetTaskResolveAnswer.Answer.ProbabilityChanged;
			return enhanceNetResolveAnswer;
		}
		
		enhanceNetResolveAnswer.m_result = SkillSynthesizeNetTaskResolveAnswer.Result.Normal;

		if ( answerData.m_bResult ) {
			enhanceNetResolveAnswer.m_answer = SkillSynthesizeNetTaskResolveAnswer.Answer.Success;
		} else {
			enhanceNetResolveAnswer.m_answer = SkillSynthesizeNetTaskResolveAnswer.Answer.Failed;
		}

		return enhanceNetResolveAnswer;
	}
}

public class SkillSynthesizeNetTaskResolveAnswer
{
	public SkillSynthesizeNetTaskResolveAnswer(){}

	public Result m_result { get; set; }
	public Answer m_answer { get; set; }

	public SkillSynthesizeNetResultStructure m_data { get; set; }

	public enum Answer
	{
		CriticalError,
		Success,
		Failed,
		ProbabilityChanged
	}

	public enum Result
	{
		Error,
		Normal,
		Warning
	}
}
public static class SkillSynthesizeNetTaskResolveAnswerHelper
{
	/// <summary>
	/// Failed maps to 2598, Success to 2599 and ProbabilityChanged to 2597. CriticalError and any
	/// other value fall back to -1.
	/// </summary>
	public static int getMessageId( this SkillSynthesizeNetTaskResolveAnswer.Answer answer )
	{
		switch( answer )
		{
		case SkillSynthesizeNetTaskResolveAnswer.Answer.Failed:
			return 2598;
		case SkillSynthesizeNetTaskResolveAnswer.Answer.Success:
			return 2599;
		case SkillSynthesizeNetTaskResolveAnswer.Answer.ProbabilityChanged:
			return 2597;
		default:
			return -1;
		}
	}
}
public class SkillSynthesizeNetResultStructure
{
	public SkillSynthesizeNetResultStructure( NetResult result )
	{
		m_netResult = result;

		// A null value for a key leaves the matching property at its default: false, 0 or null.
		if ( result.data[ "bResult" ] != null ) {
			m_bResult = AScomp.toBoolean( result.data[ "bResult" ] );
		}

		if ( result.data[ "monster" ] != null ) {
			// The as cast gives null when the value is not a Hashtable, so m_updatedMonsterHash
			// can be null even when the key is present.
			m_updatedMonsterHash = ( result.data[ "monster" ] as Hashtable );
		}

		ArrayList offedArray = new ArrayList();
		if ( result.data[ "aEquip" ] != null) {
			offedArray = result.data[ "aEquip" ] as ArrayList;
		}

		// OfType<int> keeps only boxed int entries and the filter drops -1, so [3, -1, 7] becomes
		// [3, 7]. An absent key yields an empty list.
		m_aEquipOffed = offedArray.OfType<int>().Where( p => p != -1).ToList();

		// valid false = immortal error.
		// -> don't use probably.
		// valid empty or null = not have update data.
		// -> don't do anything.
		// valid ui_id = update ui_id val.

		m_bEventAddValValid = true;
		// Each validity flag starts true and is overwritten only when its key has a value, so a
		// response without the flag counts as valid.
		if ( result.data[ "bEventAddValValid" ] != null ) {
			m_bEventAddValValid = AScomp.toBoolean( result.data[ "bEventAddValValid" ] );
		}

		if ( result.data[ "eventAddVal" ] != null ) {
			m_eventAddVal = AScomp.toFloat( result.data[ "eventAddVal" ] );
		}

		m_bTeamAddValValid = true;
		if ( result.data[ "bTeamAddValValid" ] != null ) {
			m_bTeamAddValValid = AScomp.toBoolean( result.data[ "bTeamAddValValid" ] );
		}

		if ( result.data[ "teamAddVal" ] != null ) {
			m_teamAddVal = AScomp.toFloat( result.data[ "teamAddVal" ] );
		}

		m_bSynthesizeParamValid = true;
		if ( result.data[ "bSynthesizeParamValid" ] != null ) {
			m_bSynthesizeParamValid = AScomp.toBoolean( result.data[ "bSynthesizeParamValid" ] );
		}

		if ( result.data[ "aSkillSynthesizeParam" ] != null ) {
			m_aSkillSynthesizeParam = result.data[ "aSkillSynthesizeParam" ] as ArrayList;
		}

		if ( result.data[ "aSupportParam" ] != null ) {
			m_aSupportParam = result.data[ "aSupportParam" ] as ArrayList;
		}
		

		m_bCoupleMaxValid = true;
		if ( result.data[ "bCoupleMaxValid" ] != null ) {
			m_bCoupleMaxValid = AScomp.toBoolean( result.data[ "bCoupleMaxValid" ] );
		}

		if ( result.data[ "coupleMax" ] != null ) {
			m_coupleMax = AScomp.toInt( result.data[ "coupleMax" ] );
		}
	}

	public NetResult m_netResult { get; private set; }
	public bool m_bResult { get; private set; }
	public Hashtable m_updatedMonsterHash { get; private set; }
	public List<int> m_aEquipOffed { get; private set; }

	public bool m_bEventAddValValid { get; private set; }
	public float m_eventAddVal { get; private set; }

	public bool m_bTeamAddValValid { get; private set; }
	public float m_teamAddVal { get; private set; }

	public bool m_bSynthesizeParamValid { get; private set; }
	public ArrayList m_aSupportParam { get; private set; }
	public ArrayList m_aSkillSynthesizeParam { get; private set; }

	public bool m_bCoupleMaxValid { get; private set; }
	public int m_coupleMax { get; private set; }

	/// <summary>
	/// This is true when any of the four flags is false. Because absent flags count as valid, a
	/// response carrying none of them is never invalid.
	/// </summary>
	public bool m_bHasDataInvalid
	{
		get
		{
			return !( m_bSynthesizeParamValid && m_bTeamAddValValid && m_bEventAddValValid && m_bCoupleMaxValid );
		}
	}
}
