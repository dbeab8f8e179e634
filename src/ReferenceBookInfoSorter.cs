/*
 * Supplies static comparers that order reference book entries for the search menu, each matching
 * the Callback delegate and returning a negative, zero or positive int. Born time and kill count
 * sort in descending order, while number, kana, tribe and rank sort ascending. When two entries
 * tie on their own key, each comparer other than compareNumber falls back to compareNumber, so the
 * entry number is the last tiebreaker. The tribe, rank and kill-count comparers read fields found
 * only on ReferenceBookInfoMonster and give fixed results for other entry types.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 検索メニューのソートを扱う情報を抽出
/// </summary>
public class ReferenceBookInfoSorter
{
    public delegate int Callback( ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight );

    /// <summary>
    /// Accepts either an entry itself or a Hashtable that holds the entry under the "info" key.
    /// </summary>
    private static ReferenceBookInfoBase _getBookInfoBase( object objectData )
    {
        if(objectData as ReferenceBookInfoBase != null) { return ( objectData as ReferenceBookInfoBase ); }
        return (objectData as Hashtable)[ "info" ] as ReferenceBookInfoBase;
    }


    /// <summary>
    /// Subtracts left from right, so a later born time sorts first; for example left 100 and right
    /// 250 give 150, placing the left entry after the right one.
    /// </summary>
    public static int compareBorn( ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight )
    {
        ReferenceBookInfoBase boorkInfoLeft  = objectLeft;
        ReferenceBookInfoBase boorkInfoRight = objectRight;


        // 発見日時
        int value = boorkInfoRight.m_bornTime - boorkInfoLeft.m_bornTime;
        if( value == 0 )
        {
            // モンスター番号
            value = compareNumber( objectLeft, objectRight );
        }


        return value;
    }

    /// <summary>
    /// Returns the raw difference of entry numbers rather than -1/0/1, so numbers 12 and 5 give 7
    /// and callers should only test the sign.
    /// </summary>
    public static int compareNumber( ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight )
    {
        ReferenceBookInfoBase boorkInfoLeft  = objectLeft;
        ReferenceBookInfoBase boorkInfoRight = objectRight;


        // モンスター番号
        int value = boorkInfoLeft.m_number - boorkInfoRight.m_number;


        return value;
    }

    public static int compareKana( ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight )
    {
        ReferenceBookInfoBase boorkInfoLeft  = objectLeft;
        ReferenceBookInfoBase boorkInfoRight = objectRight;
        
        // カスタマイズが必要なので文字列で比較
        string stringLeft  = boorkInfoLeft.m_kana;
        string stringRight = boorkInfoRight.m_kana;

        // Clamps the CompareTo result to -1, 0 or 1 so the tie test below works whatever magnitude
        // the string comparison returns.
        int value = stringLeft.CompareTo( stringRight ) < 0 ? -1 : stringLeft.CompareTo( stringRight ) > 0 ? 1 : 0;
        if( value == 0 )
        {
            // モンスター番号
            value = compareNumber( objectLeft, objectRight );
        }


        return value;
    }

    public static int compareTribe( ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight )
    {
        ReferenceBookInfoMonster monsterInfoLeft  = objectLeft  as ReferenceBookInfoMonster;
        ReferenceBookInfoMonster monsterInfoRight = objectRight as ReferenceBookInfoMonster;
        // A non-monster on the left makes the pair count as equal, and a non-monster only on the
        // right places the left monster after it.
        if( monsterInfoLeft == null ) { return 0; }
        if( monsterInfoRight == null ) { return 1; }

        // 種族情報
        int value = monsterInfoLeft.m_tribe - monsterInfoRight.m_tribe;
        if( value == 0 )
        {
            // モンスター番号
            value = compareNumber( objectLeft, objectRight );
        }


        return value;
    }

    public static int compareRank( ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight )
    {
        ReferenceBookInfoMonster monsterInfoLeft  = objectLeft  as ReferenceBookInfoMonster;
        ReferenceBookInfoMonster monsterInfoRight = objectRight as ReferenceBookInfoMonster;
        if( monsterInfoLeft  == null ) { return 0; }
        if( monsterInfoRight == null ) { return 1; }

        // 階級情報
        int value = monsterInfoLeft.m_rank - monsterInfoRight.m_rank;
        if( value == 0 )
        {
            // モンスター番号
            value = compareNumber( objectLeft, objectRight );
        }

        
        return value;
    }

    public static int compareKillNum( ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight )
    {
        ReferenceBookInfoMonster monsterInfoLeft  = objectLeft  as ReferenceBookInfoMonster;
        ReferenceBookInfoMonster monsterInfoRight = objectRight as ReferenceBookInfoMonster;
        if( monsterInfoLeft  == null ) { return 0; }
        if( monsterInfoRight == null ) { return 1; }

        // 倒した数(多い方が上)
        int value = monsterInfoRight.m_killNum - monsterInfoLeft.m_killNum;
        if( value == 0 )
        {
            // モンスター番号
            value = compareNumber( objectLeft, objectRight );
        }

        
        return value;
    }
}
