/*
 * Builds the confirmation content for starting an expedition. The payment type picks the cost
 * text, price and icons, and a ticket block is added when the pass is used. The clip is then
 * wrapped in a yes/no window. The owner calls control() each frame and polls m_bEnd and m_bSelect.
 * close() only requests closing; the request is carried out once the window has opened.
 */
using System;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.utils;
using pumpkin.swf;

public class ExpeditionStartWindow {
	private MovieClip	_mc;
	
	private WindowYesNoWindow _window;

	private bool	_bSelect;
	private bool	_bClose;

	private ExpeditionScoutPngImage _icon;

	
	public ExpeditionStartWindow( ExpeditionSelectInfo selectInfo, bool bSingle) {
		_mc = ResourceManager.getInstance().createResource( "startWindowMc", "Expedition/UI_Expedition.swf");

		int times = 1; if(!bSingle){ times = selectInfo.m_times; }	//!< 単発の時は回数をいじらない。
		string num = string.Empty; 
		int textId = 1453;
		string text = string.Empty;
		bool bCoupon = false;
		ProfileSystem.getInstance().m_profileExpedition.checkNexyDay();
		// Case 2 hides iconGold, case 1 hides iconJem, and case 8 hides both and loads an item
		// icon. Any other value leaves num and text empty and keeps textId 1453.
		switch( selectInfo.m_selectedPayment) {
		case 2:
			((_mc.getChildByName("iconGold") as MovieClip)).visible = false;
			// If neither free nor pass is used, the price is shown and times fills the message
			// twice. If free and pass are both used and it is not single, the price is shown with
			// message 1462. If single, num is "0". Otherwise the price is shown and the message
			// depends on the pass.
			if( selectInfo.m_bIsUseFree == false && selectInfo.m_bIsUseExpeditionPass == false) {
				num += selectInfo.totalPrice();
				text = Printf.printf( new object[]{ MessageManager.getInstance().getMessage( 1457), times, times});
			} else if( selectInfo.m_bIsUseFree && selectInfo.m_bIsUseExpeditionPass && !bSingle) {
				num += selectInfo.totalPrice();
				text = MessageManager.getInstance().getMessage( 1462);
			} else if( bSingle) {
				num = "0";
				text = MessageManager.getInstance().getMessage( selectInfo.m_bIsUseFree ? 1458 : 1459);
			} else {
				num += selectInfo.totalPrice();
				text = MessageManager.getInstance().getMessage( selectInfo.m_bIsUseExpeditionPass ? 1461 : 1460);
			}
			// The ticket block is shown when the pass is used, except for a free single scout.
			bCoupon = selectInfo.m_bIsUseExpeditionPass && !( selectInfo.m_bIsUseFree && bSingle);
			((_mc.getChildByName("onceFreeIconMc")) as MovieClip).visible = selectInfo.m_bIsUseFree && bSingle;
			break;
		case 1:
			textId = 1452;
			num += selectInfo.totalPrice();
			((_mc.getChildByName("iconJem") as MovieClip)).visible = false;
			text = Printf.printf( new object[]{ MessageManager.getInstance().getMessage( 1463), times, times});
			((_mc.getChildByName("onceFreeIconMc")) as MovieClip).visible = false;
			break;
		case 8:
			textId = 1454;
			num += selectInfo.totalPrice();
			_mc.getChildByName("iconGold").visible = false;
			_mc.getChildByName("iconJem").visible = false;
			{
				DisplayObjectContainer parent = _mc.getChildByName( "itemNull") as DisplayObjectContainer;
				_icon = new ExpeditionScoutPngImage( selectInfo.m_info.getNeedItemIconFilePath(), false);
				_icon.setParent( parent);
				text = Printf.printf( new object[]{ MessageManager.getInstance().getMessage( 1464), times, times});
			}
			((_mc.getChildByName("onceFreeIconMc")) as MovieClip).visible = false;
			break;
		}

		if( bCoupon) {
						// Picks "useTicket1" when the text has no newline and "useTicket"
						// otherwise. The count line is formatted with the current number of
						// coupons and that number minus one.
						ZnUtils.StopLabel( _mc, "useTicket" + ( text.IndexOf("\n") == -1 ? "1" : string.Empty));
						TextControl.setIdText( ((TextField)_mc.getChildByTree( "ticketTextMc.textDt")),1455);
						int numCoupon = ProfileSystem.getInstance().m_profileExpedition.m_numCoupon;
						TextControl.setText(
								_mc.getChildByTree( "ticketNumMc.textDt"),
								Printf.printf( new object[]{ 
										MessageManager.getInstance().getMessage( 1456),
										numCoupon,numCoupon -1}));
		}
		{
			// Replaces the "/unit/" placeholder in the message with the selection's unit string.
			string text2 = MessageManager.getInstance().getMessage( textId).Replace( "/unit/", selectInfo.getUnitString());
			TextControl.setText( _mc.getChildByTree( "jemTextMc.textDt"), text2);
			TextControl.setText( _mc.getChildByTree( "jemNumMc.textDt"), num);

		}
		TextControl.setText( _mc.getChildByTree( "monsterTextMc.textDt"), ZnUtils.str2zenkaku(text));
		TextControl.setFieldCenter( _mc.getChildByTree( "monsterTextMc.textDt"));
		
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addCloseButton( 1447);
		config.addClosedCallback( _cbYesNoClose);
		config.addInputLevel( 0);
		config.addButtonPush( false);
		config.addImage( _mc);
		_window = new WindowYesNoWindow( config);
	}

	public bool m_bSelect { get { return _bSelect; }  }
	/// <summary>
	/// Also true when there is no window, for example after release().
	/// </summary>
	public bool m_bEnd { get { return _window == null || _window.m_bClosed; } }
	public void release() {
		if( _icon != null) {
			_icon.release();
			_icon = null;
		}
		if( _mc != null) {
			if( _mc.parent != null) {
				_mc.parent.removeChild( _mc);
			}
		}
		_mc = null;
		if( _window != null)
		{
			_window.release();
		}
		_window = null;
	}
	
	public void control() {
		// A close requested through close() stays pending until the window reports m_bOpened, then
		// is carried out once.
		if( _bClose && _window.m_bOpened) {
			_bClose = false;
			_window.close();
		}

		if( _window != null) {
			_window.control();
		}
	}

	public void close() {
		_bClose = true;
	}

	/// <summary>
	/// Set whenever the window runs its closed callback; it is never reset to false.
	/// </summary>
	private void _cbYesNoClose( WindowYesNoWindow wnd) {
		_bSelect = true;
	}

}
