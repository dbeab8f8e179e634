/*
 * Immutable record of one player's display details for the multi-battle UI, filled once by the
 * constructor; the -1 initialisers are always overwritten there.
 */
using UnityEngine;

public class MultiUIPlayerSetting{

    public readonly bool m_bMyMonster;
    public readonly int m_playerNo = -1;
    public readonly int m_symbolId = -1;
    public readonly string m_playerName;
    public readonly int m_vipRank;
    public readonly BattleMonster m_battleMonster;

    public MultiUIPlayerSetting( 
            bool bMyMonster, int playerNo, int symbolId, string playerName, int vipRank, BattleMonster bm ){
        m_bMyMonster = bMyMonster;
        m_playerNo = playerNo;
        m_symbolId = symbolId;
        m_playerName = playerName;
        m_vipRank = vipRank;
        m_battleMonster = bm;
    }
}
