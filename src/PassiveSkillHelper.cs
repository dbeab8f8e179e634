/*
 * Applies the passive skills of a monster's party members to stats, battle damage, tension,
 * experience, gold and MP cost. A helper is created for one passive skill id and looks up its
 * PassiveSkillParam once; isEnable reports whether that lookup found one. The public calc methods
 * pass a CALCTYPE and their arguments to one of four private aggregators. Each aggregator loops
 * over a party, skips certain monsters, asks each remaining member's own PassiveSkillParam for a
 * result from the same starting value, and adds up the changes. The helper's own _skill is used
 * only for names, explanations and target selection, not in these sums.
 */
using System;
using System.Collections;
using UnityEngine;

public class PassiveSkillHelper
{
	public enum CALCTYPE
	{
		STATUS_HP,
		STATUS_MP,
		STATUS_ATK,
		STATUS_DEF,
		STATUS_AGL,
		STATUS_INT,
		STATUS_CRT,
		STATUS_DDG,
		OFFENCE_PHYSICAL,
		OFFENCE_SPELL,
		OFFENCE_HEAL,
		OFFENCE_RIHOIMI,
		OFFENCE_BREATH,
		OFFENCE_ZANGEKI,
		OFFENCE_TAIGI,
		OFFENCE_POISON,
		DEFENCE_DAMAGE_CUT,
		SP_ENCOUNT_TENSION,
		SP_KAISIN_TENSION,
		SP_TUKON_TENSION,
		SP_EXP,
		SP_GOLD,
		SP_MP
	}

	/// <summary>
	/// The id given at construction, kept even when no skill parameter exists for it.
	/// </summary>
	private int _passiveSillId;

	/// <summary>
	/// Null when the manager has no skill for the id; the display members then return "unknown".
	/// </summary>
	private PassiveSkillParam _skill;

	public int m_id
	{
		get
		{
			return this._passiveSillId;
		}
	}

	public string m_dispName
	{
		get
		{
			return (this._skill != null) ? this._skill.m_name : "unknown";
		}
	}

	public string m_dispExplanation
	{
		get
		{
			// The explanation text holds backslash-n sequences, which become real line breaks
			// here.
			return (this._skill != null) ? this._skill.m_explanation.Replace("\\n", "\n") : "unknown";
		}
	}

	public PassiveSkillHelper(int passiveSillId)
	{
		this._passiveSillId = passiveSillId;
		this._skill = PassiveSkillManager.getInstance().getPassiveSkillParam(passiveSillId);
	}

	public bool isEnable()
	{
		return this._skill != null;
	}

	/// <summary>
	/// Target filtering uses skillOwner's own helper, not this instance. The owner itself and dead
	/// members are left out.
	/// </summary>
	public ArrayList selectTarget(ProfileMonster skillOwner, ArrayList aPartyProfMons)
	{
		ArrayList arrayList = new ArrayList();
		foreach (object obj in aPartyProfMons)
		{
			ProfileMonster profileMonster = (ProfileMonster)obj;
			if (skillOwner.m_uniqId != profileMonster.m_uniqId && !profileMonster.m_bDead && skillOwner.m_passiveSkill._isEffectTarget(profileMonster))
			{
				arrayList.Add(profileMonster);
			}
		}
		return arrayList;
	}

	public int calcStatusHp(int hp, ProfileMonster profMons, ArrayList aPartyProfMons)
	{
		hp = this._calcStatus(PassiveSkillHelper.CALCTYPE.STATUS_HP, hp, profMons, aPartyProfMons);
		return hp;
	}

	public int calcStatusMp(int mp, ProfileMonster profMons, ArrayList aPartyProfMons)
	{
		mp = this._calcStatus(PassiveSkillHelper.CALCTYPE.STATUS_MP, mp, profMons, aPartyProfMons);
		return mp;
	}

	public int calcStatusAtk(int atk, ProfileMonster profMons, ArrayList aPartyProfMons)
	{
		atk = this._calcStatus(PassiveSkillHelper.CALCTYPE.STATUS_ATK, atk, profMons, aPartyProfMons);
		return atk;
	}

	public int calcStatusDef(int def, ProfileMonster profMons, ArrayList aPartyProfMons)
	{
		def = this._calcStatus(PassiveSkillHelper.CALCTYPE.STATUS_DEF, def, profMons, aPartyProfMons);
		return def;
	}

	public int calcStatusAgl(int agl, ProfileMonster profMons, ArrayList aPartyProfMons)
	{
		agl = this._calcStatus(PassiveSkillHelper.CALCTYPE.STATUS_AGL, agl, profMons, aPartyProfMons);
		return agl;
	}

	public int calcStatusInt(int inte, ProfileMonster profMons, ArrayList aPartyProfMons)
	{
		inte = this._calcStatus(PassiveSkillHelper.CALCTYPE.STATUS_INT, inte, profMons, aPartyProfMons);
		return inte;
	}

