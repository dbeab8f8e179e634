/*
 * Builds and runs one player's profile screen. The constructor goes straight into the set-profile
 * phase, which loads the "profileMain" clip, attaches it to the given parent and fills it from the
 * PlayerProfileInfo, then moves to the main phase. Comparing the shown user with
 * ProfileSystem.m_profileUser decides the layout label, which stats are filled and which buttons
 * are registered with ButtonManager. Most button callbacks only store a BUTTON_ID_* value that
 * m_selectButtonId exposes, and resetButton clears it and re-enables the buttons. Release
 * unregisters the buttons and detaches the clip and icon.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;


/**
 * プレイヤープロフィール
 */
public class PlayerProfileMain : Sprite
{
    //使用素材
    public const string m_swfPath = "Profile/UI_Profile.swf";
    //アカウント画面
    public const string m_accountUiSwfPath = "UserInterface/UI_AccountAuthentication.swf";

    //選択肢ボタン
    public const int BUTTON_ID_NON = 0;             //非選択
    /// <summary>
    /// Each selection callback below writes one of these into _selectButton; BUTTON_ID_NON (0)
    /// means nothing has been picked since the last resetButton.
    /// </summary>
    public const int BUTTON_ID_CHANGE_ICON = 1;     //アイコン変更画像
    public const int BUTTON_ID_CHANGE_TITLE = 2;    //称号変更画面
    public const int BUTTON_ID_GEM_INFORMATION = 3; //ジェム情報
    public const int BUTTON_ID_INTRODUCTION = 4;    //自己紹介
    public const int BUTTON_ID_CARRIAGE = 5;        //キャラバンパーティ変更
    public const int BUTTON_ID_FORMATION = 6;       //フォーメーション変更
    public const int BUTTON_ID_HOLD_ITEM_LIST = 7;  //所持道具一覧
    public const int BUTTON_ID_MISSION = 8;         //ミッション画面
    public const int BUTTON_ID_ACCOUNT_REGISTRATION = 9;   //引き継ぎ設定
    public const int BUTTON_ID_ACCOUNT_INFORMATION = 10;     //引き継ぎ情報
    /// <summary>
    /// Subtracted from the clip position in _changeSetProfile when bChack is true, so the screen
    /// moves 25 left and 70 up.
    /// </summary>
    private const int CHECK_PROFILE_Y = 70;    //MENU切分
    private const int CHECK_PROFILE_X = 25;    //MENU切分


    //自分プロフィールか他人プロフィール

    private const int _PHASE_MAIN = 0;
    private const int _PHASE_BLACKLIST_ENTRY_CONNECTION = 6;
    /// <summary>
    /// _phase starts at 0, which equals _PHASE_MAIN, and _setphase ignores a phase equal to the
    /// current one; this value must therefore differ from 0, or the constructor's call would never
    /// build the screen.
    /// </summary>
    private const int _PHASE_SETPROFILE = 10;

    /// <summary>
    /// Compared with ProfileSystem.m_profileUser.m_userId to choose between the own-profile and
    /// other-player layouts.
    /// </summary>
    private string _userId;

    private int _phase;

    private PlayerProfileCreated _created;
    private PlayerProfileInfo _playerProfile;
    /// <summary>
    /// Holds the last pressed button id until resetButton sets it back to BUTTON_ID_NON.
    /// </summary>
    private int _selectButton;

    private DisplayObjectContainer _parent;
    private MovieClip _mc;
    private PngImageLoader _charaIcon;

    /// <summary>
    /// Every button this class registers with ButtonManager, so that Release and _buttonEnable can
    /// reach them all.
    /// </summary>
    private List<ButtonBase> _aButton;
    private ButtonBase _accountRegistrationButton = null;
    private ButtonBase _accountInformationButton = null;

    /// <summary>
    /// Set only when the achievement button is pressed; Control hides it once the social service is
    /// no longer authenticated.
    /// </summary>
    private ButtonBase _achievementBtn = null;
    private bool _bProfileCheck;//プロフィールからの表示かどうか

