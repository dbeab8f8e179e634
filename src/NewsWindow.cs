/*
 * Shows one news entry as a caption window. With a capacity of one, the base class reports it full
 * after a single addNews. _setup, called by the base on open, builds the clip from the first
 * stored entry, picks a banner frame by category and a layout frame by line count, and writes the
 * lines joined by newlines.
 */
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// お知らせ表示ウィンドウ
/// </summary>
public sealed class NewsWindow : NewsWindowBase
{
    //--------------------------------------
    #region 定数
    //--------------------------------------
    private const int _DISP_CAPACITY = 1;
    #endregion

    //--------------------------------------
    #region メソッド
    //--------------------------------------
    public NewsWindow(ZnCallback.DefaultCallback cbClosed)
    {
        _cbClosed = cbClosed;
    }
    #endregion

    //--------------------------------------
    #region プロパティ
    //--------------------------------------
    protected override int m_dispCapacity
    {
        get
        {
            return _DISP_CAPACITY;
        }
    }
    #endregion

    //--------------------------------------
    #region メソッド
    //--------------------------------------
    protected override void _setup()
    {
        // info
        NewsInfo info = m_aNewsInfo[0];

        // 親コンテナ作成
        _parent = ProcessMain.getInstance().getPriority(PRIORITY.NOTICE);

        // リソースを作成して親コンテナに追加
        _wndMc = ResourceManager.getInstance().createResource(
                        "noticeMc",
                        "Caption/CaptionNews.swf");
        // The clip goes under the notice-priority layer; the base release() later detaches it.
        _parent.addChild(_wndMc);

        // バナースタブを取得
        MovieClip baseMc = _wndMc.getChildByName("baseMc") as MovieClip;

        // カテゴリ表示変更
        switch (info.m_category)
        {
            // Category 2 shows the mission label and 1 the team label; any other category leaves
            // the clip's frame unchanged.
            case 2:
            ZnUtils.StopLabel(baseMc, "mission");
            break;
            case 1:
            ZnUtils.StopLabel(baseMc, "team");
            break;
        }

        // おしらせ表示
        MovieClip mainMc = baseMc.getChildByName("windowMc") as MovieClip;
        int textNum = info.m_aText.Length;
        // The label name is built from the line count, so three lines select the frame labelled
        // 3line.
        ZnUtils.StopLabel(mainMc, textNum + "line");
        string text = string.Join("\n", info.m_aText);
        TextControl.setText(mainMc.getChildByTree("text1Mc.textDt"), text);
    }
    #endregion
}
