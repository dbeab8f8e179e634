/*
 * Wraps a list item's MovieClip as a button and keeps the id given to the constructor. m_buttonId
 * exposes that id read-only, and nothing here changes it.
 */
using pumpkin.display;
using static ZnCallback;

//================================================================================
// リストのアイテムのボタンクラス
//================================================================================
public class ProfileListItemButton : ButtonBase
{
    int _buttonId;

    public ProfileListItemButton(int id, MovieClip mc, ButtonCallback clickFunc, ButtonCallback onFunc = null, ButtonCallback offFunc = null)
        : base(mc, clickFunc, onFunc, offFunc)
    {
         _buttonId = id;
    }
    public int m_buttonId { get { return _buttonId; } }
};
