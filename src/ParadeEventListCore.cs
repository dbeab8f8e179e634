/*
 * Scrollable list that builds one ParadeEventItemBase per event profile and passes the detail
 * callback to each row. restart clears the list and rebuilds it from a new profile list, and
 * enable(true) first ends any touch left pending on each row.
 */
using System.Collections.Generic;

using pumpkin;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;
using pumpkin.tween;
using pumpkin.geom;

public class ParadeEventListCore : ScrollViewBase {
    private ParadeEventListView.callbackEventDetail _callbackEventDetail = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ParadeEventListCore( DisplayObjectContainer baseMc, List<ProfileEventList> aEventList, ParadeEventListView.callbackEventDetail callbackEventDetail, CallbackFunc cbTouch ) : base( baseMc, cbTouch )
    {
        // Set before setItem passes it to every row; the base constructor has already run by this
        // point.
        _callbackEventDetail = callbackEventDetail;
        setItem( aEventList );
    }

    /// <summary>
    /// 構築
    /// </summary>
    public override void construct( DisplayObject baseMc, CallbackFunc cbTouch, CallbackFunc cbLongTouch, CallbackFunc cbTouchDown, int cbtType = 0)
    {
        // The input priority is set before base.construct runs.
        _inputPrio = ParadeEventListView.INPUT_SCROLL;
        base.construct( baseMc, cbTouch, cbLongTouch, cbTouchDown, cbtType );
    }

    public override void release()
    {
        base.release();
    }

    public void restart( List<ProfileEventList> aEventList )
    {
        reset();
        setItem( aEventList );
    }

    private void setItem( List<ProfileEventList> aEventList )
    {
        foreach( ProfileEventList profile in aEventList ) {
            _addItem( new ParadeEventItemBase( profile, _callbackEventDetail ) );
        }
    }

    public override void enable( bool bEnable )
	{
		if( bEnable == true )
		{
			// The cast holds because setItem adds only ParadeEventItemBase rows.
			foreach( ParadeEventItemBase item in _aItem )
			{
				item.resetTouch();
			}
		}

		base.enable( bEnable );
	}
}
