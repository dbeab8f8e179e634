/*
 * Shows a preview of the level a monster will reach after absorbing a given amount of exp. It
 * displays a "from–to" level title, the exp still needed for the next level, or a max-level label.
 * The constructor resolves the named child clips once, and their names must exist in the supplied
 * clip. open writes all texts and gives the gauge the projected total. control must then be called
 * every frame to advance the gauge, and release frees it.
 */
using pumpkin.display;
using pumpkin.text;

public class MonsterSynthesizeExpInfoWindow
{
    private MovieClip _windowMc;

    private ProfileExpTable _expTable;

    private DisplayObjectContainer _titleMc;
    private DisplayObjectContainer _levelMaxTextMc;
    private TextField _nextExpTitleText;
    private TextField _nextExpNumText;

    private MonsterSyntheExpGauge _infoGauge;

    public MonsterSynthesizeExpInfoWindow(MovieClip windowMc, ProfileExpTable expTable)
    {
        this._expTable = expTable;

        this._windowMc = windowMc;
        this._titleMc = this._windowMc.getChildByName("lvMc") as DisplayObjectContainer;
        this._levelMaxTextMc = this._windowMc.getChildByName("maxLvTextMc") as DisplayObjectContainer;
        // The max-level text is written once here with a fixed color tag; afterwards only its
        // visibility changes.
        TextControl.setText(this._levelMaxTextMc.getChildByName("textDt"), TextControl.createColorTag(0xFAF500u) + MessageManager.getInstance().getMessage(426));
        this._nextExpTitleText = this._windowMc.getChildByTree("nextExpTagMc.textDt") as TextField;
        this._nextExpNumText = this._windowMc.getChildByTree("nextExpNumMc.textDt") as TextField;
        // The gauge is bound to the next-exp number clip, with its remaining three arguments null.
        this._infoGauge = new MonsterSyntheExpGauge(this._windowMc, this._windowMc.getChildByName("nextExpNumMc") as MovieClip, null, null, null);
    }

    public void release()
    {
        if (this._infoGauge != null)
        {
            this._infoGauge.release();
        }
    }

    public void open(ProfileMonster monster, int addExpTotal)
    {
        // The intro only replays when the window rests on "end", so reopening a visible window
        // does not restart its animation.
        if (this._windowMc.currentLabel == "end")
        {
            ZnUtils.playLabel(this._windowMc, "in");
        }
        this._printExpInfo(monster, addExpTotal);

        // The gauge gets the projected total exp. For example, current exp 300 plus 50 added gives
        // 350; with no monster it is just the added amount.
        this._infoGauge.m_temporaryTotalExp = addExpTotal + (monster != null ? monster.m_nowExp : 0);
        this._infoGauge.setMons(monster);
    }

    public void control()
    {
        if (this._infoGauge != null)
        {
            this._infoGauge.control();
        }
    }

    public void close()
    {
        ZnUtils.StopLabel(this._windowMc, "end");
    }

    private void _printExpInfo(ProfileMonster monster, int addExpTotal)
    {
        // With no monster only the next-exp texts are reset; the title and max-level label keep
        // whatever they last showed.
        if (monster == null)
        {
            this._printDefault();
            return;
        }

        int forecast = this._expTable.calculateForecastLevel(monster, addExpTotal);
        this._printTitle(monster, forecast);

        // At the forecast maximum, the next-exp texts are blanked because there is no further
        // level to count toward.
        if (forecast == monster.m_levelMax)
        {
            this._levelMaxTextMc.visible = true;
            TextControl.setText(this._nextExpTitleText, string.Empty);
            TextControl.setText(this._nextExpNumText, string.Empty);
        }
        else
        {
            this._levelMaxTextMc.visible = false;
            // An unchanged level uses message 403; otherwise message 404 is formatted with the
            // level after the forecast.
            if (forecast == monster.m_level)
            {
                TextControl.setIdText(this._nextExpTitleText, 403);
            }
            else
            {
                string msg = MessageManager.getInstance().getMessage(404);
                msg = Printf.printf(msg, forecast + 1);
                TextControl.setText(this._nextExpTitleText, msg);
            }
            int nextTotal = this._expTable.getTotalExpNext(monster, forecast);
            // Remaining exp is counted from the projected total. For example, a next-level total
            // of 1000, current exp 700 and 200 added give 100, which is padded to 8 characters and
            // made full-width.
            int expNext = nextTotal - (monster.m_nowExp + addExpTotal);
            string expNextZenkaku = ZnUtils.str2zenkaku(Printf.printf("%8s", expNext.ToString()));
            TextControl.setText(this._nextExpNumText, expNextZenkaku);
        }
    }

    private void _printTitle(ProfileMonster monster, int forecastLevel)
    {
        string lvName = MessageManager.getInstance().getMessage(217);

        // Clearing the from/to fields stops a previous range preview from lingering beside the
        // single-level label.
        if (monster.m_level == forecastLevel)
        {
            TextControl.setText(this._titleMc.getChildByName("textDt"), lvName + ZnUtils.str2zenkaku(monster.m_level.ToString()));
            TextControl.setText(this._titleMc.getChildByName("fromLvDt"), string.Empty);
            TextControl.setText(this._titleMc.getChildByName("fromNumDt"), string.Empty);
            TextControl.setText(this._titleMc.getChildByName("hyphenDt"), string.Empty);
            TextControl.setText(this._titleMc.getChildByName("toLvDt"), string.Empty);
            TextControl.setText(this._titleMc.getChildByName("toNumDt"), string.Empty);
        }
        else
        {
            TextControl.setText(this._titleMc.getChildByName("textDt"), string.Empty);
            TextControl.setText(this._titleMc.getChildByName("fromLvDt"), lvName);
            TextControl.setText(this._titleMc.getChildByName("fromNumDt"), ZnUtils.str2zenkaku(monster.m_level.ToString()));
            TextControl.setText(this._titleMc.getChildByName("hyphenDt"), MessageManager.getInstance().getMessage(1420));
            TextControl.setText(this._titleMc.getChildByName("toLvDt"), lvName);
            // A forecast that reaches the maximum is drawn with the same color tag as the
            // max-level label.
            if (forecastLevel < monster.m_levelMax)
            {
                TextControl.setText(this._titleMc.getChildByName("toNumDt"), ZnUtils.str2zenkaku(forecastLevel.ToString()));
            }
            else
            {
                TextControl.setText(this._titleMc.getChildByName("toNumDt"), TextControl.createColorTag(0xFAF500u) + ZnUtils.str2zenkaku(forecastLevel.ToString()));
            }
        }
    }

    private void _printDefault()
    {
        TextControl.setIdText(this._nextExpTitleText, 403);
        TextControl.setText(this._nextExpNumText, string.Empty);
    }
}
