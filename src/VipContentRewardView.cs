/*
 * Shows the rank reward of one VIP rank in up to ten slots and drives claiming it. Titles and
 * details come from the rank's title and total pay. The receive button is enabled only if the
 * reward is unclaimed and the player's rank is at least this rank. A click disables input and
 * opens a confirm window; yes sends NetTaskVipRewardReceive, whose success handler marks the
 * reward received, shows a notice and re-enables input. Unlike the package view there is no gem
 * check and no profile update.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

public class VipContentRewardView
{
  /// <summary>
  /// Slots are item1Mc to item10Mc inside rewardItemsMc; with four rewards, slots 5 to 10 are
  /// hidden.
  /// </summary>
  const int REWARD_ICON_MAX = 10;

  private List<DisplayObject> createdIcons;
  private ButtonBase receiveRewardButton;
  private VipRankInfo rankInfo;
  private WindowYesNoWindow receiveConfirmWindow;
  private WindowYesNoWindow receiveSuccessWindow;

  public VipContentRewardView(MovieClip rootMc, VipRankInfo info, int vipRank)
  {
    rankInfo = info;
    List<VipRankGift> rewards = info.rewards;
    // Reward slots are looked up as direct children of this container, not by a tree path from the
    // root.
    MovieClip iconListMc = (MovieClip)rootMc.getChildByName("rewardItemsMc");
    _applyTexts(rootMc, info);
    _updateGiftSlots(iconListMc, rewards);
    _createButton(rootMc, vipRank);
  }

  public void release()
  {
    createdIcons.ForEach((DisplayObject icon) => {
      if (icon is IReleasable) (icon as IReleasable).Release();
    });

    releaseButton();
  }

  private void releaseButton()
  {
    if (receiveRewardButton != null)
    {
      ButtonManager.getInstance().delButton(receiveRewardButton, true);
    }
    receiveRewardButton = null;
  }

  private void _applyTexts(MovieClip rootMc, VipRankInfo info)
  {
    string title = info.title + MessageManager.getInstance().getMessage(2754);
    TextControl.setText(rootMc.getChildByTree("rewardTitleTextMc.textDt"), title, false, true, null, false);
    // The rank title is passed twice along with total pay, to fill the slots of message 2755.
    string content = Printf.printf(MessageManager.getInstance().getMessage(2755), info.totalPay, info.title, info.title);
    TextControl.setText(rootMc.getChildByTree("rewardDetailTextMc.textDt"), content, false, true, null, false);

    TextControl.setIdText(rootMc.getChildByTree("getRewardButton.textMc.textDt"), 2756, false, true);
  }

  private void _updateGiftSlots(MovieClip iconListMc, List<VipRankGift> gifts)
  {
    createdIcons = new List<DisplayObject>();
    for (int i = 0; i < REWARD_ICON_MAX; ++i)
    {
      if (gifts.Count > i)
      {
        DisplayObject icon = _createGiftSlotInList(iconListMc, i, gifts[i]);
        createdIcons.Add(icon);
      }
      else
      {
        _disableGiftSlot(iconListMc, i);
      }
    }
  }


  private DisplayObject _createGiftSlotInList(MovieClip iconListMc, int slotIndex, VipRankGift reward)
  {
    DebugUtil.assert(slotIndex < REWARD_ICON_MAX, "invalid slot index");
    DisplayObject slotMc = iconListMc.getChildByName(string.Format("item{0}Mc", (slotIndex + 1)));
    slotMc.visible = true;

    // Calls the DisplayObject overload, which fills the slot's count text and icon.
    return _createGiftSlotInList(slotMc, slotIndex, reward);
  }

  private DisplayObject _createGiftSlotInList(DisplayObject slotMc, int slotIndex, VipRankGift gift)
  {
    TextControl.setText(slotMc.getChildByTree("itemNumTextMc.textDt"), gift.num.ToString(), false, true, null, false);
    MovieClip holder = (MovieClip)slotMc.getChildByTree("itemNull");
    holder.removeAllChildren();
    DisplayObject icon = gift.createIcon((int)slotMc.width);
    holder.addChild(icon);
    return icon;
  }

  private void _disableGiftSlot(DisplayObject iconListMc, int slotIndex)
  {
    DisplayObject slotMc = iconListMc.getChildByName(string.Format("item{0}Mc", (slotIndex + 1)));
    slotMc.visible = false;
  }

  private void _createButton(MovieClip rootMc, int vipRank)
  {
    releaseButton();

    receiveRewardButton = ButtonManager.getInstance().createButton(rootMc.getChildByName("getRewardButton"), _onClickReceiveRewardButton);
    ButtonManager.getInstance().addButton(receiveRewardButton);

    // Disabled when already claimed or when the player's rank is below the viewed rank.
    if (rankInfo.bRewardReceived || vipRank < rankInfo.id)
    {
      receiveRewardButton.enable(false);
    }
    else
    {
      receiveRewardButton.enable(true);
    }
  }

  private void _onClickReceiveRewardButton(ButtonBase buttonbase, AsPoint pt)
  {
    // Input and the button stay off until the window is declined or the claim succeeds.
    InputManager.getInstance().inputEnable(false);
    receiveRewardButton.enable(false);
    receiveConfirmWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
            .addTitle(2757)
            .addTexts(new int[1] { 2758 })
            .addYesNoButton(1, 2)
            .addClosedCallback(_onClosedReceiveConfirmWindow));
  }

  private void _onClosedReceiveConfirmWindow(WindowYesNoWindow window)
  {
    if (window.m_bWasYes)
    {
      // After a yes, input stays disabled until _onSuccessVipRewardReceive runs.
      NetMediator.getInstance().request(new NetTaskVipRewardReceive(_onSuccessVipRewardReceive, rankInfo.id)
        );
    }
    else
    {
      InputManager.getInstance().inputEnable(true);
      receiveRewardButton.enable(true);
      receiveConfirmWindow.release();
      receiveConfirmWindow = null;
    }
  }

  private void _onSuccessVipRewardReceive(NetResult result)
  {
    // Marking the reward received makes later rebuilds of this view disable the button.
    rankInfo.verifyRewardReceived(true);
    receiveSuccessWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
            .addTexts(new int[1] { 2759 })
            .addCloseButton(10)
            .addClosedCallback((WindowYesNoWindow window) => {
    receiveSuccessWindow.release();
    receiveSuccessWindow = null;
  }));
    InputManager.getInstance().inputEnable(true);

  }

}
