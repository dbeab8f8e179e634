/*
 * Runs a delayed counterattack after its holder is defeated. checkExecute rolls only while _frame
 * is -1, and start then records the excess damage and sets _frame to 0. checkDamageStart adds
 * elapsed frames and turns true once _frame reaches _WAIT_FRAME, until damageStart sets _bDamaged
 * and, when asked to, hits every living rival through CalcDamageTraitSaigonoagaki. battleStart
 * puts _frame back to -1 so the trait can fire again.
 */
using System.Collections;

/// <summary>
/// 最後のアガキ：倒された時に抽選に当たると、少し間をおいて相手全員に倒された時の超過ダメージを
/// もとにしたダメージ(CalcDamageTraitSaigonoagaki)を与える特性。
/// </summary>
public class TraitSaigonoagaki : TraitBase
{
	protected static readonly int _WAIT_FRAME = ASutil.Calc15FrameRateTo(15);	// 発動までの間
	protected int _frame = -1;
	protected int _damagePoint;
	protected bool _bDamaged;

	public TraitSaigonoagaki(int skillId, BattleMonster mons) : base(skillId, mons)
	{
		_executeType = _EXECUTE_TYPE_DEAD;
	}

	protected override void _createCalcDamageObj()
	{
		_calcDmgObj = new CalcDamageTraitSaigonoagaki();
	}

	public override void battleStart()
	{
		_frame = -1;
		_bDamaged = false;
		base.battleStart();
	}

	public bool checkExecute(DamageInfo dmg)
	{
		return _frame < 0 && _checkExecute();
	}

	// 発動開始：超過ダメージをダメージの元にする
	public bool start(int overDamage)
	{
		if (_frame >= 0) {
			return false;
		}
		_frame = 0;
		_bDamaged = false;
		// A defeat with no excess still stores 1: overDamage -5 or 0 gives _damagePoint 1.
		_damagePoint = overDamage > 0 ? overDamage : 1;
		startEffect();
		return true;
	}

	public void startEffect()
	{
		notifyStartTiming();
	}

	public bool checkDamageStart()
	{
		if (_frame < 0 || _bDamaged) {
			return false;
		}
		_frame += ASutil.GetProgressFrame();
		return _frame >= _WAIT_FRAME;
	}

	public void damageStart(bool bDamage)
	{
		_bDamaged = true;
		notifyHitTiming();
		// Hit timing is notified even when bDamage is false; only the damage is skipped.
		if (!bDamage) {
			return;
		}
		CalcDamageTraitSaigonoagaki calc = _calcDmgObj as CalcDamageTraitSaigonoagaki;
		foreach (BattleMonster target in _mons.m_manager.getAliveMonsters(_mons.m_rivalDivision)) {
			calc.setParamTraitSaigonoagaki(_mons, target, this, _damagePoint);
			DamageInfo dmg = calc.calcDamage();
			target.addDamage(_mons, dmg, 0, false, false, (int)Const.AbilityHierarchy.TRAIT, 1, true, false, false);
		}
	}

	// 発動した(倒された時に抽選に当たった)
	public bool isStart()
	{
		return _frame >= 0;
	}

	// 発動中(まだダメージを与えていない)
	public bool isExecute()
	{
		return _frame >= 0 && !_bDamaged;
	}
}
