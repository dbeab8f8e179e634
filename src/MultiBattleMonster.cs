/*
 * Extends BattleMonster for networked multi-player battles in which one peer is the host. On the
 * host, damage, misses, deaths, revives, tension, traits, reflects and transformations are
 * resolved locally and then sent through the MultiCreatureManager send methods and callbacks. Each
 * message is tagged with the attacker's action number and elapsed action time. Clients skip their
 * own resolution and replay the host's results through the *Play, *Slave and serverOrder* methods,
 * using isNotPlayDamage to wait until their own action reaches the host's time. Turn flow runs
 * from calculateDelay, which consumes delay each frame, to controlDelay, which turns a finished
 * delay into a stored turn, to _setCallPossibleAction, which fires the possible-action callback in
 * the accept and fight modes. The class also owns an enemy action gauge, a player emote view, a
 * player number icon and the drift and base-position pull that keep monsters inside the field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.swf;
using System.Linq;

public class MultiBattleMonster : BattleMonster
{
	/// <summary>
	/// Rate multipliers picked by calculateDelay from the agility stage; _SPEED_UP2 is also the
	/// stat multiplier used by angerTurn.
	/// </summary>
	private const float _SPEED_UP1 = 1.25f;
	private const float _SPEED_UP2 = 1.5f;
	private const float _SPEED_DOWN1 = 0.8f;
	private const float _SPEED_DOWN2 = 2.0f / 3.0f;

	/// <summary>
	/// Field X bounds before the background scroll offset and half the collision size are applied
	/// in getBattleFieldLimitRight and getBattleFieldLimitLeft.
	/// </summary>
	public const float MULTI_MONSTER_BATTLE_RIGHT = 1470;
	public const float MULTI_MONSTER_BATTLE_LEFT = 330;

	/// <summary>
	/// Carries every argument of an addDamage call except the attacker across the network.
	/// getNetData and setNetData must use the same keys, so a new field needs to be added to both.
	/// </summary>
	public class addDamageParam
	{
		public DamageInfo		m_dmg;
		public int				m_tension;
		public bool				m_bFlash;
		public bool				m_bKnockback;
		public int				m_hierarchy;
		public int				m_numCombo;
		public bool				m_bMessage;
		public bool				m_bNormal;
		public bool				m_bZeroMiss;
		public bool				m_bDisableHomete;

		public addDamageParam() {}
		//ネット送信用に変換
		public Hashtable getNetData()
		{
			// Each key here is read back under the same name by setNetData on the receiving side.
			Hashtable param = new Hashtable();
			param["dmg"]			= m_dmg.getMultiParam();
			param["tension"]		= m_tension;
			param["bFlash"]			= m_bFlash;
			param["bKnockback"]		= m_bKnockback;
			param["hierarchy"]		= m_hierarchy;
			param["numCombo"]		= m_numCombo;
			param["bMessage"]		= m_bMessage;
			param["bNormal"]		= m_bNormal;
			param["bZeroMiss"]		= m_bZeroMiss;
			param["bDisableHomete"]	= m_bDisableHomete;
			return param;
		}
		//ネットから受信内容を反映
		public void setNetData(Hashtable param)
		{
			// A fresh DamageInfo is built first and then filled from the nested "dmg" table that
			// getMultiParam produced on the sending side.
			m_dmg					= new DamageInfo(-1,-1,0,0,0);
			m_dmg.setMultiParam(param["dmg"] as Hashtable);
			// Values arrive as untyped Hashtable entries, so each one is converted through AScomp
			// rather than cast.
			m_tension				= AScomp.toInt(param["tension"]);
			m_bFlash				= AScomp.toBoolean(param["bFlash"]);
			m_bKnockback			= AScomp.toBoolean(param["bKnockback"]);
			m_hierarchy				= AScomp.toInt(param["hierarchy"]);
			m_numCombo				= AScomp.toInt(param["numCombo"]);
			m_bMessage				= AScomp.toBoolean(param["bMessage"]);
			m_bNormal				= AScomp.toBoolean(param["bNormal"]);
			m_bZeroMiss				= AScomp.toBoolean(param["bZeroMiss"]);
			m_bDisableHomete		= AScomp.toBoolean(param["bDisableHomete"]);
		}
	}
	/// <summary>
	/// Network form of an attackedMiss call, built by attackedMiss on the host and decoded by
	/// playAttackDamage on clients.
	/// </summary>
	public class attackedMissParam
	{
		public bool					m_bZeroMiss;
		public int					m_hierarchy;
		public bool					m_bInvalid;

		public attackedMissParam() {}
		//ネット送信用に変換
		public Hashtable getNetData()
		{
			Hashtable param = new Hashtable();
			param["bZeroMiss"]		= m_bZeroMiss;
			param["hierarchy"]		= m_hierarchy;
			param["bInvalid"]		= m_bInvalid;
			return param;
		}
		//ネットから受信内容を反映
		public void setNetData(Hashtable param)
		{
			m_bZeroMiss				= AScomp.toBoolean(param["bZeroMiss"]);
			m_hierarchy				= AScomp.toInt(param["hierarchy"]);
			m_bInvalid				= AScomp.toBoolean(param["bInvalid"]);
		}
	}

	/// <summary>
	/// Holds the last pickup action and its position. The position is taken from pos.clone() rather
	/// than kept as the caller's reference.
	/// </summary>
	public class PickupData
	{
		private AsPoint _pos;
		private MultiConst.PICKUP_ACTION _action;
		public PickupData(MultiConst.PICKUP_ACTION act, AsPoint pos)
		{
			_action = act;
			_pos = pos.clone();
		}
		public AsPoint m_pos
		{ get { return _pos; } }
		public MultiConst.PICKUP_ACTION m_action
		{ get { return _action; } }
		/// <summary>
		/// With no position only the action changes, so endDrag can mark a release while keeping
		/// the point where the pickup happened.
		/// </summary>
		public void update(MultiConst.PICKUP_ACTION act, AsPoint pos = null)
		{
			_action = act;
			if (pos != null) _pos = pos.clone();
		}
	}

	/// <summary>
	/// Gauge drawn under an enemy monster. It is created only when the division is 1, follows the
	/// bottom centre of the monster's collision rect, shows delay progress as a frame from 0 to
	/// 100, and switches its colour label by condition.
	/// </summary>
	public class MultiBattleMonsterActionGauge
	{
		private enum _MODE
		{
			NORMAL,
			PIORIMU,
			BOMIE,
		}

		private BattleMonster       _monster;
		private MovieClip           _mc;
		private MovieClip           _gaugeMc;
		private pumpkin.display.Sprite _layer;
		private _MODE               _recentMode;

		/// <summary>
		/// The clip is added to the layer and placed at once, so it does not show at the origin for
		/// a frame before the first control.
		/// </summary>
		public MultiBattleMonsterActionGauge(BattleMonster monster, pumpkin.display.Sprite layer)
		{
			_monster = monster;
			_mc = ResourceManager.getInstance().createResource("EnemyActionGaugeMc", "MultiBattle/UI_MultiParade.swf");
			_gaugeMc = _mc.getChildByName("gaugeMc") as MovieClip;
			_gaugeMc.setMask(_mc.getChildByTree("maskMc"));
			_layer = layer;
			if (_monster != null && _mc != null)
			{
				_layer.addChild(_mc);
				_updatePoint();
			}
		}

		/// <summary>
		/// After release, control returns at once because _mc is null, so a late control call does
		/// nothing.
		/// </summary>
		public void release()
		{
			ZnUtils.removeParent(_mc);
			_monster = null;
			_mc = null;
			_gaugeMc = null;
			_layer = null;
		}

		/// <summary>
		/// Runs once per frame from MultiBattleMonster.control: position first, then colour, then
		/// fill.
		/// </summary>
		public void control()
		{
			if (_mc == null) return;
			_updatePoint();
			_updateColor();
			_updateGaugeRatio();
		}
		
		public void visibleGauge(bool bVisible)
		{
			if (_mc != null) _mc.visible = bVisible;
		}

		/// <summary>
		/// Converts the bottom centre of the global collision rect into the parent's local space,
		/// so the gauge sits at the monster's feet however the layer is scrolled.
		/// </summary>
		private void _updatePoint()
		{
			Rect collisionRect = _monster.m_mcMons.m_collisionGlobalRect.rect;
			Vector2 globalPoint = new Vector2(collisionRect.center.x, collisionRect.yMax);
			Vector2 localPoint = _mc.parent.globalToLocal(globalPoint);
			_mc.x = localPoint.x;
			_mc.y = localPoint.y;
		}

		private void _updateGaugeRatio()
		{
			MultiProfileMonster multiProf = _monster.m_profMons as MultiProfileMonster;
			// Stored turns plus the filled part of the current delay. Example: 0 stored with delay
			// 300 of max 1000 gives 0.7, shown at frame 70; any stored turn clamps the frame to
			// 100.
			float ratio = multiProf.m_stockCommand + (1.0f - multiProf.m_actionDelay / multiProf.getActionDelayMax());
			_mc.setFrame((int)Mathf.Max(Mathf.Min(ratio * 100.0f, 100.0f), 0.0f));
		}

		private void _updateColor()
		{
			List<ConditionInfo> conditions = _monster.m_conditionManager.m_availableConditionInfo;
			_MODE nextMode = _MODE.NORMAL;
			// Pi_ori_mi is checked first, so when both conditions are present the gauge shows the
			// piorimu colour.
			if (conditions.Any(p => p.m_id == (int)BattleMonster.CONDITION.pi_ori_mi)) nextMode = _MODE.PIORIMU;
			else if (conditions.Any(p => p.m_id == (int)BattleMonster.CONDITION.bomie)) nextMode = _MODE.BOMIE;
			// The label is changed only when the mode changes. _recentMode starts as NORMAL, so
			// the first call sets nothing in the normal state.
			if (_recentMode != nextMode)
			{
				_changeMode(_gaugeMc, nextMode);
			}
		}

		/// <summary>
		/// Records the mode it applied, which is what lets _updateColor skip StopLabel while the
		/// mode is unchanged.
		/// </summary>
		private void _changeMode(MovieClip gaugeMc, _MODE mode)
		{
			string label = string.Empty;
			switch (mode)
			{
				case _MODE.NORMAL: label = "normal"; break;
				case _MODE.BOMIE: label = "bomie"; break;
				case _MODE.PIORIMU: label = "piorimu"; break;
			}
			gaugeMc.StopLabel(label);
			_recentMode = mode;
		}
	}


	/// <summary>
	/// Created only for division 1; it stays null for other monsters, so every use is null-checked.
	/// </summary>
	private MultiBattleMonsterActionGauge                       _actionGauge;
	/// <summary>
	/// Created only for division 0; addEmote and control do nothing for other monsters.
	/// </summary>
	private EmoteView                                           _emoteView;
	/// <summary>
	/// Set by addStockCommand and subStockCommand, then consumed by _setCallPossibleAction, which
	/// fires the possible-action callback at most once for each time it is set.
	/// </summary>
	private bool                                                _bCallPossibleAction;
	/// <summary>
	/// Home point that _moveBasePoint pulls the monster back toward; enemies set it from their
	/// drift, players from their clamped current position.
	/// </summary>
	private AsPoint                                             _basePos;
	private bool                                                _bDisconnect;
	/// <summary>
	/// Cleared elsewhere and set back to true in _endModeAction; while it is false the delay stops
	/// running (see m_bCanCalculateDelay).
	/// </summary>
	private bool                                                _bEnableInput;
	/// <summary>
	/// When set, the action number and time of this emission replace the attacker's own values in
	/// outgoing damage, miss and reflect messages.
	/// </summary>
	private MultiEmissionRemoteAttack                          	_hitEmission;
	/// <summary>
	/// Zeroed by resetActionGuage whenever the stock is empty.
	/// </summary>
	private int                                                 _nowActionCount;
	private bool												_bAngerTurn;

	private MovieClip											_playerIcon;

	/// <summary>
	/// Starts at -1 in the constructor; it is only stored and read here.
	/// </summary>
	protected int												_deadActionNum;
	protected EffectOtherHand									_otherHand;

	protected PickupData										_orderPickup;

	//敵モンスター動作用パラメータ
	private float												_enemyMovePosition;
	private float												_enemyMoveAccel;
	/// <summary>
	/// Frequency multipliers for the secondary X and Y waves in getMoveEnemyPoint.
	/// </summary>
	private Vector2												_enemyMoveAdd;

	//アクションパラメータ
	private int													_actionNum;
	/// <summary>
	/// Started by setActionNum, read into _actionTime on every action frame, and stopped in
	/// _endModeAction.
	/// </summary>
	private MultiBattleStopwatch								_sp;
	private int													_actionTime;

	//死亡ロック用パラメータ
	private bool												_bNowDead;

	//行進中ポジション
	private AsPoint												_marchPos;


	/// <summary>
	/// Nesting depth of attackedMiss and the replay methods; attackedMiss reads it to tell an
	/// outermost call from a nested one.
	/// </summary>
	private int													_stackCount = 0;

	/****************************************
	* コンストラクタ
	****************************************/

	public MultiBattleMonster(MultiCreatureManager cmanager, int division, MultiProfileMonster profMons)
		:base(cmanager, division, profMons)
	{
		// -1 means no attack target has been chosen yet.
		m_attackTargetUniqId = -1;
		_bResetAttackMotion = true;
		_bEnableInput = true;
		_basePos = new AsPoint();
		// Does nothing unless this is a player monster.
		_initPlayerNumberIcon(division, profMons.m_playerId);
		// The gauge is attached to the battle effect sprite rather than the monster's caption, so
		// it is positioned through globalToLocal every frame.
		if (_division == 1) _actionGauge = new MultiBattleMonsterActionGauge(this, _manager.m_battleParam.m_sprEffect);
		if (_division == 0) _emoteView = new EmoteView(_mcMons.m_sprCaption, cmanager.m_multiBattleParam.m_emoteBmpManager);
		_sp = new MultiBattleStopwatch();
		_hitEmission = null;
		_deadActionNum = -1;
		_bNowDead = false;

		//敵擬似移動ランダムパラ
		ZnRandom r = (m_manager.m_battleParam as MultiBattleParam).m_rand;
		//生成直後はReleaseで初期化
		_orderPickup = new PickupData(MultiConst.PICKUP_ACTION.RELEASE, new AsPoint());
		if (division == (int)DIV.ENEMY)
		{
			// Enemy drift comes from the shared battle random source, so every peer reading it in
			// the same order gets the same phase, speed and frequency factors.
			_enemyMovePosition = r.get16() / 65535.0f * Mathf.PI * 2.0f;
			// Phase step per frame taken from the 7..10 range scaled by 0.001, so a full orbit
			// takes several hundred fight frames.
			_enemyMoveAccel = r.getRange16(7, 10) * 0.001f;
			// Each factor is between about 1.22 and 2.0, which makes the secondary wobble faster
			// than the main orbit.
			_enemyMoveAdd = new Vector2(r.getRange16(40000, 65535) / 65535.0f * 2f, r.getRange16(40000, 65535) / 65535.0f * 2f);
		}
	}

	public MultiProfileMonster m_multiProf
	{ get { return _profMons as MultiProfileMonster; } }
	public MultiCreatureManager m_multiCreatureManager
	{ get { return _manager as MultiCreatureManager; } }

	/// <summary>
	/// Always 100; nothing in this class reads it.
	/// </summary>
	public float m_gaugeBonus
	{ get { return 100.0f; } }
	/// <summary>
	/// True only when this is the monster the manager reports as the local player's own.
	/// </summary>
	public bool m_bMyMons
	{ get { return m_multiCreatureManager.getMyMonster().m_uniqId == m_uniqId; } }
	/// <summary>
	/// Write-only; it stores value.clone(), so later changes to the caller's point do not move the
	/// base.
	/// </summary>
	public AsPoint m_basePos
	{ set { _basePos = value.clone(); } }
	public bool m_bDisconnect
	{ get { return _bDisconnect; } set { _bDisconnect = value; } }
	public bool m_bEnableInput
	{ get { return _bEnableInput; } set { _bEnableInput = value; } }
	public MultiEmissionRemoteAttack m_hitEmission
	{ get { return _hitEmission; } set { _hitEmission = value; } }
	public int m_nowActionCount
	{ get { return _nowActionCount; } set { _nowActionCount = value; } }
	public bool m_bCheckPossibleActionTraitBadTemperSlave { get; set; }
	/// <summary>
	/// A monster in panic cannot be picked up even when the base class would allow it.
	/// </summary>
	public override bool m_bDraggable
	{ get { return base.m_bDraggable && !isCondition((int)BattleMonster.CONDITION.panic); } }
	public bool m_bAngerTurn
	{ get { return _bAngerTurn; } }

	public int m_deadActionNum
	{ set { _deadActionNum = value; } get { return _deadActionNum; } }

	public PickupData m_orderPickup { get { return _orderPickup; } }

	/// <summary>
	/// Shifts both the current and base X by the same amount, so the pull in _moveBasePoint sees no
	/// new gap and does not move the monster back. Y is left unchanged.
	/// </summary>
	public void moveBasePos(AsPoint pos)
	{
		_pos.x += pos.x;
		_basePos.x += pos.x;
	}
	
	/// <summary>
	/// Helpers are released before base.release, and each reference is cleared so a second release
	/// call skips them.
	/// </summary>
	public override void release()
	{
		if (_extendSkill != null)
		{
			_extendSkill.release();
		}
		_extendSkill = null;
		if (_emoteView != null)
		{
			_emoteView.release();
		}
		_emoteView = null;
		if (_actionGauge != null)
		{
			_actionGauge.release();
		}
		_actionGauge = null;
		if (_playerIcon != null)
		{
			_playerIcon = ZnUtils.removeParent(_playerIcon);
		}
		_orderPickup = null;
		base.release();
	}

	/// <summary>
	/// Dragging pauses control in the same way as the base pause conditions.
	/// </summary>
	protected override bool _isControlPauseCheck()
	{
		return base._isControlPauseCheck() || isDrag();
	}

	public override void control()
	{
		// Base control runs first, so the gauge and emote work from this frame's monster state and
		// position.
		base.control();
		if (_actionGauge != null)
		{
			_actionGauge.control();
		}
		if (_emoteView != null)
		{
			_emoteView.control();
		}
	}

	/// <summary>
	/// True when the action delay may advance: not excluded, alive, not swooned, not under a mind
	/// condition, and no encounter wait in progress.
	/// </summary>
	public bool m_bMoveDelay
	{
		get
		{
			//行動を停止させる条件を間違えると、スキルのタイムアウトで事故になるので、共通チェックルーチンを使わずにフルで記述する
			if (isExclude() || !m_bAlive || _conditionManager.m_bSwoon || _conditionManager.isMind() || m_multiCreatureManager.m_bEncountWait)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Narrower gate used only for adding delay; it is false during an action, while dragging and
	/// while input is disabled.
	/// </summary>
	private bool m_bCanCalculateDelay
	{
		get
		{
			if (isAction() || isDrag() || !m_bEnableInput)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Chant time is used up even when no delay is added, because being able to move and needing to
	/// finish a chant are separate conditions.
	/// </summary>
	public override void calculateDelay(float progressMSec)
	{
		// A monster that cannot move consumes neither chant time nor delay.
		if (!m_bMoveDelay) return;
		// Agility stages map to rates: +1 is 1.25, +2 or more is 1.5, -1 is 0.8, -2 or less is
		// 2/3; stage 0 keeps 1.
		float ratio = 1;
		// Example: a stage of +1 gives ratio 1.25, and a stage of -3 gives 2/3.
		int upStage = _conditionManager.m_aglUpStage;
		if (upStage == 1) ratio = _SPEED_UP1;
		if (upStage >= 2) ratio = _SPEED_UP2;
		if (upStage == -1) ratio = _SPEED_DOWN1;
		if (upStage <= -2) ratio = _SPEED_DOWN2;

		//詠唱中の場合は詠唱時間を消化する
		if (_action != null && _action is MultiMonsterSkillChantTimer)
		{
			MultiMonsterSkillChantTimer timer = _action as MultiMonsterSkillChantTimer;
			if (timer != null) timer.subUseDelay(progressMSec);
		}

		//詠唱を消化しておく必要があっても動けるかでディレイ加算可否の条件が変わるケースは多い
		if (!m_bCanCalculateDelay) return;
		// How progressMSec and ratio are combined is decided inside MultiProfileMonster.subDelay.
		m_multiProf.subDelay(progressMSec, ratio);
	}

	/// <summary>
	/// Adds one stored turn only when the delay is done, the monster can move and take input,
	/// nothing is stored yet and it is active; true means a turn was added.
	/// </summary>
	public bool controlDelay()
	{
		if (m_multiProf.isDelayWaiting()) return false;
		if (!m_bMoveDelay || !m_bCanCalculateDelay) return false;
		else
		//何かしらストックしている場合はは、以降の処理は、ストックの有無に関わらず行わない
		if (m_multiProf.m_stockCommand >= 1)
		{
			return false;
		}
		else
		//行動中か詠唱中ならばディレイ加算門は閉じられる
		if (m_conditionManager.m_bDeActive)
		{
			return false;
		}

		// Also sets the possible-action flag and clears the AI delay count (see addStockCommand).
		addStockCommand(1);
		return true;
	}

	protected override MonsterCloseAttack _createMonsterCloseAttack(int targetId)
	{
		// Factory overrides so that close attacks, remote attacks and skills use the multi-player
		// action classes.
		return new MultiMonsterCloseAttack(this, targetId);
	}

	protected override MonsterRemoteAttack _createMonsterRemoteAttack(int targetId, bool bWait)
	{
		return new MultiMonsterRemoteAttack(this, targetId, bWait);
	}

	protected override MonsterSkill _createMonsterSkill(SkillBase skill, int targetId)
	{
		// Skill actions receive the host flag at creation, so host and client chant timers can
		// behave differently.
		return new MultiMonsterSkillChantTimer(this, skill, targetId, MultiNetworkManager.getInstance().m_bHost);
	}


	//マルチではスキルアクション移行後のAIスクリプトを停止する
	protected override void _stopAiAction(bool sw)
	{
	}

	/// <summary>
	/// Sets the callback flag so the next accept or fight frame reports a possible action, and
	/// zeroes the AI delay count so the action can happen at once.
	/// </summary>
	public void addStockCommand(int stock)
	{
		m_multiProf.addStockCommand(stock);
		_bCallPossibleAction = true;
		//今動ける程度間があくまでストックなしでもすぐできるようにディレイカウントをクリアする。
		_aiProf.m_delayCount = 0;
	}

	/// <summary>
	/// Keeps the callback flag set while turns remain. When the last turn is used, the AI delay
	/// count is set to 100 so there is a short pause before the next action.
	/// </summary>
	public void subStockCommand()
	{
		m_multiProf.subStockCommand();
		// The "possible action" callback is fired again as long as turns remain.
		_bCallPossibleAction = m_multiProf.m_stockCommand > 0;
		if (m_multiProf.m_stockCommand == 0)
		{
			//ストックがなくなったら何か動けるようになるディレイを多少設けて一呼吸置く(即スキル発動などはしないように)
			_aiProf.m_delayCount = 100.0f;
		}
	}

	/// <summary>
	/// Calls resetActionGuage after the stock reset, which resets the delay only if the stock now
	/// reads zero.
	/// </summary>
	public void resetStockCommand()
	{
		m_multiProf.resetStockCommand();
		resetActionGuage();
		//ストックリセット時も少し呼吸を置く
		_aiProf.m_delayCount = 100.0f;
	}

	/// <summary>
	/// Only an active action is moved to CLOSE_READY; in any other mode nothing happens.
	/// </summary>
	public void refreshAction()
	{
		if (isAction())
		{
			_setMode(Mode.CLOSE_READY);
		}
	}

	protected  override void _createStatus()
	{
		_status = new MultiMonsterStatus(this);
	}

	/// <summary>
	/// Relies on _createStatus having made the status a MultiMonsterStatus.
	/// </summary>
	public void verify(MultiOrderVerify order)
	{
		(_status as MultiMonsterStatus).verify(order);
	}

	/// <summary>
	/// Adds at most one other-hand effect at a time; a new one is made only when the effect manager
	/// no longer holds the current one.
	/// </summary>
	public void addOtherHand()
	{
		if(!m_effectManager.isExist(_otherHand))
		{
			_otherHand = new EffectOtherHand(this,ProcessMain.getInstance().getPriority(PRI.EOT));
			m_effectManager.addEffect(_otherHand);
		}
	}

	/// <summary>
	/// Empty override: no evaluation effect is shown in multi-player.
	/// </summary>
	public override void startAcceptEvaluate(int effectDelay)
	{
		//評価演出はない
	}

	public override bool m_bTargettableDirection { get { return true; } }
	public override bool m_bTargettableAliveAction { get { return m_bAlive; } }
	/// <summary>
	/// Target chosen for the next attack; -1 after construction.
	/// </summary>
	public int m_attackTargetUniqId { get; set; }

	protected override void _initTargetMarker()
	{
		// Uses the multi-player target marker class in place of the base marker.
		_effectTargetMarker = new EffectMultiBattleTargetMarker(_mcMons, _manager.m_battleParam.getPrioritySpr(PRI.EMT_TM));
		_effectManager.addEffect(_effectTargetMarker);
	}

	public override void setTargetMarker(bool enable)
	{
		base.setTargetMarker(enable);
	}

	public void visiblePlayerIcon(bool bVisible)
	{
		if (_playerIcon != null) _playerIcon.visible = bVisible;
	}

	/// <summary>
	/// Builds the "Np" label from the zero-based player number; player 0 shows "1p", player 1 shows
	/// "2p".
	/// </summary>
	private void _initPlayerNumberIcon(int division, int playerNumber)
	{
		if (division != (int)DIV.PLAYER) return;
		// プレイヤー用アイコンの作成
		_playerIcon = ResourceManager.getInstance().createResource("StatusIconMc", "MultiBattle/UI_MultiParade.swf");
		// The outer clip is set to its multi-player number frame before the inner number icon is
		// labelled.
		_playerIcon.StopLabel("muitiPlayerNum");
		DisplayObject playerIconMc = _playerIcon.getChildByTree("playerNumIconMc");
		playerIconMc.StopLabel(string.Format("{0}p", playerNumber + 1));
		var parent = _mcMons.m_sprCaption as DisplayObjectContainer;
		parent.addChild(_playerIcon);
	}

	public override bool startDrag()
	{
		return base.startDrag();
	}

	/// <summary>
	/// The release is recorded before the base landing logic runs, so anything the landing triggers
	/// already sees RELEASE.
	/// </summary>
	public override void endDrag(LandingCallback cbEnd = null)
	{
		_orderPickup.update(MultiConst.PICKUP_ACTION.RELEASE);
		base.endDrag(cbEnd);
	}

	/// <summary>
	/// On leaving direct mode the current position becomes the base, so _moveBasePoint does not
	/// pull the monster back to an old point.
	/// </summary>
	public override void setDirectMode(bool bFlag)
	{
		base.setDirectMode(bFlag);
		if (!bFlag)
		{
			_basePos.x = _pos.x;
			_basePos.y = _pos.y;
		}
	}

	/// <summary>
	/// The gauge is hidden or shown together with the monster body.
	/// </summary>
	public override void visible(bool bDisp)
	{
		if (_actionGauge != null) _actionGauge.visibleGauge(bDisp);
		base.visible(bDisp);
	}

	/// <summary>
	/// Players have their base reset to their own clamped position first, so a pull only happens
	/// when clamping moved the base, that is when the monster is outside the field. With return
	/// step s, a gap of 3s moves the monster by 0.5s this frame, and a gap of 2s or less moves it
	/// not at all.
	/// </summary>
	private void _moveBasePoint()
	{
		//プレイヤーは基礎を唯一動かすのが行進時のため
		//合流時に都合の良い値をセットする
		if (_division == (int)DIV.PLAYER)_setBasePos(_pos);

		AsPoint move = _basePos.subtract(_pos);
		// No pull back inside twice the return step, which stops jitter around the base; beyond
		// that the monster moves half a step per frame.
		if (move.length <= Config.MONSTER_TACTICAL_RETURN_MOVE * 2.0f) return;
		move.normalize(Config.MONSTER_TACTICAL_RETURN_MOVE * 0.5f);
		// Only _pos moves; the base stays fixed, so the gap closes over several frames.
		_pos = _pos.add(move);
	}


	/// <summary>
	/// Moves an enemy's base along its drift path. It is skipped for players, dead profiles, pauses
	/// and actions, so the phase stops advancing while an enemy acts.
	/// </summary>
	private void _moveEnemyPoint()
	{
		if (!m_bDivEnemy) return;//プレイヤー側ならリターン
		if (m_profMons.m_bDead) return;//死亡していたならリターン
		if (m_bPause) return;
		if (isAction()) return;

		// The drift is computed at the current phase, and the phase is advanced only afterwards.
		AsPoint movePos = getMoveEnemyPoint();
		_basePos.x = _profMons.m_formationPos.x + movePos.x;
		_basePos.y = _profMons.m_formationPos.y + movePos.y;

		_enemyMovePosition += _enemyMoveAccel;
	}

	/// <summary>
	/// Gives other code read and write access to the drift phase.
	/// </summary>
	public float m_enemyMovePosition
	{
		get { return _enemyMovePosition; }
		set { _enemyMovePosition = value; }
	}

	/// <summary>
	/// 移動可能相対座標を返す
	/// </summary>
	/// <returns></returns>
	public AsPoint getMoveEnemyPoint()
	{
		// Drift from the formation position: about ±48 px in X and ±36 px in Y at most, moving
		// forward by _enemyMoveAccel each frame.
		float resX = Mathf.Sin(_enemyMovePosition) * 32.0f - Mathf.Cos(_enemyMovePosition * _enemyMoveAdd.x + Mathf.PI) * 16.0f;
		float resY = Mathf.Cos(_enemyMovePosition) * 24.0f - Mathf.Sin(_enemyMovePosition * _enemyMoveAdd.y + Mathf.PI) * 12.0f;

		return new AsPoint(resX, resY);
	}

	protected override void _setMode(int mode, bool bForce = false)
	{
		//撤退中はモード変化させない
		if (_mode == BattleMonster.Mode.DEAD &&
		    mode != Mode.CLOSE && mode != Mode.READY_CONFUSION &&
		    mode != Mode.ESCAPED_BATTLE && mode != Mode.APPEAR &&
		    mode != Mode.DEAD_WAIT) return;
		base._setMode(mode, bForce);
	}

	protected override void _setModeAcceptNow()
	{
		base._setModeAcceptNow();
		//詠唱中に受け入れられると詠唱キャンセルし、行動無しからの受け入れ完了を通る
		//なので出現時の遷移が、待機に飛ばされる様になる
		if (_mode == Mode.CLOSE_CANCEL_AND_READY) _setMode(Mode.STAY_NO_ACT);
	}

	/// <summary>
	/// Pulls toward the base and fires any pending possible-action callback before the base accept
	/// logic runs.
	/// </summary>
	protected override void _controlModeAcceptNow()
	{
		_moveBasePoint();
		_setCallPossibleAction();
		base._controlModeAcceptNow();
	}

	/// <summary>
	/// Replaces the base fight control entirely: enemy drift updates the base, the pull moves
	/// toward it, then the pending callback fires and the sky height is updated.
	/// </summary>
	protected override void _controlModeFight()
	{
		_moveEnemyPoint();
		_moveBasePoint();
		_setCallPossibleAction();
		_updateNormalSkyHeight();
	}

	protected override void _controlModeAction()
	{
		// Stores elapsed milliseconds before the base action runs, so hits produced this frame
		// carry the current action time in outgoing messages.
		_actionTime = AScomp.toInt(_sp.m_elapsedMillisec);
		base._controlModeAction();
	}

	/// <summary>
	/// Order matters: the stopwatch is stopped and the manager verifies the finished action number
	/// before input is re-enabled and the gauge is reset.
	/// </summary>
	protected override void _endModeAction()
	{
		//ホストもクライアントも抜ける時はアクション終了処理を行う
		base._endModeAction();
		//アクションTimerをストップさせておく
		_sp.stop();

		(m_manager as MultiCreatureManager).actionEndVerify(this, _actionNum);

		_bEnableInput = true;
		resetActionGuage();
	}

	/// <summary>
	/// While turns are stored the delay is kept, so the gauge only resets once the stock is empty.
	/// </summary>
	public void resetActionGuage()
	{
		//スタック中はゲージをリセットしない、モンスターが動いているだけにする
		if (m_multiProf.m_stockCommand == 0)
		{
			m_multiProf.resetDelay();
			_nowActionCount = 0;
		}
	}

	/// <summary>
	/// Each new action number restarts the stopwatch, so m_actionTime is measured from this call.
	/// </summary>
	public void setActionNum(int actionNum)
	{
		_actionNum = actionNum;
		_sp.start();
	}

	public int m_actionNum
	{
		get { return _actionNum; }
	}

	public int m_actionTime
	{
		get { return _actionTime; }
	}

	/// <summary>
	/// Fires at most once for each time the flag is set; the flag is set again only by the stock
	/// methods.
	/// </summary>
	private void _setCallPossibleAction()
	{
		if (!_bCallPossibleAction) return;
		m_multiCreatureManager.m_cbMultiPossibleAction(this);
		_bCallPossibleAction = false;
	}

	/// <summary>
	/// When _bMarchStopStay is set, landing during battle goes to the condition mode, or to
	/// STAY_NO_ACT when _decideModeCondition returns -1; outside battle marching resumes.
	/// </summary>
	protected override void _exitModeLanding()
	{
		if (!_bMarchStopStay)
		{
			base._exitModeLanding();
		}
		else
		{
			//戦闘中なら状態に応じたモードに
			if (m_manager.m_mode == CreatureManager.MODE_BATTLE)
			{
				int mode = _decideModeCondition();
				if (mode == -1) _setMode(Mode.STAY_NO_ACT);
				else _setMode(mode);
			}
			//それ以外は行進を継続
			else _setMode(Mode.MARCH);
		}
	}


	//==========================================
	// 死亡モード

	protected override void _revived(int hp = -1)
	{
		base._revived(hp);
	}

	protected override void _setModeDead()
	{
		//撤退数を記録する
		if (m_division == (int)DIV.PLAYER)
		{
			(m_manager.m_battleParam as MultiBattleParam).m_regulation.m_deadCount++;
		}

		// Clients do not die on their own; they wait in DEAD_WAIT for the host's order. Once
		// serverOrderDead has set _bNowDead, the real death path runs.
		if (MultiNetworkManager.getInstance().m_bHost || _bNowDead)
		{
			//ホストなら本来の死亡モードを実行する
			//ホストが死亡漏れをするとモンスターロストにつながるのでその防御
			//クライアント側で死亡演出した後に、サーバーからの死亡連絡が来た場合も命令に従う
			base._setModeDead();
		}
		else
		{
			//クライアントなので、サーバーからの死亡命令を待つ状態に遷移させる
			m_multiProf.resetDelay();
			_setMode(Mode.DEAD_WAIT);
		}
	}

	/// <summary>
	/// Clearing the flag means the next death on a client waits for the host again.
	/// </summary>
	protected override void _endModeDead()
	{
		_bNowDead = false;
		base._endModeDead();
	}

	/// <summary>
	/// The base check runs first; its result is returned unchanged whether or not the host reports
	/// the death.
	/// </summary>
	protected override bool _checkDead(DamageInfo dmgInfo, int killType, bool bDeadRocket, bool bDeadMsg = true)
	{
		bool bDead = base._checkDead(dmgInfo, killType, bDeadRocket, bDeadMsg);
		// The host reports a death only after the base check has moved the mode to DEAD, and only
		// if a listener is set.
		if (MultiNetworkManager.getInstance().m_bHost && _mode == (int)BattleMonster.Mode.DEAD && m_multiCreatureManager.m_cbMultiMonsterDead != null)
		{
			//死亡する原因を特特定して、そのclientに通知する
			TraitSaigonoagaki trait = _abilityManager.getTrait((int)BattleMonster.TRAIT.saigonoagaki) as TraitSaigonoagaki;
			bool bSaigonoAgaki = trait != null && trait.isStart();
			m_multiCreatureManager.m_cbMultiMonsterDead(this, _bDeadRocket, _bSlainMessage, _autoReviveType, dmgInfo.m_attackMonsterId, bSaigonoAgaki);
		}
		return bDead;
	}

	/// <summary>
	/// Last-struggle checks and execution run only on the host; clients get the outcome through
	/// serverOrderDead.
	/// </summary>
	protected override void _checkSaigonoAgaki()
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			base._checkSaigonoAgaki();
		}
	}

	protected override void _executeSaigonoAgaki(TraitSaigonoagaki trait)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			base._executeSaigonoAgaki(trait);
		}
	}

	/// <summary>
	/// Client-side counterpart that only starts the trait's effect; the host returns at once.
	/// </summary>
	protected void _executeSlaveSiagonoAgaki(TraitSaigonoagaki trait)
	{
		//ホストなら通常ルートなので、実行しない
		if (MultiNetworkManager.getInstance().m_bHost) return;
		if (trait != null)
		{
			trait.startEffect();
		}
	}

	/// <summary>
	/// The damage flag is replaced by the host flag, so this call passes true on the host and false
	/// on clients whatever bDamage was.
	/// </summary>
	protected override bool _controlSaigonoAgaki(bool bDamage)
	{
		return base._controlSaigonoAgaki(MultiNetworkManager.getInstance().m_bHost);
	}

	/// <summary>
	/// Clients never pick an auto-revive type themselves; the host sends it in serverOrderDead.
	/// </summary>
	protected override int _checkAutoReviveType(DamageInfo dmgInfo)
	{
		if (!MultiNetworkManager.getInstance().m_bHost) return (int)AUTO_REVIVE_TYPE.NONE;
		return base._checkAutoReviveType(dmgInfo);
	}

	/// <summary>
	/// Clients do nothing here; they revive through serverOrderRevive with the host's position and
	/// HP value.
	/// </summary>
	public override void skillRevive(DamageInfo dmg)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			//client送信用に死亡位置を記録しておく
			if (_division == (int)DIV.PLAYER) _deadPos = _pos.clone();

			base.skillRevive(dmg);
			//クライアント側に冗長的に、命令を送る
			//何らかの理由で遷移が狂った時にも復帰できる様に、復帰命令を飛ばしておく。
			if (m_multiCreatureManager.m_cbMultiMonsterRevived != null)
			{
				MultiBattleMonster attacker = m_manager.getMonster(dmg.m_attackMonsterId) as MultiBattleMonster;
				// Sends the position recorded just above so the client revives where the host did.
				// The attacker lookup has no null check.
				m_multiCreatureManager.m_cbMultiMonsterRevived(this, dmg.m_value, _deadPos, attacker.m_actionNum);
			}
		}
	}

	//サーバー側からの命令での死亡
	public void serverOrderDead(bool bDeadRocket, bool bSlainMessage, int reviveType, bool bSaigonoAgaki)
	{
		_bDeadRocket = bDeadRocket;
		_bSlainMessage = bSlainMessage;
		_autoReviveType = reviveType;
		// HP must be zero or the pet shown at death is not removed.
		_status.m_hp = 0;//HP0にしないと死亡時のペットが消えない
		_bNowDead = true;
		// Set before the mode change, because after a false death the stop is never released
		// otherwise.
		_bCheckDead = true;//誤死亡後にストップが解除されないので最初から立てておく
		_setMode(Mode.DEAD);
		//重複する可能性のある味方側状態異常はここでも解除しておく
		(_conditionManager as MultiConditionManager).clearSlaveCondition();
		// With the last-struggle trait only its effect starts; otherwise the normal death sequence
		// begins.
		if (bSaigonoAgaki)
		{
			_executeSlaveSiagonoAgaki(_abilityManager.getTrait((int)BattleMonster.TRAIT.saigonoagaki) as TraitSaigonoagaki);
		}
		else _dead.start();
	}

	//サーバー側からの命令での復帰
	//復帰位置をホストに合わせるためにposを利用する
	public void serverOrderRevive(int hp, AsPoint pos, int actionNum)
	{
		//単純に復帰位置をホストと同じものにする。
		_deadPos = pos;
		_execRevive(hp);
	}

	protected override void _setModeMarch()
	{
		base._setModeMarch();
		// For players, and for enemies outside PvP, the scroll is subtracted here and added back
		// in _calcMarchPos, so the march point follows the background when it moves.
		_marchPos = m_pos.clone();
		if (m_bDivPlayer || !_manager.m_battleParam.m_bPvp)
		{
			_marchPos.x -= _manager.m_battleParam.m_bgInfo.m_scrollPos;
		}
	}

	protected override AsPoint _calcMarchPos()
	{
		AsPoint pos = _marchPos.clone();
		// Adds a sine wobble on top of the stored point; for example 90° gives the full amplitude
		// and 0° or 180° gives none.
		pos.x += Mathf.Sin(ZnUtils.deg2rad(_moveFluctuationX)) * _mcMons.m_moveXAmplitude;
		pos.y += Mathf.Sin(ZnUtils.deg2rad(_moveFluctuationY)) * _mcMons.m_moveYAmplitude;
		if (m_bDivPlayer || !_manager.m_battleParam.m_bPvp)
		{
			//２回り目以降は，背景が動いた分プレイヤー側の位置も補正する
			pos.x += _manager.m_battleParam.m_bgInfo.m_scrollPos;
		}
		return pos;
	}

	/// <summary>
	/// Always accepts damage here, so the base addDamage decides the outcome.
	/// </summary>
	protected override bool _addDamageCheck(DamageInfo dmg)
	{
		return true;
	}
	
	/// <summary>
	/// Returns the retry trait's multi-player stock count, or 1 when the monster has no such trait.
	/// </summary>
	public int getStockCount()
	{
		TraitDouble traitDouble = findTraitByClass((int)BattleMonster.TRAIT_CLASS.RETRY) as TraitDouble;
		if (traitDouble != null)
		{
			return traitDouble.getStockCountMulti();
		}
		return 1;
	}
	/// <summary>
	/// Empty override: the retry trait is handled through getStockCount instead.
	/// </summary>
	protected override void _checkTraitDouble()
	{
		//マルチからはここでの処理は外す
	}

	/// <summary>
	/// 生き残り戦バトル開始演出後に呼ばれるアクションの準備
	/// </summary>
	public override void battleStart()
	{
		if (m_multiCreatureManager.m_cbMultiBattleStart != null)
		{
			m_multiCreatureManager.m_cbMultiBattleStart(this);
		}
		base.battleStart();
	}

	//味方が敵を攻撃対象にできるかチェック
	public bool isValidNormalAttackAsTarget(MultiBattleMonster targetMons, bool bTestTactical = true)
	{
		if (targetMons == null) return false;
		if (targetMons.m_division != m_rivalDivision) return false;
		//下に下がっているモンスターは攻撃対象にしない
		if (bTestTactical && !isAttackableTacticalForm(targetMons)) return false;
		return targetMons.m_bTargettableAlive;
	}

	public bool isValidSkillAsTarget(MultiBattleMonster targetMons, int skillId)
	{
		return _isValidSkillAsTarget(targetMons, getSkill(skillId));
	}

	/// <summary>
	/// With no target, a skill is valid only if it needs none. A targeted skill must be bound to
	/// the target's side (friend or rival) before its own isTargettable check runs.
	/// </summary>
	protected bool _isValidSkillAsTarget(MultiBattleMonster targetMons, SkillBase skill)
	{
		if (skill == null) return false;
		if (targetMons == null) return !skill.m_bNeedTarget;
		if (skill.m_bNeedTarget)
		{
			if (!skill.isBoundFriend() && targetMons.m_division != m_rivalDivision) return false;
			if (!skill.isBoundRival() && targetMons.m_division == m_rivalDivision) return false;
		}
		return skill.isTargettable(targetMons);
	}

	protected override void _createConditionManager()
	{
		// Uses the multi-player condition manager, which serverOrderDead relies on for
		// clearSlaveCondition.
		_conditionManager = new MultiConditionManager(this, new MultiConditionFactory());
	}

	public void visibleGauge(bool bVisible)
	{
		if (_actionGauge != null) _actionGauge.visibleGauge(bVisible);
	}

	/// <summary>
	/// Ends any exclusion (host only) before the base win handling.
	/// </summary>
	public override void winEncount()
	{
		_endExcludeForce();
		base.winEncount();
	}

	/// <summary>
	/// Both overloads return null, so no level-up result comes out of battle end in multi-player.
	/// </summary>
	public override ProfileMonsterLevelup battleEndAddExp(int addedExp, int addNumKill)
	{
		//マルチではどっちにしろ入口が機能しないので訂正しない
		return null;
	}

	public override ProfileMonsterLevelup battleEndAddExp(int addedExp, int addNumKill, bool bResume)
	{
		//マルチではどっちにしろ入口が機能しないので訂正しない
		return null;
	}

	//撤退要求をAIスクリプトコールする
	public void setEscape()
	{
		// The mode change is subject to the DEAD filter in _setMode.
		_setMode(Mode.ESCAPE);
	}

	//AIスクリプトアクションの開始時
	public void beginAIScriptAction()
	{
		//AIスクリプト中はスムーズに詰めたいと思うのでアクションディレイカウンタは止めるようにしてみる
		m_aiProf.m_delayCount = 0;
		_aiAccept = AI_ACCEPT_NO_ACT;
	}

	//AIスクリプトアクションの終了時
	public void endAIScriptAction()
	{
		//AIスクリプト中のアクション停止は一時的なものとする
		m_aiProf.m_delayCount = 100.0f;
		_aiAccept = AI_ACCEPT_NONE;
	}


	//スキルのキャンセル
	public void cancelChant()
	{
		//詠唱中でないとキャンセルできない
		if (m_bChant) _setMode(Mode.CLOSE_CANCEL_AND_READY);
	}

	/// <summary>
	/// The skill from getSkill is used directly, so skillId must belong to this monster.
	/// </summary>
	public void multiSkillDecide(int skillId, Hashtable param)
	{
		SkillBase skl = getSkill(skillId);
		skl.multiDecide(param);
	}

	//現在チャント中のスキルのターゲットがきちんとしているか
	public bool isValidChantingSkill()
	{
		MonsterSkill chant = _action as MonsterSkill;
		if (chant == null) return false;
		if (chant.m_targetId == -1) return true;
		MultiBattleMonster targetMons = m_multiCreatureManager.getMonster(chant.m_targetId) as MultiBattleMonster;
		return chant.m_skill.isTargettable(targetMons);
	}

	/// <summary>
	/// Marching may start only when not already marching, dragged, acting, asleep or flinching.
	/// </summary>
	public bool isChangeModeMarch()
	{
		return !isMarchMode() && !isDrag() && !isAction() && !isCondition((int)BattleMonster.CONDITION.sleep) && !isCondition((int)BattleMonster.CONDITION.flinch);
	}

	public void setMarch()
	{
		_setMode(BattleMonster.Mode.MARCH);
	}

	public void addEmote(int emoteId)
	{
		// Only division 0 monsters have an emote view; for others this does nothing.
		if (_emoteView != null)_emoteView.addEmote(emoteId);
	}

	/// <summary>
	/// Returns the AI's chosen target id, or -1 when the AI has no candidates or declines the
	/// skill.
	/// </summary>
	public int getSkillReTarget(SkillBase skill)
	{
		int itarget = -1;
		ArrayList monslist = _aiProf.m_think.makeExternalDecisionSkillTarget(skill);
		if (monslist != null && monslist.Count > 0 && _aiProf.m_think.getExternalDecisionSkill(skill, monslist))
		{
			AIRequestData request = _aiProf.getRequest();
			itarget = request.m_targetId;
		}
		return itarget;
	}

	public BattleMonster getExternalDecisionAttack()
	{
		return _aiProf.m_think.getExternalDecisionAttack();
	}

	public bool isSingleTargetChange()
	{
		// Returns false when the chant mode has already ended, before the cast below is tried.
		if (!m_bChant) return false;//何らかの理由で詠唱モードが抜けているとnull
		return (m_actionMonsterSkill as MultiMonsterSkillChantTimer).isSingleTargetChange();
	}

	public int getSkillTargetId()
	{
		// Returns -1 when no skill action is running.
		if (m_actionMonsterSkill == null) return -1;
		return m_actionMonsterSkill.m_targetId;
	}

	/// <summary>
	/// The flag is set for any division, but only enemies get the stat boost and the anger icon;
	/// for players it changes only m_bNoTargetMode.
	/// </summary>
	public void angerTurn()
	{
		// A second order is ignored so the stats are not raised again.
		if (_bAngerTurn) return;//2度目の命令を無視
		_bAngerTurn = true;
		if (m_division == (int)DIV.ENEMY)
		{
			float bonus = _SPEED_UP2;
			// Each enemy stat is multiplied by 1.5 and rounded up, e.g. atk 7 becomes 11.
			m_status.m_atk = Mathf.CeilToInt(m_status.m_atk * bonus);
			m_status.m_def = Mathf.CeilToInt(m_status.m_def * bonus);
			m_status.m_agl = Mathf.CeilToInt(m_status.m_agl * bonus);
			m_status.m_int = Mathf.CeilToInt(m_status.m_int * bonus);
			// Critical and dodge rates are multiplied without rounding, unlike the integer stats
			// above.
			m_status.m_crt *= bonus;
			m_status.m_ddg *= bonus;

			MovieClip icon;
			icon = ResourceManager.getInstance().createResource("StatusIconMc", "MultiBattle/UI_MultiParade.swf");
			icon.StopLabel("ikari");
			var parent = _mcMons.m_sprCaption as DisplayObjectContainer;
			parent.addChild(icon);
		}
	}

	public override int m_tacticalForm
	{
		get
		{
			// An angered enemy in the default form 0 is treated as standing at the back.
			if (m_division == (int)DIV.ENEMY && _bAngerTurn && base.m_tacticalForm == 0) return (int)BattleMonster.TacticalForm.BACK;
			else return base.m_tacticalForm;
		}
	}

	public override bool m_bNoTargetMode
	{
		get
		{
			// Anger changes this only for player monsters being dragged, so they drop back to
			// their normal mode.
			bool bAnger = _bAngerTurn && m_division == (int)DIV.PLAYER;
			//怒りの状態で掴んだモンスターは、本来のモードに戻して、落としやすくしておく
			if (bAnger && isDrag()) return false;
			else return _bNoTargetMode;
		}
	}

	/// <summary>
	/// バジルーラ起動
	/// </summary>
	public override void startBasirura(int frame)
	{
		//ホストだったらネットコマンドで出す
		if (!MultiNetworkManager.getInstance().m_bHost) return;
		if (m_multiCreatureManager.m_cbMultiSkillDecide != null)
		{
			Hashtable hs = new Hashtable();
			hs["target"] = m_uniqId;
			hs["bStart"] = true;
			hs["frame"] = frame;
			m_multiCreatureManager.m_cbMultiSkillDecide(this, SkillBasirura.ID, hs);
		}
		base.startBasirura(frame);
	}

	/// <summary>
	/// スレイブのバジルーラ起動
	/// </summary>
	public void startBasiruraSlave(int frame)
	{
		//ホストでは実行しない
		if (MultiNetworkManager.getInstance().m_bHost) return;
		base.startBasirura(frame);
	}

	protected override bool _controlExclude()
	{
		// Exclusion timing is run only by the host; when it ends, clients are told through a skill
		// decide with bStart false.
		if (!MultiNetworkManager.getInstance().m_bHost) return false;
		if (base._controlExclude())
		{
			if (m_multiCreatureManager.m_cbMultiSkillDecide != null)
			{
				Hashtable hs = new Hashtable();
				hs["bStart"] = false;
				hs["target"] = m_uniqId;
				m_multiCreatureManager.m_cbMultiSkillDecide(this, SkillBasirura.ID, hs);
			}
			return true;
		}
		return false;
	}


	/// <summary>
	/// Host only; clients end exclusion through endExclude when told.
	/// </summary>
	protected void _endExcludeForce()
	{
		//勝利確定時に強制的にバジルーラを終了させる
		if (!MultiNetworkManager.getInstance().m_bHost) return;
		if (isExclude()) _excludeEndFrame = 0;
	}

	/// <summary>
	/// Client entry for the end of an exclusion sent by the host.
	/// </summary>
	public void endExclude()
	{
		if (MultiNetworkManager.getInstance().m_bHost) return;
		_endExclude();
	}

	protected override void _endExclude()
	{
		base._endExclude();
		//行進中の座標もずらす行進中は_marchPosによって位置が更新されます。 そのためbaseでは座標を調整できない
		if (m_division == (int)DIV.PLAYER)
		{
			// Marching positions come from _marchPos, so the base position shift cannot move it
			// and it is offset here by the collision size.
			_marchPos.x += m_collisionSize;
		}
		else
		{
			_marchPos.x -= m_collisionSize;
		}
	}

	/// <summary>
	/// Players reappear one collision size beyond the left limit and enemies one beyond the right,
	/// outside their own side of the field.
	/// </summary>
	protected override void _endExcludePos()
	{
		if (m_division == (int)DIV.PLAYER)
		{
			m_posX = getBattleFieldLimitLeft() - m_collisionSize;
		}
		else
		{
			m_posX = getBattleFieldLimitRight() + m_collisionSize;
		}
	}

	/// <summary>
	/// 反射を喰らったときの反応
	/// </summary>
	public override int reflectEffect(BattleMonster fromMons, int type)
	{
		int ret = 0;
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			ret = base.reflectEffect(fromMons, type);
			MultiBattleMonster posMons = fromMons as MultiBattleMonster;
			int actionNum = posMons.m_actionNum;
			int actionTime = posMons.m_actionTime;
			if (_hitEmission != null)
			{
				actionNum = _hitEmission.m_actionNum;
				actionTime = _hitEmission.m_actionTime;
			}
			m_multiCreatureManager.sendReflectEffect(fromMons.m_uniqId, m_uniqId, type, actionNum, actionTime);
		}
		else
		{
			EffectReflect effect = new EffectReflect(this, type);
			ret = effect.m_nextFrame;
		}
		return ret;
	}

	/// <summary>
	/// Replay entry that runs the base reflect whatever the host flag is.
	/// </summary>
	public int reflectEffectPlay(BattleMonster fromMons, int type)
	{
		return base.reflectEffect(fromMons, type);
	}

	/// <summary>
	/// The host only sends the absorb miss and does not call base here; the visible miss comes from
	/// absorbMissPlay.
	/// </summary>
	public override void absorbMiss(BattleMonster targetMons, bool bPlaySe)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			MultiBattleMonster posMons = targetMons as MultiBattleMonster;
			int actionNum = posMons.m_actionNum;
			int actionTime = posMons.m_actionTime;
			m_multiCreatureManager.sendAbsorbMiss(m_uniqId, posMons.m_uniqId, bPlaySe, actionNum, actionTime);
		}
	}

	public void absorbMissPlay(BattleMonster targetMons, bool bPlaySe)
	{
		base.absorbMiss(targetMons, bPlaySe);
	}

	/// <summary>
	/// The host only sends its own action timing; the effect is played through reviveMissPlay.
	/// </summary>
	public override void reviveMiss()
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			MultiBattleMonster multiMons = this as MultiBattleMonster;
			int actionNum = multiMons.m_actionNum;
			int actionTime = multiMons.m_actionTime;
			m_multiCreatureManager.sendReviveMiss(multiMons.m_uniqId, actionNum, actionTime);
		}
	}

	public void reviveMissPlay()
	{
		base.reviveMiss();
	}

	public override bool addDamage(BattleMonster fromMons, DamageInfo dmg, int tension, bool bFlash, bool bKnockback, int hierarchy, int numCombo = 1, bool bMessage = true, bool bNormal = false, bool bZeroMiss = false, bool bDisableHomete = false)
	{
		bool bHost = (MultiNetworkManager.getInstance().m_bHost);
		// Only the host resolves damage; when base.addDamage succeeds the result is sent with the
		// attacker's action number and time so clients replay it at the same point.
		if (bHost && base.addDamage(fromMons, dmg, tension, bFlash, bKnockback, hierarchy, numCombo, bMessage, bNormal, bZeroMiss, bDisableHomete)) 
		{
			//ホストになってるなら送信する
			//posInfo送信用
			MultiBattleMonster posMons = fromMons as MultiBattleMonster;
			int actionNum = posMons.m_actionNum;
			int actionTime = posMons.m_actionTime;
			//相手がエミッション経由で攻撃してきた場合はエミットタイミングを探して補完する。
			if (_hitEmission != null)
			{
				actionNum = _hitEmission.m_actionNum;
				actionTime = _hitEmission.m_actionTime;
			}
			// Every argument except the attacker is packed, and the defender id is taken from the
			// damage info, not from this monster.
			addDamageParam addParam = new addDamageParam();
			addParam.m_dmg = dmg;
			addParam.m_tension = tension;
			addParam.m_bFlash = bFlash;
			addParam.m_bKnockback = bKnockback;
			addParam.m_hierarchy = hierarchy;
			addParam.m_numCombo = numCombo;
			addParam.m_bMessage = bMessage;
			addParam.m_bNormal = bNormal;
			addParam.m_bZeroMiss = bZeroMiss;
			addParam.m_bDisableHomete = bDisableHomete;
			m_multiCreatureManager.sendAddDamage(fromMons.m_uniqId, dmg.m_defenceMonsterId, addParam.getNetData(), actionNum, actionTime);
		}

		// Returns true on every client and even when the host's base call fails, so callers never
		// see a rejected hit here.
		return true;
	}

	//サーバー側から受け取った具体的な数値を使ってスレイブ側でダメージを再現する
	public void addDamagePlay(BattleMonster fromMons, DamageInfo dmg, int tension, bool bFlash, bool bKnockback, int hierarchy, int numCombo, bool bMessage, bool bNormal, bool bZeroMiss, bool bDisableHomete)
	{
		// The counter is raised around the replay so that any attackedMiss reached from inside
		// base.addDamage counts as nested and is played locally, not sent.
		_stackCount++;
		base.addDamage(fromMons, dmg, tension, bFlash, bKnockback, hierarchy, numCombo, bMessage, bNormal, bZeroMiss, bDisableHomete);
		_stackCount--;
	}

	/// <summary>
	/// Traced cases: a direct host call has depth 1, so it sends and runs base. A direct client
	/// call has depth 1 and does neither. A call nested inside addDamagePlay has depth 2 and runs
	/// base without sending.
	/// </summary>
	public override void attackedMiss(BattleMonster fromMons, bool bZeroMiss, int hierarchy, bool bInvalid)
	{
		_stackCount++;
		bool bHost = (MultiNetworkManager.getInstance().m_bHost);
		// The host sends a miss only from the outermost call; a nested call (count above 1) comes
		// from inside a replay or another miss and is not sent again.
		if(bHost && _stackCount == 1)
		{
			//posInfo送信用
			MultiBattleMonster posMons = fromMons as MultiBattleMonster;
			int actionNum = posMons.m_actionNum;
			int actionTime = posMons.m_actionTime;
			//相手がエミッション経由で攻撃してきた場合はエミットタイミングを探して補完する。
			if (_hitEmission != null)
			{
				actionNum = _hitEmission.m_actionNum;
				actionTime = _hitEmission.m_actionTime;
			}
			attackedMissParam addParam = new attackedMissParam();
			addParam.m_bZeroMiss = bZeroMiss;
			addParam.m_hierarchy = hierarchy;
			addParam.m_bInvalid = bInvalid;
			m_multiCreatureManager.sendMiss(fromMons.m_uniqId, m_uniqId, addParam.getNetData(), actionNum, actionTime);
		}

		// Clients run the miss logic only when nested inside a replay, so a miss they reach on
		// their own is ignored and the host's message is awaited.
		if (bHost || _stackCount > 1)
		{
			base.attackedMiss(fromMons, bZeroMiss, hierarchy, bInvalid);
		}
		_stackCount--;
	}

	/// <summary>
	/// Raises the depth so that misses reached from inside the base call are also treated as
	/// nested.
	/// </summary>
	public void attackedMissPlay(BattleMonster fromMons, bool bZeroMiss, int hierarchy, bool bInvalid)
	{
		_stackCount++;
		base.attackedMiss(fromMons, bZeroMiss, hierarchy, bInvalid);
		_stackCount--;
	}

	/// <summary>
	/// Example: the host sent action 5 at 800 ms. While this monster runs action 5 at 650 ms the
	/// result is true (wait); at 820 ms it is false (play now).
	/// </summary>
	public bool isNotPlayDamage(int actionNum, int actionTime)
	{
		// While this monster is still running the same action, replay waits until its own elapsed
		// time reaches the host's time; returning true means "not yet".
		if (isAction() && m_actionNum == actionNum)
		{
			//指定されている時間に達していない場合はTrueを返す
			if (m_actionTime >= actionTime)
			{
				return false;
			}
			return true;
		}

		// Otherwise the same check runs against live remote-attack emissions with a matching
		// action number; with no match the replay plays at once.
		foreach(Emission tmp in _aEmission)
		{
			if(tmp is MultiEmissionRemoteAttack)
			{
				MultiEmissionRemoteAttack emit = tmp as MultiEmissionRemoteAttack;
				if (emit.m_actionNum == actionNum)
				{
					if (emit.m_actionTime >= actionTime)
					{
						return false;
					}
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Decodes the host's parameters and replays them; results other than DAMAGE and MISS do
	/// nothing.
	/// </summary>
	public void playAttackDamage(MultiBattleMonster fromMons, MultiOrderAttackDamage.RESULT result, Hashtable param)
	{
		switch (result)
		{
			case MultiOrderAttackDamage.RESULT.DAMAGE:
				{
					addDamageParam addParam = new addDamageParam();
					addParam.setNetData(param);
					addDamagePlay(fromMons, addParam.m_dmg, addParam.m_tension, addParam.m_bFlash, addParam.m_bKnockback, addParam.m_hierarchy, addParam.m_numCombo, addParam.m_bMessage, addParam.m_bNormal, addParam.m_bZeroMiss, addParam.m_bDisableHomete);
					break;
				}
			case MultiOrderAttackDamage.RESULT.MISS:
				{
					attackedMissParam missParam = new attackedMissParam();
					missParam.setNetData(param);
					attackedMissPlay(fromMons, missParam.m_bZeroMiss, missParam.m_hierarchy, missParam.m_bInvalid);
					break;
				}
		}
	}

	/// <summary>
	/// Only the host runs the trait, with execute(true), and sends its result; clients do nothing
	/// here and apply it through executeProtocolTrait.
	/// </summary>
	public override void executeTrait(int traitId ,int triggerMonsterId)
	{
		//ホストになっているなら通信する
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			TraitBase trait = getTrait(traitId);
			m_multiCreatureManager.sendTrait(m_uniqId, triggerMonsterId, traitId, trait.execute(true));
		}
	}

	/// <summary>
	/// Client-side application of a trait result sent by the host; the host ignores it.
	/// </summary>
	public void executeProtocolTrait(int traitId, Hashtable info)
	{
		if (!MultiNetworkManager.getInstance().m_bHost)
		{
			TraitBase trait = getTrait(traitId);
			trait.executeParam(info);
		}
	}

	/// <summary>
	/// Zero changes are neither applied nor sent; clients change tension only through
	/// addTensionSlave.
	/// </summary>
	public override void addTension(int val)
	{
		if (!MultiNetworkManager.getInstance().m_bHost || val == 0) return;
		base.addTension(val);
		m_multiCreatureManager.sendTension(m_uniqId, val);
	}

	public override void clearTension()
	{
		if (!MultiNetworkManager.getInstance().m_bHost) return;
		base.clearTension();
		// A clear is sent as the value -1.
		m_multiCreatureManager.sendTension(m_uniqId, -1);
	}

	//ホストから受信したテンション変更内容を反映
	public void addTensionSlave(int val)
	{
		base.addTension(val);
	}

	//ホストから受信したテンション変更内容を反映
	public void clearTensionSlave()
	{
		base.clearTension();
	}

	/// <summary>
	/// モンスター変身時に使用する
	/// </summary>
	public override void changeMc(ProfileMonster target, bool bMess = true)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			orderChangeMc(target, bMess);

			//自分の変身に反映させる
			if (target != null)
			{
				Hashtable hs = new Hashtable();
				hs[SkillMosyasu.PARAM_TARGET_ID] = target.m_uniqId;
				MultiNetworkManager.getInstance().sendCommand(new MultiComRequestSkillDecide(m_uniqId, SkillMosyasu.ID, hs));
			}
		}
		else
		{
			if (target == null) orderChangeMc(target, bMess);
		}
	}

	/// <summary>
	/// Saves the motion label before the model is swapped and reapplies it afterwards.
	/// </summary>
	public void orderChangeMc(ProfileMonster target, bool bMess = true)
	{
		// The current motion is saved and restored so the new model goes on with the same
		// animation.
		string lastMotion = _mcMons.m_motionLabel;
		base.changeMc(target, bMess);
		_mcMons.setMotion(lastMotion, false, false);
	}

	/// <summary>
	/// ドラッグ後のHomeの位置でドロップした場合の位置の補正処理
	/// </summary>
	public void setDragEndPos(AsPoint pos)
	{
		// Converts the global drop point into the space of the monster clip's parent, then lets
		// _setTacticalFomation pull it back into the allowed formation area.
		_pos = new AsPoint(_mcMons.parent.globalToLocal(pos.v));//ホームからドロップしたので、__mcから見たドロップできる座標に変える
		_setTacticalFomation(_pos);//上に上げすぎていた場合に、本来いける座標に補正する
	}

	/// <summary>
	/// Panic takes priority, then a disconnected player falls back to the NPC script, and otherwise
	/// the profile's script is used.
	/// </summary>
	public string	m_aiScriptName
	{
		get
		{
			if (isCondition((int)CONDITION.panic)) return AIScriptManager.PANIC_AI_SCRIPT_NAME;
			if (m_division == (int)DIV.PLAYER && m_bDisconnect) return AIScriptManager.NPC_AI_SCRIPT_NAME;
			return m_multiProf.m_aiScriptName;
		}
	}

	public void addDamagePoisonPlay(DamageInfo damageInfo)
	{
		addDamagePoison(damageInfo);
	}

	/// <summary>
	/// For enemies, and for skills not bound to friends, plain targetability decides. Friendly
	/// attack and recovery skills also use it, while other friendly skills may target a dragged
	/// monster that is not excluded.
	/// </summary>
	public override bool isSkillTargettable(SkillBase skill, BattleMonster skllOwner)
	{
		if (m_division != (int)DIV.PLAYER) return m_bTargettable;
		if (!skill.m_skillParam.isBoundFriend()) return m_bTargettable;
		//攻撃と回復はバトル不可でも該当
		if (skill.m_skillParam.m_category == SkillParam.CATEGORY.ATTACK || skill.m_skillParam.m_category == SkillParam.CATEGORY.RECOVER) return m_bTargettable;
		//ドラッグ中の扱い
		if (isDrag())
		{
			//排除中でなければ対象可
			if (!isExclude()) return true;
			//排除中は復帰可能なドラッグ中はバトル可とする
			return _division == (int)DIV.ENEMY && m_bEntry;
		}
		return m_bTargettable;
	}

	/// <summary>
	/// Enemies, panicked monsters and disconnected players are driven by AI rather than by player
	/// input.
	/// </summary>
	public bool isRunningWithAI()
	{
		return m_division == (int)DIV.ENEMY || isCondition((int)CONDITION.panic) || m_bDisconnect;
	}

	protected override EffectMonsTraitMessage _createEffectMonsTraitMessage(BattleMonster targetMons, DisplayObjectContainer parent, double ofsY, int autoCloseFrame)
	{
		return new EffectMultiMonsTraitMessage(targetMons, parent, ofsY, autoCloseFrame);
	}

	protected override bool _isKnockBackFieldOut()
	{
		//敵ならバトルフィールドの右端、プレイヤーモンスターなら左端に達したら場外。
		return !((m_bDivEnemy && _pos.x < getBattleFieldLimitRight()) || (m_bDivPlayer && _pos.x > getBattleFieldLimitLeft()));
	}

	protected override float _adjustCriticalEffect(float posY)
	{
		// Critical effects are never placed above 115.
		return (posY < _MULTI_EFFECT_CRITICAL_ADJUST_SIZE) ? _MULTI_EFFECT_CRITICAL_ADJUST_SIZE : posY;
	}

	protected const float _MULTI_EFFECT_CRITICAL_ADJUST_SIZE = 115.0f;

	/// <summary>
	/// For players, the base follows the formation result clamped to the field; if clamping changed
	/// X, the monster is moved onto the clamped X.
	/// </summary>
	protected override void _setTacticalFomation(AsPoint pos)
	{
		base._setTacticalFomation(pos);
		//ここでも基礎位置を更新する
		if(m_division == (int)DIV.PLAYER)
		{
			_setBasePos(_pos);
			//基礎位置が補正された場合は位置を合わせる
			if (_basePos.x != _pos.x)
			{
				_pos.x = _basePos.x;
			}
		}
	}

	//====================================
	//拡張
	//プレイヤー
	//基礎位置をモンスター位置に更新する
	protected void _setBasePos(AsPoint pos)
	{
		//バトルフィールド内に収めるためにX補正値を算出する
		_basePos.x = pos.x;
		_basePos.y = pos.y;
		float battleFieldRight = getBattleFieldLimitRight();
		float battleFieldLeft = getBattleFieldLimitLeft();

		if(_basePos.x > battleFieldRight)
		{
			_basePos.x = battleFieldRight;
		}
		if(_basePos.x < battleFieldLeft)
		{
			_basePos.x = battleFieldLeft;
		}

		//バトルフィールド内に収めるためにY補正値を算出する
		AsPoint ofs = _manager.m_battleParam.m_depthField.limitPosition(_basePos);
		_basePos.y = ofs.y;
	}

	protected float getBattleFieldLimitRight()
	{
		// Limits follow the background scroll and are pulled in by half the collision size, e.g.
		// size 60 with scroll 0 gives 300 to 1440.
		return MULTI_MONSTER_BATTLE_RIGHT + _manager.m_battleParam.m_bgInfo.m_scrollPos - m_collisionSize / 2;
	}
	protected float getBattleFieldLimitLeft()
	{
		return MULTI_MONSTER_BATTLE_LEFT + _manager.m_battleParam.m_bgInfo.m_scrollPos + m_collisionSize / 2;
	}
		
	//メッセージを自動設定する特殊スキル
	private SkillBase _extendSkill;
	/// <summary>
	/// A single whimsy skill is created on first use and reused afterwards, with only its message
	/// replaced on each call.
	/// </summary>
	public SkillBase createWhimsySkill(string message)
	{
		if (_extendSkill == null)
		{
			AbilityFactory fact = new AbilityFactory();
			_extendSkill = fact.createSkill(WhimsySkill.ID, this);
		}
		_extendSkill.m_whimsyMessage = message;
		return _extendSkill;
	}

	//=========================

    private class EmoteView
    {
        private         DisplayObjectContainer  _parent;
        private         MovieClip               _oldMc;
        private         MovieClip               _mc;
        private         int                     _dispLimitCountdown;
        private         MovieClip               _emoteBoundMc;
        private         MultiEmoteBitmapManager _emoteBmpManager;
        /// <summary>
        /// int.MinValue means no stamp is on screen, so the next addEmote always builds a new clip.
        /// </summary>
        private         int                     _lastEmoteId = int.MinValue;

        public EmoteView(DisplayObjectContainer parent, MultiEmoteBitmapManager emoteBmpManager)
        {
            _parent = parent;
            _emoteBmpManager = emoteBmpManager;
        }

        public void release()
        {
            _parent = null;
        }

        /// <summary>
        /// Counts down once per call while zero or above. The call that takes it below zero plays
        /// "out" and forgets the id; after that the view is idle until the next stamp.
        /// </summary>
        public void control()
        {
            if (_dispLimitCountdown < 0) return;
            _dispLimitCountdown--;
            if (_dispLimitCountdown < 0 && _mc != null)
            {
                _mc.playLabel("out");
                _lastEmoteId = int.MinValue;
            }
        }

        public void addEmote(int emoteId)
        {
            // Shown for 30 control calls, then played out; the id is reset so the same stamp makes
            // a new clip next time.
            _dispLimitCountdown = 30;
            // Repeating the same stamp grows it by 0.1 per call up to 1.3 and bounces it rather
            // than making a new one.
            if (_lastEmoteId == emoteId)
            {
                _mc.scaleX = Mathf.Min(_mc.scaleX + 0.1f, 1.3f); 
                _mc.scaleY = Mathf.Min(_mc.scaleY + 0.1f, 1.3f);
                _emoteBoundMc.playLabel("start");
            }
            else
            {
                if (_emoteBoundMc == null)
                {
                    _emoteBoundMc = ResourceManager.getInstance().createResource("StampIconBound", "MultiBattle/UI_MultiParade.swf");
                    _parent.addChild(_emoteBoundMc);
                }
                // Only one earlier stamp is kept; the one before it is removed so at most two are
                // shown while one fades.
                if (_oldMc != null && _oldMc.parent != null)
                {
                    _oldMc.removeAllChildren();
                    _oldMc = ZnUtils.removeParent(_oldMc);
                }
                _oldMc = _mc;

                MultiEmoteParam emoteParam = MultiEmoteManager.getInstance().getParamById(emoteId);
                _mc = ResourceManager.getInstance().createResource("StampIconPop", "MultiBattle/UI_MultiParade.swf");
                DisplayObjectContainer nullMc = _mc.getChildByTree("stampIconMc.stampNull") as MovieClip;
                // The bitmap is loaded by the emote's file name under the stamp balloon folder and
                // placed in the clip's null holder.
                nullMc.addChild(_emoteBmpManager.createLoadedBitmap("stamp/balloon/" + emoteParam.m_fileName));
                MovieClip boundNullMc = (_emoteBoundMc as DisplayObjectContainer).getChildByName("stampNull") as MovieClip;
                boundNullMc.addChild(_mc);

                // The previous stamp is played out unless it has already reached its "end" label.
                if (_oldMc != null && _oldMc.currentLabel != "end")
                {
                    _oldMc.playLabel("out");
                }

                _mc.playLabel("in");
            }
            _lastEmoteId = emoteId;
        }
    }


	//==========================================
	// シグナル用delegateなど
	public delegate void callbackBattleStart(MultiBattleMonster mons);
	public delegate void callbackDead(MultiBattleMonster mons, bool bDeadRocket, bool bSlainMessage, int reviveType, int attackerId, bool bSaigonoAgaki);
	public delegate void callbackOutsideDamage(MultiBattleMonster target, DamageInfo damageInfo);
	public delegate void callbackRevived(MultiBattleMonster mons, int hp, AsPoint pos, int actionNum);
	public delegate void callbackMonsterVerify(MultiBattleMonster mons);
	public delegate void callbackPossibleAction(MultiBattleMonster mons);
	public delegate void callbackMonsterTouch(MultiBattleMonster mons);
	public delegate void callbackConditionUpdate(BattleMonster mons, ArrayList aAddCondition, ArrayList aRemoveCondition, ArrayList aNearEndMomentCondition);
	public delegate void callbackMonsterSkillDecide(MultiBattleMonster mons, int skillId, Hashtable param);
	public delegate void callbackMonsterSkillUse(MultiBattleMonster mons, int skillId, int startResult, int actionNum);
}
