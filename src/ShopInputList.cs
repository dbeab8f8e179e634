/*
 * Drives a pop-up scroll list of integer choices, one ShopInputListItem per value. It starts
 * hidden. open fills it and scrolls to the current value, and close hides it and disables it. A
 * touched item first ends its own touch state and is then passed to the callback given to the
 * constructor.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

using CallbackFunc = ScrollViewBase.CallbackFunc;

/// <summary>
/// 入力リスト
/// </summary>
public class ShopInputList : ScrollViewBase
{
    private CallbackFunc m_cbSelect = null;     // 選択コールバック

    /// <summary>
	/// コンストラクタ
	/// </summary>
	public ShopInputList( MovieClip baseMc, int cbtType, CallbackFunc cbSelect ) : base( baseMc.getChildByName( "listMc" ) as DisplayObjectContainer, null, null, null, cbtType )
    {
        // Routes the base class's item touches to _cbTouchItem.
        _cbTouch = _cbTouchItem;
        m_cbSelect = cbSelect;

        // リストベースサイズ調整
        MovieClip tabBaseMc = _baseMc.getChildByName( "tabBaseMc" ) as MovieClip;
        AsPoint size = new AsPoint( tabBaseMc.width, tabBaseMc.height );
        // Redraws the scale-9 "base" part of "tabBaseMc" at the clip's current size.
        Scale9Mc.Update( tabBaseMc, "base", size );

        _baseMc.visible = false;
        enable( true );
    }

    /// <summary>
    /// オープン
    /// </summary>
    public void open( ArrayList aData , int data )
    {
        _baseMc.visible = true;
        enable( true );
        // reset runs before items are added. _setScroll runs last, because it reads _aItem as
        // filled by _setItem.
        reset();
        _setItem( aData );
        _setScroll( data );
    }

    /// <summary>
    /// クローズ
    /// </summary>
    public void close()
    {
        InputManager.getInstance().bIgnoreNextClick = true;
        _baseMc.visible = false;
        enable( false );
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void release()
    {
        base.release();
        _baseMc = null;
    }

    /// <summary>
    /// アイテム設定
    /// </summary>
    private void _setItem( ArrayList aData )
    {
        // Each element must be a boxed int, or the foreach cast throws InvalidCastException.
        foreach( int data in aData )
        {
            _addItem( new ShopInputListItem( data ) );
        }
    }

    /// <summary>
    /// スクロール設定
    /// </summary>
    private void _setScroll( int data )
    {
        int count = _aItem.Count;
        for( int i = 0; i < count;++i) {
            ShopInputListItem item = _aItem[i] as ShopInputListItem;
            if( item.m_data == data ) {
                // The list scrolls so that the matching item is at the top. For example, with a 50
                // px item size and a match at index 4, the position is -200. With a scroll size of
                // 150 the position is clamped to -150, so the list does not scroll past its end.
                // With duplicate values the first match wins.
                _calcTouchScroll.m_scrollPos = -item.m_size * i;
                if( _calcTouchScroll.m_scrollSize < -_calcTouchScroll.m_scrollPos) {
                    _calcTouchScroll.m_scrollPos = -_calcTouchScroll.m_scrollSize;
                    _updateScrollBar();
                }
                break;
            }
        }
    }

    /// <summary>
    /// 項目タッチ
    /// </summary>
    /// <param name="item"></param>
    private void _cbTouchItem( ScrollViewItemBase item )
    {
        ShopInputListItem inputItem = item as ShopInputListItem;
        // Items of any other type are ignored.
        if( inputItem != null) {
            inputItem.touchEnd();
            m_cbSelect( inputItem );
        }
    }
}
