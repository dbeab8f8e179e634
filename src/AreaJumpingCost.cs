/*
 * Holds one row of a jump-cost table between two places, giving a wing count and a gem price.
 * setProfile fills a row from a Hashtable. The static getJumpingCost scans a list of rows for one
 * exact from/to pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AreaJumpingCost : ProfileBase
{
    public AreaJumpingCost() { }

    public int m_fromId { get; private set; }

    public int m_toId { get; private set; }

    public int m_wingNum { get; private set; }

    public int m_gem { get; private set; }

    public override void setProfile(Hashtable objectData)
    {
        this.m_fromId = AScomp.toInt(objectData["fromId"]);
        this.m_toId = AScomp.toInt(objectData["toId"]);
        this.m_wingNum = AScomp.toInt(objectData["wingNum"]);
        this.m_gem = AScomp.toInt(objectData["gem"]);
    }

    public override void reset()
    {
        this.m_fromId = 0;
        this.m_toId = 0;
        this.m_wingNum = 0;
        this.m_gem = 0;
    }

    /// <summary>
    /// Direction matters: a row matches only if its fromId and toId match in that order, and the
    /// first match wins. useGem returns m_gem instead of m_wingNum. When nothing matches it asserts
    /// and returns -1, which callers must not treat as a cost.
    /// </summary>
    public static int getJumpingCost(List<AreaJumpingCost> jumpingCostList, int fromId, int toId, bool useGem = false)
    {
        foreach (var jumpingCost in jumpingCostList)
        {
            if (jumpingCost.m_fromId == fromId && jumpingCost.m_toId == toId)
            {
                return useGem ? jumpingCost.m_gem : jumpingCost.m_wingNum;
            }
        }

        DebugUtil.assert(false, "指定された出発地点・目標地点に合致するコスト情報がありません");

        return -1;
    }
}
