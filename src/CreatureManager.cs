/*
 * Runs every creature in one battle scene. Each creature is kept in three collections that must
 * stay in step: the flat list _aCreature (control and draw order), one list per division in
 * _aaMonsters, and _oMonster keyed by unique id. control() is the per-frame driver. Each frame it
 * adjusts AI delays, runs the AI, updates and draws the creatures, removes creatures that asked
 * for release, advances the move/encounter/battle mode, updates the pointer target and resolves
 * monster collisions. The mouse methods pick up and drag player monsters or target enemies.
 * _modeBattle decides when a fight ends and reports it through the callbacks given to initialize,
 * so initialize must run before a battle starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using UnityEngine;
using pumpkin.events;
using pumpkin.geom;

/// <summary>クリーチャーマネージャー クラス
///
/// モード定義：戦闘や移動などの状態
/// モードディメンション：制御ディメンション優先順位
/// </summary>
public class CreatureManager : EventDispatcherMc
{
    // デリゲート定義
    public delegate void CallbackFunc();
    /// <summary>
    /// Receives the cause that ended the battle, one of the DESTRUCTION_ constants below.
    /// </summary>
    public delegate void EndCallbackFunc(int n);

    #region 定数・変数

    /// <summary>モード定義：移動モード</summary>
    public const int MODE_MOVE = 0;

    /// <summary>モード定義：エンカウントモード</summary>
    public const int MODE_ENCOUNT = 1;

    /// <summary>モード定義：戦闘モード</summary>
    public const int MODE_BATTLE = 2;

    /// <summary>定数:戦闘終了死亡要因：プレイヤーの死</summary>
    public const int DESTRUCTION_PLAYER = 0;

    /// <summary>定数:戦闘終了死亡要因：エネミーの死</summary>
    public const int DESTRUCTION_ENEMY = 1;

    /// <summary>定数:戦闘終了死亡要因：馬車の破壊</summary>
    public const int DESTRUCTION_CARRIAGE = 2;

    /// <summary>定数:戦術：GO</summary>
    public const int TACTICAL_GO = 0;

    /// <summary>定数:戦術：集合</summary>
    public const int TACTICAL_GATHER = 1;

    /// <summary>
    /// Every registered creature, including the carriage when it is added through addCreature. Its
    /// order is the control, draw and release order, and the release sweep in control() replaces it
    /// with a new list.
    /// </summary>
    protected ArrayList _aCreature = null;
    /// <summary>
    /// Maps the unique id of a monster's profile to its BattleMonster. Only createMonster and
    /// createViewerMonster add entries here; addCreature on its own does not, so the carriage is
    /// not in this table through that path.
    /// </summary>
    protected Hashtable _oMonster = null;

    /// <summary>
    /// Created in the constructor with this manager as owner; setAIManager releases the previous
    /// one before replacing it.
    /// </summary>
    protected AIManager2 _aiManager = null;

    /// <summary>バトルパラメータ</summary>
    protected BattleParam _battleParam = null;

    /// <summary>動作モード</summary>
    protected int _mode;

    /// <summary>モンスターデータ</summary>
    protected int _targetMonsId = -1;
    /// <summary>
    /// One ArrayList per division, MonsterCommon.DIVISION_MAX entries, indexed by a creature's
    /// m_division. The release sweep in control() clears and refills these lists from the surviving
    /// creatures, so their order follows _aCreature.
    /// </summary>
    protected ArrayList _aaMonsters = null;

    /// <summary>スキル実行継続数</summary>
    protected ArrayList _aSkillMonster = new ArrayList();

    /// <summary>ボタン押下判定</summary>
    protected bool _bButtonOn = false;

    #endregion

    /// <summary>ピックアップしているモンスター</summary>
    protected BattleMonster _pickupMonster = null;
    /// <summary>
    /// The monster the pointer is over this frame, picked by _controlPickupTarget; mouseDown acts
    /// on this cached value rather than searching again.
    /// </summary>
    protected BattleMonster _pickupTargetCache = null;
    /// <summary>
    /// Offset from the pointer to the dragged monster's global position, fixed when the drag starts
    /// so the grab point stays under the pointer.
    /// </summary>
    protected AsPoint _pickupDiffPos;
    /// <summary>
    /// Battle start callback; changeBattleMode invokes it directly, so it must be set through
    /// initialize before the mode reaches MODE_BATTLE.
    /// </summary>
    protected CallbackFunc _cbBattleStart;
    /// <summary>
    /// Battle end callback; _modeBattle invokes it directly with the destruction cause, so it has
    /// the same precondition as the start callback.
    /// </summary>
    protected EndCallbackFunc _cbBattleEnd;
    /// <summary>
    /// Optional logging callbacks from setLogFunction; the battle-end one is checked for null
    /// before each call.
    /// </summary>
    protected EndCallbackFunc _cbLogBattleEnd;
    protected CallbackFunc _cbLogBeatMonster;

    /// <summary>
    /// Set by addCreature whenever a creature of DIVISION_CARRIAGE is added; if more than one is
    /// added, the last one is kept.
    /// </summary>
    protected CreatureCarriage _carriage;

    /// <summary>ポーズ回数</summary>
    protected int _pauseCount = 0;

    /// <summary>
    /// Status panel for the monster under the pointer or being dragged; created in the constructor
    /// and set to null by release.
    /// </summary>
    protected MonsterOnStatus _monStatus = null;

    /// <summary>ピックアップ可能状態</summary>
    protected bool _bEnablePickup = false;

    /// <summary>
    /// While set, _bPickup is true whatever the other pickup flags say, and a successful pickup in
    /// mouseDown clears it again.
    /// </summary>
    protected bool _bTutorialPickup = false;

    /// <summary>
    /// One of the three conditions for normal pickup in _bPickup; write-only through
    /// m_bScriptPickup.
    /// </summary>
    protected bool _bScriptPickup = true;

    protected bool _bTutorialTarget = false;

    /// <summary>
    /// Holds the AI enabled state while event mode is on, so setEventMode can restore it when the
    /// mode ends.
    /// </summary>
    protected bool _bBackAIEnable = true;

    /// <summary>モンスター衝突拒否</summary>
    protected bool _bCollision = true;

    /// <summary>戦術</summary>
    protected int _tacticalId = 0;

    /// <summary>エンカウント名</summary>
    protected string _encountName;

    /// <summary>イベントモード</summary>
    protected bool _bEventMode = false;
    /// <summary>
    /// When its value changes, the property also changes the AI's carriage-search setting.
    /// </summary>
    protected bool _bTutorialBattleMode = false;
    /// <summary>
    /// Records that this manager has placed a pointed position on TargetCursor, so it removes only
    /// its own position when the target goes away.
    /// </summary>
    protected bool _bTargetCursorSelect = false;
    /// <summary>
    /// When set, searches include both divisions and the fallback enemy search in
    /// _controlPickupTarget is skipped.
    /// </summary>
    protected bool _bGlobalMonsterPickup = false;
    /// <summary>
    /// Level-up records from the last addExpNowEncount; replaced with a new list each time
    /// experience is given.
    /// </summary>
    protected ArrayList _aMonsLvup = new ArrayList();

    /// <summary>
    /// Stored and exposed by property only; nothing in this class reads it.
    /// </summary>
    protected bool _bHometeEnable = true;
    protected bool _bDeadRocketEnable = true;
    /// <summary>
    /// One Hashtable per species seen in the current encounter, holding "id" and "num" (how many
    /// have been named). resetSpeciesCount empties it.
    /// </summary>
    protected ArrayList _aSpeciesCount;

    /// <summary>
    /// Knockback multipliers for each side, starting at 1; this class only stores them.
    /// </summary>
    protected float _nockBackRatioPlayer = 1f;
    protected float _nockBackRatioEnemy = 1f;

    /// <summary>
    /// While set, _aiControl skips the AI for the frame.
    /// </summary>
    protected bool _bStopAiDelay = false;

    /// <summary>
    /// True between waitAction and the frame in which no creature is still busy; blocks the AI
    /// while set.
    /// </summary>
    protected bool _bWaitAction = false;
    /// <summary>
    /// The one creature left running during a wait. control() uses it for one frame only and then
    /// clears it.
    /// </summary>
    protected BattleMonster _ignoreWaitMonster;

    /// <summary>
    /// Set by procGameStart and cleared by procGameEnd; gates the per-frame pointer-target update
    /// in control().
    /// </summary>
    protected bool _bMouseOn = false;

    /// <summary>
    /// Set first thing in release so removeSkillArray, which may run while creatures are released,
    /// skips delayZero.
    /// </summary>
    protected bool _bRelease = false;

    /// <summary>現在カーソルが乗っているモンスター</summary>
    protected BattleMonster _nowOnMons;

    #region プロパティ
    public BattleParam m_battleParam
    {
        get { return _battleParam; }
    }

    public EffectManager m_effectManager
    {
        // Reads through _battleParam, so this fails after release has set that field to null.
        get { return _battleParam.m_effectManager; }
    }

    public AIManager2 m_aiManager
    {
        get { return _aiManager; }
    }

    public int m_mode
    {
        get { return _mode; }
    }

    /// <summary>
    /// True once an encounter has begun, so encount can set up the encounter only on the first call
    /// and later calls just add monsters.
    /// </summary>
    protected bool _isModeEncount()
    {
        return  (_mode == MODE_ENCOUNT || _mode == MODE_BATTLE);
    }

    public BattleMonster m_pickupMonster
    {
        get { return _pickupMonster; }
    }

    public AsPoint m_pickupDiffPos
    {
        get { return _pickupDiffPos; }
    }

    public bool m_bScriptPickup
    {
        set { _bScriptPickup = value; }
    }

    /// <summary>
    /// Normal pickup needs pickup enabled, no event mode and script permission; either tutorial
    /// flag allows pickup regardless of those three.
    /// </summary>
    protected bool _bPickup
    {
        get
        {
            return (_bEnablePickup && !_bEventMode && _bScriptPickup) || _bTutorialPickup || _bTutorialTarget;
        }
    }

    public bool bEnableAI
    {
        // Write-only; forwards straight to the current AI manager.
        set { _aiManager.m_bEnable = value; }
    }

    /// <summary>
    /// Releases the AI manager being replaced; the new one is stored as given, and release() will
    /// later release it too.
    /// </summary>
    public void setAIManager(AIManager2 aiman)
    {
        if (_aiManager != null)
        {
            _aiManager.release();
        }

        _aiManager = aiman;
    }

    public bool m_bCollision
    {
        get { return _bCollision; }
        set { _bCollision = value; }
    }

    public int m_tacticalId
    {
        get { return _tacticalId; }
        set { _tacticalId = value; }
    }

    public string m_encountName
    {
        get { return _encountName; }
        set { _encountName = value; }
    }

    public bool m_bStopAiDelay
    {
        get { return _bStopAiDelay; }
        set { _bStopAiDelay = value; }
    }

    public bool m_bWaitAction
    {
        get { return _bWaitAction; }
    }

    /// <summary>
    /// Puts every creature except ignoreWaitMonster into waiting. control() lifts the wait by
    /// itself once no creature reports activity.
    /// </summary>
    public void waitAction(BattleMonster ignoreWaitMonster)
    {
        _bWaitAction = true;
        _ignoreWaitMonster = ignoreWaitMonster;

        foreach (CreatureBase cre in _aCreature)
        {
            if (cre != _ignoreWaitMonster)
            {
                cre.waitAction(true);
            }
        }
    }

    /// <summary>
    /// Lifts the wait on every creature; the argument is not read.
    /// </summary>
    public void resumeAction(BattleMonster ignoreWaitMonster)
    {
        _bWaitAction = false;

        foreach (CreatureBase cre in _aCreature)
        {
            cre.waitAction(false);
        }
    }

    /// <summary>
    /// Turning pickup off ends any drag in progress and clears the hovered monster and the status
    /// panel. Setting the same value again does nothing.
    /// </summary>
    public bool m_bEnablePickup
    {
        get { return _bEnablePickup; }
        set
        {
            if (_bEnablePickup != value)
            {
                _bEnablePickup = value;
                if (_bEnablePickup == false)
                {
                    endDrag();
                    _clearPickupTarget();
                }
            }
        }
    }

    /// <summary>
    /// On a change, toggles the tutorial arrow on every creature in division 0. The foreach cast
    /// means every creature in that division must be a BattleMonster.
    /// </summary>
    public bool m_bTutorialPickup
    {
        get { return _bTutorialPickup; }
        set
        {
            if (_bTutorialPickup != value)
            {
                _bTutorialPickup = value;
                ArrayList aMons1 = getCreatures(0);
                foreach (BattleMonster monster in aMons1)
                {
                    monster.setTutorialArrow(_bTutorialPickup, MessageManager.getInstance().getMessage(457));
                }
            }
        }
    }

    /// <summary>
    /// Same as m_bTutorialPickup but for division 1. A successful tap on an enemy in mouseDown
    /// turns it off again.
    /// </summary>
    public bool m_bTutorialTarget
    {
        get { return _bTutorialTarget; }
        set
        {
            if (_bTutorialTarget != value)
            {
                _bTutorialTarget = value;
                ArrayList aMons1 = getCreatures(1);
                foreach (BattleMonster monster in aMons1)
                {
                    monster.setTutorialArrow(_bTutorialTarget, MessageManager.getInstance().getMessage(458));
                }
            }
        }
    }

    /// <summary>
    /// Scans every registered monster and stops at the first one with m_bCloseAttack set.
    /// </summary>
    public bool m_bSomeoneCloseAttack
    {
        get
        {
            foreach (BattleMonster mons in _oMonster.Values)
            {
                if (mons.m_bCloseAttack == true)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Passes the opposite of the new value to setConfigSearchCarriage(1, …), so the carriage
    /// search is switched off while tutorial battle mode is on.
    /// </summary>
    public bool m_bTutorialBattleMode
    {
        get { return _bTutorialBattleMode; }
        set
        {
            if (_bTutorialBattleMode != value)
            {
                _bTutorialBattleMode = value;
                _aiManager.setConfigSearchCarriage(1, !_bTutorialBattleMode);
            }
        }
    }

    public bool m_bGlobalMonsterPickup
    {
        get { return _bGlobalMonsterPickup; }
        set { _bGlobalMonsterPickup = value; }
    }

    /// <summary>
    /// Returns a shallow copy, so callers cannot change the list but share its level-up objects.
    /// </summary>
    public ArrayList m_aMonsLvup
    {
        get { return (_aMonsLvup.Clone() as ArrayList); }
    }

    /// <summary>
    /// The inequality check only avoids assigning an equal value.
    /// </summary>
    public bool m_bHometeEnable
    {
        get { return _bHometeEnable; }
        set
        {
            if (_bHometeEnable != value)
            {
                _bHometeEnable = value;
            }
        }
    }


    public bool m_bDeadRocketEnable
    {
        get { return _bDeadRocketEnable; }
        set { _bDeadRocketEnable = value; }
    }

    public float m_nockBackRatioPlayer
    {
        get { return _nockBackRatioPlayer; }
        set { _nockBackRatioPlayer = value; }
    }

    public float m_nockBackRatioEnemy
    {
        get { return _nockBackRatioEnemy; }
        set { _nockBackRatioEnemy = value; }
    }
    #endregion

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="battleParam"></param>
    public CreatureManager(BattleParam battleParam)
    {
        // Sets up all collections, a new AI manager and the status panel. The panel shows HP bars
        // only in PvP battles. Pickup starts disabled until procGameStart.
        _battleParam = battleParam;

        _aCreature = new ArrayList();
        _oMonster = new Hashtable();
        _aiManager = new AIManager2( this );
        _pickupDiffPos = new AsPoint();

        _pauseCount = 0;
        _bCollision = true;

        _bEventMode = false;
        _bTutorialBattleMode = false;
        _bHometeEnable = true;
        _bDeadRocketEnable = true;

        _nockBackRatioPlayer = 1f;
        _nockBackRatioEnemy = 1f;

        _bEnablePickup = false;
        _bTutorialPickup = false;
        _bTutorialTarget = false;

        _monStatus = new MonsterOnStatus(_battleParam.getPrioritySpr(107), this, false);
        _monStatus.m_bDispHPBar = _battleParam.m_bPvp;

        _bGlobalMonsterPickup = false;

        // Starts with no species counts, so the first enemy of each species keeps its plain name.
        resetSpeciesCount();    // エンカウント同種モンスターの改名用である

        // One empty list per division, so every index below DIVISION_MAX is valid even before any
        // monster exists.
        _aaMonsters = new ArrayList();
        for (int i = 0; i < MonsterCommon.DIVISION_MAX; ++i)
        {
            _aaMonsters.Add(new ArrayList());
        }

        _aMonsLvup = new ArrayList();

        _cbLogBattleEnd = null;
        _cbLogBeatMonster = null;

        _bScriptPickup = true;

        _bRelease = false;
    }

    /// <summary>パッシブスキルを持つ生存モンスターがいるか</summary>
    public bool isPassive(int division)
    {
        // True as soon as one monster in the division is alive and has a passive skill; false for
        // an empty division.
        foreach (BattleMonster mons in (_aaMonsters[division] as ArrayList))
        {
            if (mons.m_profMons.m_bDead == false && mons.m_profMons.hasPassiveSkill() == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>パッシブスキルを持つ生存モンスター一覧</summary>
    public ArrayList getPassiveMonsters(int division)
    {
        // Same test as isPassive, but collects every matching monster in division order.
        ArrayList monsArray = new ArrayList();

        foreach (BattleMonster mons in (_aaMonsters[division] as ArrayList))
        {
            if (mons.m_profMons.m_bDead == false && mons.m_profMons.hasPassiveSkill() == true)
            {
                monsArray.Add(mons);
            }
        }

        return monsArray;
    }

    /// <summary>パッシブスキルの対象モンスター一覧</summary>
    public ArrayList getPassiveTarget(BattleMonster selectMonster)
    {
        // Gathers the profiles of the selecting monster's division and lets its passive skill
        // choose targets. The chosen profiles are then matched back to BattleMonsters by m_uniqId.
        // A profile returned twice adds its monster twice.
        ArrayList aProfMons = new ArrayList();
        foreach (BattleMonster mons in (_aaMonsters[selectMonster.m_division] as ArrayList))
        {
            aProfMons.Add(mons.m_profMons);
        }

        aProfMons = selectMonster.m_profMons.m_passiveSkill.selectTarget(selectMonster.m_profMons, aProfMons);

        ArrayList aTarget = new ArrayList();
        foreach (BattleMonster mons in (_aaMonsters[selectMonster.m_division] as ArrayList))
        {
            foreach (ProfileMonster profMons in aProfMons)
            {
                if (mons.m_profMons.m_uniqId == profMons.m_uniqId)
                {
                    aTarget.Add(mons);
                }
            }
        }

        return aTarget;
    }

    /// <summary>
    /// Defaults to true; set by enableFormationLimit and read through m_bLimitFormation.
    /// </summary>
    private bool _bLimitFormation = true;

    /// <summary>
    /// リリース
    /// </summary>
    public override void release()
    {
        // Set before anything is released so the delayZero call in removeSkillArray is skipped
        // while _aCreature is torn down.
        _bRelease = true;

        // モンスターステータス
        if (_monStatus != null)
        {
            _monStatus.release();
            _monStatus = null;
        }

        // クリーチャーリリース（モンスター含む）
        foreach (CreatureBase creature in _aCreature)
        {
            // Releases each creature, including the carriage and every monster, while the lists
            // still exist.
            creature.release();
        }

        // After this most methods throw, because they read the lists without checking for null;
        // getMonster is the one that checks.
        _aCreature = null;
        _aaMonsters = null;
        _oMonster = null;

        // AI解放
        _aiManager.release();
        // The AI manager is released after the creatures, and the callbacks are dropped so the
        // owner is no longer referenced.
        _aiManager = null;

        // バトルパラメータ
        _battleParam = null;

        _cbBattleStart = null;
        _cbBattleEnd = null;

        // Base release runs last, after everything this class owns is gone.
        base.release();
    }

    /// <summary>
    /// 実行
    /// </summary>
    public void control()
    {
        BattleMonster mons;
        // Counted once; creatures appended later in this frame fall outside the loops that use
        // this count until the release sweep refreshes it.
        int monsMax = _aCreature.Count;

        // Delays are shifted before the AI runs, so the AI sees the adjusted counts this frame.
        _adjustDelay();

        // ドラッグ中断介入
        if (_pickupMonster != null)
        {
            // A drag is cut off when the monster can no longer be dragged or is swooning, before
            // any creature updates.
            if (_pickupMonster.m_bDraggable == false || _pickupMonster.m_bSwoon == true)
            {
                endDrag();
            }
        }

        for (int i = 0; i < monsMax; ++i)
        {
            (_aCreature[i] as CreatureBase).controlPre();
        }

        // Runs the AI and then the creatures' own control, in that order; subclasses may override
        // it.
        _actionMonster(monsMax);

        // マップスクロール
        _battleParam.m_bgInfo.adjustScrollObject(_aCreature);

        bool bRelease = false;
        bool bAction = false;
        for (int i = 0; i < monsMax; ++i)
        {
            (_aCreature[i] as CreatureBase).controlAft();
            // Collects two frame-wide facts in one pass: whether any creature asked to be
            // released, and whether any is still busy.
            bRelease |= (_aCreature[i] as CreatureBase).m_bRequestRelease;
            // Other creatures count as busy while m_bEffect is set. The creature exempt from
            // waiting counts by its own isAction(), and it is exempt only for this one frame.
            if (_aCreature[i] != _ignoreWaitMonster)
            {
                bAction |= (_aCreature[i] as CreatureBase).m_bEffect;
            }
            else
            {
                bAction |= (_aCreature[i] as CreatureBase).isAction();
                _ignoreWaitMonster = null;
            }
        }

        // A wait ends in the first frame in which no creature is busy; every creature's wait flag
        // is then cleared together.
        if (_bWaitAction == true && bAction == false)
        {
            for (int i = 0; i < monsMax; ++i)
            {
                (_aCreature[i] as CreatureBase).waitAction(false);
            }

            _bWaitAction = false;
        }

        if (bRelease == true)
        {
            foreach (ArrayList mondata in _aaMonsters)
            {
                // Division lists are refilled below from the survivors, so they keep no released
                // monster and follow _aCreature order.
                mondata.Clear();
            }

            ArrayList creature = new ArrayList();
            foreach (CreatureBase cre in _aCreature)
            {
                if (cre.m_bRequestRelease == true)
                {
                    mons = cre as BattleMonster;

                    if (mons != null)
                    {
                        // A monster is removed from the table by its own m_uniqId and then
                        // released; other creatures are only released.
                        _oMonster.Remove(mons.m_uniqId);
                    }

                    cre.release();
                    continue;
                }

                creature.Add(cre);

                (_aaMonsters[cre.m_division] as ArrayList).Add(cre);
            }

            _aCreature = creature;
            // The count is refreshed so the draw loop below covers only survivors.
            monsMax = _aCreature.Count;
        }

        // モード処理
        switch (_mode)
        {
            // Move mode does nothing. Encounter mode switches to battle as soon as m_bCanEncount
            // allows. Battle mode checks whether the fight has ended.
            case MODE_MOVE:
                _modeMove();
                break;

            case MODE_ENCOUNT:
                _modeEncount();
                break;

            case MODE_BATTLE:
                _modeBattle();
                break;
        }

        // Drawing comes after the mode step, so a mode change this frame is already reflected.
        for (int i = 0; i < monsMax; ++i)
        {
            (_aCreature[i] as CreatureBase).draw();
        }

        // The pointer target is updated only while the game is running, from procGameStart until
        // procGameEnd.
        if (_bMouseOn == true)
        {
            _controlPickupTarget();
        }

        if (_monStatus != null)
        {
            _monStatus.control();
        }

        // Collision runs last, after positions are final for the frame, and only adds rebound
        // accelerations.
        _controlMonsterCollisionFixShadow();
    }

    /// <summary>
    /// AI実行
    /// </summary>
    protected virtual void _aiControl()
    {
        // The AI runs only with no active pause, no wait in progress and no stop-delay request.
        if (_pauseCount == 0 && !_bWaitAction && !_bStopAiDelay)
        {
            _aiManager.control();
        }
    }

    /// <summary>
    /// モンスター実行
    /// </summary>
    protected virtual void _monsControl( int max )
    {
        // Sorting a copy keeps _aCreature in its own order for drawing and release.
        List<CreatureBase> monsList = new List<CreatureBase>(_aCreature.ToArray(typeof(CreatureBase)) as CreatureBase[]);
        // Normal attackers update before other monsters. Example: if one monster has
        // m_bNormalAttack set and another does not, the first updates earlier.
        monsList.Sort(_sortContolMonster);

        for (int i = 0; i < max; i++)
        {
            monsList[i].control();
        }

        // Emission is updated in list order, after every creature's control for this frame.
        for (int i = 0; i < max; i++)
        {
            BattleMonster battleMons = _aCreature[i] as BattleMonster;
            if (battleMons != null)
            {
                battleMons.controlEmission();
            }
        }
    }

    /// <summary>
    /// Non-BattleMonster creatures come first. Monsters whose m_bNormalAttack is set come before
    /// those without it. Ties go by division ascending, for example division 0 before 1 (0 - 1 =
    /// -1).
    /// </summary>
    protected int _sortContolMonster(CreatureBase monsL, CreatureBase monsR)
    {
        BattleMonster battleMonsL = monsL as BattleMonster;
        if (battleMonsL == null) return -1;

        BattleMonster battleMonsR = monsR as BattleMonster;
        if (battleMonsR == null) return 1;

        int ret = 0;
        if (battleMonsL.m_bNormalAttack == battleMonsR.m_bNormalAttack)
        {
            // 自分のモンスターを優先
            ret = battleMonsL.m_division - battleMonsR.m_division;
        }
        else
        {
            if (battleMonsR.m_bNormalAttack == true)
            {
                ret = 1;
            }
            else
            {
                if (battleMonsL.m_bNormalAttack == true)
                {
                    ret = -1;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// モンスター処理※継承時のみ
    /// </summary>
    protected virtual void _actionMonster(int monsMax)
    {
        // The AI decides first, so creature control applies this frame's decisions.
        _aiControl();   // モンスター処理より先行する管理のため

        // クリーチャー実行
        _monsControl(monsMax);
    }

    /// <summary>初期化</summary>
    /// <param name="cbBattleStart">戦闘開始コールバック</param>
    /// <param name="cbBattleEnd">戦闘終了コールバック</param>
    public virtual void initialize(CallbackFunc cbBattleStart, EndCallbackFunc cbBattleEnd)
    {
        // メニューボタン設定
        ButtonManager.getInstance().SetCallback(null,
                                                _cbButtonOnFunc,
                                                _cbButtonOffFunc,
                                                false);

        // The start callback is called from changeBattleMode and the end callback from
        // _modeBattle; neither call checks for null.
        _cbBattleStart = cbBattleStart;
        _cbBattleEnd = cbBattleEnd;
    }

    /// <summary>
    /// Both are optional; only the battle-end logger is called here, and only when it is not null.
    /// </summary>
    public void setLogFunction(EndCallbackFunc LogBattleEnd, CallbackFunc LogBeatMonster)
    {
        _cbLogBattleEnd = LogBattleEnd;
        _cbLogBeatMonster = LogBeatMonster;
    }

    /// <summary>モンスターを生成する</summary>
    public BattleMonster createMonster(ProfileMonster profileMonster, int division, bool bEnemyName)
    {
        // _createMonster is a virtual factory, so subclasses can supply their own monster type;
        // registration is the same for all types.
        BattleMonster monster = _createMonster(profileMonster, division);
        _monsterInitialize(monster, profileMonster, division, bEnemyName);

        return monster;
    }

    /// <summary>
    /// Places the monster on its formation slot, sets its AI, registers it in all three collections
    /// and runs one full update so it is ready before the next frame.
    /// </summary>
    protected void _monsterInitialize(BattleMonster monster, ProfileMonster profileMonster, int division, bool bEnemyName)
    {
        // 初期は配置位置に移動しない
        monster.resetFormationPos(false, 1f);
        // Starting on the slot rather than moving toward it means the monster appears in place.
        monster.m_pos = monster.m_formationPos;

        // AI種別を設定
        monster.m_aiProf.m_aiCommand = profileMonster.m_strategy;
        string strAI = profileMonster.m_profSpecies.m_aiType;
        monster.m_aiProf.setAITypeString(strAI);

        // モンスターを登録
        bool bEnemyNameTmp = (bEnemyName && division == MonsterCommon.DIVISION_PLAYER2);
        addCreature(monster, bEnemyNameTmp);
        // Keyed by the profile's unique id, the same key that getMonster and deleteMonster use.
        _oMonster[profileMonster.m_uniqId] = monster;

        (_aaMonsters[division] as ArrayList).Add(monster);

        // 更新処理を実行しておく
        monster.controlPre();
        // The same update order as control(): pre-control, control, emission, post-control, then
        // draw.
        monster.control();
        monster.controlEmission();
        monster.controlAft();
        monster.draw();

        // A new monster can change skill status offsets, so they are recomputed for every live
        // monster in divisions 0 and 1.
        updateSkillStatusOffset();
    }

    /// <summary>
    /// Virtual hook; here it builds a plain BattleMonster for the division.
    /// </summary>
    protected virtual BattleMonster _createMonster(ProfileMonster profileMonster, int division)
    {
        return new BattleMonster(this, division, profileMonster);
    }

    public void deleteMonster(int uniqId)
    {
        // uniqId must name a registered monster, because its m_division is read right away.
        BattleMonster monster = (_oMonster[uniqId] as BattleMonster);

        _oMonster.Remove(uniqId);

        // Builds a new division list without the monster instead of removing in place.
        ArrayList mondata = new ArrayList();
        foreach (BattleMonster mons in (_aaMonsters[monster.m_division] as ArrayList))
        {
            if (mons.m_profMons.m_uniqId == uniqId) continue;

            mondata.Add(mons);
        }

        _aaMonsters[monster.m_division] = mondata;

        ArrayList creature = new ArrayList();
        foreach (CreatureBase cre in _aCreature)
        {
            // Creatures with m_classType 2 are cast to BattleMonster and compared by profile id;
            // every other creature is kept.
            if (cre.m_classType == 2)
            {
                BattleMonster mons = cre as BattleMonster;

                if (mons.m_profMons.m_uniqId == uniqId) continue;

                creature.Add(mons);
            }
            else
            {
                creature.Add(cre);
            }
        }

        _aCreature = creature;
        // Released only after it is gone from all three collections.
        monster.release();
    }

    /// <summary>ビューワーモンスター追加</summary>
    public ViewerMonster createViewerMonster(ProfileMonster profileMonster, int division)
    {
        // モンスター生成
        ViewerMonster monster = new ViewerMonster(this, division, profileMonster);

        // 初期は配置位置に移動しない
        monster.resetFormationPos(false, 1f);
        // Unlike _monsterInitialize, this copies no strategy command into the AI profile and runs
        // no first update pass.
        monster.m_pos = monster.m_formationPos;

        // AI種別を設定
        string strAI = profileMonster.m_profSpecies.m_aiType;
        monster.m_aiProf.setAITypeString(strAI);

        // モンスターを登録
        addCreature(monster, (division == MonsterCommon.DIVISION_PLAYER2));
        // Registered like a battle monster; PLAYER2 viewer monsters always go through
        // duplicate-name handling.
        _oMonster[profileMonster.m_uniqId] = monster;

        (_aaMonsters[division] as ArrayList).Add(monster);

        return monster;
    }

    /// <summary>クリーチャー追加</summary>
    public void addCreature(CreatureBase creature, bool bNick)
    {
        // Renaming happens before the creature is added to _aCreature, so _speciesNickName's scan
        // sees only earlier creatures.
        if (bNick == true)
        {
            // 敵種モンスターの名前被りを回避
             _speciesNickName(creature as BattleMonster);
        }

        // モンスターを登録
        _aCreature.Add(creature);
        // Each creature is also registered with the depth field.
        _battleParam.m_depthField.addDepthObject(creature);

        // A creature added during a pause starts paused; the loop runs once per pause level.
        for (int i = 0; i < _pauseCount; ++i)
        {
            creature.m_bPause = true;
        }

        // The carriage is remembered and gets no event listeners. Every other creature forwards
        // its battle events to _cbEvents, which re-dispatches them from this manager.
        if (creature.m_division == MonsterCommon.DIVISION_CARRIAGE)
        {
            _carriage = creature as CreatureCarriage;
        }
        else
        {
            // モンスターイベント登録
            creature.addEventListener("BATEVENT_EFFECT_FADE_START", _cbEvents);
            creature.addEventListener("BATEVENT_EFFECT_FADE_END", _cbEvents);
            creature.addEventListener("BATEVENT_EFFECT_FADE_CANCEL", _cbEvents);
            creature.addEventListener("BATEVENT_MONSTER_ITEM_DROP", _cbEvents);
            creature.addEventListener("BATEVENT_MONSTER_DEAD", _cbEvents);
            creature.addEventListener("BATEVENT_MONSTER_CRITICAL", _cbEvents);
            creature.addEventListener("BATEVENT_MONSTER_CRITICAL_DEAD", _cbEvents);
            creature.addEventListener("BATEVENT_SET_BACK_COLOR", _cbEvents);
            creature.addEventListener("BATEVENT_INSTANT_PAUSE", _cbEvents);
            creature.addEventListener("BATEVENT_HOMETE", _cbEvents);
            creature.addEventListener("BATEVENT_CALL_MONSTER", _cbEvents);
            creature.addEventListener("BATEVENT_SPLIT_MONSTER", _cbEvents);
            creature.addEventListener("BATEVENT_RETURN_EXCLUDE", _cbEvents);
            creature.addEventListener("BATEVENT_MONSTER_DAMAGE", _cbEvents);
            creature.addEventListener("BATEVENT_EFFECT_ACTION_START", _cbEvents);
            creature.addEventListener("BATEVENT_EFFECT_ACTION_END", _cbEvents);
            creature.addEventListener("BATEVENT_MONSTER_REVIVAL", _cbEvents);
        }
    }

    /// <summary>
    /// 種別モンスターの改名を行う（戦闘開始前）
    /// </summary>
    protected void _speciesNickName(BattleMonster mons)
    {
        // Numbers enemies of the same species. The first keeps its plain name. When the second
        // arrives, the first is renamed with label 0 and the new one gets label 1; the third gets
        // label 2. Labels wrap through A_MONSTER_LABEL with the modulo.
        if (mons == null) return;

        bool isExistSpecies = false;
        foreach (Hashtable _speciesCount in _aSpeciesCount)
        {
            if (mons.m_profMons.m_speciesId == AScomp.toInt(_speciesCount["id"]))
            {
                isExistSpecies = true;
        
                // The count is increased before it is used, so the Nth monster of a species sees
                // num equal to N.
                _speciesCount["num"] = AScomp.toInt(_speciesCount["num"]) + 1;

                // When the second one arrives, the earlier PLAYER2 monster of that species found
                // first in _aCreature is renamed with label 0.
                if (AScomp.toInt(_speciesCount["num"]) == 2)
                {
                    // 2体目のときだけ最初の１体目に名前付け替え
                    for (int i = 0; i < _aCreature.Count; i++)
                    {
                        BattleMonster m = _aCreature[i] as BattleMonster;
                        if(m != null)
                        {
                            if (m.m_profMons.m_speciesId == AScomp.toInt(_speciesCount["id"])
                                && m.m_division == MonsterCommon.DIVISION_PLAYER2)
                            {
                                m.m_profMons.updateNickname(m.m_profMons.m_profSpecies.m_name + MonsterCommon.A_MONSTER_LABEL[0]);
                                break;
                            }
                        }
                    }
                }

                // Example: with num at 3, this uses label index (3 - 1) % Count, which is 2 while
                // the label list has more than two entries.
                mons.m_profMons.updateNickname(mons.m_profMons.m_profSpecies.m_name +
                            MonsterCommon.A_MONSTER_LABEL[
                                (AScomp.toInt(_speciesCount["num"])-1)
                                 % MonsterCommon.A_MONSTER_LABEL.Count]);
                break;
            }
            
        }

        // A species not seen yet gets a new entry with a count of 1 and no rename.
        if (isExistSpecies == false)
        {
            _aSpeciesCount.Add(new Hashtable
                        {
                            { "id", mons.m_profMons.m_profSpecies.m_speciesId },
                            { "num", 1 }
                        });
        }
    }

    /// <summary>
    /// エンカウント実行
    /// </summary>
    /// <param name="aMonster">モンスター</param>
    public ArrayList encount(ArrayList aMonster, string encountName, bool bEntry)
    {
        // Only the first call of an encounter switches the mode, clears species counts, stores the
        // name and tells player monsters acceptNow(false). Later calls while in encounter or
        // battle only create monsters.
        if (_isModeEncount() == false)
        {
            resetSpeciesCount();

            _encountName = encountName;

            // エンカウントモードに移行
            _mode = MODE_ENCOUNT;
            ArrayList plaMonsList = _aaMonsters[MonsterCommon.DIVISION_PLAYER] as ArrayList;
            foreach (BattleMonster _monster in plaMonsList)
            {
                _monster.acceptNow(false);
            }

            // 生成途中のチャージ記録を自分の走者だけに限定する処理
            ArrayList aSkillTmp = new ArrayList();

            // Keeps queued skill monsters only if they are in the player list and still
            // pre-chanting.
            foreach (BattleMonster _skill in _aSkillMonster)
            {
                if (AScomp.indexOf(plaMonsList, _skill) != -1 && _skill.m_actionMonsterSkill.isPreChant() == true)
                {
                    aSkillTmp.Add(_skill);
                }
            }    

            _aSkillMonster = aSkillTmp;
        }

        // Returns the new enemies in the same order as the profiles given.
        ArrayList lMonster = new ArrayList();
        foreach (ProfileMonster profMons in aMonster)
        {
            // モンスター生成
            lMonster.Add(createEnemyMonster(profMons, bEntry));
        }

        return lMonster;
    }

    /// <summary>
    /// Creates a PLAYER2 monster with duplicate-name handling. It either plays the entry mode or
    /// skips it and sets the AI search flag m_searchGroundFromSky.
    /// </summary>
    public BattleMonster createEnemyMonster(ProfileMonster profMons, bool bEntry = true)
    {
        BattleMonster monster = createMonster(profMons, MonsterCommon.DIVISION_PLAYER2, true);

        if (bEntry == true)
        {
            // 登場モードに移行
            monster.setEntryMode();
        }
        else
        {
            if (monster.m_aiProf != null && monster.m_aiProf.m_AIConfigData != null)
            {
                monster.m_aiProf.m_AIConfigData.m_searchGroundFromSky = true;
            }
        }

        return monster;
    }

    /// <summary>
    /// Assigning null first makes no difference; the new list is what takes effect.
    /// </summary>
    protected void resetSpeciesCount()
    {
        _aSpeciesCount = null;
        _aSpeciesCount = new ArrayList();
    }

    /// <summary>クリーチャー配置情報取得</summary>
    public ArrayList getCreatures( int division )
    {
        // A fresh list from _aCreature, so the carriage is included when its division matches.
        ArrayList aCre = new ArrayList();

        foreach (CreatureBase creature in _aCreature)
        {
            if (creature.m_division == division)
            {
                aCre.Add(creature);
            }
        }

        return aCre;
    }

    public BattleMonster getNearMonsrer(BattleMonster mons)
    {
        // The foreach cast means every creature in the rival division must be a BattleMonster.
        ArrayList aCreature = getCreatures(mons.m_rivalDivision);
        BattleMonster ret = null;
        if (aCreature.Count > 0)
        {
            // Returns the closest live, undragged rival by straight-line distance, or null when
            // there is none.
            float maxLength = float.MaxValue;
            foreach (BattleMonster target in aCreature)
            {
                // 死亡またはドラッグ中ならスキップ
                if (!target.m_bAlive || target.isDrag()) continue;

                AsPoint tmpdist = target.m_pos.subtract(mons.m_pos);
                if (maxLength > tmpdist.length)
                {
                    maxLength = tmpdist.length;
                    ret = target;
                }
            }
        }
        return ret;
    }

    /// <summary>クリーチャー配置情報取得</summary>
    public ArrayList getMonsters( int division )
    {
        // A copy, so callers can change it without touching the division list.
        return new ArrayList(_aaMonsters[division] as ArrayList);
    }

    /// <summary>
    /// Alive and not excluded; dead ones are in getDeadMonsters and excluded live ones are in
    /// neither list.
    /// </summary>
    public ArrayList getAliveMonsters( int division )
    {
        ArrayList monsArray = new ArrayList();

        ArrayList aMons = _aaMonsters[division] as ArrayList;
        foreach (BattleMonster mons in aMons)
        {
            if (mons.m_bAlive == true && mons.isExclude() == false)
            {
                monsArray.Add(mons);
            }
        }

        return monsArray;
    }

    /// <summary>
    /// Any monster whose m_bAlive is false, whether or not it is excluded.
    /// </summary>
    public ArrayList getDeadMonsters( int division )
    {
        ArrayList monsArray = new ArrayList();

        ArrayList aMons = _aaMonsters[division] as ArrayList;
        foreach (BattleMonster mons in aMons)
        {
            if (mons.m_bAlive == false)
            {
                monsArray.Add(mons);
            }
        }

        return monsArray;
    }

    /// <summary>
    /// Uses each monster's m_bRevivable only, regardless of alive state.
    /// </summary>
    public ArrayList getRevivableMonsters( int division )
    {
        ArrayList monsArray = new ArrayList();

        ArrayList aMons = _aaMonsters[division] as ArrayList;
        foreach (BattleMonster mons in aMons)
        {
            if (mons.m_bRevivable)
            {
                monsArray.Add(mons);
            }
        }

        return monsArray;
    }

    /// <summary>
    /// Returns null for an unknown id and after release, when the table is gone.
    /// </summary>
    public BattleMonster getMonster(int uniqId)
    {
        if (_oMonster != null)
        {
            return _oMonster[uniqId] as BattleMonster;
        }

        return null;
    }

    /// <summary>
    /// A shallow copy; the creatures are shared.
    /// </summary>
    public ArrayList getCreatureList()
    {
        return _aCreature.Clone() as ArrayList;
    }

    /// <summary>
    /// Player-side monsters come first, then the others. Order within each group follows Hashtable
    /// enumeration, which is not defined.
    /// </summary>
    public ArrayList getMonsterList()
    {
        ArrayList creature = new ArrayList();
        foreach (BattleMonster cre in _oMonster.Values)
        {
            if (cre.m_bDivPlayer == true)
            {
                creature.Add(cre);
            }
        }

        foreach (BattleMonster cre in _oMonster.Values)
        {
            if (cre.m_bDivPlayer == false)
            {
                creature.Add(cre);
            }
        }

        return creature;
    }

    public CreatureCarriage getCarriage()
    {
        return _carriage;
    }

    /// <summary>プレイヤーモンスターを戦術用に配置する</summary>
    public void resetPlayerMonsterTacticalFormation(bool bUpdate = false, bool bTactical = true)
    {
        // Resets each player monster's formation slot. With bUpdate it also moves the monster onto
        // the slot plus the scroll offset, for example slot x 300 with scroll 1200 gives m_pos.x
        // 1500.
        foreach (BattleMonster mons in (_aaMonsters[MonsterCommon.DIVISION_PLAYER] as ArrayList))
        {
            mons.resetFormationPos(bTactical, 1f);

            if (bUpdate == true)
            {
                AsPoint pos = mons.m_formationPos;
                pos.x += _battleParam.m_bgInfo.m_scrollPos;
                mons.m_pos = pos;
            }
        }
    }

    /// <summary>エネミーモンスターを戦闘開始用に配置する</summary>
    public void resetEnemyMonsterTacticalFormation(bool bUpdate = false)
    {
        // Enemies use the non-tactical slot. With bUpdate they are placed on it without any scroll
        // offset.
        foreach (BattleMonster mons in (_aaMonsters[MonsterCommon.DIVISION_PLAYER2] as ArrayList))
        {
            mons.resetFormationPos(false, 1f);

            if (bUpdate == true)
            {
                mons.m_pos = mons.m_formationPos;
            }
        }
    }

    /// <summary>
    /// 指定の中央にモンスターフォーメーションを再配置
    /// 両方の陣営のそれぞれ一番移動賀宝の高い値からフィールド外限界までの距離を差分が均等になるように再配置
    /// </summary>
    /// <param name="offset">中央位置</param>
    public void resetMonsterFormationCenter(float offset)
    {
        // モンスターを中央に寄せるためのオフセット計算
        float offs = 0;
        // Places both sides so the gap between their front monsters is 300 and centred on offset.
        // offs starts at 0, so for the player side it stays 0 when every player monster is at x 0
        // or less.
        ArrayList pa = _aaMonsters[MonsterCommon.DIVISION_PLAYER] as ArrayList;
        ArrayList ea = _aaMonsters[MonsterCommon.DIVISION_PLAYER2] as ArrayList;
        foreach (BattleMonster mons in pa)
        {
            mons.resetFormationPos(true, 0.7f);  // 戦術開始へリセット
            mons.m_pos = mons.m_formationPos.clone();

            // 一番進行方向へ進んでいるモンスターの位置
            if (mons.m_posX > offs)
            {
                offs = mons.m_posX;
            }
        }

        // Example: offset 2000 with the front player monster at 400 gives offs = 2000 - 150 - 400
        // = 1450, so the front monster ends at 1850.
        offs = offset - 150f - offs; // 自陣一番左端の前進限度座標
        foreach (BattleMonster mons in pa)
        {
            mons.m_posX += offs;  // 一番先頭のモンスターを指定の中央の位置まで移動させる
            // The formation slot is moved by the same amount, as on the enemy side, with the scroll
            // position taken off. Formation positions therefore live in a different frame from m_pos.
            mons.addFormationPos(offs - _battleParam.m_bgInfo.m_scrollPos, 0f);  // 配置位置もそのまま動かす
        }

        // Starts one screen width past offset, so any enemy nearer than that becomes the front
        // one.
        offs = offset + 1024; // 画面端
        // 対抗モンスターの右端求める
        foreach (BattleMonster mons in ea)
        {
            mons.resetFormationPos(false, 1f);  // 戦術開始へリセット
            mons.m_pos = mons.m_formationPos.clone();

            // 一番進行方向へ進んでいるモンスターの位置
            if (mons.m_posX < offs)
            {
                offs = mons.m_posX;
            }
        }

        // Example: front enemy at 600 with offset 2000 gives offs = 600 - 2150 = -1550, so
        // subtracting it moves the front enemy to 2150.
        offs -= (offset + 150f); // 自陣の右端の前進限度
        foreach (BattleMonster mons in ea)
        {
            mons.m_posX -= offs;  // 一番先頭のモンスターを指定の中央の位置まで移動させる
            mons.addFormationPos(-offs, 0f);
        }
    }

    /// <summary>
    /// 自陣の配置を現在位置で組み直す
    /// </summary>
    public void resetNowPositionFormation()
    {
        // Each player monster rebuilds its own formation slot from where it stands now.
        foreach (BattleMonster mons in (_aaMonsters[MonsterCommon.DIVISION_PLAYER] as ArrayList))
        {
            mons.resetNowPositionFormation();
        }
    }

    public void enableFormationLimit(bool bEnable)
    {
        _bLimitFormation = bEnable;
    }

    public bool m_bLimitFormation
    {
        get { return _bLimitFormation; }
    }

    public void clearMonsEffectmanager()
    {
        // Clears effects on every registered monster on both sides.
        ArrayList creatureList = getMonsterList();
        foreach (BattleMonster creature in creatureList)
        {
            creature.clearEffect();
        }
    }

    /// <summary>ゲーム開始</summary>
    public void procGameStart()
    {
        // Starts the run. The carriage goes to motion 1 only when the scroll is not stopped.
        // Player monsters walk, AI, pickup and the pointer are enabled, and player formation slots
        // are reset.
        if (_carriage != null)
        {
            _carriage.procGameStart();

            // ストップスクロールを待機していたらここでモードチェンジ
            if (_battleParam.m_bgInfo.m_bStopScroll == false)
            {
                _carriage.changeMotion(1);
            }

            _carriage.updateCounterIcon();
        }

        setMotion(MonsterCommon.DIVISION_PLAYER, "walk");

        _aiManager.m_bEnable = true;
        // Goes through the property so its setter logic runs.
        m_bEnablePickup = true;
        _bMouseOn = true;

        resetPlayerMonsterTacticalFormation(false);
    }

    /// <summary>一時停止処理</summary>
    /// <param name="bEnable">有効・無効</param>
    public void pause(bool bEnable)
    {
        // Creature flags follow the latest call, while _pauseCount counts nesting. The AI, pickup
        // checks and newly added creatures read the count, and the count never drops below zero.
        foreach (CreatureBase creature in _aCreature)
        {
            creature.m_bPause = bEnable;
        }

        if (bEnable)
        {
            ++_pauseCount;
        }
        else
        {
            if (_pauseCount > 0)
            {
                --_pauseCount;
            }
        }
    }

  

    /// <summary>モーションポーズ</summary>
    public void motionPlay()
    {
    }

    /// <summary>モーションストップ</summary>
    public void motionStop()
    {
    }

    /// <summary>
    /// Every creature of the division must be a BattleMonster because of the foreach cast.
    /// </summary>
    public void setMotion(int division, string label)
    {
        ArrayList aCreature = getCreatures(division);

        foreach (BattleMonster creature in aCreature)
        {
            creature.setMotion(label, false, false);
        }
    }

    public virtual void actionEnd()
    {
        // Copies the first list before appending, so the two calls' results are joined into one
        // list.
        ArrayList creature = getAliveMonsters(0).Clone() as ArrayList;
        creature.AddRange(getAliveMonsters(1));

        foreach (BattleMonster monster in creature)
        {
            monster.m_conditionManager.actionEnd();
        }
    }

    /// <summary>ゲーム終了</summary>
    public void procGameEnd()
    {
        // Ends the run. It stops the carriage, clears the enemy target and status panel, disables
        // pickup (ending any drag) and returns to move mode.
        if (_carriage != null)
        {
            _carriage.procGameEnd();
            _carriage.delCounterIcon();

            _carriage.changeMotion(0);
        }

        foreach (BattleMonster mons in _oMonster.Values)
        {
            mons.procGameEnd();
        }

        // カーソルの対象を解除する
        setTarget(_targetMonsId, false);

        _monStatus.setMonster(null);

        _bMouseOn = false;

        m_bEnablePickup = false;

        _mode = MODE_MOVE;
    }

    /// <summary>メッセージを出力する</summary>
    public void addMessage(string message)
    {
        // Sent as an APPEVENT_MESSAGE event, so whoever listens on this manager shows it.
        dispatchEvent(new AppEvent("APPEVENT_MESSAGE", message));
    }

    /// <summary>クリーチャーの描画カラーを設定する</summary>
    public void setColorTransform(ColorTransform color)
    {
        foreach (CreatureBase creature in _aCreature)
        {
            creature.setColorTransform(color);
        }
    }

    /// <summary>ボタンのコールバック関数：DOWN</summary>
    /// <param name="cevent">InputManagerから発行されたイベント</param>
    protected bool _cbButtonOnFunc(CEvent cevent)
    {
        // Only records the button state; returning false here is the callback's result.
        _bButtonOn = true;

        return false;
    }

    /// <summary>ボタンのコールバック関数：UP</summary>
    /// <param name="cevent">InputManagerから発行されたイベント</param>
    protected bool _cbButtonOffFunc(CEvent cevent)
    {
        _bButtonOn = false;

        return false;
    }
 

    /// <summary>モンスターの移動開始</summary>
    /// <param name="profile">プロフィール</param>
    /// <param name="position">移動予定座標</param>
    public void setPosition(ProfileMonster profile, AsPoint position)
    {
        // Unknown profiles are ignored.
        BattleMonster monster = getMonster(profile.m_uniqId);
        if (monster != null)
        {
            monster.m_pos = position;
        }
    }

    /// <summary>指定グループが０体か</summary>
    public bool isDeadMonsters(int division)
    {
        // True for an empty division, or when no monster in it is both alive and not excluded.
        ArrayList group = _aaMonsters[division] as ArrayList;
        if (group.Count == 0)
        {
            return true;
        }

        foreach (BattleMonster _mons in group)
        {
            if (_mons.m_bAlive == true && _mons.m_bExclude == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>避難したモンスターがいるか</summary>
    public bool isRetireMonsters(int type)
    {
        // True for an empty division, or when every monster has retired or is excluded.
        if ((_aaMonsters[type] as ArrayList).Count == 0) return true;

        foreach (BattleMonster mons in (_aaMonsters[type] as ArrayList))
        {
            if (mons.m_division == type)
            {
                if (mons.m_bRetire == false && mons.m_bExclude == false)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// True only once the release sweep has removed every monster of the division.
    /// </summary>
    public bool isReleaseMonsters(int type)
    {
        return ((_aaMonsters[type] as ArrayList).Count == 0);
    }

    public void stopAction(ProfileMonster monster)
    {
    }

    /// <summary>戦術ダッシュ</summary>
    /// <param name="tacticsId">戦術ID</param>
    public void dash(int tacticsId)
    {
        // Starts a tactic. It ends any drag, changes the move speed offset, records the tactic and
        // has the carriage avatar announce it. A carriage must exist; ids other than GO and GATHER
        // skip the announcement.
        endDrag();

        _battleParam.m_bgManager.changeMoveSpeedOffset(1.8f, 15);
        _tacticalId = tacticsId;

        switch (tacticsId)
        {
            case TACTICAL_GO:
                _carriage.avaterMotion("command", MessageManager.getInstance().getMessage(450));
                break;

            case TACTICAL_GATHER:
                _carriage.avaterMotion("command", MessageManager.getInstance().getMessage(451));
                break;
        }

        AsSoundManager.getInstance().playSe(53, 1f, 2);

        // Formation slots are reset to tactical positions before each player monster starts its
        // dash.
        resetPlayerMonsterTacticalFormation(false);

        foreach(BattleMonster monster in (_aaMonsters[MonsterCommon.DIVISION_PLAYER] as ArrayList))
        {
            monster.dash();
        }
    }

    /// <summary>速度調整 戦術中にスキルが成功した場合
    /// 戦術はリセットしているので所属してる奴らのみ
    /// 直接の対象はmonstatus.setDelayを呼んでいるため
    /// </summary>
    public void updateSpeed()
    {
        // Every registered monster recomputes its delay from its status.
        foreach (BattleMonster createure in getMonsterList())
        {
            createure.m_status.updateDelay();
        }
    }
 
    /// <summary>イベントモード切替</summary>
    public void setEventMode(bool val)
    {
        // Entering event mode saves and disables the AI and ends any drag; leaving restores the
        // saved AI state. Every creature is told either way, but only on a change.
        if (_bEventMode != val)
        {
            _bEventMode = val;

            if (_bEventMode == true)
            {
                _bBackAIEnable = _aiManager.m_bEnable;
                _aiManager.m_bEnable = false;
            }
            else
            {
                _aiManager.m_bEnable = _bBackAIEnable;
            }

            if (_bEventMode == true)
            {
                endDrag();
            }

            foreach (CreatureBase creature in _aCreature)
            {
                creature.setEventMode(_bEventMode);
            }
        }
    }

    /// <summary>
    /// 移動モード
    /// </summary>
    protected void _modeMove()
    {
        // do nothing
    }

    /// <summary>
    /// Virtual; by default encounters may start only while the background manager's m_bDirect is
    /// false.
    /// </summary>
    protected virtual bool m_bCanEncount
    {
        get
        { return (_battleParam.m_bgManager.m_bDirect == false); }
    }

    /// <summary>
    /// エンカウントモード
    /// </summary>
    protected void _modeEncount()
    {
        // The mode stays in encounter and is checked again each frame until encountering is
        // allowed.
        if (m_bCanEncount == false) return;

        changeBattleMode();
    }

    /// <summary>戦闘モードへ</summary>
    public void changeBattleMode()
    {
        // モード切替
        _mode = MODE_BATTLE;

        // 戦闘開始
        _cbBattleStart();

        // 決定済みワークをルートワークに反映
        foreach( CreatureBase cre in _aCreature )
        {
            BattleMonster monster = cre as BattleMonster;
            if( monster != null )
            {
                monster.battleStart();
            }
        }

        // Delays are adjusted at once, so the new battle does not wait a frame to start acting.
        _adjustDelay();
    }

    /// <summary>
    /// バトルモード
    /// </summary>
    protected void _modeBattle()
    {
        // 撃破時に休憩イベントを発動した場合は戦闘終了を保留
        bool bHometeWait = !isDeadMonsters(MonsterCommon.DIVISION_PLAYER) && _battleParam.m_bCheckHometeEvent;
        if (_battleParam.m_bMenuPause || bHometeWait || _battleParam.m_bDirectPause)
        {
            return;
        }

        int destruction = -1;

        // Checks run in this order: the enemy side gone while players remain, then the player side
        // gone (unless a revival check is pending), then the carriage destroyed. Only the first
        // match counts.
        if (isRetireMonsters(MonsterCommon.DIVISION_PLAYER2) == true && isDeadMonsters(MonsterCommon.DIVISION_PLAYER) == false)
        {
            // 敵モンスター全滅
            _addKillInfoExclude();
            // The encounter name is rebuilt from the kill records, which now include excluded
            // enemies.
            ArrayList killArray = _battleParam.m_aNowEncountMonsKillInfo;
            ArrayList profileArray = monsKillInfoEncod(killArray);
            string encountNameMonsters = decideEncountName(profileArray);
            m_encountName = encountNameMonsters;

            destruction = CreatureManager.DESTRUCTION_ENEMY;
        }
        else if (_battleParam.m_bRevivalCheck == false && isRetireMonsters(MonsterCommon.DIVISION_PLAYER) == true)
        {
            // プレイヤーモンスター全滅
            if (_cbLogBattleEnd != null)
            {
                _cbLogBattleEnd(CreatureManager.DESTRUCTION_PLAYER);
            }

            destruction = CreatureManager.DESTRUCTION_PLAYER;
        }
        else if (_carriage != null && _carriage.m_bDead == true)
        {
            // 鉄クズ化
            if (_cbLogBattleEnd != null)
            {
                _cbLogBattleEnd(CreatureManager.DESTRUCTION_CARRIAGE);
            }

            destruction = CreatureManager.DESTRUCTION_CARRIAGE;
        }

        // 破壊している場合
        if (destruction != -1)
        {
            // On any ending, the AI is notified, live, active, undragged monsters accept new
            // commands again, the owner is called and the mode returns to move.
            _aiManager.noticeEncountEnd();

            // 避難モンスターを強制出ズレ（スクロール開始用）
            foreach (CreatureBase cre in _aCreature)
            {
                BattleMonster mon = cre as BattleMonster;
                if (mon != null && mon.m_bAlive == true && mon.m_bDeActive == false && mon.isDrag() == false)
                {
                    mon.acceptNow(true);
                }
            }

            _cbBattleEnd(destruction);

            // モードチェンジ
            _mode = MODE_MOVE;
        }
    }

    /// <summary>
    /// Adds a kill record for each excluded enemy not already recorded and stops its exclusion
    /// counter, so enemies removed that way count as defeated.
    /// </summary>
    private void _addKillInfoExclude()
    {
        ArrayList aMonster = _aaMonsters[MonsterCommon.DIVISION_PLAYER2] as ArrayList;
        foreach (BattleMonster mon in aMonster)
        {
            if (mon.m_bExclude == true)
            {
                bool bFirstKill = true;
                foreach (BjMonsKillInfo info in m_battleParam.m_aNowEncountMonsKillInfo)
                {
                    if (mon.m_uniqId == info.m_profMons.m_uniqId)
                    {
                        bFirstKill = false;
                        break;
                    }
                }

                if (bFirstKill == true)
                {
                    m_battleParam.addKillMonster(mon.m_profMons, 3, 0);
                }

                mon.excludeCountStop();
            }
        }
    }
    /// <summary>
    /// The stored encounter name is formatted into message 452.
    /// </summary>
    protected string _getEncountName()
    {
        string text = Printf.printf(new object[] { MessageManager.getInstance().getMessage(452), _encountName });

        return text;
    }

    /// <summary>
    /// エンカウント討伐分の経験値取得
    /// </summary>
    public void addExpNowEncount()
    {
        // 生存者一覧
        ArrayList aMonsAlive = _aaMonsters[0] as ArrayList;
        // Every division 0 monster plays its win action, but only the living ones share experience
        // and credit for the kills.
        ArrayList aMonsWin = new ArrayList();
        foreach (BattleMonster monster in aMonsAlive)
        {
            // 待機時の帰還モーション
            monster.winEncount();

            // 隊の生存者にだけ通知
            if (monster.m_bAlive == true)
            {
                aMonsWin.Add(monster);
            }
        }

        // EXP情報
        if (aMonsWin.Count > 0)
        {
            int exp = _battleParam.m_nowEncountExp;
            string encountNameMons = null;
            int numEncountMons = _battleParam.m_numNowEncountKillMons;
            // Messages are shown only when something was killed and the encounter has a name.
            if (numEncountMons > 0 && _encountName != string.Empty)
            {
                addMessage( _getEncountName() );
                if (exp > 0)
                {
                    string textExp = Printf.printf( new object[] { MessageManager.getInstance().getMessage(453), exp });
                    // Division 0 holds at most one monster here, so index 0 is the single
                    // survivor; the other message form is used for a larger party.
                    if (aMonsAlive.Count <= 1)
                    {
                        encountNameMons = (aMonsAlive[0] as BattleMonster).m_nick;
                        textExp = Printf.printf( new object[] { MessageManager.getInstance().getMessage(454), encountNameMons, exp });
                    }
                    addMessage( textExp );
                }
            }

            // 撃破ログに行動荷担モンスを付与
            _battleParam.setKillerNowEncountData(aMonsWin);

            // エンカウント終了
            _aMonsLvup = new ArrayList();
            // Each survivor gets the full encounter experience; any level-up record is kept for
            // m_aMonsLvup.
            foreach (BattleMonster monster in aMonsWin)
            {
                ProfileMonsterLevelup profLvup = monster.battleEndAddExp(exp, numEncountMons);
                if (profLvup != null)
                {
                    _aMonsLvup.Add(profLvup);
                }
            }
        }
    }

    public bool m_bLevelupNowEncount
    {
        get
        {
            ArrayList aMons = _aaMonsters[0] as ArrayList;
            foreach (BattleMonster monster in aMons)
            {
                if (monster.m_bLevelupNowEncount == true)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Every monster's checkDispLevelup runs, because the call comes before the OR; the result is
    /// true if any of them returned true.
    /// </summary>
    public bool dispLevelupNowEncount()
    {
        bool ret = false;

        ArrayList aMons = _aaMonsters[0] as ArrayList;
        foreach (BattleMonster monster in aMons)
        {
            bool b = monster.checkDispLevelup();
            ret = (ret || b);
        }

        return ret;
    }

    /// <summary>
    /// 敵モンスターを退出させる
    /// </summary>
    public void requestReleaseEnemyMonster()
    {
        // Only marks the enemies; control()'s release sweep removes them on a later frame.
        foreach (BattleMonster monster in (_aaMonsters[1] as ArrayList))
        {
            monster.requestRelease();
        }
    }

    /// <summary>
    /// True for an empty enemy division as well.
    /// </summary>
    public bool isEnemyRetire()
    {
        foreach (BattleMonster monster in (_aaMonsters[1] as ArrayList))
        {
            if (monster.m_bRetire == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Largest screen x (world x minus scroll) among undragged monsters of the division. It never
    /// goes below 0, so monsters left of the scroll give 0.
    /// </summary>
    public float getMonsterGlobalFieldLength(int division)
    {
        float monsLen = 0;
        foreach (BattleMonster mons in (_aaMonsters[division] as ArrayList))
        {
            if (mons.isDrag()) continue;    // ドラッグ中は除外

            float pos = mons.m_pos.x - _battleParam.m_bgInfo.m_scrollPos;
            if (monsLen < pos)
            {
                monsLen = pos;
            }
        }

        return monsLen;
    }

    /// <summary>
    /// 紙でイは中心座標用に戻します
    /// </summary>
    public ArrayList getMonsterGlobalMinMax()
    {
        // Starts at min 2048 and max 0, so if no monster qualifies the result is [2048, 0].
        float minimal = 2048f, maximal = 0;

        ArrayList creature = (_aaMonsters[0] as ArrayList).Clone() as ArrayList;
        creature.AddRange(_aaMonsters[1] as ArrayList);

        foreach (BattleMonster mons in creature)
        {
            if (mons.isDrag()) continue;    // ドラッグ中は除外
            if (mons.m_bRetire || mons.m_bModeDeadRocket) continue;     //撤退・死亡ロケット中は無視

            if(!mons.isValidGlobalMinMax()){ continue; }

            float pos = mons.m_pos.x - _battleParam.m_bgInfo.m_scrollPos;
            if (maximal < pos)
            {
                maximal = pos;
            }

            if (minimal > pos)
            {
                minimal = pos;
            }
        }

        return new ArrayList(new float[] { minimal, maximal });
    }

    /// <summary>対象になるmonsterの中央位置を返す</summary>
    public float getMonsterCenter()
    {
        // Averages the foremost division 0 screen x and the rearmost division 1 screen x. Example:
        // 400 and 700 give 550. If only one side qualifies, its value is used for both, so the
        // result equals it.
        bool isOperatorLive = false;
        bool isEnemyLive = false;
        float operatorMin = float.MaxValue;
        float enemyMax = float.MinValue;

        foreach (BattleMonster mons in (_aaMonsters[0] as ArrayList))
        {
            if (mons.isDrag() == true) continue;    // ドラッグ中は除外
            if (mons.m_bRetire == true) continue;    // 撤退したモンスターは除外

            enemyMax = Mathf.Max(mons.m_pos.x - _battleParam.m_bgInfo.m_scrollPos, enemyMax);
            isEnemyLive = true;
        }

        foreach (BattleMonster mons in (_aaMonsters[1] as ArrayList))
        {
            if (mons.m_bRetire == true) continue;    // 撤退したモンスターは除外
            if (mons.m_bModeDeadRocket) continue;    //撤退モンスターは除外

            operatorMin = Mathf.Min(mons.m_pos.x - _battleParam.m_bgInfo.m_scrollPos, operatorMin);
            isOperatorLive = true;
        }

        // When neither side qualifies, the first division 0 monster is used, so that list must not
        // be empty here.
        if (isOperatorLive == false && isEnemyLive == false)
        {
            // 操作モンスターのみの撤退戦ならこちらに分岐することもなくはない
            // x[0]ですが、実は隊全員撤退している場合など全てnullのときは非常に困るので、
            // 隊リストではなく、設定したひとりのみにしときます。
            return ((_aaMonsters[0] as ArrayList)[0] as BattleMonster).m_pos.x - _battleParam.m_bgInfo.m_scrollPos;
        }
        // subjectしていない場合max,min計算に使ってない方が狂うので、
        if (isOperatorLive == false)
        {
            operatorMin = enemyMax;
        }
        if (isEnemyLive == false)
        {
            enemyMax = operatorMin;
        }

        //最終的に操作モンスター,敵の重心求める感じ
        return (enemyMax + operatorMin) * 0.5f;
    }

    /// <summary>
    /// Moves the drag target by the pointer plus the grab offset and announces the move; a monster
    /// that is no longer draggable is dropped instead.
    /// </summary>
    public void mouseMove(AsPoint pos)
    {
        if (_pickupMonster != null)
        {
            if (_pickupMonster.m_bDraggable == false)
            {
                mouseUp(pos);
                return;
            }

            // モンスター移動
            _pickupMonster.m_dragTargetPos = new AsPoint(pos.x + _pickupDiffPos.x, pos.y + _pickupDiffPos.y);

            dispatchEvent(new AppEvent("APPEVENT_DRAG_MOVE", null));
        }
    }

    /// <summary>
    /// ピックアップ時のポーズ状態チェック
    /// </summary>
    protected virtual bool _isPickupPauseCheck()
    {
        // Virtual; by default pickup is allowed only when nothing is paused.
        return _pauseCount == 0;
    }

    /// <summary>
    /// Acts on the cached hovered monster. It either praises it, starts a drag, or taps an enemy
    /// (which also tries a drag). Returns true only for a successful drag pickup.
    /// </summary>
    public virtual bool mouseDown(AsPoint pos)
    {
        // Refreshes the hovered monster first, so the press uses the current pointer position.
        _controlPickupTarget();

        bool bSuccessPickup = false;
        bool bTouch = false;

        // Nothing happens while a drag is active, pickup is not allowed, or the pointer is on a
        // menu button.
        if (_pickupMonster != null || _bPickup == false || ButtonManager.getInstance().m_bOnButton == true)
        {
            return bSuccessPickup;
        }

        if (_pickupTargetCache != null)
        {
            // 評価系ピックアップ
            if (_pickupTargetCache.m_bAcceptEvaluate && !_battleParam.m_bCheckHometeEvent)
            {
                // 撃破直後鐘中に反応してしまう件
                 if (_pickupTargetCache.praise())
                 {
                     TargetCursor.getInstance().praise();
                 }
            }
            else
            {
                if (_isPickupPauseCheck() == true)
                {
                    // ドラッグ可否チェック
                    if (_pickupTargetCache.m_bDraggable == true)
                    {
                        bSuccessPickup = true;

                        // 下シートなどドラッグ拒否状態かどうか
                        if (_pickupTargetCache.m_bDragFailed == true || _bTutorialTarget == true)
                        {
                            bSuccessPickup = false;
                        }
                        else
                        {
                            // ドラッグ失敗判定をチェック
                            bSuccessPickup = _touchSleep(bSuccessPickup);

                            // The drag attempt is counted whatever _touchSleep decided.
                            _battleParam.addDragMonster();
                        }
                    }
                    else
                    {
                        // タップ可否チェック
                        if (_pickupTargetCache.m_bDivEnemy == true &&
                            _pickupTargetCache.m_bTouch == true &&
                            _bTutorialPickup == false)
                        {
                            bTouch = _pickupTargetCache.m_bAlive;
                        }
                    }

                    if (bSuccessPickup == true || bTouch == true)
                    {
                        doTouchMonster(_pickupTargetCache, pos);
                    }
                }
            }
        }

        // チュートリアル操作の場合は、ゲーム能力を無効化し直す
        if (bSuccessPickup == true && _bTutorialPickup == true)
        {
            m_bTutorialPickup = false;
            EventScriptManager.getInstance().wakeup(null);
        }

        if (bTouch == true && _bTutorialTarget == true)
        {
            m_bTutorialTarget = false;
            EventScriptManager.getInstance().wakeup(null);
        }

        return bSuccessPickup;
    }

    /// <summary>
    /// Only a monster with condition 5 is tested. A roll below 20 lets the pickup through and
    /// removes the condition; otherwise the monster enters drag-failed state. Any other monster
    /// keeps the incoming result.
    /// </summary>
    protected virtual bool _touchSleep(bool bSuccessPickup)
    {
        // 眠らせている相手なら判定をしてやる
        if (_pickupTargetCache.isCondition(5) == true)
        {
            // 20%の確率で起きてくれる
            int rand = ZnRandom.globalInstance().getRange16(0, 99);
            bSuccessPickup = (rand < 20);

            if (bSuccessPickup == true)
            {
                // 起きたら眠っているフラグを落とす。
                _pickupTargetCache.removeCondition(5);
            }
            else
            {
                // 起きない場合は、ドラッグフェールのパターン
                _pickupTargetCache.startDragFailed();
            }
        }

        return bSuccessPickup;
    }

    /// <summary>
    /// Points the status panel at the cached hovered monster and tries to drag it.
    /// </summary>
    protected virtual void doTouchMonster(BattleMonster bm, AsPoint pos)
    {
        // ステータスをドラッグしているものに変更
        _monStatus.setMonster(_pickupTargetCache);

        // ドラッグ開始
        _startDrag(_pickupTargetCache, pos);
    }

    /// <summary>
    /// Releasing the pointer always ends any drag.
    /// </summary>
    public void mouseUp(AsPoint pos)
    {
        endDrag();
    }

    /// <summary>
    /// On success it starts the drag and records the grab offset. Example: monster at (500, 300)
    /// and pointer at (520, 310) give an offset of (-20, -10). A monster that refuses the drag
    /// toggles the target mark if it is an enemy.
    /// </summary>
    protected virtual void _startDrag(BattleMonster monster, AsPoint pos)
    {
        if (monster.startDrag() == true)
        {
            _pickupMonster = monster;
            _monStatus.setMonster(_pickupMonster);
            _monStatus.m_bDrag = true;

            // ポインターとドラッグ対象の位置で距離を保つ
            AsPoint monPos = _pickupMonster.m_globalPos;
            _pickupDiffPos.x = monPos.x - pos.x;
            _pickupDiffPos.y = monPos.y - pos.y;
            _pickupMonster.m_dragTargetPos = new AsPoint(pos.x + _pickupDiffPos.x, pos.y + _pickupDiffPos.y);

            TargetCursor.getInstance().setPickupObject(_pickupMonster, 0, true);

            // Successful drags are counted for the results screen.
            _battleParam.m_resultParam.m_catchCount++;

            dispatchEvent(new AppEvent("APPEVENT_DRAG_START", _pickupMonster));  // チュートリアルで使う
        }
        else
        {   // ドラッグ失敗した場合 敵の場合はターゲットにする。
            if (monster.m_bDivEnemy)
            {
                // Tapping the current target clears it; tapping another enemy makes that one the
                // target.
                setTarget(monster.m_uniqId, !(monster.m_uniqId == _targetMonsId));
            }
        }
    }

    /// <summary>
    /// Turning on sets the id. Turning off clears it only if id is the current target. Enemy
    /// markers and the AI target of every division 0 monster are then brought into line.
    /// </summary>
    public virtual void setTarget(int id,bool bOn)
    {
        if (bOn)
        {
            _targetMonsId = id;
        }
        else
        {
            _targetMonsId = _targetMonsId == id ? -1 : _targetMonsId;
        }

        ArrayList aMons = getCreatures(1);

        foreach (BattleMonster _mons in aMons)
        {
            _mons.setTargetMarker(_mons.m_uniqId == _targetMonsId);
        }

        aMons = getCreatures(0);

        foreach (BattleMonster _mons in aMons)
        {
            if (_targetMonsId != -1)
            {
                _mons.m_aiProf.setTargetId(_targetMonsId);
            }
            else
            {
                _mons.m_aiProf.resetTargetId();
            }
        }
    }

    /// <summary>
    /// Drops the dragged monster. It announces the end, limits its formation x to 850, sends it
    /// back to its slot with a landing callback and clears cursor and status drag state.
    /// </summary>
    public void endDrag()
    {
        if (_pickupMonster != null)
        {
            //着地通知ドラッグ解除時通知 モーション解除に利用
            dispatchEvent(new AppEvent("APPEVENT_DRAG_END", null));

            // 隙間無くす
            if (_pickupMonster.m_formationPos.x > 850f)
            {
                _pickupMonster.m_formationPos.x = 850f;
            }

            // 配置予定にに移動開始
            _pickupMonster.endDrag(endLnading);

            _monStatus.m_bDrag = false;
            
            TargetCursor.getInstance().setPickupObject(null, 0, true);

            _pickupMonster = null;
        }
    }

    /// <summary>
    /// Called by the monster when it lands, and re-dispatched as a battle event from this manager.
    /// </summary>
    protected void endLnading()
    {
        dispatchEvent(new AppEvent("BATEVENT_MONSTER_LANDING_END", null));
    }

    /// <summary>
    /// Pickup also needs no pause and cursor 0 to be visible.
    /// </summary>
    protected virtual bool _isPickupEnable()
    {
        return _bPickup && _pauseCount == 0 &&
            TargetCursor.getInstance().getCharCursorVisible(0);
    }

    /// <summary>
    /// Runs only when no drag is active. It finds the monster under the cursor, updates selection
    /// flags on player monsters, falls back to enemies when nothing is found, updates the status
    /// panel and points the cursor at the target.
    /// </summary>
    protected void _controlPickupTarget()
    {
        AsPoint pos = TargetCursor.getInstance().m_cursorPos;

        if (_pickupMonster == null)
        {
            BattleMonster target = null;

            bool enablePickup = _isPickupEnable();
            if (enablePickup)
            {
                // The first search checks own monsters that accept the pointer, with the current
                // target favoured and homete-ready monsters strongly favoured.
                target = searchMouseOnMonster(pos, _pickupTargetCache, true, false, false, true);
            }

            // キャッシュ変更時は、お疲れさんリリース
            if (_pickupTargetCache != target)
            {
                // Only player-side monsters use the selected flag; enemies held in the cache are
                // never marked.
                if (_pickupTargetCache != null && _pickupTargetCache.m_bDivPlayer == true)
                {
                    _pickupTargetCache.m_bSelected = false;

                }

                _pickupTargetCache = target;
                if (_pickupTargetCache != null && _pickupTargetCache.m_bDivPlayer == true)
                {
                    _pickupTargetCache.m_bSelected = true;

                }
            }

            // 見つからなかったら他モンスターを判定する
            if (enablePickup && _pickupTargetCache == null && !_bGlobalMonsterPickup)
            {
                // The enemy fallback runs only when no own monster was found; enemies showing an
                // encounter name are skipped.
                target = searchMouseOnMonster(pos, _pickupTargetCache, true, false, true, false);
                if (target != null)
                {
                    // 喧嘩が発生している敵は除外
                    if (target.m_bDispEncountName == true)
                    {
                        target = null;
                    }

                    if (_pickupTargetCache != target)
                    {
                        _pickupTargetCache = target;
                    }
                }
            }

            // The status panel is changed only when the monster under the pointer changes.
            if (_nowOnMons != target)
            {
                _monStatus.setMonster(target);
            }
            _nowOnMons = target;

            // ドラッグしていない時のみカーソルを対象に合わせる
            if (_monStatus.m_bDrag == false)
            {
                if (_pickupTargetCache != null)
                {
                    TargetCursor.getInstance().addPointedPos(this, 0, _pickupTargetCache.m_collisionGlobalPos, 0);
                    _bTargetCursorSelect = true;
                }
                else if (_bTargetCursorSelect == true)
                {
                    TargetCursor.getInstance().removePointedPos(this, 0);
                    _bTargetCursorSelect = false;
                }
            }
            else
            {
                _bTargetCursorSelect = false;
            }
        }
    }

    /// <summary>
    /// Drops the hovered monster, its selected flag and the status panel in one step; does nothing
    /// when none is cached.
    /// </summary>
    protected void _clearPickupTarget()
    {
        if (_pickupTargetCache != null)
        {
            _pickupTargetCache.m_bSelected = false;

            _pickupTargetCache = null;
            _monStatus.setMonster(null);
        }
    }

    /// <summary>モンスターを検索する</summary>
    /// <param name="pos">マウス座標（グローバル）</param>
    /// <returns>ピックアップ対象</returns>
    public BattleMonster searchMouseOnMonster(AsPoint pos, BattleMonster casheMons, bool bMustDraggable, bool bIgnoreCollision = false, bool bEnemy = false, bool bHavePriorityHomete = false)
    {
        // Division 0 is searched for own monsters and division 1 for enemies; global pickup
        // searches both.
        BattleMonster hitMonster = null;
        ArrayList aMons = new ArrayList();

        // 自分目標両方から探してから距離で判定
        if (bEnemy == false || _bGlobalMonsterPickup)
        {
            aMons.AddRange(_aaMonsters[0] as ArrayList);
        }

        if (bEnemy == true || _bGlobalMonsterPickup)
        {
            aMons.AddRange(_aaMonsters[1] as ArrayList);
        }

        hitMonster = _searchMouseOnMonsterDistance(aMons, casheMons, bMustDraggable, bIgnoreCollision, bHavePriorityHomete, pos, 0f);

        return hitMonster;
    }

    protected virtual void _squeezeMyMons(ref ArrayList aMons)
    {
    }

    /// <summary>マウスに一番近いヒットしたモンスターを返すように直した奴。
    /// モンスター候補の限定は外から限定して望む
    /// </summary>
    protected BattleMonster _searchMouseOnMonsterDistance(ArrayList aMons, BattleMonster casheMons, bool bMustDraggable, bool bIgnoreCollision, bool bHavePriorityHomete, AsPoint pos, float assistLen)
    {
        // Returns the hit monster nearest the pointer. The current target's distance is cut to 75%
        // and, when asked, a monster accepting evaluation is cut to 10%. Example: a current target
        // at 40 counts as 30 and wins over another monster at 35.
        BattleMonster hitMons = null;

        float distance = float.MaxValue;

        // 被りの時は歴史タップ優先なので、距離を調整
        foreach (BattleMonster monster in aMons)
        {
            if (bMustDraggable == true)
            {
                // With bMustDraggable, monsters whose m_bMouseOn is false are skipped before the
                // hit test.
                if (monster.m_bMouseOn == false) continue;
            }

            if (monster.isHitGlobalPos(pos, bIgnoreCollision, assistLen))
            {
                AsPoint tmpPos = pos.subtract(monster.m_collisionGlobalPos);

                // 先行タップ時被り発生を回避
                float tempDistance = tmpPos.length;

                if (monster == casheMons)
                {
                    tempDistance *= 0.75f;
                }

                // 優先度
                if (bHavePriorityHomete && monster.m_bAcceptEvaluate)
                {
                    tempDistance *= 0.1f;
                }

                if (distance > tempDistance)
                {
                    distance = tempDistance;
                    hitMons = monster;
                }
            }
        }

        return hitMons;
    }

    /// <summary>
    /// Re-sends each forwarded creature event as a new BattleEvent with the same type and
    /// parameters, so listeners only need to watch this manager.
    /// </summary>
    protected void _cbEvents(CEvent cevent)
    {
        BattleEvent be = cevent as BattleEvent;
        dispatchEvent(new BattleEvent(be.type, be.param, be.paramSub));
    }

    /// <summary>AI終了待ち処理</summary>
    protected virtual void _adjustDelay()
    {
        // In battle, finds live, active, undragged monsters that are idle or pre-chanting. If the
        // first one after sorting is over its threshold, every eligible monster's delay is lowered
        // by the same amount. Example: threshold 10 and delay 25 lower all of them by 15.
        if (_mode == MODE_BATTLE)
        {
            BattleMonster mons;

            // なにもしていないモンスターをリストアップ
            ArrayList actionRequestMonster = new ArrayList();
            ArrayList allMonster = new ArrayList();

            foreach (CreatureBase cre in _aCreature)
            {
                mons = cre as BattleMonster;
                if (mons != null && mons.m_bAlive == true && mons.m_bDeActive == false && mons.isDrag() == false)
                {
                    if( mons.isAction() == false || 
                        ( mons.m_actionMonsterSkill != null && mons.m_actionMonsterSkill.isPreChant()) ) // 詠唱中は行動中だが、スピードはあげません。やりずらいので・・・
                    {
                        actionRequestMonster.Add(mons);
                    }

                    allMonster.Add(mons);
                }
            }

            AScomp.sort(actionRequestMonster, (a, b) =>
            {
                BattleMonster monsA = a as BattleMonster;
                BattleMonster monsB = b as BattleMonster;

                return monsA.m_aiProf.m_delayCount > monsB.m_aiProf.m_delayCount;
            });

            if (actionRequestMonster.Count > 0)
            {
                mons = actionRequestMonster[0] as BattleMonster;

                // ディレイ調整
                float delayMin = (mons.m_aiProf.m_aiMode == 0) ? (Config.MONSTER_DELAY_MIN_WAIT) : (Config.MONSTER_DELAY_MAX_WAIT);
                float nowDelayCount = mons.m_aiProf.m_delayCount;
                if (nowDelayCount > delayMin)
                {
                    _adjustDelayMonster(allMonster, (delayMin - nowDelayCount));
                }
            }
        }
    }

    /// <summary>
    /// Adds the same amount to every listed monster's delay count; a negative amount shortens
    /// waits.
    /// </summary>
    private void _adjustDelayMonster(ArrayList aMonster, float adjustSpeed)
    {
        foreach (BattleMonster mons in aMonster)
        {
            mons.m_aiProf.addDelayCount(adjustSpeed);
        }
    }

    /// <summary>集合時の待機を撤廃
    /// 今誰か動いたら、集合していた奴らも動く仕様にする。
    /// </summary>
    public void delayZero(BattleMonster zeroMonster)
    {
        // Every other live, active, undragged monster has its action delay cut.
        foreach (CreatureBase cre in _aCreature)
        {
            BattleMonster mons = cre as BattleMonster;
            if (zeroMonster != mons && mons != null && mons.m_bAlive == true && mons.m_bDeActive == false && mons.isDrag() == false)
            {
                mons.decActionDelay();
            }
        }
    }

    /// <summary>
    /// Queue of monsters with a skill in progress; isTopSkill reads it in order.
    /// </summary>
    public void addSkillArray(BattleMonster monster)
    {
        _aSkillMonster.Add(monster);
    }

    public void removeSkillArray(BattleMonster monster)
    {
        // Removing a finished skill lets the other monsters act sooner, except while the manager
        // is being released.
        _aSkillMonster.Remove(monster);

        // キャストオフ
        if (_bRelease == false)
        {
            delayZero(monster);
        }
    }

    /// <summary>
    /// Drops finished entries from the head of the queue. Returns true if the queue is empty or the
    /// monster is the first one still pre-chanting.
    /// </summary>
    public virtual bool isTopSkill(BattleMonster monster)
    {
        while( _aSkillMonster.Count > 0 )
        {
            BattleMonster act = _aSkillMonster[0] as BattleMonster;
            if (act.m_actionMonsterSkill.isPreChant() == false)
            {
                _aSkillMonster.Remove(act);
            }
            else
            {
                return (_aSkillMonster[0] == monster);
            }
        }

        return true;
    }

    /// <summary>
    /// Finds the lowest delay among the other eligible monsters, capped at MONSTER_DELAY_MIN_WAIT.
    /// If it is below that, every one of them is raised by the gap. Example: minimum wait 10 and
    /// lowest delay 4 add 6 to all.
    /// </summary>
    public void preChant(BattleMonster chantMonster)
    {
        // 下位ディレイモンスタースピード調整
        float nowDelayCount = Config.MONSTER_DELAY_MIN_WAIT;

        ArrayList allMonster = new ArrayList();
        foreach( CreatureBase cre in _aCreature )
        {
            BattleMonster mons = cre as BattleMonster;
            if (chantMonster != mons && mons != null && mons.m_bAlive == true && mons.m_bDeActive == false && mons.isDrag() == false)
            {
                allMonster.Add(mons);

                if( nowDelayCount > mons.m_aiProf.m_delayCount )
                {
                    nowDelayCount = mons.m_aiProf.m_delayCount;
                }
            }
        }

        if( nowDelayCount < Config.MONSTER_DELAY_MIN_WAIT )
        {
            _adjustDelayMonster(allMonster, (Config.MONSTER_DELAY_MIN_WAIT - nowDelayCount));
        }
    }

    /// <summary>
    /// Adds 2 to the delay of every other BattleMonster, live or not, so the given monster
    /// effectively acts again first.
    /// </summary>
    public void execDouble(int monsId)
    {
        ArrayList allMonster = new ArrayList();
        foreach (CreatureBase cre in _aCreature)
        {
            BattleMonster mons = cre as BattleMonster;
            if (mons != null && mons.m_uniqId != monsId )
            {
                allMonster.Add(mons);
            }
        }

        _adjustDelayMonster(allMonster, 2.0f);
    }

    #region モンスター間の衝突判定
    /// <summary>モンスターに衝突判定を作成する</summary>
    protected virtual Hashtable _createMonsterCollision()
    {
        // Builds collision data only for monsters with collision enabled: the collision rect in
        // game-sprite space plus a circle at the global position. Every monster's collision list
        // is cleared first.
        pumpkin.display.Sprite parent = _battleParam.m_sprGame;

        Hashtable htMons = new Hashtable();

        foreach (BattleMonster mons in _oMonster.Values)
        {
            mons.clearCollisionList();

            if (mons.m_bCollisionEnable)
            {
                htMons[mons.m_uniqId] = new MonsterCollisionHitParam(ZnUtils.globalToLocalRect(mons.m_collisionGlobalRect, parent));

                (htMons[mons.m_profMons.m_uniqId] as MonsterCollisionHitParam).
                    setCollision(mons.m_globalPos.x, mons.m_globalPos.y, mons.m_collisionSize);
            }
        }

        return htMons;
    }

    /// <summary>
    /// 攻撃タイミングによるモンスターの影設定
    /// </summary>
    protected void _controlMonsterCollisionFixShadow()
    {
        if (_bCollision)
        {
            // Tests each ordered pair of monsters and adds rebound accelerations for overlaps;
            // monsters touching several others have their push averaged afterward.
            Hashtable htMons = _createMonsterCollision();

            float HIT_RATIO = 0.9f;// 最終補正

            foreach (BattleMonster mons in _oMonster.Values)
            {
                MonsterCollisionHitParam hmons = htMons[ mons.m_uniqId ] as MonsterCollisionHitParam;
                if (hmons == null) continue;

                foreach (BattleMonster mons2 in _oMonster.Values)
                {
                    if (mons == mons2) continue;

                    MonsterCollisionHitParam hmons2 = htMons[mons2.m_uniqId] as MonsterCollisionHitParam;
                    if (hmons2 == null) continue;

                    // 反発率
                    float reboundRatio = (mons.m_division == mons2.m_division) ? 1.0f : 1.1f;

                    AsPoint len = hmons.m_pos.subtract(hmons2.m_pos);
                    float dist = len.length;

                    // 衝突距離
                    float distMin = (hmons.m_size + hmons2.m_size) * HIT_RATIO;

                    // 両方もしくは一方が地上にいる場合のみ衝突判定を行う
                    if (mons.m_bTacticalSky && mons2.m_bTacticalSky)
                    {
                        continue;
                    }

                    if ((!mons.m_bTacticalSky && !mons2.m_bTacticalSky))
                    {
                        // PLAYER2 monsters react only to monsters on their left (len.x > 0) and
                        // PLAYER monsters only to those at or to their right. Each side therefore
                        // handles a same-side pair from one end only.
                        switch (mons.m_division)
                        {
                            case MonsterCommon.DIVISION_PLAYER2:
                                if (len.x <= 0) continue;
                                break;

                            case MonsterCommon.DIVISION_PLAYER:
                                if (len.x > 0) continue;
                                break;
                        }

                        // Dividing by 0.5 doubles the vertical gap, so depth counts twice.
                        // Example: dx 30, dy 20 gives a distance of 50, not about 36.
                        len.y /= 0.5f;
                        dist = len.length;

                        if (dist < distMin)
                        {
                            // 接触数
                            hmons.m_touchNum++;
                            hmons2.m_touchNum++;

                            // 衝突リストに登録
                            mons.addCollisionList(mons2);
                            mons2.addCollisionList(mons);

                            // 制動力を計算する
                            float power = 1.0f - (dist / distMin);
                            power = power * (distMin - dist) * reboundRatio;

                            len.normalize(power);

                            // For an exact overlap the direction is random in [-1, 1] on each
                            // axis, replacing the scaled vector.
                            if (dist == 0)
                            {   // 完全に重なった場合
                                len.x = (UnityEngine.Random.value * 2) - 1;
                                len.y = (UnityEngine.Random.value * 2) - 1;
                            }

                            // 同陣営の衝突の場合は吹き飛ばす・重なったままにする
                            // 対人の場合は押し合いにする
                            if (mons.m_division == mons2.m_division)
                            {
                                // Allies in PvP: the first monster takes double the x push and the
                                // second none. Outside PvP both take equal and opposite pushes.
                                float repulsiveRatio = _battleParam.m_bPvp ? 2.0f : 1.0f ;
                                float passageRatio = _battleParam.m_bPvp ? 0 : 1.0f;

                                mons.m_reboundAccel = mons.m_reboundAccel.add(new AsPoint(len.x * repulsiveRatio, len.y));
                                mons2.m_reboundAccel = mons2.m_reboundAccel.subtract(new AsPoint(len.x * passageRatio, len.y));
                            }
                            else
                            {
                                mons.m_reboundAccel  = mons.m_reboundAccel.add(len);
                                mons2.m_reboundAccel = mons2.m_reboundAccel.subtract(len);
                            }
                        }
                    }
                }
            }

            // 複数接触時は反発を平均化
            foreach (BattleMonster mons in _oMonster.Values)
            {
                MonsterCollisionHitParam hmons = htMons[ mons.m_uniqId ] as MonsterCollisionHitParam;
                if (hmons == null) continue;

                // A monster touched more than once has its total push divided by the touch count.
                // Example: 3 touches summing to length 30 leave 10.
                if (hmons.m_touchNum > 1)
                {
                    mons.m_reboundAccel.normalize(mons.m_reboundAccel.length / hmons.m_touchNum);
                }
            }
        }
    }
    #endregion

    #region アロー表示系

    /// <summary>超ハードはHP赤以下を一度に全て表示させるやり方に変更したのでpublicです。</summary>
    public void visibleArrowPinchMonster(int numPinch)
    {
        // Shows the arrow on every live division 0 monster whose HP caution level is at least
        // numPinch; others are left as they are.
        ArrayList aMons1 = getCreatures(0);
        foreach (BattleMonster monster in aMons1)
        {
            if (monster.m_bAlive == false) continue;

            if (monster.calcHpCautition() >= numPinch)
            {
                monster.setTutorialArrow(true, string.Empty);
            }
        }
    }

    /// <summary>
    /// Hides arrows on every registered monster.
    /// </summary>
    public void invisibleArrowAllMonster()
    {
        foreach (BattleMonster mons in _oMonster.Values)
        {
            mons.setTutorialArrow(false, string.Empty);
        }
    }


    /// <summary>
    /// Highest HP caution level among live division 0 monsters, or 0 when none is alive.
    /// </summary>
    public int getAllMonsterMaxHpc()
    {
        int ret = 0;

        ArrayList monsters = getCreatures(0);
        foreach (BattleMonster monster in monsters)
        {
            if (monster.m_bAlive == false) continue;

            int temp = monster.calcHpCautition();
            if (ret < temp)
            {
                ret = temp;
            }
        }

        return ret;
    }

    #endregion

    /// <summary>
    /// Builds a name from the species of the first profile, or of titleMonsId, with spaces removed.
    /// A suffix marks mixed species, another marks several of one species, and a single monster
    /// gets none. titleMonsId must be in the list, and empty input returns an empty string.
    /// </summary>
    public string decideEncountName(ArrayList aProfMons, int titleMonsId = -1)
    {
        if (aProfMons == null || aProfMons.Count == 0) { return string.Empty; }

        string baseName;

        int baseId = -1;
        bool isDifferentSpecies = false;

        ProfileMonster baseMons = null;

        // 指定がない場合
        if (titleMonsId == -1)
        {
            baseMons = aProfMons[0] as ProfileMonster;
        }
        else
        {
            // 指定ありの場合
            foreach (ProfileMonster monsters in aProfMons)
            {
                if (monsters.m_uniqId == titleMonsId)
                {
                    baseMons = monsters;
                    break;
                }
            }
        }

        baseName = baseMons.m_profSpecies.m_name;
        baseId = baseMons.m_speciesId;

        foreach (ProfileMonster profMons in aProfMons)
        {
            if (baseId != profMons.m_speciesId)
            {
                isDifferentSpecies = true;
            }
        }

        MessageManager mm = MessageManager.getInstance();

        baseName = AScomp.replace(baseName, " ", string.Empty);  // 空白を除去

        if (isDifferentSpecies == true)
        {
            baseName += mm.getMessage(443);   // 喧嘩中の文字付加
        }
        else if (aProfMons.Count > 1)
        {
            baseName += mm.getMessage(442);   // 複数匹_討伐文字付加
        }

        return baseName;
    }

    /// <summary>
    /// Pulls the profile from each kill record, in record order.
    /// </summary>
    public ArrayList monsKillInfoEncod(ArrayList aKillInfo)
    {
        ArrayList profMonsArray = new ArrayList();
        foreach (BjMonsKillInfo infoMons in aKillInfo)
        {
            profMonsArray.Add(infoMons.m_profMons);
        }

        return profMonsArray;
    }

    /// <summary>
    /// Refreshes skill status offsets on live, non-excluded monsters of divisions 0 and 1; called
    /// after each new monster is created.
    /// </summary>
    public void updateSkillStatusOffset()
    {
        ArrayList creature = getAliveMonsters(0).Clone() as ArrayList;
        creature.AddRange(getAliveMonsters(1));
        foreach (BattleMonster monster in creature)
        {
            monster.updateSkillStatusOffset();
        }
    }
}
