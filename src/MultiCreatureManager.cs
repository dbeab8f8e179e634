/*
 * Runs the networked side of a battle on top of CreatureManager. Orders from the network are
 * queued with addOrderRequest and drained once per frame by _actionMonster. Each order then passes
 * through _orderAction to a handler that applies it to the monster named by the order's unique id.
 * Decisions made here flow the other way: AI results become input objects queued with addInput,
 * and the send methods build commands and pass them to the MultiNetworkManager singleton. The
 * manager remembers the division-0 monster owned by the local player; that monster may be dragged
 * locally, while other monsters follow pickup orders. Host and non-host peers differ: several
 * handlers apply effects only when m_bHost is false, while the verify callback fires only on the
 * host.
 */
using pumpkin.display;
using pumpkin.events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//----------------------------------------------------------------
//! @brief		Multi クリーチャー管理
//! @attention	FunctionName = ã‚¢ã‚¯ã‚¿ãƒ¼ç®¡ç†
//! @attention	  'm_' = メンãƒãƒ¼å¤‰æ•°ã€€ã€€'_' = プライベート関数ã€€ã€€'x' = ä¸€æ™‚çš„ãªå¤‰æ•°ã€€ã€€'p' = 外部引数
//----------------------------------------------------------------
public class MultiCreatureManager : CreatureManager
{
	/// <summary>
	/// Orders wait here in arrival order. _orderRequest empties the queue at the start of each
	/// _actionMonster call, so an order added between frames takes effect on the next call, before
	/// any monster is updated.
	/// </summary>
	Queue<MultiOrderBase> _aOrderRequest;
	/// <summary>
	/// Holds inputs added by addInput and _addEnemyInput, read back first in, first out by
	/// getInput. Queue.Dequeue throws InvalidOperationException on an empty queue, so readers check
	/// getInputCount first.
	/// </summary>
	Queue<MultiMonsterInputBase> _aInput;
	/// <summary>
	/// The local player's monster, set at most once by _createMonster. isMyMonster checks it for
	/// null, but setTarget and getTarget dereference it directly, so they need it to be set.
	/// </summary>
	MultiBattleMonster _myMons;
	/// <summary>
	/// Set true by initialize and set false as soon as _orderRequest has handled the first order of
	/// the battle.
	/// </summary>
	protected bool _bFirstOrder;
	/// <summary>
	/// Verify orders stocked by _orderVerify. _slaveActionEndVerify replaces this list with a new
	/// one holding only the verifies that are not yet finished.
	/// </summary>
	List<MultiOrderVerify> _aVerify;

    //----------------------------------------------------------------
    //! @brief 初期化
    //----------------------------------------------------------------
    public MultiCreatureManager(BattleParam param, AIScriptManager aism)
        : base(param)
    { 
		//--------------------------------
		_aOrderRequest = new Queue<MultiOrderBase>();
		_aInput = new Queue<MultiMonsterInputBase>();
		_aVerify = new List<MultiOrderVerify>();
		// The player input list is created here so that initialize and clearBattle can call Clear
		// on it without a null check.
		_aPlayerInputStack = new List<MultiMonsterInputBase>();
        m_aiScriptManager = aism;
    }

    //----------------------------------------------------------------
    //! @brief 解放処ç†
    //----------------------------------------------------------------
    public override void release()
    {
        // The base release runs first. After that, the local monster, the AI script manager and
        // all ten callback slots are set to null, so the manager holds no further references to
        // them.
        base.release();
		
		//--------------------------------
		_myMons = null;
        m_aiScriptManager = null;
		
		//--------------------------------
		_cbMultiBattleStart = null;
		_cbMultiMonsterDead = null;
		_cbMultiMonsterRevived = null;
		_cbMultiOutsideDamage = null;
		_cbTouchMonster = null;
        _cbMultiPossibleAction = null;
        _cbMultiConditionUpdate = null;
        _cbMultiSkillDecide = null;
        _cbMultiSkillUse = null;
        _cbMultiVerify = null;
    }
	
	/// <summary>
	/// The callback slots below are plain get/set pairs. Within this class only _cbMultiVerify (in
	/// actionEndVerify) and _cbTouchMonster (in mouseDown) are invoked; the rest are only stored
	/// here and cleared in release.
	/// </summary>
	MultiBattleMonster.callbackBattleStart  _cbMultiBattleStart;
	public MultiBattleMonster.callbackBattleStart m_cbMultiBattleStart { get { return _cbMultiBattleStart; } set { _cbMultiBattleStart = value; } }
	
	MultiBattleMonster.callbackDead         _cbMultiMonsterDead;
	public MultiBattleMonster.callbackDead m_cbMultiMonsterDead { get { return _cbMultiMonsterDead; } set { _cbMultiMonsterDead = value; } }

	MultiBattleMonster.callbackRevived      _cbMultiMonsterRevived;
	public MultiBattleMonster.callbackRevived m_cbMultiMonsterRevived { get { return _cbMultiMonsterRevived; } set { _cbMultiMonsterRevived = value; } }
	
	MultiBattleMonster.callbackOutsideDamage	_cbMultiOutsideDamage;
	public MultiBattleMonster.callbackOutsideDamage m_cbMultiOutsideDamage { get { return _cbMultiOutsideDamage; } set { _cbMultiOutsideDamage = value; } }

    MultiBattleMonster.callbackPossibleAction _cbMultiPossibleAction;
    public MultiBattleMonster.callbackPossibleAction m_cbMultiPossibleAction { get { return _cbMultiPossibleAction; } set { _cbMultiPossibleAction = value; } }

    MultiBattleMonster.callbackConditionUpdate _cbMultiConditionUpdate;
    public MultiBattleMonster.callbackConditionUpdate m_cbMultiConditionUpdate { get { return _cbMultiConditionUpdate; } set { _cbMultiConditionUpdate = value; } }

    MultiBattleMonster.callbackMonsterVerify _cbMultiVerify;
    public MultiBattleMonster.callbackMonsterVerify m_cbMultiVerify { get { return _cbMultiVerify; } set { _cbMultiVerify = value; } }

    MultiBattleMonster.callbackMonsterSkillUse _cbMultiSkillUse;
    public MultiBattleMonster.callbackMonsterSkillUse m_cbMultiSkillUse { get { return _cbMultiSkillUse; } set { _cbMultiSkillUse = value; } }

    MultiBattleMonster.callbackMonsterSkillDecide _cbMultiSkillDecide;
    public MultiBattleMonster.callbackMonsterSkillDecide m_cbMultiSkillDecide { get { return _cbMultiSkillDecide; } set { _cbMultiSkillDecide = value; } }

    /// <summary>
    /// The list is owned by the manager but can be swapped through the setter. initialize and
    /// clearBattle empty whichever list is current at that moment.
    /// </summary>
    List<MultiMonsterInputBase> _aPlayerInputStack;
    public List<MultiMonsterInputBase> m_aPlayerInputStack { get { return _aPlayerInputStack; } set { _aPlayerInputStack = value; } }
	
	public AIScriptManager	m_aiScriptManager	{ get; private set; }
    /// <summary>
    /// Downcasts the base AI manager with as, so the result is null when the base holds another
    /// type. aiAction calls control on it and relies on it being a MultiAIManager.
    /// </summary>
    public MultiAIManager m_multiAIManager { get { return _aiManager as MultiAIManager; } }
	
	MultiBattleMonster.callbackMonsterTouch _cbTouchMonster;
	public MultiBattleMonster.callbackMonsterTouch m_cbTouchMonster { get { return _cbTouchMonster; } set { _cbTouchMonster = value; } }
	
	/// <summary>
	/// When true, doTouchMonster still shows the touched monster's status but does not start a
	/// drag, even on the local monster.
	/// </summary>
	public bool m_bInvalidDragMonster { get; set; }

    /// <summary>
    /// Downcasts the base battle parameters with as. _orderPickup reads m_bParadeEnd through this
    /// property.
    /// </summary>
    public MultiBattleParam m_multiBattleParam { get { return _battleParam as MultiBattleParam; } }

    //----------------------------------------------------------------
    //! @brief 戦闘開始
    //----------------------------------------------------------------
    public override void initialize(CreatureManager.CallbackFunc cbBattleStart, CreatureManager.EndCallbackFunc cbBattleEnd)
    {
        // The base initialization runs first. The queues are then emptied, so orders or inputs
        // left over from an earlier battle never reach the new one.
        base.initialize(cbBattleStart, cbBattleEnd);
        _aOrderRequest.Clear();
        _aInput.Clear();
        _aPlayerInputStack.Clear();
        _bFirstOrder = true;
    }

    //----------------------------------------------------------------
    //! @brief 戦闘終了処ç†(タイムアップ等)
    //----------------------------------------------------------------
    public void clearBattle()
    {
        // Discards everything queued. Then, for each alive division-0 monster, input is re-enabled
        // and stocked commands are reset, so nothing pending carries past an early end of the
        // battle.
        _aPlayerInputStack.Clear();
        _aOrderRequest.Clear();
        _aInput.Clear();
        foreach (MultiBattleMonster multimons in getAliveMonsters(0))
        {
            multimons.m_bEnableInput = true;
            multimons.resetStockCommand();
        }
    }