    /// <summary>
    /// True when the profile belongs to another user; only then does _buttonEnable touch the report
    /// button.
    /// </summary>
    private bool _otherVisible;

    private ButtonBase _reportButton;

    /// <summary>
    /// The whole screen is built inside this constructor, and _setPlayerParam reads profile at
    /// once, so a null profile fails during construction.
    /// </summary>
    public PlayerProfileMain(PlayerProfileCreated created, DisplayObjectContainer parent, string userID, PlayerProfileInfo profile = null, bool bChack = false)
    {

        _aButton = new List<ButtonBase>();

        _created = created;
        _playerProfile = profile;

        _userId = userID;
        _parent = parent;
        _selectButton = BUTTON_ID_NON;
        // This must be computed before _setphase runs, because building the screen reads it
        // through _buttonEnable only later but the layout choice is made during construction.
        _otherVisible = (_userId != ProfileSystem.m_profileUser.m_userId);

        _bProfileCheck = bChack;

        // Runs _changeSetProfile synchronously, which loads the clip, fills it and then switches
        // to _PHASE_MAIN.
        _setphase(_PHASE_SETPROFILE);
    }

    public int m_selectButtonId
    {
        get
        {
            return _selectButton;
        }
    }

    /// <summary>
    /// Sets a flag on the PlayerProfileCreated object handed in by the creator, which other code
    /// can read.
    /// </summary>
    public void NoShift()
    {
        _created.m_noShift = true;
    }

    public void NoSwitch()
    {
        _created.m_noSwitch = true;
    }

    //★★★ プロフィールの外部解説
    public PlayerProfileCreated m_created
    {
        get
        {
            return _created;
        }
    }

    public PlayerProfileInfo m_playerProfile
    {
        get
        {
            return _playerProfile;
        }
    }

    /// <summary>
    /// Always false.
    /// </summary>
    public bool m_bCreateMovieClip
    {
        get
        {
            return false;
        }
    }

    public MovieClip m_mc
    {
        get
        {
            return _mc;
        }
    }

    public UnityEngine.Object m_otherVisible
    {
        set
        {
            _otherVisible = (bool)value;
        }
    }

    /// <summary>
    /// Each button is removed from ButtonManager before it is released, so the manager keeps no
    /// reference to a released button; the list is then emptied so a second Release does nothing to
    /// them.
    /// </summary>
    public void Release()
    {
        //ボタン開放
        foreach (var b in _aButton)
        {
            ButtonManager.getInstance().delButton(b);

            b.release();
        }
        _aButton.Clear();

        _achievementBtn = null;
        //ムービークリップ開放
        if ((_mc != null) && (_mc.parent != null))
        {
            _mc.parent.removeChild(_mc);
        }

            _mc = null;

        if (_charaIcon != null) { _charaIcon.release(); } _charaIcon = null;

        if (_reportButton != null)
        {
            ButtonManager.getInstance().delButton(_reportButton);
        }
        _reportButton = null;

        _parent = null;

    }

    //★★★ フェイズ変更処理
    void _setphase(int phase)
    {
        // Calls that ask for the current phase do nothing, so each phase's setup runs at most once
        // per change.
        if (_phase != phase)
        {
            _phase = phase;

            switch (_phase)
            {
                case _PHASE_MAIN:                   _changeMain();                  break;
                case _PHASE_SETPROFILE:             _changeSetProfile();            break;
            }
        }
    }

    //★★★ メインフレーム
    public void Control()
    {
        // Called once per frame; neither phase does per-frame work, so only the achievement check
        // below has an effect.
        switch (_phase)
        {
            case _PHASE_MAIN: _controlMain();break;

            case _PHASE_SETPROFILE:                         break;
        }

        //未検証機対応
        if ((_achievementBtn != null) && (SocialWrapper.getInstance().isAuthenticated == false))
        {
            // After the achievement button has been pressed, losing authentication hides and
            // disables it, and the reference is dropped so this happens once.
            _achievementBtn.visibleAndEnable(false);
            _achievementBtn = null;
        }
    }

