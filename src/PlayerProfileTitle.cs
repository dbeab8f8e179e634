/*
 * Runs the title selection popup. It shows the player's titles in a scroll list, lets the player
 * reorder them by get time through a sort window and, on close, writes the chosen id to the
 * profile user. _setPhase runs a phase's entry step once on each change of phase, and control,
 * called every frame, runs the matching polling step and then drives the scroll list. Input stays
 * off until the entry animation reaches its stay label, and the caller detects the end through
 * m_isClose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

public class PlayerProfileTitle
{
    /// <summary>
    /// _PHASE_UPDATE has no polling step and returns to _PHASE_EXEC inside its entry step;
    /// _PHASE_CLOSE has no polling step either.
    /// </summary>
    const int _PHASE_INIT   = 1;
    const int _PHASE_EXEC   = 2;
    const int _PHASE_UPDATE = 3;
    const int _PHASE_SORT   = 4;
    const int _PHASE_CLOSE  = 99;

    /// <summary>
    /// Any value other than SORT_NEW or SORT_OLD leaves the copied list in its received order.
    /// </summary>
    public const int SORT_INVALID = -1;
    public const int SORT_NEW = 0;//新い順
    public const int SORT_OLD = 1;//古い順


    DisplayObjectContainer _parent;
    MovieClip _titleSelectMc;

    int _phase;

    List<PlayerProfileTitleData> _aTitle = new List<PlayerProfileTitleData>();
    /// <summary>
    /// This is the list actually shown: a sorted copy of _aTitle with the current title first and
    /// the cancel entry last, rebuilt on each _setSort.
    /// </summary>
    ArrayList _sortTitleList = new ArrayList();

    /// <summary>
    /// Titles obtained after this epoch time get the new icon; it becomes the current time on
    /// close.
    /// </summary>
    int _lastOpenTime;

    /// <summary>
    /// This decides which entry is placed first and, after closing, holds the id that was picked.
    /// </summary>
    int _titleId;

    PlayerProfileTitleSort _sortWindow;

    /// <summary>
    /// This extra entry has id -1 and is appended after the real titles; picking it sets the title
    /// id to -1.
    /// </summary>
    PlayerProfileTitleData _purgeBtnTitleData;

    PlayerProfileTitleScroll _scrollList;

    bool _bSortMenuClose; 

    ButtonBase _endBtn;         //閉じるボタン 
    ButtonBase _sortBtn;        //ソート変更ボタン

    public PlayerProfileTitle(DisplayObjectContainer parent, List<PlayerProfileTitleData> titleList, int lOpenTime, int titleId)
    {
        _parent = parent;

        //SWFの作成
        _titleSelectMc = ResourceManager.getInstance().createResource("PlayerTitleSelect", "Profile/UI_Profile.swf") as MovieClip;
        _parent.addChild(_titleSelectMc);

        _titleId = titleId;

        _aTitle = titleList;

        PlayerProfileTitleData tmpData = null;
        //現在選択されている称号データを検索
        foreach (var data in _aTitle)
        {
            if (data.m_TitleId == _titleId)
            {
                tmpData = data;
                break;
            }
        }
        _scrollList = new PlayerProfileTitleScroll(_titleSelectMc, tmpData);

        _lastOpenTime = lOpenTime;

        //テキスト設定
        TextControl.setIdText(_titleSelectMc.getChildByTree("playerTitleSelectMc.popupTitleMc.textDt"), 959);
        TextControl.setIdText(_titleSelectMc.getChildByTree("playerTitleSelectMc.currentPrayerTitleTextMc.textDt"), 960);

        _endBtn = new ButtonBase(_titleSelectMc.getChildByTree("playerTitleSelectMc.closeBtn") as MovieClip, _cbEndButton, null, null);
        ButtonManager.getInstance().addButton(_endBtn);
        TextControl.setIdText(_titleSelectMc.getChildByTree("playerTitleSelectMc.closeBtn.textMc.textDt"), 9);

        _sortBtn = new ButtonBase(_titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn") as MovieClip, _cbSortButton, null, null);
        ButtonManager.getInstance().addButton(_sortBtn);
        TextControl.setIdText(_titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn.textMc.textDt"), 955);
        TextControl.setIdText(_titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn.titleMc.textDt"), 954);

        //取り消しボタンの作成
        System.Collections.Hashtable hashTemp = new System.Collections.Hashtable();
        hashTemp["id"] = -1;
        hashTemp["name"] = MessageManager.getInstance().getMessage(961);
        hashTemp["kana"] = string.Empty;
        hashTemp["getDate"] = 0;
        _purgeBtnTitleData = new PlayerProfileTitleData();
        _purgeBtnTitleData.setTitleData(hashTemp);

        _buttonEnable(false);

        _setPhase(_PHASE_INIT);
    }

    /// <summary>
    /// The sort window is released here too, for the case where the popup is torn down while the
    /// sort phase is open.
    /// </summary>
    public void release()
    {
        if (_titleSelectMc != null && _titleSelectMc.parent != null)
        {
            _titleSelectMc.parent.removeChild(_titleSelectMc);
        }
        _titleSelectMc = null;

        _parent = null;

        if (_sortWindow != null) _sortWindow.release();
        _sortWindow = null;

        if (_sortBtn != null)
        {
            _sortBtn.release();
            ButtonManager.getInstance().delButton(_sortBtn);
        }
        _sortBtn = null;
        if (_endBtn != null)
        {
            _endBtn.release();
            ButtonManager.getInstance().delButton(_endBtn);
        }
        _endBtn = null;

        if (_scrollList != null) _scrollList.release();
        _scrollList = null;
    }

    //--------------------------- フェイズ ---------------------------
    void _setPhase(int phase)
    {
        // Entry steps run only on an actual change. Because _phase starts at 0, the constructor's
        // switch to _PHASE_INIT always runs its entry step.
        if (_phase != phase)
        {
            _phase = phase;

            switch (_phase)
            {
                case _PHASE_INIT:   _phaseInit();   break;
                case _PHASE_EXEC:   _phaseExec();   break;
                case _PHASE_UPDATE: _phaseUpdateSet();   break;
                case _PHASE_SORT:   _phaseSort();   break;
                case _PHASE_CLOSE:  _phaseClose();  break;
            }
        }
    }
    public void control()
    {
        switch (_phase)
        {
            case _PHASE_INIT    :   _controlInit()    ;break;
            case _PHASE_EXEC    :   _controlExec()    ;break;
            case _PHASE_SORT    :   _controlSort()    ;break;
        }

        if (_scrollList != null) _scrollList.control();
    }

    public void InStay()
    {
        ZnUtils.playLabel(_titleSelectMc, "in");
    }

    public void OutStay()
    {
        ZnUtils.playLabel(_titleSelectMc, "out");
    }



    //===============================================================
    // プロパティ
    //===============================================================
    public bool m_isLoadingEnd
    {
        get
        {
            // This turns false again while the sort window is open or after closing.
            return (_phase == _PHASE_EXEC) ? true : false;
        }
    }

    public int m_isTitleId
    {
        get
        {
            return _titleId;
        }
    }

    public int m_isLastOpenTime
    {
        get
        {
            return _lastOpenTime;
        }
    }

    public bool m_isClose
    {
        get
        {
            // The end label counts only in the exec or close phase, so labels reached during
            // loading or sorting are ignored.
            if ( _phase == _PHASE_EXEC || _phase == _PHASE_CLOSE)
            {
                return (_titleSelectMc.currentLabel == "end") ? true : false;
                    
            }

            return false;
        }
    }

    /*  コールバック 受信 */
    void _phaseRecieve()
    {
    }

    //===============================================================
    // フェイズ
    //===============================================================
    /*  初期化  */
    void _phaseInit()
    {
        //ソート数字登録
        _setSort(SORT_NEW);
        // The scroll list turns the sorted list into items and uses the last open time for the new
        // marks.
        _scrollList.setTitleList(_sortTitleList,_lastOpenTime);
        InStay();
    }
    void _controlInit()
    {
        if (_titleSelectMc.currentLabel == "stay") _setPhase(_PHASE_EXEC);
    }

    /*  実行  */
    void _phaseExec()
    {
        _buttonEnable(true);

    }
    void _controlExec()
    {
        if (_bSortMenuClose)
        {
            _bSortMenuClose = false;

            _buttonEnable(true);
        }

    }



    /*  更新  */
    void _phaseUpdateSet()
    {

        _setPhase(_PHASE_EXEC);
    }

    /*  ソート  */
    void _phaseSort()
    {
        // Input stays off while the sort window is up; _controlSort turns it back on once the
        // window reports it has closed.
        _buttonEnable(false);

        // ソート選択ウィンドウ開く
        _sortWindow = new PlayerProfileTitleSort(_parent);
        _sortWindow.open();


    }
    void _controlSort()
    {

        if (_sortWindow != null && _sortWindow.m_bClose == true)
        {
            // Both values are read before release, because the window is discarded right after.
            int sortNumber = _sortWindow.m_selectId;
            bool isSelect = _sortWindow.m_bSelected;

            _sortWindow.release();
            _sortWindow = null;

            _buttonEnable(true);

            //もし選択されていれば
            if (isSelect)
            {
                _setSort(sortNumber);
                _scrollList.setTitleList(_sortTitleList, _lastOpenTime);
                _setPhase(_PHASE_UPDATE);
            }
            else
            {
                _setPhase(_PHASE_EXEC);
            }
        }
    }
    //-------------------------------
    // 終了
    void _phaseClose()
    {
        //選択された番号を設定する
        _titleId = _scrollList.m_selectTitle;

        // This writes straight to the shared profile user, so the choice applies before the exit
        // animation ends.
        ProfileSystem.m_profileUser.m_titleId = _titleId;

        // The caller can read this back through m_isLastOpenTime; titles gained before now will no
        // longer count as new.
        _lastOpenTime = ProfileSystem.getInstance().getNowEpochTime();

        //　アウトスタートさせる
        OutStay();
    }
    /*--------------------------------------
     * ボタンの有効・無効の切り替え
     --------------------------------------*/
    void _buttonEnable(bool val)
    {
        if (_endBtn != null) _endBtn.enable(val);
        if (_sortBtn != null) _sortBtn.enable(val);
        if (_scrollList != null) _scrollList.enableList(val);
    }

    void _SortMenuOpen()
    {
    }


    /*------------------------------------------
     * ソート設定
     * _sortTitleList
     * _titleId
     * が公開される
     * ------------------------------------------ */
    void _setSort(int sort)
    {
        _sortTitleList = new ArrayList(_aTitle);
        

        if (sort == SORT_NEW)
        {
            //getDateの新しい順にソート
            AScomp.sort(_sortTitleList, new ZnCallback.SortCallback(delegate(System.Object a, System.Object b)
            {
                return Sort.CheckNUMERIC_DESC(a, b, delegate(System.Object x)
                {
                    return (x as PlayerProfileTitleData).m_GetTime;
                }) > 0;
            }));

            // 現在の並び替えを表示
            TextControl.setText(_titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn.textMc.textDt"), MessageManager.getInstance().getMessage(955), false, true);
        }

        if (sort == SORT_OLD)
        {
            //getDateの古い順にソート
            AScomp.sort(_sortTitleList, new ZnCallback.SortCallback(delegate(System.Object a, System.Object b)
            {
                return Sort.CheckNUMERIC(a, b, delegate(System.Object x)
                {
                    return (x as PlayerProfileTitleData).m_GetTime;
                }) > 0;
            }));

            TextControl.setText(_titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn.textMc.textDt"), MessageManager.getInstance().getMessage(956), false, true);
        }


        // Two passes move the entry with the current id to the front and keep the sorted order of
        // the rest. For example, ids 5, 2, 8 with current id 2 become 2, 5, 8, followed by the
        // cancel entry.
        ArrayList afterTitleList = new ArrayList();

        //選択されたのを最上位に
        foreach (PlayerProfileTitleData data in _sortTitleList)
        {
            if (data.m_TitleId == _titleId)
            {
                afterTitleList.Add(data);
            }
        }


        //選択されてないのを追加
        foreach (PlayerProfileTitleData data in _sortTitleList)
        {
            if (data.m_TitleId != _titleId)
            {
                afterTitleList.Add(data);
            }
        }
        
        //もし中身が入っていたら最後に取り消しボタンを追加する
        if (afterTitleList.Count > 0)
        {
            afterTitleList.Add(_purgeBtnTitleData);
        }
        _sortTitleList = afterTitleList;
    }

    //----------------------------------
    // 閉じるボタンのクリック
    void _cbEndButton(ButtonBase btn, AsPoint pt)
    {
        // Input is shut off first; unlike the sort button, this callback does not check the phase.
        _buttonEnable(false);
        _setPhase(_PHASE_CLOSE);
    }

    //----------------------------------
    // ソートボタンのクリック
    void _cbSortButton(ButtonBase btn, AsPoint pt)
    {
        // The click is ignored outside exec, for example while loading or while a sort window is
        // already open.
        if (_phase == _PHASE_EXEC)
        {
            _setPhase(_PHASE_SORT);
        }
    }

};
