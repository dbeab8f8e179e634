/*
 * Wraps a SkillSynthesizeDirectBase that plays the synthesis direction on its own sprite under the
 * given parent. Events from the direct base are relayed out through this class's events. Its
 * result query is answered from whatever answer setAnswer stored. Control, skip, zoom and
 * monster-icon calls are forwarded. notify swaps the status that monsterIn passes on. release
 * unsubscribes every handler, then releases the direct base and detaches the sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;


public class SkillSynthesizePerformanceInstruction
	: ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>
	, ISkillSynthesizePerformance
{
	/// <summary>
	/// The empty default handlers let these relays run with no subscriber.
	/// </summary>
	public event System.Action m_endTelopEnded = () => {};
	public event System.Action m_monsterSetupEnded = () => {};
	public event System.Action m_directCompleted = () => {};

	private SkillSynthesizeDirectBase _directBase;
	private SkillSynthesizeNetTaskResolveAnswer _answer;

	private DisplayObjectContainer _parent;
	private Sprite _directSpr;

	private SkillSynthesizeSelectMonsterStatus _model;

	public SkillSynthesizePerformanceInstruction(
		  DisplayObjectContainer parent
		, SkillSynthesizeSelectMonsterStatus model
		, DisplayObjectContainer baseMc
		) {

		_parent = parent;
		_model = model;

		_directSpr = new Sprite();
		_parent.addChild( _directSpr );

		_directBase = new SkillSynthesizeDirectBase( _directSpr, baseMc );
		_directBase.m_monsterSetupEnded += _monsterSetupEnded;
		// The direct base's m_endTelopStarted is relayed as m_endTelopEnded.
		_directBase.m_endTelopStarted += _endTelopEnded;
		_directBase.m_directEnded += _onPerformEnded;
		_directBase.m_reciveResult += _reciveResult;
		_directBase.m_directCompleted += _directCompleted;
	}

	public event System.Action m_performEnded;
	private void _onPerformEnded(){ m_performEnded(); }

	private void _endTelopEnded() {
		m_endTelopEnded();
	}

	private void _monsterSetupEnded() {
		m_monsterSetupEnded();
	}

	private void _directCompleted() {
		m_directCompleted();
	}

	/// <summary>
	/// Returns true only when an answer has been set and it is Success. Before setAnswer, and for
	/// Failed or ProbabilityChanged, the direct base receives false.
	/// </summary>
	private bool _reciveResult() {

		return ( _answer != null ) ? ( _answer.m_answer == SkillSynthesizeNetTaskResolveAnswer.Answer.Success ) : false;
	}

	//_directBaseに委譲
	public void start()
	{
		_directBase.startDirect();
	}

	public void resetMonsterIcon()
	{
		_directBase.resetMonsterIcon();
	}

	public void monsterIn()
	{
		_directBase.startMonsterIn( _model );
	}

	public void skip()
	{
		_directBase.skip();
	}

	public void closeEndTelop()
	{
		_directBase.closeEndTelop();
	}

	public void zoomOut()
	{
		_directBase.zoomOut();
	}

	public void release()
	{
		m_performEnded = null;
		m_endTelopEnded = null;
		m_monsterSetupEnded = null;
		m_directCompleted = null;

		// Handlers are removed from _directBase before it is released, so none of its later events
		// reach this object.
		if ( _directBase != null ) {
			_directBase.m_monsterSetupEnded -= _monsterSetupEnded;
			_directBase.m_endTelopStarted -= _endTelopEnded;
			_directBase.m_directEnded -= _onPerformEnded;
			_directBase.m_reciveResult -= _reciveResult;
			_directBase.m_directCompleted -= _directCompleted;
			_directBase.release();
		}
		_directBase = null;

		_directSpr = _directSpr.removeParent();
	}

	public void control()
	{
		if ( _directBase != null )
		{
			_directBase.control();
		}
	}

	public void notify( SkillSynthesizeSelectMonsterStatus t )
	{
		_model = t;
	}

	public void setAnswer( SkillSynthesizeNetTaskResolveAnswer answer )
	{
		_answer = answer;
	}

	public void lockMonsterRemoveIcon()
	{
		if ( _directBase != null ) {
			_directBase.lockMonsterRemoveIcon();
		}
	}

	public void verifySupporter( List<ProfileMonster> aNesSupporter )
	{
		if ( _directBase != null ) {
			_directBase.verifySupporters( aNesSupporter );
		}
	}
}