	public float calcStatusCrt(float crt, ProfileMonster profMons, ArrayList aPartyProfMons)
	{
		float result = crt;
		// The float is sent through the int pipeline in hundredths and divided back by 100, so a
		// summed result of 30 comes back as 0.3. Precision finer than 0.01 depends on
		// AScomp.toInt. calcStatusDdg works the same way.
		result = AScomp.toFloat(this._calcStatus(PassiveSkillHelper.CALCTYPE.STATUS_CRT, AScomp.toInt(crt * 100f), profMons, aPartyProfMons) / 100f);
		return result;
	}

	public float calcStatusDdg(float ddg, ProfileMonster profMons, ArrayList aPartyProfMons)
	{
		float result = ddg;
		result = AScomp.toFloat(this._calcStatus(PassiveSkillHelper.CALCTYPE.STATUS_DDG, AScomp.toInt(ddg * 100f), profMons, aPartyProfMons) / 100f);
		return result;
	}

	public int calcPhysicalDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
	{
		return this._calcDamageOffense(PassiveSkillHelper.CALCTYPE.OFFENCE_PHYSICAL, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
	}

	public int calcSpellDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
	{
		return this._calcDamageOffense(PassiveSkillHelper.CALCTYPE.OFFENCE_SPELL, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
	}

	public int calcHealDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
	{
		return this._calcDamageOffense(PassiveSkillHelper.CALCTYPE.OFFENCE_HEAL, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
	}

	public int calcRihoimiDamage(int damage, BattleMonster damageMons, ArrayList aPartyMons)
	{
		// With no attacker, the aggregator skips no member for being the attacker;
		// calcPoisonDamage passes no attacker either, and its list is the rival party.
		return this._calcDamageOffense(PassiveSkillHelper.CALCTYPE.OFFENCE_RIHOIMI, damage, null, aPartyMons, damageMons, null);
	}

	public int calcBreathDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
	{
		return this._calcDamageOffense(PassiveSkillHelper.CALCTYPE.OFFENCE_BREATH, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
	}

	public int calcZangekiDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
	{
		return this._calcDamageOffense(PassiveSkillHelper.CALCTYPE.OFFENCE_ZANGEKI, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
	}

	public int calcTaigiDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
	{
		return this._calcDamageOffense(PassiveSkillHelper.CALCTYPE.OFFENCE_TAIGI, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
	}

	public int calcPoisonDamage(int damage, BattleMonster damageMons, ArrayList aRivalPartyMons)
	{
		return this._calcDamageOffense(PassiveSkillHelper.CALCTYPE.OFFENCE_POISON, damage, null, aRivalPartyMons, damageMons, null);
	}

	public int calcDamageCut(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
	{
		// Passing true lets the damaged monster's own passive skill also cut its damage.
		return this._calcDamageDefense(PassiveSkillHelper.CALCTYPE.DEFENCE_DAMAGE_CUT, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons, true);
	}

	public int calcEncountTension(int tension, BattleMonster battleMons, ArrayList aPartyMons)
	{
		tension = this._calcSpecial(PassiveSkillHelper.CALCTYPE.SP_ENCOUNT_TENSION, tension, battleMons, aPartyMons);
		return tension;
	}

	public int calcKaisinTenstion(int tension, BattleMonster battleMons, ArrayList aPartyMons)
	{
		tension = this._calcSpecial(PassiveSkillHelper.CALCTYPE.SP_KAISIN_TENSION, tension, battleMons, aPartyMons);
		return tension;
	}

	/// <summary>
	/// The list holds only damageMons and partyMons is the subject. So only damageMons's skill can
	/// contribute, and only when it differs from partyMons and both are alive.
	/// </summary>
	public int calcTukonTension(int tension, BattleMonster damageMons, BattleMonster partyMons)
	{
		tension = this._calcSpecial(PassiveSkillHelper.CALCTYPE.SP_TUKON_TENSION, tension, partyMons, new ArrayList
		{
			damageMons
		});
		return tension;
	}

	public int calcExp(int exp, BattleMonster battleMons, ArrayList aPartyMons)
	{
		exp = this._calcSpecial(PassiveSkillHelper.CALCTYPE.SP_EXP, exp, battleMons, aPartyMons);
		return exp;
	}

	public int calcGold(int gold, BattleMonster battleMons, ArrayList aPartyMons)
	{
		gold = this._calcSpecial(PassiveSkillHelper.CALCTYPE.SP_GOLD, gold, battleMons, aPartyMons);
		return gold;
	}

	public int calcExpendMp(int mp, BattleMonster battleMons, ArrayList aPartyMons)
	{
		mp = this._calcSpecial(PassiveSkillHelper.CALCTYPE.SP_MP, mp, battleMons, aPartyMons);
		return mp;
	}

	/// <summary>
	/// A member is skipped if it is the subject itself, is dead or has no passive skill, and all
	/// are skipped if the subject is dead. The changes are collected first and added afterwards, so
	/// every member works from the original value. Value 100 with members returning 110 and 120
	/// gives 130.
	/// </summary>
	private int _calcStatus(PassiveSkillHelper.CALCTYPE methodType, int value, ProfileMonster profMons, ArrayList aPartyProfMons)
	{
		ArrayList arrayList = new ArrayList();
		foreach (object obj in aPartyProfMons)
		{
			ProfileMonster profileMonster = (ProfileMonster)obj;
			if (profMons.m_uniqId == profileMonster.m_uniqId || profMons.m_bDead || profileMonster.m_bDead || !profileMonster.hasPassiveSkill())
			{
				continue;
			}
			PassiveSkillParam passiveSkillParam = PassiveSkillManager.getInstance().getPassiveSkillParam(profileMonster.m_passiveSkillId);
			int num = passiveSkillParam.calcStatus(methodType, value, profMons);
			arrayList.Add(num - value);
		}
		foreach (int num2 in arrayList)
		{
			value += num2;
		}
		return value;
	}

	/// <summary>
	/// With an attacker, the attacker itself is excluded from the party loop, and a dead attacker
	/// makes every member be skipped. The damaged monster's state is not checked here.
	/// </summary>
	private int _calcDamageOffense(PassiveSkillHelper.CALCTYPE methodType, int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyProfMons)
	{
		ArrayList arrayList = new ArrayList();
		foreach (object obj in aPartyMons)
		{
			BattleMonster battleMonster = (BattleMonster)obj;
			bool flag = false;
			bool bDead = battleMonster.m_profMons.m_bDead;
			bool flag2 = !battleMonster.m_profMons.hasPassiveSkill();
			bool flag3 = false;
			if (attackMons != null)
			{
				flag = (attackMons.m_profMons.m_uniqId == battleMonster.m_profMons.m_uniqId);
				flag3 = attackMons.m_profMons.m_bDead;
			}
			if (flag || flag3 || bDead || flag2)
			{
				continue;
			}
			PassiveSkillParam passiveSkillParam = PassiveSkillManager.getInstance().getPassiveSkillParam(battleMonster.m_profMons.m_passiveSkillId);
			int num = passiveSkillParam.calcDamageOffense(methodType, damage, attackMons, damageMons);
			arrayList.Add(num - damage);
		}
		foreach (int num2 in arrayList)
		{
			damage += num2;
		}
		return damage;
	}

	/// <summary>
	/// A dead damaged monster makes every member be skipped. The damaged monster's own skill is
	/// excluded only when bAffectMine is false.
	/// </summary>
	private int _calcDamageDefense(PassiveSkillHelper.CALCTYPE methodType, int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyProfMons, bool bAffectMine)
	{
		ArrayList arrayList = new ArrayList();
		foreach (object obj in aPartyMons)
		{
			BattleMonster battleMonster = (BattleMonster)obj;
			bool flag = damageMons.m_profMons.m_uniqId == battleMonster.m_profMons.m_uniqId;
			bool bDead = damageMons.m_profMons.m_bDead;
			bool bDead2 = battleMonster.m_profMons.m_bDead;
			bool flag2 = !battleMonster.m_profMons.hasPassiveSkill();
			if ((!bAffectMine && flag) || bDead || bDead2 || flag2)
			{
				continue;
			}
			PassiveSkillParam passiveSkillParam = PassiveSkillManager.getInstance().getPassiveSkillParam(battleMonster.m_profMons.m_passiveSkillId);
			int num = passiveSkillParam.calcDamageDefence(methodType, damage, attackMons, damageMons);
			arrayList.Add(num - damage);
		}
		foreach (int num2 in arrayList)
		{
			damage += num2;
		}
		return damage;
	}

	/// <summary>
	/// Skips members as _calcStatus does, but also passes the whole party list to each skill's
	/// calcSpecial.
	/// </summary>
	private int _calcSpecial(PassiveSkillHelper.CALCTYPE methodType, int value, BattleMonster battleMons, ArrayList aPartyBattleMons)
	{
		ArrayList arrayList = new ArrayList();
		foreach (object obj in aPartyBattleMons)
		{
			BattleMonster battleMonster = (BattleMonster)obj;
			if (battleMons.m_profMons.m_uniqId == battleMonster.m_profMons.m_uniqId || battleMons.m_profMons.m_bDead || battleMonster.m_profMons.m_bDead || !battleMonster.m_profMons.hasPassiveSkill())
			{
				continue;
			}
			PassiveSkillParam passiveSkillParam = PassiveSkillManager.getInstance().getPassiveSkillParam(battleMonster.m_profMons.m_passiveSkillId);
			int num = passiveSkillParam.calcSpecial(methodType, value, battleMons, aPartyBattleMons);
			arrayList.Add(num - value);
		}
		foreach (int num2 in arrayList)
		{
			value += num2;
		}
		return value;
	}

	/// <summary>
	/// A helper with no skill parameter has no effect targets.
	/// </summary>
	private bool _isEffectTarget(ProfileMonster profMons)
	{
		return !(this._skill == null) && this._skill.isEffectTarget(profMons);
	}
}
