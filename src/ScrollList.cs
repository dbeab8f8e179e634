/*
 * Scroll view whose items are rows of reference book entries framed by top and bottom margin
 * spacers sized from marker children of the base clip.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.text;

public class ScrollList : ScrollViewBase
{
    protected float _marginTop;
    protected float _marginBottom;

    public ScrollList( DisplayObjectContainer baseMc, ScrollViewBase.CallbackFunc cbTouch )
        : base( baseMc
    , cbTouch
    , null
    , null
    , 0 )
    {

        _marginTop    = baseMc.getChildByName( "listAreaTop"    ).y;
        // The bottom margin is 576 minus the listAreaBottom marker's y, so a marker at 500 gives
        // 76.
        _marginBottom = 576f - baseMc.getChildByName( "listAreaBottom" ).y;

    }
    public override void release()
    {
        base.release();
    }

    public void addListItem( ArrayList aLineMons )
    {
        _addItem( new ScrollViewMargin( _marginTop ) );
        
        for( int i = 0; i < aLineMons.Count; i++ )
        {
            ArrayList aMons = aLineMons[ i ] as ArrayList;
            // Null or empty rows are skipped, so only rows with entries become items between the
            // two margins.
            if( aMons == null || aMons.Count <= 0 ) { continue; }

            ScrollListItem scrollListItem = new ScrollListItem( aMons );
            _addItem( scrollListItem );
        }

        _addItem( new ScrollViewMargin( _marginBottom ) );
    }

    public void resetPosition()
    {
        _calcTouchScroll.m_scrollPos = 0;
    }

    public void removeListItem()
    {
        foreach( ScrollViewItemBase item in _aItem )
        {
            item.release();
        }
        // The margin spacers are released along with the rows, so addListItem must run again to
        // rebuild both.
        _aItem = new ArrayList();
    }
}
