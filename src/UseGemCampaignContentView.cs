/*
 * Shows a gem-spending campaign panel. The constructor sends a request and keeps the root hidden;
 * the response builds the reward list, fills the period and used-gem texts, shows the root and
 * calls _changeContentButton. Claiming a reward disables the list and sends a receive request. Its
 * response marks the item, may clear the notify badge and opens a message window; closing that
 * window re-enables the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.geom;

public class UseGemCampaignContentView : CampaignInfomationContentView
{
	public const string SWF_PATH = "UserInterface/UI_UseGemCampaign.swf";
	private const string rootSymbolName = "useGemCampaignContentMc";

	private UseGemCampaignScrollView _useGemCampaignScrollView;
	/// <summary>
	/// Item whose claim is pending; the receive response reads it.
	/// </summary>
	private UseGemCampaignScrollViewItem _selectedScrollItem;
	private System.Action<int> _onReceivableBonusesAllReceived;
	private int _campaignId;
	private WindowYesNoWindow _receivedRewardWindow;
	private List<UseGemCampaignData> _campaignItems;
	/// <summary>
	/// Total gems used, from the server; compared with each reward's needGem.
	/// </summary>
	private int _useGem;
	private System.Action<int> _changeContentButton;
	private int _currentType;	

	public UseGemCampaignContentView(DisplayObjectContainer parent, MovieClip contentsArea, System.Action<int> onReceivableBonusesAllReceived, int campaignId, System.Action<int> changeContentButton, int currentType) 
		: base(parent, contentsArea, rootSymbolName, SWF_PATH)
	{
		_changeContentButton = changeContentButton;
		_currentType = currentType;
		_campaignId = campaignId;
		_createUseGemCampaignContents();
		_onReceivableBonusesAllReceived = onReceivableBonusesAllReceived;

		_campaignItems = new List<UseGemCampaignData>();

		rootMc.visible = false;
	}

	public override CampaignInformation.ContentPhase contentPhase
	{
		get{ return CampaignInformation.ContentPhase._USE_GEM;}
	}
	public override void release()
	{
		base.release();
		if(_useGemCampaignScrollView != null)
		{
			_useGemCampaignScrollView.release();
			_useGemCampaignScrollView = null;
		}

		if(_receivedRewardWindow != null)
		{
			_receivedRewardWindow.release();
			_receivedRewardWindow = null;
		}
	}
	/// <summary>
	/// Does nothing until the response has built the scroll view.
	/// </summary>
	public override void control()
	{
		if(_useGemCampaignScrollView != null)
		{
			_useGemCampaignScrollView.control();
		}
	}

	private void _createUseGemCampaignContents()
	{
		NetMediator.getInstance().request(
			new NetTaskUseGemCampaign(new ZnCallback.NetResultCallback(
				(NetResult result) => {
					// Records are kept in server order, which _validateShowNotifyIcon depends on.
					foreach(Hashtable campaignRecord in result.data["campaignItems"] as ArrayList)
					{
						UseGemCampaignData _useGemCamapaignData = new UseGemCampaignData(campaignRecord);
						_campaignItems.Add(_useGemCamapaignData);
					}

					_useGemCampaignScrollView = new UseGemCampaignScrollView(rootMc.getChildByName("listMc") as MovieClip, AScomp.toInt(result.data["useGem"]), _campaignItems, _onClickReceiveButton);
					_useGem = AScomp.toInt(result.data["useGem"]);
					setHoldingPeriodText(AScomp.toString(result.data["startDate"]), AScomp.toString(result.data["endDate"]));
					var messageText = MessageManager.getInstance().getMessage(2778);
					// Message 2778 gets the used-gem count as its first argument.
					var dispMessageText = String.Format(messageText, AScomp.toInt(result.data["useGem"]));
					TextControl.setText(rootMc.getChildByTree("usedGemTextMc.textDt"), dispMessageText);
					rootMc.visible = true;
					_changeContentButton(_currentType);
				}
			), _campaignId)
		);
	}

	private void _onClickReceiveButton(int campaignItemId, UseGemCampaignScrollViewItem scrollItem)
	{
		_selectedScrollItem = scrollItem;

		// The list stays disabled until the result window closes.
		_useGemCampaignScrollView.enable(false);

		NetMediator.getInstance().request(
			new NetTaskUseGemCampaignReceive(
				new ZnCallback.NetResultCallback(
					_openReceivedRewardWindow
				), _campaignId, campaignItemId
			)
		);
	}
	private void _openReceivedRewardWindow(NetResult res)
	{
		_selectedScrollItem.setCampaignItemState(true, false);

		var campaignItemIndex = 0;
		// Finds the index of the data whose id matches the claimed item.
		for (; campaignItemIndex < _campaignItems.Count; campaignItemIndex++)
		{
			var data = _campaignItems[campaignItemIndex];
			if (data.id == _selectedScrollItem.getCampaignItemId())
			{
				break;
			}
		}
		_setReceivableFlag(campaignItemIndex, true);

		// If no further reward is claimable, the owner is told and the profile's notify flag for
		// this campaign type is cleared.
		if (!_validateShowNotifyIcon())
		{
			_onReceivableBonusesAllReceived((int)CampaignNotifyConfig.CampaignType.kUSE_GEM);
			ProfileSystem.m_profileUser.setEventUIContentNotify((int)CampaignNotifyConfig.CampaignType.kUSE_GEM, false);
		}
		int[] messageList ={
									   2780
							   };
		
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addTexts(messageList);
		config.addCloseButton(10);
		
		config.addClosedCallback(_onClosedReceivedRewardWindow);
		_receivedRewardWindow = new WindowYesNoWindow(config);
	}
	private void _onClosedReceivedRewardWindow(WindowYesNoWindow window)
	{
		_receivedRewardWindow.release();
		_receivedRewardWindow = null;

		_useGemCampaignScrollView.enable(true);
	}	
	/// <summary>
	/// Both dates are parsed with DateTime.Parse, which throws on text it cannot read, and shown as
	/// yyyy/MM/dd.
	/// </summary>
	private void setHoldingPeriodText(string startDateString, string endDateString)
	{
		var messageText = MessageManager.getInstance().getMessage(2761);
		var startDate = System.DateTime.Parse(startDateString).ToString("yyyy/MM/dd");
		var endDate = System.DateTime.Parse(endDateString).ToString("yyyy/MM/dd");
		var dispMessageText = String.Format(messageText, startDate, endDate);
		TextControl.setText(rootMc.getChildByTree("holdingPeriodTextMc.textDt"), dispMessageText);
	}
	private void _setReceivableFlag(int index, bool flag)
	{
		UseGemCampaignData data = _campaignItems[index];
		data.bReceived = flag;
	}
	/// <summary>
	/// Walks in list order: false at the first reward needing more gems than used, true at the
	/// first unreceived one before that. Example: used 200 with rewards 100 (received) and 300
	/// gives false; a 100 reward not yet received gives true.
	/// </summary>
	private bool _validateShowNotifyIcon()
	{
		foreach (UseGemCampaignData data in _campaignItems)
		{
			if (data.needGem > _useGem)
			{
				return false;
			}
			if (data.bReceived == false)
			{
				return true;
			}
		}
		return false;
	}
}
