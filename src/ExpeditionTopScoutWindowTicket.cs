/*
 * Specializes the expedition scout window for a cost paid with a ticket item. Every label and icon
 * comes from the item found by the expedition's needed category and id, and the message templates
 * are filled by replacing the /item/, /itemNum/ or /num/, and /unit/ placeholders. _initialize
 * runs the base setup, prepares the price area and then calls _updateTicketInfo, which runs again
 * whenever the base reports a hold through _onHeld. enable also turns the single-run button off
 * when the user owns fewer items than required.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.tween;
using UnityEngine;

public class ExpeditionTopScoutWindowTicket : ExpeditionTopScoutWindowBase {
	/// <summary>
	/// Size passed to each ItemIcon created in this class.
	/// </summary>
	private const int _ICON_SIZE = 64;

	/// <summary>
	/// Icons for the price slot, the once-button and the count panel; release frees each one.
	/// </summary>
	protected ItemIcon _itemIcon_Price;
	protected ItemIcon _itemIcon_Btn;
	protected ItemIcon _itemIcon_Count;

	public ExpeditionTopScoutWindowTicket( ExpeditionInfoParam infoParam, System.Action<ExpeditionSelectInfo> cbSelected, System.Action< ExpeditionTopScoutWindowBase > cbInfoSelected, System.Action<ExpeditionTopScoutWindowBase, bool> cbMonsStatusWnd, System.Action<ExpeditionInfoParam> cbHeld )
		: base( infoParam, cbSelected, cbInfoSelected, cbMonsStatusWnd, cbHeld  ) {
	}

	protected override string _getLabel() {
		return "coupon";
	}

	/// <summary>
	/// Builds the single-run button label from message 1445 with the ticket's name, the required
	/// count passed through ZnUtils.str2zenkaku, and the ticket unit; the cast requires the item
	/// found for the spec to be a ProfileItemTicket.
	/// </summary>
	protected override string _getBtnOnceText() {
		var itemSpec = new ItemSpec( m_expeditionInfo.m_needItemCategory, m_expeditionInfo.m_needItemId );
		ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( itemSpec );
		ProfileItemTicket itemTicket = itemData as ProfileItemTicket;
		return MessageManager.getInstance().getMessage( 1445 )
			.Replace( "/item/", itemTicket.m_name )
			.Replace( "/itemNum/", ZnUtils.str2zenkaku( m_expeditionInfo.m_needItemNum.ToString() ) )
			.Replace( "/unit/", _unitString()); 
	}

	protected override int _paymentType {
		get { return 8; }
	}

	protected override void _initialize( ExpeditionInfoParam infoParam ) {
		base._initialize( infoParam );
		
		// Shows the item slot and hides the iconJem and iconGold children, so the ticket icon
		// added below is what appears in the price area.
		_mc.getChildByTree( "infoMc.itemNull" ).visible = true;
		_mc.getChildByTree("infoMc.iconJem").visible = false;
		_mc.getChildByTree("infoMc.iconGold").visible = false;
		
		var itemSpec = new ItemSpec( infoParam.m_needItemCategory, infoParam.m_needItemId );
		ProfileItemTicket itemTicket = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( itemSpec ) as ProfileItemTicket;
		// The description uses message 1451 with the count as a plain ToString, unlike the button
		// label, which converts it.
		TextControl.setText(
			_mc.getChildByTree( "infoMc.textMc.textDt" ),
			MessageManager.getInstance().getMessage( 1451 )
				.Replace( "/item/", itemTicket.m_name )
				.Replace( "/num/", m_expeditionInfo.m_needItemNum.ToString() )
				.Replace( "/unit/", _unitString()) );
		_itemIcon_Price = new ItemIcon( itemSpec, _ICON_SIZE );
		(_mc.getChildByTree( "infoMc.itemNull" ) as MovieClip).addChild( _itemIcon_Price );
		
		// Fills the count panel and the button icon; each part is skipped when its target clip or
		// button is null.
		_updateTicketInfo();
	}

	public override void release() {
		// Each icon is released only when present and its field is then nulled, so a second
		// release does nothing more to the icons.
		if( _itemIcon_Price != null ) _itemIcon_Price.Release();
		_itemIcon_Price = null;
		if( _itemIcon_Btn != null ) _itemIcon_Btn.Release();
		_itemIcon_Btn = null;
		if( _itemIcon_Count != null ) _itemIcon_Count.Release();
		_itemIcon_Count = null;
		base.release();
	}

	/// <summary>
	/// The base handles the hold first, then the count text and icons are rebuilt from the current
	/// owned amount.
	/// </summary>
	protected override void _onHeld() {
		base._onHeld();
		_updateTicketInfo();
	}

	public override void enable( bool b ) {
		base.enable( b );
		if(b) {
			// 利用アイテム有無で切り替え
			int iHaveNum = ProfileSystem.m_profileUser.getItemNum( m_expeditionInfo.m_needItemCategory, m_expeditionInfo.m_needItemId );
			// This check runs only when enabling and after the base has enabled everything; for
			// example, owning 1 ticket with m_needItemNum 3 leaves the once-button disabled.
			if( _btnOnce != null && iHaveNum < m_expeditionInfo.m_needItemNum ) {
				_btnOnce.enable( false );
			}
		}
	}

	protected void _updateTicketInfo() {
		var itemSpec = new ItemSpec( m_expeditionInfo.m_needItemCategory, m_expeditionInfo.m_needItemId );
		ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( itemSpec );
		
		var mcCount = _mc.getChildByTree( "couponCountMc" ) as MovieClip;
		if( mcCount != null ) {
			TextControl.setText( mcCount.getChildByTree( "titleMc.textDt" ), itemData.m_name );
			// The owned amount is read from the user profile on every call, so the number shown
			// reflects the latest holdings.
			int iHaveNum = ProfileSystem.m_profileUser.getItemNum( m_expeditionInfo.m_needItemCategory, m_expeditionInfo.m_needItemId );
			TextControl.setText( mcCount.getChildByTree( "numMc.textDt" ), iHaveNum.ToString() );
			_itemIcon_Count = new ItemIcon( itemSpec, _ICON_SIZE );
			(mcCount.getChildByTree( "itemNull" ) as MovieClip).addChild( _itemIcon_Count );
		}

		if( _btnOnce != null ) {
			_itemIcon_Btn = new ItemIcon( itemSpec, _ICON_SIZE );
			( _btnOnce.movie.getChildByTree( "itemNull" ) as MovieClip ).addChild( _itemIcon_Btn );
		}
	}

	/// <summary>
	/// Looks the ticket up by category and id and returns its m_unit, which fills the /unit/
	/// placeholder in both message texts.
	/// </summary>
	private string _unitString() {
		var tmpItemData = ProfileSystem.m_pItemDataManager.getItemObjectFromId(m_expeditionInfo.m_needItemCategory, m_expeditionInfo.m_needItemId);
		var tmpItemTicket = tmpItemData as ProfileItemTicket;
		return tmpItemTicket.m_unit;
	}
}