    /// <summary>
    /// Clears the recorded selection and re-enables every registered button, ready for the next
    /// press.
    /// </summary>
    public void resetButton()
    {
        _selectButton = BUTTON_ID_NON;
        enable(true);
    }

    public void enable(bool sw)
    {
        _buttonEnable(sw);
    }

    void _buttonEnable(bool sw)
    {   
        foreach (var b in _aButton)
        {
            b.enable(sw);
        }

        // The report button is enabled or disabled only on another player's profile and only if it
        // exists.
        if (_otherVisible && (_reportButton != null))
        {
            _reportButton.enable(sw);
        }
    }

    public static string m_passengerIconPath
    {
        get
        {
            return "Profile/Passenger/";
        }
    }

    string m_characterIconFilePath
    {
        get
        {
            return CharacterIconTable.m_characterBigIconPath;
            
        }
    }

    string GetMessage( int MsgNo )
    {
        String str = MessageManager.getInstance().getMessage( MsgNo );
        return str;
    }

    //-----------------------------------

    void _changeMain()
    {
    }

    //-----------------------------------
    
    void _controlMain()
    {
    }

    //-----------------------------------
    
    void _changeSetProfile()
    {
        // The clip is added to the parent before any text is set, and the offset below is applied
        // to its loaded position.
        _mc = ResourceManager.getInstance().createResource("profileMain", m_swfPath);
        _parent.addChild( _mc );

        if (_bProfileCheck == true)
        { //リクエストメニューからの表示は座標を修正しない
            _mc.y = _mc.y - CHECK_PROFILE_Y;//MENUとの切り分け
            _mc.x = _mc.x - CHECK_PROFILE_X;//MENUとの切り分け
        }

        // プロフィール設定
        _setPlayerParam();
        // Moves to the main phase only after every field and button is set up; _changeMain adds
        // nothing.
        _setphase(_PHASE_MAIN);
    }

    //プロフィール画面にパラメータを設定
    enum _PROF_ITEM
    {
        /// <summary>
        /// Declaration order fixes the on-screen row: the nth value, counting from 1, is written to
        /// profileTextMc n, colonMc n and profileNumMc n, so reordering values moves rows.
        /// </summary>
        CARAVAN_LEVEL,
        CARAVAN_EXP,
        CARAVAN_EXP_NEXT,
        FAME,
        COST,
        GOLD,
        GEM,
        MULTI_LEVEL,
        MULTI_EXP,
        MULTI_EXP_NEXT,
        MULTI_POINT,
    }

    /// <summary>
    /// Signature of putParam, which fills one row's title, number and colon in the three maps.
    /// </summary>
    private delegate void setProfItem(_PROF_ITEM key, string title, string num, bool bColon);

