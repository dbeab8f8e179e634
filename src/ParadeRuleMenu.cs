/*
 * Opens a window listing parade rules, each with an icon, a title and a text, and plays its
 * in-animation. A close button is wired up once that animation finishes. Pressing it unregisters
 * the button and starts the out-animation. control copies the clip's end flag into m_bEnd for the
 * caller to poll, and release frees the icon loaders, the button and the clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;

public class ParadeRuleMenu
{
    private List<PngImageLoader> _pngLoaderList = new List<PngImageLoader>();
    private InStayOutClip _inStayOut;
    private ButtonBase _closeButton;

    public ParadeRuleMenu(DisplayObjectContainer parent, List<IParadeRule> dispInfoList)
    {
        MovieClip mc = ResourceManager.getInstance().createResource("ParardeRuleWinMc", "UserInterface/UI_ParadeMenu.swf");
        this._inStayOut = new InStayOutClip(mc, false);
        parent.addChild(this._inStayOut.m_mc);
        // Stops the window at a frame chosen by the rule count before the numbered effect slots
        // are looked up.
        ZnUtils.StopLabel(mc.getChildByTree("menuWinMc"), dispInfoList.Count);

        // Rule i fills slot effectMc(i+1), and rules beyond the last slot present in the clip are
        // skipped.
        for (int i = 0; i < dispInfoList.Count; i++)
        {
            var checkMc = mc.getChildByTreeNullable("menuWinMc.effectMc" + (i + 1)) as MovieClip;
            if (checkMc == null)
            {
                break;
            }

            // The load callback does nothing, and each loader is kept in the list so release can
            // free it.
            var loader = new PngImageLoader(dispInfoList[i].m_iconFilePath, l => { }, null);
            (checkMc.getChildByTree("iconSetMc") as DisplayObjectContainer).addChild(loader);
            this._pngLoaderList.Add(loader);

            TextControl.setText(checkMc.getChildByTree("skillNameMc.textDt"), dispInfoList[i].m_dispTitle, false, true, null, false);
            TextControl.setText(checkMc.getChildByTree("effectTextMc.textDt"), dispInfoList[i].m_dispText, false, true, null, false);
            ZnUtils.StopLabel(checkMc, dispInfoList[i].m_dispTextLabel);
        }

        TextControl.setIdText(mc.getChildByTree("menuWinMc.titleMc.textDt"), 94, false, true);
        TextControl.setIdText(mc.getChildByTree("menuWinMc.closeBtn.textMc.textDt"), 3, false, true);

        // The close button is created only after the in-animation ends, so it cannot be pressed
        // during the animation.
        this._inStayOut.startIn(_ =>
        {
            this._closeButton = new ButtonBase(
                this._inStayOut.m_mc.getChildByTree("menuWinMc.closeBtn"),
                (btn, pt) =>
                {
                    // The button unregisters itself from ButtonManager before the out-animation
                    // starts.
                    ButtonManager.getInstance().delButton(this._closeButton, true);
                    this._inStayOut.startOut(null, false);
                }, null, null, null);
            ButtonManager.getInstance().addButton(this._closeButton, 0, false);
        }, false);
    }

    public void release()
    {
        this._pngLoaderList.ForEach(a => a.release());
        this._pngLoaderList.Clear();

        // The null checks let release run even before the in-animation has created the button.
        if (this._closeButton != null)
        {
            ButtonManager.getInstance().delButton(this._closeButton, true);
        }
        this._closeButton = null;
        if (this._inStayOut != null)
        {
            this._inStayOut.release();
        }
        this._inStayOut = null;
    }

    /// <summary>
    /// Reads _inStayOut, so it must be called between construction and release. m_bEnd becomes true
    /// once the clip reports its end.
    /// </summary>
    public void control()
    {
        this.m_bEnd = this._inStayOut.m_bEnd;
    }

    public bool m_bEnd { get; set; }
}
