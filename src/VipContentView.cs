/*
 * Shows the VIP section of the campaign information screen, hidden until the rank list arrives. A
 * NetTaskVipRankList request is sent on construction and again whenever the gem shop closes. Its
 * response rebuilds the rank profile, picks the start page, sets up the gauge and texts, and calls
 * _update. Pages step through the profile's rank list with a 1-based page number. Each page change
 * rebuilds the package and reward subviews for the selected rank. The charge button opens a
 * ShopProcess that control polls every frame until it reports completion.
 */
using System;
using pumpkin.display;
using pumpkin.events;

public class VipContentView : CampaignInfomationContentView
{
  public const string SWF_PATH = "UserInterface/UI_VipReward.swf";
  private const string rootSymbolName = "vipRewardMc";
  private ProfileVipRank profileVipRank;
  private VipContentPackageView packageView;
  private VipContentRewardView rewardView;

  private ShopProcess _shopProcess;
  private GaugeUI nextPayProgressGauge;
  private ButtonBase prevPageButton;
  private ButtonBase nextPageButton;
  private ButtonBase gemChargeButton;

  private int currentPageNum = 0;
  private Action<int> _switchContentButton;
  private int _currentType;

  public VipContentView(DisplayObjectContainer parent, MovieClip contentsArea, Action<int> switchContentButton, int currentType)
      : base(parent, contentsArea, rootSymbolName, SWF_PATH)
  {
    _switchContentButton = switchContentButton;
    _currentType = currentType;
    rootMc.visible = false;
    _createButtons();
    _requestRankList();
  }

  /// <summary>
  /// Page numbers are 1-based: page 1 maps to infoList[0]; the number is 0 until the rank list
  /// arrives, so _update must not run before then.
  /// </summary>
  private VipRankInfo currentPageVipRankInfo { get { return profileVipRank.infoList[currentPageNum - 1]; } }
  private int maxPage { get { return profileVipRank.infoList.Count; } }
  private bool canMovePrevPage { get { return currentPageNum > 1; } }
  /// <summary>
  /// With ten ranks, page 10 disables the next button and page 1 the previous one.
  /// </summary>
  private bool canMoveNextPage { get { return currentPageNum < maxPage; } }
  public override CampaignInformation.ContentPhase contentPhase
  {
    get { return CampaignInformation.ContentPhase._VIP; }
  }

  public override void control()
  {
    controlShop();
  }

  private void controlShop()
  {
    if (_shopProcess == null)
    {
      return;
    }
    // A false result means the shop has finished, so the view closes it and reloads the rank list.
    if (!_shopProcess.control())
    {
      _onCloseShopView();
    }
  }

  private void _onCloseShopView()
  {
    // The reload reflects any gems bought in the shop; input stays disabled until the response
    // arrives.
    _requestRankList();
    _shopProcess.release();
    _shopProcess = null;
  }

  private void _requestRankList()
  {
    InputManager.getInstance().inputEnable(false);
    NetMediator.getInstance().request(new NetTaskVipRankList(_onSuccessVipRankList)
      );
  }

  private void _onSuccessVipRankList(NetResult result)
  {
    profileVipRank = new ProfileVipRank(result.data);
    // A nextRank of -1 means the player is at the top rank, so the current rank's page is shown
    // instead.
    if (profileVipRank.nextRank != -1)
    {
      currentPageNum = profileVipRank.nextRank;
    }
    else
    {
      currentPageNum = profileVipRank.vipRank;
    }
    MovieClip gaugeMc = (MovieClip)rootMc.getChildByTree("expBarMc.barMc");
    _initializeNextPayProgressGauge(gaugeMc);
    _updateTexts();
    _update();
    rootMc.visible = true;
    InputManager.getInstance().inputEnable(true);
    // Invoked only after the content is visible and input is back on, with the type stored at
    // construction.
    _switchContentButton(_currentType);
    
  }

  private void _createButtons()
  {
    prevPageButton = ButtonManager.getInstance().createButton(rootMc.getChildByName("leftArrowMc"), _onClickPrevPageButton);
    ButtonManager.getInstance().addButton(prevPageButton);

    nextPageButton = ButtonManager.getInstance().createButton(rootMc.getChildByName("rightArrowMc"), _onClickNextPageButton);
    ButtonManager.getInstance().addButton(nextPageButton);

    gemChargeButton = ButtonManager.getInstance().createButton(rootMc.getChildByName("chargeButton"), _onClickGemChargeButton);
    ButtonManager.getInstance().addButton(gemChargeButton);
  }

