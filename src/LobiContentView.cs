/*
 * Campaign information page with a single chat button that opens the official community through
 * LobiUtil. It needs no server data, so the constructor reports its content type through the
 * switch callback right away. control() has no per-frame work. release() unregisters and releases
 * the button after the base release.
 */
using System;
using pumpkin.display;
using pumpkin.events;


public class LobiContentView : CampaignInfomationContentView
{
    public const string SWF_PATH = "UserInterface/UI_Lobi.swf";
    private const string rootSymbolName = "lobiContentMc";

    private ButtonBase _chatButton;
    
    public LobiContentView(DisplayObjectContainer parent, MovieClip contentsArea, Action<int> switchContentButton, int currentType)
        : base(parent, contentsArea, rootSymbolName, SWF_PATH)
    {
        createChatButton(rootMc.getChildByName("baseMc") as MovieClip);
        // Called synchronously here, since the page has no network request to wait for.
        switchContentButton(currentType);
    }

    public override CampaignInformation.ContentPhase contentPhase
    {
        get { return CampaignInformation.ContentPhase._LOBI; }
    }

    public override void release()
    {
        base.release();

        // The button is removed from the shared ButtonManager it was added to in createChatButton.
        ButtonManager.getInstance().delButton(_chatButton);
        _chatButton.release();
    }

    public override void control()
    {

    }

    private void createChatButton(MovieClip parentMc)
    {        
        // The button label comes from message 2760 and is set before the button is registered.
        TextControl.setIdText(parentMc.getChildByTree("chatButton.textMc.textDt"), 2760);
        _chatButton = new ButtonBase(parentMc.getChildByName("chatButton"), _onPressChatButton);
        ButtonManager.getInstance().addButton(_chatButton);
    }

    private void _onPressChatButton(ButtonBase buttonbase, AsPoint pt)
    {
        LobiUtil.OpenOfficialCommunity();
    }

}
