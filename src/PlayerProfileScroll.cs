/*
 * A scroll view holding a single item that wraps the profile main screen's clip.
 */
using pumpkin.display;

public class PlayerProfileScroll : ScrollViewBase
{
    public PlayerProfileScroll(DisplayObjectContainer baseMc, ScrollViewBase.CallbackFunc cbTouch,PlayerProfileMain profileMain)
        : base(baseMc, cbTouch,null,null)
    {
        _addItem(new ScrollViewItem(profileMain.m_mc));
    }
}
