/*
 * Wraps a MovieClip as a button that forwards its callbacks to ButtonBase and carries an index the
 * caller can set and read back.
 */
using pumpkin.display;
using pumpkin.events;
using static ZnCallback;

//==============================================================
/* 選択用のボタンクラス */
//==============================================================

public class PlayerProfileTitleBtn : ButtonBase
{
    public PlayerProfileTitleBtn(MovieClip mc, ButtonCallback clickFunc, ButtonCallback onFunc = null, ButtonCallback offFunc = null)
        : base(mc, clickFunc, onFunc, offFunc)
    {
    }

    /// <summary>
    /// Starts at 0 and changes only through the _btnIndex setter.
    /// </summary>
    private int _btnIndexId;
    public int _btnIndex
    {
        get { return _btnIndexId; }
        set { _btnIndexId = value; }
    }
};
