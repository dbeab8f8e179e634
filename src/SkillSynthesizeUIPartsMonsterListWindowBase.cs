/*
 * Base class for the monster-list windows of the skill synthesize screen. It extends the shared
 * monster-select window with a base-monster icon, a title that counts monsters, and selection
 * rules. setData stores the base monster, instructor and slot. open then draws the base monster
 * from that data before the base window opens. construct fills in instance names and list settings
 * before it hands off to the base constructor. Back, decide and close are passed to subscribers
 * through three events. These events are set to null in release, so they must not be raised after
 * that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public abstract class SkillSynthesizeUIPartsMonsterListWindowBase : MonsterSelectWindowBase, ISkillSynthesizeUI
{
    private const string _SYMBOL_NAME = "MonsListSkillSynthesizeMonsterMc";

    /// <summary>
    /// Backing field for _baseMonsterMc; it stays null until the first lookup.
    /// </summary>
    private MovieClip __baseMonsterMc;

    private TextField _listTitleNumText;

    /// <summary>
    /// Both counters stay at -1 until setMonsterList runs for the first time.
    /// </summary>
    private int _numStartingMember = -1;

    private int _numDeadStartingMember = -1;

    protected abstract string _listPartsSymbolName { get; }

    public event Action m_backButtonClicked = delegate { };

    public event Action m_decideButtonClicked = delegate { };

    public event Action m_windowClosed = delegate { };

    public SkillSynthesizeUIPartsMonsterListWindowBase(DisplayObjectContainer parent) : base(parent, 0)
    {
    }

    protected virtual bool _bIsSetSkillTitle => true;

    protected virtual string _symbolName => _SYMBOL_NAME;

    /// <summary>
    /// The icon for the current base monster. It is replaced or released only through
    /// _createBaseMonsterIcon and _releaseBaseMonsterIcon.
    /// </summary>
    protected MonsterImageIcon _baseMonsterIcon { get; private set; }

    protected ProfileMonster _baseMonster { get; private set; }

    protected ProfileMonster _instructor { get; private set; }

    protected SkillSynthesizeSkillSlot? _skillSlot { get; private set; }

    protected bool _bIsSetBaseMonster => _baseMonster != null;

    /// <summary>
    /// Looks up the clip lazily and caches it once it is found. A null result is looked up again on
    /// the next access.
    /// </summary>
    private MovieClip _baseMonsterMc
    {
        get
        {
            if (__baseMonsterMc == null)
            {
                __baseMonsterMc = _wndMc.getChildByTree("baseMc.getExpMonsterMc")
                    as MovieClip;
            }

            return __baseMonsterMc;
        }
    }

    protected override void _onClosed()
    {
        m_windowClosed();
    }

    protected virtual void _onBackButtonClicked()
    {
        m_backButtonClicked();
    }

    protected virtual void _onDecideButtonClicked()
    {
        m_decideButtonClicked();
    }

    public override void construct(DisplayObjectContainer parent, int cbtType = 0)
    {
        // These names and settings are assigned before base.construct runs, so they are already in
        // place when it builds the window.
        _listSymbolName = _symbolName;
        _itemSymbolName = _listPartsSymbolName;

        _listInstanceName = "baseMc.monsterListMc.listMc";
        _sortBtnInstanceName = "baseMc.monsterListMc.sortAndNarrowMc.sortBtn";
        _decideBtnInstanceName = "baseMc.decisionBtn";
        _backBtnInstanceName = "baseMc.backBtn.backBtn";

        _sortSetting = 3;
        _bEnableStrategyButton = false;
        _bEnableSeedButton = false;
        _bEquipChange = false;

        _topMargin = 10f;
        _bottomMargin = -50f;

        base.construct(parent, cbtType);
    }

    /// <summary>
    /// Sealed so that subclasses free their own resources in _onRelease, which runs before the icon
    /// and the base window are released.
    /// </summary>
    public sealed override void release()
    {
        _onRelease();

        _releaseBaseMonsterIcon();

        // Setting the events to null drops the default no-op delegates, so raising an event after
        // release would throw.
        m_backButtonClicked = null;
        m_decideButtonClicked = null;
        m_windowClosed = null;

        base.release();
    }

    public override void open()
    {
        // Redraws whatever base monster setData stored before the window becomes visible.
        _setBaseMonster(_baseMonster);

        base.open();
    }

    public override void setMonsterList(ArrayList aMonster, bool bSort)
    {
        base.setMonsterList(aMonster, bSort);

        // Recounts from zero on every call. Each monster with m_bCarriageParty counts as a
        // starting member, and the dead ones among them are counted again separately.
        _numStartingMember = 0;
        _numDeadStartingMember = 0;

        foreach (ProfileMonster mons in aMonster)
        {
            if (mons.m_bCarriageParty)
            {
                _numStartingMember++;

                if (mons.m_bDead) _numDeadStartingMember++;
            }
        }
    }

    /// <summary>
    /// The no-argument version does nothing; the count is shown only through updateMonsterNum(num,
    /// max).
    /// </summary>
    public sealed override void updateMonsterNum()
    {
    }

    public void updateMonsterNum(int num, int max)
    {
        var msg = MessageManager.getInstance().getMessage(790);
        // Pads each number to width 3 with printf, so 5 becomes "  5", then converts it with
        // str2zenkaku before it replaces /num/ and /max/ in message 790.
        string strNum = ZnUtils.str2zenkaku(Printf.printf("%3d", num));
        string strMax = ZnUtils.str2zenkaku(Printf.printf("%3d", max));
        msg = msg.Replace("/num/", strNum);
        msg = msg.Replace("/max/", strMax);
        TextControl.setText(_listTitleNumText, msg);
    }

    public void setData(SkillSynthesizeSelectMonsterStatus model)
    {
        _baseMonster = model.m_baseMonster;
        _instructor = model.m_instructor;
        _skillSlot = model.m_skillSlot;
    }

    public void select(ProfileMonster mons)
    {
        // In mode 2 only one monster can be selected; every other mode goes through the
        // multi-select path.
        if (_mode == 2) _selectSingle(mons);
        else _selectMultiple(new List<ProfileMonster> { mons });
    }

    public void select(List<ProfileMonster> aMons)
    {
        if (_mode == 2)
        {
            // An empty list clears the selection.
            var mons = aMons.Count > 0 ? aMons[0] : null;

            _selectSingle(mons);
        }
        else
        {
            _selectMultiple(aMons);
        }
    }

    protected override void _back()
    {
        _onBackButtonClicked();

        base._back();
    }

    protected override void _decide()
    {
        // Subscribers are notified before the base decide logic runs; the same order holds in
        // _back.
        _onDecideButtonClicked();

        base._decide();
    }

    protected override void _setup()
    {
        base._setup();

        _listTitleNumText =
            _wndMc.getChildByTree("baseMc.monsNum02Mc.titleDt") as TextField;

        TextControl.setIdText(_wndMc.getChildByTree("baseMc.getExpTitleMc.textDt"), 2573);
    }

    protected override bool _cbMouseDown(CEvent cevent)
    {
        // Only the first selected monster is used for the shortcut menu on the base monster clip.
        var mons = _aSelectMons.Count > 0
            ? _aSelectMons[0] as ProfileMonster
            : null;

        if (mons != null)
        {
            var pos = InputManager.getInstance().getPoint();

            // A press on the base monster clip opens the shortcut menu and records the monster for
            // _baseMonsterMcClicked. The base handler still runs afterwards in every case.
            if (AScomp.hitTestPoint(_baseMonsterMc, pos.x, pos.y))
            {
                _shortCutMenu.open(
                    ProcessMain.getInstance().getPriority(1),
                    _baseMonsterMcClicked,
                    true,
                    1);

                _touchMonster = mons;
            }
        }

        return base._cbMouseDown(cevent);
    }

    /// <summary>
    /// Puts the currently selected monsters first, in the order of the received list. The rest
    /// follow, sorted by MonsterSorter with sortId. Monsters are matched by m_uniqId, so a selected
    /// monster that is not in aMonsterRecv is left out.
    /// </summary>
    protected override ArrayList _sortMonster(ArrayList aMonsterRecv, int sortId)
    {
        ArrayList aMonster = new ArrayList();

        var aMonsterRecvArray = aMonsterRecv.ToArray(typeof(ProfileMonster)) as ProfileMonster[];
        var aSelectMonArray = _aSelectMons.ToArray(typeof(ProfileMonster)) as ProfileMonster[];

        var aSelectedId = new HashSet<int>(aSelectMonArray.Select(p => p.m_uniqId));
        var aSelectedMons = aMonsterRecvArray.Where(p => aSelectedId.Contains(p.m_uniqId));
        aMonster.AddRange(aSelectedMons.ToList());

        var notSelectedMons = new ArrayList(aMonsterRecvArray
            .Where(p => !aSelectedId.Contains(p.m_uniqId)).ToList());

        var aNotSidedSortedMon = MonsterSorter.sortMons(notSelectedMons, sortId, false);
        aMonster.AddRange(aNotSidedSortedMon);

        return aMonster;
    }

    protected virtual void _onRelease()
    {
        /* Intentionally Blank */
    }

    /// <summary>
    /// Returns true for any target while no base monster is set, and otherwise only for a matching
    /// m_uniqId. _isInstructor follows the same rule.
    /// </summary>
    protected bool _isBaseMonster(ProfileMonster target)
    {
        return _baseMonster == null || target.m_uniqId == _baseMonster.m_uniqId;
    }

    protected bool _isInstructor(ProfileMonster target)
    {
        return _instructor == null || target.m_uniqId == _instructor.m_uniqId;
    }

    private void _baseMonsterMcClicked(int select)
    {
        switch (select)
        {
            // Only menu choice 2 does anything; it opens the status window for the monster
            // recorded in _cbMouseDown.
            case 2:
                _openStatusWindow(_touchMonster);

                break;
        }
    }

    protected void _setBaseMonster(ProfileMonster baseMonster)
    {
        _baseMonster = baseMonster;

        // Builds a fresh icon from the species id, or releases the icon when there is no base
        // monster. In both cases it then binds the clip to the current state.
        if (_baseMonster != null)
        {
            _createBaseMonsterIcon(_baseMonster.m_speciesId);
        }
        else
        {
            _releaseBaseMonsterIcon();
        }

        _setMonsterIcon(_baseMonsterMc, _baseMonsterIcon, _baseMonster);
    }

    protected void _createBaseMonsterIcon(int speciesId)
    {
        // The previous icon is released first so it is not left alive when it is replaced.
        _releaseBaseMonsterIcon();

        _baseMonsterIcon = new MonsterImageIcon(speciesId);
    }

    protected void _releaseBaseMonsterIcon()
    {
        if (_baseMonsterIcon != null)
        {
            _baseMonsterIcon.release();
            _baseMonsterIcon = null;
        }
    }

    private void _selectSingle(ProfileMonster mons)
    {
        // The selection is cleared first. A monster is kept only if a displayed monster has the
        // same m_uniqId, so a monster that is not shown ends with an empty selection.
        _aSelectMons.Clear();

        if (mons != null)
        {
            foreach (ProfileMonster mons2 in _aDispMons)
            {
                if (mons2.m_uniqId == mons.m_uniqId)
                {
                    _aSelectMons.Add(mons);

                    break;
                }
            }
        }

        _updateSelectStatus();
    }

    private void _selectMultiple(List<ProfileMonster> aSelectMonster)
    {
        _aSelectMons.Clear();

        // Monsters that are not in _aDispMons are dropped, and the order of the remaining ones is
        // kept. ToList makes the filter run once, before AddRange.
        var aSelectMon = _extractExistMonster(aSelectMonster).ToList();
        _aSelectMons.AddRange(aSelectMon);

        _updateSelectStatus();
    }

    private IEnumerable<ProfileMonster> _extractExistMonster(IEnumerable<ProfileMonster> source)
    {
        return source.Where(p =>
        {
            foreach (ProfileMonster mons2 in _aDispMons)
            {
                if (p.m_uniqId == mons2.m_uniqId) return true;
            }

            return false;
        });
    }
}
