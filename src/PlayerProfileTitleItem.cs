/*
 * One row of the title list. It shows a title's name and a check mark, which is switched by
 * stopping the row's seat clip on its on or off label. The row's id is set apart from its data
 * through setId, and the scroll matches on that id.
 */
using pumpkin.display;

public class PlayerProfileTitleItem : ScrollViewItemBase
{
    int _id;
    PlayerProfileTitleData _titleData;

    bool _bAfterLoad;


    public PlayerProfileTitleItem(MovieClip baseMc, PlayerProfileTitleData titleData) : base(baseMc)
    {
        _titleData = titleData;

        _bAfterLoad = false;
    }

    public void setSelectCheckIcon(bool bUse)
    {
        ZnUtils.StopLabel(_mc.getChildByTree("baseMc.listSeatMc"), bUse ? "on" : "off");
    }

    /**
     * 選択された時この関数を呼ぶ必要がある(関数内でTouchを呼び出すために必要)
     */
    public void closeItem()
    {
        _touchEnd(this);
    }

    protected override bool _touch() { return true; }
    protected override bool _longTouch() { return false; }
    protected override bool _touchDown() { return false; }


    public int m_id
    {
        get { return _id; }
    }
    public void setId(int val)
    {
        _id = val;
    }





    protected override void _afterLoad()
    {
        //テキストは一度だけ設定する
        if (!_bAfterLoad)
        {
            TextControl.setText(_mc.getChildByTree("textMc.textDt"),_titleData.m_TitleName,false,true);
            _bAfterLoad = true;
        }

    }
};
