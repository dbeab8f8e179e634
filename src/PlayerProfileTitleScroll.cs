/*
 * Scroll list inside the title popup. setTitleList rebuilds one item per entry, marks titles
 * gained after the last open time as new, and checks the selected one. A touch moves the selection
 * by looking up the touched row's id in the data list. updateTitleList then switches only the
 * affected check marks, and updateDisplay writes the chosen name, or message 962 for the -1 entry,
 * into the header. m_selectTitle passes the chosen id back to the popup.
 */
using System;
using System.Collections;
using pumpkin.display;

public class PlayerProfileTitleScroll : ScrollViewBase
{
    //==============================================================
    // プロパティ
    //==============================================================
    MovieClip _mc;
    ArrayList _aTitleData;

    /// <summary>
    /// A null value means nothing is selected yet, and m_selectTitle then reports -1.
    /// </summary>
    PlayerProfileTitleData _selectTitle;

    /// <summary>
    /// This holds the previous selection only between a touch and the check mark update that
    /// follows.
    /// </summary>
    PlayerProfileTitleData _oldSelectTitle;

    //==============================================================
    // リスト本体
    //==============================================================
    bool _bEnableTouch;

    //称号のリストを作成
    public PlayerProfileTitleScroll(MovieClip baseMc, PlayerProfileTitleData selectTitle)
    {
        _mc = baseMc;
        _selectTitle = selectTitle;
        _oldSelectTitle = null;

        construct(_mc.getChildByTree("playerTitleSelectMc.listMc") as MovieClip, cbItemTouch, null, null);
    }

    //解放
    public override void release()
    {
        _aTitleData = null;
        base.release();
    }

    public void enableList(bool bVal)
    {
        _bEnableTouch = bVal;
        enable(bVal);

    }

    public void setTitleList(ArrayList aTitle, int lastOpenTime)
    {
        _aTitleData = aTitle;

        reset();

        //表示アイテムを作成
        for (int i = 0; i < _aTitleData.Count; i++)
        {
            //NEW判定
            bool newFlag = false;

            MovieClip itemMC = ResourceManager.getInstance().createResource("PlayerTitleBtn", "Profile/UI_Profile.swf") as MovieClip;

            PlayerProfileTitleData titleData = _aTitleData[i] as PlayerProfileTitleData;
            PlayerProfileTitleItem item = new PlayerProfileTitleItem(itemMC,titleData);
            item.setId(titleData.m_TitleId);

            //NEW判定
            if (titleData.m_GetTime > lastOpenTime)
            {
                newFlag = true;
            }
            
            itemMC.getChildByName("newIconMc").visible =(newFlag);

            // 選択中の称号、未選択なら取り消しボタンにチェックを付ける
            if ( (_selectTitle != null && titleData.m_TitleId == _selectTitle.m_TitleId) ||
                (_selectTitle == null &&  titleData.m_TitleId == -1))
            {
                _selectTitle = titleData;
                item.setSelectCheckIcon(true);
            }
            else
            {
                item.setSelectCheckIcon(false);
            }
            _addItem(item);
        }

        updateDisplay();

    }

    /* プロパティ */
    public int m_selectTitle { get { return (_selectTitle != null) ? _selectTitle.m_TitleId : -1; }  }


    void updateDisplay()
    {
        if (_selectTitle == null) return;

        //表示文字列の決定
        System.String titleName = string.Empty;

        if (_selectTitle.m_TitleId != -1)
        {
            titleName = _selectTitle.m_TitleName;
        }
        else
        {
            titleName = MessageManager.getInstance().getMessage(962);
        }
        TextControl.setText(_mc.getChildByTree("playerTitleSelectMc.selectPrayerTitleMc.textDt"), titleName, false, true);
    }


    void updateTitleList()
    {
        int updateFindIconSwitchCnt = 0;

        if (_selectTitle == null) return;

        // Touching the row that is already selected changes nothing.
        if (_oldSelectTitle != null && _selectTitle.m_TitleId == _oldSelectTitle.m_TitleId)
        {
            return;
        }

        // With no previous selection only one mark has to change, so the count starts at 1 and the
        // loop stops once the new mark is set.
        if (_oldSelectTitle == null)
        {
            updateFindIconSwitchCnt++;
        }

        foreach (PlayerProfileTitleItem item in _aItem)
        {
            if (item.m_id == _selectTitle.m_TitleId)
            {
                item.setSelectCheckIcon(true);
                updateFindIconSwitchCnt++;
            }

            if (_oldSelectTitle != null && item.m_id == _oldSelectTitle.m_TitleId)
            {
                item.setSelectCheckIcon(false);
                updateFindIconSwitchCnt++;
            }

            // Example: with old id 4 and new id 7, the loop stops after both rows are switched.
            if (updateFindIconSwitchCnt == 2) break;
        }

        _oldSelectTitle = null;
        updateDisplay();
    }

    void cbItemTouch(ScrollViewItemBase a)
    {
        PlayerProfileTitleItem item = a as PlayerProfileTitleItem;

        if (_bEnableTouch)
        {
            //タッチされた称号を選択する
            foreach (PlayerProfileTitleData place in _aTitleData)
            {
                if (place.m_TitleId == item.m_id)
                {
                    _oldSelectTitle = _selectTitle;
                    _selectTitle = place;
                    break;
                }
            }

            updateTitleList();
        }

        // This runs even when touch is disabled, so every touched row is ended.
        item.closeItem();
    }

}
