/*
 * Shows a birth year and month entry window for the shop. It offers a picker for each field, asks
 * for confirmation in a yes/no sub-window, then registers the chosen age with the server. The
 * owner calls open to reset the fields to the defaults and play the open animation. Buttons stay
 * disabled until that animation ends and are disabled again on close. A yes in
 * ShopAgeConfirmWindow sends the age string it returns to the server, and only the reply callback
 * sets m_result to RESULT_INPUT before closing. control must run each frame so the sub-window and
 * both pickers work, and release tears everything down.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

using System.Collections;

public class ShopAgeInputWindow : WindowInStayOut
{
    //ウィンドウの結果
    public const int RESULT_INPUT	= 0;		//入力成功
    public const int RESULT_CANCEL	= 1;		//キャンセル
    /// <summary>
    /// _result is RESULT_CANCEL from construction and again on every open; only
    /// _cbRegisterAgeReceive sets RESULT_INPUT, so a window closed any other way reports cancel.
    /// </summary>
    private int _result;

    //最古年
    private const int _INPUT_OLDER_YEAR = 1900;

    //デフォルト値
    private const int _DEFAULT_YEAR = 1990;
    private const int _DEFAULT_MONTH = 1;

        //サブウィンドウ用の親
        DisplayObjectContainer _parent;

        /// <summary>
        /// Non-null only between _cbConfirm and _cbCloseConfirm; callClose, control and release
        /// test it for null before use.
        /// </summary>
        ShopAgeConfirmWindow _confirmWindow;

        //__________________________________________________
        //パラメータ
        int _selectYear;
        ButtonBase _inputYearBtn;
        ShopInputList _inputYearList;

        int _selectMonth;
        ButtonBase _inputMonthBtn;
        ShopInputList _inputMonthList;

        ButtonBase _confirmBtn;
        ButtonBase _closeBtn;

        /// <summary>
        /// Shared with the owner; each picker press calls push and the matching select callback
        /// calls pop, so the two must stay paired.
        /// </summary>
        ButtonManager _buttonManager;

    MovieClip _mc;

    //プロパティ
    public int m_result { get { return _result; } }
    public int m_selectYear { get { return _selectYear; } }
    public int m_selectMonth { get { return _selectMonth; } }

    //__________________________________________________
    public ShopAgeInputWindow( DisplayObjectContainer parent, int cbtType, ButtonManager buttonMgr ) : base( cbtType )
    {
        _mc = ResourceManager.getInstance().createResource("ageConfirmationWinMc", "main/Shop.swf");

        parent.addChild(_mc);
        _parent = parent;
        _buttonManager = buttonMgr;

        _result = RESULT_CANCEL;

        //ウィンドウサイズを初期化します
        _setWndMc( _mc );

        //テキストを変更
				TextControl.setIdText(_wndMc.getChildByTree("windowAnimMc.titleMc.textDt") as TextField, 1931);
				TextControl.setIdText(_wndMc.getChildByTree("windowAnimMc.textMc.textDt") as TextField, 1943);
				TextControl.setIdText(_wndMc.getChildByTree("windowAnimMc.yeartextMc.textDt") as TextField, 1944);
				TextControl.setIdText(_wndMc.getChildByTree("windowAnimMc.birthMc.textDt") as TextField, 1945);

        //ボタンを作成
        _inputYearBtn = _buttonManager.createButton(_wndMc.getChildByTree("windowAnimMc.birth01Btn") as MovieClip, new ZnCallback.ButtonCallback(_cbInputYearBtn));
        // Each picker starts disabled and is only opened from its button, with the choices and the
        // current selection; the picked item comes back through the select callback.
        _inputYearList = new ShopInputList(_wndMc.getChildByTree("windowAnimMc.agoDecisionList01Mc") as MovieClip, _inputType, _cbInputYearSelect);
        _inputYearList.enable(false);

        _inputMonthBtn = _buttonManager.createButton(_wndMc.getChildByTree("windowAnimMc.birth02Btn") as MovieClip, new ZnCallback.ButtonCallback(_cbInputMonthBtn));
        _inputMonthList = new ShopInputList(_wndMc.getChildByTree("windowAnimMc.agoDecisionList02Mc") as MovieClip, _inputType, _cbInputMonthSelect);
        _inputMonthList.enable(false);

        //決定ボタンの初期化
        _confirmBtn = _buttonManager.createButton(_mc.getChildByTree("windowAnimMc.decisionBtn") as MovieClip, new ZnCallback.ButtonCallback(_cbConfirm));
				TextControl.setIdText(_mc.getChildByTree("windowAnimMc.decisionBtn.textMc.textDt") as TextField, 9);
        
        //キャンセルボタンの初期化
        _closeBtn = _buttonManager.createButton(_mc.getChildByTree("windowAnimMc.closeBtn") as MovieClip, new ZnCallback.ButtonCallback(_cbClose));
				TextControl.setIdText(_mc.getChildByTree("windowAnimMc.closeBtn.closeMc.closeDt") as TextField, 6);
				
				// Buttons start disabled and only become usable in _cbEndOpenAnim, so no input is
				// taken during the open animation.
				_setButtonEnable(false);
    }

    //__________________________________________________
    public override void release()
    {
        // The sub-window and both pickers are released before their buttons are deleted from the
        // shared manager, and the clip is detached last.
        base.release();
        _parent = null;
        if (_confirmWindow != null)
        {
            _confirmWindow.release();
            _confirmWindow = null;
        }
        if (_inputYearList != null)
        {
            _inputYearList.release();
            _inputYearList = null;
        }
        if (_inputYearBtn != null)
        {
            _buttonManager.delButton(_inputYearBtn, true);
            _inputYearBtn = null;
        }
        if (_inputMonthList != null)
        {
            _inputMonthList.release();
            _inputMonthList = null;
        }
        if (_inputMonthBtn != null)
        {
            _buttonManager.delButton(_inputMonthBtn, true);
            _inputMonthBtn = null;
        }
        if (_confirmBtn != null)
        {
            _buttonManager.delButton(_confirmBtn, true);
            _confirmBtn = null;
        }
        if (_closeBtn != null)
        {
            _buttonManager.delButton(_closeBtn, true);
            _closeBtn = null;
        }

        //削除
		ZnUtils.removeParent(_mc);
        _mc = null;
    }
    //__________________________________________________
    public override void control()
    {
        base.control();

        //サブウィンドウ
        if (_confirmWindow != null)
        {
            // The sub-window and the pickers are driven only from here, so they animate and take
            // input only while the owner keeps calling control.
            _confirmWindow.control();
        }
        if (_inputYearList != null)
        {
            _inputYearList.control();
        }
        if (_inputMonthList != null)
        {
            _inputMonthList.control();
        }
    }

    //年齢制限リストを指定
    public void setAgeLimit(ArrayList aAgeLimit)
    {
        MessageManager message = MessageManager.getInstance();

        int i;

        //年齢制限のリスト
        ArrayList tmpAgeLimit = new ArrayList();
        // ageFrom of -1 marks the first row, which gets no lower bound. ageTo is kept after the
        // loop so the extra final row can start at ageTo + 1, which is the last age given, or 0
        // for an empty list.
        int ageFrom = -1;
        int ageTo = -1;

        // Each entry's age is an exclusive upper bound. For ages 16 then 20, the first row shows
        // only the "～" part formatted with 15, and the second shows 16 through 19.
        for (i = 0; i < aAgeLimit.Count; i++)
        {
            Hashtable item = aAgeLimit[i] as Hashtable;

            ageTo = AScomp.toInt(item["age"]) - 1;

            string stringAge = string.Empty;

            //～までのみ表示
            if (ageFrom != -1)
            {
                stringAge += Printf.printf(message.getMessage(1947), ageFrom);
            }

            stringAge += "～" + Printf.printf(message.getMessage(1947), ageTo);

            //購入制限表示
            string strLimit = Printf.printf( message.getMessage(1948), ZnUtils.numberPlusStringComma( AScomp.toInt(item["limit"]) ) );

            Hashtable tmpItem
                = new Hashtable();

            tmpItem["age"] = stringAge;
            tmpItem["limit"] = strLimit;

            tmpAgeLimit.Add(tmpItem);

            // The next row starts right after this one's last age, so the ranges touch without
            // gaps.
            ageFrom = ageTo + 1;
        }

        {
            //最後の一行
            tmpAgeLimit.Add(
                new Hashtable()
                {
                    {"age", Printf.printf(message.getMessage(1947), ageTo + 1) + "～"},
                    {"limit", message.getMessage(1949)}
                }
            );
        }

        //表示
        for (i = 0; i < tmpAgeLimit.Count; i++)
        {
            Hashtable item = tmpAgeLimit[i] as Hashtable;

            // Row 0 goes to agoConfirmation01Mc, row 1 to 02Mc and so on; the first index with no
            // clip ends the loop, so surplus rows are dropped.
            MovieClip mc = _wndMc.getChildByTreeNullable("windowAnimMc.agoConfirmation0" + (i + 1) + "Mc") as MovieClip;

            if (mc == null)
            {
                break;
            }

						TextControl.setText(mc.getChildByTree("restrictionsMc.textDt"), AScomp.toString(item["limit"]));
						TextControl.setText(mc.getChildByTree("agoConfirmationMc.textDt"), AScomp.toString(item["age"]));
        }
    }

    //オープン
    public void open()
    {
        //デフォルトにする
        _result = RESULT_CANCEL;
        // The year is set before the month, so the month clamp inside _setInputYear sees the
        // previous month; _setInputMonth then sets it to 1 anyway.
        _setInputYear(_DEFAULT_YEAR);
        _setInputMonth(_DEFAULT_MONTH);

        //オープン開始
        _startOpenAnim();
    }

    //オープン終了
    protected override void _cbEndOpenAnim(InStayOutClip isoc)
    {
        base._cbEndOpenAnim(isoc);

        //ボタン有効化
        _setButtonEnable(true);
    }

    //外部からクローズするやつ
    public void callClose()
    {
        // While the confirm sub-window is still open, only it is closed and this window stays up;
        // otherwise this window closes.
        if( _confirmWindow != null && !_confirmWindow.m_bClosed )
        {
            _confirmWindow.close();
        }
        else
        {
            close();
        }
    }
    //クローズ
    public override void close()
    {
        base.close();

        //ボタン無効化
        _setButtonEnable( false );
    }

    //年の選択開く
    private void _cbInputYearBtn(ButtonBase btn, AsPoint pos)
    {
        //ボタン無効化
        _buttonManager.push();

        //年リスト開く
        _inputYearList.open(_getInputYearList(), _selectYear);
    }
    //年の選択したとき
    private void _cbInputYearSelect(ScrollViewItemBase item)
    {
        // The picked item's m_data becomes the year; the list closes and pop restores the button
        // state saved by push in _cbInputYearBtn.
        ShopInputListItem item2 = item as ShopInputListItem;
        _setInputYear(item2.m_data);
        _inputYearList.close();
        
        //ボタン有効化
        _buttonManager.pop();
    }
    //月の選択開く
    private void _cbInputMonthBtn(ButtonBase btn, AsPoint pos)
    {
        //ボタン無効化
        _buttonManager.push();

        //月リスト開く
        _inputMonthList.open(_getInputMonthList(), _selectMonth);
    }
    //月の選択したとき
    private void _cbInputMonthSelect(ScrollViewItemBase item)
    {
        // Same as the year case: m_data becomes the month, then the list closes and the buttons
        // are popped.
        ShopInputListItem item2 = item as ShopInputListItem;
        _setInputMonth(item2.m_data);
        _inputMonthList.close();

        //ボタン有効化
        _buttonManager.pop();
    }

    //決定
    private void _cbConfirm(ButtonBase btn, AsPoint pos)
    {
        // The confirm window is parented to the same container as this window and uses its input
        // level; _cbCloseConfirm decides what happens after it closes.
        WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
        config.addParent( _parent );
        config.addImage(ResourceManager.getInstance().createResource("ageDecisionWindouMc", "main/Shop.swf"));
        config.addInputLevel( _inputType );
        config.addClosedCallback( _cbCloseConfirm );
        config.addYesNoButton(9, 3);

        _confirmWindow = new ShopAgeConfirmWindow(config);
        // It receives the chosen year and month, and this window's buttons stay disabled until it
        // is answered.
        _confirmWindow.open(_selectYear, _selectMonth);

        //ボタン無効化
        _setButtonEnable(false);
    }
    private void _cbCloseConfirm(WindowYesNoWindow window)
    {
        if (window.m_bWasYes)
        {
            // The age string is read from the sub-window here, before it is released below. After
            // a yes, the buttons stay disabled while the request runs, and the reply closes the
            // window.
            NetMediator.getInstance().request(new NetTaskShopRegisterAge(_cbRegisterAgeReceive, _confirmWindow.getNetAgeString()));
        }
        else
        {
            //ボタン有効化
            _setButtonEnable(true);
        }

        // Released in both branches, so _confirmWindow is null again once this returns.
        _confirmWindow.release();
        _confirmWindow = null;
    }
    private void _cbRegisterAgeReceive(NetResult res)
    {
        //正常だった
        _result = RESULT_INPUT;

        // The reply's content is not read here; reaching this callback marks the input as done.
        close();
    }

    //閉じる
    private void _cbClose(ButtonBase btn, AsPoint pos)
    {
        close();
    }

    //ボタン有効化
    private void _setButtonEnable(bool bEnable)
    {
        // All four buttons must already exist, since the constructor calls this right after
        // creating them.
        _inputYearBtn.enable(bEnable);
        _inputMonthBtn.enable(bEnable);
        _confirmBtn.enable(bEnable);
        _closeBtn.enable(bEnable);
    }

    //年を指定
    private void _setInputYear(int year)
    {
        _selectYear = year;
        AsDate now = new AsDate();
        // Picking the current year clamps a later month down to now.month + 1, the last entry
        // _getInputMonthList offers for that year; with now.month at 3, a selected 9 becomes 4.
        if (_selectYear == now.fullYear && _selectMonth > now.month + 1)
        {
            _setInputMonth(now.month + 1);
        }

				TextControl.setText(_inputYearBtn.getMc().getChildByTree("textMc.textDt"), ZnUtils.int2zen(year));
    }
    //月を指定
    private void _setInputMonth(int month)
    {
        _selectMonth = month;

				TextControl.setText(_inputMonthBtn.getMc().getChildByTree("textMc.textDt"), ZnUtils.int2zen(month));
    }

    //年のリストを取得
    private ArrayList _getInputYearList()
    {
        //現時刻取得
        AsDate time_now = new AsDate();

        ArrayList ret = new ArrayList();
        // Lists every year from 1900 up to and including the current year, oldest first; if the
        // current year is Y, there are Y - 1899 entries.
        for (int year = _INPUT_OLDER_YEAR; year <= time_now.fullYear; year++)
        {
            ret.Add(year);
        }
        return ret;
    }
    //月のリストを取得
    private ArrayList _getInputMonthList()
    {
        int lastMonth = 12;
        //現時刻取得
        AsDate time_now = new AsDate();

        // For the current year the list stops at now.month + 1, matching the clamp in
        // _setInputYear; any other year offers 1 to 12.
        if (_selectYear == time_now.fullYear)
        {
            lastMonth = time_now.month + 1;
        }

        ArrayList ret = new ArrayList();
        for (int month = 1; month <= lastMonth; month++)
        {
            ret.Add(month);
        }
        return ret;
    }
}
