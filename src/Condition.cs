/*
 * Base class for one active condition on a monster. It loads its ConditionData by id, rolls an
 * auto-end countdown in frames, and in control() counts down that timer and an optional repeat
 * timer that fires _procRepeat. ConditionManager builds instances through ConditionFactory, calls
 * control() on each unpaused frame, reads m_bEnd to remove them, and calls resetAutoEndFrame when
 * a condition is reapplied. Subclasses override _procRepeat, addNewCondition, actionEnd and
 * calcDamageDeffence to add per-tick effects and reactions.
 */
using UnityEngine;
using System;

public class Condition
{
	/// <summary>
	/// This threshold is compared directly against the _autoEndFrame counter by m_bNearEnd and
	/// m_bNearEndMoment.
	/// </summary>
	private const int _NEAR_END_SEC = 300;			// 終わりが近いと判定する秒数

	// 通常初期化
	public Condition(ConditionManager manager, int conditionId)
	{
		_manager = manager;
		_id	= conditionId;
		_data = ConditionDataManager.getInstance().getConditionData(_id);
		DebugUtil.assert(_data != null, Printf.printf("状態変化データが見つからなかった  _id %d", _id));
		// ConditionManager._createCondition sets the real scale right after construction and
		// re-rolls the timer with it.
		_autoEndFrameScale = 1.0f;
		_autoEndFrame = -1;
		if(m_bAutoEnd){
			// The roll is multiplied by 30, so a roll of 4 gives 120 frames; conditions without
			// auto-end keep -1.
			_autoEndFrame = ZnRandom.globalInstance().getRange16(_data.m_autoEndMin, _data.m_autoEndMax) * 30;
		}
		// -1 switches repeat processing off in control(); only a positive interval in the data
		// turns it on.
		_repeatFrame = -1;
		if(0 < _data.m_repeatFrame){
			_repeatFrame = _data.m_repeatFrame;
		}
	}

	public virtual void		release()
	{
		_autoEndFrameScale = 1.0f;
	}

	public virtual int		m_id	{get{return _id;}}
	/// <summary>
	/// This is never true for conditions without auto-end, so those leave only through explicit
	/// removal.
	/// </summary>
	public virtual bool		m_bEnd{get{return m_bAutoEnd && _autoEndFrame <= 0;}}			// 自動消滅のコンディションが消えるべき状態であるか
	/// <summary>
	/// Both bounds must be non-zero; if either bound is zero, the condition never times out.
	/// </summary>
	public bool				m_bAutoEnd	{get	{return (_data.m_autoEndMin != 0 && _data.m_autoEndMax != 0);}}

