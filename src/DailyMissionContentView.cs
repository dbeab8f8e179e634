/*
 * Shows the daily mission list page of the campaign information screen. The constructor sends a
 * daily mission network request and keeps the root clip hidden. When the reply arrives, it builds
 * the scroll list from the reply data, shows the page and reports its content type through the
 * switch callback. Picking a mission opens a detail window and disables the list. Closing the
 * detail releases the window and turns the list back on.
 */
using System;
using pumpkin.display;

public class DailyMissionContentView : CampaignInfomationContentView
{
    public const string SWF_PATH = "UserInterface/UI_DailyMissionList.swf";
    private const string rootSymbolName = "DailyMissionListWinMc";

    ProfileDailyMission profileMission;
    DailyMissionScrollView _dailyMissionScrollView;
    DailyMissionDetailWindow _dailyMissionDetailWindow;

    Action<int> _switchContentButton;
    int _currentType;

    public DailyMissionContentView(pumpkin.display.DisplayObjectContainer parent, MovieClip contentsArea, Action<int> switchContentButton, int currentType)
        : base(parent, contentsArea, rootSymbolName, SWF_PATH)
    {
        _switchContentButton = switchContentButton;
        _currentType = currentType;

        _createDailyMissionScrollView();
        // Made visible only in the network callback, so nothing of this page shows before the
        // mission data has loaded.
        rootMc.visible = false;
    }

    public override CampaignInformation.ContentPhase contentPhase
    {
        get { return CampaignInformation.ContentPhase._DAILY_MISSION; }
    }

    public override void release()
    {
        // The detail window is released before the scroll view. Both fields are nulled afterwards,
        // so control() and a later release() skip them.
        base.release();

        if (_dailyMissionDetailWindow != null)
            _dailyMissionDetailWindow.release();
        _dailyMissionDetailWindow = null;

        if (_dailyMissionScrollView != null)
            _dailyMissionScrollView.release();
        _dailyMissionScrollView = null;
    }

    public override void control()
    {
        // Stays null until the network reply arrives, so frames before then do nothing.
        if (_dailyMissionScrollView != null)
            _dailyMissionScrollView.control();
    }

    void _createDailyMissionScrollView()
    {
        NetMediator.getInstance().request(new NetTaskDailyMission(delegate(NetResult result)
            {
                profileMission = new ProfileDailyMission(result.data);
                // Picking a mission in the list calls _OnCreateMissionDetail with the chosen
                // DailyMission.
                _dailyMissionScrollView = new DailyMissionScrollView(rootMc.getChildByTree("InformationListMc.listMc"), profileMission, _OnCreateMissionDetail);
                
                rootMc.visible = true;
                // Runs only after the reply is handled, so the switch button is updated once the
                // list exists.
                _switchContentButton(_currentType);
            }));
    }

    void _OnCreateMissionDetail(DailyMission dailyMissionDetail)
    {
        // List input stays off while the detail is open and is restored in _cbCloseDetail.
        _dailyMissionScrollView.enable(false);
        _dailyMissionDetailWindow = new DailyMissionDetailWindow(rootMc.getChildByName("detailPos") as MovieClip, dailyMissionDetail, _cbCloseDetail);
    }

    void _cbCloseDetail()
    {
        // Given to the detail window as its close action. The window is released before the list
        // is enabled again.
        _dailyMissionDetailWindow.release();
        _dailyMissionDetailWindow = null;

        _dailyMissionScrollView.enable(true);
    }
}
