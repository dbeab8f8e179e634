/*
 * Lets a monster act again right away, at most once per reset cycle. execDouble checks the trait
 * and counts the attempt. On success it removes the monster's delay through the AI manager and
 * notifies the timings. _traitDoubleCount is shared with getRestCount and goes back to 0 on
 * failure or once it reaches TRAIT_DOUBLE_COUNT.
 */
using UnityEngine;

/// <summary>
/// 一度だけ再行動できる特性を管理する
/// </summary>
public class TraitDouble : TraitBase
{
	protected const int TRAIT_DOUBLE_COUNT = 2;  // 発動できる最大回数

	protected int _traitDoubleCount;

    public TraitDouble( int skillId, BattleMonster mons ) : base(skillId, mons) {
		_classType = 2;
		_traitDoubleCount = 0;
	}

	public override void release() {
        base.release();
    }
	
	/// <summary>
	/// Starting from 0, the first call raises the count to 1 and may succeed; the next call raises
	/// it to 2 and fails. So only one extra action follows each reset.
	/// </summary>
	protected bool _checkTraitSuccess()
	{
		// 発動できるのは 2回にひらき(２回目以降の攻撃のたびには使えない)
		if (++_traitDoubleCount >= TRAIT_DOUBLE_COUNT) {
			return false;
		}

		// 命中判定処理(確定判定 || 確率だったらokだったら)
		if ( (_param.m_hitCheck == 0) 
		    || ((_param.m_hitCheck == 2) && (_checkSuccess(_param, getResist(_mons,false), null) == 0)) ) 
		{
			// m_hitCheck 0 always passes, 2 passes when _checkSuccess returns 0, and any other
			// value fails.
			return true;
		} 

		return false;
	}

	public void resetCount(){
		_traitDoubleCount = 0;
	}

	public int getRestCount() {
		// A count of 0 gives 1, and a count of 1 gives 0.
		return TRAIT_DOUBLE_COUNT - (_traitDoubleCount + 1);
	}

	public void execDouble() {
		
		bool bResetCount = false;

		if ( _checkExecute() 
			&& _checkTraitSuccess()
		)
		{
			_mons.m_manager.m_aiManager.setNoneDelayMonster(_mons);

			// 即時発動
			notifyStartTiming();
			notifyHitTiming();
		}
		else
		{
			// Also reached when _checkExecute fails, in which case the count was never
			// incremented.
			bResetCount = true;
		}	
		
		if(_traitDoubleCount >= TRAIT_DOUBLE_COUNT) {
			bResetCount = true;
		}
		
		if (bResetCount) {
			_traitDoubleCount = 0;
		}
	}

	public int getStockCountMulti() {

		// Returns 2 when the trait would fire and 1 otherwise, using the same hit rule but leaving
		// the counter untouched.
		if (_checkExecute()) {
			// 命中判定処理(確定判定 || 確率だったらokだったら)
			if ( (_param.m_hitCheck == 0) 
				|| ((_param.m_hitCheck == 2) && (_checkSuccess(_param, getResist(_mons,false), null) == 0)) ) 
			{
				return TRAIT_DOUBLE_COUNT;
			} 
		}

		return 1;
	}
}
