/*
 * Repeating condition for id 19 that owns a CalcDamageConditionRehoimi. On each repeat tick it
 * computes a DamageInfo and applies it through addDamage, passing the monster itself as the first
 * argument.
 */
using UnityEngine;


public class ConditionRehoimi : Condition {
	public ConditionRehoimi (ConditionManager manager, int conditionId) : base( manager, conditionId)
	{
		AsSoundManager.getInstance().playSe(38);	// バイオ
		_calcDmgObj = new CalcDamageConditionRehoimi();
	}

	public override void	release()
	{
		if (_calcDmgObj != null) {
			_calcDmgObj.release();
		}
		_calcDmgObj = null;
		base.release();
	}

	protected override void	_procRepeat()
	{
		( _calcDmgObj as CalcDamageConditionRehoimi).setParamCondition(_manager.m_mons, this);
		
		DamageInfo dmgInfo = _calcDmgObj.calcDamage();
		_manager.m_mons.addDamage(_manager.m_mons, dmgInfo, 0);
	}

	protected CalcDamageConditionRehoimi _calcDmgObj;
}
