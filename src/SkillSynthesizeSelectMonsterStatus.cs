/*
 * Records the player's current skill synthesis choice: a base monster, an instructor monster,
 * which of the instructor's skill slots is picked, and supporter monsters. The choice counts as
 * complete only when base, instructor and slot are all set, and only then does m_selectedSkill
 * look up the instructor's skill in that slot. reset() clears the choice, keeping the base under
 * IGNORE_BASE. Clone() copies it but drops a locked instructor and locked supporters. The other
 * helpers compare ids or species with the current picks and list the monsters that would be
 * consumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class SkillSynthesizeSelectMonsterStatus : ICloneable
{
	// 初期化のモード.
	public enum RESET_MODE
	{
		ALL = 0,
		IGNORE_BASE,
	}

	// プロパティ.
	public ProfileMonster m_baseMonster { get; set; }

	public SkillSynthesizeSkillSlot? m_skillSlot { get; set; }

	public ProfileMonster m_instructor { get; set; }

	/// <summary>
	/// The getter returns a new list, so changing the result leaves the stored supporters alone.
	/// The setter stores the given list itself and turns null into an empty list.
	/// </summary>
	public List<ProfileMonster> m_aSupporter
	{
		get
		{
			// コピーを返す.
			return new List<ProfileMonster>(_aSupporter);
		}
		set
		{
			// nullを指定された場合は空で初期化.
			if (value == null)
			{
				_aSupporter = new List<ProfileMonster>();
			}
			else
			{
				_aSupporter = value;
			}
		}
	}

	public bool m_bSelectCompleted
	{
		get
		{
			return (m_baseMonster != null)
				&& (m_instructor != null)
				&& m_skillSlot.HasValue;
		}
	}

	public ProfileMonsterSkill m_selectedSkill
	{
		get
		{
			if (m_bSelectCompleted)
			{
				// 一応完了したかどうかを確認してから.
				var skillSlot = SkillSynthesizeSkillSlotHelper.toDefineInt(m_skillSlot.Value);
				return m_instructor.getMonsSkillBySlot(skillSlot, false);
			}

			return null;
		}
	}

	public string m_selectedSkillName
	{
		get
		{
			if (m_selectedSkill == null)
			{
				// The name is empty when the selection is incomplete or the slot lookup gives
				// null.
				return string.Empty;
			}

			return m_selectedSkill.m_skillParam.m_name;
		}
	}

	// フィールド.
	private List<ProfileMonster> _aSupporter = new List<ProfileMonster>();

	// リセット.
	public void reset(RESET_MODE mode = RESET_MODE.ALL)
	{
		if (mode == RESET_MODE.ALL)
		{
			// 素材モンスターのリセットはALLのみ.
			m_baseMonster = null;
		}

		// 召喚スキルスロット.
		m_skillSlot = null;

		// 召喚モンスター.
		m_instructor = null;

		// サポーターモンスター.
		m_aSupporter = null;
	}

	// クローン.
	public virtual object Clone()
	{
		// 浅いコピー.
		var data = (SkillSynthesizeSelectMonsterStatus)MemberwiseClone();

		// ロックされたモンスターは引き継がない.
		data.m_baseMonster = this.m_baseMonster;
		// Example: a locked instructor becomes null in the copy, and of supporters A (locked) and
		// B only B is kept. The base monster is kept even when locked.
		data.m_instructor = ((m_instructor != null) && !m_instructor.m_bLock) ? m_instructor : null;

		var userMonsterArray = new List<ProfileMonster>();
		if (this.m_aSupporter != null)
		{
			foreach (var monster in this.m_aSupporter)
			{
				if (!monster.m_bLock)
				{
					userMonsterArray.Add(monster);
				}
			}
		}
		data.m_aSupporter = userMonsterArray;

		// コピーができたのでこれを返す.
		return data;
	}

	// 素材モンスターがこのモンスターと合致するかどうか.
	public bool isEqualBaseMonsterUniqueId(int id)
	{
		if (m_baseMonster == null)
		{
			return false;
		}

		return m_baseMonster.m_uniqId == id;
	}

	// 素材モンスターがこのモンスターと種族的に合致するかどうか.
	public bool isEqualBaseMonsterSpeicies(ProfileMonster monster)
	{
		if ((m_baseMonster == null) || (monster == null))
		{
			return false;
		}
		if (m_baseMonster.m_speciesId != monster.m_speciesId)
		{
			return false;
		}
		return true;
	}

	// 召喚枠モンスターがこのモンスターと合致するかどうか.
	public bool isEqualInstructorSpeicies(ProfileMonster monster)
	{
		if ((m_instructor == null) || (monster == null))
		{
			return false;
		}
		if (m_instructor.m_speciesId != monster.m_speciesId)
		{
			return false;
		}
		return true;
	}

	// 素材モンスターが指定したスキルを保持してかつスロット以外の部分が同じかどうか.
	public bool hasSkillOnBaseMonsterWithoutSlot(ProfileMonsterSkill skill, SkillSynthesizeSkillSlot slot)
	{
		return this.hasSkillOnBaseMonsterWithoutSlot(skill, SkillSynthesizeSkillSlotHelper.toDefineInt(slot));
	}
	public bool hasSkillOnBaseMonsterWithoutSlot(ProfileMonsterSkill skill, int slot)
	{
		// A null base or skill, an unset m_skillSlot, or a skill flagged m_bNothingSkill gives
		// false, even though the slot compared is the argument.
		if (
			(m_baseMonster == null) || 
			(m_skillSlot == null) ||
			(skill == null) || 
			skill.m_bNothingSkill
		)
		{
			return false;
		}

		// ソートしてから検索しにいく.
		var aSkill = m_baseMonster.getAllSkillOrderbySlot(true);
		// Example: if the base has skill 12 in slots 1 and 3 and slot is 1, the copy in slot 3 is
		// found and the result is true. With skill 12 only in slot 1, the result is false.
		var findSkill = aSkill.Where(p => p.m_slot != slot).FirstOrDefault(p => p.m_skillId == skill.m_skillId);
		return findSkill != null;
	}

	// 素材モンスター以外のモンスターのリストを返す.
	public List<ProfileMonster> getConsumeMonsterList()
	{
		// The instructor comes first, then the supporters in stored order. The base monster is not
		// added.
		var aMonster = new List<ProfileMonster>();

		if (m_instructor != null)
		{
			aMonster.Add(m_instructor);
		}

		if (this.m_aSupporter != null)
		{
			aMonster.AddRange(this.m_aSupporter);
		}

		return aMonster;
	}

	// 特殊なモンスターがいる.
	public bool hasSpecialMonster()
	{
		return false;
	}

	// 特殊なスキル素材専用モンスターがいます.
	public bool isInstructorSkillSynthesizeOnly()
	{
		if ( m_instructor != null && m_instructor.m_bEnableSkillSyntheOnly )
		{
			return true;
		}
		return false;
	}
}
