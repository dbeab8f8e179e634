/*
 * Scrollable list that builds one MultiLobbyQuestListItem per MultiQuestEventData and hands
 * touches to the callback given to the constructor. The constructor passes that callback to the
 * base, then fills the list. restart clears the items with reset before refilling from a new event
 * list. detailEnd closes the touch on the item whose event id matches, and enable(true) clears
 * every item's touch state before the base enables the list.
 */
using System.Collections.Generic;

using pumpkin.events;

using pumpkin.display;



/**

 * 	マルチメニュー[パーティ参加 / パレードを見る]

 *	MultiLobbyQuestListItem を格納

 */

public class MultiLobbyQuestListCore	: ScrollViewBase {

	//===============================================================

	public MultiLobbyQuestListCore( DisplayObjectContainer baseMc, List<MultiQuestEventData> aEventList, CallbackFunc cbTouch )

	: base( (DisplayObject)baseMc, cbTouch, null, null )

	{

		setItem( aEventList );

	}



	/// <summary>
	/// Runs the base setup first so _baseMc is set. The mask filter is raised to Bilinear only when
	/// the layout has a "listPartsNull" child; in that case "maskMc" is expected to exist.
	/// </summary>
	public override void construct( DisplayObject baseMc, CallbackFunc cbTouch, CallbackFunc cbLongTouch, CallbackFunc cbTouchDown, int cbtType = 0 )

	{

		base.construct( baseMc, cbTouch, cbLongTouch, cbTouchDown, cbtType );



		// マスクの画質を引き上げるための

		MovieClip noneMaskMc	= _baseMc.getChildByNameNullable("listPartsNull") as MovieClip;

		if(noneMaskMc != null) {

			MovieClip maskMc = _baseMc.getChildByName("maskMc") as MovieClip;

			maskMc.setMaskTextureFilterMode(UnityEngine.FilterMode.Bilinear);

		}

	}

	

	public override void release()

	{

		base.release();

	}



	/// <summary>
	/// Calling reset before setItem keeps entries from the old list out of the new one.
	/// </summary>
	public void restart( List<MultiQuestEventData> aEventList ) {

		this.reset();

		

		this.setItem( aEventList );

	}



	private void setItem( List<MultiQuestEventData> aEventList )

	{

		// Items are added in list order, so the order of aEventList is the on-screen order.
		foreach (MultiQuestEventData profile in aEventList ) {

			this._addItem( new MultiLobbyQuestListItem( profile ) );

		}

	}



	/// <summary>
	/// Only the first item whose event id matches gets its touch ended. When no item matches,
	/// nothing happens.
	/// </summary>
	public void detailEnd(MultiQuestEventData profile) {

		foreach(MultiLobbyQuestListItem item in _aItem) {

			if(item.m_profile.m_eventId == profile.m_eventId) {

				base._cbTouchEnd( item );

				break;

			}

		}

	}





	// MARK : override

	public override void enable(bool bEnable) {

		// When the list is re-enabled, each item's touch is cleared first, so a press held from
		// before is not carried over.
		if(bEnable == true) {

			foreach(MultiLobbyQuestListItem item in _aItem) {

				item.resetTouch();

			}

		}

		base.enable(bEnable);

	}

}
