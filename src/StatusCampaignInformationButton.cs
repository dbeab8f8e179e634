/*
 * Creates the campaign information button clip from the status bar swf under a parent clip and
 * registers it with ButtonManager. Clicks are forwarded to a callback set later. An unread badge
 * is shown or hidden from the profile's flag, both at creation and on each updateBadge call.
 * Pausing removes the button from ButtonManager or re-adds it, and release unregisters it.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// キャンペーン情報ボタンクラス
/// </summary>
public class StatusCampaignInformationButton
{
    /// <summary>
    /// ボタン
    /// </summary>
    private ButtonBase _button = null;

    /// <summary>
    /// ムービークリップ
    /// </summary>
    private MovieClip _mc = null;

    /// <summary>
    /// クリックされた時のコールバック
    /// </summary>
    private System.Action _cbOnClick = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public StatusCampaignInformationButton(MovieClip dispObjParent)
    {
        DisplayObjectContainer parent = dispObjParent as DisplayObjectContainer;

        // The clip comes from the same swf path that StatusBar loads.
        _mc = (MovieClip)ResourceManager.getInstance().createResource("campaignInfoBtnMc", StatusBar.m_swfPath);
        parent.addChild(_mc);

        bool shouldShowBadge = ProfileSystem.m_profileUser.shouldShowEventUIBadge();
        // The badge is set up before the button is created.
        showBadge(_mc.getChildByName("numSeatMc"), shouldShowBadge);

        // Clicks arrive at the private handler, which forwards them to the stored callback.
        _button = ButtonManager.getInstance().createButton(_mc, OnClickCampaignInformationButton);
        // The label text is set from a message id through TextControl.
        TextControl.setIdText(_button.movie.getChildByTree("textMc.textDt"), 2765);
    }

    /// <summary>
    /// クリック時のコールバック設定
    /// </summary>
    public void setOnClickCallBack(System.Action onClickCampaignInformationButton)
    {
        _cbOnClick = onClickCampaignInformationButton;
    }

    /// <summary>
    /// 有効無効切り替え
    /// </summary>
    /// <param name="bEnable"></param>
    public void enable(bool bEnable)
    {
        _button.enable(bEnable);
    }
    /// <summary>
    /// 表示非表示切り替え
    /// </summary>
    /// <param name="bVisble"></param>
    public void visible(bool bVisble)
    {
        _button.visible(bVisble);
    }
    /// <summary>
    /// ボタンの有効無効切り替え
    /// </summary>
    /// <param name="bPause"></param>
    public void pauseButton(bool bPause)
    {
        if (bPause)
        {
            // Pausing only unregisters the button; _button is kept so that unpausing re-adds the
            // same instance.
            ButtonManager.getInstance().delButton(_button, false);
        }
        else
        {
            ButtonManager.getInstance().addButton(_button);
        }
    }

    /// <summary>
    /// 解放
    /// </summary>
    public void release()
    {
        if (_button != null)
        {
            // Unregistering happens before both fields are cleared.
            ButtonManager.getInstance().delButton(_button);
        }
        _button = null;
        _mc = null;
    }

    /// <summary>
    /// ボタンクリック
    /// </summary>
    private void OnClickCampaignInformationButton(ButtonBase button, AsPoint pt)
    {
        // A click that comes before setOnClickCallBack has been called is ignored.
        if (_cbOnClick != null)
        {
            _cbOnClick();
        }
    }

    /// <summary>
    /// 未開封バッジ表示切り替え
    /// </summary>
    /// <param name="mc"></param>
    /// <param name="isUnmarked"></param>
    private void showBadge(DisplayObject mc, bool isUnmarked)
    {
        // Visibility is set before the early return, so a false flag hides the badge and leaves
        // its contents untouched.
        mc.visible = isUnmarked;
        if (isUnmarked == false)
        {
            return;
        }
        // When shown, the badge background is stopped on frame 1 and its text is set to "!".
        ZnUtils.StopLabel(_mc.getChildByTree("numSeatMc.numSeatBG"), 1);
        TextControl.setText(_mc.getChildByTree("numSeatMc.numSeatBG.numDt"), "!", false);
    }

    /// <summary>
    /// 未開封バッジ表示を更新
    /// </summary>
    public void updateBadge()
    {
        bool shouldShowBadge = ProfileSystem.m_profileUser.shouldShowEventUIBadge();
        showBadge(_mc.getChildByName("numSeatMc"), shouldShowBadge);
    }
}