    void _setPlayerParam()
    {
        MovieClip mc = _mc;



        // Every item starts with empty strings, so rows that are never set (on another player's
        // profile, all but caravan level and fame) are written blank, and the map lookups in the
        // display loop always find a key.
        Dictionary<_PROF_ITEM, string> titleMap = new Dictionary<_PROF_ITEM, string>();
        Dictionary<_PROF_ITEM, string> colonMap = new Dictionary<_PROF_ITEM, string>();
        Dictionary<_PROF_ITEM, string> numMap = new Dictionary<_PROF_ITEM, string>();
        foreach (_PROF_ITEM item in Enum.GetValues(typeof(_PROF_ITEM)))
        {
            titleMap.Add(item, string.Empty);
            colonMap.Add(item, string.Empty);
            numMap.Add(item, string.Empty);
        }

        // A false bColon leaves the colon cell empty; later calls for the same key overwrite
        // earlier ones, which the level-max handling relies on.
        setProfItem putParam = (_PROF_ITEM key, string title, string num, bool bColon) =>
            {
                titleMap[key] = title;
                numMap[key] = num;
                colonMap[key] = bColon ? "：" : string.Empty;
            };


        //	プレイヤー名
        TextControl.setText(mc.getChildByTree("playerNameMc.textDt"), _playerProfile.m_name);

        //  称号
        setTitle();

        //  ID(13桁以上あり得るためuint)
        uint i = _playerProfile.m_inquiryId;
        TextControl.setText(mc.getChildByTree("idMc.textDt"), MessageManager.getInstance().getMessage(928) + i.ToString());

        //	キャラバンレベル
        putParam(_PROF_ITEM.CARAVAN_LEVEL, GetMessage(946), _playerProfile.m_level.ToString(), true);

        //	 本人かどうか
        if (_userId == ProfileSystem.m_profileUser.m_userId)
        {
            // Stops the clip on its own-profile label before filling the fields that belong to
            // that layout.
            ZnUtils.StopLabel(_mc, "myself");


            //	キャラバン経験値
            int _num;

            putParam(_PROF_ITEM.CARAVAN_EXP, GetMessage(931), _playerProfile.m_exp.ToString(), true);
        

            //  キャラ経験値-次レベル迄の経験値
            _num = _playerProfile.m_nextExp - _playerProfile.m_exp;

            putParam(_PROF_ITEM.CARAVAN_EXP_NEXT, GetMessage(932), _num.ToString(), true);

            //	名声
            putParam(_PROF_ITEM.FAME, GetMessage(933), _playerProfile.m_honor.ToString(), true);

            //	COST
            putParam(_PROF_ITEM.COST, GetMessage(53), Printf.printf(GetMessage(934), _calcCost(), ProfileSystem.m_profileUser.m_costMax), true);
        
            //	ゴールド
            putParam(_PROF_ITEM.GOLD, GetMessage(935), ProfileSystem.m_profileUser.m_gold.ToString(), true);

            //	ジェム
            putParam(_PROF_ITEM.GEM, GetMessage(936), ProfileSystem.m_profileUser.m_gem.ToString(), true);

            //レベルMAX対応
            if (_playerProfile.m_nextExp == -1)
            {
                // At max level the level and experience numbers get the same color tag prefix, and
                // the next-level row becomes the text of message 221 with no number and no colon;
                // this must come after the earlier putParam calls for these keys.
                numMap[_PROF_ITEM.CARAVAN_LEVEL] = TextControl.createColorTag(0xFFE600) + numMap[_PROF_ITEM.CARAVAN_LEVEL];
                numMap[_PROF_ITEM.CARAVAN_EXP] = TextControl.createColorTag(0xFFE600) + numMap[_PROF_ITEM.CARAVAN_EXP];
                putParam(_PROF_ITEM.CARAVAN_EXP_NEXT, TextControl.createColorTag(0xFFE600) + GetMessage(221), string.Empty, false);
            }

            //	 称号変更ボタン
            addButton(mc.getChildByName("syougouBtn"), _cbChangeTitleButton);
            TextControl.setIdText(mc.getChildByTree("syougouBtn.textMc.textDt"), 941);

            //  アイコン変更
            addButton(mc.getChildByName("imageBtn"), _cbChangeIconButton);
            TextControl.setIdText(mc.getChildByTree("imageBtn.textMc.textDt"), 942);

		    //　ジェム情報
  			addButton(mc.getChildByName("jemBtn"), _cbGemButton);
		    TextControl.setIdText(mc.getChildByTree("jemBtn.textMc.textDt"), 943);

            // 援助アイテム
            addButton(mc.getChildByName("itemBtn"), _cbItemButton);
            TextControl.setIdText(mc.getChildByTree("itemBtn.textMc.textDt"), 1828);

            // ミッションボタン
            addButton(mc.getChildByName("missionBtn"), _cbMissionButton);
            TextControl.setIdText(mc.getChildByTree("missionBtn.textMc.textDt"), 2415);

            //アカウントボタン
            if (isMailRegistered())
            {
                // Both branches bind the same "accountButton" clip; only the callback, the label
                // id and the field holding the button differ.
                _accountInformationButton = new ButtonBase(mc.getChildByName("accountButton"), _cbAccountInformationButton);
                ButtonManager.getInstance().addButton(_accountInformationButton);
                _aButton.Add(_accountInformationButton);
                TextControl.setIdText(mc.getChildByTree("accountButton.textMc.textDt"), 2695);
            }
            else
            {
                _accountRegistrationButton = new ButtonBase(mc.getChildByName("accountButton"), _cbAccountRegistrationButton);
                ButtonManager.getInstance().addButton(_accountRegistrationButton);
                _aButton.Add(_accountRegistrationButton);
                TextControl.setIdText(mc.getChildByTree("accountButton.textMc.textDt"), 2685);
            }

            //	マルチランク
            putParam(_PROF_ITEM.MULTI_LEVEL, GetMessage(937), _playerProfile.m_multiLevel.ToString(), true);

            //	マルチEXP
            putParam(_PROF_ITEM.MULTI_EXP, GetMessage(938), _playerProfile.m_multiExp.ToString(), true);

            //  マルチEXP-次レベルまで
            _num = _playerProfile.m_multiExpNext - _playerProfile.m_multiExp;
            putParam(_PROF_ITEM.MULTI_EXP_NEXT, GetMessage(939), _num.ToString(), true);

            //	マルチPT
            putParam(_PROF_ITEM.MULTI_POINT, GetMessage(940), _playerProfile.m_multiBattlePoint.ToString(), true);

            // Same treatment as the caravan max level, applied when the multi rank has reached its
            // limit.
            if (_playerProfile.m_multiLevel >= _playerProfile.m_multiLevelLimit)
            {
                numMap[_PROF_ITEM.MULTI_LEVEL] = TextControl.createColorTag(0xFFE600) + numMap[_PROF_ITEM.MULTI_LEVEL];
                numMap[_PROF_ITEM.MULTI_EXP] = TextControl.createColorTag(0xFFE600) + numMap[_PROF_ITEM.MULTI_EXP];
                putParam(_PROF_ITEM.MULTI_EXP_NEXT, TextControl.createColorTag(0xFFE600) + GetMessage(221), string.Empty, false);
            }

            //実績表示ボタン(Google+が有効な場合のみ)
            if (SocialWrapper.getInstance().isAuthenticated == true)
            {
                // The achievement button is made from the SWF and placed in the
                // "achievementBtnLay" layer; it is stored in _achievementBtn only once pressed.
                var btnLay = mc.getChildByName("achievementBtnLay") as MovieClip;
                var achievementBtn = ResourceManager.getInstance().createResource("achievementBtn", m_swfPath);
                btnLay.addChild(achievementBtn);

                addButton(achievementBtn, _cbAchievementButton);
            }

        }
        else
        {
            // Other players' layout: besides caravan level, only fame is filled, and the four
            // action buttons are hidden and never registered, so they raise no callbacks.
            ZnUtils.StopLabel(_mc, "others");
            // 師匠クエストステータス
            mc.getChildByName("partyStatusMc").visible = false;

            ZnUtils.StopLabel(mc.getChildByName("introduceTextMc"), "introduce_other");
            //	 名声
            putParam(_PROF_ITEM.FAME, GetMessage(933), _playerProfile.m_honor.ToString(), true);

        


            //	 称号変更ボタン
            (mc.getChildByName("syougouBtn")).visible = false;

            //  アイコン変更
            (mc.getChildByName("imageBtn")).visible = false;

            //　 ジェム情報
            (mc.getChildByName("jemBtn")).visible = false;

            //　道具一覧
            (mc.getChildByName("itemBtn")).visible = false;
        }

        // パラメーター表示
        int count = 1;
        // Rows are matched to enum values in order, starting at 1; the loop stops at the first
        // missing profileTextMc, so a layout with fewer rows shows fewer items, but colonMc and
        // profileNumMc use the non-nullable lookup and must exist for every row that has a
        // profileTextMc.
        foreach (_PROF_ITEM item in Enum.GetValues(typeof(_PROF_ITEM)))
        {
            MovieClip profileTextMc = mc.getChildByTreeNullable(string.Format("profileTextMc{0}", count)) as MovieClip;
            if (profileTextMc == null) { break; }
            MovieClip colonMc = mc.getChildByTree(string.Format("colonMc{0}", count)) as MovieClip;
            MovieClip profileNumMc = mc.getChildByTree(string.Format("profileNumMc{0}", count)) as MovieClip;

            TextControl.setText(profileTextMc.getChildByName("textDt"), titleMap[item]);
            TextControl.setText(colonMc.getChildByName("textDt"), colonMap[item]);
            TextControl.setText(profileNumMc.getChildByTree("textDt"), numMap[item]);

            count++;
        }

        //  キャラアイコン設定
        setCharacterIcon();
    }

