using UnityEngine;

/// <summary>
/// 状態異常に関わる特性
/// </summary>
public class TraitConditionMaster : TraitBase
{
	/** ボーナス確率 追加*/
	protected float _bonusProb;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="TraitConditionMaster"/> class.
	/// </summary>
	/// <param name="skillId">Skill identifier.</param>
	/// <param name="mons">Mons.</param>
	public TraitConditionMaster( int skillId, BattleMonster mons ) : base( skillId, mons )
                {
		_bonusProb = 0f;
	    	}
	
	/// <summary>
	/// アクション完了時
	/// </summary>
	public override void actionEnd()
	{
		// Cleared at action end so a bonus triggered in one action cannot show its notice in a
		// later one.
		_bSuccess = false;
	}

	/// <summary>
	/// 実行するかどうか検査
	/// </summary>
	/// <returns><c>true</c>, execute can be checked, <c>false</c> otherwise.</returns>
	protected bool _checkTraitExecute(int resistId)
	{
		if (!_checkExecute())
		{
			return false;
		}
		
		// -1 means no resist was chosen; otherwise the resist must be listed in the trait's
		// m_aResist.
		if (resistId != -1
		    && AScomp.indexOf( _param.m_aResist, resistId ) != -1 )
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 状態異常付与率が発動する
	/// </summary>
	/// <returns>付与率ボーナス</returns>
	/// <param name="resistId">選択された属性耐性</param>
	public override float calcAddConditionBonusByResistId(int resistId)
	{
		if (!_checkTraitExecute(resistId))
		{
			return 0f;
		}

		// The trait is executed only in real battles, but the bonus is still returned during
		// simulation so the result matches.
		if (!_mons.m_manager.m_battleParam.m_bCalcSimulate)
		{
            _mons.executeTrait( m_id, _mons.m_uniqId );
		}
	
		return _calcBonusProb();
	}

	/// <summary>
	/// ボーナス値計算
	/// </summary>
	/// <returns>The bonus prob.</returns>
	protected float _calcBonusProb()
	{
		// The draw is in hundredths; e.g. m_damage 10 and m_damageMaxNumber 20 draw 1000 to 2000,
		// giving a bonus of 10 to 20.
		_bonusProb = ZnRandom.globalInstance().getRange16((float)(m_param.m_damage * 100), m_param.m_damageMaxNumber * 100f) / 100;
		
		return _bonusProb;
	}
	
	/// <summary>
	/// 技成功
	/// </summary>
	/// <param name="param">Param.</param>
	public override void doSkillHit(AbilityParam param)
	{
		_doHit();
	}

	/// <summary>
	/// 攻撃成功
	/// </summary>
	public override void doAttackHit()
	{
		_doHit();
	}

	private void _doHit()
	{
		// Notices show only once per success; _bSuccess is cleared afterwards so a second hit in
		// the same action stays silent.
		if (_bSuccess)
		{
			notifyStartTiming();
			notifyHitTiming();
		}
		
		//一度発動したら無効
		_bSuccess = false;
	}
}
