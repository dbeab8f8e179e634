/*
 * Shows the item package of one VIP rank in up to nine slots and drives its purchase. The buy
 * button is enabled only if the package is unbought and the player's rank is at least this rank. A
 * click first checks the gem balance: a shortage opens a notice; otherwise input and the button
 * are disabled and a confirm window opens. Answering yes sends NetTaskVipPackageBuy, and the
 * success handler applies the returned gem count, marks the package bought, shows a notice and
 * re-enables input. release frees the icons and unregisters the button before the view is rebuilt.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using UnityEngine;

public class VipContentPackageView
{
  /// <summary>
  /// Slot clips are named item1Mc to item9Mc: with three gifts, slots 1 to 3 are filled and 4 to 9
  /// hidden; gifts past the ninth are not shown.
  /// </summary>
  const int PACKAGE_ICON_MAX = 9;

  private List<DisplayObject> createdIcons;
  private ButtonBase packageBuyButton;
  private VipRankInfo rankInfo;
  private WindowYesNoWindow buySuccessWindow;
  private WindowYesNoWindow purchaseConfirmWindow;
  private WindowYesNoWindow shortagePurchaseGemWindow;


  public VipContentPackageView(MovieClip rootMc, VipRankInfo rankInfo, int vipRank)
  {
    this.rankInfo = rankInfo;
    _updateGiftSlots(rootMc, rankInfo.packageItems);
    _createButtons(rootMc, vipRank);
    _updateTexts(rootMc);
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
    if (packageBuyButton != null)
    {
      ButtonManager.getInstance().delButton(packageBuyButton, true);
    }
    packageBuyButton = null;
  }

  private void _updateGiftSlots(MovieClip rootMc, List<VipRankGift> gifts)
  {
    createdIcons = new List<DisplayObject>();
    for (int i = 0; i < PACKAGE_ICON_MAX; ++i)
    {
      if (gifts.Count > i)
      {
        DisplayObject icon = _createGiftSlotInList(rootMc, i, gifts[i]);
        createdIcons.Add(icon);
      }
      else
      {
        _hideGiftSlot(rootMc, i);
      }
    }
  }

  private DisplayObject _createGiftSlotInList(MovieClip rootMc, int slotIndex, VipRankGift gift)
  {
    DebugUtil.assert(slotIndex < PACKAGE_ICON_MAX, "invalid slot index");
    // Slot indexes start at 0 but clip names start at 1, so index 0 maps to item1Mc.
    DisplayObject slotMc = rootMc.getChildByTree(string.Format("packItemsMc.item{0}Mc", (slotIndex + 1)));
    slotMc.visible = true;

    return _createGiftSlot(slotMc, slotIndex, gift);
  }

  private DisplayObject _createGiftSlot(DisplayObject slotMc, int slotIndex, VipRankGift gift)
  {
    TextControl.setText(slotMc.getChildByTree("itemNumTextMc.textDt"), gift.num.ToString(), false, true, null, false);
    MovieClip holder = (MovieClip)slotMc.getChildByTree("itemNull");
    // The same slot clips are reused on every page change, so the previous icon is cleared first.
    holder.removeAllChildren();
    // The icon is sized to the slot's width.
    DisplayObject icon = gift.createIcon((int)slotMc.width);
    holder.addChild(icon);
    return icon;
  }

  private void _hideGiftSlot(DisplayObject rootMc, int slotIndex)
  {
    DisplayObject slotMc = rootMc.getChildByTree(string.Format("packItemsMc.item{0}Mc", (slotIndex + 1)));
    slotMc.visible = false;
  }

  private void _createButtons(MovieClip rootMc, int vipRank)
  {
    releaseButton();

    packageBuyButton = ButtonManager.getInstance().createButton(rootMc.getChildByName("buyPackButton"), _onClickPackageBuyButton);
    ButtonManager.getInstance().addButton(packageBuyButton);

    // Example: a player at VIP rank 3 viewing rank 5 sees the button disabled, as does anyone once
    // the package is bought.
    if (rankInfo.bPackageBought || vipRank < rankInfo.id)
    {
      packageBuyButton.enable(false);
    }
    else
    {
      packageBuyButton.enable(true);
    }
  }

  private void _updateTexts(MovieClip rootMc)
  {
    TextControl.setIdText(packageBuyButton.movie.getChildByTree("textMc.textDt"), 2748, false, true);
    string text = Printf.printf(MessageManager.getInstance().getMessage(2749), rankInfo.title, rankInfo.packagePrice);
    TextControl.setText(rootMc.getChildByTree("packageTitleTextMc.textDt"), text, false, true, null, false);
  }

  private void _onClickPackageBuyButton(ButtonBase button, AsPoint position)
  {
    // Only a price above the balance counts as a shortage: a price of 100 with exactly 100 gems
    // goes on to the confirm window.
    if (rankInfo.packagePrice > ProfileSystem.m_profileUser.m_gem)
    {
      shortagePurchaseGemWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
              .addTexts(new int[1] { 2750 })
              .addCloseButton(10)
              .addClosedCallback((WindowYesNoWindow window) => {
    shortagePurchaseGemWindow.release();
    shortagePurchaseGemWindow = null;
  }));
      return;
    }

    // Input stays off until the window is declined or the purchase succeeds, which blocks repeat
    // clicks while the request is pending.
    InputManager.getInstance().inputEnable(false);
    packageBuyButton.enable(false);
    string content = Printf.printf(MessageManager.getInstance().getMessage(2752), rankInfo.packagePrice);
    purchaseConfirmWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
            .addTitle(2751)
            .addTexts(new string[1] { content })
            .addYesNoButton(1, 2)
            .addClosedCallback(_onClosedPurchaseConfirmWindow));
  }

  private void _onClosedPurchaseConfirmWindow(WindowYesNoWindow window)
  {
    if (window.m_bWasYes)
    {
      // After a yes, input and the button stay disabled; only _onSuccessVipPackageBuy turns input
      // back on.
      NetMediator.getInstance().request(new NetTaskVipPackageBuy(_onSuccessVipPackageBuy, rankInfo.id)
        );
    }
    else
    {
      InputManager.getInstance().inputEnable(true);
      packageBuyButton.enable(true);
      purchaseConfirmWindow.release();
      purchaseConfirmWindow = null;
    }
  }

  private void _onSuccessVipPackageBuy(NetResult result)
  {
    int newGem = AScomp.toInt(result.data[(object)"gem"]);
    // A gem value of -1 leaves the profile's gem count unchanged.
    if (newGem != -1)
    {
      ProfileSystem.m_profileUser.verifyGem(newGem);
    }

    // Marking the rank as bought makes any later rebuild of this view disable the buy button.
    rankInfo.verifyPackageBought(true);
    buySuccessWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
            .addTexts(new int[1] { 2753 })
            .addCloseButton(10)
            .addClosedCallback((WindowYesNoWindow window) => {
    buySuccessWindow.release();
    buySuccessWindow = null;
  }));
    InputManager.getInstance().inputEnable(true);
  }

}