    //アカウントの登録済み確認
    bool isMailRegistered()
    {
        // The account counts as registered only when both the address and m_mailAdded are
        // non-empty; null or empty in either gives false.
        if (string.IsNullOrEmpty(_playerProfile.m_mailAddress)) { return false; }
        if (string.IsNullOrEmpty(_playerProfile.m_mailAdded)) { return false; }
        return true;
    }

    /// <summary>
    /// Sums m_cost over the user's monsters flagged m_bCarriageParty: costs 10 and 15 in the party
    /// plus 20 outside it give 25, which is shown against m_costMax in the COST row.
    /// </summary>
    int _calcCost()
    {
        int num = 0;
        foreach (ProfileMonster monster in ProfileSystem.m_profileUser.m_aMonsterList)
        {
            if (!monster.m_bCarriageParty)//キャラバンパーティーモンスターのみ加算
            {
                continue;
            }
            num += monster.m_cost;
        }
        return num;
    }

    void setCharacterIcon()
    {
        // An icon id missing from the table leaves the current icon untouched; otherwise the old
        // loader is released first, so repeated updateIcon calls do not stack images.
        var info = CharacterIconTable.GetCharacterIcon(_playerProfile.m_charaIconId);
        if (info != null)
        {
            if (_charaIcon != null)
            {
                _charaIcon.release();
                _charaIcon = null;
            }
            _charaIcon = new PngImageLoader(m_characterIconFilePath + info.m_fileName, null, null);
            (_mc.getChildByName("charaIcon_L_Null") as DisplayObjectContainer).addChild(_charaIcon);
        }

    }

