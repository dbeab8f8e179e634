/*
 * Plays a sequence of expedition scout results, one per entry in the scout list, alternating a
 * tram travel animation with a reveal run by ExpeditionScoutGet. The owner calls control() every
 * frame, which drives a small phase machine: direct, then scout, then back to direct for the next
 * entry, and finally close. A skip button and a screen tap can shorten either step. Close waits
 * for the skip object, the movie clip and the reveal to finish before m_bEnd turns true. release()
 * removes the input callback and every display object this class created.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;
using pumpkin.animation;

// ExpeditionDirect
public class ExpeditionDirect {
	/// <summary>
	/// Expectation tiers returned by _getExpectation; they choose which direct animation plays and
	/// are passed to the reveal.
	/// </summary>
	public const int EXPECTATION_C = 0;
	public const int EXPECTATION_B = 1;
	public const int EXPECTATION_A = 2;

    /// <summary>
    /// _PHASE_END has no setup or per-frame case, so once it is set the object does nothing and
    /// m_bEnd reports true.
    /// </summary>
    private const int _PHASE_DIRECT = 1;
    private const int _PHASE_SCOUT = 2;
    private const int _PHASE_CLOSE = 3;
    private const int _PHASE_END = 10;

#region member
    private int                         _phase;
    private MovieClip                   _mcDirect;
    private ExpeditionScoutGet          _expeditionScoutGet;
    private DisplayObjectContainer      _parent;
    private Sprite                      _layer;

    /// <summary>
    /// A copy of the caller's list, so adding to or removing from the caller's list later does not
    /// change the sequence.
    /// </summary>
    private List<ExpeditionScoutData>   _aScout;

    private List<MonsterIcon>           _aMonsterIcon;
    /// <summary>
    /// Species ids of monsters already revealed, newest first; entries 0 to 3 ride sub trams 1 to 4
    /// in later direct phases.
    /// </summary>
    private List<int>                   _aPlaceMonsterId;
    /// <summary>
    /// One meat icon per scout entry; each direct phase attaches only Count - _index of them, so
    /// one fewer is shown after each reveal.
    /// </summary>
    private List<ExpeditionMeatIcon>    _aMeatIcon;
    private ExpeditionMonsterIcon       _monsIcon;
    private ExpeditionSkip              _expeditionSkip;

    private ExpeditionSelectInfo        _selectInfo;
    private int                         _expMaxRank;
    /// <summary>
    /// Position in _aScout of the entry currently being shown.
    /// </summary>
    private int                         _index;
    /// <summary>
    /// Last frame label handled by _controlDirect, so that label sounds and transitions fire once
    /// per label change.
    /// </summary>
    private string                      _label;
#endregion
#region accessor
	public bool m_bEnd {
		get {
			return _phase == _PHASE_END;
		}
	}
#endregion

    //-------------------------------------------------
    public ExpeditionDirect(DisplayObjectContainer parent, ExpeditionSelectInfo selectInfo, List<ExpeditionScoutData> aScout, int expMaxRank) {
        _parent = parent;

        _layer = new Sprite();
        _parent.addChild(_layer);

        _selectInfo = selectInfo;
        _expMaxRank = expMaxRank;
        _index = 0;

        // aScout needs at least one entry, because the first direct phase reads _aScout[0].
        _aScout = new List<ExpeditionScoutData>(aScout);

        _aMeatIcon = new List<ExpeditionMeatIcon>();
        _aMonsterIcon = new List<MonsterIcon>();
        _aPlaceMonsterId = new List<int>();

        for (int i = 0; i < _aScout.Count; i++) {
            _aMeatIcon.Add(new ExpeditionMeatIcon(null, _selectInfo));
        }

        _monsIcon = new ExpeditionMonsterIcon(null, false);
        _expeditionSkip = new ExpeditionSkip(parent);

        // Registers _cbSkipTap as the tap handler for this object; release() removes it.
        InputManager.getInstance().addMouseCallback(this, 0,
            null, _cbSkipTap, null, null, 0);

        _setPhase(_PHASE_DIRECT);
    }

    //-------------------------------------------------
    public void release() {
        InputManager.getInstance().delMouseCallback(this);

        // Runs before _monsIcon is released and nulled, because _releaseMc calls setParent on it.
        _releaseMc();

        if (_expeditionSkip != null) {
            _expeditionSkip.release();
        }
        _expeditionSkip = null;

        if (_expeditionScoutGet != null) {
            _expeditionScoutGet.release();
        }
        _expeditionScoutGet = null;

        if (_monsIcon != null) {
            _monsIcon.release();
        }
        _monsIcon = null;

        foreach (ExpeditionMeatIcon mi in _aMeatIcon) {
            mi.release();
        }
        _aMeatIcon = null;

        if (_layer != null && _layer.parent != null) {
            _layer.parent.removeChild(_layer);
        }
        _layer = null;

        _parent = null;
    }

    private void _releaseMc() {
        if (_mcDirect != null && _mcDirect.parent != null) {
            _mcDirect.parent.removeChild(_mcDirect);
        }
        _mcDirect = null;

        // Icons are only detached here, not released, so the next direct clip can attach them to
        // its own placeholders.
        _monsIcon.setParent(null);
        foreach (ExpeditionMeatIcon mi in _aMeatIcon) {
            mi.setParent(null);
        }
        foreach (MonsterIcon mi in _aMonsterIcon) {
            mi.setParent(null);
        }
    }

    /// <summary>
    /// Setup for the new phase runs at once inside this call, so control() can change phase and act
    /// on it in the same frame.
    /// </summary>
    private void _setPhase(int phase) {
        _phase = phase;
        switch (_phase) {
            case _PHASE_DIRECT:
                _phaseDirect();
                break;
            case _PHASE_SCOUT:
                _phaseScout();
                break;
            case _PHASE_CLOSE:
                _phaseClose();
                break;
        }
    }

    //-------------------------------------------------
    public void control() {
        if (_expeditionSkip != null) {
            // スキップボタン処理
            if (_phase == _PHASE_DIRECT || _phase == _PHASE_SCOUT) {
                if (_expeditionSkip.m_bSkip) {
                    _setPhase(_PHASE_CLOSE);
                }
            }
        }

        switch (_phase) {
            case _PHASE_DIRECT:
                _controlDirect();
                break;
            case _PHASE_SCOUT:
                _controlScout();
                break;
            case _PHASE_CLOSE:
                _controlClose();
                break;
        }

        // Child objects are updated every frame whatever the phase.
        if (_monsIcon != null) {
            _monsIcon.control();
        }

        if (_expeditionScoutGet != null) {
            _expeditionScoutGet.control();
        }

        foreach (MonsterIcon mi in _aMonsterIcon) {
            mi.control();
        }

    }

    //-------------------------------------------------
    // direct
    //-------------------------------------------------
    private void _phaseDirect() {
        // reset
        foreach (MonsterIcon mi in _aMonsterIcon) {
            // Monster icons from the previous direct phase are discarded and rebuilt from
            // _aPlaceMonsterId.
            mi.release();
        }
        _aMonsterIcon.Clear();

        var scout = _aScout[_index];
        int expectation = _getExpectation(scout);
        
        string linkageName = "ScoutDirectCMc";
        if (expectation == EXPECTATION_A) {
            linkageName = "ScoutDirectAMc";
        } else if (expectation == EXPECTATION_B) {
            linkageName = "ScoutDirectBMc";
        }

        _mcDirect = ResourceManager.getInstance().createResource(linkageName, "Expedition/UI_Expedition.swf");
        _layer.addChild(_mcDirect);
        
        _mcDirect.getChildByName("tramSetMc").setMask(_mcDirect.getChildByName("maskMc"));
        _mcDirect.getChildByName("lightEffectMc").setMask(_mcDirect.getChildByName("maskMc"));
        _mcDirect.getChildByName("lightEffect2Mc").setMask(_mcDirect.getChildByName("maskMc"));
        _mcDirect.getChildByName("bgEffectMc").setMask(_mcDirect.getChildByName("maskMc"));

        // Sub trams 2 to 4 are hidden when there is only one scout entry. Sub tram i shows
        // revealed monster i - 1 when one exists; with two reveals done, trams 1 and 2 get
        // monsters and trams 3 and 4 stay empty.
        for (int i = 1; i <= 4; i++) {
            var sub = _mcDirect.getChildByTree("tramSetMc.subTram" + i + "Mc");
            
            if (i > 1) {
                sub.visible = (_aScout.Count > 1);
            }

            var mons = sub.getChildByName("monsters") as DisplayObjectContainer;

            // Width is taken before removeAllChildren clears the placeholder, and becomes the
            // monster's icon size.
            float width = mons.width;
            mons.removeAllChildren();

            if (i - 1 < _aPlaceMonsterId.Count) {

                int monsterId = _aPlaceMonsterId[i - 1];
                var managedMonster = new MonsterIcon(monsterId, false);
            
                managedMonster.m_bIcon = false;
                managedMonster.m_bIconCenter = false;
                managedMonster.setMotion("stay", false, false);
                managedMonster.m_pos = new AsPoint();
                managedMonster.m_iconSize = width;
                managedMonster.setParent(mons);

                _aMonsterIcon.Add(managedMonster);
                
            }
        }
        
        // With 3 entries and _index 1, meat icons 0 and 1 go to meatNull1 and meatNull2; the third
        // stays detached.
        for (int i = 0; i < _aScout.Count - _index; i++) {
            var mi = _aMeatIcon[i];
            mi.setParent(_mcDirect.getChildByTree("tramSetMc.mainTramMc.meatMc.meatNull" + (i + 1)) as DisplayObjectContainer);
        }

        _monsIcon.setParent(_mcDirect.getChildByTree("tramSetMc.mainTramMc.slimeNull") as DisplayObjectContainer);

        ZnUtils.playLabel(_mcDirect, "in");
        // Cleared so the first label read by _controlDirect counts as a change.
        _label = String.Empty;

        AsSoundManager.getInstance().playSe((int)SEID.EXT_MOVE, 1.0f, SoundChannel.EXPEDITOIN, 0);
    }

    private void _controlDirect() {
        string label = _mcDirect.currentLabel;

        if (label != _label) {

            switch (label) {
                case "ex1":
                case "ex2":
                case "ex3":
                    AsSoundManager.getInstance().playSe((int)SEID.COLLECTION_OPEN, 1.0f, SoundChannel.EXPEDITOIN, 0);
                    break;
                case "dash":
                    AsSoundManager.getInstance().stopSe((int)SEID.EXT_MOVE);
                    AsSoundManager.getInstance().playSe((int)SEID.EXT_DASH, 1.0f, SoundChannel.EXPEDITOIN, 0);
                    break;
                case "end":
                    // The clip is dropped before the reveal for the same _index starts.
                    _releaseMc();
                    _setPhase(_PHASE_SCOUT);
                    break;
            }

            _label = label;
        }
    }

    //-------------------------------------------------
    // scout
    //-------------------------------------------------
    private void _phaseScout() {
        var scout = _aScout[_index];

        // Inserting at the front puts the monster just revealed on sub tram 1 in the next direct
        // phase.
        _aPlaceMonsterId.Insert(0, scout.m_monster.m_speciesId);

        int expectation = _getExpectation(scout);

        _expeditionScoutGet = new ExpeditionScoutGet(_layer, scout, expectation);
    }

    private void _controlScout() {
        if (_expeditionScoutGet.m_bEnd) {
            _expeditionScoutGet.release();
            _expeditionScoutGet = null;

            // After the reveal ends, the next entry gets its own direct phase, or close starts
            // when none are left.
            _index++;
            if (_index < _aScout.Count) {
                _setPhase(_PHASE_DIRECT);
            } else {
                _setPhase(_PHASE_CLOSE);
            }
        }
    }

    //-------------------------------------------------
    // close
    //-------------------------------------------------
    private void _phaseClose() {
        // Close may start from a skip in either phase, so it ends whichever of the clip and the
        // reveal still exist.
        _expeditionSkip.close();
        
        if (_mcDirect != null) {
            _skipDirect();
        }

        if (_expeditionScoutGet != null) {
            _expeditionScoutGet.close();
        }
    }

    private void _controlClose() {
        if (_mcDirect != null) {
            // The clip is dropped once its out animation reaches "end".
            if (_mcDirect.currentLabel == "end") {
                _releaseMc();
            }
        }

        if (_expeditionScoutGet != null) {
            if (_expeditionScoutGet.m_bEnd) {
                _expeditionScoutGet.release();
                _expeditionScoutGet = null;
            }
        }

        // END is set only when the skip object, the clip and the reveal have all finished.
        if (_expeditionSkip.m_bEnd && _mcDirect == null && _expeditionScoutGet == null) {
            _setPhase(_PHASE_END);
        }
    }

    //-------------------------------------------------
    private int _getExpectation(ExpeditionScoutData scout) {
        // Example with _expMaxRank 5 and a non-gold payment: rank 5 gives A, ranks 3 and 4 give B,
        // lower ranks give C. With gold, ranks 4 and up give B, and A is never returned.
        int r = EXPECTATION_C;
        if (_selectInfo.m_selectedPayment != Ability.KIND_GOLD) {
            if (_expMaxRank == scout.m_monster.m_rank) {
                r = EXPECTATION_A;
            } else if (_expMaxRank - 2 <= scout.m_monster.m_rank) {
                r = EXPECTATION_B;
            }
        } else {
            if (_expMaxRank - 1 <= scout.m_monster.m_rank) {
                r = EXPECTATION_B;
            }
        }
        return r;
    }

    //-------------------------------------------------
    private void _skipDirect() {
        // Skips the jump when the clip is already playing out or has ended, so the out animation
        // is not restarted.
        if (_mcDirect.currentLabel != "out" && _mcDirect.currentLabel != "end") {
            AsSoundManager.getInstance().stopSe((int)SEID.EXT_MOVE);
            ZnUtils.playLabel(_mcDirect, "out");
        }
    }

    //-------------------------------------------------
    private void _enableTap(bool bTap) {
        InputManager.getInstance().enableMouseCallback(this, bTap);
    }

    /// <summary>
    /// A tap in the direct phase jumps the travel animation to its out label; in the scout phase it
    /// is passed on to the reveal; in other phases it does nothing.
    /// </summary>
    private bool _cbSkipTap(CEvent e) {
        switch (_phase) {
            case _PHASE_DIRECT:
                _skipDirect();
                break;
            case _PHASE_SCOUT:
                _expeditionScoutGet.skip();
                break;
        }
        return false;
    }



}
