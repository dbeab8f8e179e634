/*
 * Ties each rank from D to SS to a child clip of rankMc, named rank01Mc to rank06Mc, and shows or
 * hides those clips from a rank-to-bool dictionary. The constructor looks up all six clips once.
 * update changes only the ranks it is given.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterSynthesizeAutoSelectRankSelectStatus
{
    static readonly Dictionary< MonsterSynthesizeAutoSelectMonsterRank , string > _RANKMC_NAME = new Dictionary< MonsterSynthesizeAutoSelectMonsterRank , string >(){
        { MonsterSynthesizeAutoSelectMonsterRank.D , "rank01Mc" }
    ,   { MonsterSynthesizeAutoSelectMonsterRank.C , "rank02Mc" }
    ,   { MonsterSynthesizeAutoSelectMonsterRank.B , "rank03Mc" }
    ,   { MonsterSynthesizeAutoSelectMonsterRank.A , "rank04Mc" }
    ,   { MonsterSynthesizeAutoSelectMonsterRank.S , "rank05Mc" }
    ,   { MonsterSynthesizeAutoSelectMonsterRank.SS , "rank06Mc" }
    };

    Dictionary< MonsterSynthesizeAutoSelectMonsterRank , pumpkin.display.MovieClip > _mcMap = new Dictionary< MonsterSynthesizeAutoSelectMonsterRank , pumpkin.display.MovieClip >();

    public MonsterSynthesizeAutoSelectRankSelectStatus( pumpkin.display.DisplayObjectContainer rankMc )
    {
        // The as cast stores null for a rank whose child is not a MovieClip.
        _RANKMC_NAME
        .Select( p => new { type = p.Key , mcName = p.Value }).ToList()
        .ForEach( p => _mcMap[p.type] = rankMc.getChildByName( p.mcName ) as pumpkin.display.MovieClip );
    }

    public void release(){
         _mcMap.Clear();
    }

    public void update( Dictionary< MonsterSynthesizeAutoSelectMonsterRank , bool > rankSelect )
    {
        // Ranks with no clip entry, such as SSS, are skipped. Ranks missing from rankSelect keep
        // their current visibility.
        rankSelect.Select( p => new { type = p.Key , isEnable = p.Value })
        .Where( p => _mcMap.ContainsKey( p.type ))
        .ToList()
        .ForEach( p => ( _mcMap[ p.type ] as pumpkin.display.DisplayObject ).visible = p.isEnable);


    }
}