    void setTitle()
    {
        MovieClip mc = _mc;
        string title = MessageManager.getInstance().getMessage(962);
        // A title id of −1 means none is set and message 962 is shown; any other id is looked up
        // in the loaded title list, and an id missing from that list gives null from
        // getTitleInfoById.
        if (_playerProfile.m_titleId != -1)
        {
            TitleInfo info = PlayerProfileManager.getInstance().getTitleInfoById(_playerProfile.m_titleId);
            title = info.m_title;
        }

        TextControl.setText(mc.getChildByTree("playerTitleMc.textDt"), title);
    }

    /// <summary>
    /// Creates the button, registers it with ButtonManager and records it in _aButton, so Release
    /// and enable cover it.
    /// </summary>
    void addButton(DisplayObject dispObj, ZnCallback.ButtonCallback callbackFunc)
    {
        ButtonBase btn = new ButtonBase(dispObj, callbackFunc);
        ButtonManager.getInstance().addButton(btn);
        _aButton.Add(btn);
    }

    //コールバック
    void _cbChangeIconButton(ButtonBase buttonbase, AsPoint pt)
    {

        // Records the choice and does nothing else; the owner reads m_selectButtonId to act on it.
        _selectButton = PlayerProfileMain.BUTTON_ID_CHANGE_ICON;
    }