	/// <summary>
	/// The checks run in order. The display flag forces true. An ended, non-auto-end or permanent
	/// condition gives false. Otherwise the result is true once the countdown is at or below 300,
	/// so 250 remaining gives true.
	/// </summary>
	public bool				m_bNearEnd {
		get {
			if(m_bDispNearEnd){
				return true;
			}
			if(m_bEnd){
				return false;
			}
			if(!m_bAutoEnd){
				return false;
			}
			if(_manager.isPermanence(_id)){
				return false;
			}
			if(_NEAR_END_SEC < _autoEndFrame){
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// This is true only on the tick the countdown crosses the threshold, given the same frame step
	/// as control(). Adding the step back recovers the previous value: 302 with a step of 4 becomes
	/// 298, and 298 + 4 = 302 is not below 300. On the next tick, 294 + 4 = 298 is below 300, so
	/// the result is false.
	/// </summary>
	public bool				m_bNearEndMoment {get
		{
			if(!m_bNearEnd){
				return false;
			}
			if(_autoEndFrame + ASutil.GetProgressFrame() < _NEAR_END_SEC){
				return false;
			}
			return true;
		}
	}	// 終わりが近いと判定する秒数を過ぎた

	/// <summary>
	/// Outside code can only set this; m_bNearEnd reads it, and resetAutoEndFrame clears it.
	/// </summary>
	public bool				m_bDispNearEnd {
		private get;
		set;
	}

	public virtual void control()
	{
		// If the data's m_autoEndMin is zero or less, both the repeat countdown and the auto-end
		// countdown are skipped.
		if(_data.m_autoEndMin <= 0){
			return;
		}
		if(0 <= _repeatFrame){
			_repeatFrame -= ASutil.GetProgressFrame();
			if(_repeatFrame <= 0){
				// The interval restarts from the data value, so any overshoot of the frame step is
				// dropped rather than carried over.
				_repeatFrame = _data.m_repeatFrame;
				_procRepeat();
			}
		}
		// The counter stops once it is at zero or below, which is where m_bEnd turns true.
		if(0 < _autoEndFrame){
			_autoEndFrame -= ASutil.GetProgressFrame();
		}
	}

	// 自動消滅カウンタをリセット
	public void	resetAutoEndFrame()
	{
		if(_data.m_autoEndMin != 0 && _data.m_autoEndMax != 0){
			// Unlike the constructor, this applies the duration scale and rounds up: a roll of 3
			// gives 90 frames, a scale of 0.75 turns that into 67.5, and the result is 68.
			_autoEndFrame = ZnRandom.globalInstance().getRange16(_data.m_autoEndMin, _data.m_autoEndMax) * 30;
			_autoEndFrame = AScomp.toInt(Mathf.Ceil(_autoEndFrame*_autoEndFrameScale));
		}
		m_bDispNearEnd = false;
	}

	// コンディションの追加があった
	public virtual void	addNewCondition(int id)
	{
	}

	// 行動終了
	public virtual void		actionEnd()
	{
	}

	// reductionに対して可変で値にしたい処理
	public virtual DamageInfo	calcDamageDeffence(DamageInfo dmg, AbilityParam ability){return dmg;}

	// 持続時間倍率の上書き
	public virtual float	m_autoEndFrameScale	{set{_autoEndFrameScale = value;}}
	/// <summary>
	/// ConditionManager uses this to record bad conditions that timed out under a changed duration
	/// scale.
	/// </summary>
	public virtual bool		m_bDiffAutoEndFrameScale	{get{return _autoEndFrameScale != 1.0;}}

	// この状態異常コンディションが悪いものであるか
	public virtual bool		m_bBadCondition	{get{return ConditionDataManager.getInstance().getBadConditionArray().IndexOf(m_id) != -1;}}
	public virtual bool		m_bGoodCondition	{get{return !m_bBadCondition;}}

	/// <summary>
	/// This overwrites the countdown directly, bypassing both the roll and the duration scale.
	/// </summary>
	public void		setAutoEndFrame(int frame)	{_autoEndFrame = frame;}

	protected virtual void	_procRepeat()
	{
	}

	protected virtual int _calcPowerLimit(int val)
	{
		int ret = val;
		// A powerLimit of zero or less means no cap; with a limit of 50, an input of 80 becomes 50
		// and an input of 30 stays 30.
		if (_data.m_powerLimit > 0) {
			ret = Mathf.Min (val, _data.m_powerLimit);
		}
		return ret;
	}

	protected ConditionManager	_manager;
	protected int				_id;
	protected ConditionData		_data;

	protected int 		_autoEndFrame;
	protected int 		_repeatFrame;
	protected float		_autoEndFrameScale;

}

/// <summary>
/// Condition created for id 31. It cuts damage from valid skills by m_power percent, and it removes
/// itself after an action in which the cut was applied, or when one of the conditions listed in
/// _checkRemove is added.
/// </summary>
public class ConditionDaibougyo : Condition
{
	public ConditionDaibougyo(ConditionManager manager, int conditionId) : base(manager, conditionId)
	{
		_bUse = false;
	}

	public override void	release()
	{
		base.release();
	}
	
	public override void addNewCondition(int id)
	{
		// removeCondition only queues the request, so the removal happens in the manager's next
		// add/remove pass, and it is refused for permanent ids.
		if(_checkRemove(id)){
			_manager.removeCondition(_data.m_id);
		}
	}

	public override void	actionEnd()
	{
		// Only an actual reduction sets _bUse, so an action with no reduced hit keeps the
		// condition.
		if(_bUse){
			_manager.removeCondition(_data.m_id);
		}
	}

	public DamageInfo	calcDamageDaibougyo(DamageInfo dmg, AbilityParam ability)
	{
		// Abilities that are not a SkillParam arrive as null and count as valid.
		if(!_checkValid(ability as SkillParam)){
			return dmg;
		}
		// For example, damage 50 with power 30 subtracts ceil(15.0) = 15, leaving 35; the clamp on
		// the next line keeps the result from going below zero.
		dmg.m_value -= _calcDamageDaibougyo(dmg.m_value);
		dmg.m_value = Mathf.Max(dmg.m_value, 0);

		return dmg;
	}

	protected bool	_checkValid(SkillParam skill)
	{
		if(skill == null){
			return true;
		}
		
		// A skill qualifies only when its category is 0 or 1 and its id is neither 33 nor 34.
		return !((skill.m_category != 0 &&
		         skill.m_category != 1) ||
		         (skill.m_id == 33 ||	// ファイナルブレイク
			     skill.m_id == 34));
	}

	protected int	_calcDamageDaibougyo(int damage)
	{
		// This marks the condition as spent, so actionEnd will remove it.
		_bUse = true;
		return AScomp.toInt(Mathf.Ceil(AScomp.toFloat(damage) * (AScomp.toFloat(_data.m_power)/100.0f)));
	}

	protected bool	_checkRemove(int addCondition)
	{
		// Adding any mind condition, as listed by ConditionDataManager, also triggers removal.
		if(ConditionDataManager.getInstance().isMindCondition(addCondition)){
			return true;
		}
		
		switch(addCondition){
		case	1:		// 毒
		case	2:		// 猛毒
		case	3:		// 麻痺
		case	4:		// 混乱
		case	5:		// 睡眠
		case	16:		// 凍結
			return	true;
		}
		
		return	false;
	}

	protected bool		_bUse;
}
