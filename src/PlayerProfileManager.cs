/*
 * Lazily created singleton that owns the open profile screen and popups for newly earned titles.
 * initialize must run first to set the parent sprite and create the title and achievement lists.
 * loadData starts two XML loads whose callbacks fill the passenger icon and title tables;
 * m_bEndLoad turns true once both have finished. Each call to control advances the open
 * PlayerProfileControl and any NewTitleGetMain, and releases each once it reports it is finished.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.media;
using pumpkin.geom;

public class PlayerProfileManager
{
    /// <summary>
    /// The single instance, created on the first getInstance call.
    /// </summary>
    private static PlayerProfileManager _inscance;

    //final
    public static int SELECT_ID_NON;
    public static int SELECT_ID_FORMATION = 1;
    public static int SELECT_ID_CARRIAGE = 2;

    //らんで使用
    public static int COLOR_WHITE = 0;
    public static int COLOR_RED = 1;
    public static int COLOR_BLUE = 2;
    public static int COLOR_PINK = 3;
    public static int COLOR_GREEN = 4;

    private string _userId;
    private PlayerProfileControl _profile;
    private Sprite _baseParent;
    private int _selectId;

    private ArrayList _aPassengerIcon;
    private ArrayList _aTitleInfo;

    private List<NewTitle> _aNewTitle;
    private List<NewTitle> _aNewTitleCaravanLevelUp;          // キャラバンレベルアップで取得した称号

    private ArrayList _aNewAchievement;       //Google+の実績一覧(新着前)

    private NewTitleGetMain _newTitleGetMain;

    public PlayerProfileManager(Blocker a)
    {
    }

    public static PlayerProfileManager getInstance()
    {
        if (_inscance == null)
        {
            // getInstance is the path that creates the instance here, passing a fresh Blocker.
            _inscance = new PlayerProfileManager(new Blocker());
        }
        return _inscance;
    }

    public void initialize(Sprite baseSprite, Sprite dqSprite)
    {
        _profile = null;

        _baseParent = baseSprite;
        _selectId = SELECT_ID_NON;

        _aNewTitle = new List<NewTitle>();
        _aNewTitleCaravanLevelUp = new List<NewTitle>();
        _newTitleGetMain = null;

        _aNewAchievement = new ArrayList();        //Google+の実績一覧
    }

    /// <summary>
    /// True only after both XML callbacks have run; the title lookups below need _aTitleInfo to be
    /// set.
    /// </summary>
    public bool m_bEndLoad
    {
        get
        {
            return ((_aPassengerIcon != null) && (_aTitleInfo != null));
        }
    }

    /// <summary>
    /// True whenever no profile is open, including before the first Open and after release.
    /// </summary>
    public bool m_isProfileEnd
    {
        get
        {
            return (_profile == null);
        }
    }

    public int m_SelectId
    {
        get
        {
            return _selectId;
        }
    }

    public int m_newTitleCount
    {
        get
        {
            return _aNewTitle.Count;
        }
    }

    public List<NewTitle> m_aNewTitleCaravanLevelUp
    {
        get
        {
            return _aNewTitleCaravanLevelUp;
        }
    }

    public ArrayList m_aNewAchievement
    {
        get
        {
            return _aNewAchievement;
        }
        set
        {
            _aNewAchievement = value;
        }
    }

    // プロフィールを表示する
    public void Open(string userId)
    {
        // Only one profile is open at a time: an existing one is released before the new control
        // is built.
        if (_profile != null)
        {
            _releaseProfileMain();
        }

        _userId = userId;
        _selectId = SELECT_ID_NON;

        Sprite parent = _baseParent;
        PlayerProfileCreated playerProfileCreated = new PlayerProfileCreated();
        _profile = new PlayerProfileControl(playerProfileCreated, parent, _userId);
    }

    // プロフィールを閉じる
    public void Close()
    {
        // Only asks the control to close; the actual release happens in control once m_isEnd
        // reports true.
        if (_profile != null)
        {
            _profile.Close();
        }
    }

    public ArrayList m_aTitleInfo
    {
        get
        {
            return _aTitleInfo;
        }
    }

    // 称号情報取得
    public TitleInfo getTitleInfoById(int id)
    {
        // Linear search returning the first entry with a matching id, or null when none matches.
        TitleInfo info = null;

        foreach (TitleInfo x in _aTitleInfo)
        {
            if (x.m_id == id)
            {
                info = x;
                break;
            }
        }

        return info;
    }
    // 称号名から称号情報取得
    public TitleInfo getTitleInfoByNmae(string name)
    {
        TitleInfo info = null;

        foreach (TitleInfo x in _aTitleInfo)
        {
            if (x.m_title == name)
            {
                info = x;
                break;
            }
        }

        return info;
    }

    public void openNewTitle(DisplayObjectContainer parent, List<NewTitle> aNewTitle = null)
    {
        // Without an argument the pending _aNewTitle list is shown; an empty list opens no popup.
        if (aNewTitle == null)
        {
            aNewTitle = _aNewTitle;
        }
        if (aNewTitle.Count > 0)
        {
            _newTitleGetMain = new NewTitleGetMain(parent, aNewTitle);
        }
    }
    public void openNewTitleVirtual(DisplayObjectContainer parent, ArrayList aVirtualNewTitle)
    {
        // Every element is unboxed as int by the foreach, so a non-int entry throws
        // InvalidCastException.
        List<NewTitle> newTitles = new List<NewTitle>();
        foreach (int titleId in aVirtualNewTitle)
        {
            NewTitle newTitle = new NewTitle();
            newTitle.m_id = titleId;
            newTitles.Add(newTitle);
        }
        if (newTitles.Count > 0)
        {
            _newTitleGetMain = new NewTitleGetMain(parent, new List<NewTitle>(newTitles));
        }
    }

    public bool newTitleEnd()
    {
        return (_newTitleGetMain == null);
    }

    public void clearNewTitle()
    {
        // The lists are replaced rather than cleared, so a list already handed to a popup keeps
        // its contents.
        _aNewTitle = new List<NewTitle>();
        _aNewTitleCaravanLevelUp = new List<NewTitle>();
    }

    public bool isNewTitleFound(int id)
    {
        foreach (NewTitle x in _aNewTitle)
        {
            if (x.m_id == id)
            {
                return true;
            }
        }

        return false;
    }

    public bool isNewTitleCaravanLevelUpFound(int id)
    {
        foreach (NewTitle x in _aNewTitleCaravanLevelUp)
        {
            if (x.m_id == id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Expected to run every frame; the profile and the title popup are advanced independently and
    /// each is released the frame it reports completion.
    /// </summary>
    public void control()
    {
        // プロフィール更新
        if (_profile != null)
        {
            _profile.Control();
            if (_profile.m_isEnd)
            {
                _releaseProfileMain();
            }
        }

        // 新しい称号更新
        if (_newTitleGetMain != null)
        {
            _newTitleGetMain.control();
            if (_newTitleGetMain.m_end)
            {
                // Empties the list the popup exposes before releasing the popup.
                List<NewTitle> aNewTitle = _newTitleGetMain.m_aNewTitle;
                aNewTitle.Clear();

                _newTitleGetMain.release();
                _newTitleGetMain = null;
            }
        }
    }

    public void loadData()
    {
        // Both loads are started together, and m_bEndLoad does not depend on which callback
        // finishes first.
        XmlLoader pLoader = new XmlLoader();
        pLoader.load("parameter/passenger.xml", _cbEndLoadXml);

        XmlLoader titleLoader = new XmlLoader();
        titleLoader.load("parameter/Title.xml", _cbEndLoadTitleXml);
    }

    public void updateNewTitle(ArrayList aNewTile)
    {
        _addNewTitle(_aNewTitle, aNewTile);
    }
    public void updateNewTitleCaravanLevelUp(ArrayList aNewTile)
    {
        _addNewTitle(_aNewTitleCaravanLevelUp, aNewTile);
    }
    /// <summary>
    /// Each Hashtable becomes one NewTitle appended to the given list, with no duplicate check.
    /// </summary>
    private void _addNewTitle(List<NewTitle> aNewTitle, ArrayList aAddNewTitle)
    {
        foreach (Hashtable hn in aAddNewTitle)
        {
            NewTitle newTitle = new NewTitle();
            newTitle.setParam(hn);
            aNewTitle.Add(newTitle);
        }
    }

    public void updateNewAchievement(ArrayList aNewAchievement)
    {
        _addNewAchievement(_aNewAchievement, aNewAchievement);
    }
    /// <summary>
    /// A new entry is added only when no existing entry's contains returns true for it; an incoming
    /// list with two matching entries adds just the first.
    /// </summary>
    private void _addNewAchievement(ArrayList aSourceNewAchievement, ArrayList aAddNewAchievement)
    {
        //新しい実績を登録用の配列に設定
        foreach (Hashtable hn in aAddNewAchievement)
        {
            NewAchievement newachievement = new NewAchievement();
            newachievement.setParam(hn);

            bool bAdd = false;

            foreach (NewAchievement aAchie in aSourceNewAchievement)
            {
                if (aAchie.contains(newachievement) == false)
                {
                    continue;
                }

                bAdd = true;
                break;
            }

            if (bAdd == false)
            {
                aSourceNewAchievement.Add(newachievement);
            }
        }
    }

    public void setBlockListCallback(ZnCallback.DefaultCallback func)
    {
    }

    /// <summary>
    /// Returns the message text for msgId followed by the elements of rest.
    /// </summary>
    private static ArrayList _printfToArray(int msgId, ArrayList rest)
    {
        string format = MessageManager.getInstance().getMessage(msgId);

        ArrayList ret = new ArrayList(new string[] { format });
        ret.AddRange(rest);

        return ret;
    }

    public void releaseProfile()
    {
        _releaseProfileMain();
    }
    /// <summary>
    /// Safe to call with nothing open, since it only releases when _profile is set and then clears
    /// it.
    /// </summary>
    private void _releaseProfileMain()
    {
        if (_profile != null)
        {
            _profile.Release();
        }
        _profile = null;
    }

    // プロフィールXMLロード終了時
    protected void _cbEndLoadXml(XmlLoader loader)
    {
        // Each child element of the loaded root becomes one PassengerIcon; a reload replaces the
        // whole list.
        XMLNode xml = loader.m_xml;

        _aPassengerIcon = new ArrayList();

        XMLNodeList xmlList = xml.elements();
        foreach (XMLNode xmlNode in xmlList)
        {
            XMLNode xmlData = xmlNode;

            PassengerIcon passengerIcon = new PassengerIcon();
            passengerIcon.setXmlData(xmlData);
            _aPassengerIcon.Add( passengerIcon );

        }
    }

    // 称号XMLロード終了時
    protected void _cbEndLoadTitleXml(XmlLoader loader)
    {
        // Builds the title table that getTitleInfoById and getTitleInfoByNmae search, one
        // TitleInfo per child element.
        XMLNode xml = loader.m_xml;

        _aTitleInfo = new ArrayList();

        XMLNodeList xmlList = xml.elements();
        foreach (XMLNode xmlNode in xmlList)
        {
            XMLNode xmlData = xmlNode;

            TitleInfo titleInfo = new TitleInfo(xmlData);

            _aTitleInfo.Add(titleInfo);
        }
    }

    public class Blocker
    {
    }
}
