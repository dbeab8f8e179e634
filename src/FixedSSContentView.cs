/*
 * Shows the fixed SS gacha campaign page. The constructor asks the server for the campaign state.
 * The reply handler then does one of two things: while the server end time is still ahead, it
 * shows the holding period and progress toward FIXED_SS_GACHA_COUNT. Otherwise it stops the root
 * clip on its "end" label and shows a finished message. In both cases the switch-content callback
 * runs after the reply is handled.
 */
using System;
using pumpkin.display;

public class FixedSSContentView : CampaignInfomationContentView
{
    public const string SWF_PATH = "UserInterface/UI_FixedSS.swf";
    private const string rootSymbolName = "fixedSSContentMc";

    /// <summary>
    /// Progress threshold: counts at or above it show the complete message and the "achieved"
    /// label.
    /// </summary>
    private const int FIXED_SS_GACHA_COUNT = 5;

    Action<int> _switchContentButton;
    int _currentType;

    public FixedSSContentView(DisplayObjectContainer parent, MovieClip contentsArea, Action<int> switchContentButton, int currentType)
        : base(parent, contentsArea, rootSymbolName, SWF_PATH)
    {
        _switchContentButton = switchContentButton;
        _currentType = currentType;
        NetMediator.getInstance().request(new NetTaskFixedSS(_onReceivedFixedSSCampaign));

    }

    public override CampaignInformation.ContentPhase contentPhase
    {
        get { return CampaignInformation.ContentPhase._FIXED_SS; }
    }

    private void _onReceivedFixedSSCampaign(NetResult result)
    {
        
        int nowTime = ProfileSystem.getInstance().getNowEpochTime();

        // The comparison is strict, so when nowTime equals endTime the campaign counts as ended.
        if (nowTime < AScomp.toInt(result.data["endTime"])){
            int startTime = AScomp.toInt(result.data["startTime"]);
            int endTime = AScomp.toInt(result.data["endTime"]);
            string startDate = epochTimeToDateString(startTime);
            string endDate = epochTimeToDateString(endTime);
            setHoldingPeriodText(startDate, endDate);
            int count = AScomp.toInt(result.data["count"]);
            setCampaignProgressText(count);
        }
        else {
            ZnUtils.StopLabel(rootMc, "end");
            int messageID = 2764; // ガチャ開催終了
            // The holding-period text field is reused for the finished message.
            TextControl.setIdText(rootMc.getChildByTree("holdingPeriodTextMc.textDt"), messageID);
        }

        _switchContentButton(_currentType);
    }

    public override void release()
    {
        base.release();
    }

    public override void control()
    {
    }

    private string epochTimeToDateString(int epochTime)
    {
        // Seconds are added to the Unix epoch in UTC and then converted to device local time, so
        // the day shown depends on the time zone. For example, 0 gives 1970/01/01 in UTC+9 but
        // 1969/12/31 in UTC-5. The "/" in the format is the current culture's date separator.
        DateTime convertedDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        convertedDateTime = convertedDateTime.AddSeconds(epochTime).ToLocalTime();

        return convertedDateTime.ToString("yyyy/MM/dd");
    }

    private void setHoldingPeriodText(string startDate, string endDate)
    {
        int messageId = (int)TextData.Message.FIXED_SS_HOLDING_PERIODS;
        string holdingPeriodMessage = MessageManager.getInstance().getMessage(messageId);
        // The message template receives the start date as {0} and the end date as {1}.
        string holdingPeriodText = string.Format(holdingPeriodMessage, startDate, endDate);
        TextControl.setText(rootMc.getChildByTree("holdingPeriodTextMc.textDt"), holdingPeriodText);
    }

    private void setCampaignProgressText(int count)
    {
        string campaignText = null;
        string stateLabel = null;
        if (count >= FIXED_SS_GACHA_COUNT)
        {
            campaignText = MessageManager.getInstance().getMessage((int)TextData.Message.FIXED_SS_CAMPAIGN_COMPLETE);
            stateLabel = "achieved";
        }
        else {
            string campaignMessage = MessageManager.getInstance().getMessage((int)TextData.Message.FIXED_SS_CAMPAIGN_PROGRESS);
            // For example, count 3 is formatted with 3 and 5 - 3 = 2.
            campaignText = string.Format(campaignMessage, count, (FIXED_SS_GACHA_COUNT - count));
            stateLabel = "progress";
        }
        TextControl.setText(rootMc.getChildByTree("campaignProgressMc.textMc.textDt"), campaignText);
        // The state label is applied to the progress clip, not the root clip.
        ZnUtils.StopLabel(rootMc.getChildByName("campaignProgressMc"), stateLabel);
    }
}
