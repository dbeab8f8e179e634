/*
 * Builds a scrollable list of gem-spending campaign rows, one per UseGemCampaignData, each showing
 * its gem threshold and reward text. A row offers a receive button only when the reward is not yet
 * received and the player's used-gem total has reached the threshold, and a click passes the
 * campaign id and the row itself to the caller's callback. Rows create their movie clip lazily the
 * first time they scroll into range. Every row reports one height, read once from a sample clip,
 * so the list can lay out before any row is drawn.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using UnityEngine;


public class UseGemCampaignScrollView : ScrollViewBase
{
	public UseGemCampaignScrollView( DisplayObject listMc , int usedGemNumber, List<UseGemCampaignData> campaignItems, Action<int, UseGemCampaignScrollViewItem> onClickReceiveButton )
	      : base( listMc , null , null , null , 0 )
	{      
		MovieClip maskMc = (MovieClip)_baseMc.getChildByName("maskMc");
		maskMc.setMaskTextureFilterMode(FilterMode.Bilinear);
		// This clip is only measured: its height is handed to every row as the scroll size, since
		// rows have no real clip until _inRange.
		MovieClip sampleItem = (MovieClip)ResourceManager.getInstance().createResource("campaignListItemMc", "UserInterface/UI_UseGemCampaign.swf");
		
		foreach( UseGemCampaignData campaignItemData in campaignItems)
		{
			_addItem( new UseGemCampaignScrollViewItem(usedGemNumber, campaignItemData, onClickReceiveButton, sampleItem.height));
		}
		
		// Runs once, after every row is added, so the layout covers the whole list.
		_updateItemList();
	}
	
	
	public override void release()
	{
		base.release();
	}
	
	public override void control()
	{
		base.control();
	}
}

public class UseGemCampaignScrollViewItem : ScrollViewItemBase
{
	private int _usedGem;
	private UseGemCampaignData _campaignData;
	private MovieClip _listItemMc;
	private ButtonBase _receiveButton;
	
	private Action<int, UseGemCampaignScrollViewItem> _onClickReceiveButton;
	private float _contentHeigth;
	
	public UseGemCampaignScrollViewItem(int    usedGemNumber
	                                   ,UseGemCampaignData    data
	                                   ,Action<int, UseGemCampaignScrollViewItem> onClickReceiveButton
	                                   ,float contentHeigth)
	{
		_usedGem            = usedGemNumber;
		_campaignData       = data;
		_onClickReceiveButton = onClickReceiveButton;
		_contentHeigth      = contentHeigth;
		
		// An empty clip stands in until the row first comes into range and _inRange swaps in the
		// real list item.
		construct( new MovieClip() );      
	}
	
	public override void release()
	{      
		base.release();
	}
	
	protected override void _inRange()
	{	   
		base._inRange();
		
		// Leaving and re-entering range keeps the existing clip, so texts and the button are set
		// up only once.
		if ( _listItemMc != null ) return;
		
		_listItemMc = ResourceManager.getInstance().createResource("campaignListItemMc", "UserInterface/UI_UseGemCampaign.swf");		
		construct( _listItemMc );
		
		string temp_messageText = MessageManager.getInstance().getMessage(2779);
		string text = string.Format( temp_messageText, _campaignData.needGem);
		TextControl.setText( _mc.getChildByTree("needGemTextMc.textDt") , text , false, true);
		TextControl.setText( _mc.getChildByTree("rewardTextMc.textDt") , _campaignData.reward , false, true);
		
		// The threshold counts as reached on equality: with 500 gems used and needGem 500,
		// canReceive is true.
		setCampaignItemState( _campaignData.bReceived , (_usedGem >= _campaignData.needGem) );
	}
	
	protected override float _getScrollSize()
	{
		return _contentHeigth;
	}
	
	protected override bool _touch()
	{
		return true;
	}
	
	protected override bool _longTouch()
	{
		return false;
	}
	
	protected override bool _touchDown()
	{
		return false;
	}
	
	protected override void _onMouseItem( AsPoint pos )
	{
		// The hit button is highlighted and remembered so _offMouseItem can turn it off later.
		ButtonBase button = _getHitButton( pos );
		
		if( button != null )
		{
			button.onButton( pos );
			_onButton = button;
			_bOnBUtton = true;
		}
	}
	
	protected override void _offMouseItem()
	{      
		if( _onButton != null )
		{
			_onButton.offButton( null );
		}
		
		_onButton = null;
		_bOnBUtton = false;
	}
	
	private void _cbOnClickReceiveButton( ButtonBase btn , AsPoint pos )
	{
		_onClickReceiveButton( _campaignData.id, this );
	}
	
	/// <summary>
	/// A received row has its button removed and disabled with text 2776, a reachable one gets a
	/// live button with text 2775, and any other row shows a disabled button with text 2777; the
	/// callback can call this again to move a row to the received state.
	/// </summary>
	public void setCampaignItemState( bool bReceived, bool canReceive )
	{
		if (bReceived )
		{
			if( _receiveButton != null )
				_delButton( _receiveButton );
			
			ZnUtils.StopLabel( _mc.getChildByName("receiveButtonMc") , "disable" );
			TextControl.setIdText( _mc.getChildByTree("receiveButtonMc.textMc.textDt") , 2776 ,false,true );
			ZnUtils.StopLabel( _mc , "disable" );
			return;
		}
		
		if (canReceive)
		{
			TextControl.setIdText( _mc.getChildByTree("receiveButtonMc.textMc.textDt") , 2775 ,false,true );
			ZnUtils.StopLabel( _mc , "offMouse" );
			_receiveButton = new ButtonBase( _mc.getChildByName("receiveButtonMc") , _cbOnClickReceiveButton, null, null, null );	      
			_addButton( _receiveButton );
		}
		else
		{
			ZnUtils.StopLabel( _mc.getChildByName("receiveButtonMc") , "disable" );
			TextControl.setIdText( _mc.getChildByTree("receiveButtonMc.textMc.textDt") , 2777 ,false,true );
			ZnUtils.StopLabel( _mc , "offMouse" );
		}
	}
	
	public int getCampaignItemId()
	{
		return _campaignData.id;
	}
	
}
