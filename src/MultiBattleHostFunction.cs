/*
 * Runs the host side of a multiplayer battle. Each frame, funcMain gathers player and AI inputs
 * and turns them into orders, which are queued on the creature manager and also sent to the other
 * players as commands. Callbacks wired in the constructor forward deaths, revivals, outside
 * damage, condition changes, verifications and trait events as commands. Most entry points return
 * at once on a non-host, but the skill-use and skill-decide callbacks do not check. _actionNum is
 * a running counter stamped on attack and skill orders, and the death callback compares it to
 * avoid resending a death.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultiBattleHostFunction
{
    public MultiBattleHostFunction(MultiBattleParam battleParam, MultiCreatureManager creatureManager)
    {
        this._battleParam = battleParam;
        this._creatureManager = creatureManager;
        this._actionNum = 0;
        this._bSendLoadOk = false;
        // Every monster callback on the manager is routed to this object. release only drops the
        // manager reference and leaves these delegates set.
        this._creatureManager.m_cbMultiBattleStart = new MultiBattleMonster.callbackBattleStart(this._cbBattleStart);
        this._creatureManager.m_cbMultiMonsterDead = new MultiBattleMonster.callbackDead(this._cbMonsterDead);
        this._creatureManager.m_cbMultiMonsterRevived = new MultiBattleMonster.callbackRevived(this._cbMonsterRevived);
        this._creatureManager.m_cbMultiOutsideDamage = new MultiBattleMonster.callbackOutsideDamage(this._cbMonsterOutsideDamage);
        this._creatureManager.m_cbMultiPossibleAction = new MultiBattleMonster.callbackPossibleAction(this._cbMonsterPossibleAction);
        this._creatureManager.m_cbMultiConditionUpdate = new MultiBattleMonster.callbackConditionUpdate(this._cbMonsterConditionUpdate);
        this._creatureManager.m_cbMultiVerify = new MultiBattleMonster.callbackMonsterVerify(this._cbMonsterVerify);
        this._creatureManager.m_cbMultiSkillUse = new MultiBattleMonster.callbackMonsterSkillUse(this._cbSkillUse);
        this._creatureManager.m_cbMultiSkillDecide = new MultiBattleMonster.callbackMonsterSkillDecide(this._cbSkillDecide);
    }

    public void release()
    {
        this._creatureManager = null;
    }

    public void funcInitWait()
    {
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            return;
        }
        if (this._bSendLoadOk)
        {
            return;
        }
        // Counts load-OK ids that are not also disconnected, then adds every disconnected id. For
        // example, with 4 players in the room, load OK from {1,2,3} and disconnected {3,4}, num is
        // 2 and count is 2; the total of 4 matches, so the slaves get load OK.
        int num = this._battleParam.m_aLoadOkId.Count((int a) => !this._battleParam.m_aDisconnectPlayerId.Any((int b) => a == b));
        int count = this._battleParam.m_aDisconnectPlayerId.Count;
        MultiRoomData roomData = MultiNetworkManager.getInstance().m_roomData;
        if (num + count == roomData.getPlayerCount())
        {
            MultiNetworkManager.getInstance().sendCommand(new MultiComLoadOk(-1, MultiComBase.SEND.SLAVE));
            // This latch means the load OK command is sent at most once per instance.
            this._bSendLoadOk = true;
        }
    }

    public void funcMain()
    {
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            return;
        }
        // A chanting monster whose single target changed has its chant cancelled when no target
        // remains (id -1), or is retargeted otherwise. Both helpers do nothing unless a chant
        // timer is waiting.
        foreach (MultiBattleMonster multiBattleMonster in this._creatureManager.getAliveMonster())
        {
            if (multiBattleMonster.isSingleTargetChange())
            {
                int skillTargetId = multiBattleMonster.getSkillTargetId();
                if (skillTargetId == -1)
                {
                    this._createOrderSkillCancel(multiBattleMonster);
                }
                else
                {
                    this._createOrderSkillReTarget(multiBattleMonster, skillTargetId);
                }
            }
        }
        // Delay control runs for group 0 monsters not owned by this player and for every group 1
        // monster.
        foreach (MultiBattleMonster multiBattleMonster2 in this._creatureManager.getAliveMonsters(0))
        {
            if (!multiBattleMonster2.m_bMyMons)
            {
                multiBattleMonster2.controlDelay();
            }
        }
        foreach (MultiBattleMonster multiBattleMonster3 in this._creatureManager.getAliveMonsters(1))
        {
            multiBattleMonster3.controlDelay();
        }
        List<MultiBattleMonster> list = new List<MultiBattleMonster>();
        // AI candidates must have a stocked command, not be acting, not be deactivated by a
        // condition, and be running with AI. They are only collected here and handed to aiAction
        // after player input is sorted.
        if (!this._creatureManager.isAiStop())
        {
            foreach (MultiBattleMonster multiBattleMonster4 in this._creatureManager.getAliveMonster())
            {
                MultiProfileMonster multiProfileMonster = multiBattleMonster4.m_profMons as MultiProfileMonster;
                if (multiProfileMonster.m_stockCommand > 0 && !multiBattleMonster4.isAction() && !multiBattleMonster4.m_conditionManager.m_bDeActive)
                {
                    if (multiBattleMonster4.isRunningWithAI())
                    {
                        list.Add(multiBattleMonster4);
                    }
                }
            }
        }
        List<MultiMonsterInputBase> list2 = new List<MultiMonsterInputBase>();
        foreach (MultiMonsterInputBase multiMonsterInputBase in this._creatureManager.m_aPlayerInputStack)
        {
            // Inputs for this player's own monsters go straight to the input queue. Inputs for
            // other monsters need a stocked command, which is consumed; without one they wait in
            // list2 for a later frame. Inputs naming no known monster are dropped.
            if (this._creatureManager.isMyMonster(multiMonsterInputBase.m_uniqueId))
            {
                this._creatureManager.addInput(multiMonsterInputBase);
            }
            else
            {
                MultiBattleMonster multiBattleMonster5 = this._creatureManager.getMonster(multiMonsterInputBase.m_uniqueId) as MultiBattleMonster;
                if (!(multiBattleMonster5 == null))
                {
                    if (multiBattleMonster5.m_multiProf.m_stockCommand > 0)
                    {
                        multiBattleMonster5.subStockCommand();
                        this._creatureManager.addInput(multiMonsterInputBase);
                    }
                    else
                    {
                        list2.Add(multiMonsterInputBase);
                    }
                }
            }
        }
        // Replacing the stack keeps only the deferred inputs.
        this._creatureManager.m_aPlayerInputStack = list2;
        this._creatureManager.aiAction(list);
        // Drains the input queue. Each input may be rewritten by _monsterInputCheck before its
        // order is built, and input types other than the four handled here are discarded.
        while (this._creatureManager.getInputCount() > 0)
        {
            MultiMonsterInputBase input = this._creatureManager.getInput();
            input = this._monsterInputCheck(input);
            switch (input.m_type)
            {
                case MultiMonsterInputBase.TYPE.ATTACK:
                    this._createOrderAttack(input as MultiMonsterInputAttack);
                    break;
                case MultiMonsterInputBase.TYPE.SKILL:
                    this._createOrderSkill(input as MultiMonsterInputSkill);
                    break;
                case MultiMonsterInputBase.TYPE.ESCAPE:
                    this._createOrderEscape(input as MultiMonsterInputEscape);
                    break;
                case MultiMonsterInputBase.TYPE.DO_NOTHING:
                    this._createOrderDoNothing(input as MultiMonsterInputDoNothing);
                    break;
            }
        }
    }

    private MultiMonsterInputBase _monsterInputCheck(MultiMonsterInputBase input)
    {
        // An attack from a monster whose TraitAtezuppou trait is valid becomes a skill input that
        // uses the trait's skill and target and carries the trait id. Every other input is
        // returned unchanged.
        switch (input.m_type)
        {
            case MultiMonsterInputBase.TYPE.ATTACK:
                {
                    MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(input.m_uniqueId) as MultiBattleMonster;
                    if (multiBattleMonster != null && multiBattleMonster.m_abilityManager.m_aTrait.Count > 0)
                    {
                        TraitAtezuppou traitAtezuppou = multiBattleMonster.getTrait(162) as TraitAtezuppou;
                        if (traitAtezuppou != null && traitAtezuppou.checkValid())
                        {
                            return new MultiMonsterInputSkill(multiBattleMonster.m_uniqId, traitAtezuppou.getSkill().m_id, string.Empty, traitAtezuppou.getTargetId(), traitAtezuppou.m_id);
                        }
                    }
                    break;
                }
        }
        return input;
    }

    private void _createOrderAttack(MultiMonsterInputAttack input)
    {
        MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(input.m_uniqueId) as MultiBattleMonster;
        // The attack, skill, escape and do-nothing builders all skip dead monsters; the attack
        // builder also skips a missing target.
        if (!multiBattleMonster.m_bAlive)
        {
            return;
        }
        BattleMonster monster = this._creatureManager.getMonster(input.m_targetId);
        if (monster == null)
        {
            return;
        }
        bool bRemote = false;
        // With an unspecified type, the attack is remote when the attacker is tactically remote,
        // or when it is close-remote and the target is in the sky. Otherwise the input's explicit
        // type decides.
        if (input.m_attackType == MultiMonsterInputAttack.ATTACK_TYPE.UNSPECIFIED)
        {
            if (multiBattleMonster.m_bTacticalRemote)
            {
                bRemote = true;
            }
            if (multiBattleMonster.m_bCloseRemote && monster.m_bTacticalSky)
            {
                bRemote = true;
            }
        }
        else
        {
            bRemote = (input.m_attackType == MultiMonsterInputAttack.ATTACK_TYPE.REMOTE);
        }
        this._sendOrderAttack(input.m_uniqueId, input.m_targetId, bRemote, input.m_bBadTemper);
    }

    private void _sendOrderAttack(int uniqueId, int targetId, bool bRemote, bool bBadTemper)
    {
        MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(uniqueId) as MultiBattleMonster;
        if (!multiBattleMonster.m_bAlive)
        {
            return;
        }
        // The same action number and current action count go into both the queued order and the
        // sent command. The counter then advances, so the next attack or skill gets the next
        // number.
        int nowActionCount = multiBattleMonster.m_nowActionCount;
        MultiOrderAttack multiOrderAttack = new MultiOrderAttack(uniqueId, targetId, bRemote, bBadTemper, this._actionNum);
        multiOrderAttack.m_nowActionCount = nowActionCount;
        this._creatureManager.addOrderRequest(multiOrderAttack);
        MultiNetworkManager.getInstance().sendCommand(new MultiComRequestAttack(uniqueId, targetId, bRemote, bBadTemper, this._actionNum, nowActionCount, this._createPositionParam()));
        this._actionNum++;
    }

    private ArrayList _createPositionParam()
    {
        ArrayList arrayList = new ArrayList();
        // Position data lists each group 1 monster's unique id and enemy move position.
        ArrayList monsters = this._creatureManager.getMonsters(1);
        foreach (object obj in monsters)
        {
            MultiBattleMonster multiBattleMonster = (MultiBattleMonster)obj;
            Hashtable hashtable = new Hashtable();
            hashtable["id"] = multiBattleMonster.m_uniqId;
            hashtable["position"] = multiBattleMonster.m_enemyMovePosition;
            arrayList.Add(hashtable);
        }
        return arrayList;
    }

    private void _createOrderSkill(MultiMonsterInputSkill input)
    {
        MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(input.m_uniqueId) as MultiBattleMonster;
        if (!multiBattleMonster.m_bAlive)
        {
            return;
        }
        int nowActionCount = multiBattleMonster.m_nowActionCount;
        SkillBase skill = multiBattleMonster.getSkill(input.m_skillId);
        // Critical is rolled once here and set on the skill, and the same flag goes into the local
        // order and the command. If the monster lacks the skill, the flag stays false.
        bool flag = false;
        if (skill != null)
        {
            flag = HitInfoHelper.getInstance().checkCritical(multiBattleMonster, skill, 0, 1f, false);
            skill.setCritical(flag);
        }
        MultiOrderSkillStart multiOrderSkillStart = new MultiOrderSkillStart(input.m_uniqueId, input.m_skillId, input.m_whimsyMessage, input.m_targetId, flag, input.m_traitId);
        multiOrderSkillStart.m_nowActionCount = nowActionCount;
        this._creatureManager.addOrderRequest(multiOrderSkillStart);
        MultiNetworkManager.getInstance().sendCommand(new MultiComRequestSkillStart(input.m_uniqueId, input.m_skillId, input.m_whimsyMessage, input.m_targetId, flag, input.m_traitId, nowActionCount));
        // Unlike an attack, a skill also stamps the action number on the monster; _cbMonsterDead
        // later reads that number from the attacker.
        multiBattleMonster.setActionNum(this._actionNum);
        this._actionNum++;
    }

    private void _createOrderSkillCancel(MultiBattleMonster mons)
    {
        MultiMonsterSkillChantTimer multiMonsterSkillChantTimer = this._getChantSkill(mons);
        if (multiMonsterSkillChantTimer == null)
        {
            return;
        }
        // The cancel carries the monster's current MP in both the local order and the command.
        MultiOrderSkillCancel obj = new MultiOrderSkillCancel(mons.m_uniqId, mons.m_status.m_mp);
        this._creatureManager.addOrderRequest(obj);
        multiMonsterSkillChantTimer.m_bConfiguredOrder = true;
        MultiNetworkManager.getInstance().sendCommand(new MultiComRequestSkillCancel(mons.m_uniqId, mons.m_status.m_mp));
    }

    private void _createOrderSkillReTarget(MultiBattleMonster mons, int targetId)
    {
        MultiMonsterSkillChantTimer multiMonsterSkillChantTimer = this._getChantSkill(mons);
        if (multiMonsterSkillChantTimer == null)
        {
            return;
        }
        // Retargeting sends only a target command and queues no local order.
        multiMonsterSkillChantTimer.updateEffectBound();
        MultiNetworkManager.getInstance().sendCommand(new MultiComTarget(mons.m_uniqId, targetId, multiMonsterSkillChantTimer.m_skill.m_id, false));
    }

    private MultiMonsterSkillChantTimer _getChantSkill(MultiBattleMonster mons)
    {
        // Returns the monster's chant timer only while it is waiting on a chant; any other action,
        // or no action, gives null.
        MultiMonsterSkillChantTimer multiMonsterSkillChantTimer = mons.m_actionMonsterSkill as MultiMonsterSkillChantTimer;
        if (multiMonsterSkillChantTimer == null)
        {
            return null;
        }
        if (!multiMonsterSkillChantTimer.isWaitChant())
        {
            return null;
        }
        return multiMonsterSkillChantTimer;
    }

    private void _createOrderEscape(MultiMonsterInputEscape input)
    {
        MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(input.m_uniqueId) as MultiBattleMonster;
        if (!multiBattleMonster.m_bAlive)
        {
            return;
        }
        // Escape and do-nothing orders take no action number and leave _actionNum unchanged.
        MultiOrderEscape obj = new MultiOrderEscape(input.m_uniqueId);
        this._creatureManager.addOrderRequest(obj);
        MultiNetworkManager.getInstance().sendCommand(new MultiComRequestEscape(multiBattleMonster.m_uniqId));
    }

    private void _createOrderDoNothing(MultiMonsterInputDoNothing input)
    {
        MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(input.m_uniqueId) as MultiBattleMonster;
        if (!multiBattleMonster.m_bAlive)
        {
            return;
        }
        MultiOrderDoNothing obj = new MultiOrderDoNothing(input.m_uniqueId);
        this._creatureManager.addOrderRequest(obj);
        MultiNetworkManager.getInstance().sendCommand(new MultiComRequestDoNothing(multiBattleMonster.m_uniqId));
    }

    private void _cbBattleStart(MultiBattleMonster mons)
    {
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            return;
        }
        ArrayList availableTraitAry = mons.m_abilityManager.getAvailableTraitAry();
        if (availableTraitAry.Count == 0)
        {
            return;
        }
        // Sent only for monsters with at least one available trait.
        MultiNetworkManager.getInstance().sendCommand(new MultiComTrait(MultiComTrait.EXEC_TYPE.BATTLE_START, mons.m_uniqId));
    }

    private void _cbMonsterDead(MultiBattleMonster mons, bool bDeadRocket, bool bSlainMessage, int reviveType, int attackerId, bool bSaigonoAgaki)
    {
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            return;
        }
        // Avoids duplicate sends. If the attacker's current action number already equals the
        // victim's recorded death action, nothing is sent. Otherwise the number is recorded on the
        // victim and sent with the death.
        MultiBattleMonster multiBattleMonster = (MultiBattleMonster)mons.m_manager.getMonster(attackerId);
        int actionNum = multiBattleMonster.m_actionNum;
        if (actionNum == mons.m_deadActionNum)
        {
            return;
        }
        mons.m_deadActionNum = actionNum;
        MultiNetworkManager.getInstance().sendCommand(new MultiComDeath(mons.m_uniqId, bDeadRocket, bSlainMessage, reviveType, bSaigonoAgaki, actionNum));
    }

    private void _cbSkillUse(MultiBattleMonster mons, int skillId, int startResult, int actionNum)
    {
        // Unlike most callbacks here, skill use and skill decide send without a host check; skill
        // decide also queues its order locally before sending.
        MultiNetworkManager.getInstance().sendCommand(new MultiComRequestSkillUse(mons.m_uniqId, skillId, startResult, actionNum));
    }

    private void _cbSkillDecide(MultiBattleMonster mons, int skillId, Hashtable param)
    {
        MultiOrderSkillDecide multiOrderSkillDecide = new MultiOrderSkillDecide(mons.m_uniqId, skillId, param);
        this._creatureManager.addOrderRequest(multiOrderSkillDecide);
        MultiNetworkManager.getInstance().sendCommand(new MultiComRequestSkillDecide(mons.m_uniqId, skillId, param));
    }

    private void _cbMonsterVerify(MultiBattleMonster mons)
    {
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            return;
        }
        MultiMonsterStatus multiMonsterStatus = mons.m_status as MultiMonsterStatus;
        // HP and MP are sent for checking only when the status flags a verify. The flag is reset
        // first, so later calls send nothing until it is set again.
        if (multiMonsterStatus.isVerify())
        {
            multiMonsterStatus.resetVerify();
            MultiNetworkManager.getInstance().sendCommand(new MultiComVerify(mons.m_uniqId, multiMonsterStatus.m_verifyHp, multiMonsterStatus.m_verifyMp, mons.m_actionNum));
        }
    }

    private void _cbMonsterRevived(MultiBattleMonster mons, int hp, AsPoint pos, int actionNum)
    {
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            return;
        }
        MultiNetworkManager.getInstance().sendCommand(new MultiComRevive(mons.m_uniqId, hp, pos, actionNum));
    }

    private void _cbMonsterOutsideDamage(MultiBattleMonster target, DamageInfo damageInfo)
    {
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            return;
        }
        MultiNetworkManager.getInstance().sendCommand(new MultiComSlipDamage(target.m_uniqId, damageInfo));
    }

    private void _cbMonsterPossibleAction(MultiBattleMonster mons)
    {
        // For a bad-tempered monster owned by this player, the host attacks at once, while a
        // non-host only sets a flag.
        if (mons.m_bMyMons && mons.m_abilityManager.checkBadTemper())
        {
            if (MultiNetworkManager.getInstance().m_bHost)
            {
                this._doActionBadTemper(mons);
            }
            else
            {
                mons.m_bCheckPossibleActionTraitBadTemperSlave = true;
            }
        }
        // Non-hosts stop here; the host only logs the monster id.
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            return;
        }
        Debug.Log("PossibleAction:" + mons.m_uniqId);
    }

    private void _doActionBadTemper(MultiBattleMonster mons)
    {
        // Consumes a stocked command and sends a melee bad-tempered attack that targets the
        // monster itself, taking the next action number.
        mons.subStockCommand();
        bool bBadTemper = true;
        this._sendOrderAttack(mons.m_uniqId, mons.m_uniqId, false, bBadTemper);
    }

    private void _cbMonsterConditionUpdate(BattleMonster mons, ArrayList aAddCondition, ArrayList aRemoveCondition, ArrayList aNearEndMomentCondition)
    {
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            return;
        }
        MultiNetworkManager.getInstance().sendCommand(new MultiComConditionUpdate(mons.m_uniqId, aAddCondition, aRemoveCondition, aNearEndMomentCondition));
    }

    private void _cbMonsterVerify(BattleMonster mons)
    {
        if (!MultiNetworkManager.getInstance().m_bHost)
        {
            return;
        }
    }

    private bool _bSendLoadOk;

    private MultiCreatureManager _creatureManager;

    private MultiBattleParam _battleParam;

    /// <summary>
    /// Starts at 0 and only grows, raised once by each attack or skill order.
    /// </summary>
    private int _actionNum;
}