    void _cbChangeTitleButton(ButtonBase buttonbase, AsPoint pt)
    {
        _selectButton = PlayerProfileMain.BUTTON_ID_CHANGE_TITLE;
    }

    void _cbChangeCarriageButton(ButtonBase buttonbase, AsPoint pt)
    {
        _selectButton = PlayerProfileMain.BUTTON_ID_CARRIAGE;
    }

    void _cbChangeFormationButton(ButtonBase buttonbase, AsPoint pt)
    {
        _selectButton = PlayerProfileMain.BUTTON_ID_FORMATION;
    }

    public delegate UnityEngine.Object addButton_cbGemButtonCallback(ButtonBase buttonbase, AsPoint pt);

    void _cbGemButton(ButtonBase buttonbase, AsPoint pt)
    {
        _selectButton = PlayerProfileMain.BUTTON_ID_GEM_INFORMATION;
    }

    void _cbItemButton(ButtonBase buttonbase, AsPoint pt)
    {
        _selectButton = PlayerProfileMain.BUTTON_ID_HOLD_ITEM_LIST;
    }

    void _cbMissionButton(ButtonBase buttonbase, AsPoint pt)
    {
        _selectButton = PlayerProfileMain.BUTTON_ID_MISSION;
    }

    void _cbAccountRegistrationButton(ButtonBase buttonbase, AsPoint pt)
    {
        _selectButton = PlayerProfileMain.BUTTON_ID_ACCOUNT_REGISTRATION;
    }

    void _cbAccountInformationButton(ButtonBase buttonbase, AsPoint pt)
    {
        _selectButton = PlayerProfileMain.BUTTON_ID_ACCOUNT_INFORMATION;
    }

    /// <summary>
    /// Unlike the other callbacks, this leaves _selectButton alone, remembers the button for
    /// Control's authentication check and opens the achievements view directly.
    /// </summary>
    void _cbAchievementButton(ButtonBase buttonbase, AsPoint pt)
    {
        _achievementBtn = buttonbase;
        SocialWrapper.getInstance().showAchievements();
    }

    /// <summary>
    /// Disables every registered button, and the report button on another player's profile, until
    /// enable or resetButton turns them back on.
    /// </summary>
    void _cbBlockButton(ButtonBase buttonbase, AsPoint pt)
    {
        _buttonEnable(false);
    }

    //アイコンの変更通知
    public void updateIcon()
    {
        // Reloads the icon from the current m_charaIconId of the shared profile object.
        setCharacterIcon();
    }

    //称号変更したとき呼び出される
    public void updateTitle()
    {
        setTitle();
    }

    //自己紹介が変更したとき
    public void updateIntroduction()
    {
        // Rewrites the introduction text from the profile object's current m_introduction.
        TextControl.setText(_mc.getChildByTree("introduceTextMc.textDt"), _playerProfile.m_introduction);
    }

    //登録ボタンを引き継ぎ確認ボタンに変更
    public void switchToAccountInformationButton()
    {
        // Rebinds the shared accountButton clip: the registration button is unregistered and a new
        // button with the information callback and label 2695 is registered and added to _aButton,
        // so later presses report BUTTON_ID_ACCOUNT_INFORMATION.
        ButtonManager.getInstance().delButton(_accountRegistrationButton);
        _accountInformationButton = new ButtonBase(_mc.getChildByName("accountButton"), _cbAccountInformationButton);
        ButtonManager.getInstance().addButton(_accountInformationButton);
        _aButton.Add(_accountInformationButton);
        TextControl.setIdText(_mc.getChildByTree("accountButton.textMc.textDt"), 2695);
    }
}