    //----------------------------------------------------------------
    //! @brief 表示開始からのディレイ時間を調整する
    //! @param progressSec 表示開始からã®çµŒéŽç§’æ•°
    //----------------------------------------------------------------
    public void calculateDelay(float progressSec)
    {
        // A zero or negative elapsed time leaves every creature's delay unchanged. A positive
        // value is passed to every creature in _aCreature.
        if (progressSec <= 0)
        {
            return;
        }
        foreach (CreatureBase creature in _aCreature)
        {
            creature.calculateDelay(progressSec);
        }
    }

    //----------------------------------------------------------------
    //! @brief 停止判定
    //----------------------------------------------------------------
    public bool isPause()
    {
        // Any nonzero pause count counts as paused, negative values included. isStop gives the
        // same answer.
        if (_pauseCount != 0)
        {
            return true;
        }
        return false;
    }

    //----------------------------------------------------------------
    //! アクション管ç†(最大モンスター人数ã«å¿œã˜ã¦æ›´æ–°)
    //! @param monsMax モンスター最大人数(スコア&ゲームオーバー判定用)
    //----------------------------------------------------------------
    protected override void _actionMonster(int monsMax)
    {
        // カウンター更新
        MultiNetworkManager.getInstance().updateCount();
        // 命令要求処ç†
        _orderRequest();
        // マルãƒã‚¿ãƒ¼ã‚²ãƒƒãƒˆã®æ­»äº¡ã€‚ã¾ãŸã¯ã€çœ ã‚Šã®å ´åˆã¯ã‚¹ãƒˆãƒƒã‚¯ã—ã¦ã„ã‚‹ç™ºå‹•。意味無ã„ï¼Ÿ
        foreach (MultiBattleMonster multimons in getMonsterList())
        {
            // Orders were drained just before this loop, so these checks see the state those
            // orders set. A dead or swooning monster loses its stock when it holds any stocked
            // command, or when its delay is off its maximum. Example: a maximum of 100 and a
            // current delay of 40 trigger a reset even with no stock.
            if (!multimons.m_bAlive || multimons.m_conditionManager.m_bSwoon)
            {
                if (multimons.m_multiProf.m_stockCommand > 0 || multimons.m_multiProf.getActionDelayMax() != multimons.m_multiProf.m_actionDelay)
                {
                    multimons.resetStockCommand();
                }
            }

            // 混乱の場合、1ターンä¸ã®é€£ç¶šè¡Œå‹•ã¯ã§ããªã„
            if (multimons.m_conditionManager.isMind())
            {
                // 実行中ã‹ã€æ®‹ã‚Šãƒ‡ã‚£ãƒ¬ã‚¤äºˆå‚™æ™‚間がå…é…ãªã‚‰ç™ºå‹•ã•ã›ãªã„
                if (multimons.m_multiProf.m_stockCommand > 0 || multimons.m_multiProf.m_actionDelay <= 0)
                {
                    // Here the condition is different: when isMind is true, a stocked command or a
                    // delay at or below zero causes the reset, so that pending action is dropped
                    // rather than run.
                    multimons.resetStockCommand();
                }
            }

            // ä»–プレイヤーã®æ“作
			if (	! isMyMonster(multimons.m_uniqId)) {
				// Monsters other than the local one follow the pickup state last stored by
				// _orderPickup. The local monster is dragged through doTouchMonster instead.
				switch (multimons.m_orderPickup.m_action) {
				case MultiConst.PICKUP_ACTION.RELEASE:
					// A release order ends the drag at the position carried by the order, but only
					// while a drag is actually running.
					if (multimons.isDrag()) {
						multimons.setDragEndPos(multimons.m_orderPickup.m_pos);
                        multimons.endDrag(null);
					}
					break;
				case MultiConst.PICKUP_ACTION.PICKUP:
				case MultiConst.PICKUP_ACTION.MOVE:
					// Pickup and move share one path. A draggable monster that is not yet dragging
					// gets the other player's hand and starts a drag. Every such order then moves
					// the drag target, so a run of MOVE orders only shifts the target.
					if (multimons.m_bDraggable) {
						if (	!	multimons.isDrag()) {
                            multimons.addOtherHand();
                            multimons.startDrag();
						}
						multimons.m_dragTargetPos = multimons.m_orderPickup.m_pos;
					}
					break;
				}
			}
        }

        // The base control runs last, after this frame's orders and remote drags have been
        // applied.
        _monsControl(monsMax);
    }

    //----------------------------------------------------------------
    //! @brief 命令要求処ç†
    //----------------------------------------------------------------
    protected void _orderRequest()
    {
        // Every queued order is handled in a single call, in arrival order. Count is read again on
        // each pass, so an order added while the loop runs is also handled in this call.
        while (_aOrderRequest.Count > 0)
        {
            MultiOrderBase order = _aOrderRequest.Peek();
            order = _aOrderRequest.Dequeue();
            _orderAction(order);
            _bFirstOrder = false;
        }
    }

