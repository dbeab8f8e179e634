/*
 * Performs a skill's start check and cost payment for MonsterSkill. preChant posts a chant message
 * and asks HitInfoHelper whether the skill may start, possibly retrying with a new target. On
 * failure it posts the reason and returns 1. On success it fixes the target list, spends MP, runs
 * the monster's use traits, shows trait resistances, sets the manager's AI-delay stop and returns
 * 0. Target changes are reported back through the setTargetFunc delegate so the caller's target
 * and marker follow.
 */
using System.Collections;
using System.Collections.Generic;

public class MonsterSkillCore
{
	public MonsterSkillCore(BattleMonster mons, SkillBase skill, int targetId, AsPoint targetPos, MonsterSkillCore.setTargetFunc changeTargetFunc)
	{
		this._skill = skill;
		this._mons = mons;
		this._targetId = targetId;
		this._targetPos = targetPos;
		this._setTargetFunc = changeTargetFunc;
	}

	public ArrayList m_aTarget
	{
		get
		{
			return this._aTarget;
		}
	}

	public virtual int preChant()
	{
		MessageManager instance = MessageManager.getInstance();
		string text;
		// Hierarchy 1 picks message 982 and any other hierarchy picks 983. The /monster/ and
		// /skill/ placeholders are replaced by the monster's nick and the skill name.
		if (this._skill.m_skillParam.m_hierarchy != 1)
		{
			text = instance.getMessage(983);
		}
		else
		{
			text = instance.getMessage(982);
		}
		text = AScomp.replace(text, new RegexPack("/monster/", "g"), this._mons.m_profMons.m_nick);
		text = AScomp.replace(text, new RegexPack("/skill/", "g"), this._skill.m_name);
		this._mons.m_manager.addMessage(text);
		// _checkStart may change _targetId before the target list is fixed below.
		bool flag = this._checkPreChantSkillStatus(this._checkStart());
		if (flag)
		{
			AsSoundManager.getInstance().playSe(26, 1f, 2, 0);
			return 1;
		}
		this._aTarget = this._skill.fixTargetMonster(this._mons.m_manager.getMonster(this._targetId), this._targetPos);
		this._useMp();
		foreach (int traitId in this._mons.m_aUseTraitId)
		{
			this._mons.executeTrait(traitId, this._mons.m_uniqId);
		}
		this._dispTraitResist();
		this._mons.m_manager.m_bStopAiDelay = true;
		return 0;
	}

	protected virtual bool _checkPreChantSkillStatus(int start)
	{
		// The result defaults to failure, so codes 1–3 and any unlisted code stop the skill; only
		// 0 and 4 let it start.
		bool result = true;
		switch (start)
		{
		case 1:
			this.sealMessage();
			break;
		case 2:
			this._mons.m_manager.addMessage(MessageManager.getInstance().getMessage(992));
			break;
		case 3:
			this._skillCancelMessage();
			break;
		case 4:
			result = false;
			break;
		case 0:
			result = false;
			break;
		}
		return result;
	}

	protected virtual void _useMp()
	{
		this._mons.m_status.m_mp -= this._calcExpendMp();
	}

	protected virtual int _checkStart()
	{
		int num = HitInfoHelper.getInstance().checkSkillStart(this._mons, this._targetId, this._skill);
		// Only a target failure (3) for a single-target skill on the player's side gets a retry.
		// The AI picks a new target, and if that target is valid the caller is told to move its
		// marker and the result becomes success.
		if (num == 3 && this._bTargetChange())
		{
			this._targetId = this._mons.m_aiProf.retrySkillTarget(this._skill);
			if (this._targetId != -1 && HitInfoHelper.getInstance().existValidTarget(this._mons, this._targetId, this._skill))
			{
				this._setTargetFunc(this._targetId, true);
				num = 0;
			}
		}
		// Skills without a single target reset the target id to -1, for the caller too, without
		// redrawing the marker.
		if (!this._skill.m_bNeedSingleTarget)
		{
			this._targetId = -1;
			this._setTargetFunc(this._targetId, false);
		}
		return num;
	}

	protected void sealMessage()
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>
		{
			{
				1,
				986
			},
			{
				2,
				987
			},
			{
				3,
				988
			},
			{
				4,
				989
			},
			{
				5,
				990
			}
		};
		// Hierarchies 1 to 5 map to seal messages 986–990; any other hierarchy posts nothing.
		if (dictionary.ContainsKey(this._skill.m_skillParam.m_hierarchy))
		{
			this._mons.m_manager.addMessage(MessageManager.getInstance().getMessage(dictionary[this._skill.m_skillParam.m_hierarchy]));
		}
	}

	protected virtual int _calcExpendMp()
	{
		return this._skill.calcExpendMp();
	}

	protected void _skillCancelMessage()
	{
		MessageManager instance = MessageManager.getInstance();
		string text = instance.getMessage(993);
		text = AScomp.replace(text, new RegexPack("/monster/", "g"), this._mons.m_profMons.m_nick);
		text = AScomp.replace(text, new RegexPack("/skill/", "g"), this._skill.m_name);
		this._mons.m_manager.addMessage(text);
	}

	protected bool _bTargetChange()
	{
		bool result = true;
		return this._skill.m_bNeedSingleTarget && this._mons.m_bDivPlayer == result;
	}

	protected virtual void _dispTraitResist()
	{
		this._mons.dispTraitResist(this._skill.m_skillParam);
		ArrayList arrayList = new ArrayList();
		// Rival-side resistance is shown only for skills bound to rivals, and only on rivals that
		// are targetable by direction.
		if (this._skill.isBoundRival())
		{
			arrayList = this._mons.m_manager.getCreatures(this._mons.m_rivalDivision);
		}
		foreach (object obj in arrayList)
		{
			BattleMonster battleMonster = (BattleMonster)obj;
			if (battleMonster.m_bTargettableDirection)
			{
				battleMonster.dispTraitResistTarget(this._skill.m_skillParam);
			}
		}
		this._mons.dispTraitPreChant(this._skill.m_skillParam);
	}

	public const int PRECHANT_RET_START = 0;

	public const int PRECHANT_RET_END = 1;

	protected SkillBase _skill;

	protected BattleMonster _mons;

	protected int _targetId;

	protected AsPoint _targetPos;

	protected MonsterSkillCore.setTargetFunc _setTargetFunc;

	protected ArrayList _aTarget;

	public delegate void setTargetFunc(int targetId, bool bUpdateEffect);
}
