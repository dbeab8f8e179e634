/*
 * Shows a single-choice sort window with one option and also provides the static sort routine for
 * reference book lists. Picking the option stores its id in _selectId, which stays -1 until a
 * choice is made.
 */
using UnityEngine;
using System.Collections;
using pumpkin.text;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using System.Collections.Generic;

public class ReferenceBookSort : WindowSelectSingleWindowBase
{
    // === 並び変え番号定義 ===
    public const int SORT_ID_NUM = 1;
    

    protected int _selectId;

    public int m_selectId { get { return _selectId; } }


    // 並び変え
    public ReferenceBookSort( DisplayObjectContainer parent )
    {
        _selectId = -1;

        MessageManager messageManager = MessageManager.getInstance();
        List< WindowSelectButtonBase > buttonList = new List< WindowSelectButtonBase >()
            {
            new WindowSelectButtonSelect( messageManager.getMessage( 1161 ), this._cbSelect, SORT_ID_NUM ),
            };
         construct( parent, messageManager.getMessage( 1160 ), new ArrayList(), buttonList );
    }



    private void _cbSelect( int sortId ) { _selectId = sortId; }


    // === ソート規約 ===
    public static ArrayList exeSort( ArrayList aSort, int sortId )
    {
        // Sorting a shallow copy leaves the caller's list order unchanged while sharing the same
        // entry objects.
        ArrayList aResult = aSort.Clone() as ArrayList;

        // 並び変え項目
        ZnCallback.SortCallback cbFunc = null;
        switch( sortId )
        {
        case SORT_ID_NUM: cbFunc = cbSortNumber; break;
        // An unknown id trips the debug assert and leaves cbFunc null, so the copy is returned
        // unsorted.
        default: DebugUtil.assert( false, "invalid sort id" ); break;
        }

        // 並び変え
        if( cbFunc != null ) { AScomp.sort( aResult, cbFunc ); }


        return aResult;
    }

    public static bool cbSortNumber( object objectLeft, object objectRight )
    {
        ReferenceBookInfoBase monsterInfoLeft  = objectLeft  as ReferenceBookInfoBase;
        ReferenceBookInfoBase monsterInfoRight = objectRight as ReferenceBookInfoBase;

        // Returns true only when the left entry's number is strictly greater; equal numbers give
        // false.
        return ( (monsterInfoLeft.m_number) > (monsterInfoRight.m_number) );
    }
}
