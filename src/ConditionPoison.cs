/*
 * Damage-over-time condition for ids 1 and 2. It owns a CalcDamageConditionPoison, and each time
 * the base repeat timer fires, it passes in the monster and itself, then applies the result
 * through addDamagePoison.
 */
using UnityEngine;

// 毒系のコンディション
public class ConditionPoison : Condition
{
	public ConditionPoison(ConditionManager manager, int conditionId) : base(manager, conditionId)
	{
		AsSoundManager.getInstance().playSe(162);
		_calcDmgObj = new CalcDamageConditionPoison();
	}

	public override void		release()
	{
		if (_calcDmgObj != null) {
			_calcDmgObj.release();
		}
		_calcDmgObj = null;
		base.release();
	}

	protected override void	_procRepeat()
	{
		( _calcDmgObj as CalcDamageConditionPoison).setParamCondition(_manager.m_mons, this);

		DamageInfo dmgInfo = _calcDmgObj.calcDamage();
		_manager.m_mons.addDamagePoison(dmgInfo);
	}

	protected CalcDamageConditionPoison _calcDmgObj;
}
