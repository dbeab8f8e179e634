/*
 * Network variant of ConditionManager. On the host, condition ids added, removed and newly near
 * their end during a frame go out once per control call through the multi creature manager's
 * m_cbMultiConditionUpdate; turn-end removals go out immediately. On a non-host, adding, removing,
 * action end and turn-end checks are skipped. There, updateSlaveCondition stores the given lists
 * into the base's added and removed fields and a near-end list. The next end check flags those
 * conditions to show their near-end state.
 */
using System.Collections;

public class MultiConditionManager : ConditionManager
{
	protected ArrayList _aMultiAddCondition ;
	protected ArrayList _aMultiRemoveCondition ;
	/// <summary>
	/// Filled only by updateSlaveCondition and emptied by the non-host end check.
	/// </summary>
	protected ArrayList _aMultiNearEndCondition = new ArrayList( );

	public MultiConditionManager(BattleMonster mons, ConditionFactory cf) : base(mons, cf)
	{
		_aMultiAddCondition = new ArrayList();
		_aMultiRemoveCondition = new ArrayList();
	}

	public override void release()
	{
		base.release();
	}
	
	public override void control(bool bPause, bool bEventMode)
	{
		base.control(bPause, bEventMode);
		// base.control runs on every peer; only the host goes on to report changes.
		if(!MultiNetworkManager.getInstance().m_bHost)		return;
		
		ArrayList aNearEnd = new ArrayList();
		// Near-end ids are gathered fresh each frame from conditions that hit that moment.
		foreach(int id in m_aCondition.Keys)
		{
			if(m_aCondition[id] == null)						continue;
			Condition condition = m_aCondition[id] as Condition;
			if(condition.m_bNearEndMoment)			aNearEnd.Add(id);
		}

		// The callback fires only when there is something to report.
		if(_aMultiAddCondition.Count > 0 || _aMultiRemoveCondition.Count > 0 || aNearEnd.Count > 0)
		{
			((MultiBattleMonster)_mons).m_multiCreatureManager.m_cbMultiConditionUpdate(_mons, _aMultiAddCondition, _aMultiRemoveCondition, aNearEnd) ;
		}

		// Fresh lists rather than Clear, so the lists given to the callback stay unchanged.
		_aMultiAddCondition = new ArrayList();
		_aMultiRemoveCondition = new ArrayList();
	}

	protected override ArrayList _endCheckCondition(bool bPause, bool bEventMode)
	{
		if(!MultiNetworkManager.getInstance().m_bHost)
		{
			// A non-host applies the near-end ids it was given and ends nothing itself, returning
			// an empty list.
			foreach(int id in _aMultiNearEndCondition)
			{
				if(m_aCondition[id] == null)							continue;
				((Condition)m_aCondition[id]).m_bDispNearEnd = true;
			}
			_aMultiNearEndCondition.Clear();
			return new ArrayList();
		}
		// The host queues removals found this frame for the next report.
		ArrayList aRemove = base._endCheckCondition(bPause, bEventMode);
		_aMultiRemoveCondition.AddRange(aRemove);
		return aRemove;
	}

	public override void addCondition(int conditionId)
	{
		if(!MultiNetworkManager.getInstance().m_bHost)		return;

		_aMultiAddCondition.Add(conditionId);
		base.addCondition(conditionId);
	}

	public override bool removeCondition(int conditionId)
	{
		bool bResult = false;
		if(!MultiNetworkManager.getInstance().m_bHost)		return bResult;

		bResult = base.removeCondition(conditionId);
		if(bResult)		_aMultiRemoveCondition.Add(conditionId);
		return bResult;
	}

	public override ArrayList endCheckConditionNextTurn()
	{
		// A non-host returns null, not an empty list.
		if(!MultiNetworkManager.getInstance().m_bHost)		return null;
		
		ArrayList aRemove = base.endCheckConditionNextTurn();
		// Turn-end removals are sent at once, without waiting for control.
		if(aRemove.Count > 0)	((MultiBattleMonster)_mons).m_multiCreatureManager.m_cbMultiConditionUpdate(_mons, null, aRemove, null);
		return aRemove;
	}

	public override void actionEnd()
	{
		if(!MultiNetworkManager.getInstance().m_bHost)		return;
		
		base.actionEnd();
	}

	public void updateSlaveCondition(ArrayList aAdd, ArrayList aRemove, ArrayList aNearEnd)
	{
		_aAddedConditionId = aAdd;
		_aRemovedConditionId = aRemove;
		_aMultiNearEndCondition = aNearEnd;
	}

	public	void	clearSlaveCondition()	{	_clearAllCondition();	}
}
