/*
 * Receives battle messages from the network manager and turns each one into local state changes or
 * queued battle orders. Each message's "type" picks the slave or master dispatcher, and the
 * entry's "com" code then picks a handler from that side's table. Slave handlers mostly build an
 * order from numbered keys, stamp it with the sender's frame counter and queue it on the creature
 * manager; many return at once on the host. Master handlers record loads and sync replies, apply
 * player input or relay an entry back out to slaves. The creature manager and battle parameters
 * must be set before any handler runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiBattleResponseCommand
{
	/// <summary>
	/// Maps the message's send direction to its dispatcher; update drops a message whose direction
	/// has no entry here.
	/// </summary>
	private Dictionary<MultiComBase.SEND, MultiBattleResponseCommand.callbackUpdate> _aCbSwitch;

	/// <summary>
	/// Handlers for entries sent to the master, keyed by command code.
	/// </summary>
	private Dictionary<MultiComBase.COM, MultiBattleResponseCommand.callbackUpdate> _aUpdateMaster;

	/// <summary>
	/// Handlers for entries sent to slaves, keyed by command code; the host fills this table too.
	/// </summary>
	private Dictionary<MultiComBase.COM, MultiBattleResponseCommand.callbackUpdate> _aUpdateSlave;

	private MultiCreatureManager _creatureManager;

	private MultiBattleParam _battleParam;

	public MultiBattleResponseCommand()
	{
		this._aCbSwitch = new Dictionary<MultiComBase.SEND, MultiBattleResponseCommand.callbackUpdate>();
		this._aCbSwitch[MultiComBase.SEND.SLAVE] = new MultiBattleResponseCommand.callbackUpdate(this._updateSlave);
		this._aCbSwitch[MultiComBase.SEND.MASTER] = new MultiBattleResponseCommand.callbackUpdate(this._updateMaster);
		this._aUpdateMaster = new Dictionary<MultiComBase.COM, MultiBattleResponseCommand.callbackUpdate>();
		this._aUpdateMaster[MultiComBase.COM.LOAD_OK] = new MultiBattleResponseCommand.callbackUpdate(this._masterLoadOk);
		this._aUpdateMaster[MultiComBase.COM.SELECT_COMMAND] = new MultiBattleResponseCommand.callbackUpdate(this._masterSelectCommand);
		this._aUpdateMaster[MultiComBase.COM.PICKUP] = new MultiBattleResponseCommand.callbackUpdate(this._masterPickup);
		this._aUpdateMaster[MultiComBase.COM.TARGET] = new MultiBattleResponseCommand.callbackUpdate(this._masterTarget);
		this._aUpdateMaster[MultiComBase.COM.EMOTO] = new MultiBattleResponseCommand.callbackUpdate(this._masterEmote);
		this._aUpdateMaster[MultiComBase.COM.BATTLE_SYNCHRONIZE] = new MultiBattleResponseCommand.callbackUpdate(this._masterBattleSynchronize);
		this._aUpdateMaster[MultiComBase.COM.TOUCH_SLEEP] = new MultiBattleResponseCommand.callbackUpdate(this._masterTouchSleep);
		this._aUpdateSlave = new Dictionary<MultiComBase.COM, MultiBattleResponseCommand.callbackUpdate>();
		this._aUpdateSlave[MultiComBase.COM.GET_PARADE_START_OK] = new MultiBattleResponseCommand.callbackUpdate(this._slaveGetParadeStart);
		this._aUpdateSlave[MultiComBase.COM.LOAD_OK] = new MultiBattleResponseCommand.callbackUpdate(this._slaveParadeLoadOk);
		this._aUpdateSlave[MultiComBase.COM.TURN] = new MultiBattleResponseCommand.callbackUpdate(this._slaveTurn);
		this._aUpdateSlave[MultiComBase.COM.RETRY_COMMAND] = new MultiBattleResponseCommand.callbackUpdate(this._slaveRetryCommand);
		this._aUpdateSlave[MultiComBase.COM.REQUEST_ATTACK] = new MultiBattleResponseCommand.callbackUpdate(this._slaveRequestAttack);
		this._aUpdateSlave[MultiComBase.COM.REQUEST_SKILL_START] = new MultiBattleResponseCommand.callbackUpdate(this._slaveRequestSkillStart);
		this._aUpdateSlave[MultiComBase.COM.REQUEST_SKILL_USE] = new MultiBattleResponseCommand.callbackUpdate(this._slaveRequestSkillUse);
		this._aUpdateSlave[MultiComBase.COM.REQUEST_SKILL_CANCEL] = new MultiBattleResponseCommand.callbackUpdate(this._slaveRequestSkillCancel);
		this._aUpdateSlave[MultiComBase.COM.REQUEST_SKILL_DECIDE] = new MultiBattleResponseCommand.callbackUpdate(this._slaveRequestSkillExec);
		this._aUpdateSlave[MultiComBase.COM.REQUEST_ESCAPE] = new MultiBattleResponseCommand.callbackUpdate(this._slaveRequestEscape);
		this._aUpdateSlave[MultiComBase.COM.REQUEST_DO_NOTHING] = new MultiBattleResponseCommand.callbackUpdate(this._slaveRequesDoNothing);
		this._aUpdateSlave[MultiComBase.COM.DAMAGE] = new MultiBattleResponseCommand.callbackUpdate(this._slaveDamage);
		this._aUpdateSlave[MultiComBase.COM.REFLECT_EFFECT] = new MultiBattleResponseCommand.callbackUpdate(this._slaveReflectEffect);
		this._aUpdateSlave[MultiComBase.COM.EFFECT_HIT] = new MultiBattleResponseCommand.callbackUpdate(this._slaveEffectHit);
		this._aUpdateSlave[MultiComBase.COM.EFFECT_ABSORB_MISS] = new MultiBattleResponseCommand.callbackUpdate(this._slaveEffectAbsorbMiss);
		this._aUpdateSlave[MultiComBase.COM.EFFECT_REVIVE_MISS] = new MultiBattleResponseCommand.callbackUpdate(this._slaveEffectReviveMiss);
		this._aUpdateSlave[MultiComBase.COM.PICKUP] = new MultiBattleResponseCommand.callbackUpdate(this._slavePickup);
		this._aUpdateSlave[MultiComBase.COM.TARGET] = new MultiBattleResponseCommand.callbackUpdate(this._slaveTarget);
		this._aUpdateSlave[MultiComBase.COM.DEATH] = new MultiBattleResponseCommand.callbackUpdate(this._slaveMonsterDead);
		this._aUpdateSlave[MultiComBase.COM.REVIVE] = new MultiBattleResponseCommand.callbackUpdate(this._slaveMonsterRevive);
		this._aUpdateSlave[MultiComBase.COM.VERIFY] = new MultiBattleResponseCommand.callbackUpdate(this._slaveMonsterVerify);
		this._aUpdateSlave[MultiComBase.COM.EMOTO] = new MultiBattleResponseCommand.callbackUpdate(this._slaveEmote);
		this._aUpdateSlave[MultiComBase.COM.SLIP_DAMAGE] = new MultiBattleResponseCommand.callbackUpdate(this._slaveSlipDamage);
		this._aUpdateSlave[MultiComBase.COM.TRAIT] = new MultiBattleResponseCommand.callbackUpdate(this._slaveMonsterTrait);
		this._aUpdateSlave[MultiComBase.COM.TRAIT_EX] = new MultiBattleResponseCommand.callbackUpdate(this._slaveMonsterTraitEx);
		this._aUpdateSlave[MultiComBase.COM.TENSION] = new MultiBattleResponseCommand.callbackUpdate(this._slaveMonsterTension);
		this._aUpdateSlave[MultiComBase.COM.USE_MP] = new MultiBattleResponseCommand.callbackUpdate(this._slaveMonsterUseMp);
		this._aUpdateSlave[MultiComBase.COM.CONDITION] = new MultiBattleResponseCommand.callbackUpdate(this._slaveConditionUpdate);
		this._aUpdateSlave[MultiComBase.COM.BATTLE_END] = new MultiBattleResponseCommand.callbackUpdate(this._slaveBattleEnd);
		this._aUpdateSlave[MultiComBase.COM.PARADE_END] = new MultiBattleResponseCommand.callbackUpdate(this._slaveParadeEnd);
		this._aUpdateSlave[MultiComBase.COM.BATTLE_SYNCHRONIZE] = new MultiBattleResponseCommand.callbackUpdate(this._slaveBattleSynchronize);
		this._aUpdateSlave[MultiComBase.COM.PARADE_RETIRE] = new MultiBattleResponseCommand.callbackUpdate(this._slaveParadeRetire);
	}

	/// <summary>
	/// Write-only; handlers that look up or queue monsters read this without a null check, so it
	/// must be set before update runs.
	/// </summary>
	public MultiCreatureManager m_creatureManager
	{
		set
		{
			this._creatureManager = value;
		}
	}

	/// <summary>
	/// Write-only; handlers that set flags or load and sync ids on the battle parameters read this
	/// without a null check.
	/// </summary>
	public MultiBattleParam m_battleParam
	{
		set
		{
			this._battleParam = value;
		}
	}

	/// <summary>
	/// Clears all three tables, so later update calls find no dispatcher and drop every message.
	/// </summary>
	public void release()
	{
		this._creatureManager = null;
		this._battleParam = null;
		this._aCbSwitch.Clear();
		this._aUpdateMaster.Clear();
		this._aUpdateSlave.Clear();
	}

	/// <summary>
	/// Keeps the direction table but leaves only the parade-end slave handler. After the game ends,
	/// every other command is silently ignored.
	/// </summary>
	public void gameEnd()
	{
		this._aUpdateMaster.Clear();
		this._aUpdateSlave.Clear();
		this._aUpdateSlave[MultiComBase.COM.PARADE_END] = new MultiBattleResponseCommand.callbackUpdate(this._slaveParadeEnd);
	}

	/// <summary>
	/// Drains every pending response in one call. A response whose "data" key is missing, or whose
	/// type has no dispatcher, is skipped. Otherwise each Hashtable in the "data" list goes to the
	/// dispatcher in list order, so one response can carry several commands.
	/// </summary>
	public void update()
	{
		while (MultiNetworkManager.getInstance().response())
		{
			Hashtable receiveData = MultiNetworkManager.getInstance().m_receiveData;
			MultiComBase.SEND send = (MultiComBase.SEND)AScomp.toInt(receiveData["type"]);
			if (!receiveData.ContainsKey("data") || !this._aCbSwitch.ContainsKey(send))
			{
				continue;
			}
			foreach (Hashtable param in (receiveData["data"] as ArrayList))
			{
				this._aCbSwitch[send](param);
			}
		}
	}

	/// <summary>
	/// Runs the master's select-command handling on the host's own input directly, without a
	/// network round trip; the assert limits this to the host.
	/// </summary>
	public void pushHostSelectCommand(Hashtable param)
	{
		global::DebugUtil.assert(MultiNetworkManager.getInstance().m_bHost, "hostのみ使用できる");
		this._masterSelectCommand(param);
	}

	/// <summary>
	/// An empty entry is ignored. A "com" code with no handler in the slave table is dropped
	/// without error.
	/// </summary>
	private void _updateSlave(Hashtable param)
	{
		if (param.Keys.Count == 0)
		{
			return;
		}
		MultiComBase.COM key = (MultiComBase.COM)AScomp.toInt(param["com"]);
		if (this._aUpdateSlave.ContainsKey(key))
		{
			this._aUpdateSlave[key](param);
		}
	}

	/// <summary>
	/// Every peer, host included, seeds the battle random generator from key "0", so all peers draw
	/// from the same seed.
	/// </summary>
	private void _slaveGetParadeStart(Hashtable param)
	{
		this._battleParam.m_bGetParadeStartOk = true;
		this._battleParam.m_rand = new ZnRandom((uint?)AScomp.toUint(param["0"]));
		// Only non-hosts take the emote id list from key "1"; the host returns before reading it.
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		ArrayList arrayList = param["1"] as ArrayList;
		// A new list replaces any earlier one, so a repeated message does not append duplicates.
		this._battleParam.m_aEmoteIdList = new List<int>();
		foreach (int item in arrayList)
		{
			this._battleParam.m_aEmoteIdList.Add(item);
		}
	}

	private void _slaveParadeLoadOk(Hashtable param)
	{
		this._battleParam.m_bLoadOk = true;
	}

	private void _slaveTurn(Hashtable param)
	{
	}

	/// <summary>
	/// Adds retryCount stock commands to the monster, but only on the peer that owns it or on the
	/// host. Other peers, and unknown ids, change nothing.
	/// </summary>
	private void _slaveRetryCommand(Hashtable param)
	{
		int num = AScomp.toInt(param["0"]);
		int retryCount = AScomp.toInt(param["1"]);
		MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(num) as MultiBattleMonster;
		if (multiBattleMonster != null && (multiBattleMonster.m_bMyMons || MultiNetworkManager.getInstance().m_bHost))
		{
			multiBattleMonster.addStockCommand(retryCount);
		}
	}

	/// <summary>
	/// Keys: "0" and "1" are ints, "3" and "4" flags, "6" an int, "8" an optional action count, "7"
	/// the enemy position list.
	/// </summary>
	private void _slaveRequestAttack(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		MultiOrderAttack order = new MultiOrderAttack(AScomp.toInt(param["0"]), AScomp.toInt(param["1"]), AScomp.toBoolean(param["3"]), AScomp.toBoolean(param["4"]), AScomp.toInt(param["6"]));
		// Each queued order carries the sender's frame counter taken from the common label key.
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		if (param.ContainsKey("8"))
		{
			order.m_nowActionCount = AScomp.toInt(param["8"]);
		}
		this._creatureManager.addOrderRequest(order);
		MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(order.m_uniqueId) as MultiBattleMonster;
		// Division-1 monsters have their delay reset once their order is queued.
		if (multiBattleMonster != null && multiBattleMonster.m_division == 1)
		{
			multiBattleMonster.m_multiProf.resetDelay();
		}
		// Runs after the order is queued, and updates positions of division-1 monsters from the
		// list sent with the attack.
		this._adjustEnemyPosition(param["7"] as ArrayList);
	}

	/// <summary>
	/// Walks division-1 monsters and copies the "position" of the entry whose "id" matches. A
	/// monster with no entry keeps its old position, and an entry with no monster is left in the
	/// list.
	/// </summary>
	private void _adjustEnemyPosition(ArrayList aEmemyPosition)
	{
		foreach (MultiBattleMonster multiBattleMonster in this._creatureManager.getMonsters(1))
		{
			foreach (Hashtable hashtable in aEmemyPosition)
			{
				if (AScomp.toInt(hashtable["id"]) == multiBattleMonster.m_uniqId)
				{
					multiBattleMonster.m_enemyMovePosition = AScomp.toFloat(hashtable["position"]);
					// Removing the match shrinks the list for later monsters. The break is needed
					// so the inner foreach never continues over the list it just changed.
					aEmemyPosition.Remove(hashtable);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Unlike the attack, key "2" is passed second and "6" as a string; "4" is the optional action
	/// count.
	/// </summary>
	private void _slaveRequestSkillStart(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		MultiOrderSkillStart order = new MultiOrderSkillStart(AScomp.toInt(param["0"]), AScomp.toInt(param["2"]), AScomp.toString(param["6"]), AScomp.toInt(param["1"]), AScomp.toBoolean(param["5"]), AScomp.toInt(param["3"]));
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		if (param.ContainsKey("4"))
		{
			order.m_nowActionCount = AScomp.toInt(param["4"]);
		}
		this._creatureManager.addOrderRequest(order);
		MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(order.m_uniqueId) as MultiBattleMonster;
		if (multiBattleMonster != null && multiBattleMonster.m_division == 1)
		{
			multiBattleMonster.m_multiProf.resetDelay();
		}
	}

	/// <summary>
	/// Keys "0", "1", "2" and "6" are passed through in that order.
	/// </summary>
	private void _slaveRequestSkillUse(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		MultiOrderSkillUse order = new MultiOrderSkillUse(AScomp.toInt(param["0"]), AScomp.toInt(param["1"]), AScomp.toInt(param["2"]), AScomp.toInt(param["6"]));
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	private void _slaveRequestSkillCancel(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		// The uniq id and MP are read through the command class's own accessors, not numbered
		// keys.
		MultiOrderSkillCancel order = new MultiOrderSkillCancel(MultiComRequestSkillCancel.getUniqIdFromNetData(param), MultiComRequestSkillCancel.getMpFromNetData(param));
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	private void _slaveRequestSkillExec(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		// Key "2" is passed as a nested Hashtable, and is null if it holds something else.
		MultiOrderSkillDecide order = new MultiOrderSkillDecide(AScomp.toInt(param["0"]), AScomp.toInt(param["1"]), param["2"] as Hashtable);
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	private void _slaveRequestEscape(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		MultiOrderEscape order = new MultiOrderEscape(AScomp.toInt(param["0"]));
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	private void _slaveRequesDoNothing(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		MultiOrderDoNothing order = new MultiOrderDoNothing(AScomp.toInt(param["0"]));
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	/// <summary>
	/// Key "0" is cast straight to the result enum, so it must arrive as that boxed type rather
	/// than through the int converter.
	/// </summary>
	private void _slaveDamage(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		int from_uniqId = AScomp.toInt(param["1"]);
		int to_uniqId = AScomp.toInt(param["2"]);
		MultiOrderAttackDamage.RESULT result = (MultiOrderAttackDamage.RESULT)param["0"];
		Hashtable hashtable = new Hashtable();
		hashtable = (param["4"] as Hashtable);
		int mp_damage = AScomp.toInt(param["5"]);
		int hp_damage = AScomp.toInt(param["6"]);
		MultiOrderAttackDamage order = new MultiOrderAttackDamage(from_uniqId, to_uniqId, result, hashtable, mp_damage, hp_damage);
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	private void _slaveReflectEffect(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		int target_uniqId = AScomp.toInt(param["0"]);
		int value = AScomp.toInt(param["1"]);
		int effectId = AScomp.toInt(param["2"]);
		int owner_uniqId = AScomp.toInt(param["5"]);
		int hit_num = AScomp.toInt(param["6"]);
		MultiOrderReflectEffect order = new MultiOrderReflectEffect(target_uniqId, value, effectId, owner_uniqId, hit_num);
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	/// <summary>
	/// The whole entry is passed to the order as well, so keys beyond "1", "9" and "10" reach it.
	/// </summary>
	private void _slaveEffectHit(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		int from_uniqId = AScomp.toInt(param["1"]);
		int effectId = AScomp.toInt(param["9"]);
		int num = AScomp.toInt(param["10"]);
		MultiOrderEffectHit order = new MultiOrderEffectHit(from_uniqId, effectId, num, param);
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	/// <summary>
	/// With no host check, the host queues this order too.
	/// </summary>
	private void _slaveEffectAbsorbMiss(Hashtable param)
	{
		int from_uniqId = AScomp.toInt(param["1"]);
		int target_uniqId = AScomp.toInt(param["2"]);
		bool bHeal = AScomp.toBoolean(param["3"]);
		int effectId = AScomp.toInt(param["4"]);
		int order_target_uniqId = AScomp.toInt(param["5"]);
		MultiOrderEffectAbsorbMiss order = new MultiOrderEffectAbsorbMiss(from_uniqId, target_uniqId, bHeal, effectId, order_target_uniqId);
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	/// <summary>
	/// With no host check, this order is queued on the host as well.
	/// </summary>
	private void _slaveEffectReviveMiss(Hashtable param)
	{
		int from_uniqId = AScomp.toInt(param["1"]);
		int target_uniqId = AScomp.toInt(param["2"]);
		int effectId = AScomp.toInt(param["3"]);
		MultiOrderEffectReviveMiss order = new MultiOrderEffectReviveMiss(from_uniqId, target_uniqId, effectId);
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	/// <summary>
	/// A pickup about the local player's own monster is dropped. No host check is made and no frame
	/// counter is stamped.
	/// </summary>
	private void _slavePickup(Hashtable param)
	{
		int uniqId = AScomp.toInt(param["0"]);
		MultiBattleMonster myMonster = this._creatureManager.getMyMonster();
		if (myMonster.m_uniqId == uniqId)
		{
			return;
		}
		AsPoint position = new AsPoint(AScomp.toInt(param["1"]), AScomp.toInt(param["2"]));
		MultiConst.PICKUP_ACTION pickup_action = (MultiConst.PICKUP_ACTION)param["3"];
		MultiOrderPickup order = new MultiOrderPickup(uniqId, pickup_action, position);
		this._creatureManager.addOrderRequest(order);
	}

	/// <summary>
	/// No order is queued for an id the creature manager does not know.
	/// </summary>
	private void _slaveMonsterDead(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		int num = AScomp.toInt(param["0"]);
		bool bSpEffectAllow = AScomp.toBoolean(param["1"]);
		bool bDeathByAbsorbMiss = AScomp.toBoolean(param["2"]);
		int playover = AScomp.toInt(param["3"]);
		bool bDeadOnlyBadcondition = AScomp.toBoolean(param["4"]);
		int no_damage_uniqId = AScomp.toInt(param["5"]);
		MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(num) as MultiBattleMonster;
		if (multiBattleMonster == null)
		{
			return;
		}
		MultiOrderDead order = new MultiOrderDead(num, bSpEffectAllow, bDeathByAbsorbMiss, playover, bDeadOnlyBadcondition, no_damage_uniqId);
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	/// <summary>
	/// Keys "2" and "3" form the revive position; an unknown monster id queues nothing.
	/// </summary>
	private void _slaveMonsterRevive(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		int num = AScomp.toInt(param["0"]);
		int hp = AScomp.toInt(param["1"]);
		AsPoint position = new AsPoint(AScomp.toInt(param["2"]), AScomp.toInt(param["3"]));
		int effect_id = AScomp.toInt(param["4"]);
		MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(num) as MultiBattleMonster;
		if (multiBattleMonster != null)
		{
			MultiOrderRevive order = new MultiOrderRevive(num, hp, position, effect_id);
			order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
			this._creatureManager.addOrderRequest(order);
		}
	}

	/// <summary>
	/// Cancels the chant timer of each living division-0 monster whose current skill is a chant
	/// timer. Other skills are left alone.
	/// </summary>
	private void _slaveBattleEnd(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		foreach (MultiBattleMonster multiBattleMonster in this._creatureManager.getAliveMonsters(0))
		{
			if (multiBattleMonster.m_actionMonsterSkill != null && multiBattleMonster.m_actionMonsterSkill is MultiMonsterSkillChantTimer)
			{
				(multiBattleMonster.m_actionMonsterSkill as MultiMonsterSkillChantTimer).cancelBattleEnd();
			}
		}
	}

	/// <summary>
	/// Keys "0" through "3" are read; an unknown monster id queues nothing.
	/// </summary>
	private void _slaveMonsterVerify(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		int num = AScomp.toInt(param["0"]);
		int delta = AScomp.toInt(param["1"]);
		int num2 = AScomp.toInt(param["2"]);
		int num3 = AScomp.toInt(param["3"]);
		MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(num) as MultiBattleMonster;
		if (multiBattleMonster != null)
		{
			MultiOrderVerify order = new MultiOrderVerify(num, delta, num2, num3);
			order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
			this._creatureManager.addOrderRequest(order);
		}
	}

	/// <summary>
	/// With no key "2", the value stays -1 and the flag stays true, so the attack target is always
	/// updated. When "2" is present, key "3" decides whether it is.
	/// </summary>
	private void _slaveTarget(Hashtable param)
	{
		int num = AScomp.toInt(param["0"]);
		int num2 = AScomp.toInt(param["1"]);
		int value = -1;
		bool flag = true;
		if (param.ContainsKey("2"))
		{
			value = AScomp.toInt(param["2"]);
			flag = AScomp.toBoolean(param["3"]);
		}
		// A target change about the local player's own monster is ignored.
		if (num == this._creatureManager.getMyMonster().m_uniqId)
		{
			return;
		}
		MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(num) as MultiBattleMonster;
		if (multiBattleMonster != null)
		{
			if (flag)
			{
				multiBattleMonster.m_attackTargetUniqId = num2;
			}
			if (value != -1)
			{
				MultiMonsterSkillChantTimer multiMonsterSkillChantTimer = multiBattleMonster.m_actionMonsterSkill as MultiMonsterSkillChantTimer;
				if (multiMonsterSkillChantTimer != null && multiMonsterSkillChantTimer.m_bChant)
				{
				}
			}
		}
	}

	/// <summary>
	/// Runs on the host too; the emote callback is optional and skipped when unset.
	/// </summary>
	private void _slaveEmote(Hashtable param)
	{
		int num = AScomp.toInt(param["0"]);
		int id = AScomp.toInt(param["1"]);
		if (this._battleParam.m_cbEmote != null)
		{
			this._battleParam.m_cbEmote(num, id);
		}
	}

	private void _slaveSlipDamage(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		// Only damage whose condition id is 1 becomes an order; any other slip damage is dropped
		// here.
		int uniqId = MultiComSlipDamage.getUniqId(param);
		DamageInfo damageInfo = MultiComSlipDamage.getDamageInfo(param);
		if (damageInfo.m_conditionId != 1)
		{
			return;
		}
		MultiOrderDamage order = new MultiOrderDamage(uniqId, damageInfo);
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	private void _slaveMonsterTrait(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		int num = AScomp.toInt(param["0"]);
		int key_trait = AScomp.toInt(param["1"]);
		int rate = AScomp.toInt(param["2"]);
		int hp = AScomp.toInt(param["3"]);
		Hashtable dicDrainConvert = param["4"] as Hashtable;
		MultiOrderTrait order = new MultiOrderTrait(num, key_trait, rate, hp, dicDrainConvert);
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	private void _slaveMonsterTraitEx(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
	}

	private void _slaveMonsterTension(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		MultiOrderTension order = new MultiOrderTension(MultiComTension.getUniqIdFromNetData(param), MultiComTension.getAddTensionFromNetData(param));
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	private void _slaveMonsterUseMp(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		MultiOrderUseMp order = new MultiOrderUseMp(MultiComUseMp.getUniqIdFromNetData(param), MultiComUseMp.getMpFromNetData(param));
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	/// <summary>
	/// The monster id and the add, remove and near-end lists come from the condition command's
	/// accessors.
	/// </summary>
	private void _slaveConditionUpdate(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		MultiOrderCondition order = new MultiOrderCondition(MultiComConditionUpdate.getMonsIdFromNetData(param), MultiComConditionUpdate.getAddListFromNetData(param), MultiComConditionUpdate.getRemoveListFromNetData(param), MultiComConditionUpdate.getNearEndListFromNetData(param));
		order.setFrameCounter(AScomp.toUint(param[MultiComBase.LABEL_FRAME_COUNTER]));
		this._creatureManager.addOrderRequest(order);
	}

	/// <summary>
	/// Non-hosts only; this is the one slave handler gameEnd keeps.
	/// </summary>
	private void _slaveParadeEnd(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		this._battleParam.m_bSyncParadeEnd = true;
	}

	/// <summary>
	/// Sets the sync flag on every peer, host included.
	/// </summary>
	private void _slaveBattleSynchronize(Hashtable param)
	{
		this._battleParam.m_bSyncPhase = true;
	}

	/// <summary>
	/// Non-hosts only; marks the retire on the battle parameters.
	/// </summary>
	private void _slaveParadeRetire(Hashtable param)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			return;
		}
		this._battleParam.m_bSlaveRetire = true;
	}

	/// <summary>
	/// Same rules as the slave dispatcher, but uses the master table.
	/// </summary>
	private void _updateMaster(Hashtable param)
	{
		if (param.Keys.Count == 0)
		{
			return;
		}
		MultiComBase.COM key = (MultiComBase.COM)AScomp.toInt(param["com"]);
		if (this._aUpdateMaster.ContainsKey(key))
		{
			this._aUpdateMaster[key](param);
		}
	}

	/// <summary>
	/// Records the loading peer's "id" on the battle parameters.
	/// </summary>
	private void _masterLoadOk(Hashtable param)
	{
		this._battleParam.addLoadOkId(AScomp.toInt(param["id"]));
	}

	/// <summary>
	/// Key "0" is the monster and "1" the action kind, with 1 for attack and 2 for skill. Key "4"
	/// sets the monster's action count before either branch runs. An unknown monster returns before
	/// that and changes nothing.
	/// </summary>
	private void _masterSelectCommand(Hashtable param)
	{
		int num = AScomp.toInt(param["0"]);
		int num2 = AScomp.toInt(param["1"]);
		MultiBattleMonster multiBattleMonster = this._creatureManager.getMonster(num) as MultiBattleMonster;
		if (multiBattleMonster == null)
		{
			return;
		}
		int num3 = AScomp.toInt(param["4"]);
		multiBattleMonster.m_nowActionCount = num3;
		if (num2 == 1)
		{
			int action_extendArgument = 0;
			// A missing key "2" leaves the extend argument at 0.
			if (param.ContainsKey("2"))
			{
				action_extendArgument = AScomp.toInt(param["2"]);
			}
			bool bNoChangeEnemy = AScomp.toBoolean(param["5"]);
			MultiMonsterInputAttack item = new MultiMonsterInputAttack(num, action_extendArgument, bNoChangeEnemy);
			this._creatureManager.m_aPlayerInputStack.Add(item);
		}
		if (num2 == 2)
		{
			int action_extendArgument2 = 0;
			if (param.ContainsKey("2"))
			{
				action_extendArgument2 = AScomp.toInt(param["2"]);
			}
			int num4 = 0;
			if (param.ContainsKey("3"))
			{
				num4 = AScomp.toInt(param["3"]);
			}
			// A skill input is stacked only for a skill id above 0; a missing or zero key "3" adds
			// nothing.
			if (num4 > 0)
			{
				MultiMonsterInputSkill item2 = new MultiMonsterInputSkill(num, num4, string.Empty, action_extendArgument2, -1);
				this._creatureManager.m_aPlayerInputStack.Add(item2);
			}
		}
		// When the action count is 0 and the monster has more than one stock, the extra stock goes
		// out to slaves. For example, a stock of 3 sends a retry of 2, which the owning peer and
		// the host add back in the retry handler.
		if (num3 == 0)
		{
			int stockCount = multiBattleMonster.getStockCount();
			if (stockCount > 1)
			{
				MultiNetworkManager.getInstance().sendCommand(new MultiComRetryCommand(num, stockCount - 1));
			}
		}
	}

	/// <summary>
	/// Relays the entry unchanged to all slaves as a slave-bound pickup.
	/// </summary>
	private void _masterPickup(Hashtable param)
	{
		MultiNetworkManager.getInstance().sendCommand(new MultiComPickup(param, MultiComBase.SEND.SLAVE));
	}

	/// <summary>
	/// Relays the target entry to slaves; the sender drops its own copy in the slave target
	/// handler.
	/// </summary>
	private void _masterTarget(Hashtable param)
	{
		MultiNetworkManager.getInstance().sendCommand(new MultiComTarget(param, MultiComBase.SEND.SLAVE));
	}

	/// <summary>
	/// Only the master rolls, using the global random instance. Condition 5 is removed only when
	/// the monster has it and the draw from 0 to 99 is below 20.
	/// </summary>
	private void _masterTouchSleep(Hashtable param)
	{
		int num = AScomp.toInt(param["0"]);
		BattleMonster monster = this._creatureManager.getMonster(num);
		if (monster != null && monster.isCondition(5) && ZnRandom.globalInstance().getRange16(0, 99) < 20)
		{
			monster.removeCondition(5);
		}
	}

	/// <summary>
	/// Relays the emote to slaves, where the emote callback fires.
	/// </summary>
	private void _masterEmote(Hashtable param)
	{
		MultiNetworkManager.getInstance().sendCommand(new MultiComEmote(param, MultiComBase.SEND.SLAVE));
	}

	/// <summary>
	/// Records which player has answered the phase sync.
	/// </summary>
	private void _masterBattleSynchronize(Hashtable param)
	{
		int id = AScomp.toInt(param["0"]);
		this._battleParam.addSyncPhasePlayerId(id);
	}

	/// <summary>
	/// Shared signature of both dispatchers and every command handler.
	/// </summary>
	private delegate void callbackUpdate(Hashtable param);
}
