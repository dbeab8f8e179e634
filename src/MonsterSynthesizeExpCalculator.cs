/*
 * Computes the experience a receiving monster gains from the monsters sent into a synthesis, plus
 * a per-species metal bonus. Each sent monster is scored by _calcAddExpWithBonus. The score is
 * either a fixed skill-synthesis value or its rank exp plus its current exp scaled by _expProb.
 * That score is multiplied by the combined campaign and team rate, and by _sameBonusProb when the
 * family ids match. The public methods accept either an ArrayList of MonsterSynthesizeParam or a
 * ProfileMonster sequence. calcExpBonus reports only the extra exp that the same-tribe multiplier
 * adds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class MonsterSynthesizeExpCalculator{
    private ProfileMetalBonus _profileMetalBonus;
    private ProfileSkillSyntheMonsterExp _profileSkillSyntheMonsterExp;
    
    // magic parameters
    private double _campainExpProb = 1.0;
    private double _teamExpProb = 1.0;
    private double _sameBonusProb = 1.0;
    private double _expProb = 1.0;

    #region constructor

    /// <summary>
    /// constructor
    /// </summary>
    public MonsterSynthesizeExpCalculator(double campainExpProb, double teamExpProb, double sameBonusProb, double expProb, ProfileMetalBonus profileMetalBonus, ProfileSkillSyntheMonsterExp profSkillSyntheMonsterExp)
    {
        // All four multipliers are stored as given; 1.0 leaves exp unchanged, and campaign and
        // team rates are later merged additively by _normalizeExpProb.
        _campainExpProb = campainExpProb;
        _teamExpProb = teamExpProb;
        _sameBonusProb = sameBonusProb;
        _expProb = expProb;
        _profileMetalBonus = profileMetalBonus;
        _profileSkillSyntheMonsterExp = profSkillSyntheMonsterExp;
    }
    #endregion

    #region calc exp 

    public int calcTotalExpAdd(MonsterSynthesizeParam baseSynthesizeParam, ArrayList aSelectMonsParam )
    {
        // An empty base slot gives a null receiver, which calcTotalAddExp turns into family id -1
        // instead of a real id.
        ProfileMonster receiveMonster = baseSynthesizeParam.m_bHasMonster ? baseSynthesizeParam.m_monster.m_profMons : null;
        // Every selected param is dereferenced without an m_bHasMonster filter, so each entry must
        // hold a monster.
        return this.calcTotalAddExp(receiveMonster, aSelectMonsParam.Cast<MonsterSynthesizeParam>().Select(p => p.m_monster.m_profMons));
    }

    /// <summary>
    /// calc total exp
    /// </summary>
    public int calcTotalAddExp(ProfileMonster receiveMonster, IEnumerable<ProfileMonster> aSendMonster)
    {
        int receiveFamilyId = (receiveMonster != null ) ? receiveMonster.m_familyId : -1;
        // The metal bonus is added once to the summed exp and is not scaled by any multiplier.
        int bonus = calcMetalBonus(aSendMonster);
        int total = aSendMonster.Select(p => this._calcAddExpWithBonus(receiveFamilyId, p.m_familyId, p.m_rank, p.m_nowExp, true, p.m_bEnableSkillSyntheOnly)).Sum();
        return total + bonus;
    }
    
    private int _calcAddExpWithBonus(int baseFamilyId, int addFamilyId, int addMonsterRank, int addMonsterExp, bool bCalcSameTribeBonus, bool bSkillSynthesizeMonster )
    {
        double expProb = this._normalizeExpProb(new List<double> { this._campainExpProb, this._teamExpProb});

        double addExp = 0;
        if (bSkillSynthesizeMonster)
        {
            addExp = this._profileSkillSyntheMonsterExp.m_skillSynthesizeMonsterExp;
        }
        else
        {
            // Rank exp is unscaled; only the monster's accumulated exp is multiplied by _expProb.
            addExp = ProfileMonsterSynthManager.getInstance().getRankExp(addMonsterRank) + (double)addMonsterExp * this._expProb;
        }

        double expAdd = addExp * expProb;

        // check tribe
        if (bCalcSameTribeBonus && baseFamilyId == addFamilyId)
        {
            expAdd *= this._sameBonusProb;
        }

        // Rounding to 3 decimals before the ceiling stops tiny floating-point excess from rounding
        // up. For example, 10.0004 becomes 10.000 and then 10, while 10.0006 becomes 10.001 and
        // then 11.
        return AScomp.toInt(System.Math.Ceiling(System.Math.Round(expAdd, 3)));
    }

    /// <summary>
    /// Sums each rate's excess over 1 and adds 1 back, so the rates stack additively. For example,
    /// campaign 1.5 and team 1.2 give 0.5 + 0.2 + 1 = 1.7, not 1.8.
    /// </summary>
    private double _normalizeExpProb(List<double> aExpProb)
    {
        double sumProb = 0;
        foreach (double prob in aExpProb)
        {
            sumProb += System.Math.Round(prob - 1, 3);
        }

        return System.Math.Round(sumProb + 1, 3);
    }
    #endregion

    #region calc exp based on monsters

    public int calcAddExp(ArrayList aSelectMonsParam)
    {
        // Empty slots are filtered out here, so this overload tolerates params without a monster.
        IEnumerable<ProfileMonster> aMons = aSelectMonsParam.Cast<MonsterSynthesizeParam>().Where(p => p.m_bHasMonster).Select(p => p.m_monster.m_profMons);
        return this.calcAddExp(aMons);
    }

    public int calcAddExp(IEnumerable<ProfileMonster> aProfMons)
    {
        // Passing -1 and false disables the same-tribe multiplier, so this is the plain total
        // without the metal bonus.
        return aProfMons.Select(p => this._calcAddExpWithBonus(-1, p.m_speciesId, p.m_rank, p.m_nowExp, false, p.m_bEnableSkillSyntheOnly)).Sum();
    }

    #endregion

    #region calc metal bonus

    public int calcMetalBonus(ArrayList aSelectMonsParam)
    {
        var list = aSelectMonsParam.Cast<MonsterSynthesizeParam>().Select(p=>p.m_monster.m_profMons).ToList();
        return this.calcMetalBonus(list);
    }

    public int calcMetalBonus(IEnumerable<ProfileMonster> aProfMons)
    {
        // Null profiles are skipped; each remaining monster adds the bonus looked up by its
        // species id.
        return (
            from p in aProfMons
            where p != null
            select _getMetalBonus(p.m_speciesId)
        )
        .Sum();
    }
    #endregion

    #region calc exp bonus

    /// <summary>
    /// calculate expBonus.
    /// </summary>
    public int calcExpBonus(MonsterSynthesizeParam baseSynthesizeParam, ArrayList aSelectMonsParam )
    {
        int addTotal = this.calcAddExp(aSelectMonsParam);
        int tribeBonus = 0;
        foreach (MonsterSynthesizeParam p in aSelectMonsParam)
        {
            // This tests the base param, not p, so with no base monster every iteration is skipped
            // and the result is 0.
            if (baseSynthesizeParam.m_monster == null )
            {
                continue;
            }
            int addFamilyId = p.m_monster.m_profMons.m_speciesId;
            int addMonsterRank = p.m_monster.m_profMons.m_rank;
            int addMonsterExp = p.m_monster.m_profMons.m_nowExp;
            tribeBonus +=
                this._calcAddExpWithBonus(baseSynthesizeParam.m_monster.m_profMons.m_speciesId, addFamilyId, addMonsterRank, addMonsterExp, true, p.m_monster.m_profMons.m_bEnableSkillSyntheOnly);
        }
        // Returns only the tribe surplus. For example, a plain total of 100 and a tribe-weighted
        // total of 150 give 50.
        return (tribeBonus > 0) ? tribeBonus - addTotal : 0;
    }

    #endregion

    //====================================================================================================================

    #region private 

    /// <summary>
    /// Get Metal Bonus value.
    /// </summary>
    private int _getMetalBonus(int id)
    {
        return this._profileMetalBonus.selectMetalBonus(id);
    }

    #endregion

}
