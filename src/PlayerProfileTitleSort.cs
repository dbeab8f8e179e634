/*
 * Builds a single-choice window with two sort buttons, PlayerProfileTitle.SORT_NEW and SORT_OLD,
 * and records which one is picked. Each button reports its constant through _cbSortId, and
 * m_selectId reads the result.
 */
using pumpkin.display;
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;
using static ZnCallback;

/// <summary>
/// Small window to pick the sort order. m_selectId stays -1 if nothing is chosen.
/// </summary>
public class PlayerProfileTitleSort : WindowSelectSingleWindowBase
{
    int _selectId;

    public PlayerProfileTitleSort(DisplayObjectContainer parent)
    {
        _selectId = -1;

        //文言取得
        MessageManager messageAgent = MessageManager.getInstance();

        //ボタンのセットアップ
        List<WindowSelectButtonBase> btnList = new List<WindowSelectButtonBase>
        {
            new WindowSelectButtonSelect(messageAgent.getMessage(955), _cbSortId,PlayerProfileTitle.SORT_NEW),
            new WindowSelectButtonSelect(messageAgent.getMessage(956), _cbSortId,PlayerProfileTitle.SORT_OLD)
        };

        // The window heading is message 953, and an empty item list is passed, so the window holds
        // only the two buttons.
        construct(parent, messageAgent.getMessage(953), new ArrayList(), btnList);
    }

    public int m_selectId { get { return _selectId; } }

    /// <summary>
    /// Both buttons share this callback, so a later press overwrites the stored id.
    /// </summary>
    void _cbSortId(int selectId)
    {
        _selectId = selectId;
    }
};
