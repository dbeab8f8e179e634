/*
 * Adds a condition when an attack lands. Each execute path first raises the hit-timing display.
 * checkAddCondition checks whether the trait may run and stores the success-check result, and
 * callNotify fires the trait only when that stored result is 0 and the battle is not a simulation.
 * Subclasses can override the MP-absorb and extension flags, which default to off.
 */
using UnityEngine;
using System.Collections;


public class TraitAttackCondition : TraitBase
{
	protected int _checkSuccessResult;

	public TraitAttackCondition( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
		_classType = TRAIT_TYPE_ATTACK_CONDITION;
		// -1 means no check has run yet, so callNotify does nothing until checkAddCondition stores
		// a result.
		_checkSuccessResult = -1;
	}

	public override void release()
	{
		base.release();
	}

	public override Hashtable execute( bool bCreateHash = false )
	{
		notifyHitTiming();

		return base.execute( bCreateHash );
	}

	public override void executeParam( Hashtable info )
	{
		notifyHitTiming();

		base.executeParam( info );
	}

	protected virtual bool _checkExecuteCondition()
	{
		if (_param.m_aConditionId.Count == 0)
		{
			return false;
		}

		return true;
	}
	
	public virtual int checkAddCondition(BattleMonster targetMons, bool bReflect=false)
	{
		if (!_checkExecute())
		{
			// Returning 1 keeps callers on the failure path, since only 0 counts as success.
			return 1;
		}

		_checkSuccessCondition(targetMons, bReflect);
		return _checkSuccessCondition(targetMons, bReflect);
	}

	protected override int _checkSuccessCondition( BattleMonster targetMons, bool bReflect = false )
	{
		_checkSuccessResult = base._checkSuccessCondition(targetMons, bReflect);
		_bSuccess = (_checkSuccessResult == 0);

		return _checkSuccessResult;
	}

	public void callNotify()
	{
		if (_checkSuccessResult == 0)
		{
			if (!_mons.m_manager.m_battleParam.m_bCalcSimulate)
			{
                _mons.executeTrait( m_id, _mons.m_uniqId );
			}
		}
	}

	/** ザキ追加効果あり*/
	public virtual bool m_bExtendZaki
	{
		get { return false; }
	}

	/// <summary>
	/// MP吸収量計算.
	/// </summary>
	/// <returns></returns>
	/// <param name="actionMons">Action mons.</param>
	/// <param name="targetMons">Target mons.</param>
	public virtual int calcAbsorbMp( BattleMonster actionMons, BattleMonster targetMons )
	{
		return 0;
	}

	public virtual bool m_bExtendMahotora
	{
		get { return false; }
	}
}
