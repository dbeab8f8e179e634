/*
 * Base for traits that use a skill; its getters return null, -1 and 0 by default for subclasses to
 * override.
 */
using UnityEngine;
using pumpkin.events;

/// 使用スキル系特性クラス
public class TraitUseSkill : TraitBase
{
	// protected

	protected SkillBase _skill;					// 使用する技
	
	// 構築
	public TraitUseSkill(int skillId, BattleMonster mons)
		: base(skillId, mons)
	{
		_skill = null;
	}

	public override void release()
	{
		base.release();
	}

	// 使用技取得
	public virtual SkillBase getSkill()
	{
		return _skill;
	}

	// ターゲット情報取得
	public virtual int getTargetId()
	{
		return -1;
	}
	
	// 使用MPを取得
	public virtual int getNeedMp()
	{
		return 0;
	}

	// 消費MPを取得
	public virtual int getExpendMp()
	{
		return 0;
	}

	// 技割り込みができる条件を満たしているか？
	public virtual bool checkValid()
	{
		// Valid only when the execute check passes and the owner has at least one configured
		// condition, so an empty list gives false.
		if (!_checkExecute())
		{
			return false;
		}

		// 設定された状態異常になっているか
		foreach (int conditionId in m_param.m_aConditionId)
		{
			if (_mons.isCondition(conditionId))
			{
				return true;
			}
		}
		return false;
	}
}