    //----------------------------------------------------------------
    //! @brief 命令実行
    //! @param order オーダー
    //----------------------------------------------------------------
    protected void _orderAction(MultiOrderBase order)
    {
        // The monster is looked up once by the order's unique id and passed to whichever handler
        // matches. The as cast gives null for a creature that is not a MultiBattleMonster.
        MultiBattleMonster mons = getMonster(order.m_uniqueId) as MultiBattleMonster;
        // Order types with no case below match nothing and are dropped without effect.
        switch (order.m_type)
        {
        case MultiOrderBase.ORDER_TYPE.ATTACK:
            _orderAttack(order as MultiOrderAttack, mons);
			// ATTACK and SKILL_USE are the only order types that pass their frame counter to the
			// network manager's resetCounter.
			MultiNetworkManager.getInstance().resetCounter(order.m_frameCounter);
            break;
        case MultiOrderBase.ORDER_TYPE.SKILL_START:
            _orderSkillStart(order as MultiOrderSkillStart, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.SKILL_USE:
            _orderSkillUse(order as MultiOrderSkillUse, mons);
			MultiNetworkManager.getInstance().resetCounter(order.m_frameCounter);
            break;
        case MultiOrderBase.ORDER_TYPE.ESCAPE:
            _orderEscape(order as MultiOrderEscape, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.DO_NOTHING:
            _orderDoNothing(order as MultiOrderDoNothing, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.SKILL_CANCEL:
            _orderSkillCancel(order as MultiOrderSkillCancel, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.SKILL_DECIDE:
            _orderSkillDecide(order as MultiOrderSkillDecide, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.PICKUP:
            _orderPickup(order as MultiOrderPickup, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.SLIP_DAMAGE:
            _orderSlipDamage(order as MultiOrderDamage, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.ATTACK_DAMAGE:
            _orderAttackDamage(order as MultiOrderAttackDamage, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.REFLECT_EFFECT:
            _orderReflectEffect(order as MultiOrderReflectEffect, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.EFFECT_HIT:
            _orderEffectHit(order as MultiOrderEffectHit, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.EFFECT_ABSORB_MISS:
            _orderEffectAbsorbMiss(order as MultiOrderEffectAbsorbMiss, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.EFFECT_REVIVE_MISS:
            _orderEffectReviveMiss(order as MultiOrderEffectReviveMiss, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.TRAIT:
            _orderTrait(order as MultiOrderTrait, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.TRAIT_EX:
            _orderTraitEx(order as MultiOrderTraitEx, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.DEAD:
            _orderDead(order as MultiOrderDead, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.REVIVE:
            _orderRevive(order as MultiOrderRevive, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.VERIFY:
            _orderVerify(order as MultiOrderVerify, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.TENSION:
            _orderTension(order as MultiOrderTension, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.FIXED_MP:
            _orderUseMp(order as MultiOrderUseMp, mons);
            break;
        case MultiOrderBase.ORDER_TYPE.CONDITION:
            _orderCondition(order as MultiOrderCondition, mons);
            break;
        }
    }

    //----------------------------------------------------------------
    //! @brief 通信コマンド送信（アクション処ç†å®Œäº†ï¼Ägatheringコマンド。)
    //! @param actionMonster アクションã—ãŸãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼
    //! @param actionNum 送ã£ã¦ããŸãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã®ã‚¢ã‚¯ã‚·ãƒ§ãƒ³ç•ªå·
    //----------------------------------------------------------------
    public void actionEndVerify(MultiBattleMonster actionMonster, int actionNum)
    {
        // Only the host invokes the verify callback with the monster; on every other peer this
        // call does nothing.
        if (MultiNetworkManager.getInstance().m_bHost)
        {
            _cbMultiVerify(actionMonster);
        }
    }

    //----------------------------------------------------------------
    //! @brief 子機アクションæ¤œè¨¼ã‚³ãƒžãƒ³ãƒ‰
    //----------------------------------------------------------------
    private void _slaveActionEndVerify()
    {
        // Runs only on a non-host peer that has at least one stocked verify order.
        if (_aVerify.Count > 0 && !MultiNetworkManager.getInstance().m_bHost)
        {
            List<int> aActionNum = new List<int>();
            //--------------------------------
            // 命令ã®é †ç•ªãŒæ¥ã¦ã„ãªã„ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã®ã‚¢ã‚¯ã‚·ãƒ§ãƒ³ç•ªå·ã‚’リスト化
            foreach (CreatureBase creature in _aCreature)
            {
                // Only creatures of class type 2 are considered; the as cast below is applied only
                // to them.
                if (creature.m_classType != 2)
                {
                    // モンスター以外ã¯å¯¾è±¡ã«ã—ãªã„
                    continue;
                }
                
                // アクションä¸ã‹ï¼ˆå†ç”ŸãŒæ¥ã¦ã„ãªã„ã‹ï¼‰
                MultiBattleMonster mons = creature as MultiBattleMonster;
                // Collects the action numbers of monsters that are still acting. A verify whose
                // number appears in this list is treated as not yet finished.
                if (mons.isAction())
                {
                    aActionNum.Add(mons.m_actionNum);
                }
            }

            //--------------------------------
            // 命令ã®æ¤œè¨¼
            List<MultiOrderVerify> aCashe = new List<MultiOrderVerify>();
            foreach (MultiOrderVerify verify in _aVerify)
            {
                // リストã«ã‚¢ã‚¯ã‚·ãƒ§ãƒ³ç•ªå·ãŒç„¡ã‹ã£ãŸã‚‰(検証完了ã§ããŸï¼‰
                if (aActionNum.IndexOf(verify.m_actionNum) == -1)
                {
                    //----------------------------------------
                    // ã¾ãšåˆ°ç€å‰ã®ãƒ‘ãƒ©ãƒ¡ãƒ¼ã‚¿ãƒ¼ãŒæ¥ã‚‹ã®ã§ãã‚Œã‚’å—ã‘å–ã£ã¦ãŠã
                    MultiBattleMonster mons = getMonster(verify.m_uniqueId) as MultiBattleMonster;
                    // A verify whose action is no longer playing is applied to its monster here.
                    // Example: monsters acting on numbers 5 and 7 with stocked verifies 5 and 6
                    // apply verify 6 now and keep verify 5 for a later call.
                    mons.verify(verify);
                }
                else
                {
                    // 検証æœªå®Œäº†ã§æ®‹ã—ã¦ãŠã
                    aCashe.Add(verify);
                }
            }

            //--------------------------------
            // 検証æœªå®Œäº†ã®ã‚‚ã®ã ã‘ã«ã™ã‚‹
            _aVerify = aCashe;
        }
    }

    //----------------------------------------------------------------
    //! @brief
    //----------------------------------------------------------------
    private bool _isVerify(MultiOrderVerify verify)
    {
        // Returns false when any class-type-2 monster is acting on an action number lower than the
        // verify's. Example: a monster acting on 4 blocks verify 6, while one acting on 8 does
        // not. With no such monster, the result is true.
        foreach (CreatureBase creature in _aCreature)
        {
            if (creature.m_classType != 2)
            {
                continue;
            }
            MultiBattleMonster mons = creature as MultiBattleMonster;
            if (mons.isAction() && mons.m_actionNum < verify.m_actionNum)
            {
                return false;
            }
        }
        return true;
    }

    //----------------------------------------------------------------
    //! @brief 通信コマンド送信（ダメージ反映アクション &送信ï¼‰
    //! @param uniqueId 攻撃å´ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ID
    //! @param targetId å—ã‘å´ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ID
    //! @param sendParam ã¾ã¨ã‚ãŸã„パラメーター格ç´
    //! @param actionNum  送信ルームã®ã¿ã§æœ‰åŠ¹ãªã‚¢ã‚¯ã‚·ãƒ§ãƒ³ã‚«ã‚¦ãƒ³ãƒˆ
    //! @param generateMiliSec 創生時間(ミリç§)
    //----------------------------------------------------------------
    public void sendAddDamage(int uniqueId, int targetId, Hashtable sendParam, int actionNum, int generateMiliSec)
    {
        // Wraps the hit as a DAMAGE result command and sends it at once. sendMiss builds the same
        // command and differs only in the MISS result.
        MultiNetworkManager.getInstance().sendCommand(new MultiComDamage(MultiOrderAttackDamage.RESULT.DAMAGE, uniqueId, targetId, sendParam, actionNum, generateMiliSec));
    }

    //----------------------------------------------------------------
    //! @brief 通信コマンド送信（ミス反映アクション &送信ï¼‰
    //! @param uniqueId 攻撃å´ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ID
    //! @param targetId å—ã‘å´ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ID
    //! @param sendParam ã¾ã¨ã‚ãŸã„パラメーター格ç´
    //! @param actionNum  送信ルームã®ã¿ã§æœ‰åŠ¹ãªã‚¢ã‚¯ã‚·ãƒ§ãƒ³ã‚«ã‚¦ãƒ³ãƒˆ
    //! @param generateMiliSec 創生時間(ミリç§)
    //----------------------------------------------------------------
    public void sendMiss(int uniqueId, int targetId, Hashtable sendParam, int actionNum, int generateMiliSec)
    {
        MultiNetworkManager.getInstance().sendCommand(new MultiComDamage(MultiOrderAttackDamage.RESULT.MISS, uniqueId, targetId, sendParam, actionNum, generateMiliSec));
    }

    //----------------------------------------------------------------
    //! @brief 通信コマンド送信（反å°ã‚¨ãƒ•ã‚§ã‚¯ãƒˆã‚¢ã‚¯ã‚·ãƒ§ãƒ³'&送信ï¼‰
    //! @param uniqueId 攻撃å´ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ID
    //! @param targetId å—ã‘å´ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ID
    //! @param effectType エフェクトã®ã‚¿ã‚¤ãƒ—
    //! @param actionNum  送信ルームã®ã¿ã§æœ‰åŠ¹ãªã‚¢ã‚¯ã‚·ãƒ§ãƒ³ã‚«ã‚¦ãƒ³ãƒˆ
    //! @param generateMiliSec 創生時間(ミリç§)
    //----------------------------------------------------------------
    public void sendReflectEffect(int uniqueId, int targetId, int effectType, int actionNum, int generateMiliSec)
    {
        // Sends the reflect effect type together with the action number and creation time, so the
        // receiver can apply it through _orderReflectEffect.
        MultiNetworkManager.getInstance().sendCommand(new MultiComReflectEffect(uniqueId, targetId, effectType, actionNum, generateMiliSec));
    }

    //----------------------------------------------------------------
    //! @brief 通信コマンド送信（ダメージç„¡åŠ¹&送信ï¼‰
    //! @param uniqueId 攻撃å´ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ID
    //! @param targetId å—ã‘å´ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ID
    //! @param bPlaySe SEå†ç”Ÿä¸‹ã•ã„ï¼ˆtrue）
    //! @param actionNum  送信ルームã®ã¿ã§æœ‰åŠ¹ãªã‚¢ã‚¯ã‚·ãƒ§ãƒ³ã‚«ã‚¦ãƒ³ãƒˆ
    //! @param actionTime  送信ルームã®ã¿ã§æœ‰åŠ¹ãªã‚¢ã‚¯ã‚·ãƒ§ãƒ³ã‚¿ã‚¤ãƒ 
    //----------------------------------------------------------------
    public void sendAbsorbMiss(int uniqueId, int targetId, bool bPlaySe, int actionNum, int actionTime)
    {
        // Sends the absorb miss with its sound flag. The receiving side plays it through
        // _orderEffectAbsorbMiss on the attacking monster.
        MultiNetworkManager.getInstance().sendCommand(new MultiComEffectAbsorbMiss(uniqueId, targetId, bPlaySe, actionNum, actionTime));
    }

    //----------------------------------------------------------------
    //! @brief 通信コマンド送信（蘇生ç„¡åŠ¹&送信ï¼‰
    //! @param uniqueId 攻撃å´ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ID
    //! @param actionNum  送信ルームã®ã¿ã§æœ‰åŠ¹ãªã‚¢ã‚¯ã‚·ãƒ§ãƒ³ã‚«ã‚¦ãƒ³ãƒˆ
    //! @param actionTime  送信ルームã®ã¿ã§æœ‰åŠ¹ãªã‚¢ã‚¯ã‚·ãƒ§ãƒ³ã‚¿ã‚¤ãƒ 
    //----------------------------------------------------------------
    public void sendReviveMiss(int uniqueId, int actionNum, int actionTime)
    {
        // Only the monster's id, action number and time are sent; no target is involved in a
        // revive miss.
        MultiNetworkManager.getInstance().sendCommand(new MultiComEffectReviveMiss(uniqueId, actionNum, actionTime));
    }

    //----------------------------------------------------------------
    //! @brief トレイトã®é€ä¿¡
    //! @param uniqueId モンスターã®Id
    //! @param triggerMonsterId トレイトã®ãƒˆãƒªã‚¬ãƒ¼èµ·å‹•ã—ãŸãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼
    //! @param traitId   トレイトã®Id
    //! @param param   å¼•æ•°
    //----------------------------------------------------------------
    public void sendTrait(int uniqueId, int triggerMonsterId, int traitId, Hashtable param)
    {
        // With no trigger monster (id -1), the command carries action number -1 and time 0.
        // Otherwise the trigger monster's current action number and time are copied in, and
        // getMonster must be able to find it.
        int actionNum = -1;
        int actionTime = 0;
        if (triggerMonsterId != -1)
        {
            MultiBattleMonster mons = getMonster(triggerMonsterId) as MultiBattleMonster;
            actionNum = mons.m_actionNum;
            actionTime = mons.m_actionTime;
        }
        MultiNetworkManager.getInstance().sendCommand(new MultiComTraitExecute(uniqueId, actionNum, actionTime, traitId, param));
    }
	

	//----------------------------------------------------------------
	//! @brief アクション制御処ç†
	//! @param	aList	制御リスト
	//----------------------------------------------------------------
	private void _playActionControl(List<MultiOrderActionControlBase> aList)
	{
		 // Orders that no monster holds back are gathered here and then removed from aList. Orders
		 // held back by any monster through isNotPlayDamage stay in aList for a later call. This
		 // method does not play any order itself.
		 List<MultiOrderActionControlBase> aCache = new List<MultiOrderActionControlBase>();
		        
        foreach (MultiOrderActionControlBase order in aList)
        {
            bool bPlay = true;

            // 他ã®ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ãŒã‚¢ã‚¯ã‚·ãƒ§ãƒ³ä¸ã ã£ãŸã‚‰é ã‹ã£ã¦æ¬¡å›žå®Ÿè¡Œ
            foreach (CreatureBase creature in _aCreature)
            {
                if (creature.m_classType != 2)
                {
                    // モンスター以外ã¯å¯¾è±¡ã«ã—ãªã„
                    continue;
                }

                MultiBattleMonster mons = creature as MultiBattleMonster;
                // One monster holding the order back is enough, so the scan stops at the first
                // one.
                if (mons.isNotPlayDamage(order.m_actionNum, order.m_generateMiliSec))
                {
                    bPlay = false;
                    break;
                }
            }

            if (bPlay)
            {
                // 他ã®ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ãŒã‚¢ã‚¯ã‚·ãƒ§ãƒ³ä¸ã§ãªã„ã®ã§å†ç”ŸOK
                aCache.Add(order);
            }
        }

        for (int i = aCache.Count - 1; i >= 0; --i)
        {
            // å†ç”ŸOKãªã®ã§ãƒªã‚¹ãƒˆã‹ã‚‰å¤–ã™
            aList.Remove(aCache[i]);
        }
	}

    //----------------------------------------------------------------
    //! @brief ダブルアクションの開始を通知
    //! @param	mons			モンスター
    //----------------------------------------------------------------
	private void _notifyDoubleAction(MultiBattleMonster mons)
	{
		// Only a monster that carries a TraitDouble trait is notified; for any other monster this
		// does nothing.
		TraitDouble trait = mons.findTraitByClass(TraitBase.TRAIT_TYPE_DOUBLE) as TraitDouble;
		if (trait != null)
		{
			trait.notifyStartTiming(null, false);
		}
	}

	private void _setNowActionCount(MultiBattleMonster mons, int nowActionCount)
	{
		// Stores the order's count plus one. Example: a count of 0 becomes 1 and nothing more
		// happens; a count of 1 becomes 2, which passes the check below and notifies the
		// double-action trait.
		mons.m_nowActionCount = nowActionCount;
		mons.m_nowActionCount++;
        if (mons.m_nowActionCount > 1)
        {
            _notifyDoubleAction(mons);
        }
	}

	//----------------------------------------------------------------
    //! @brief 命令実行(近接攻撃)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderAttack(MultiOrderAttack order, MultiBattleMonster mons)
    {
        // A dead monster ignores the order entirely, before any action state is refreshed or
        // numbered.
        if (!mons.m_bAlive)
        {
            return;
        }

        BattleMonster.REQUEST_ACTION action = BattleMonster.REQUEST_ACTION.ATTACK;
        mons.refreshAction();
        _setNowActionCount(mons, order.m_nowActionCount);
        mons.setActionNum(order.m_actionNum);
        // Remote takes priority over bad temper when both flags are set. With neither flag set,
        // the plain ATTACK request stays.
        if (order.m_bRemote)
        {
            action = BattleMonster.REQUEST_ACTION.ATTACK_REMOTE;
        }
        else if (order.m_bBadTemper)
        {
            action = BattleMonster.REQUEST_ACTION.ATTACK_BADTEMPER;
        }
        // No skill is attached to an attack, and -1 is passed as the trait id.
        mons.createRequestAction(action, order.m_targetId, null, -1);
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(スキルスタート)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderSkillStart(MultiOrderSkillStart order, MultiBattleMonster mons)
    { 
        if (!mons.m_bAlive)
        {
            return;
        }

        mons.refreshAction();
        _setNowActionCount(mons, order.m_nowActionCount);

        SkillBase skill;
        // Skill id 9999 builds a new skill from the whimsy message. Any other id is looked up
        // among the monster's own skills.
        if (order.m_skillId == 9999)
        {
            skill = mons.createWhimsySkill(order.m_whimsyMessage);
        }
        else
        {
            skill = mons.getSkill(order.m_skillId);
        }

        // When no skill is found, no action is requested, although refreshAction and the action
        // count have already been applied above.
        if (skill != null)
        {
            skill.setCritical(order.m_bCritical);
            mons.createRequestAction(BattleMonster.REQUEST_ACTION.SKILL, order.m_targetId, skill, order.m_traitId);
        }
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(スキルï¼å‘ªæ–‡æ©Ÿå®”ç­‰)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderSkillUse(MultiOrderSkillUse order, MultiBattleMonster mons)
    {
        // Only a monster whose current action skill is a chant timer takes the order. For any
        // other monster the order is dropped, and its action number is not set.
        MultiMonsterSkillChantTimer timer = mons.m_actionMonsterSkill as MultiMonsterSkillChantTimer;
        if (timer != null)
        {
            mons.setActionNum(order.m_actionNum);
            timer.startChant(order);
        }
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(ã‚¹ã‚­ãƒ«ã‚­ãƒ£ãƒ³ã‚»ãƒ«)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderSkillCancel(MultiOrderSkillCancel order, MultiBattleMonster mons)
    {
        // キャンセル
        mons.cancelChant();

        // MP補正
        mons.m_status.m_mp = order.m_mp;
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(スキル発動æ±ºå®š)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderSkillDecide(MultiOrderSkillDecide order, MultiBattleMonster mons)
    {
        // Passes the decided skill id and parameters to the monster unchanged.
        mons.multiSkillDecide(order.m_skillId, order.m_param);
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(逃亡)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderEscape(MultiOrderEscape order, MultiBattleMonster mons)
    {
        // The whole escape is carried out by the monster; no order fields are read.
        mons.setEscape();
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(何もしない)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderDoNothing(MultiOrderDoNothing order, MultiBattleMonster mons)
    {
        // A do-nothing order only resets the monster's action gauge.
        mons.resetActionGuage();
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(拾ã„上ã’)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderPickup(MultiOrderPickup order, MultiBattleMonster mons)
    {
        // Pickup orders are ignored once the parade has ended. Before that, the action and
        // position are only stored, and _actionMonster applies them to non-local monsters on its
        // next pass.
        if (m_multiBattleParam.m_bParadeEnd)
        {
            return;
        }
        
        mons.m_orderPickup.update(order.m_action, order.m_pos);
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(ダメージ)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderSlipDamage(MultiOrderDamage order, MultiBattleMonster mons)
    {
        // Only non-host peers play the poison damage carried by the order. The host only writes
        // the log line.
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
			mons.addDamagePoisonPlay(order.m_damageInfo);
        }
        UnityEngine.Debug.Log("Damage -> UniqueId:" + mons.m_uniqId);
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(攻撃時ダメージ反映処ç†)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderAttackDamage(MultiOrderAttackDamage damage, MultiBattleMonster fromMons)
    {
        // The order's own unique id names the attacker and m_targetId names the receiver. The
        // receiver plays the result, and nothing happens when either lookup fails.
        MultiBattleMonster toMons = getMonster(damage.m_targetId) as MultiBattleMonster;
        if (toMons != null && fromMons != null)
        {
            toMons.playAttackDamage(fromMons, damage.m_result, damage.m_param);
        }
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(反å°ã‚¨ãƒ•ã‚§ã‚¯ãƒˆ)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderReflectEffect(MultiOrderReflectEffect order, MultiBattleMonster fromMons)
    {
        // The same pattern as attack damage: the target monster plays the reflect effect coming
        // from the attacker, and a failed lookup on either side skips it.
        MultiBattleMonster toMons = getMonster(order.m_targetId) as MultiBattleMonster;
        if (toMons != null && fromMons != null)
        {
            toMons.reflectEffectPlay(fromMons, order.m_effectType);
        }
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(スキルヒットエフェクト)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderEffectHit(MultiOrderEffectHit order, MultiBattleMonster fromMons)
    {
		// The hit data comes from numeric string keys in the order's parameter table. The target
		// id and skill id are always read. The base position is built only when both "4" and "5"
		// are present; otherwise it stays null.
		Hashtable param = order.m_param;
        int targetId			= AScomp.toInt(		param["2"]);
        int skillId				= AScomp.toInt(		param["3"]);
        AsPoint basePos			= null;
		if (param.ContainsKey("4")	&&	param.ContainsKey("5")) {
			float posX				= AScomp.toFloat(	param["4"]);
			float posY				= AScomp.toFloat(	param["5"]);
            basePos = new AsPoint(posX, posY);
		}
        bool bUpperDraw			= AScomp.toBoolean(	param["6"]);
        bool bWeek				= AScomp.toBoolean(	param["7"]);
        bool bMagicCritical		= AScomp.toBoolean(	param["8"]);

        // 対象モンスター
        MultiBattleMonster toMons = getMonster(targetId) as MultiBattleMonster;
        // An unknown target ends the method before any effect or sound is created.
        if (toMons == null)
        {
            return;
        }

        // 対象スキル
        SkillBase skill = fromMons.m_aSkill.OfType<SkillBase>().FirstOrDefault(sk => sk.m_id == skillId);
        // The skill is searched by id among the attacker's own skills. With no match, no effect is
        // created.
        if (skill == null)
        {
            return;
        }

        // ヒットアクションエフェクトを創生
		EffectSkillHit effect = new EffectSkillHit(toMons, skill, bUpperDraw, basePos, false);
        // The effect is added first and its pause count set to zero afterwards. The count is
        // therefore zero from here on, whatever construction or addEffect left in it.
        toMons.m_effectManager.addEffect(effect);

        // 期間を再設定
        effect.m_pauseCount = 0;

        // 効果音â‘ 
		if (skill.m_skillParam.m_seHit != -1) {
			// A hit sound id of -1 means the skill has no hit sound to play.
			AsSoundManager.getInstance().playSe(skill.m_skillParam.m_seHit, 1.0f, 2, 0);
		}

        // 反å°ã‚¨ãƒ•ã‚§ã‚¯ãƒˆ
		if (bWeek) {
			// The two flags add their target effects independently, so both can apply to the same
			// hit.
			toMons.setEffectWeek();
		}
		
        // 魔ï¼ç‰¹æ®Šã‚¯ãƒªãƒ†ã‚£ã‚«ãƒ«
		if (bMagicCritical) {
			toMons.setEffectMagicCritical();
		}
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(ダメージç„¡åŠ¹ã‚¢ã‚¯ã‚·ãƒ§ãƒ³)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderEffectAbsorbMiss(MultiOrderEffectAbsorbMiss order, MultiBattleMonster mons)
    {
        MultiBattleMonster toMons = getMonster(order.m_targetId) as MultiBattleMonster;
        if (mons != null && toMons != null)
        {
            // The roles are reversed compared with the damage handlers: the order's own monster
            // plays the absorb miss toward the target. Nothing is played if either monster is
            // missing.
            mons.absorbMissPlay(toMons, order.m_bPlaySe);
        }
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(蘇生ç„¡åŠ¹ã‚¢ã‚¯ã‚·ãƒ§ãƒ³)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderEffectReviveMiss(MultiOrderEffectReviveMiss order, MultiBattleMonster mons)
    {
        if (mons != null)
        {
            // Skipped when the order's monster was not found.
            mons.reviveMissPlay();
        }
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(トレイト系)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderTrait(MultiOrderTrait order, MultiBattleMonster mons)
    {
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            // Only non-host peers execute the trait from the order. The host only writes the log
            // line.
            mons.executeProtocolTrait(order.m_traitId, order.m_traitInfo);
        }
        UnityEngine.Debug.Log("Trait -> UniqueId:" + mons.m_uniqId + " use traitId:" + order.m_traitId);
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(トレイトEX系)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderTraitEx(MultiOrderTraitEx order, MultiBattleMonster mons)
    {
        // TRAIT_EX orders are only logged; no game state changes.
        UnityEngine.Debug.Log("Trait -> UniqueId:" + mons.m_uniqId);
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(死亡)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderDead(MultiOrderDead order, MultiBattleMonster mons)
    {
		// All death details from the order go to the monster unchanged.
		mons.serverOrderDead(order.m_bDeadRocket, order.m_bSlainMessage, order.m_reviveType, order.m_bSaigonoAgaki);
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(復活)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderRevive(MultiOrderRevive order, MultiBattleMonster mons)
    {
        // Revive HP, position and action number from the order go to the monster unchanged.
        mons.serverOrderRevive(order.m_hp, order.m_pos, order.m_actionNum);
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(アクション処ç†å®Œäº†ï¼Ägatheringコマンド)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderVerify(MultiOrderVerify order, MultiBattleMonster mons)
    {
		// ストックする
		_aVerify.Add(order);
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(テンション増æ¸)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderTension(MultiOrderTension order, MultiBattleMonster mons)
    {
        // A value of -1 is a clear request rather than an amount. Any other value, other negatives
        // included, is passed to addTensionSlave as an amount.
        if (order.m_addTension == -1)
        {
            // クリアã—ãŸãƒ†ãƒ³ã‚·ãƒ§ãƒ³å€¤(byte)ã‚’é©æ£¡ãªå€¤(-128)ã«ã™ã‚‹ãŸã‚ã‚¤ãƒ³ãƒ‘クトãªã—ã®é–¢æ•°ã‚’å‘¼ã¶
            mons.clearTensionSlave();
        }
        else
        {
            mons.addTensionSlave(order.m_addTension);
        }
    }

    //----------------------------------------------------------------
    //! @brief 命令実行(MP増æ¸)
    //! @param order オーダー
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderUseMp(MultiOrderUseMp order, MultiBattleMonster mons)
    {
        // MP is overwritten with the order's fixed value, not adjusted by it.
        mons.m_status.m_mp = order.m_fixedMp;
    }

    //----------------------------------------------------------------
    //! @brief コンディション(状態異常)ã®åæ˜ 
    //! @param orderデータ(state outèª­ã¿è¾¼ã¿)
    //! @param mons モンスター
    //----------------------------------------------------------------
    private void _orderCondition(MultiOrderCondition order, MultiBattleMonster mons)
    {
        // The condition manager is cast to MultiConditionManager directly. Lists missing from the
        // order are replaced with empty ones, so the update always receives three lists.
        ConditionManager cond = mons.m_conditionManager;

        (cond as MultiConditionManager).updateSlaveCondition(
                order.m_aAdd        ?? new ArrayList(),
                order.m_aRemove     ?? new ArrayList(),
                order.m_aNearEnd    ?? new ArrayList()
            );
    }

    //----------------------------------------------------------------
    //! @brief テンションã®é€ä¿¡
    //! @param uniqueId モンスターID
    //! @param addTension 増減値
    //----------------------------------------------------------------
    public void sendTension(int uniqueId, int addTension)
    {
        // Sends the tension change at once; receiving peers apply it through _orderTension.
        MultiNetworkManager.getInstance().sendCommand(new MultiComTension(uniqueId, addTension));
    }


    //----------------------------------------------------------------
    //! @brief  画é¢ã‚’移動ã•ã›ã‚‹å¿…è¦ãŒã‚ã‚‹ã‹(敵モンスターãŒWindowã®å³ç«¯ã‹ã‚‰å‡ºãã†ã‹)
    //! @return è¦ç§»å‹•bool値
    //----------------------------------------------------------------
    public bool isMoveEnemyMonster()
    {
        // Finds the rightmost division-0 monster and the leftmost division-1 monster, ignoring
        // dead and dragged ones. It then reports whether the gap between them exceeds a collision
        // allowance.
        bool bMove = false;
        MultiBattleMonster plMons = null;
        MultiBattleMonster enMons = null;

        // å…ˆé ­ã®æå¤±ã‚’å‡ºã™
        foreach (MultiBattleMonster mons in (_aaMonsters[0] as ArrayList))
        {
            if (mons.m_profMons.m_bDead || mons.isDrag())
            {
                continue;
            }
            else if (plMons == null)
            {
                plMons = mons;
            }
            else if (plMons.m_posX < mons.m_posX)
            {
                // The comparison is strict, so on equal x the earlier monster in the list is kept.
                plMons = mons;
            }
        }
        // END å…ˆé ­ã®æå¤±ã‚’å‡ºã™

        // å…ˆé ­ã®æå¤±ã‚’å‡ºã™
        foreach (MultiBattleMonster mons in (_aaMonsters[1] as ArrayList))
        {
            if (mons.m_profMons.m_bDead || mons.isDrag())
            {
                continue;
            }
            else if (enMons == null)
            {
                enMons = mons;
            }
            else if (enMons.m_posX > mons.m_posX)
            {
                // The same rule for the enemy side, keeping the smallest x, with ties again kept
                // by the earlier monster.
                enMons = mons;
            }
        }
        // END å…ˆé ­ã®æå¤±ã‚’å‡ºã™

        // 処ç†(ç¸¦ã®æ™‚ã¯0ã¨0ã®å·®åˆ†ã‹ã‚‰è¨ˆç®—ã™ã‚‹ã®ã‚‚ã‚¢ãƒªã‹ã‚‚ã§ã™ãŒã€ä»Šå›žã¯æ¨ªå›ºå®šã®ãŸã‚0ã¨0ã®å•é¡Œã«è…¹ã‚’ç—›ã‚ãªã„)
        if (plMons != null && enMons != null)
        {
            // Only the player monster's size is halved: the allowance is the enemy size plus half
            // the player size. Example: a player at x 100 with size 40 and an enemy at x 200 with
            // size 30 give a gap of 100 and an allowance of 30 + 20 = 50, so the result is true.
            // When either side has no candidate, the result stays false.
            float gapLen = enMons.m_posX - plMons.m_posX;
            float best = enMons.m_collisionSize + plMons.m_collisionSize * 0.5f;
            bMove = gapLen > best;
        }
        // END 処ç†(ç¸¦ã®æ™‚ã¯0ã¨0ã®å·®åˆ†ã‹ã‚‰è¨ˆç®—ã™ã‚‹ã®ã‚‚ã‚¢ãƒªã‹ã‚‚ã§ã™ãŒã€ä»Šå›žã¯æ¨ªå›ºå®šã®ãŸã‚0ã¨0ã®å•é¡Œã«è…¹ã‚’ç—›ã‚ãªã„)

        return bMove;
    }

    //----------------------------------------------------------------
    //! @brief 最å‰ç·šã®æ•µãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã‚’å–å¾—ã™ã‚‹
    //! @param division モンスタークラス
    //! @param limitPosX 検出開始åº§æ¨™
    //! @return å–å¾—ã§ããŸã‚‰å¯¾è±¡ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ãŒè¿”ã‚‹
    //----------------------------------------------------------------
    public BattleMonster getFrontMonster(int division, float limitPosX)
    {
        // Picks a monster from one division that is not dead, not dragged and not acting, within
        // the limit. An empty result is null.
        BattleMonster ret = null;
        ArrayList aMons = _aaMonsters[division] as ArrayList;

        foreach (BattleMonster mons in aMons)
        {
            if (mons.m_profMons.m_bDead || mons.isDrag() || mons.isAction())
            {
                continue;
            }

            // limitPosX bounds the search: division 0 skips monsters to the right of it, and
            // division 1 skips monsters to the left of it.
            if (division == 0 && limitPosX < mons.m_posX)
            {
                continue;
            }
            if (division == 1 && limitPosX > mons.m_posX)
            {
                continue;
            }

            if (ret == null)
            {
                ret = mons;
                continue;
            }

            // Division 0 keeps the largest x and division 1 the smallest; on equal x the later
            // monster replaces the earlier. Example for division 0 with limit 300 and monsters at
            // 120, 250 and 320: 320 is skipped and 250 is returned. For any other division value,
            // the last qualifying monster is returned.
            if (division == 0 && ret.m_posX > mons.m_posX)
            {
                continue;
            }
            if (division == 1 && ret.m_posX < mons.m_posX)
            {
                continue;
            }

            ret = mons;
        }
        return ret;
    }

    //----------------------------------------------------------------
    //! @brief  æ•µãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼åº§æ¨™ã‚’åŸºæº–ã«ã€ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã‚’ç§»å‹•ã•ã›ã‚‹
    //! @param maxLen 最大移動ベクトル
    //----------------------------------------------------------------
    public void multiMoveMonster(float maxLen)
    {
        // 敵モンスターã®ä½ç½®ã‚’WindowåŸºæº–ã«ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ç§»å‹•
        foreach (MultiBattleMonster mons in _aaMonsters[1] as ArrayList)
        {
            // 生存ã—ã¦ã„ã¦ã€ã“ã®ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ãŒã‚¢ã‚¯ã‚·ãƒ§ãƒ³ä¸ã§ãªã‘ã‚Œã°è¡Œã†
			if (	mons.m_profMons.m_bDead
			||		mons.isAction()) {
				continue;
			}
			
			// Only living division-1 monsters that are not acting are moved. The step is derived
			// from a point shifted by maxLen on x and the current position. It is passed to
			// normalize with a tenth of the move speed (2 for a speed of 20) and then applied with
			// moveBasePos.
			AsPoint addPos = mons.m_pos;
            addPos.x -= maxLen;
			
			AsPoint outMoveVec = addPos.subtract(mons.m_pos);
			outMoveVec.normalize(mons.m_status.m_moveSpeed * 0.1f);
			
            mons.moveBasePos(outMoveVec);
        }
    }

    //----------------------------------------------------------------
    //! @brief AIã®ã‚¢ã‚¯ã‚·ãƒ§ãƒ³(Updateã§å‘¼ã¶)
    //----------------------------------------------------------------
	public void aiAction(List<MultiBattleMonster> aiActionMonsList)
	{
		// アクション中ã®ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã®AIè¦ç´ ã®çµ‚了通知
		foreach (MultiBattleMonster mons in getAliveMonster())
		{
			// Every alive monster ends its AI script action first, so no script action stays open
			// from an earlier pass.
			mons.endAIScriptAction();
		}


        // アクション選択ã™ã‚‹ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã‹ã‚‰çœ ã‚Šã‚’å–ã‚Šé™¤ã„ãŸãƒªã‚¹ãƒˆ
        List<MultiBattleMonster> nonSwoonList = aiActionMonsList.Where(a =>
        {
            // æ¬¡è¡Œå‹•æ±ºå®šæ™‚é–“(眠りå«ã)。
            if (!a.m_conditionManager.m_bSwoon)
            {
                // Despite its name, the filtered list keeps only swooning monsters whose trait 161
                // is present and valid. For each of them, the trait's skill is queued as enemy
                // input inside the filter itself, so inputs are queued while the list is being
                // built.
                return false;
            }

            // 休æ¯ã€‚
            TraitKyosenshi trait = a.getTrait(161) as TraitKyosenshi;
            if (trait != null && trait.checkValid())
            {
                // The whimsy message is empty, and the trait's own id is passed as the trait id.
                _addEnemyInput(a, new MultiMonsterInputSkill(a.m_uniqId, trait.getSkill().m_id, string.Empty, trait.getTargetId(), trait.m_id));
                return true;
            }

            return false;

        }).ToList();

        nonSwoonList.ForEach(a =>
        {
            // Monsters that already received a trait skill are removed from the caller's list in
            // place, so the steps below and the caller no longer see them.
            aiActionMonsList.Remove(a);
        });


		// 残ã£ãŸãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã«AIè¦ç´ ã®AIã‚¢ã‚¯ã‚·ãƒ§ãƒ³é–‹å§‹ã‚’é€šçŸ¥
		aiActionMonsList.ForEach(a =>
		{
			// Only the remaining monsters begin an AI script action, and the AI manager then runs
			// once for all of them.
			a.beginAIScriptAction();
		});

		// AIの制御
		m_multiAIManager.control();

		// AIの指示を反映
		aiActionMonsList.ForEach(a =>
		{

			int allMonsCount = 0;
			ArrayList aTmpMonsters = getAliveMonsters(a.m_rivalDivision);
			foreach (MultiBattleMonster pMons in aTmpMonsters)
			{
				if (!pMons.m_bTargettable)
				{
					++allMonsCount;
				}
			}

			// allMonsCount counts alive rivals that cannot be targeted, so bExist is true when at
			// least one alive rival can be. Example: three alive rivals, all untargettable, give
			// bExist false, and the script request is not applied.
			bool bExist = aTmpMonsters.Count != allMonsCount;
            if (bExist && a.m_aiProf.getRequest().m_scriptRequest)
			{
				// AIモードã§ã¯ç„¡ã„ã‘ã©AIスクリプトã‚’ä½¿ç”¨ã—ãŸã®ã§å„ç¨®å‘½ä»¤ã‚’è¡Œã†å‡¦ç†ãŒå¿…è¦
				setAiRequest(a, a.m_aiProf.getRequest());
			}
		});

		// Each remaining monster closes its AI script action after its request has been applied,
		// matching the begin call above.
		aiActionMonsList.ForEach(a =>
		{
			// AIã«ä»»ã›ã‚‹ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã®ã‚¢ã‚¯ã‚·ãƒ§ãƒ³ã‚’é–‹å§‹ã§ããŸã®ã§AIè¦ç´ ã®çµ‚了通知
			a.endAIScriptAction();
		});
		
		return;
	}

    //----------------------------------------------------------------
    //! @brief AIモードã«ã‚ˆã‚‹æ•µã®è¡Œå‹•y決å®š
    //! @param mons  行動させるモンスター
    //! @param request 指示内容
    //! @attension AIModeã‚’Hardã«(AIModeProfile.xml)å‚ç…§ã—ã¦ä¸‹ã•ã„
    //----------------------------------------------------------------
	public void setAiRequest(MultiBattleMonster mons, AIRequestData request)
	{
		// Each known action code becomes one input for the monster, queued through _addEnemyInput.
		// Codes not listed produce no input and leave the stock untouched.
		switch (request.m_action)
		{
		case 2:
			MultiMonsterInputDoNothing doNoth = new MultiMonsterInputDoNothing(mons.m_uniqId);
            _addEnemyInput(mons, doNoth);
			break;
		case 5:
			// Both attack kinds pass false as the third argument; only setAttackType tells close
			// attacks from remote ones.
			MultiMonsterInputAttack inAttClo = new MultiMonsterInputAttack(mons.m_uniqId, request.m_targetId, false);
			inAttClo.setAttackType(MultiMonsterInputAttack.ATTACK_TYPE.CLOSE);
            _addEnemyInput(mons, inAttClo);
			break;
		case 6:
			MultiMonsterInputAttack inAttRem = new MultiMonsterInputAttack(mons.m_uniqId, request.m_targetId, false);
			inAttRem.setAttackType(MultiMonsterInputAttack.ATTACK_TYPE.REMOTE);
            _addEnemyInput(mons, inAttRem);
			break;
		case 7:
            // The skill input takes its id and whimsy message from the request's skill, with -1 as
            // the trait id.
            _addEnemyInput(mons, new MultiMonsterInputSkill(mons.m_uniqId, request.m_skill.m_id, request.m_skill.m_whimsyMessage, request.m_targetId, -1));
			break;
		case 3:
			MultiMonsterInputEscape inputEscape = new MultiMonsterInputEscape(mons.m_uniqId);
            _addEnemyInput(mons, inputEscape);
			break;

		default:
			break;
		}
	}

    //----------------------------------------------------------------
    //! @brief æ•µã®è¡Œå‹•ã‚’å…¥åŠ›ã«è¿½åŠ 
    //! @param target 内容をå映ã•ã›ã‚‹å¯¾è±¡ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼
    //! @param ipt    å映ã•ã›ã‚‹å†…容
    //----------------------------------------------------------------
    public void _addEnemyInput(MultiBattleMonster owner, MultiMonsterInputBase ipt)
    {
        // Queues the input, then removes one stocked command from the owner. When the owner has no
        // current action count, the rest of the stock is turned into chained commands. Example: a
        // stock count of 3 calls addStockCommand(2), while a count of 0 or 1 adds nothing.
        addInput(ipt);

        // å—ã‘å–ã£ãŸåˆ†ã®å‘½ä»¤ã¯çµ‚ã‚ã£ãŸã‚‰ã‚¹ãƒˆãƒƒã‚¯ã‹ã‚‰æ¸›ã‚‰ã™
        owner.subStockCommand();
        if (owner.m_nowActionCount == 0)
        {
            int cnt = owner.getStockCount();
            if (cnt > 1)
            {
                // 連è¡Œå‘½ä»¤ã«ã™ã‚‹(ストックã—ãªã„ï¼ãã®å ´ã§å‡¦ç†ã‚’è¡Œã‚ãªãã¦ã‚‚次ã®ãƒ«ãƒ¼ãƒ—ã§è¡Œãˆã‚‹ãŸã‚)
                owner.addStockCommand(cnt - 1);
            }
        }
    }

	//----------------------------------------------------------------
    //! @brief AIモードã«ã‚ˆã‚‹æ•µã®ä»–行動抑止判定
    //! @return = true ã§æ•µã®ä»–行動を抑æ¢
    //----------------------------------------------------------------
    public bool isAiStop()
    {
        // The AI is also held back while m_bEncountWait is set; isStop looks only at the pause
        // count.
        return _pauseCount != 0 || m_bEncountWait;
    }
	
	//----------------------------------------------------------------
    //! @brief 行動抑止判定
    //! @return = true ã§æ•µã®è¡Œå‹•ã‚’抑æ¢
    //----------------------------------------------------------------
    public bool isStop()
    {
        return (_pauseCount != 0);
    }
	
    //----------------------------------------------------------------
    //! モンスター創生(æ´¾ç”Ÿã‚¯ãƒ©ã‚¹åˆ¥)
    //! @param profileMonster
    //! @param division
    //----------------------------------------------------------------
    protected override BattleMonster _createMonster(ProfileMonster profileMonster, int division)
    {
        MultiBattleMonster mons = new MultiBattleMonster(this, division, profileMonster as MultiProfileMonster);
        // Every monster created here, on either side, is given the script AI type.
        mons.m_aiProf.setAIType(AIProfile.AI_TYPE_SCRIPT);

		// 自分ã®ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã¯ä¿å˜ã™ã‚‹
		if (division == 0
		&&	_myMons == null
		&&	(profileMonster as MultiProfileMonster).m_playerId == MultiNetworkManager.getInstance().m_myId)
		{
			// The first division-0 monster whose player id matches the local id becomes the local
			// monster. Later matches are ignored because _myMons is already set.
			_myMons = mons;	
		}
        return mons;
    }

    //----------------------------------------------------------------
    //! レーダー上ã®è‡ªåˆ†ã®ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã‚’圧縮
    //! @param aMons
    //----------------------------------------------------------------
	protected override void _squeezeMyMons(ref ArrayList aMons)
	{
        // Walks backwards so that RemoveAt does not shift entries not yet visited. Afterwards,
        // aMons holds only monsters whose player id equals the local id.
        for (int i = aMons.Count - 1;  0 <= i;  --i)
        {
            MultiBattleMonster mons = aMons[i] as MultiBattleMonster;
            if (mons.m_multiProf.m_playerId != MultiNetworkManager.getInstance().m_myId)
            {
                aMons.RemoveAt(i);
            }
        }
	}

    //----------------------------------------------------------------
    //! @brief std戦å£ã®æ•µ(C)ã®è¡Œå‹•管ç†
    //! @attention Multiã§ã¯æ•µã¯æ“作ã§ããªã„ã®ã§ã€Œæˆ¦é—˜å£ã®æ•µãŒèª°ã‹ã€ã¨ã„ã†æƒ…報ãŒä¸è¦
    //! @attention AIは負ã‘ã‚‹ã‚ˆã‚ã„ã¾ã¤æˆ¦é—˜ç‰¹åŒ–型ã®ã¿ã«ã—ã¦ãã ã•ã„ã€‚ãªãœãªã‚‰ãƒ—レイヤーã§æ•µãŒå‹æ‰‹ã«æŠ€ã‚’使ã£ãŸã‚Šæ¥ã‚‹ã‹ã‚‰ã§ã™
    //----------------------------------------------------------------
    protected override void _aiControl()
    {
    }

    //----------------------------------------------------------------
    //! @brief リザルトèªè¨¼åˆ°é”ï¼ãƒ‡ã‚£ãƒ¬ã‚¤æ™‚間åˆã‚ã›
    //----------------------------------------------------------------
    protected override void _adjustDelay()
    {
    }

    //----------------------------------------------------------------
    //! @brief 入力ã®è¿½åŠ 
    //! @param iput 入力å†…容
    //----------------------------------------------------------------
    public void addInput(MultiMonsterInputBase iput)
    {
        // Inputs are read in the order they were added here.
        _aInput.Enqueue(iput);
    }

    //----------------------------------------------------------------
    //! @brief 入力ã®å–り出ã—
    //! @return 入力
    //----------------------------------------------------------------
    public MultiMonsterInputBase getInput()
    {
        // Throws InvalidOperationException when no input is queued; check getInputCount first.
        return _aInput.Dequeue();
    }

    //----------------------------------------------------------------
    //! @brief 入力æ•°ã®å–å¾—
    //! @return 入力æ•°
    //----------------------------------------------------------------
    public int getInputCount()
    {
        return _aInput.Count;
    }

    //----------------------------------------------------------------
    //! @brief 命令ã®è¿½åŠ 
    //! @param request 要求命令
    //----------------------------------------------------------------
    public void addOrderRequest(MultiOrderBase request)
    {
        // The order is only queued here; it is applied in the next _actionMonster call.
        _aOrderRequest.Enqueue(request);
    }

    //----------------------------------------------------------------
    //! @brief æœ€ã‚‚近ã„モンスターをå–å¾—ã™ã‚‹
    //! @param divition クラス種別
    //! @param aMons
    //! @return å–å¾—ã§ããŸã‚‰å¯¾è±¡ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ãŒè¿”ã‚‹
    //----------------------------------------------------------------
    public BattleMonster getNearestMonster(int divition, ArrayList aMons)
    {
        BattleMonster ret = null;

        foreach (CreatureBase cre in aMons)
        {
            // ret is replaced when nothing has been picked yet, or when a creature lies further
            // right for division 0 or further left for division 1. A creature that is not a
            // BattleMonster is never taken, so the first BattleMonster fills an empty ret. Example
            // for division 1 with x values 80, 40 and 60: the result is the one at 40. An empty
            // list returns null.
            if ((ret == null) ||
                 (divition == 0 && cre.m_posX > ret.m_posX) ||
                 (divition == 1 && cre.m_posX < ret.m_posX))
            {
                if (cre is BattleMonster)
                {
                    ret = cre as BattleMonster;
                }
            }
        }

        return ret;
    }

    //----------------------------------------------------------------
    //! @brief 生存中ã§æœ€ã‚‚近ã„モンスターをå–å¾—ã™ã‚‹
    //! @param divition クラス種別
    //! @return å–å¾—ã§ããŸã‚‰å¯¾è±¡ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ãŒè¿”ã‚‹
    //----------------------------------------------------------------
    public BattleMonster getNearestAliveMonster(int divition)
    {
        // Limits the search to the alive monsters of that division.
        return getNearestMonster(divition, getAliveMonsters(divition));
    }

    //----------------------------------------------------------------
    //! @brief 生存モンスターå–å¾—
    //! @return Creatureリスト
    //----------------------------------------------------------------
    public ArrayList getAliveMonster()
    {
        ArrayList ret = new ArrayList();
        // The foreach casts every creature to BattleMonster, so the creature list must hold only
        // BattleMonsters. The result is a new list of those with m_bAlive set.
        foreach (BattleMonster mons in getCreatureList())
        {
            if (mons.m_bAlive)
            {
                ret.Add(mons);
            }
        }
        return ret;
    }

    //----------------------------------------------------------------
    //! @brief 自分ã®ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã‹ã©ã†ã‹
    //! @param uniqueId
    //----------------------------------------------------------------
    public bool isMyMonster(int uniqueId)
    {
        // Returns false whenever the local monster has not been set yet.
        return _myMons != null && _myMons.m_uniqId == uniqueId;
    }

    //----------------------------------------------------------------
    //! @brief 自分ã®æ“作モンスターå–å¾—
    //! @return モンスター
    //----------------------------------------------------------------
    public MultiBattleMonster getMyMonster()
    {
        return _myMons;
    }

    //----------------------------------------------------------------
    //! @brief 攻撃対象を設定ã™ã‚‹
    //! @param id 対象ã®ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ID
    //! @param bOn ON(true)ã‹OFF(false)ã‹
    //----------------------------------------------------------------
    public override void setTarget(int id, bool bOn = true)
    {
		// The id is stored on the local monster whatever bOn is; _myMons must already be set.
		_myMons.m_attackTargetUniqId = id;
    }

    //----------------------------------------------------------------
    //! @brief 攻撃対象ã®ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼IDを取å¾ã™ã‚‹
    //! @return 攻撃対象のモンスターID
    //----------------------------------------------------------------
    public int getTarget()
    {
		return _myMons.m_attackTargetUniqId;
    }
    
    //----------------------------------------------------------------
    //! @brief モンスター死亡判定
    //! @param uniqueId 死亡判定対象モンスターID(モンスター単ä½ï¼ã‚­ãƒ£ãƒ©å˜ä½ã§ã¯ãªã„ï¼)
    //! @return 生å˜ä½ã§ã®æ­»äº¡åˆ¤å®šçµæžœ
    //----------------------------------------------------------------
    public bool isAlive(int uniqueId)
    {
        BattleMonster monster = getMonster(uniqueId);
        // An id that matches no monster counts as not alive.
        return (monster != null && monster.m_bAlive);
    }
    
    //----------------------------------------------------------------
    //! @brief ã‚¿ãƒƒãƒã‚¹ãƒªãƒ¼ãƒ—å‡¦ç†
    //! @param bSuccessPickup ヒットã—ã¦ã„るã‹
    //----------------------------------------------------------------
    protected override bool _touchSleep(bool bSuccessPickup)
    {
        // つã‹ã‚“ã ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ãŒçœ ã£ã¦ã„ãŸ
        if (_pickupTargetCache.isCondition(ConditionId.SLEEP))
        {
			// Only a sleeping monster owned by the local player sends the wake request over the
			// network.
			if (isMyMonster(_pickupTargetCache.m_uniqId))
			{
            	// 対象ãŒæ—§å¼æ„Ÿå—ã®ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ã®å ´åˆã®ã¿ã€çœ ã‚Šã®è§£é™¤ãƒªã‚¯ã‚¨ã‚¹ãƒˆã‚’æŠ•ã’ã‚‹
            	MultiNetworkManager.getInstance().sendCommand(new MultiComTouchSleep(_pickupTargetCache.m_uniqId));
			}
			// Picking up a sleeping monster always fails, whether or not the request was sent.
			return false;
        }
        return bSuccessPickup;
    }

    //----------------------------------------------------------------
    //! @brief ãƒãƒ£ãƒ³ãƒˆã®æœ€å‰ç·šã‹ã©ã†ã‹
    //! @param mons 対象モンスター
    //! @return true = 最å‰ç·š
    //----------------------------------------------------------------
    public override bool isTopSkill(BattleMonster monster)
    {
        // 詠å”寸å‰æœ€å‰ç·šåˆ°é”ã—ãŸã‚‚ã®ã®ä¸ã‹ã‚‰é¸æŠžã™ã‚‹
        foreach (MultiBattleMonster multimons in _aSkillMonster)
        {
            // 詠å”寸å‰ãƒãƒ£ãƒ³ãƒˆã§ç„¡ã„ã‚‚ã®ã¯ã‚¹ãƒ«ãƒ¼
            if (multimons.m_actionMonsterSkill == null || !multimons.m_actionMonsterSkill.isPreChant())
            {
                // Monsters without an action skill, or not in pre-chant, are skipped.
                continue;
            }

            // 詠å”寸å‰ãƒãƒ£ãƒ³ãƒˆã§ã€æœ€å‰ç·šã«åˆ°é”ã—ãŸã‚‚ã®ã ã‹ã‚‰è‡ªåˆ†ã¨æ¯”較
            if (multimons.m_actionMonsterSkill.isPreChantFinish())
            {
                // The first monster in _aSkillMonster order whose pre-chant has finished decides
                // the result: true only when it is the monster passed in. When none has finished,
                // any monster passed in gets true.
                return multimons.m_uniqId == monster.m_uniqId;
            }
        }

        // 最å‰ç·šã®è©å”賿¤œç´¢ã«å¼•ã£æŽ›ã‹ã‚‰ãªã‹ã£ãŸã‚‰å¿…ç„¶çš„ã«å”±ãˆã‚‹
        return true;
    }

    //----------------------------------------------------------------
    //! @brief モンスタータッãƒæ™‚ã®å‡¦ç†
    //! @param bm タッãƒã—ãŸãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼
    //! @param pos タッãƒåº§æ¨™
    //----------------------------------------------------------------
    protected override void doTouchMonster(BattleMonster bm, AsPoint pos)
    {
        // The touched monster's status is shown for any touched monster. A drag starts only for
        // the local monster, and only while m_bInvalidDragMonster is false.
        _monStatus.setMonster(bm);
		
		if (	!m_bInvalidDragMonster
		&&		isMyMonster(bm.m_uniqId)) {
			_startDrag(bm, pos);	
		}
    }

    //----------------------------------------------------------------
    //! @break       マウスボタンãŒæŠ¼ä¸‹ã•ã‚ŒãŸã¨ãã«å®Ÿè¡Œ
    //! @param       pos: ã‚¿ãƒƒãƒãƒã‚¤ãƒ³ãƒˆåº§æ¨™
    //! @return      falseãŒè¿”ã£ã¦ããŸå ´åˆã¯ã€ä»¥é™ã®ã‚¤ãƒ™ãƒ³ãƒˆã‚’åœæ¢ã™ã‚‹
    //----------------------------------------------------------------
    public override bool mouseDown(AsPoint pos)
    {
		// The base handling runs first and its result is returned unchanged.
		bool bResult = base.mouseDown(pos);
		
		if (_cbTouchMonster	!= null) {
            ArrayList aTouchMons = new ArrayList();
            aTouchMons.AddRange(_aaMonsters[0] as ArrayList);
            aTouchMons.AddRange(_aaMonsters[1] as ArrayList);
            // When a touch callback is set, monsters of both divisions are searched at the touch
            // position. The found monster, cast with as, is passed to the callback.
            MultiBattleMonster bm	= _searchMouseOnMonsterDistance(aTouchMons, null, false, true, false, pos, 0f) as MultiBattleMonster;
  			_cbTouchMonster(bm);
		}

        return bResult;
    }
	
	//----------------------------------------------------------------
    //! @brief アクションä¸ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ãŒã„ã‚‹ã‹
    //! @return true = アクションä¸ãƒ¢ãƒ³ã‚¹ã‚¿ãƒ¼ãŒã„ã‚‹
    //----------------------------------------------------------------
	public bool isActionAliveMonsters()
	{
        // Returns true as soon as any alive monster of division 0, then division 1, is acting;
        // otherwise false.
        ArrayList aMons = getAliveMonsters(0);
		foreach (MultiBattleMonster mons in aMons)
		{
			if (mons.isAction())
			{
				return true;
			}
		}

        aMons = getAliveMonsters(1);
		foreach (MultiBattleMonster mons in aMons)
		{
			if (mons.isAction())
			{
				return true;
			}
		}
		return false;
	}

	//----------------------------------------------------------------
    //! モンスター衝çªï¼ˆçŸ©å½¢å½“ãŸã‚Šåˆ¤å®šï¼‰ãƒªã‚¹ãƒˆã‚’創生ã—ã¦è¿”ã™
    //! @return モンスター衝çªï¼ˆçŸ©å½¢å½“ãŸã‚Šåˆ¤å®šï¼‰ãƒªã‚¹ãƒˆ
	//----------------------------------------------------------------
	protected override Hashtable _createMonsterCollision()
    {
        Sprite sprGame = _battleParam.m_sprGame;
        Hashtable hRet = new Hashtable();
        // Every monster has its collision list cleared. Only monsters with collision enabled get
        // an entry, keyed by unique id, holding their global rectangle converted into the game
        // sprite's local space.
        foreach (BattleMonster mons in _oMonster.Values)
        {
            mons.clearCollisionList();
            if (mons.m_bCollisionEnable)
            {
                hRet[mons.m_uniqId]	= new MonsterCollisionHitParam(ZnUtils.globalToLocalRect(mons.m_collisionGlobalRect, sprGame));
            }
        }
        return hRet;
    }
	
    //----------------------------------------------------------------
    //! @brief àcon拾ã„上ã’ãƒã‚§ãƒƒã‚¯åˆ¤å®š
    //! @return true = ãƒã‚§ãƒƒã‚¯å¯èƒ½
    //----------------------------------------------------------------
	protected override bool _isPickupPauseCheck()
	{
		return	true;
	}
	
    //----------------------------------------------------------------
    //! @brief àcon拾ã„上ã’判定
    //! @return true = 拾ã„上ã’å¯èƒ½
    //----------------------------------------------------------------
	protected override bool _isPickupEnable()
	{
		// Pickup needs both the base _bPickup flag and a visible character cursor at index 0.
		return	_bPickup	&& TargetCursor.getInstance().getCharCursorVisible(0);
	}

	/// <summary>
	/// Set by callers. While true, it blocks encounters through m_bCanEncount and holds the AI back
	/// through isAiStop.
	/// </summary>
	public bool m_bEncountWait { get; set; }

	protected override bool m_bCanEncount
	{
		get
		{
			// An encounter is possible only when the base allows it and no encounter wait is set.
			return base.m_bCanEncount && !m_bEncountWait;
		}
	}
}