  private void _onClickPrevPageButton(ButtonBase button, AsPoint position)
  {
    if (canMovePrevPage)
    {
      currentPageNum--;
    }
    // Runs even when no move was possible, so both subviews are rebuilt on every click.
    _update();
  }

  private void _onClickNextPageButton(ButtonBase button, AsPoint position)
  {
    if (canMoveNextPage)
    {
      currentPageNum++;
    }
    _update();
  }

  private void _onClickGemChargeButton(ButtonBase button, AsPoint position)
  {
    // The process is kept in _shopProcess so control can poll it and release can free it.
    _shopProcess = new ShopProcess(1);
    ProcessMain.getInstance().getPriority(3).addChild(_shopProcess);
  }

  public override void release()
  {
    base.release();
    if (packageView != null)
    {
      packageView.release();
    }
    if (rewardView != null)
    {
      rewardView.release();
    }

    if (prevPageButton != null)
    {
      ButtonManager.getInstance().delButton(prevPageButton, true);
    }
    prevPageButton = null;

    if (nextPageButton != null)
    {
      ButtonManager.getInstance().delButton(nextPageButton, true);
    }
    nextPageButton = null;

    if (gemChargeButton != null)
    {
      ButtonManager.getInstance().delButton(gemChargeButton, true);
    }
    gemChargeButton = null;

    if (_shopProcess != null)
    {
      _shopProcess.release();
    }
    _shopProcess = null;
  }

  private void _update()
  {
    TextControl.setText(rootMc.getChildByTree("currentRankTitleTextMc.textDt"), profileVipRank.vipTitle, false, true, null, false);
    TextControl.setText(rootMc.getChildByTree("nextRankTitleTextMc.textDt"), profileVipRank.nextVipTitle, false, true, null, false);

    string temp_messageText = MessageManager.getInstance().getMessage(2746);
    string text;
    // A nextNeedGem of 0 shows current pay as both values: with 3000 paid, the text reads 3000 of
    // 3000 and the gauge is full.
    if (profileVipRank.nextNeedGem == 0)
    {
      text = string.Format(temp_messageText, profileVipRank.currentPay, profileVipRank.currentPay);
    }
    else
    {
      text = string.Format(temp_messageText, profileVipRank.currentPay, profileVipRank.nextPay);
    }

    TextControl.setText(rootMc.getChildByTree("needGemTextMc.textDt"), text, false, true, null, false);
    // The gauge's maximum is fixed when it is created; _update only moves its value.
    nextPayProgressGauge.setValue(profileVipRank.currentPay);

    // Both subviews register buttons and icons on the same root clip, so the old ones are released
    // before new ones are built.
    if (packageView != null)
    {
      packageView.release();
    }
    packageView = new VipContentPackageView(rootMc, currentPageVipRankInfo, profileVipRank.vipRank);

    if (rewardView != null)
    {
      rewardView.release();
    }
    rewardView = new VipContentRewardView(rootMc, currentPageVipRankInfo, profileVipRank.vipRank);

    _switchPageButtonEnable();
  }

  private void _switchPageButtonEnable()
  {
    prevPageButton.enable(canMovePrevPage);
    nextPageButton.enable(canMoveNextPage);
  }

  private void _initializeNextPayProgressGauge(MovieClip gaugeMc)
  {
    if (profileVipRank.nextNeedGem == 0)
    {
      nextPayProgressGauge = new GaugeUI(gaugeMc, profileVipRank.currentPay, profileVipRank.currentPay);
    }
    else
    {
      nextPayProgressGauge = new GaugeUI(gaugeMc, profileVipRank.currentPay, profileVipRank.nextPay);
    }
  }

  private void _updateTexts()
  {
    TextControl.setIdText(rootMc.getChildByTree("currentRankTextMc.textDt"), 2743, false, true);
    // At the top rank the next-rank label is blanked and the max-rank text 2745 is shown instead;
    // otherwise the reverse.
    if (profileVipRank.nextRank == -1)
    {
      TextControl.setText(rootMc.getChildByTree("nextRankTextMc.textDt"), string.Empty, false, true, null, false);
      TextControl.setIdText(rootMc.getChildByTree("rankMaxTextMc.textDt"), 2745, false, true);
    }
    else
    {
      TextControl.setIdText(rootMc.getChildByTree("nextRankTextMc.textDt"), 2744, false, true);
      TextControl.setText(rootMc.getChildByTree("rankMaxTextMc.textDt"), string.Empty, false, true, null, false);
    }
    TextControl.setIdText(rootMc.getChildByTree("chargeButton.buyNameMc.textDt"), 2747, false, true);
  }

}
