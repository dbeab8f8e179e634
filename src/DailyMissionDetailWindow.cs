/*
 * Builds a detail panel for one daily mission from the daily mission SWF. It fills in the title,
 * the help text, a reward heading and the reward item name. The close button is also bound to the
 * Android back key, and it only calls the owner's close action. The owner then calls release(),
 * which unregisters the button and back key and detaches the clip.
 */
using System;
using pumpkin.display;
using UnityEngine;

public class DailyMissionDetailWindow
{
    MovieClip _windowMc;
    ButtonBase _closeButton;

    Action _cbClose;
    AndroidBackKey _detailBackkey;

    public DailyMissionDetailWindow(DisplayObjectContainer parent, DailyMission dailyMission, Action cbClose)
    {
        _cbClose = cbClose;

        _windowMc = ResourceManager.getInstance().createResource("DailyMissionDetailWindowMc", DailyMissionContentView.SWF_PATH);

        TextControl.setText(_windowMc.getChildByTree("questInfoMc.questTitleMc.textDt"), dailyMission.title, false, true);
        TextControl.setText(_windowMc.getChildByTree("questInfoMc.questInfotextMc.textDt"), dailyMission.help, false, true);

        // The heading is two message-table strings joined with no separator between them.
        TextControl.setText(_windowMc.getChildByTree("questInfoMc.rewardTitleMc.textDt"), MessageManager.getInstance().getMessage(2414) + MessageManager.getInstance().getMessage(2163), false, true);
        TextControl.setText(_windowMc.getChildByTree("questInfoMc.rewardTextMc.textDt"), dailyMission.item.getName(true), false, true);

        _closeButton = new ButtonBase(_windowMc.getChildByName("closeBtn"), _cbCloseButtonClick);
        TextControl.setIdText(_windowMc.getChildByTree("closeBtn.textMc.textDt"), 10, false, true);
        // The button is added to the shared ButtonManager, so release() must remove it from that
        // same instance.
        ButtonManager.getInstance().addButton(_closeButton);

        _detailBackkey = new AndroidBackKey(this, 1);
        // Binds the back key to the same close button, so both routes reach _cbCloseButtonClick.
        _detailBackkey.addBackKeyButton(_closeButton);

        parent.addChild(_windowMc);
    }

    public void release()
    {
        if (_closeButton != null)
        {
            ButtonManager.getInstance().delButton(_closeButton);
            _closeButton = null;
        }

        if (_detailBackkey != null)
        {
            _detailBackkey.release();
        }
        _detailBackkey = null;

        // The clip is detached last, after the button and back key hooks are gone.
        ZnUtils.removeParent(_windowMc);
        _windowMc = null;
    }

    void _cbCloseButtonClick(ButtonBase button, AsPoint pt)
    {
        // Only notifies the owner; the window does not release itself here.
        _cbClose();
    }
}
