/*
 * Runs one monster in battle as a mode-driven state machine. `_setMode` first runs the exit hook
 * of the old mode. It then resets the per-mode flags (targeting, dragging, collision, AI accept,
 * scroll follow, depth, position limit) and runs the entry hook of the new mode. `_controlMode`
 * calls that mode's per-frame handler from `control()`. `controlAft` applies knockback and
 * rebound, updates conditions and status, clamps the position, and copies it to the movie clip. AI
 * requests arrive through `setRequstAction`, which builds a `MonsterAction` and switches to action
 * mode. Damage goes through `addDamage`, `_damageHp` and `_checkDead` into the dead mode, which
 * ends in an automatic revive, a coffin or the hidden mode. Trait and skill hooks are forwarded to
 * `BattleAbilityManager`, and the constructor must create the clip, managers and status before
 * `_initParam` uses them.
 */
using pumpkin.geom;
using pumpkin.display;
using pumpkin.swf;
using System.Collections;
using UnityEngine;
using Sprite = pumpkin.display.Sprite;

/// <summary>
/// Wraps a `ProfileMonster` for one battle. The profile is shared and gets written back: its dead
/// flag, its strategy and its experience.
/// </summary>
public class BattleMonster : CreatureBase, IItemUsable, IMonsterHp, IMonsterMp, IPickupObject {

	/// <summary>
	/// Called by `resetFormationPos` with flag false, to map the profile position onto the field.
	/// Called by `getOriginalFormationPos` with flag true, to map it back. When set, it replaces
	/// the tactical x mapping of `_getTacticalPos` entirely.
	/// </summary>
	public delegate AsPoint CalcFormationCallback(AsPoint pt, bool flag);
	/// <summary>
	/// Stored by `endDrag` and invoked from `_endModeLanding` whenever landing mode is left.
	/// </summary>
	public delegate void LandingCallback();
	/// <summary>
	/// Given to `hitAttackToTarget`. It receives the finished `DamageInfo` after the condition
	/// traits have been added and before `addDamage`, so it can still change the damage.
	/// </summary>
	public delegate void AddInfoCallback(DamageInfo dmg);

	/// <summary>
	/// Picks the `MonsterAction` subclass built by `_createRequestAction`. `SKILL` is also used
	/// when a trait forces a skill in place of the requested action.
	/// </summary>
	public enum REQUEST_ACTION : int {
		ATTACK = 1,
		ATTACK_REMOTE = 2,
		SKILL = 3,
		ATTACK_CARRIAGE = 4,
		ATTACK_BADTEMPER = 5,
	}

	/// <summary>
	/// `_setMode` sets `_aiAccept` to `AI_ACCEPT_IMPOSSIBLE` on every mode change, and only some
	/// entry hooks raise it again. `setRequstAction` drops requests only while the value is
	/// `AI_ACCEPT_IMPOSSIBLE`.
	/// </summary>
	public const int AI_ACCEPT_NOW = 0;
	public const int AI_ACCEPT_POSSIBLE = 1;
	public const int AI_ACCEPT_IMPOSSIBLE = 2;

	/// <summary>
	/// Alert level (AIBase2.getAIAlert) of a rival that attacked this creature: the AI answers it
	/// at once.
	/// </summary>
	public const int AI_ALERT_MIN = 1;

	// 怯え(混乱)状態：狙われた相手を優先して狙う
	public const int CONDITION_RUN_AWAY = ConditionId.CONFUSION;

	/// <summary>
	/// Global point that `_setModeHide` converts to layer coordinates and parks the monster at.
	/// </summary>
	protected static AsPoint _HIDE_GLOBAL_POS = new AsPoint(512, -1000);
	/// <summary>
	/// Lower bound for the y of the critical-hit effect in `_adjustCriticalEffect`. A caption y of
	/// 30 is raised to 80, while 120 is kept.
	/// </summary>
	protected static int _EFFECT_CRITICAL_ADJUST_SIZE = 80;		// クリティカルエフェクト座標の調整値

	// モード
	protected const int _MODE_NONE = 0;
	/// <summary>
	/// Mode ids are dispatched by the switches in `_setMode` and `_controlMode`. The values are not
	/// contiguous, and modes with no case there (`_MODE_NONE`, and `_MODE_DIRECT` in
	/// `_controlMode`) do nothing each frame.
	/// </summary>
	protected const int _MODE_DIRECT = 1;
	protected const int _MODE_STOP = 2;
	protected const int _MODE_MARCH = 3;
	protected const int _MODE_ATTACK_APPROACH = 4;
	protected const int _MODE_ACTION = 5;
	protected const int _MODE_DAMAGE = 6;
	protected const int _MODE_DRAG = 7;
	protected const int _MODE_DROP = 8;
	protected const int _MODE_LANDING = 9;
	protected const int _MODE_SLEEP = 10;
	protected const int _MODE_PARALYZE = 11;
	protected const int _MODE_MIND = 12;
	protected const int _MODE_CARRIAGE_APPROACH = 13;
	protected const int _MODE_ESCAPE = 14;
	protected const int _MODE_COFFIN = 15;
	protected const int _MODE_DASH = 17;
	protected const int _MODE_ENTRY = 18;
	protected const int _MODE_FIGHT = 19;
	protected const int _MODE_ACCEPT_NOW = 20;
	protected const int _MODE_DEAD = 30;
	protected const int _MODE_REVIVED = 31;
	protected const int _MODE_AUTO_REVIVED = 32;
	protected const int _MODE_SHOOT = 35;
	protected const int _MODE_BASIRURA = 36;
	protected const int _MODE_METAL_DASH = 40;
	protected const int _MODE_EAT_CURSOR = 50;
	protected const int _MODE_EXTRA = 60;
	protected const int _MODE_HIDE = 90;
	/// <summary>
	/// Has the same value, 90, as `_MODE_HIDE`. Switching to it therefore runs `_setModeHide` and
	/// then `_controlModeHide` every frame.
	/// </summary>
	protected const int _MODE_DB_CHANT = 90;

	// マルチバトル(MultiBattleMonster)から見たモード名：_setMode に渡す値
	public static class Mode {
		/// <summary>
		/// Aliases for outside callers. Several names share one internal mode, for example both
		/// `CLOSE` names map to accept-now and `APPEAR` maps to the revived mode.
		/// </summary>
		public const int MARCH					= _MODE_MARCH;
		public const int ESCAPE					= _MODE_ESCAPE;
		public const int DEAD					= _MODE_DEAD;
		public const int CLOSE_READY			= _MODE_ACCEPT_NOW;	// 行動を閉じて受け入れ待ちへ
		public const int CLOSE_CANCEL_AND_READY	= _MODE_ACCEPT_NOW;	// 詠唱を取り消して受け入れ待ちへ(_setModeAcceptNow で判定)
		public const int STAY_NO_ACT			= _MODE_FIGHT;		// 戦闘中の待機
		// 死亡モードから抜ける先：蘇生、自動蘇生、棺、退場
		public const int APPEAR					= _MODE_REVIVED;
		public const int READY_CONFUSION		= _MODE_AUTO_REVIVED;
		public const int CLOSE					= _MODE_COFFIN;
		public const int ESCAPED_BATTLE			= _MODE_HIDE;
		/// <summary>
		/// No case in `_setMode` or `_controlMode` matches 33. Entering it only runs the old mode's
		/// exit hook and the common reset, which leaves `_aiAccept` at `AI_ACCEPT_IMPOSSIBLE`.
		/// </summary>
		public const int DEAD_WAIT				= 33;				// ホストからの死亡命令待ち(処理なし)
	}

	// マルチの AI スクリプト行動中(思考する)と、その終了後(思考しない)の受け入れ状態
	public const int AI_ACCEPT_NO_ACT = AI_ACCEPT_POSSIBLE;
	public const int AI_ACCEPT_NONE = -1;

	public enum CONDITION : int {
		sleep		= ConditionId.SLEEP,
		flinch		= ConditionId.PARALYZE,
		panic		= ConditionId.CONFUSION,
		bomie		= ConditionId.BOMIE,
		pi_ori_mi	= ConditionId.PIORIMU,
	}

	public enum TRAIT : int {
		saigonoagaki	= ConstParameter.TRAIT.SAIGONOAGAKI,
	}

	public enum TRAIT_CLASS : int {
		RETRY	= TraitBase.TRAIT_TYPE_DOUBLE,
	}

	public enum TacticalForm : int {
		BACK	= TACTICAL_FORM.REMOTE,		// 後衛
	}

	public enum AUTO_REVIVE_TYPE : int {
		NONE	= _REVIVE_TYPE_NONE,
	}

	public enum DIV : int {
		PLAYER	= BattleConfig.DIVISION_PLAYER,
		ENEMY	= BattleConfig.DIVISION_ENEMY,
	}

	// 描画レイヤー：EOT は ProcessMain(処理の画面 1 の上)、EMT_TM は戦闘のターゲットマーカー
	public static class PRI {
		/// <summary>
		/// `EMT_TM` equals the literal 11 that `_initTargetMarker` passes to `getPrioritySpr`.
		/// </summary>
		public const int EOT	= 2;
		public const int EMT_TM	= 11;
	}
	
	// ドラッグ用
	protected const float _DRAG_UP_START_SPEED = 6;		// ドラッグ時の初速度
	/// <summary>
	/// `_controlModeDrag` adds `_dragSpeedH` to the sky height and then adds this value to the
	/// speed. Starting at 6, the clip rises by 6, 5.5, 5 … 0.5 over 12 frames, 39 pixels in all. At
	/// that point the speed is 0 and the rise stops.
	/// </summary>
	protected const float _DRAG_UP_ACCEL = -0.5f;		// ドラッグ時の上昇許容加速度
	/// <summary>
	/// `_controlModeDrop` starts the speed at 0 and adds -9 each frame. From a height of 39 the
	/// heights are 39, 30, 12, and then -15, which is clamped to the floor, so landing starts on
	/// the fourth frame.
	/// </summary>
	protected const float _DRAG_DOWN_ACCEL = -9;		// ドラッグ離した時の下降許容加速度
	
	/// <summary>
	/// `_controlModeLanding` increments `_animFrame` first. The scale squash therefore runs on
	/// frames 1 to 3, and on frame 4 the monster leaves landing.
	/// </summary>
	protected const int _LANDING_FRAME = 4;				// 着地演出の時間
	
	// ドロップ失敗演出
	protected const float _DRAG_FAILED_SPEED = 8;
	/// <summary>
	/// In `_controlDragFailed` the hop height runs 8, 13, 15, 14, 10 and 3, then drops to -7 on the
	/// seventh frame, which clears the hop. `_updateNormalSkyHeight` adds this height on top of the
	/// normal sky height.
	/// </summary>
	protected const float _DRAG_FAILED_ACCEL = -3;

	// メタルダッシュのモーションラベル。
	protected const string _LABEL_METAL_DASH_LU = "dash_lu";
	/// <summary>
	/// `_metalDashIdToLabel` maps direction ids to these labels: 0 is `RU`, 1 is `RD`, 2 is `LU`
	/// and 3 is `LD`.
	/// </summary>
	protected const string _LABEL_METAL_DASH_LD = "dash_ld";
	protected const string _LABEL_METAL_DASH_RU = "dash_ru";
	protected const string _LABEL_METAL_DASH_RD = "dash_rd";

	/// <summary>
	/// Chosen by `_checkAutoReviveType` at the moment of death. `_isAutoReviveExec` checks `TENSHI`
	/// again against the trait when the death animation ends.
	/// </summary>
	protected const int _REVIVE_TYPE_NONE = 0;
	protected const int _REVIVE_TYPE_REZAORARU = 1;
	protected const int _REVIVE_TYPE_TENSHI = 2;

	//
	//カーソルを食らわす演出用の定数。
	//
	/// <summary>演出なし</summary>
	protected const int _EAT_CURSOR_PHASE_NONE = 0;
	/// <summary>開始演出</summary>
	protected const int _EAT_CURSOR_PHASE_START = 2;
	/// <summary>食べ演出</summary>
	protected const int _EAT_CURSOR_PHASE_LOOP = 3;
	/// <summary>終了演出</summary>
	protected const int _EAT_CURSOR_PHASE_END = 4;

	/// <summary>クリーチャーカーソルを消すフレーム数</summary>
	protected const int _EAT_CURSOR_APPEAR_FRAME = 10;
	/// <summary>食い演出のフレーム数</summary>
	protected const int _EAT_CURSOR_LOOP_FRAME = 150;


	/// <summary>
	/// Null unless `setCalcFormationPosCallback` sets it. While set, the formation math takes the
	/// callback path in place of the tactical mapping.
	/// </summary>
	protected BattleMonster.CalcFormationCallback _cbCalcFormationPos;
	/// <summary>
	/// Created in `_initParam` and used only by `hitAttackReflect` to compute self-inflicted
	/// reflect damage.
	/// </summary>
	protected CalcDamageNormalAttack _calcDmgObj;
	/// <summary>
	/// Never set to true in this class. `updateSkillStatusOffset` leaves out the profiles of friend
	/// monsters when it gathers allies.
	/// </summary>
	protected bool _bFriend;
	/// <summary>
	/// Set by `addDamage` when an extended zaki attack lands on a living target. It makes
	/// `m_bAlive` false at once, even though hp is still above zero, until `controlAft` runs the
	/// deferred `dieInstantly` and clears it.
	/// </summary>
	private bool _bZaki;		// 倒された直後にザキ攻撃された
	/// <summary>
	/// Holds the mode that `setDirectMode(false)` returns to. It is only march, attack approach or
	/// carriage approach, and anything else falls back to accept-now.
	/// </summary>
	protected int _modeBackDirect;
	/// <summary>
	/// Reset when `attackCount` is 0 and incremented on each hit that lands. Only the first landed
	/// hit of a combo rolls the attack-condition traits.
	/// </summary>
	private int _hitComboNum;

	/// <summary>
	/// Read and then always cleared by `addDamage` on the attacker, so it applies to at most one
	/// damage call.
	/// </summary>
	protected bool _bKougekiHitchu = false;

	protected EffectMonsTraitMessage _effectMonsTraitMessage;
	protected EffectTraitTarget _effectTraitTarget;

	/// <summary>
	/// Strategy balloon clip. It is created lazily by `decideStrategyGuide`, attached to the
	/// caption sprite, and detached after its `end` animation.
	/// </summary>
	private MovieClip _operationsBalloonMc = null;
	/// <summary>
	/// Frames the balloon stays before it fades out. `decideStrategyGuide` sets it to 60.
	/// </summary>
	private int _dispStrategyGuideFrameCountdown = 0;

	// シリアライズ対象
	protected ProfileMonster _profMons;

	// ローカル
	protected MCBattleMonster _mcMons;
	protected AIProfile _aiProf;
	protected AsPoint _formationPos;

	protected float _breathAngle;		// ブレスの出現角度

	protected int _specialDepth;		// 特殊なY座標
	/// <summary>
	/// Starts as ready. Any `_setMode` call lowers it to `AI_ACCEPT_IMPOSSIBLE` until an entry hook
	/// raises it again.
	/// </summary>
	protected int _aiAccept = BattleMonster.AI_ACCEPT_NOW;
	/// <summary>
	/// For a `DASH` request it holds the direction id taken from `m_targetId`. That id is the input
	/// of `_metalDashIdToLabel`.
	/// </summary>
	protected int _aiRequestParam;		// 行動指示の追加データ
	
	/// <summary>
	/// Set from the inverse of `m_attackResult` on an `ESCAPE` request. When true, `_setModeEscape`
	/// shows no flee message.
	/// </summary>
	protected bool _bEscapeAftCarriageAttack;		// キャリッジ攻撃後に逃げるフラグ

	protected BattleAbilityManager _abilityManager;
	protected ConditionManager _conditionManager;
	protected MonsterStatus _status;

	/// <summary>
	/// Set for a dead player monster at construction or by `_changeCoffin`, and cleared by
	/// `_revived`. While set, accept-now always redirects to coffin mode.
	/// </summary>
	protected bool _bCoffin;
	protected bool _bRevivable; // 復活フラグ
	protected bool _bRevived; // 復活済みフラグ

	/// <summary>
	/// Only asks `_isMarchStay` to check whether the monster may stand still. The monster still
	/// stays only when the background is not scrolling and the march point is close.
	/// </summary>
	protected bool _bMarchStopStay;		// シンボルエンカウントで待機
	protected bool _bItemForbid;		// アイテムの使用を禁止する

	// モード用
	protected int _mode = _MODE_NONE;
	/// <summary>
	/// Uniq id of the approach target. `_controlModeAttackApproach` and `m_attackTarget` read it
	/// through the manager each frame.
	/// </summary>
	protected int _targetId;
	/// <summary>
	/// Frame counter shared by landing (counts up), escape (counts down from
	/// `MONSTER_ESCAPE_FRAME`) and the eat-cursor loop (counts up to 150).
	/// </summary>
	protected int _animFrame;
	protected bool _bSelectedPauseMenu = false;
	protected EffectBase _itemBoundEffect;
	/// <summary>
	/// This and the next three flags are reset to false by every `_setMode` call. An entry hook
	/// that needs one of them must set it again.
	/// </summary>
	protected bool _bNoDamageMotionMode; // ダメージモーションを禁止するか
	protected bool _bNoTargetMode;		// ターゲットにされなくなるか
	protected bool _bNoDragMode;		// ドラッグを禁止する
	protected bool _bNoCollisionMode;	// 当たり判定を無効にする
	// モード：マーチ
	protected int _skyFluctuation;
	/// <summary>
	/// Wobble angles in degrees, kept in 0–359 by `_updateMoveFluctuation` and halved each frame
	/// during a dash. Their sines, times the clip amplitudes, offset the march point.
	/// </summary>
	protected int _moveFluctuationX;
	protected int _moveFluctuationY;
	// モード：行動
	protected MonsterAction _action;
	protected MonsterDead _dead;
	/// <summary>
	/// Emissions owned by this monster. They are updated by `controlEmission` and all released on
	/// death, shoot, basirura, game end and release.
	/// </summary>
	protected System.Collections.ArrayList _aEmission;
	/// <summary>
	/// Set by `shootInAction`. When the action ends, the monster goes to shoot mode and the death
	/// check is skipped.
	/// </summary>
	protected bool _bShoot;
	// モード：死亡
	protected MonsterShoot _shoot;
	// モード：ドラッグ
	protected AsPoint _dragSpeed = new AsPoint();
	protected AsPoint _dragTargetPos = new AsPoint();
	/// <summary>
	/// Height speed for drag and drop: it starts at 6 on drag and at 0 on drop.
	/// </summary>
	protected float _dragSpeedH;
	// モード：ドロップ失敗演出
	protected float _dragFailedH;
	/// <summary>
	/// Vertical speed of the failed-drop hop. It starts at `_DRAG_FAILED_SPEED` and loses 3 per
	/// frame.
	/// </summary>
	protected float _dragFailedSpeedH;
	protected bool _bDragFailed = false;
	// モード：着地
	protected BattleMonster.LandingCallback _cbLandingEnd;
	// エフェクト
	protected EffectManager _effectManager;
	/// <summary>
	/// Pinch effect fed by `_updatePinch` with the hp caution level every `controlAft`.
	/// </summary>
	protected EffectPinch _effectPinch;
	protected bool _bPinchFilter;
	protected EffectHomete _effectHomete;
	protected EffectTargetMarker _effectTargetMarker;
	// 衝突判定
	protected System.Collections.ArrayList _aCollisionList = null;
	// 反発
	protected AsPoint _reboundAccel = new AsPoint();
	/// <summary>
	/// Only repositioned in `draw` when the `dbReboundDisp` preference is set.
	/// </summary>
	protected Sprite _reboundArea;			// 当たり判定のデバッグ表示用
	// ダッシュ
	protected bool _bDashNowMode;			// ダッシュモード中
	/// <summary>
	/// Raised by `dash()` and kept until `_setModeDash` clears it. An accept-now entry that finds
	/// it set goes straight back to dash.
	/// </summary>
	protected bool _bDashRequest;			// ダッシュ要求フラグ
	/// <summary>
	/// Position at the last smoke puff. A new puff is emitted once the dash has moved more than 32
	/// px horizontally from it.
	/// </summary>
	protected AsPoint _dashSmokePos;		// ダッシュ演出を出した座標

	/// <summary>
	/// Cleared by the first `battleStart` so that `_traitBattleStartOnFirst` runs once, and set
	/// again by `_initParam`.
	/// </summary>
	protected bool _bIsBattleStartOnFirst = true;	// フィールドに出てくる前の初回の処理済みチェック。

	// テンション
	protected int _temperTimeFrmae;
	/// <summary>
	/// Clamped to 0..`Config.TENSION_UP_VAL_MAX` by `addTension`. Any value above 0 shows
	/// `EffectTension`.
	/// </summary>
	protected int _tensionValue;
	/// <summary>
	/// Pending tension gain, added through `addTension` and reset to 0 on the next `_setMode`.
	/// </summary>
	protected int _reserveTensionValue;		// 戦闘ターン終了時に反映する値
	/// <summary>
	/// Set by `reserveClearTension` during the cooldown. It is applied before the next `addTension`
	/// and on the next mode change.
	/// </summary>
	protected bool _bReserveClearTension;	// 行動完了後にテンションをクリアする
	/// <summary>
	/// Recreated by `_updateTensionEffect` whenever the tension value changes, and null while
	/// tension is 0.
	/// </summary>
	protected EffectTension _effectTension;

	// もしゃすー状態
	protected bool _bEndMosyasuMode;		// もしゃすー状態の終了が可能な時にもしゃすーを終了させる
	/// <summary>
	/// Set when `endMosyasu` cannot end the disguise at once, for example during a drag. The next
	/// `_setMode` then ends it with a message.
	/// </summary>
	protected bool _bReserveEndMosyasu;		// もしゃすー状態の終了をリザーブする

	// 死亡
	protected bool _bSlainMessage;	// 倒したメッセージを表示する
	/// <summary>
	/// Clone of the killing damage, kept for the last-struggle trait check in `_checkSaigonoAgaki`.
	/// </summary>
	protected DamageInfo _deadDmgInfo;
	/// <summary>
	/// Kill type given to `_checkDead`. It is reported with the kill count for enemies and reset to
	/// -1 by `_revived`.
	/// </summary>
	protected int _killType;		// 倒し方
	/// <summary>
	/// Only true for enemies, and only when the caller asked for it and the manager allows rocket
	/// deaths.
	/// </summary>
	protected bool _bDeadRocket;	// ロケット演出を呼ぶか
	/// <summary>
	/// One of the `_REVIVE_TYPE_*` values. It decides whether the dead animation ends in an
	/// automatic revive.
	/// </summary>
	protected int _autoReviveType;	// 自動蘇生状態になった場合の種類。
	/// <summary>
	/// Layer point where an enemy died, used by `_revived` as the revive spot. It is null for
	/// players unless an automatic revive sets it.
	/// </summary>
	protected AsPoint _deadPos;
	/// <summary>
	/// Global bottom point saved for rocket deaths, or captured when the death animation ends if an
	/// automatic revive follows.
	/// </summary>
	protected AsPoint _deadEffectPos;

	// ノックバック
	protected float _knockBackDist;
	/// <summary>
	/// Knockback progress, moved toward `_knockBackDist` by `_procKnockBack`. Only the change since
	/// the last frame moves the monster.
	/// </summary>
	protected float _knockBackX;

	// トレインモード
	protected bool _bTrainMode;

	// 攻撃距離
	protected float _attackDistRatio;
	/// <summary>
	/// Plain flag with a public accessor, not read elsewhere in this class.
	/// </summary>
	protected bool _bCloseAttack;

	// 乱入警告
	protected bool _bWarningDisp;
	/// <summary>
	/// Warning icon in the caption while the monster approaches the carriage. It is created once
	/// and released when the warning is turned off.
	/// </summary>
	protected EffectInStayOut _effectWarning;

	// チュートリアルアロー
	protected EffectInStayOut _effectTutoArrow;

	// 座標範囲制限
	protected bool _bLimitPosition = true;		// 画面内から出さない

	// ほめられ
	protected EffectHappy _effectHappy;
	/// <summary>
	/// Frames left in the praise window. `m_bAcceptEvaluate` is true while it is above 0.
	/// </summary>
	protected int _evaluateFrame;
	/// <summary>
	/// Number of completed praises, counted when the happy effect starts in `_controlPraise`.
	/// </summary>
	protected int _numPraises;
	/// <summary>
	/// Delay before the happy effect after a praise, counted down in `_controlPraise`.
	/// </summary>
	protected int _praiseFrame;
	/// <summary>
	/// Frames before the praise prompt appears. It is set only when a new window opens, so a window
	/// that gets extended keeps its first delay.
	/// </summary>
	protected int _hometeDispDelay;
	/// <summary>
	/// While above 0, `getDepth` returns the fixed value 676 in place of y.
	/// </summary>
	protected int _praiseProductionFrame;
	protected bool _bDispEncountName = false;

	// もしゃすーモンスター
	protected ProfileMonster _mosyasuProfile;

	// 戻ってこられない状態
	protected bool _bExclude;				// 戻ってこられない状態。
	/// <summary>
	/// Frames left in an exclusion. -1 means no countdown, and while excluded with -1 the monster
	/// stays frozen.
	/// </summary>
	protected int _excludeEndFrame;			// もしゃる期間を自然カウントする場合に使用
	/// <summary>
	/// Frame count stored by `startBasirura` until the basirura animation ends. Any value other
	/// than -1 already makes `isExclude` true.
	/// </summary>
	protected int _reserveExcludeEndFrame;

	// レベルアップ
	protected int _numLevelup;
	/// <summary>
	/// Messages and popups built by `battleEndAddExp` and shown once by `checkDispLevelup`, which
	/// then clears them.
	/// </summary>
	protected System.Collections.ArrayList _aLevelupMessage;
	protected System.Collections.ArrayList _aLevelupPopup;

	// ミッション用
	protected bool _bEnemyDeadOnce;

	// テンションクールタイム
	protected bool _bTensionCooldown = true;

	// ステータス修正一時スキップ
	protected bool _bSkipResistSimulation = false;

	// 攻撃モーションのリセットフラグ
	protected bool _bResetAttackMotion = false;

	// 異世界転生
	protected bool _bEnableTransMonster;	// 異世界転生情報を扱えるステータス
	protected EffectInStayOut _effectTrans;	// アイコン用エフェクト

	// 行動待ち
	protected bool _bWaitAction;

	// もしゃる時にダメージモーションを変える
	protected bool _bMotionDamageAnime;

	/// <summary>
	/// Set when a drop ends. While set, `_limitPosition` eases x back toward the limit instead of
	/// snapping it, and it clears once x is inside.
	/// </summary>
	private bool _bDropLimit = false;

	// 死亡チェック中
	protected bool _bCheckDead;

	// 残りカウント(PVPのみ意識)
	protected int _coffinCountPvp;

	// パッシブ用
	protected int _addTensionValueAtActionEnd;

	/// <summary>
	/// Layer position of the shadow when a metal dash starts.
	/// </summary>
	protected AsPoint _dashPos = null;

	// カーソル食べ演出
	protected int _eatCursorPhase;
	/// <summary>
	/// Cursor position read from the clip when the eat animation finishes. It is null when the mode
	/// ends early, and then the collision point is used.
	/// </summary>
	protected AsPoint _eatCursorEndCursorPos;

	// ザキ攻撃
	protected DamageInfo _zakiKogekiDamageInfo;
	/// <summary>
	/// Pending zaki kill, filled by the `EffectZaki` callback and consumed in `controlAft`. The
	/// kill happens there rather than inside the effect's own update.
	/// </summary>
	protected BattleMonster _zakiKogekiTargetMonster;

	/// <summary>
	/// Offset from the draw center of the last heal number. `_addEffectHpMpHeal` uses it to place
	/// the next number away from it.
	/// </summary>
	private AsPoint _lastHpMpPos = new AsPoint();

	/// <summary>
	/// The order matters. The clip, AI profile, skills, condition manager, status and effect
	/// manager must all exist before `_initParam`, which uses every one of them and sets the first
	/// mode.
	/// </summary>
	public BattleMonster(CreatureManager manager, int division, ProfileMonster profMons) : base(manager, division) {
		_profMons = profMons;
		// Only a dead profile in the player division starts as a coffin, and it is also marked
		// retired. A dead enemy profile starts normally.
		_bRetire = _bCoffin = _profMons.m_bDead && m_bDivPlayer;
		_bFriend = false;
		_mcMons = new MCBattleMonster(this, _bCoffin);
		_mcMons.m_shadowLayer = _manager.m_battleParam.m_depthField.m_sprShadow;
		_aiProf = new AIProfile(this);
		_formationPos = new AsPoint();
		_abilityManager = new BattleAbilityManager(this);
		_abilityManager.createSkill();
		_createConditionManager();
		_createStatus();
		_effectManager = new EffectManager();
		_dragSpeed = new AsPoint();
		_dragTargetPos = new AsPoint();
		_bDragFailed = false;
		_cbLandingEnd = null;
		_attackDistRatio = 1f;
		_bRevivable = _bCoffin;
		_bRevived = false;
		_deadPos = null;
		_deadEffectPos = null;
		_bItemForbid = false;
		_aEmission = new System.Collections.ArrayList();
		_bMarchStopStay = false;
		_bEnemyDeadOnce = false;
		_bTensionCooldown = true;
		_bCheckDead = false;
		_bIsBattleStartOnFirst = true;
		_calcDmgObj = null;
		_bResetAttackMotion = false;
		// The parade rule's trait ban is written onto the shared profile, and trait offsets are
		// recomputed with the seal. `release` clears the flag again.
		_profMons.m_bParadeRuleSealTrait = !_manager.m_battleParam.m_paradeRule.m_bCanTrait;
		if ( _profMons.m_bParadeRuleSealTrait ) {
			_profMons.updateTraitOffset(true);
		}
		// Must run last: it resets the status, builds the effects and enters march or coffin mode.
		_initParam();
	}

	/// <summary>
	/// Releases helpers in a fixed order, then nulls the profile and calls `base.release`.
	/// `clearSkillStatusOffset` runs while `_status` and `_profMons` still exist, because it writes
	/// through both.
	/// </summary>
	public override void release() {
		MultiProfileMonster multiProf = _profMons as MultiProfileMonster;
		if ( multiProf != null ) {
			multiProf.release();
		}
		_releaseStrategyGuide();
		_releaseTensionEffect();
		_releaseAllEmission();
		_releaseAction();
		_releaseDead();
		_releaseEffect();
		_profMons.m_bParadeRuleSealTrait = false;
		clearSkillStatusOffset();
		if ( _calcDmgObj != null ) {
			_calcDmgObj.release();
			_calcDmgObj = null;
		}
		if ( _aiProf != null ) {
			_aiProf.release();
			_aiProf = null;
		}
		if ( _mcMons != null ) {
			_mcMons.release();
			_mcMons = null;
		}
		if ( _status != null ) {
			_status.release();
			_status = null;
		}
		if ( _abilityManager != null ) {
			_abilityManager.release();
			_abilityManager = null;
		}
		if ( _conditionManager != null ) {
			_conditionManager.release();
			_conditionManager = null;
		}
		_profMons = null;
		base.release();
	}

	public override MovieClip getMc() {
		return _mcMons;
	}

	/// <summary>
	/// Class type id 2 identifies battle monsters among the other creature classes.
	/// </summary>
	public override int m_classType { get { return 2; } }
	public MCBattleMonster m_mcMons { get { return _mcMons; } }
	public ConditionManager m_conditionManager { get { return _conditionManager; } }
	public EffectManager m_effectManager { get { return _effectManager; } }

	public void setScrollFollow(bool val) {
		_bScrollFollow = val;
	}
	public bool isPVP() {
		return _manager.m_battleParam.m_bPvp;
	}
	public bool isPreCalc() {
		return _manager.m_battleParam.m_bPreCalc;
	}
	public bool checkDashMode() {
		return _bDashRequest;
	}

	/// <summary>
	/// Pause is counted: the getter is true while `_pauseCount` is above zero. The setter passes
	/// the request to `_pause` and to the effect manager, then mirrors the count onto the clip.
	/// </summary>
	public override bool m_bPause {
		get { return _pauseCount > 0; }
		set {
			_pause(value);
			_effectManager.pause(value);
			_mcMons.m_bPause = _pauseCount > 0;
			_effectManager.pause(value);
		}
	}

	//
	public int m_uniqId { get {return _profMons.m_uniqId;} }
	public ProfileMonster m_profMons { get {return _profMons;} }
	/// <summary>
	/// Returns the disguise profile while the monster is disguised, so the displayed species,
	/// tactical form and resistances follow the disguise.
	/// </summary>
	public ProfileMonster m_dispProfMons { get {
		return _mosyasuProfile != null ? _mosyasuProfile : _profMons;	// もしゃすってたらそっちを返す
	} }
	public ProfileMonsterSpecies m_dispProfSpecies { get {
		return m_dispProfMons.m_profSpecies;
	} }
	/// <summary>
	/// -1 when not disguised, otherwise the disguise profile's uniq id.
	/// </summary>
	public int m_dispProfId { get {
		return m_mosyasuProfile != null ? m_mosyasuProfile.m_uniqId : -1;
	} }
	public virtual int m_tacticalForm { get {
		return m_dispProfSpecies.m_tacticalForm;
	}}
	public bool m_bTacticalGround { get { return m_tacticalForm == (int)TACTICAL_FORM.GROUND;	} }
	public bool m_bTacticalSky { get { return m_tacticalForm == (int)TACTICAL_FORM.SKY;	} }
	public bool m_bTacticalRemote { get { return m_tacticalForm == (int)TACTICAL_FORM.REMOTE;	} }
	public bool m_bTacticalLarge { get { return m_tacticalForm == (int)TACTICAL_FORM.LARGE;	} }
	public bool m_bCloseRemote { get { return m_dispProfSpecies.m_bCloseRemote;	} }
	public string m_swfExName { get { return _mosyasuProfile != null ? _mosyasuProfile.m_profSpecies.m_swfExName : _profMons.m_profSpecies.m_swfExName;	} }
	public AIProfile m_aiProf { get { return _aiProf; } }
	/// <summary>
	/// Returns a clone, so callers cannot move the formation point. Use `addFormationPos` or
	/// `resetFormationPos` for that.
	/// </summary>
	public AsPoint m_formationPos { get { return _formationPos.clone(); } }
	public bool m_bFlipX { get {return _mcMons.m_bFlipX;} }
	/// <summary>
	/// Logical position converted through the parent container. `m_globalPos` gives the clip's own
	/// origin, which can include animation offsets.
	/// </summary>
	public AsPoint m_logicalGlobalPos { get {return layerToGlobal(_pos);} }
	public override AsPoint m_globalPos { get { return new AsPoint(_mcMons.localToGlobal(new AsPoint().v)); } }
	public AsPoint m_fieldNormalizePos { get { return _manager.m_battleParam.m_depthField.calcNormalizePos(_pos); } }
	public AsPoint m_orgGlobalPos { get { return _mcMons.m_orgGlobalPos; } }				// アニメーションオフセット移動なしの座標
	public AsPoint m_collisionGlobalPos { get { return _mcMons.m_collisionGlobalPos; } }		// 当たり判定用座標
	public Rectangle m_collisionGlobalRect { get { return _mcMons.m_collisionGlobalRect; } }	// 当たり判定用
	public Rectangle m_globalFixShadowRect { get { return _mcMons.m_globalFixShadowRect; } }	// 影部分の当たり判定矩形
	public AsPoint m_captionGlobalPos { get { return _mcMons.m_captionGlobalPos; } }			// キャプション
	public AsPoint m_magicGlobalPos { get { return _mcMons.m_magicGlobalPos; } }				// 魔法を当てる時の座標
	public AsPoint m_breathGlobalPos { get { return _mcMons.m_breathGlobalPos; } }			// ブレスを当てる時の座標
	public AsPoint m_catchGlobalPos { get { return _mcMons.m_catchGlobalPos; } }			// とりで掴む時の座標
	public override float m_collisionSize { get {return _mcMons.m_collisionSize;} }			// 当たり判定のサイズ
	public AsPoint m_bottomGlobalPos { get { return _mcMons.m_bottomGlobalPos; } }			// ダメージマーク用など
	public AsPoint m_drawCenterGlobalPos {get{ return _mcMons.m_drawCenterGlobalPos;} }		// 描画中心位置(現在はダメージマークに使用)

	// グローバル座標をローカルに変換
	public AsPoint globalToLayer(AsPoint pos) {
		// Conversions go through the clip's parent, which is the same space `_pos` is kept in. The
		// clip must therefore be attached.
		return new AsPoint(_mcMons.parent.globalToLocal(pos.v));
	}

	// ローカル座標をグローバルに変換
	public AsPoint layerToGlobal(AsPoint pos) {
		return new AsPoint(_mcMons.parent.localToGlobal(pos.v));
	}

	public float m_drawScale { get { return _mcMons.m_drawScale; } }
	public AsPoint m_drawScaleFlip { get { return _mcMons.m_drawScaleFlip; } }
	public float m_effectScale { get { return _mcMons.m_effectScale; } }
	public bool m_bSwoon { get { return _conditionManager.m_bSwoon; } }
	public bool m_bDeActive { get { return _conditionManager.m_bDeActive; } }
	/// <summary>
	/// Mouse interaction needs drag allowed, a living monster or a coffin, and no exclusion.
	/// </summary>
	public bool m_bMouseOn { get {return !_bNoDragMode && (_bCoffin || m_bAlive) && !m_bExclude;} }
	public bool m_bTouch { get {
		return m_bMouseOn && !isExclude();
	} }
	/// <summary>
	/// On top of touch, dragging requires that conditions 3 and 34 are not set and that the monster
	/// is in division 0.
	/// </summary>
	public virtual bool m_bDraggable { get {return m_bTouch && !isCondition(3) && !isCondition(34) && _division == 0;} }	// モンスターを持てる状態
	public AsPoint  m_dragTargetPos { set { _dragTargetPos = value.clone(); } }	// ドラッグ中に狙うべき座標
	public bool m_bDragFailed { get {return _bDragFailed;} }

	/// <summary>
	/// Shorthand wrappers that always call `setMotion` with random playback off.
	/// </summary>
	private void setMotionLog(string label) {
		setMotionLog(label, false);
	}
	private void setMotionLog(string label, bool bForce) {
		setMotion(label, bForce, false);
	}
	public void setMotion(string label, bool bForce = false, bool bRandom = false) {
		// Asserts that no motion change arrives while the `dead` motion is still playing. It
		// passes once the dead motion has ended.
		DebugUtil.assert(_mcMons.m_motionLabel != "dead" || _mcMons.m_bEndMotion, "死亡モーション中にモーション変更が呼ばれた - label:" + label + ", mode:" + _mode);
		_mcMons.setMotion(label, bForce, bRandom);
	}

	public bool m_bSelected {
		get { return _mcMons.m_bSelected; }
		set { _mcMons.m_bSelected = value; }
	}
	public bool m_bSelectedPauseMenu {
		get { return _bSelectedPauseMenu; }
		set {
			if ( _bSelectedPauseMenu != value ) {
				_bSelectedPauseMenu = value;
			}
		}
	}
	/// <summary>
	/// 1 unless a class-1 trait is a `TraitCombo`, in which case that trait's count is used.
	/// </summary>
	public virtual int m_numCombo { get {
		int numCombo = 1;
		TraitCombo trait = findTraitByClass(1) as TraitCombo;
		if ( trait != null ) {
			numCombo = trait.m_numCombo;
		}
		return numCombo;
	} }
	public float m_breathAngle { get { return _breathAngle; } }
	public virtual bool m_bTargettableAlive { get { return m_bTargettable && m_bAlive; } }
	/// <summary>
	/// Targetable unless no-target mode is set or the monster is excluded. Even then a monster in
	/// division 1 stays targetable while it is in entry mode.
	/// </summary>
	public virtual bool m_bTargettable { get {
		if ( !m_bNoTargetMode && !isExclude() ) {
			return true;
		}
		return _division == 1 && m_bEntry;
	} }
	public virtual bool isSkillTargettable(SkillBase skill, BattleMonster skllOwner) {
		return m_bTargettable;
	}
	public virtual bool m_bTargettableDirection { get { return m_bTargettable; } }
	public virtual bool m_bTargettableAliveAction { get { return m_bTargettableAlive; } }
	public virtual void setNoTargetMode(bool val) {
		_bNoTargetMode = val;
	}
	public virtual bool m_bNoTargetMode { get { return _bNoTargetMode; } }
	public void setNoDragMode(bool val) {
		_bNoDragMode = val;
	}
	public AsPoint m_reboundAccel {
		get { return _reboundAccel; }
		set { _reboundAccel = value; }
	}
	public bool m_bEntry { get { return _mode == _MODE_ENTRY; } }
	/// <summary>
	/// True only while the current action is a `MonsterAttack`. A bad-temper action is checked
	/// separately by `m_bBadTemper`.
	/// </summary>
	public bool m_bNormalAttack { get { return _action != null && _action is MonsterAttack; } }
	public bool m_bBadTemper { get {
		if ( _action == null ) {
			return false;
		}
		return _action is MonsterBadtemper;
	} }
	public bool m_bCarriageApproch { get { return _mode == _MODE_CARRIAGE_APPROACH; } }
	/// <summary>
	/// Any of the three closing-in modes counts as approaching, including the fight idle.
	/// </summary>
	public bool m_bApproch { get { return _mode == _MODE_ATTACK_APPROACH || _mode == _MODE_CARRIAGE_APPROACH || _mode == _MODE_FIGHT; } }
	/// <summary>
	/// Asks the effect manager whether an effect of type 3 is present.
	/// </summary>
	public override bool m_bEffect { get { return _effectManager.isExsistEffectType(3); } }
	public bool hasEffect(System.Type classRef) {
		return 0 < _effectManager.findEffectAryByClass(classRef).Count;
	}
	/// <summary>
	/// False unless the current action is a `MonsterSkill` that reports chanting.
	/// </summary>
	public bool m_bChant { get {
		bool bChant = false;
		MonsterSkill skill = _action as MonsterSkill;
		if ( skill != null ) {
			bChant = skill.m_bChant;
		}
		return bChant;
	} }
	public string m_nick { get { return _profMons.m_nick; } }
	public int m_level { get { return _profMons.m_level; } }
	public string m_dispLevel { get {
		// Level 7 formats as " 7" with `%2d` and is converted to full-width characters. At max
		// level it is wrapped in a color tag, followed by a tag that restores white.
		string str = ZnUtils.str2zenkaku(Printf.printf("%2d", m_level));
		if ( m_level >= m_profMons.m_levelMax ) {
			str = TextControl.createColorTag(0xFFE600u) + str + TextControl.createColorTag(0xFFFFFFFFu);
		}
		return str;
	} }
	public MonsterStatus m_status { get { return _status; } }
	public int m_hp { get { return _status.m_hp; } }
	public int m_hpMax { get { return _status.m_hpmax; } }
	public int m_mp { get { return _status.m_mp; } }
	public int m_mpMax { get { return _status.m_mpmax; } }
	public int m_atk { get { return _status.m_atk; } }
	public int m_def { get { return _status.m_def; } }
	public bool m_bTension { get { return _tensionValue > 0; } }
	public int m_tensionValue { get { return _tensionValue; } }
	public int m_collisionTouchMonsterNum { get { return _aCollisionList.Count; } }
	public bool m_bCloseAttack {
		get { return _bCloseAttack; }
		set { _bCloseAttack = value; }
	}
	/// <summary>
	/// Non-null only in attack-approach mode, and only while the stored target is still targetable
	/// and alive.
	/// </summary>
	public BattleMonster m_attackTarget { get {
		if ( _mode == _MODE_ATTACK_APPROACH ) {
			BattleMonster targetMons = _manager.getMonster(_targetId);
			if ( targetMons != null && targetMons.m_bTargettableAlive ) {
				return targetMons;
			}
		}
		return null;
	} }
	public bool m_bResetAttackMotion { get { return _bResetAttackMotion; } }
	public bool m_bAcceptEvaluate { get { return _evaluateFrame > 0; } }
	public int m_numPraise { get { return _numPraises; } }
	public bool m_bDispEncountName {
		get { return _bDispEncountName; }
		set { _bDispEncountName = value; }
	}
	public bool m_bModeDeadRocket { get { return _mode == _MODE_DEAD && _bDeadRocket; } }
	public int m_killType { get { return _killType; } }
	public ProfileMonster m_mosyasuProfile { get { return _mosyasuProfile; } }
	public bool m_bExclude {
		get { return _bExclude; }
		set { _bExclude = value; }
	}
	public int m_excludeEndFrame { get { return _excludeEndFrame; } }
	public bool isExclude() {
		// Also true while a basirura exclusion is only reserved, before `setExclude` has actually
		// hidden the monster.
		return m_bExclude || _reserveExcludeEndFrame != -1;
	}
	/// <summary>
	/// `_eatCursorPhase` is -1 outside the eat-cursor mode. `_setModeEatCursor` sets it, and
	/// `_endModeEatCursor` resets it to -1.
	/// </summary>
	public bool m_bEat { get { return _eatCursorPhase != -1; } }
	public bool m_bMarchStopStay { set { _bMarchStopStay = value; } }
	public bool m_bEnemyDeadOnce { get { return _bEnemyDeadOnce; } }
	public AsPoint m_deadPos { get { return _deadPos; } }
	public AsPoint m_deadEffectPos { get { return _deadEffectPos; } }
	/// <summary>
	/// -1 and a new empty list are returned when the current action is not a skill, so callers
	/// never get null.
	/// </summary>
	public int m_skillSingleTargetId { get {
		MonsterSkill skill = _action as MonsterSkill;
		if ( skill != null ) {
			return skill.m_singleTargetId;
		}
		return -1;
	} }
	public ArrayList m_aSkillTargets { get {
		MonsterSkill skill = _action as MonsterSkill;
		if ( skill != null ) {
			return skill.m_aTargets;
		}
		return new ArrayList();
	} }
	public MonsterAction m_action { get { return _action; } }
	public MonsterSkill m_actionMonsterSkill { get { return _action as MonsterSkill; } }
	public bool m_bSkipResistSimulation {
		get { return _bSkipResistSimulation; }
		set { _bSkipResistSimulation = value; }
	}

	/// <summary>
	/// Always removes the old bound circle first. A distance of -1 only removes it, and any other
	/// value draws a new circle on the shadow layer.
	/// </summary>
	public void setItemBoundDistance(int distance) {
		if ( _itemBoundEffect != null ) {
			_effectManager.releaseEffect(_itemBoundEffect);
			_itemBoundEffect = null;
		}
		if ( distance != -1 ) {
			_itemBoundEffect = new EffectItemBoundCircle(m_globalPos, _manager.m_battleParam.m_depthField.m_sprShadow, distance);
			_effectManager.addEffect(_itemBoundEffect);
		}
	}

	public bool isRival(BattleMonster mons) {
		// Only player against enemy in either direction counts. Two monsters of the same division,
		// or a monster and itself, are never rivals.
		return (m_bDivPlayer && mons.m_bDivEnemy) || (m_bDivEnemy && mons.m_bDivPlayer);
	}

	public bool m_bFriend { get { return _bFriend; } }

	public bool isHitGlobalPos(AsPoint pos, bool bIgnoreCollision = false, float assistLen = 0) {
		return _mcMons.isHitGlobalPos(pos, bIgnoreCollision, assistLen);
	}

	public override float getDistanceWeightY(CreatureBase creature) {
		// The vertical gap counts double. A difference of (30, 40) becomes (30, 80), with a length
		// of about 85.4.
		AsPoint diff = m_pos.subtract(creature.m_pos);
		diff.y *= 2;
		return diff.length;
	}

	public bool isBackward(BattleMonster mons) {
		// For an enemy, true when `mons` lies to its right. For a player, true when `mons` lies to
		// its left.
		bool bBackward = false;
		float diff = m_pos.x - mons.m_pos.x;
		if ( m_bDivEnemy ) {
			if ( diff < 0 ) {
				bBackward = true;
			}
		}
		else if ( diff > 0 ) {
			bBackward = true;
		}
		return bBackward;
	}

	public int getResistVal(int resistId) {
		// Resistances come from the disguise profile while disguised.
		ProfileMonster prof = _mosyasuProfile != null ? _mosyasuProfile : _profMons;
		return prof.getResistVal(resistId);
	}

	public override void controlPre() {
		if ( !m_bPause ) {
			base.controlPre();
		}
	}

	/// <summary>
	/// Subclasses may override this to change when `control` is skipped.
	/// </summary>
	protected virtual bool _isControlPauseCheck() {
		return !m_bPause;
	}

	private void _controlConditionIcon() {
		_mcMons.m_aNearEndConditionId = _conditionManager.m_aNearEndConditionId;
	}

	public override void control() {
		if ( _isControlPauseCheck() ) {
			// While excluded, the frame stops here unless the exclusion countdown has just ended.
			// The strategy guide and praise timers below still run when paused or excluded.
			if ( m_bExclude && !_controlExclude() ) {
				return;
			}
			base.control();
			_controlDragFailed();
			_controlEvaluate();
			_controlMode();
			_controlConditionIcon();
		}
		_controlStrategyGuide();
		_controlPraise();
	}

	/// <summary>
	/// Returns true only on the frame the exclusion ends. With no countdown (-1) it returns false
	/// every frame, so `control()` stays blocked.
	/// </summary>
	protected virtual bool _controlExclude() {
		if ( _excludeEndFrame == -1 ) {
			return false;
		}
		// The frame step comes from `ASutil.GetProgressFrame()`. With 30 frames left and a step of
		// 2, 28 remain.
		_excludeEndFrame -= ASutil.GetProgressFrame();
		if ( _excludeEndFrame <= 0 ) {
			_endExclude();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Undoes everything `setExclude` set, moves the monster to a screen edge, dispatches the
	/// return event and resumes marching.
	/// </summary>
	protected virtual void _endExclude() {
		_excludeEndFrame = -1;
		_reserveExcludeEndFrame = -1;
		m_bExclude = false;
		_mcMons.alpha = 1f;
		_mcMons.m_adjustRotation = 0f;
		setNoTargetMode(false);
		_bNoDragMode = false;
		_bNoCollisionMode = false;
		_bScrollFollow = true;
		_bLimitPosition = true;
		_aiAccept = AI_ACCEPT_NOW;
		_endExcludePos();
		dispatchEvent(new BattleEvent("BATEVENT_RETURN_EXCLUDE", this, null));
		_setMode(_MODE_MARCH);
	}

	protected virtual void _endExcludePos() {
		if ( m_division == 0 ) {
			// Players come back just past the left edge (global x 0), and enemies just past global
			// x 1024, each offset by its collision size.
			m_posX = globalToLayer(new AsPoint(0, 0)).x - m_collisionSize;
		}
		else {
			m_posX = globalToLayer(new AsPoint(1024, 0)).x + m_collisionSize;
		}
	}

	public void controlEmission() {
		if ( !m_bPause ) {
			// Iterates a copy, because `_releaseEmission` splices the live list. The loop stops if
			// the live list is emptied while it runs.
			ArrayList aEmission = _aEmission.Clone() as ArrayList;
			foreach ( Emission emission in aEmission ) {
				if ( _aEmission.Count == 0 ) {
					break;
				}
				emission.control();
				if ( emission != null && emission.m_bRequestRelease ) {
					_releaseEmission(emission);
				}
			}
		}
	}

	public override void controlAft() {
		// The pinch state updates every frame, even when paused.
		_updatePinch(true);
		if ( !m_bPause ) {
			base.controlAft();
			_procKnockBack();
			_reboundPos();
		}
		// The condition manager runs when paused too. It receives the pause and event-mode flags
		// itself.
		_conditionManager.control(m_bPause, _bEventMode);
		if ( !m_bPause ) {
			_status.control();
		}
		// Runs after knockback and rebound, so the clip never shows an unclamped position.
		_limitPosition();
		_mcMons.x = _pos.x;
		_mcMons.y = _pos.y;
		_mcMons.control(m_bPause);
		_effectManager.control();
		_effectManager.adjustScrollObject(_manager.m_battleParam.m_bgInfo);
		// A zaki kill stored by the `EffectZaki` callback is applied here, outside the effect's
		// own update, and then cleared.
		if ( _zakiKogekiDamageInfo != null && _zakiKogekiTargetMonster != null ) {
			dieInstantly(0, _zakiKogekiDamageInfo, _zakiKogekiTargetMonster);
			_bZaki = false;
			_zakiKogekiDamageInfo = null;
			_zakiKogekiTargetMonster = null;
		}
		_abilityManager.control();
	}

	/// <summary>
	/// Y is always clamped. X is only eased back, by at most 0.3 px a frame, while `_bDropLimit` is
	/// set and the manager limits formation outside a direct pause. An x of 810 with a limit of 800
	/// becomes 809.7.
	/// </summary>
	protected void _limitPosition() {
		if ( _bLimitPosition ) {
			AsPoint limitPos = _manager.m_battleParam.m_depthField.limitPosition(_pos, m_bDivPlayer);
			_pos.y = limitPos.y;
			if ( limitPos.x < _pos.x && _bDropLimit ) {
				if ( _manager.m_bLimitFormation && !_manager.m_battleParam.m_bDirectPause ) {
					_pos.x = _pos.x <= limitPos.x ? limitPos.x : _pos.x - Mathf.Min(_pos.x - limitPos.x, 0.3f);
				}
			}
			else {
				_bDropLimit = false;
			}
		}
	}

	public override void draw() {
		_mcMons.draw();
		// Debug view: the rebound sprite follows the collision rectangle only when the
		// `dbReboundDisp` preference exists.
		if ( Preference.getInstance().getConfigValue("dbReboundDisp") != null ) {
			Rectangle rect = _mcMons.m_collisionGlobalRect;
			AsPoint pos = _mcMons.m_collisionGlobalPos;
			pos = new AsPoint(_mcMons.parent.globalToLocal(pos.v));
			_reboundArea.x = pos.x;
			_reboundArea.y = pos.y;
			_reboundArea.width = rect.width;
			_reboundArea.height = rect.height;
		}
	}

	public void changeScale() {
		if ( _effectTension != null ) {
			_effectTension.updateScale();
		}
	}

	/// <summary>
	/// Sort depth: the special depth wins, for example 576 while dragged. Next comes 676 during the
	/// praise animation, and otherwise y.
	/// </summary>
	public override float getDepth() {
		if ( _specialDepth != 0 ) {
			return _specialDepth;
		}
		if ( _praiseProductionFrame > 0 ) {
			return 676f;
		}
		return _pos.y;
	}

	public int m_specialDepth { set { _specialDepth = value; } }

	/// <summary>
	/// Starts from the profile's formation point. With a callback set, the callback maps it and
	/// `mul` is ignored. Otherwise players get the tactical x mapping when `bTactical` is true, and
	/// x is then scaled. With tactical 0, x 100 and `mul` 1, the result is 365.
	/// </summary>
	public void resetFormationPos(bool bTactical = true, float mul = 1f) {
		_formationPos = _profMons.m_formationPos.clone();
		if ( _cbCalcFormationPos != null ) {
			_formationPos = _cbCalcFormationPos(_formationPos, false);
		}
		else {
			if ( m_bDivPlayer && bTactical ) {
				calcFormationPos();
			}
			_formationPos.x *= mul;
		}
	}

	public void resetNowPositionFormation() {
		// Stores the current position as the formation, with x taken relative to the background
		// scroll.
		_formationPos.x = _pos.x - _manager.m_battleParam.m_bgInfo.m_scrollPos;
		_formationPos.y = _pos.y;
	}

	public void addFormationPos(float ix, float iy) {
		_formationPos.x += ix;
		_formationPos.y += iy;
	}

	public void calcFormationPos() {
		// Only x is mapped, and `_formationPos` must already hold the untransformed value.
		_formationPos.x = _getTacticalPos(_formationPos.x, false);
	}

	/// <summary>
	/// Tactical 0 maps x to x*0.65+300, and tactical 1 maps x to x*0.5+160. With bReverse the
	/// mapping is inverted: for example, tactical 0 turns 365 back into (365-300)/0.65 = 100, just
	/// as the forward map of 100 gives 365.
	/// </summary>
	private float _getTacticalPos(float pos, bool bReverse) {
		// Tactical ids other than 0 and 1 keep the tactical-0 values set here.
		float offset = 300f;
		float rate = 0.65f;
		switch ( _manager.m_tacticalId ) {
			case 0:
				offset = 300f;
				rate = 0.65f;
				break;
			case 1:
				offset = 160f;
				rate = 0.5f;
				break;
		}
		if ( bReverse ) {
			return (pos - offset) / rate;
		}
		return pos * rate + offset;
	}

	public AsPoint getOriginalFormationPos() {
		AsPoint pos = _formationPos.clone();
		if ( _cbCalcFormationPos != null ) {
			// With a callback, y is first rescaled from the field rectangle into the far–near
			// background depth range. Then the callback runs with flag true.
			pos.y = (_formationPos.y - _manager.m_battleParam.m_depthField.m_fieldRect.top) / _manager.m_battleParam.m_depthField.m_fieldRect.height * BattleConfig.BACKGROUND_FEAR_NEAR_DIFF + BattleConfig.BATTLE_BACKGROUND_FAR;
			pos = _cbCalcFormationPos(pos, true);
		}
		else {
			// Without a callback, the tactical map is inverted and rounded. A formation x of 365
			// under tactical 0 gives back 100.
			pos.x = _getTacticalPos(pos.x, true);
			pos.x = Mathf.Round(pos.x);
			pos.y = Mathf.Round(pos.y);
		}
		return pos;
	}

	public override void addScrollPos(AsPoint pos) {
		base.addScrollPos(pos);
	}

	public bool isValidGlobalMinMax() {
		// Dead player monsters and excluded monsters are left out of the global min/max.
		if ( !m_bAlive && !m_bDivEnemy ) {
			return false;
		}
		if ( isExclude() ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// A pending zaki kill counts as dead even while hp is still above zero.
	/// </summary>
	public bool m_bAlive { get { return m_hp > 0 && !_bZaki; } }
	public bool m_bRevivable { get { return _bRevivable && !isExclude(); } }
	public bool m_bRevived { get { return _bRevived; } }
	public bool m_bItemForbid {
		get { return _bItemForbid; }
		set { _bItemForbid = value; }
	}

	public int calcHpCautition() {
		return _status.calcHpCautition();
	}

	public virtual void battleStart() {
		// First-time battle-start traits run once per `_initParam`. Normal battle-start traits run
		// on every call.
		if ( _bIsBattleStartOnFirst ) {
			_traitBattleStartOnFirst();
			_bIsBattleStartOnFirst = false;
		}
		_traitBattleStart();
		m_aiProf.startDelayCount();
		// Enemies, and both sides in PvP, shorten their first delay by a random value from
		// `getRange16(0, 5)`.
		if ( m_bDivEnemy || _manager.m_battleParam.m_bPvp ) {
			m_aiProf.addDelayCount(-ZnRandom.globalInstance().getRange16(0, 5));
		}
	}

	protected virtual void _traitBattleStartOnFirst() {
		_abilityManager.battleStartOnFirst();
	}

	protected virtual void _traitBattleStart() {
		_abilityManager.battleStart();
	}

	/// <summary>
	/// This and the following methods forward hit, damage and resist events to the ability manager,
	/// which runs the traits.
	/// </summary>
	public void doSkillHit(SkillParam skill) {
		_abilityManager.doSkillHit(skill);
	}
	public void doAttackHit() {
		_abilityManager.doAttackHit();
	}
	public void doCheckHit(BattleMonster fromMons, SkillParam skill) {
		_abilityManager.doCheckHit(fromMons, skill);
	}
	public void criticalDamage(BattleMonster attack, BattleMonster defence) {
		_abilityManager.criticalDamage(attack, defence);
	}
	public void doHitHpDamage(BattleMonster targetMons) {
		_abilityManager.doHitHpDamage(targetMons);
	}
	public void doDamageEnd(BattleMonster targetMons) {
		_abilityManager.doDamageEnd(targetMons);
	}
	public void haveDamageEnd(BattleMonster fromMons, DamageInfo dmg) {
		_abilityManager.haveDamageEnd(fromMons, dmg);
	}
	public void haveSlipDamageEnd(BattleMonster fromMons, DamageInfo dmg) {
		_abilityManager.haveSlipDamageEnd(fromMons, dmg);
	}
	public int calcTraitResist(AbilityParam param, int resist) {
		return _abilityManager.calcTraitResist(param, resist);
	}
	public int calcTraitResistTarget(AbilityParam param, int resist, bool bReflect) {
		return _abilityManager.calcTraitResistTarget(param, resist, bReflect);
	}
	public virtual void dispTraitPreChant(AbilityParam param) {
		_abilityManager.dispTraitPreChant(param);
	}
	public void dispTraitResist(AbilityParam param) {
		_abilityManager.dispTraitResist(param);
	}
	public void dispTraitResistTarget(AbilityParam param) {
		_abilityManager.dispTraitResistTarget(param);
	}
	public ArrayList getSkillList() {
		return _abilityManager.m_aSkill;
	}

	public int m_aiAccept { get { return _aiAccept; } }

	public void setRequstAction(AIRequestData requestData) {
		// Requests are ignored while the current mode forbids AI input. Otherwise they are
		// dispatched without queuing.
		if ( _aiAccept == AI_ACCEPT_IMPOSSIBLE ) {
			return;
		}
		_startRequstAction(requestData);
	}

	public void addConditionFromMonster(BattleMonster fromMons, ArrayList aConditionId) {
		// Only a rival's conditions make the AI notice the attacker and trigger trait reactions.
		// The conditions themselves are applied in any case, and `addCondition` drops them if the
		// target is dead.
		if ( isRival(fromMons) ) {
			_aiProf.noticeAttacked(fromMons);
			_abilityManager.addCondition(fromMons, aConditionId);
		}
		foreach ( int conditionId in aConditionId ) {
			addCondition(conditionId);
		}
	}

	public bool isCondition(int conditionId) {
		return _conditionManager.isCondition(conditionId);
	}

	public void addCondition(int conditionId) {
		if ( m_bAlive ) {
			_conditionManager.addCondition(conditionId);
		}
	}

	public void removeCondition(int conditionId) {
		_conditionManager.removeCondition(conditionId);
	}

	public void removeConditionByArray(ArrayList aCond) {
		foreach ( int conditionId in aCond ) {
			_conditionManager.removeCondition(conditionId);
		}
	}

	public bool isGoodCondition() {
		return _conditionManager.isGoodCondition();
	}

	public void addConditionPermanence(int conditionId) {
		// Adds the condition now and marks it permanent. `_setModeRevived` calls `applyPermanence`
		// after a revive.
		_conditionManager.addCondition(conditionId);
		_conditionManager.addPermanence(conditionId);
	}

	public virtual void setTargetMarker(bool enable) {
		// Only enemies build a target marker (see `_initTargetMarker`), so for players this
		// returns at once.
		if ( _effectTargetMarker == null ) {
			return;
		}
		_effectTargetMarker.setDisp(enable);
		if ( enable ) {
			AsSoundManager.getInstance().playSe(118, 1f, 2, 0);
		}
	}

	public bool isSealSkillHierarchy(int hierarchy) {
		// Skill hierarchies 1–5 each map to the condition ids that seal them, with hierarchy 1
		// sealed by either of two. Any other hierarchy is never sealed.
		switch ( hierarchy ) {
			case 1:
				return isCondition(17) || isCondition(33);
			case 2:
				return isCondition(7);
			case 3:
				return isCondition(8);
			case 4:
				return isCondition(9);
			case 5:
				return isCondition(6);
		}
		return false;
	}

	public int getResistStage(int resistType) {
		return _conditionManager.getResistStage(resistType);
	}

	public void startCondition(int conditionId) {
		// The icon, status and mode are updated in order. Ending a condition can return the
		// monster from sleep, paralysis or mind modes to accept-now.
		_mcMons.addCondition(conditionId);
		_status.startCondition(conditionId);
		_chengeModeCondition();
	}

	public void endCondition(int conditionId, bool bEndMes = true) {
		_mcMons.removeCondition(conditionId);
		_status.endCondition(conditionId);
		_chengeModeCondition();
		// `bEndMes` false suppresses the recovery message even where `checkRecoveryMessage` would
		// allow it.
		if ( bEndMes && checkRecoveryMessage(conditionId) ) {
			_setConditionRecoveryMessage(conditionId, m_nick);
		}
	}

	protected bool checkRecoveryMessage(int conditionId) {
		// Enemies never show recovery messages, and condition 20 never does. Conditions 25 and 26
		// show one only when the matching canta check of the ability manager is false.
		if ( m_bDivEnemy ) {
			return false;
		}
		switch ( conditionId ) {
			case 20:
				return false;
			case 26:
				return !_abilityManager.hasAttackCanta();
			case 25:
				return !_abilityManager.hasMahoCanta();
			default:
				return true;
		}
	}

	public void updateConditionStage() {
		_status.changeConditionStage();
		_mcMons.updateConditionIcon();
	}

	public void setEntryMode() {
		_setMode(_MODE_ENTRY);
	}

	public void eatCursor() {
		// Only enemies can eat the cursor. For any other monster the call just logs a warning.
		if ( m_bDivEnemy ) {
			_setMode(_MODE_EAT_CURSOR);
		}
		else {
			DebugUtil.printf("WARNING : 敵じゃないモンスターで eatCursor が呼ばれた。");
		}
	}

	public virtual void setDirectMode(bool bFlag) {
		// Entering direct mode remembers a movement mode so it can resume afterwards. For example,
		// march → direct → off returns to march, while any other earlier mode returns to
		// accept-now.
		if ( bFlag ) {
			if ( _mode != _MODE_DIRECT ) {
				if ( _mode == _MODE_MARCH || _mode == _MODE_ATTACK_APPROACH || _mode == _MODE_CARRIAGE_APPROACH ) {
					_modeBackDirect = _mode;
				}
				else {
					_modeBackDirect = _MODE_ACCEPT_NOW;
				}
				_setMode(_MODE_DIRECT);
			}
		}
		else if ( _mode == _MODE_DIRECT ) {
			_setMode(_modeBackDirect);
		}
	}

	public void dash() {
		// The request stays pending. Dash starts now only if the current mode allows it, otherwise
		// the next accept-now entry starts it.
		_bDashRequest = true;
		if ( _bDashNowMode ) {
			_setMode(_MODE_DASH);
		}
	}

	public void setDirectQue() {
		if ( _action != null ) {
			_action.setDirectQue();
		}
	}

	public HitAttackResult hitAttackToTarget(BattleMonster targetMons, int tension, bool bClearTension, int attackCount, int numCombo, float ratio = 1f, BattleMonster.AddInfoCallback _cbAddInfo = null, int criticalType = 0) {
		// A call with `attackCount` 0 starts a new combo. Later calls of the same combo keep
		// counting landed hits.
		if ( attackCount == 0 ) {
			_hitComboNum = 0;
		}
		HitAttackResult result = new HitAttackResult(0, 0);
		// Returns `(0, 0)` untouched when the target is missing or no longer targetable and alive.
		if ( targetMons != null && targetMons.m_bTargettableAlive ) {
			result.m_targetId = targetMons.m_uniqId;
			// The tension clear is only reserved, so tension still boosts this hit and is cleared
			// at the next mode change.
			if ( bClearTension ) {
				reserveClearTension();
			}
			// Hit or miss is decided before any damage. The gamble-body trait is then checked
			// against this attacker's id.
			HitResultInfo hitInfo = HitInfoHelper.getInstance().checkHitPhysicalInfo(this, targetMons, null);
			bool bMiss = !hitInfo.m_bSuccess;
			bool bGambleBody = targetMons.checkTraitGambleBody(m_uniqId);
			// Condition 32 on the target is removed whenever the hit info lists it, whether the
			// swing hits or misses.
			if ( hitInfo.m_aTargetCondition.IndexOf(32) >= 0 ) {
				targetMons.removeCondition(32);
			}
			// A miss still shows the miss effect and message on the target, but no combo count and
			// no traits.
			if ( bMiss ) {
				targetMons.attackedMiss(this, false, -1, false);
			}
			else {
				_hitComboNum ++;
				DamageInfo dmg = null;
				// With the gamble-body trait the hit deals 0 damage. `addDamage` is then called
				// with zero-miss off, so the zero is not shown as a miss.
				if ( bGambleBody ) {
					dmg = new DamageInfo(m_uniqId, targetMons.m_uniqId, 0, 0, 0);
					dmg.m_value = 0;
					dmg.m_baseDamage = dmg.m_value;
				}
				else {
					// 攻撃反射
					if ( HitInfoHelper.getInstance().checkAttackCanta(targetMons, null, null) ) {
						// A canta reflect aborts the hit. `m_result` 1 and the frame count of the
						// reflect effect go back to the caller, and no damage is applied here.
						result.m_result = 1;
						result.m_frame = targetMons.reflectEffect(this, 1);
						return result;
					}
					dmg = HitInfoHelper.getInstance().calcDamageNormalAttack(this, targetMons, tension, criticalType, ratio, -1);
				}
				// Attack-condition traits roll only on the first landed hit of a combo.
				if ( _hitComboNum == 1 ) {
					ArrayList aAttackTrait = findTraitAryByClass(5);
					foreach ( TraitAttackCondition trait in aAttackTrait ) {
						int check = trait.checkAddCondition(targetMons, false);
						// For multi-hit combos a failed check is asked once more, and the second
						// result is the one used.
						if ( numCombo > 1 && check != 0 ) {
							check = trait.checkAddCondition(targetMons, false);
						}
						ArrayList aCondition = trait.getConditionAry();
						// Result 0 puts the conditions, mahotora and zaki into the damage itself.
						// Result 2 lets the trait apply its conditions directly and records it, so
						// the caller can show a reflect.
						if ( check == 0 ) {
							trait.addCondition(targetMons, aCondition);
							foreach ( int conditionId in aCondition ) {
								dmg.addCondition(conditionId);
							}
							dmg.addMahotoraAttack(trait.m_bExtendMahotora, trait.calcAbsorbMp(this, targetMons));
							dmg.addZakiAttack(trait.m_bExtendZaki);
						}
						else if ( check == 2 ) {
							trait.addCondition(targetMons, aCondition);
							result.m_targetId = targetMons.m_uniqId;
							result.m_aCondition.Add(trait);
						}
					}
				}
				// The callback sees the damage before it is applied.
				if ( _cbAddInfo != null ) {
					_cbAddInfo(dmg);
				}
				// The hit number within the combo is passed as `numCombo`, so knockback is divided
				// by it. Zero damage counts as a miss except under gamble body.
				targetMons.addDamage(this, dmg, tension, true, true, -1, _hitComboNum, true, true, !bGambleBody, false);
				// `m_result` 2 is reported only if the target survived and some trait took the
				// result-2 path.
				if ( !targetMons.m_profMons.m_bDead && result.m_aCondition.Count > 0 ) {
					result.m_result = 2;
					result.m_frame = targetMons.reflectEffect(this, 0);
				}
				// Trait notifications fire only while the target is still alive after the damage.
				if ( !targetMons.m_profMons.m_bDead ) {
					ArrayList aNotifyTrait = findTraitAryByClass(5);
					foreach ( TraitAttackCondition notifyTrait in aNotifyTrait ) {
						notifyTrait.callNotify();
					}
				}
				// The attacker's own on-hit traits run last, after the target has processed the
				// damage.
				doAttackHit();
			}
		}
		return result;
	}

	public void hitAttackReflect(string targetNick, int targetId, int tension) {
		if ( m_bTargettableAlive ) {
			BattleMonster targetMons = m_manager.getMonster(targetId);
			// The reflected hit is computed with this monster as both attacker and defender, and
			// applied to itself.
			_calcDmgObj.setParamNormalAttack(this, this, tension, 0, 1f, targetId);
			DamageInfo dmg = _calcDmgObj.calcDamage();
			ArrayList aTrait = findTraitAryByClass(5);
			// The monster's own attack-condition traits are rolled against itself, and their
			// effects ride on the reflected damage.
			foreach ( TraitAttackCondition trait in aTrait ) {
				if ( trait.checkAddCondition(this, false) == 0 ) {
					ArrayList aCondition = trait.getConditionAry();
					foreach ( int conditionId in aCondition ) {
						dmg.addCondition(conditionId);
					}
					dmg.addMahotoraAttack(trait.m_bExtendMahotora, trait.calcAbsorbMp(this, targetMons));
					dmg.addZakiAttack(trait.m_bExtendZaki);
				}
			}
			setReflectMessage(this, targetNick, dmg);
			// Damage messages are off here because `setReflectMessage` has already shown the
			// reflect text. Zero damage counts as a miss, and praise is disabled.
			addDamage(this, dmg, tension, true, false, -1, 1, false, true, true, true);
		}
	}

	public void hitAttackAdditionalReflect(BattleMonster targetMonster, ArrayList aSkillAc) {
		// Applies conditions, zaki and mahotora from a reflected skill's attack-condition traits
		// to this monster. MP is drawn by `targetMonster`.
		foreach ( TraitAttackCondition trait in aSkillAc ) {
			if ( trait.checkAddCondition(this, true) == 0 ) {
				ArrayList aCondition = trait.getConditionAry();
				foreach ( int conditionId in aCondition ) {
					addCondition(conditionId);
				}
				if ( trait.m_bExtendZaki ) {
					_effectManager.addEffect(_cretateZakiAttackEffect(targetMonster));
				}
				if ( trait.m_bExtendMahotora ) {
					int mp = trait.calcAbsorbMp(targetMonster, this);
					_doMahotoraAttackDamage(mp, targetMonster, this);
				}
			}
		}
	}

	public virtual bool addDamage(BattleMonster fromMons, DamageInfo dmg, int tension, bool bFlash = false, bool bKnockback = false, int hierarchy = -1, int numCombo = 1, bool bMessage = true, bool bNormal = false, bool bZeroMiss = false, bool bDisableHomete = false) {
		// `_addDamageCheck` rejects damage to untargetable or dead monsters, except MP transfers
		// tagged with trait 196.
		if ( !_addDamageCheck(dmg) ) {
			return false;
		}
		// A critical with zero damage is not treated as critical, so it triggers no critical
		// effects or praise.
		dmg.m_bCritical = dmg.m_bCritical && dmg.m_value != 0;
		dmg.m_numCombo = numCombo;
		// Negative values are floored to 0.
		dmg.m_value = Mathf.Max(dmg.m_value, 0);
		_aiProf.enableEnemyAI();

		// チュートリアル中は味方が倒されない
		if ( _manager.m_bTutorialBattleMode && m_bDivPlayer && dmg.m_type == 0 ) {
			// In tutorial battles, HP damage to players cannot be lethal. At 10 hp, a hit of 25
			// becomes 9, and at 1 hp any hit becomes 0 and shows as a miss.
			dmg.m_value = ZnUtils.min(dmg.m_value, m_hp - 1);
			if ( dmg.m_value == 0 ) {
				attackedMiss(this, false, hierarchy, false);
				return false;
			}
		}

		// Trait 208 fires when the damage is a normal attack, or when the attacker's flag is set
		// and the damage is not a reflect. Its zero damage is then not shown as a miss.
		if ( dmg.m_bTrait ) {
			bool bHitchu = dmg.m_bNormalAttack;
			bHitchu |= fromMons.m_bKougekiHitchu && !dmg.m_bReflect;
			if ( bHitchu ) {
				TraitBase trait = fromMons.getTrait(208);
				if ( trait != null ) {
					fromMons.executeTrait(trait.m_id, fromMons.m_uniqId);
					bZeroMiss = false;
				}
			}
		}
		// The attacker's flag is cleared on every call, whether or not trait damage was involved.
		fromMons.m_bKougekiHitchu = false;

		// Zero HP damage becomes a miss when the caller asks for it, except metal damage.
		if ( bZeroMiss && dmg.m_type == 0 && dmg.m_value == 0 && !dmg.m_bMetalDamage ) {
			attackedMiss(this, true, hierarchy, false);
			return false;
		}
		// A landed critical opens the attacker's praise window, with a display delay of 24.
		if ( !bDisableHomete && dmg.m_bCritical ) {
			fromMons.startAcceptEvaluate(24);
		}

		bool bResult = true;
		bool bDamage = false;
		int value = 0;
		// The damage type selects the effect. 0 is HP damage, 1 is an HP heal, 2 is MP damage, 3
		// and 4 are MP heals (4 shown as an absorb), 5 is an HP absorb heal and 6 is an
		// invalidated hit.
		switch ( dmg.m_type ) {
			case 0:
				bDamage = true;
				// The kill and critical events are decided from the hp before the damage, so
				// `_addEffectHpDamage` must run before `_damageHp`.
				int prevHp = _status.m_hp;
				_addEffectHpDamage(fromMons, dmg, tension);
				_aiProf.noticeAttacked(fromMons);
				// `value` is the hp actually lost as read back from the status, not the requested
				// amount.
				value = _damageHp(dmg);
				_manager.m_battleParam.addDamage(_division == 1, value);
				_manager.m_battleParam.addDamageInfo(this, dmg);
				dispatchEvent(new BattleEvent("BATEVENT_MONSTER_DAMAGE", this, dmg.m_value));
				if ( bMessage ) {
					_setDamageMessage(this, fromMons, dmg);
				}
				if ( dmg.m_bTrait ) {
					_abilityManager.haveHitHpDamage(fromMons, dmg, value - prevHp);
					fromMons.doHitHpDamage(this);
					if ( dmg.m_bCritical ) {
						criticalDamage(fromMons, this);
						if ( fromMons != this ) {
							fromMons.criticalDamage(fromMons, this);
						}
					}
				}
				break;
			case 1:
				value = _healHp(dmg.m_value);
				_addEffectHpMpHeal(value, true, false);
				break;
			case 2:
				bDamage = true;
				_aiProf.noticeAttacked(fromMons);
				value = _damageMp(dmg.m_value);
				_hitEffect(_mcMons.m_collisionGlobalRect, value, dmg.m_resist, _status.m_hpmax, false, dmg.m_bCritical, tension, true, dmg.m_dispBaseDamageValue, dmg.m_bSlayerDamage, dmg.calcDispDamageRatio(), dmg.m_bReflect);
				if ( bMessage ) {
					_setDamageMessage(this, fromMons, dmg);
				}
				break;
			case 3:
				value = _healMp(dmg.m_value);
				_addEffectHpMpHeal(value, false, false);
				if ( bMessage ) {
					_setDamageMessage(this, fromMons, dmg);
				}
				break;
			case 4:
				value = _healMp(dmg.m_value);
				_addEffectHpMpHeal(value, false, true);
				if ( bMessage ) {
					_setDamageMessage(this, fromMons, dmg);
				}
				break;
			case 5:
				value = _healHp(dmg.m_value);
				_addEffectHpMpHeal(value, true, true);
				_aiProf.noticeAttacked(fromMons);
				if ( bMessage ) {
					_setDamageMessage(this, fromMons, dmg);
				}
				AsSoundManager.getInstance().playSe(38, 1f, 2, 0);
				break;
			case 6:
				_aiProf.noticeAttacked(fromMons);
				attackedMiss(this, true, hierarchy, true);
				bResult = false;
				if ( bMessage ) {
					_setDamageMessage(this, fromMons, dmg);
				}
				break;
		}

		// Conditions and zaki apply only if the hit left the monster alive. After the zaki flag is
		// set, `m_bAlive` is false until `controlAft` finishes the kill.
		if ( m_bAlive ) {
			addConditionFromMonster(fromMons, dmg.m_aConditionId);
			if ( dmg.m_bExtendZaki ) {
				_effectManager.addEffect(_cretateZakiAttackEffect(fromMons));
				_bZaki = true;
			}
		}
		// MP transfer happens even if this hit was lethal.
		if ( dmg.m_bExtendMahotora ) {
			_doMahotoraAttackDamage(dmg.m_bExtendMahotoraAbsorbMp, fromMons, this);
		}
		if ( bKnockback ) {
			_knockBack(dmg, numCombo);
		}
		// The damage mode interrupts the current mode unless the current mode forbids damage
		// motion, as action, drag and dead modes do.
		if ( bDamage && !_bNoDamageMotionMode ) {
			_setMode(_MODE_DAMAGE);
		}
		// Tension above 0 or a critical requests a rocket death, and `_checkDead` allows it only
		// for enemies.
		_checkDead(dmg, dmg.m_killType, tension > 0 || dmg.m_bCritical, true);
		// When the hit killed, the attacker's kill count goes up. A kill by a non-normal attack
		// also opens its praise window.
		if ( _profMons.m_bDead ) {
			if ( !dmg.m_bNormalAttack && !bDisableHomete ) {
				fromMons.startAcceptEvaluate(24);
			}
			fromMons.m_status.m_kill ++;
		}
		else if ( bNormal || hierarchy == 2 ) {
			// A survivor of a normal attack, or of hierarchy-2 damage, may split through its
			// class-3 trait.
			TraitSplit trait = findTraitByClass(3) as TraitSplit;
			if ( trait != null ) {
				trait.splitExec(fromMons.m_uniqId);
			}
		}
		if ( dmg.m_bTrait ) {
			haveDamageEnd(fromMons, dmg);
			fromMons.doDamageEnd(this);
		}
		return bResult;
	}

	protected virtual bool _addDamageCheck(DamageInfo dmg) {
		// Trait 196 marks mahotora transfers, which must reach even monsters that are not
		// targetable.
		if ( dmg.m_useTraitId != 196 && !m_bTargettableAliveAction ) {
			return false;
		}
		return true;
	}

	public virtual void attackedMiss(BattleMonster fromMons, bool bZeroMiss, int hierarchy, bool bInvalid) {
		// Monsters that cannot be targeted show no miss at all.
		if ( !m_bTargettableAliveAction ) {
			return;
		}
		_aiProf.noticeAttacked(fromMons);
		Sprite stage = _manager.m_battleParam.m_sprEffect;
		AsPoint pos = calcRandomDamageGlobalPos();
		_manager.m_effectManager.addEffect(new EffectMiss(stage, pos, _division, bInvalid));
		int soundId = m_bDivPlayer ? 24 : 159;
		AsSoundManager.getInstance().playSe(soundId, 1f, 2, 0);
		string message = string.Empty;
		if ( !bZeroMiss ) {
			// A real miss (not a zero-damage miss) of hierarchy 1 shows message 991 with no dodge.
			// Any other real miss plays the dodge animation.
			if ( hierarchy == 1 ) {
				message = MessageManager.getInstance().getMessage(991);
			}
			else {
				// The dodge direction depends on the division and on whether this monster stands
				// below the attacker on screen.
				_mcMons.avoidStart(_division == 0, m_posY > fromMons.m_posY);
				message = MessageManager.getInstance().getMessage(1012);
			}
		}
		else if ( hierarchy == 5 || hierarchy == 4 ) {
			// Zero-damage misses of hierarchy 4 or 5 reuse the hierarchy-1 message. Other zero
			// misses get their own.
			message = MessageManager.getInstance().getMessage(991);
		}
		else {
			message = MessageManager.getInstance().getMessage(1013);
		}
		// Every `/monster/` placeholder is replaced with this monster's nickname.
		message = AScomp.replace(message, new RegexPack("/monster/", "g"), m_nick);
		_manager.addMessage(message);
	}

	public virtual void absorbMiss(BattleMonster targetMons, bool bPlaySe) {
		Sprite stage = _manager.m_battleParam.m_sprEffect;
		AsPoint pos = calcRandomDamageGlobalPos();
		// The miss effect is styled by the target's division, not by this monster's.
		_manager.m_effectManager.addEffect(new EffectMiss(stage, pos, targetMons._division, false));
		if ( bPlaySe ) {
			int soundId = m_bDivPlayer ? 24 : 159;
			AsSoundManager.getInstance().playSe(soundId, 1f, 2, 0);
		}
	}

	public virtual void reviveMiss() {
		Sprite stage = _manager.m_battleParam.m_sprEffect;
		AsPoint pos = calcRandomDamageGlobalPos();
		// Styled with the rival division.
		_manager.m_effectManager.addEffect(new EffectMiss(stage, pos, m_rivalDivision, false));
		string message = MessageManager.getInstance().getMessage(1014);
		message = AScomp.replace(message, new RegexPack("/monster/", "g"), m_nick);
		_manager.addMessage(message);
	}

	public virtual int reflectEffect(BattleMonster fromMons, int type) {
		EffectReflect effect = new EffectReflect(this, type);
		// The effect is added to the attacker's manager. The returned frame count tells the caller
		// how long the reflect lasts.
		fromMons.m_effectManager.addEffect(effect);
		AsSoundManager.getInstance().playSe(249, 1f, 2, 0);
		return effect.m_nextFrame;
	}

	public virtual void addDamagePoison(DamageInfo dmg) {
		// Slip damage skips the targetable check, the zero-miss rule, knockback and damage motion.
		// It only requires that the monster is alive.
		if ( !m_bAlive ) {
			return;
		}
		_manager.m_battleParam.addDamageInfo(this, dmg);
		Sprite stage = _manager.m_battleParam.m_sprEffect;
		AsPoint pos = calcRandomDamageGlobalPos();
		int dispRatio = dmg.calcDispDamageRatio();
		_manager.m_effectManager.addEffect(new EffectHit(stage, pos, dmg.m_value, 1, _status.m_hpmax, _division, false, false, 0, false, dmg.m_dispBaseDamageValue, dmg.m_bSlayerDamage, dispRatio, dmg.m_bReflect));
		AsSoundManager.getInstance().playSe(162, 1f, 2, 0);
		dispatchEvent(new BattleEvent("BATEVENT_MONSTER_DAMAGE", this, dmg.m_value));
		_damageHp(dmg);
		// The source is null, so slip-damage traits receive no attacker.
		haveSlipDamageEnd(null, dmg);
		_checkDead(dmg, 0, false, true);
	}

	public void dieInstantly(int killType, DamageInfo dmgInfo = null, BattleMonster fromMons = null) {
		int soundId = m_bDivPlayer ? 18 : 19;
		AsSoundManager.getInstance().playSe(soundId, 1f, 2, 0);
		if ( dmgInfo != null ) {
			// The damage info is retyped to 8 before it is logged.
			dmgInfo.m_type = 8;
			_manager.m_battleParam.addDamageInfo(this, dmgInfo);
		}
		// The recorded damage equals max hp, so the overkill added to kill stats is `m_hpmax -
		// m_totalHp`.
		_status.m_damage = _status.m_hpmax;
		_status.m_hp = 0;
		_checkDead(dmgInfo, killType, false, true);
	}

	/// <summary>
	/// Defers death. Hp drops to 0 now, but the kill type, rocket and message flags wait on the
	/// current action. `_controlModeAction` runs `_checkDead` with them when the action ends, so
	/// `_action` must not be null.
	/// </summary>
	public void dieInAction(int killType, bool bRocket = false, bool bMsg = false) {
		_status.m_hp = 0;
		_action.m_killType = killType;
		_action.m_bDeadRocket = bRocket;
		_action.m_bDeadMsg = bMsg;
	}

	public void shootInAction() {
		_bShoot = true;
	}

	public bool isAttackableTacticalForm(BattleMonster toMons) {
		// Only sky targets are restricted. Ground attackers reach them only when they are
		// close-remote.
		if ( !toMons.m_bTacticalSky ) {
			return true;
		}
		return !m_bTacticalGround || m_bCloseRemote;
	}

	public bool isContactTacticalForm(BattleMonster toMons) {
		return m_bTacticalSky == toMons.m_bTacticalSky;
	}

	public bool isAttackablePos(BattleMonster toMons, float adjust = 1f) {
		return _checkAttackablePos(toMons.m_pos, toMons.m_collisionSize, adjust);
	}

	public float getAttackableDistance(BattleMonster toMons) {
		// For example, sizes 40 and 60 give a margin of 50. An attack distance of 72 makes 122,
		// which is then scaled by `Interpolate.GetF` of y between the far and near background
		// lines, with end values 0.7 and 1.
		float margin = (m_collisionSize + toMons.m_collisionSize) * 0.5f;
		float dist = margin + _calcAttackDist();
		dist *= Interpolate.GetF(BattleConfig.BATTLE_BACKGROUND_FAR, BattleConfig.BATTLE_BACKGROUND_NEAR, 0.7f, 1f, 0f, (int)_pos.y);
		return dist;
	}

	public float getHpCautionRate() {
		// Index 0 of `A_HP_CAUTION_TBL` is used when the AI command is 2, and index 1 otherwise.
		int index = (m_aiProf.m_aiCommand == 2) ? 0 : 1;
		return AScomp.toFloat(Config.A_HP_CAUTION_TBL[index]);
	}

	public float getMpCautionRate() {
		return 0.5f;
	}

	public bool isAttackMode() {
		return _mode == _MODE_ACTION;
	}

	public bool isMarchMode() {
		return _mode == _MODE_MARCH;
	}

	public bool isModeDrag() {
		return _mode == _MODE_DRAG;
	}

	public bool isDrag() {
		// Dropping still counts as a drag.
		return isModeDrag() || _mode == _MODE_DROP;
	}

	public bool isReadyAttackCarriage() {
		// Uses this monster's own collision size for the carriage in place of the carriage's size.
		CreatureCarriage carriage = _manager.getCarriage();
		return _checkAttackablePos(carriage.m_pos, m_collisionSize, 1f);
	}

	public virtual bool startDrag() {
		// Only division 0 can be dragged by the player. Enemy drags use `startEnemyDrag`.
		if ( m_bDraggable && m_division == 0 ) {
			_startDrag();
			return true;
		}
		return false;
	}

	private void _startDrag() {
		// A cancellable action shows a cancel caption. The switch to drag mode then ends the
		// action through `_endModeAction`.
		if ( _action != null && _action.m_bDispCancel ) {
			Sprite stage = _manager.m_battleParam.getPrioritySpr(109);
			MovieClip mc = ResourceManager.getInstance().createResource("effectCancelMc", "UserInterface/UI_ParadeMenu.swf");
			EffectFollowMonsCaption effect = new EffectFollowMonsCaption(mc, stage, _mcMons);
			_effectManager.addEffect(effect);
		}
		_setMode(_MODE_DRAG);
	}

	public bool startEnemyDrag() {
		// Skips the draggable check: any monster that is not excluded can be picked up this way.
		if ( !isExclude() ) {
			_startDrag();
			return true;
		}
		return false;
	}

	public virtual void endDrag(BattleMonster.LandingCallback cbEnd) {
		// The callback is stored even if the monster is not being dragged. It runs when landing
		// mode next ends.
		_cbLandingEnd = cbEnd;
		if ( _mode == _MODE_DRAG ) {
			_setMode(_MODE_DROP);
		}
	}

	public void startDragFailed() {
		// Starts the hop from the ground. `_controlDragFailed` then animates it, and any mode
		// change cancels it.
		_bDragFailed = true;
		_dragFailedH = 0;
		_dragFailedSpeedH = _DRAG_FAILED_SPEED;
		AsSoundManager.getInstance().playSe(35, 1f, 2, 0);
	}

	public void startActionDelay() {
		_aiProf.startDelayCount();
	}

	public PosScale calcBottomPosScale(DisplayObjectContainer cbase) {
		return _mcMons.calcBottomPosScale(cbase);
	}

	public void addEffectMystify() {
		PosScale ps = _mcMons.calcBottomPosScale(_mcMons.m_sprFrontNorm);
		_effectManager.addEffect(new EffectMystify(_mcMons.m_sprFrontNorm, ps.scale, _manager.m_battleParam.m_bgInfo.m_mystifyType));
	}

	public float getDistanceFromFormation() {
		// The formation x is scroll-relative, so the current scroll is added back before
		// measuring.
		AsPoint pos = new AsPoint(_formationPos.x + _manager.m_battleParam.m_bgInfo.m_scrollPos, _formationPos.y);
		return getDistancePos(pos);
	}

	public float getDistanceFromCarriage() {
		return getDistance(_manager.getCarriage());
	}

	public float getXDistanceFromCarriage() {
		return getXDistance(_manager.getCarriage());
	}

	public void addEmission(Emission emission) {
		_aEmission.Add(emission);
	}

	public bool isExistEmission(Emission emission) {
		return _aEmission != null && AScomp.indexOf(_aEmission, emission) != -1;
	}

	public ArrayList getEmissionList() {
		return _aEmission.Clone() as ArrayList;
	}

	public AsPoint calcRandomDamageGlobalPos() {
		return MonsterCommon.calcRandomRectPos(_mcMons.m_collisionGlobalRect);
	}

	public ArrayList getAvailableSkillAry() {
		return _abilityManager.getAvailableSkillAry();
	}

	public bool isAvailableSkillCategory(int category) {
		return _abilityManager.isAvailableSkillCategory(category);
	}

	public int getAIPower() {
		// Level 10 with 50/100 hp and no MP pool gives (5+1) × (0+1) × 10 = 60. The MP term is 1
		// whenever max MP is 0.
		int hpRate = m_hp * 10 / m_hpMax + 1;
		int mpRate = (m_mpMax > 0 ? m_mp * 10 / m_mpMax : 0) + 1;
		return m_level * hpRate * mpRate;
	}

	public ArrayList m_aSkill { get { return _abilityManager.m_aSkill; } }

	public SkillBase getSkill(int skillId) {
		// Linear search over the current skills that returns the first matching id, or null.
		SkillBase result = null;
		foreach ( SkillBase skill in _abilityManager.m_aSkill ) {
			if ( skill.m_id == skillId ) {
				result = skill;
				break;
			}
		}
		return result;
	}

	public ArrayList getAvailableTraitAry() {
		return _abilityManager.getAvailableTraitAry();
	}

	public TraitBase findTraitByClass(int classType) {
		return _abilityManager.findTraitByClass(classType);
	}

	public ArrayList findTraitAryByClass(int classType) {
		return _abilityManager.findTraitAryByClass(classType);
	}

	public ArrayList findTraitAryByType(int type) {
		return _abilityManager.findTraitAryByType(type);
	}

	public bool checkKougekiHitchu() {
		// The trait is executed only outside damage simulation. The return value still reports
		// whether it exists, so simulations see its effect.
		TraitBase trait = _abilityManager.getTrait(208);
		if ( trait != null ) {
			if ( !m_manager.m_battleParam.m_bCalcSimulate ) {
				executeTrait(trait.m_id, m_uniqId);
			}
			return true;
		}
		return false;
	}

	public bool checkKaishinGuard() {
		TraitBase trait = _abilityManager.getTrait(209);
		if ( trait != null ) {
			if ( !m_manager.m_battleParam.m_bCalcSimulate ) {
				executeTrait(trait.m_id, m_uniqId);
			}
			return true;
		}
		return false;
	}

	public bool m_bKougekiHitchu {
		get { return _bKougekiHitchu; }
		set { _bKougekiHitchu = value; }
	}

	public bool isExistHappyEffect() {
		return _effectHappy != null && _effectManager.isExist(_effectHappy);
	}

	public bool isExistHometeEffect() {
		return _effectHomete != null && _effectHomete.m_bDisp;
	}

	public int getTensionValue() {
		// Always returns 0. The live value is `m_tensionValue`.
		return 0;
	}

	public AsPoint calcTopIconGlobalPos() {
		return _mcMons.calcTopIconGlobalPos();
	}

	public AsPoint calcTopEffectGlobalPos() {
		return _mcMons.calcTopEffectGlobalPos();
	}

	public bool bCanUseItem(int itemCategory, int itemId) {
		// Forbidden or excluded monsters can use no item.
		if ( _bItemForbid || isExclude() ) {
			return false;
		}
		// Category 0 checks the consumable's own category. Category 4 only needs a living monster,
		// and every other category is refused.
		switch ( itemCategory ) {
			case 0:
				ProfileItemConsume item = ProfileSystem.m_pItemDataManager.getItemObjectFromId(itemCategory, itemId) as ProfileItemConsume;
				switch ( item.m_consumeCategory ) {
					case 0:
					case 1:
					case 7:
						return m_bAlive;
					case 2:
						return m_bAlive && m_hp < m_hpMax;
					case 3:
						return m_bAlive && m_mp < m_mpMax;
					// A cure item is usable if any one of its listed conditions is present.
					case 6:
						bool bCondition = false;
						foreach ( int conditionId in item.m_aConditionId ) {
							bCondition = isCondition(conditionId);
							if ( bCondition ) {
								break;
							}
						}
						return m_bAlive && bCondition;
					case 4:
						return m_bAlive && _tensionValue < Config.TENSION_UP_VAL_MAX;
					// Revive items need a coffin that is not excluded.
					case 5:
						return m_bRevivable;
				}
				break;
			case 4:
				return m_bAlive;
		}
		return false;
	}

	public void procGameEnd() {
		// Only the moving and fighting modes are stopped. Dead, coffin and other modes keep
		// running.
		switch ( _mode ) {
			case _MODE_MARCH:
			case _MODE_ATTACK_APPROACH:
			case _MODE_ACTION:
			case _MODE_CARRIAGE_APPROACH:
			case _MODE_FIGHT:
				_setMode(_MODE_STOP);
				break;
		}
		// Everything transient is then dropped, and the exclusion countdown is switched off.
		_releaseAllEmission();
		_abilityManager.gameEnd();
		_aiProf.setAIType(-1);
		_conditionManager.clearCondition();
		clearTension();
		_excludeEndFrame = -1;
	}
	
	protected void _initParam() {
		_moveFluctuationX = 0;
		_moveFluctuationY = 0;
		_action = null;
		_bShoot = false;
		_bDeadRocket = false;
		_knockBackDist = 0;
		_evaluateFrame = 0;
		_numPraises = 0;
		_praiseProductionFrame = 0;
		_mosyasuProfile = null;
		_bExclude = false;
		_excludeEndFrame = -1;
		_reserveExcludeEndFrame = -1;
		_eatCursorPhase = -1;
		_clearLevelupInfo();
		
		// Enemies face the other way by default.
		_mcMons.m_bFlipX = m_bDivEnemy;
		_initFilter();
		
		_skyFluctuation = 0;
		_updateNormalSkyHeight();
		_breathAngle = _mcMons.calcBreathAngle();

		// The pinch and praise effects are permanent members of the effect manager until release
		// or `clearEffect`.
		_effectPinch = new EffectPinch(_mcMons.m_sprDamMark);
		_effectManager.addEffect(_effectPinch);
		_bPinchFilter = false;
		// ほめられ普通
		_effectHomete = new EffectHomete(this, _manager.m_battleParam.getPrioritySpr(110));
		_effectManager.addEffect(_effectHomete);
		_initTargetMarker();
		
		_aCollisionList = new System.Collections.ArrayList();
		_reboundAccel = new AsPoint();
		_tensionValue = 0;
		_reserveTensionValue = 0;
		_bReserveClearTension = false;
		_updateTensionEffect();
		_bIsBattleStartOnFirst = true;
		_bTrainMode = false;
		_bSkipResistSimulation = false;

		// The initial tension goes through `addTension`, so it is clamped to the tension maximum.
		addTension(_profMons.m_initTension);

		// `_status.reset` runs before the first `_updatePinch`, so the pinch level starts from
		// fresh status values.
		_status.reset();
		_updatePinch(false);
		_calcDmgObj = new CalcDamageNormalAttack();
		
		_bSelectedPauseMenu = false;
		// Coffins start in coffin mode and everything else marches. This also drives the first
		// mode's entry hook.
		if ( !_bCoffin ) {
			_setMode(_MODE_MARCH);
		}
		else {
			_setMode(_MODE_COFFIN);
		}
	}

	// ターゲットマーカーエフェクト準備
	protected virtual void _initTargetMarker() {
		_effectTargetMarker = null;

		// Players get no marker, so `setTargetMarker` does nothing for them.
		if ( !m_bDivEnemy ) {
			return;
		}

		_effectTargetMarker = new EffectTargetMarker(_mcMons, _manager.m_battleParam.getPrioritySpr(11));
		_effectManager.addEffect(_effectTargetMarker);
	}

	// エフェクト初期化
	protected void _initFilter() {
	}

	protected void _startRequstAction(AIRequestData requestData) {
		// Maps an AI request onto a mode change or a new action. Unknown action ids are ignored,
		// and the current mode keeps running.
		switch ( requestData.m_action ) {
			case (int)ConstParameter.ACTION.MARCH:
				_setMode(_MODE_MARCH);
				break;

			case (int)ConstParameter.ACTION.FIGHT:
				_setMode(_MODE_FIGHT);
				break;

			case (int)ConstParameter.ACTION.ATTACK:
				_targetId = requestData.m_targetId;
				_setMode(_MODE_ATTACK_APPROACH);
				break;

			// Remote forms ignore close-attack requests, and close-remote forms take remote ones.
			// The action is built only when the form fits.
			case (int)ConstParameter.ACTION.ATTACK_CLOSE:
				if ( !m_bTacticalRemote ) {
					// A bad-temper action needs a living monster that is not swooning, and a trait
					// that allows it.
					if ( doBadtemper() && checkTraitBadTemper() ) {
						_action = _createAction(REQUEST_ACTION.ATTACK, requestData, true);
					}
					else {
						_action = _createAction(REQUEST_ACTION.ATTACK, requestData, false);
					}
				}
				break;

			case (int)ConstParameter.ACTION.ATTACK_REMOTE:
				if ( m_bTacticalRemote || m_bCloseRemote ) {
					if ( doBadtemper() && checkTraitBadTemper() ) {
						_action = _createAction(REQUEST_ACTION.ATTACK_REMOTE, requestData, true);
					}
					else {
						_action = _createAction(REQUEST_ACTION.ATTACK_REMOTE, requestData, false);
					}
				}
				break;
			
			// Skills are always built, and the manager then starts the pre-chant for this monster.
			case (int)ConstParameter.ACTION.SKILL:
				bool bBad = doBadtemper() && checkTraitBadTemper();
				_action = _createAction(REQUEST_ACTION.SKILL, requestData, bBad);
				_manager.preChant(this);
				break;
			
			case (int)ConstParameter.ACTION.CARRIAGE_APPROACH:
				_setMode(_MODE_CARRIAGE_APPROACH);
				break;
			
			case (int)ConstParameter.ACTION.ATTACK_CARRIAGE:
				_action = _createAction(REQUEST_ACTION.ATTACK_CARRIAGE, requestData, false);
				break;
			
			case (int)ConstParameter.ACTION.ESCAPE:
				// `m_attackResult` false means the escape message is shown.
				_bEscapeAftCarriageAttack = !requestData.m_attackResult;
				_setMode(_MODE_ESCAPE);
				break;
			
			// The direction arrives in `m_targetId`. Without a matching metal-dash motion, the
			// request does nothing.
			case (int)ConstParameter.ACTION.DASH:
				_aiRequestParam = requestData.m_targetId;
				if ( isExistMetalDashMotion() ) {
					// パラメータとしてダッシュの移動方向を渡してあります。
					_setMode(_MODE_METAL_DASH);
				}
				break;
			
			case (int)ConstParameter.ACTION.ACCEPT_NOW:
				_setMode(_MODE_ACCEPT_NOW);
				break;
		}
	}

	protected MonsterAction _createAction(REQUEST_ACTION actionId, AIRequestData requestData, bool bBad) {
		MonsterAction action = null;

		// Bad temper enters action mode itself, because it bypasses `_createRequestAction`.
		if ( bBad ) {
			_setMode(_MODE_ACTION);
			return new MonsterBadtemper(this);
		}
		// A skill-use trait can replace the requested action with its own skill and target.
		TraitUseSkill trait = _abilityManager.checkSkillAction();
		if ( trait != null ) {
			action = _createRequestAction(REQUEST_ACTION.SKILL, trait.getTargetId(), trait.getSkill(), trait.m_id);
		}
		else {
			action = _createRequestAction(actionId, requestData.m_targetId, requestData.m_skill, -1);
		}
		return action;
	}

	protected MonsterAction _createRequestAction(REQUEST_ACTION actionId, int targetId, SkillBase skill, int traitId) {
		MonsterAction action = null;

		// The mode switch happens before the action exists, so `_setModeAction` and the
		// action-start traits run with `_action` still null. If the monster is already in action
		// mode, nothing is re-entered.
		_setMode(_MODE_ACTION);
		switch ( actionId ) {
			case REQUEST_ACTION.ATTACK:
				action = _createMonsterCloseAttack(targetId);
				_startAttack();
				break;

			case REQUEST_ACTION.ATTACK_REMOTE:
				// 攻撃が2回発動する特性用、モーションの最後の1回を待つかどうか
				TraitDouble traitDouble = findTraitByClass((int)ConstParameter.TRAIT.DOUBLE) as TraitDouble;
				// The double trait may still have a pending repeat. The remote attack then waits
				// for the last repeat of its motion.
				bool bWait = traitDouble != null && traitDouble.getRestCount() > 0;
				action = _createMonsterRemoteAttack(targetId, bWait);
				_startAttack();
				break;

			case REQUEST_ACTION.SKILL:
				// Records which trait launched the skill, or -1 for a normal request.
				skill.setUseByTrait(traitId);		// 特性発動の場合の発動特性No
				action = _createMonsterSkill(skill, targetId); 	// スキル
				// The manager is told that this monster is now using a skill.
				_manager.addSkillArray(this);
				break;

			case REQUEST_ACTION.ATTACK_CARRIAGE:
				action = new MonsterCarriageAttack(this, m_manager.getCarriage());
				break;

			case REQUEST_ACTION.ATTACK_BADTEMPER:
				action = new MonsterBadtemper(this);
				break;
		}
		
		return action;
	}

	/// <summary>
	/// Public entry that replaces `_action` directly. The previous action is released only if the
	/// monster was in a different mode.
	/// </summary>
	public void createRequestAction(REQUEST_ACTION actionId, int targetId, SkillBase skill = null, int traitId = -1) {
		_action = _createRequestAction(actionId, targetId, skill, traitId);
	}

	protected virtual void _startAttack() {
	}

	protected virtual MonsterCloseAttack _createMonsterCloseAttack(int targetId) {
		return new MonsterCloseAttack(this, targetId);
	}
	protected virtual MonsterRemoteAttack _createMonsterRemoteAttack(int targetId, bool bWait) {
		MonsterRemoteAttack rtn = new MonsterRemoteAttack(this, targetId, bWait);
		return rtn;
	}
	protected virtual MonsterSkill _createMonsterSkill(SkillBase skill, int targetId) {
		return new MonsterSkill(this, skill, targetId);
	}
	protected virtual void _setMode(int mode, bool bForce = false) {
		// Re-entering the same mode does nothing unless `bForce` is set. Entry hooks may call
		// `_setMode` again, as accept-now does to reach sleep or coffin.
		if (_mode != mode || bForce) {
			// The exit hook of the old mode runs first, for example releasing the action, the
			// death animation or the shoot animation.
			switch ( _mode ) {
			case _MODE_ACTION:
				_endModeAction();
				break;
			case _MODE_DROP:
				_endModeDrop();
				break;
			case _MODE_LANDING:
				_endModeLanding();
				break;
			case _MODE_DEAD:
				_endModeDead();
				break;
			case _MODE_SHOOT:
				_endModeShoot();
				break;
			case _MODE_ATTACK_APPROACH:
				_endModeAttackApproach();
				break;
			case _MODE_CARRIAGE_APPROACH:
				_endModeCarriageApproach();
				break;
			case _MODE_EAT_CURSOR:
				_endModeEatCursor();
				break;
			}

			// 停止
			_mcMons.avoidStop();
			
			// テンションクリアがリザーブされていたら
			if (_bReserveClearTension) {
				// Pending tension changes are applied at every mode change, which is the end of an
				// action.
				clearTension();
			}
			
			// テンション増加リザーブをチェックする
			_checkReserveAddTension();

			// ドロップ失敗演出キャンセル
			_clearDragFailed();
			
			// もしゃすー状態の終了リザーブをチェック
			if (_bReserveEndMosyasu) {
				// A deferred disguise end happens here, with its message.
				_bReserveEndMosyasu = false;
				_endMosyasu(true);
			}
			
			// These per-mode flags go back to their defaults. Every entry hook starts from
			// movable, targetable, scroll-following, depth by y, and `_aiAccept` at
			// `AI_ACCEPT_IMPOSSIBLE`.
			_bNoDamageMotionMode = false;
			setNoTargetMode(false);
			_bNoDragMode = false;
			_bNoCollisionMode = false;
			_aiAccept = AI_ACCEPT_IMPOSSIBLE;
			_bScrollFollow = true;
			_bDashNowMode = false;		// デフォルトでダッシュモードをキャンセルする
			_specialDepth = 0;
			_bLimitPosition = true;
			_bEndMosyasuMode = false;		// アクション時もしゃすーを終了しない
			
			// The new mode is stored before its entry hook runs, so a nested `_setMode` call sees
			// it as the old mode.
			_mode = mode;	// 変更
			switch ( _mode ) {
			case _MODE_STOP:
				_setModeStop();
				break;
			case _MODE_MARCH:
				_setModeMarch();
				break;
			case _MODE_FIGHT:
				_setModeFight();
				break;
			case _MODE_ATTACK_APPROACH:
				_setModeAttackApproach();
				break;
			case _MODE_ACTION:
				_setModeAction();
				break;
			case _MODE_DAMAGE:
				_setModeDamage();
				break;
			case _MODE_DRAG:
				_setModeDrag();
				break;
			case _MODE_DROP:
				_setModeDrop();
				break;
			case _MODE_LANDING:
				_setModeLanding();
				break;
			case _MODE_SLEEP:
				_setModeSleep();
				break;
			case _MODE_PARALYZE:
				_setModeParalyze();
				break;
			case _MODE_MIND:
				_setModeMind();
				break;
			case _MODE_ACCEPT_NOW:
				_setModeAcceptNow();
				break;
			case _MODE_DEAD:
				_setModeDead();
				break;
			case _MODE_SHOOT:
				_setModeShoot();
				break;
			case _MODE_BASIRURA:
				_setModeBasirura();
				break;
			case _MODE_REVIVED:
				_setModeRevived();
				break;
			case _MODE_AUTO_REVIVED:
				_setModeAutoRevived();
				break;
			case _MODE_CARRIAGE_APPROACH:
				_setModeCarriageApproach();
				break;
			case _MODE_ESCAPE:
				_setModeEscape();
				break;
			case _MODE_COFFIN:
				_setModeCoffin();
				break;
			case _MODE_DASH:
				_setModeDash();
				break;
			case _MODE_ENTRY:
				_setModeEntry();
				break;
			case _MODE_DIRECT:
				_setModeDirect();
				break;
			case _MODE_METAL_DASH:
				_setModeMetalDash();
				break;
			case _MODE_EAT_CURSOR:
				_setModeEatCursor();
				break;
			case _MODE_HIDE:
				_setModeHide();
				break;
			case _MODE_EXTRA:
				_setModeExtra();
				break;
			}
		}
		
	}

	/// <summary>
	/// Per-frame dispatch. Modes without a case do nothing each frame, such as direct mode or id
	/// 33.
	/// </summary>
	protected void _controlMode() {
		switch ( _mode ) {
			case _MODE_STOP:		_controlModeStop();			break;
			case _MODE_MARCH:		_controlModeMarch();		break;
			case _MODE_FIGHT:		_controlModeFight();		break;
			case _MODE_ATTACK_APPROACH:	_controlModeAttackApproach();	break;
			case _MODE_ACTION:		_controlModeAction();		break;
			case _MODE_DAMAGE:		_controlModeDamage();		break;
			case _MODE_DRAG:		_controlModeDrag();			break;
			case _MODE_DROP:		_controlModeDrop();			break;
			case _MODE_LANDING:		_controlModeLanding();		break;
			case _MODE_SLEEP:		_controlModeSleep();		break;
			case _MODE_MIND:		_controlModeMind();			break;
			case _MODE_PARALYZE:	_controlModeParalyze();		break;
			case _MODE_ACCEPT_NOW:	_controlModeAcceptNow();	break;
			case _MODE_DEAD:		_controlModeDead();			break;
			case _MODE_SHOOT:		_controlModeShoot();		break;
			case _MODE_BASIRURA:	_controlModeBasirura();		break;
			case _MODE_REVIVED:		_controlModeRevived();		break;
			case _MODE_CARRIAGE_APPROACH:	_controlModeCarriageApproach();		break;
			case _MODE_ESCAPE:		_controlModeEscape();		break;
			case _MODE_COFFIN:		_controlModeCoffin();		break;
			case _MODE_DASH:		_controlModeDash();			break;
			case _MODE_ENTRY:		_controlModeEntry();		break;
			case _MODE_METAL_DASH:	_controlModeMetalDash();	break;
			case _MODE_EAT_CURSOR:	_controlModeEatCursor();	break;
			case _MODE_HIDE:		_controlModeHide();			break;
			case _MODE_EXTRA:		_controlModeExtra();		break;
		}
	}
	
	protected virtual void _setModeAcceptNow() {
		// A coffin never becomes ready. Paralysis, sleep or mind conditions take priority over the
		// ready state.
		if ( _bCoffin ) {
			_setMode(_MODE_COFFIN);
			return;
		}
		int mode = _decideModeCondition();
		if ( mode != -1 ) {
			_setMode(mode);
			return;
		}
		// Ready state: dash allowed, AI requests accepted at once, disguise may end.
		_bDashNowMode = true;
		_aiAccept = AI_ACCEPT_NOW;
		_bEndMosyasuMode = true;
		setMotionLog("walk");
		
		// ダッシュ予約があった場合は即再度ダッシュです。
		if ( _bDashRequest ) {
			_setMode(_MODE_DASH);
		}
	}
	
	protected virtual void _controlModeAcceptNow() {
		_updateNormalSkyHeight();
	}

	//
	protected void _setModeStop() {
		// AI requests are still accepted in stop mode, but no AI decision is triggered by the mode
		// itself.
		_aiAccept = AI_ACCEPT_POSSIBLE;
		setMotionLog("walk");
	}
	protected void _controlModeStop() {
		_updateNormalSkyHeight();
	}
	
	protected virtual void _setModeMarch() {
		// Only enemies make the camera follow them while marching.
		_bScrollFollow = m_bDivEnemy;
		_bDashNowMode = true;
		_aiAccept = AI_ACCEPT_POSSIBLE;
		_bEndMosyasuMode = true;
		setMotionLog(_isMarchStay() ? "stay" : "walk");
	}
	protected void _controlModeMarch()
	{
		// Players and PvP monsters drift toward their wobbling formation point. The other branch
		// walks an enemy in from the right.
		if (m_bDivPlayer || _manager.m_battleParam.m_bPvp)
		{
			bool bLastStop = _isMarchStay();
			
			// The wobble only advances while the monster is walking, so a standing monster keeps
			// its offset.
			if ( m_bAlive && !bLastStop ) {
				_updateMoveFluctuation();
			}
			setMotionLog(bLastStop ? "stay" : "walk");
			
			// The step is capped at `MONSTER_TACTICAL_RETURN_MOVE`.
			AsPoint vec = _calcMarchVector(Config.MONSTER_TACTICAL_RETURN_MOVE);
			_pos = _pos.add(vec);
		}
		else
		{
			// An enemy's goal is 450 px right of the scroll position, or the walk limit against
			// the nearest player if that lies further right.
			float xx = _manager.m_battleParam.m_bgInfo.m_scrollPos + 450;	// モンスター出現格闘位置
			
			AsPoint walkPos = _limitWalkWidth(null);
			if ( walkPos != null && xx < walkPos.x ) {
				xx = walkPos.x;
			}
			
			// An enemy right of the goal walks left at double the approach speed.
			if ( _pos.x > xx ) {
				_pos.x -= _profMons.m_moveSpeed * ProfileSystem.m_profileBattle.m_approachScale * 2;
			}
			else {
				// Once the enemy reaches or passes the goal, its AI starts and it becomes ready in
				// the same frame. If it is still more than one double step short, it first takes
				// one last step right while y moves 1 px toward the background center.
				if ( xx - _pos.x > _profMons.m_moveSpeed * ProfileSystem.m_profileBattle.m_approachScale * 2 ) {
					_pos.y += (_pos.y < BattleConfig.BACKGROUND_CENTER) ? 1 : -1;
					_pos.x += _profMons.m_moveSpeed * ProfileSystem.m_profileBattle.m_approachScale;
				}
				_aiProf.enableEnemyAI();
				_setMode(_MODE_ACCEPT_NOW);
			}
		}

		//---------------------------------------------------------
		//オートスキル設定
		if (Preference.getInstance().getConfigValue("dbMonsterAutoSkill")!=null)
		{
			// 敵がいたら
			foreach (BattleMonster bMons in _manager.getCreatures(m_rivalDivision))
			{
				// Debug option: the configured skill name is requested against the first
				// targetable rival, and the search stops there.
				if (bMons.m_bTargettableAlive == true)
				{
					System.Object dbVal = Preference.getInstance().getConfigValue("dbMonsterAutoSkill");
					string skillName = dbVal as string;
					foreach (SkillBase skill in _abilityManager.m_aSkill) {
						if (skill.m_name == skillName) {
							AIRequestData data;
							data = new AIRequestData(this);
							data.m_action = (int)ConstParameter.ACTION.SKILL;
							data.m_skill = skill;
							data.m_targetId = bMons.m_uniqId;
							setRequstAction(data);
							break;
						}
					}
					break;
				}
			}
		}

		//---------------------------------------------------------
		//オートアクセス
		if (m_bDivPlayer == true)
		{
			// Debug option: a follow request is sent for every targetable rival. Each request
			// replaces the previous one while requests are still accepted.
			if (Preference.getInstance().getConfigValue("dbMonsterAutoAction")!=null)
			{
				// 敵がいたら
				foreach (BattleMonster bMons in _manager.getCreatures(m_rivalDivision))
				{
					if (bMons.m_bTargettableAlive == true)
					{
						AIRequestData data;
						data = new AIRequestData(this);
						data.setActionFollow(bMons.m_uniqId);
						setRequstAction(data);
					}
				}
			}
		}
		
		//---------------------------------------------------------
		_updateNormalSkyHeight();
	}

	protected bool _isMarchStay() {
		// The monster stands still only when flagged, when the background is not scrolling, and
		// when it is within half a return step of its march point. With a step of 8, that is
		// within 4 px.
		if (!_bMarchStopStay) {
			return false;
		}
		if ( _manager.m_battleParam.m_bgInfo.isScroll() ) {
			return false;
		}
		AsPoint vec = _calcMarchVector(Config.MONSTER_TACTICAL_RETURN_MOVE);
		return vec.length <= Config.MONSTER_TACTICAL_RETURN_MOVE / 2;
	}

	protected void _updateMoveFluctuation()
	{
		ZnRandom random = ZnRandom.globalInstance();
		// Each frame the x wobble advances by a random `getRange16(0, 9)` degrees and the y wobble
		// by `getRange16(0, 4)` degrees.
		_moveFluctuationX = (_moveFluctuationX + random.getRange16(0, 9)) % 360;
		_moveFluctuationY = (_moveFluctuationY + random.getRange16(0, 4)) % 360;
	}

	protected virtual AsPoint _calcMarchPos() {
		AsPoint newPos = _formationPos.clone();
		newPos.x += Mathf.Sin(ZnUtils.deg2rad(_moveFluctuationX)) * _mcMons.m_moveXAmplitude;
		newPos.y += Mathf.Sin(ZnUtils.deg2rad(_moveFluctuationY)) * _mcMons.m_moveYAmplitude;
		// Formation points are scroll-relative, except for enemies in PvP, whose formation is
		// already in field coordinates.
		if ( m_bDivPlayer || !_manager.m_battleParam.m_bPvp ) {
			newPos.x += _manager.m_battleParam.m_bgInfo.m_scrollPos;
		}
		return newPos;
	}
	
	protected void _updateNormalSkyHeight(bool bStepFluctuation = true) {
		float height = 0;
		// Sky forms hover 80 px up and bob by the sine of `_skyFluctuation` times the clip's swing
		// amplitude. Coffins stay on the ground.
		if ( m_bTacticalSky && !_bCoffin ) {
			if ( bStepFluctuation ) {
				_skyFluctuation = (_skyFluctuation + ZnRandom.globalInstance().getRange16(10, 18)) % 360;
			}
			float skyY = Mathf.Sin(ZnUtils.deg2rad(_skyFluctuation)) * _mcMons.m_skySwingAmplitude;
			height = skyY + 80f;
		}
		// The failed-drop hop is added on top, so ground monsters hop too.
		if ( _bDragFailed ) {
			height += _dragFailedH;
		}
		_mcMons.m_skyHeight = height;
	}

	protected void _setModeEntry() {
		_aiAccept = AI_ACCEPT_IMPOSSIBLE;
		setNoTargetMode(true);
		_bLimitPosition = false;
		_bEndMosyasuMode = true;	// もしゃすー状態を終了する
		setMotionLog("walk");
	}
	/// <summary>
	/// Entering monsters walk left at status speed. They become ready once their global x is at or
	/// left of 960.
	/// </summary>
	protected void _controlModeEntry() {
		// 座標移動
		_pos.x -= _status.m_moveSpeed;
		
		// グローバル座標取得
		AsPoint gpos = new AsPoint(_mcMons.parent.localToGlobal(_pos.v));
		if ( gpos.x <= 960 ) {
			_setMode(_MODE_ACCEPT_NOW);
			return;
		}
	}

	protected void _setModeDirect() {
		_bLimitPosition = false;
	}
	
	protected float _calcAttackDist(float adjust = 1) {
		// Species distance × (current draw scale / initial scale) × ratio × 1.2 × adjust. With 50
		// and a scale of 1.2/1.0, this gives 50 × 1.2 × 1.2 = 72.
		float dist = _profMons.m_profSpecies.m_attackDist * (_mcMons.m_drawScale / _mcMons.m_initialScale);
		dist *= _attackDistRatio * 1.2f * adjust;
		return dist;
	}

	// 指定座標に対して攻撃可能な位置か判定
	protected bool _checkAttackablePos(AsPoint toPos, float toCollisionSize, float adjust = 1) {
		// Attackable when the distance lies between the touching margin and the depth-scaled
		// reach, and the target lies in front: to the right for players, to the left for enemies.
		// The vertical slope must also stay within `MONSTER_ATTACK_ANGLE_TAN`. The `diff.x` sign
		// test comes first, so a zero `diff.x` never reaches the division.
		AsPoint diff = toPos.subtract(_pos);
		float len = diff.length;

		float margin = (m_collisionSize + toCollisionSize) * 0.5f;
		float futureAttackDist = margin + _calcAttackDist(adjust);
		futureAttackDist *= Interpolate.GetF(BattleConfig.BATTLE_BACKGROUND_FAR, BattleConfig.BATTLE_BACKGROUND_NEAR, 0.7f, 1f, 0f, (int)_pos.y);
		
		bool bRtn = false;
		if ( len >= margin && len <= futureAttackDist ) {
			if ( m_bDivPlayer ) {
				bRtn = diff.x > 0 && Mathf.Abs(diff.y / diff.x) <= Config.MONSTER_ATTACK_ANGLE_TAN;
			} else {
				bRtn = diff.x < 0 && Mathf.Abs(diff.y / diff.x) <= Config.MONSTER_ATTACK_ANGLE_TAN;
			}
		}
		return bRtn;
	}
	
	protected void _setModeFight() {
		_bScrollFollow = m_bDivEnemy;
		_bDashNowMode = true;
		_aiAccept = AI_ACCEPT_POSSIBLE;
		_bEndMosyasuMode = true;
		setMotionLog("fight");
	}
	protected virtual void _controlModeFight() {
		// Players and PvP monsters keep drifting to formation while they idle in fight mode,
		// unless their AI command is an attack.
		_updateNormalSkyHeight();
		if(m_bDivPlayer || _manager.m_battleParam.m_bPvp) {
			if ( !_aiProf.isAttackCommand() ) {
				_controlModeMarch();
			}
		}
	}

	protected void _setModeAttackApproach() {
		_bScrollFollow = m_bDivEnemy;
		_bDashNowMode = true;
		_aiAccept = AI_ACCEPT_POSSIBLE;
		_bEndMosyasuMode = true;
		setMotionLog("fight");
	}
	protected void _controlModeAttackApproach() {
		BattleMonster targetMons = _manager.getMonster(_targetId);
		// A lost or dead target returns the monster to accept-now so the AI can choose again.
		if( targetMons != null && targetMons.m_bTargettableAlive ) {
			// その場所に行けるのか
			if (isAttackablePos(targetMons))
			{
				_updateNormalSkyHeight();
				return;
			}
			// どの位置まで接近する必要があるか
			AsPoint newPos = _limitWalkWidth(targetMons);
			
			AsPoint vec = newPos.subtract(_pos);
			
			// Moves at status speed. Outside PvP, leftward steps and all enemy steps are doubled,
			// and both axes are then scaled by `m_approachScale`.
			vec.normalize(_status.m_moveSpeed);
			if ( !_manager.m_battleParam.m_bPvp ) {
				if ( vec.x < 0 || m_bDivEnemy ) {
					vec.x *= 2;
				}
			}
			vec.x *= ProfileSystem.m_profileBattle.m_approachScale;
			vec.y *= ProfileSystem.m_profileBattle.m_approachScale;
			
			_pos = _pos.add(vec);
			_updateNormalSkyHeight();
		}
		else {
			_setMode(_MODE_ACCEPT_NOW);
		}
	}

	protected void _endModeAttackApproach() {
	}

	// どこまで接近可能か計算
	protected AsPoint _limitWalkWidth(BattleMonster targetMons) {
		// With no target given, the nearest monster is used. Null comes back when there is none,
		// or when its form cannot be attacked.
		if ( targetMons == null ) {
			targetMons = _manager.getNearMonsrer(this);
			if ( targetMons == null ) {
				return null;
			}
			// モンスターが選ばれていた時に限って形態チェック
			if ( !isAttackableTacticalForm(targetMons) ) {
				return null;
			}
		}

		// 今接触してるなら、キープする
		if ( !isAttackablePos(targetMons) || (!targetMons.isAttackablePos(this) && m_division == (int)ConstParameter.DIVISION.ENEMY)) {
			// When out of reach, the goal is in front of the target at the smaller of the margin
			// and the attack distance. It is on the left for players and on the right for enemies.
			// With a margin of 50 and a reach of 72, a player aims at target x − 50.
			float inverse = m_bDivPlayer ? - 1 : 1;
			float margin = (m_collisionSize + targetMons.m_collisionSize) * 0.5f;
			
			float dist = Mathf.Min(margin, _calcAttackDist());
			AsPoint result = targetMons.m_pos.clone();
			result.x += dist * inverse;
			
			return result;
		}
		//
		float newDist = getAttackableDistance(targetMons) * 0.8f;
		
		// In reach, the goal lies 0.8 of the attackable distance to the right of the target.
		AsPoint newAsPoint = targetMons.m_pos;
		newAsPoint.x += newDist;
		
		return newAsPoint;
	}
	
	protected void _setModeCarriageApproach() {
		_bScrollFollow = m_bDivEnemy;
		_aiAccept = AI_ACCEPT_POSSIBLE;
		_bEndMosyasuMode = true;
		setMotionLog("fight");
		
		// Raises the carriage warning for the whole approach. `_endModeCarriageApproach` lowers
		// it.
		_enableCarriageWarning(true);
	}
	protected void _controlModeCarriageApproach() {
		CreatureCarriage carriage = _manager.getCarriage();
		if( carriage != null ) {
			// その場所に行けるのか
			if (!isReadyAttackCarriage())
			{
				float inverse = m_bDivPlayer ? - 1 : 1;
				// The margin equals the monster's own collision size, because it is added to
				// itself and halved.
				float margin = (m_collisionSize + m_collisionSize) * 0.5f;
				float dist = margin + _calcAttackDist() / 2;
				AsPoint newPos = carriage.m_pos.clone();
				newPos.x += dist * inverse;
			
				AsPoint vec = newPos.subtract(_pos);
			
				// Moves at the profile's base speed, not the status speed. Steps toward the player
				// side (left for players, right for enemies) are doubled.
				vec.normalize(_profMons.m_moveSpeed);
				if ( vec.x * inverse > 0 ) {
					vec.x *= 2;
				}
			
				_pos = _pos.add(vec);
			}
			_updateNormalSkyHeight();
		}
		else {
			_setMode(_MODE_ACCEPT_NOW);
			return;
		}
	}
	
	protected void _endModeCarriageApproach() {
		_enableCarriageWarning(false);
	}

	/**
	 * キャリッジ攻撃範囲警告表示
	 */
	protected void _enableCarriageWarning( bool bDisp ) {
		// Acts only on a change. The icon is created once and kept, and the carriage keeps its
		// list of warned monsters in sync.
		if (_bWarningDisp != bDisp) {
			if (bDisp) {
				if ( _effectWarning == null ) {
					MovieClip con = ResourceManager.getInstance().createResource("StatusIconMc", "UserInterface/UI_ParadeMenu.swf");
					ZnUtils.StopLabel(con, "warning");
					
					// monsterCaptionに追加する。
					_effectWarning = new EffectInStayOut(con.getChildByName("iconMc"), _mcMons.m_sprCaption, null);
					_effectManager.addEffect(_effectWarning);
				}
				_manager.getCarriage().addWarningMonster(m_uniqId);
			}
			else {
				if ( _effectWarning != null ) {
					_effectManager.releaseEffect(_effectWarning);
				}
				_effectWarning = null;
				_manager.getCarriage().removeWarningMonster(m_uniqId);
			}
			_bWarningDisp = bDisp;
		}
	}

	public void enableTransMonster() {
		_bEnableTransMonster = true;
		_addTransMonsterIcon();
	}
	
	/// <summary>
	/// Created only once. `_setModeDead` removes the icon, and `_setModeRevived` adds it back when
	/// the monster has been enabled.
	/// </summary>
	protected void _addTransMonsterIcon() {
		if (_effectTrans != null) {
			return;
		}
		MovieClip con = ResourceManager.getInstance().createResource("StatusIconMc", "UserInterface/UI_ParadeMenu.swf");
		ZnUtils.StopLabel(con, "tensei");
		// monsterCaptionに追加する。
		_effectTrans = new EffectInStayOut(con.getChildByName("tenseiMc"), _mcMons.m_sprCaption, null);
		_effectManager.addEffect(_effectTrans);
	}
	protected void _removeTransMonsterIcon() {
		if (_effectTrans == null) {
			return;
		}
		_effectManager.releaseEffect(_effectTrans);
		_effectTrans.release();
		_effectTrans = null;
	}

	
	protected void _setModeAction() {
		_conditionManager.endCheckConditionNextTurn();	// 緩和ステージを1つ減らす

		// Freezes the manager's AI delay while this monster acts. `_endModeAction` releases it.
		_stopAiAction(true);
		_bNoDamageMotionMode = true;
		_bNoCollisionMode = true;

		_traitActionStart();
	}

	protected virtual void _traitActionStart() {
		_abilityManager.actionStart();
	}

	protected virtual void _traitActionEnd() {
		_abilityManager.actionEnd();
	}
	
	protected virtual void _stopAiAction(bool sw) {
		_manager.m_bStopAiDelay = sw;
	} //行動中はアクションを止める



	//遅延時間付きの行動を中止
	public void acceptNow(bool bActionStop) {
		// 送信不能状態でないなら
		if ( !_bCoffin && !_conditionManager.m_bDeActive ) {
			// アクション中行動中断なら
			if ( _mode != _MODE_ACTION && !isDrag() ) {
				// The ready flag is raised only outside action and drag. Coffins and deactivated
				// monsters are left alone.
				_aiAccept = AI_ACCEPT_NOW;
			}
			// Marching monsters, or a forced stop, switch to accept-now. Leaving action mode that
			// way ends the action.
			if ( _mode == _MODE_MARCH || bActionStop ) {
				_setMode(_MODE_ACCEPT_NOW);
			}
		}
	}

	protected virtual void _controlModeAction() {
		// While waiting, the action is not updated, so its timing pauses.
		if (_bWaitAction) {
			return;
		}

		if (_action == null) {
			return;
		}

		_action.control();

		// `_action.control()` can end the action and clear `_action`, so it is checked again.
		if (_action == null) {
			return;
		}
		
		if ( _action.m_bEnd ) {
			// Only completed player actions are counted in the battle stats.
			if ( m_bDivPlayer ) {
				_manager.m_battleParam.addAction();
			}
			
			if ( _bShoot ) {
				// 自爆やボマーのように、死亡しない遷移
				_setMode(_MODE_SHOOT);
			}
			else {
				// A type-7 self entry carries the kill info that `dieInAction` stored. If the
				// monster died, it goes to dead mode and skips the end traits.
				DamageInfo dmg = new DamageInfo( m_uniqId, m_uniqId, 7, 0, 0);
				//
				if ( _checkDead(dmg, _action.m_killType, _action.m_bDeadRocket, _action.m_bDeadMsg) ) {
					return;
				}
				// End traits run before the mode switch releases the action. The double trait may
				// then queue another turn.
				_traitActionEnd();
				_setMode(_MODE_ACCEPT_NOW);

				// ブレイブ、フェイタル
				_checkTraitDouble();
			}
		}
	}
	
	protected virtual void _checkTraitDouble() {
		TraitDouble trait = findTraitByClass((int)ConstParameter.TRAIT.DOUBLE) as TraitDouble;
		if ( trait != null ) {
			trait.execDouble();
		}
	}

	protected virtual void _endModeAction() {
		_stopAiAction(false);
		_action.end();
		_releaseAction();
		// The normal delay before the next action starts here. A double-action trait can cancel it
		// afterwards.
		startActionDelay();		// 次の行動までの待ち (二回行動の特性は _checkTraitDouble で消す)

		_bWaitAction = false;

		// Tension banked by passive skills during the action is paid out now and reset.
		if ( _manager.m_battleParam.m_bEnablePassiveSkill ) {
			addTension(m_addTensionValueAtActionEnd);
			m_addTensionValueAtActionEnd = 0;
		}

		_manager.actionEnd();
	}

	protected void _releaseAction() {
		if (_action != null) {
			_action.release();
			_action = null;
		}
	}

	//行動中かどうか
	public override bool isAction() {
		return (_action == null) ? false : true;
	}

	//行動待ち設定
	public override void waitAction(bool val) {
		// Waiting can only be switched for an action of a wait type.
		if (_mode == _MODE_ACTION && _action.isWaitType()) {
			_bWaitAction = val;
		}
	}
	public void decActionDelay()
	{	// 行動遅延値--
		if (_action != null) {
			_action.decDelay();
		}
	}

	// もしゃすー中のダメージモーションを変える設定
	public void setNextMotionDamageAnimeEnable( bool bEnable ) {
		// Read by the next damage motion and then cleared. It lets the disguise resume its motion
		// while taking damage.
		_bMotionDamageAnime = bEnable;
	}

	protected void _setModeDamage() {
		_bNoDamageMotionMode = true;
		_bNoCollisionMode = true;
		setMotionLog("damage");
		// もしゃすー中ダメージアニメー再生チェック
		if ( _bMotionDamageAnime ) {
			_mcMons.resumePlayMotion();
		}
		_bMotionDamageAnime = false;
	}
	protected void _controlModeDamage() {
		// Damage lasts exactly as long as the damage motion.
		if ( _mcMons.m_bEndMotion ) {
			_setMode(_MODE_ACCEPT_NOW);
		}
	}
	
	protected void _setModeSleep() {
		_bEndMosyasuMode = true;
		_conditionManager.endCheckConditionNextTurn();	// 緩和ステージを1つ減らす
		setMotionLog("sleep");
	}
	/// <summary>
	/// The sky height is held (no wobble) while asleep.
	/// </summary>
	protected void _controlModeSleep() {
		_updateNormalSkyHeight(false);
		_traitModeSleep();
	}

	protected void _traitModeSleep() {
		// The roll-over trait is updated only while the manager's mode is 2.
		if (_manager.m_mode == 2) {
			TraitNegaeri negaeri = _abilityManager.findTraitByClass((int)ConstParameter.TRAIT.NEGAERI) as TraitNegaeri;
			if (negaeri != null) {
				negaeri.controlNegaeri();
			}
		}
	}

	protected void _setModeParalyze() {
		_bEndMosyasuMode = true;
		_conditionManager.endCheckConditionNextTurn();	// 緩和ステージを1つ減らす
		_bNoDamageMotionMode = true;
		setMotionLog("stop");
		// Paralysis closes any open praise window.
		endAcceptEvaluate();
	}
	protected void _controlModeParalyze() {
		_updateNormalSkyHeight(false);
	}

	protected void _setModeMind() {
		_bEndMosyasuMode = true;
		_conditionManager.endCheckConditionNextTurn();	// 緩和ステージを1つ減らす
		setMotionLog("walk");
	}
	protected void _controlModeMind() {
		_updateNormalSkyHeight(false);
	}

	protected void _setModeDrag()
	{
		_bScrollFollow = false;
		_bNoDamageMotionMode = true;
		setNoTargetMode(true);
		_bNoCollisionMode = true;
		_bLimitPosition = false;
		_bEndMosyasuMode = true;
		setMotionLog("catch");
		//
		_specialDepth = 576;
		// While dragged, the depth stays at 576 instead of following y.
		_dragSpeedH = _DRAG_UP_START_SPEED;
	}
	protected void _controlModeDrag() {
		// 移動量
		AsPoint vec = _dragTargetPos.clone();
		// The pointer target is global, so the current layer position is converted before the
		// difference is taken.
		AsPoint gpos = new AsPoint(_mcMons.parent.localToGlobal(_pos.v));
		vec.x -= gpos.x;
		vec.y -= gpos.y;
		// 座標移動
		if ( vec.x != 0 || vec.y != 0 ) {
			// Distance is capped at 300. Speed is len/3 − 1, capped at 100, and the damping factor
			// is 0.35 − len/600. At len 60 the speed is 19 and the damping 0.25; at len 300 the
			// speed is 99 and the damping −0.15.
			float len = Mathf.Min(vec.length, 300);		// ポインタとの距離制限
			float maxSpeed = Mathf.Min(len / 3 - 1, 100f);
			float balance = 0.35f - len / 600;
			vec.normalize(maxSpeed);
			_dragSpeed.x += vec.x;
			_dragSpeed.y += vec.y;
			
			gpos.x += _dragSpeed.x;
			gpos.y += _dragSpeed.y;
			_dragSpeed.x *= balance;
			_dragSpeed.y *= balance;
			// The new global point goes back to layer space, so `_pos` stays in layer units.
			_pos = new AsPoint(_mcMons.parent.globalToLocal(gpos.v));

			// The layer width of 924 global units is measured by converting two points.
			gpos.x = 924f;
			Vector3 pos1 = _mcMons.parent.localToGlobal(gpos.v);
			gpos.x = 0;
			Vector3 pos2 = _mcMons.parent.localToGlobal(gpos.v);
			// 戦場に沿う位置までに制限
			if ( _pos.x >= _manager.m_battleParam.m_bgManager.m_solidOffset + (pos1.x - pos2.x) ) {
				// X is capped at the solid offset plus that width.
				_pos.x = _manager.m_battleParam.m_bgManager.m_solidOffset + (pos1.x - pos2.x);
			}
			// The formation follows the drag, so the drop point becomes the new place the monster
			// returns to.
			_setTacticalFomation(_pos);
		}
		
		// 高さの制限
		if ( _dragSpeedH > 0 ) {
			// The lift only adds height while the speed is positive. Once it reaches 0 the clip
			// holds its height.
			_mcMons.m_skyHeight += _dragSpeedH;
			_dragSpeedH += _DRAG_UP_ACCEL;
		}
	}
	
	protected void _setModeDrop() {
		_bScrollFollow = false;
		_bNoDamageMotionMode = true;
		setNoTargetMode(true);
		_bNoCollisionMode = true;
		setMotionLog(m_bSwoon ? "stop" : "walk");
		// A swooning monster falls in its stop motion, and any other in its walk motion.
		_dragSpeedH = 0;
	}
	protected void _controlModeDrop() {
		_mcMons.m_skyHeight += _dragSpeedH;
		_dragSpeedH += _DRAG_DOWN_ACCEL;
		// 速度制限
		float minHeight = m_bTacticalSky ? 80f : 0;
		// Sky forms land at their 80 px hover height, and ground forms at 0.
		if ( _mcMons.m_skyHeight <= minHeight ) {
			_mcMons.m_skyHeight = minHeight;
			// 着陸
			_setMode(_MODE_LANDING);
		}
	}
	protected void _endModeDrop() {
		// 少し浮いたままの表示状態で移動開始されると影表示が変だったので。
		float minHeight = m_bTacticalSky ? 80f : 0;
		// Snaps any leftover height before the next mode. The following lines then start the soft
		// x limit.
		if ( _mcMons.m_skyHeight > minHeight ) {
			_mcMons.m_skyHeight = minHeight;
		}
		_bDropLimit = true;
		_limitPosition();
	}

	protected void _setModeLanding() {
		// Sky forms skip the squash and become ready at once, with their bob restarted from angle
		// 0.
		if ( m_bTacticalSky ) {
			// 空中の場合は着地演出をしない
			_skyFluctuation = 0;
			_aiProf.resetAIThink();
			_setMode(_MODE_ACCEPT_NOW);
			return;
		}
		// 影
		addEffectMystify();
		//
		_bScrollFollow = false;
		setMotionLog(m_bSwoon ? "stop" : "walk");
		_animFrame = 0;
	}

	protected void _controlModeLanding() {
		_animFrame ++;
		
		// X and y scale come from `Interpolate.GetF` over frames 0–4, with extra parameters 0.2
		// and −0.1. On frame 4 landing ends.
		if (_animFrame < _LANDING_FRAME) {
			AsPoint newScale = new AsPoint();
			newScale.x = Interpolate.GetF(0, _LANDING_FRAME, 1f, 1f, 0.2f, _animFrame);
			newScale.y = Interpolate.GetF(0, _LANDING_FRAME, 1f, 1f, -0.1f, _animFrame);
			_mcMons.m_adjustScale = newScale;
		}
		else {
			_exitModeLanding();
		}
	}

	protected virtual void _exitModeLanding() {
		_aiProf.resetAIThink();
		_setMode(_MODE_ACCEPT_NOW);
	}
	
	/// <summary>
	/// The scale is restored and the landing callback is invoked on any exit from landing,
	/// including an interruption.
	/// </summary>
	protected void _endModeLanding() {
		// 着地終了
		_mcMons.m_adjustScale = new AsPoint(1, 1);
		if (_cbLandingEnd != null) {
			_cbLandingEnd();
		}
	}

	protected virtual void _setTacticalFomation(AsPoint pos) {
		// 戦術上の座標を更新
		AsPoint newPos = _pos.clone();
		// The formation is the current position with the scroll and the wobble offset removed. A
		// player's x is capped at 800.
		newPos.x -= _manager.m_battleParam.m_bgInfo.m_scrollPos;
		newPos.x -= Mathf.Sin(ZnUtils.deg2rad(_moveFluctuationX)) * _mcMons.m_moveXAmplitude;
		newPos.y -= Mathf.Sin(ZnUtils.deg2rad(_moveFluctuationY)) * _mcMons.m_moveYAmplitude;
		if ( m_bDivPlayer && newPos.x > 800f ) {
			newPos.x = 800f;
		}
		_formationPos.x = newPos.x;
		_formationPos.y = newPos.y;
	}

	// クリティカルエフェクト座標の調整
	protected virtual float _adjustCriticalEffect(float posY) {
		return (posY < _EFFECT_CRITICAL_ADJUST_SIZE) ? _EFFECT_CRITICAL_ADJUST_SIZE : posY;
	}
	
	protected void _addEffectHpDamage(BattleMonster fromMons, DamageInfo dmg, int tension) {
		// The lethal and critical events use the hp before the damage. A critical kill dispatches
		// only the critical-dead event.
		bool bKilled = _status.m_hp - dmg.m_value <= 0;
		if ( bKilled ) {
			if ( dmg.m_bCritical ) {
				dispatchEvent(new BattleEvent(BattleEvent.BATEVENT_MONSTER_CRITICAL_DEAD, this, fromMons));
			} else {
				dispatchEvent(new BattleEvent(BattleEvent.BATEVENT_MONSTER_DEAD, this, fromMons));
			}
		} else if ( dmg.m_bCritical ) {
			dispatchEvent(new BattleEvent(BattleEvent.BATEVENT_MONSTER_CRITICAL, this, fromMons));
		}
		
		// クリティカル
		if ( dmg.m_bCritical ) {
			Sprite stage = _manager.m_battleParam.m_sprEffect;
			AsPoint pos = _mcMons.m_captionGlobalPos;
			// 魔法の時には別のエフェクトを出す
			string label = m_bDivPlayer ? "criticalHitEnemyMc" : "criticalHitPlayerMc";
			int soundId = 0;
			// A skill with hierarchy 1 swaps the label to the magic-critical effect. Sound 8 plays
			// only when the resist value is 0.
			if ( dmg.m_useSkillId != -1 ) {
				SkillParam skill = SkillManager.getInstance().getSkillParam(dmg.m_useSkillId);
				if ( skill.m_hierarchy == 1 ) {
					label = m_bDivPlayer ? "criticalMagicEnemyMc" : "criticalMagicPlayerMc";
				}
				if ( dmg.m_resist == 0 ) {
					soundId = 8;
				}
			}
			pos.y = _adjustCriticalEffect(pos.y);
			_manager.m_effectManager.addEffect(new EffectOneShot(label, "Effect/ParadeEffect.swf", stage, pos, true, soundId));

			// パッシブスキルによるテンション変化
			if (_manager.m_battleParam.m_bEnablePassiveSkill) {
				
				BattleMonster tmpBat;
				ArrayList aTarget = new ArrayList();
				int t_tension = 0;

				// 敵だったら
				if (m_bDivEnemy) {
					// An enemy hit critically: the attacker's tension after its passive skill is
					// compared with its current tension. A larger gain is banked in
					// `m_addTensionValueAtActionEnd` and paid out when its action ends.
					tmpBat = fromMons;
					
					aTarget = fromMons.m_manager.getAliveMonsters(fromMons.m_division);
					
					//ダメージテンションの記憶
					t_tension = tmpBat.m_tensionValue;
					
					t_tension = tmpBat.m_profMons.m_passiveSkill.calcKaisinTenstion(t_tension,
																				tmpBat, 
																				aTarget);
					
					t_tension -= tmpBat.m_tensionValue;
					if (tmpBat.m_addTensionValueAtActionEnd < t_tension) {
						tmpBat.m_addTensionValueAtActionEnd = t_tension;
					}
								
					
				} else {
					// A player hit critically: each living ally, this monster included, gets the
					// difference its tension passive computes, right away.
					tmpBat = this;
					
					aTarget = m_manager.getAliveMonsters(m_division);
					foreach (BattleMonster bMons in aTarget) {
						// ダメージテンションの記憶
						t_tension = bMons.m_tensionValue;
						
						t_tension= tmpBat.m_profMons.m_passiveSkill.calcTukonTension(t_tension,
																				tmpBat,
																				bMons);
						
						t_tension -= bMons.m_tensionValue;
						bMons.addTension(t_tension);
					}
				}
			}
			
		}
		
		_hitEffect(_mcMons.m_collisionGlobalRect,
			dmg.m_value,
			dmg.m_resist,
			_status.m_hpmax,
			bKilled,
			dmg.m_bCritical,
			tension,
			false,
			dmg.m_dispBaseDamageValue,
			dmg.m_bSlayerDamage,
			dmg.calcDispDamageRatio(),
			dmg.m_bReflect);
	}

	protected void _addEffectHpMpHeal(int value, bool bHp, bool bAbsorb) {
		// エフェクト
		Sprite spr = _manager.m_battleParam.m_sprEffect;
		AsPoint pos = null;
		// Draws three random points in the collision rectangle and keeps the one whose offset from
		// the draw center is farthest from the last number's offset. Consecutive heal numbers
		// therefore spread apart.
		for ( int i = 0; i < 3; i ++ ) {
			AsPoint tmp = MonsterCommon.calcRandomRectPos(_mcMons.m_collisionGlobalRect);
			if ( pos == null ) {
				pos = tmp;
			}
			if ( pos.subtract(m_drawCenterGlobalPos).subtract(_lastHpMpPos).length < 
				tmp.subtract(m_drawCenterGlobalPos).subtract(_lastHpMpPos).length) {
				pos = tmp;
			}
		}
		pos = pos.subtract(m_drawCenterGlobalPos);
		_manager.m_effectManager.addEffect(new EffectHpMpHeal(spr, this, pos, bHp, bAbsorb, value, _division));
		_lastHpMpPos = pos;
	}

	protected int _damageHp(DamageInfo dmg) {
		int value = dmg.m_value;
		int prevHp = _status.m_hp;
		// Records the total damage including overkill. With 30/100 hp and a hit of 50, `m_damage`
		// becomes 120.
		_status.m_damage = _status.m_hpmax - _status.m_hp + value;
		_status.m_hp = _status.m_hp - value;
		// Returns the drop as read back from the status, so any clamp applied by `MonsterStatus`
		// shows in the result.
		int newValue = prevHp - _status.m_hp;
		return newValue;
	}
	protected int _damageMp(int value) {
		int prevMp = _status.m_mp;
		_status.m_mp = _status.m_mp - value;
		int newValue = prevMp - _status.m_mp;
		return newValue;
	}
	
	protected int _healHp(int value) {
		int prevHp = _status.m_hp;
		_status.m_hp = _status.m_hp + value;
		int newValue = _status.m_hp - prevHp;
		// Player heals are added to the battle's heal total, measured after any clamp.
		if ( m_bDivPlayer ) {
			_manager.m_battleParam.addHealValue(newValue);
		}
		return newValue;
	}
	protected int _healMp(int value) {
		int prevMp = _status.m_mp;
		_status.m_mp = _status.m_mp + value;
		int newValue = _status.m_mp - prevMp;
		return newValue;
	}

	public virtual void skillRevive(DamageInfo dmg) {
		_execRevive(dmg.m_value);
	}
	public virtual void skillRevive(int value) {
		_execRevive(value);
	}
	
	protected virtual void _execRevive(int value) {
		// The heal number shows the hp restored, read after `_revived` has set it.
		_revived(value);
		_addEffectHpMpHeal(m_status.m_hp, true, false);
	}

	protected void _useItemEffect(int type, int val, DisplayObjectContainer effParent, EffectManager effMng, bool bHearbHeal) {
		if ( effParent == null ) {
			return;
		}
		if ( bHearbHeal ) {
			effMng.addEffect(_createEffectHerbHeal(effParent));
		}
		// Type 0 shows an HP number at (−15, 5) and type 1 an MP number at (20, −20). Type 2 shows
		// an HP number only when `val` is not −1.
		switch ( type ) {
			case 0: effMng.addEffect(new EffectHpMpHeal(effParent, this, new AsPoint(-15, 5), true, false, val, m_division)); break;
			case 1: effMng.addEffect(new EffectHpMpHeal(effParent, this, new AsPoint(20, -20), false, false, val, m_division)); break;
			case 2:
				if ( val != -1 ) {
					effMng.addEffect(new EffectHpMpHeal(effParent, this, new AsPoint(), true, false, val, m_division));
				}
				break;
		}
	}

	protected virtual bool _checkDead(DamageInfo dmgInfo, int killType, bool bDeadRocket, bool bDeadMsg = true) {
		// Only exactly 0 hp counts as death.
		if ( _status.m_hp == 0 ) {
			// 死亡処理の2重チェック防止
			if ( _bCheckDead ) {
				// Re-entering while dead still reports dead, but the death is not processed twice.
				// `_setModeRevived` clears the guard.
				return true;
			}

			// Rocket deaths are only for enemies, when requested and allowed by the manager.
			_bDeadRocket = m_bDivEnemy && bDeadRocket && _manager.m_bDeadRocketEnable ;
			_killType = killType;
			_autoReviveType = _checkAutoReviveType(dmgInfo);
			_bSlainMessage = bDeadMsg;
			// The damage is cloned, so later edits by the caller cannot change the stored killing
			// blow.
			_deadDmgInfo = (dmgInfo != null) ? dmgInfo.clone() : null;
			
			//
			_bCheckDead = true;
			
			//
			_setMode(_MODE_DEAD);
			return true;
		}
		return false;
	}

	protected virtual int _checkAutoReviveType(DamageInfo dmgInfo) {
		// レザオラールチェック
		if (ConditionRezaoraru.checkValid(this)) {
			return _REVIVE_TYPE_REZAORARU;
		}
		// 天使チェック
		if (_abilityManager.checkTenshinokimagure(dmgInfo)) {
			return _REVIVE_TYPE_TENSHI;
		}
		return _REVIVE_TYPE_NONE;
	}

	protected bool _isAutoReviveExec() {
		switch (_autoReviveType) {
			case _REVIVE_TYPE_NONE:
				return false;
			case _REVIVE_TYPE_REZAORARU:
				return true;
			// The angel type is checked again because the trait must still be present when the
			// death animation ends.
			case _REVIVE_TYPE_TENSHI:
				TraitTenshinokimagure trait = _abilityManager.getTrait((int)ConstParameter.TRAIT.TENSHINOKIMAGURE) as TraitTenshinokimagure;
				return trait != null;
			default:
				return false;
		}
	}

	protected virtual void _setModeDead() {
		// A disguise ends silently on death.
		_endMosyasu(false);
		_bNoDamageMotionMode = true;
		setNoTargetMode(true);
		_bNoCollisionMode = true;
		_bLimitPosition = false;
		// Enemies remember where they died, for a later revive.
		_deadPos = (m_division == (int)ConstParameter.DIVISION.ENEMY) ? new AsPoint(_pos.x, _pos.y) : null;
		_deadEffectPos = _bDeadRocket ? m_bottomGlobalPos.clone() : null;
		
		// The shared profile is marked dead. `_revived` clears it.
		_profMons.m_bDead = true;		// プロファイル死亡状態にする
		_conditionManager.clearCondition();
		clearSkillStatusOffset();
		clearTension();
		_releaseAllEmission();
		endAcceptEvaluate();
		_status.reset();
		_removeTransMonsterIcon();
		
		// The manager unchecks the target marker of a defeated enemy.
		if ( _effectTargetMarker != null ) {
			m_manager.setTarget(m_uniqId, false);			// やられたモンスターはマーカーのチェックが外れるように
		}

		// 死亡演出生成
		if ( !_manager.m_battleParam.m_bPvp ) {
			// Rocket deaths are never used in PvP. The flag passed to the constructor is true when
			// no automatic revive will follow.
			if (_bDeadRocket) {
				_dead = new MonsterDeadRocket(this, _autoReviveType == _REVIVE_TYPE_NONE);
			}
			else {
				_dead = new MonsterDeadNormal(this, _autoReviveType == _REVIVE_TYPE_NONE);
			}
		} else {
			_dead = new MonsterDeadNormal(this, _autoReviveType == _REVIVE_TYPE_NONE);
		}
		// The last-struggle trait may hold the death animation, otherwise it starts now.
		_checkSaigonoAgaki();
		_manager.updateSkillStatusOffset();
	}

	protected void _controlModeDead() {
		// The death waits while the last-struggle trait is executing.
		if ( !_controlSaigonoAgaki(true) ) {
			return;
		}
		
		_dead.control();
		if ( _dead.m_bEnd ) {
			if ( _bSlainMessage ) {
				if ( m_bDivPlayer ) {
					// 味方モンスターが倒された
					_manager.addMessage(Printf.printf(MessageManager.getInstance().getMessage(455), _profMons.m_nick));
				}
				else {
					// 敵モンスターを倒した
					_manager.addMessage(Printf.printf(MessageManager.getInstance().getMessage(456), _profMons.m_nick));
					// An enemy's kill is recorded only the first time it dies for good. The
					// overkill passed is `m_damage − m_totalHp`.
					if ( !_bEnemyDeadOnce && _autoReviveType == _REVIVE_TYPE_NONE ) {
						_manager.m_battleParam.addKillMonster(_profMons, _killType, _status.m_damage - _profMons.m_totalHp);
					}
				}
			}

			// An automatic revive happens at the spot of the death effect. It is taken from the
			// bottom point now if no rocket saved it.
			if ( _isAutoReviveExec() ) {
				// 演出の復活ポジを登録していない場合 ここで登録
				_deadEffectPos = (_deadEffectPos == null) ? m_bottomGlobalPos.clone() : _deadEffectPos;
				// 復活地点更新
				_deadPos = globalToLayer(_deadEffectPos);
				_setMode(_MODE_AUTO_REVIVED);
			}
			else {
				// 完全死亡時の処理
				_autoReviveType = _REVIVE_TYPE_NONE;
				
				// Final death in normal battles: enemies, and players in no-coffin battles, go to
				// mode 90, the hidden mode. Other players become coffins. In PvP every side
				// becomes a coffin.
				_bRetire = true;
				if ( !_manager.m_battleParam.m_bPvp ) {
					if (!_manager.m_battleParam.m_bNotCoffin) {
						if(m_bDivEnemy) {
							_bEnemyDeadOnce = true;
							_setMode(_MODE_DB_CHANT);
						}
						else {
							_changeCoffin();
						}
					}
					else {
						_setMode(_MODE_DB_CHANT);
					}
				}
				else {
					if (m_bDivEnemy) {
						_bEnemyDeadOnce = true;
					}
					_changeCoffin();
				}
			}
		}
	}

	protected virtual void _endModeDead() {
		_releaseDead();
	}

	protected void _releaseDead() {
		if (_dead != null) {
			_dead.release();
			_dead = null;
		}
	}

	protected virtual void _checkSaigonoAgaki() {
		TraitSaigonoagaki trait = _abilityManager.getTrait((int)ConstParameter.TRAIT.SAIGONOAGAKI) as TraitSaigonoagaki;
		// The trait is tried only when no automatic revive is pending and the killing blow meets
		// its condition. Otherwise the death animation starts now.
		if (trait != null && _autoReviveType == _REVIVE_TYPE_NONE && trait.checkExecute(_deadDmgInfo)) {
			_executeSaigonoAgaki(trait);
		}
		else {
			_dead.start();
		}
	}

	protected virtual void _executeSaigonoAgaki(TraitSaigonoagaki trait) {
		// The trait receives the overkill. If it refuses to start, the normal death plays.
		if ( trait != null && !trait.start(_status.m_damage - _status.m_hpmax) ) {
			_dead.start();
			return;
		}
		// A struggling monster cannot fly off as a rocket, so the rocket animation is swapped for
		// the normal one.
		if (_dead is MonsterDeadRocket) {
			_dead.release();
			_dead = new MonsterDeadNormal(this, _autoReviveType == _REVIVE_TYPE_NONE);
		}
	}

	protected virtual bool _controlSaigonoAgaki( bool bDamage ) {
		TraitSaigonoagaki trait = _abilityManager.getTrait((int)ConstParameter.TRAIT.SAIGONOAGAKI) as TraitSaigonoagaki;
		if ( trait != null ) {
			// When the trait's struggle ends, the held death animation starts. The death stays
			// paused as long as the trait reports that it is executing.
			if ( trait.checkDamageStart() ) {
				trait.damageStart(bDamage);
				_dead.start();
			}
			if ( trait.isExecute() ) {
				return false;
			}
		}
		return true;
	}

	protected void _setModeShoot() {
		_bNoDamageMotionMode = true;
		setNoTargetMode(true);
		_bNoCollisionMode = true;
		_bLimitPosition = false;
		_conditionManager.clearCondition();
		clearTension();
		_releaseAllEmission();
		endAcceptEvaluate();
		//
		_shoot = new MonsterShoot(this);
	}
	/// <summary>
	/// Once the shoot animation ends, mode 0 is entered and the monster asks to be released.
	/// </summary>
	protected void _controlModeShoot() {
		_shoot.control();
		if ( _shoot.m_bEnd ) {
			_setMode(_MODE_NONE);
			_bRequestRelease = true;
		}
	}
	protected void _endModeShoot() {
		_releaseShoot();
	}

	protected void _releaseShoot() {
		if ( _shoot != null ) {
			_shoot.release();
			_shoot = null;
		}
	}

	protected void _setModeBasirura() {
		_bNoDamageMotionMode = true;
		setNoTargetMode(true);
		_bNoCollisionMode = true;
		_bLimitPosition = false;
		_conditionManager.clearCondition();
		clearTension();
		_releaseAllEmission();
		endAcceptEvaluate();
		
		if (_effectTargetMarker != null) {
			m_manager.setTarget(m_uniqId, false);			// やられたモンスターはマーカーのチェックが外れるように
		}
		setMotion("damage");
		// The reserved exclusion length is passed to the animation and applied by `setExclude`
		// when it ends.
		_shoot = new MonsterShootBasirura(this, _reserveExcludeEndFrame);
	}
	protected void _controlModeBasirura() {
		_shoot.control();
		if ( _shoot.m_bEnd ) {
			_shoot.release();
			_shoot = null;
			
			// The mode stays basirura after this, and `control()` is blocked by the exclusion from
			// then on.
			setExclude(_reserveExcludeEndFrame);
		}
	}

	protected void _setModeEscape() {
		_bNoDamageMotionMode = true;
		setNoTargetMode(true);
		_bNoCollisionMode = true;
		if ( !_bEscapeAftCarriageAttack ) {
			string message = MessageManager.getInstance().getMessage(981);
			message = AScomp.replace(message, new RegexPack("/monster/", "g"), m_nick);
			EffectMonsMessage effect = new EffectMonsMessage(this, _manager.m_battleParam.m_sprEffectFront, message, 0, Config.ESCAPE_MSG_FRAME);
			_manager.m_battleParam.m_effectManager.addEffect(effect);
		}
		setMotionLog("escape");
		AsSoundManager.getInstance().playSe(39, 1f, 2, 0);
		// 逃げるモンスター管理追加
		if ( m_bDivEnemy ) {
			_manager.m_battleParam.addEscapeMonster(_profMons);
		}
		_animFrame = Config.MONSTER_ESCAPE_FRAME;
	}
	protected void _controlModeEscape() {
		_animFrame --;

		// Fades linearly. With 30 escape frames the alpha is 0.5 after 15 frames and 0 at the end,
		// when release is requested.
		float r = ZnUtils.limitNumber((float)_animFrame / Config.MONSTER_ESCAPE_FRAME, 0, 1);
		_mcMons.alpha = r;

		if ( _animFrame <= 0 ) {
			_setMode(_MODE_NONE);
			_bRequestRelease = true;
		}
	}

	protected void _changeCoffin() {
		// Turns into a coffin only once. The x moves to the clip's bottom point so the coffin
		// stands where the body was.
		if ( !_bCoffin ) {
			_bCoffin = true;
			_bRevivable = true;
			AsPoint pos = new AsPoint(_mcMons.parent.globalToLocal(_mcMons.m_bottomGlobalPos.v));
			_pos.x = pos.x;
			_mcMons.setDispCoffin(true);
			_setMode(_MODE_COFFIN);
			
			// The `appear` motion is set after the mode switch, because `_setModeCoffin` sets
			// `walk`.
			setMotionLog("appear");
			AsSoundManager.getInstance().playSe(28, 1f, 2, 0);
		}
	}

	protected void _setModeCoffin() {
		_bNoDamageMotionMode = true;
		//
		_coffinCountPvp = 90;
		_bLimitPosition = false;
		setMotionLog("walk");
	}
	/// <summary>
	/// The coffin trails behind until the carriage's coffin slot lies to its right, then registers
	/// with the carriage. After that it follows the slot, with y moving halfway to the carriage
	/// each frame.
	/// </summary>
	protected void _controlModeCoffin() {
		_updateNormalSkyHeight();
		CreatureCarriage carriage = _manager.getCarriage();
		if ( carriage != null ) {
			float toFormationX = carriage.getCoffinPos(this);
			if ( !_bTrainMode ) {
				// 到着判定
				if ( toFormationX > _pos.x ) {
					carriage.addCoffin(this);
					_bTrainMode = true;
				}
			}
			else {
				_pos.x = toFormationX;
				_pos.y = (_pos.y + carriage.m_pos.y) / 2;
			}
		}

		// PVP
		if (_manager.m_battleParam.m_bPvp) {
			// In PvP the count starts at 90. Dragging stops at 8, and the coffin then fades over
			// the last 8 frames before entering mode 90.
			_coffinCountPvp --;
			if ( _coffinCountPvp == 8 ) {
				_bNoDragMode = true;
			}
			if ( _coffinCountPvp < 8 ) {
				_mcMons.alpha = Interpolate.GetF(8, 0, 1.0f, 0.0f, 0, _coffinCountPvp);
			}
			if ( _coffinCountPvp == 0 ) {
				_mcMons.alpha = 1.0f;
				_setMode(_MODE_DB_CHANT);
			}
		}
	}

	protected void _setModeHide() {
		_bNoDamageMotionMode = true;
		_bNoCollisionMode = true;
		_bScrollFollow = false;
		_bLimitPosition = false;
		// Hidden monsters remain revivable, and items or skills can bring them back.
		_bRevivable = true;
		// Parks the monster at a fixed global point converted into layer space.
		AsPoint pos = globalToLayer(_HIDE_GLOBAL_POS);
		_pos.x = pos.x;
		_pos.y = pos.y;

		// 特性メッセージを閉じる
		if (m_effectManager.isExist(_effectMonsTraitMessage)) {
			_effectMonsTraitMessage.close();
			_effectMonsTraitMessage = null;
		}
	}
	protected void _controlModeHide() {
	}

	protected void _setModeDash() {
		_bDashRequest = false;
		_bScrollFollow = false;
		_bDashNowMode = true;
		_aiAccept = AI_ACCEPT_IMPOSSIBLE;
		_bEndMosyasuMode = true;
		setMotionLog("walk");
		// 煙ポジを初期化
		_dashSmokePos = _pos.clone();
	}
	protected void _controlModeDash() {
		// Rebound pushes are cancelled while dashing.
		_reboundAccel.x = _reboundAccel.y = 0;
		
		// Halving the wobble angles each frame pulls the target back toward the plain formation
		// point.
		_moveFluctuationX /= 2;
		_moveFluctuationY /= 2;
		// Moves at `MONSTER_TACTICAL_CHANGE_MOVE` per frame and stops once closer than one step.
		AsPoint vec = _calcMarchVector(Config.MONSTER_TACTICAL_CHANGE_MOVE);
		// 座標移動
		_pos = _pos.add(vec);
		_updateNormalSkyHeight();
		if ( getDistanceFromFormation() < Config.MONSTER_TACTICAL_CHANGE_MOVE ) {
			_setMode(_MODE_ACCEPT_NOW);
		}
		else if ( Mathf.Abs(_pos.x - _dashSmokePos.x) > 32 ) {
			// 煙を出す
			_addDashSmoke();
			_dashSmokePos = _pos.clone();
		}
	}
	protected void _addDashSmoke() {
		AsPoint gpos = m_globalPos;
		// The smoke faces left when the monster is right of its formation x.
		float scaleX = (_pos.x - _manager.m_battleParam.m_bgInfo.m_scrollPos > _formationPos.x ) ? -1 : 1;
		// 煙演出
		Sprite stage = _manager.m_battleParam.m_sprEffectFront;
		EffectDashMystify effect = new EffectDashMystify(stage, gpos, scaleX, _manager.m_battleParam.m_bgInfo.m_mystifyType, true);
		_manager.m_effectManager.addEffect(effect);
	}

	protected AsPoint _calcMarchVector(float maxSpeed) {
		AsPoint newPos = _calcMarchPos();

		AsPoint vec = newPos.subtract(_pos);
		// The step is capped at `maxSpeed`. A point 20 px away with a maximum of 8 moves 8 px, and
		// one 5 px away moves 5 px.
		float newDist = ZnUtils.minNumber(vec.length, maxSpeed);
		vec.normalize(newDist);
		return vec;
	}

	/* 戦闘中のアニメーション変化 */
	protected void _chengeModeCondition() {
		// Dead and dragged monsters keep their mode when conditions change.
		if (!m_bAlive) {
			return;
		}
		if (_mode == _MODE_DRAG || _mode == _MODE_DROP) {
			return;
		}
		int mode = _decideModeCondition();
		if ( mode != -1 ) {
			if (_mode == _MODE_DRAG) { // ドラッグ中は移行しない
				return;
			}
			// Sleep never takes over from the damage mode. Once the damage motion ends, accept-now
			// picks up the sleep.
			if (_mode == _MODE_DAMAGE && mode == _MODE_SLEEP) { // 睡眠はダメージからは移行しない
				return;
			}
			_setMode(mode);
			return;
		}
		// With no condition mode left, a monster in sleep, paralysis or mind mode becomes ready.
		switch ( _mode ) {
			case _MODE_SLEEP:
			case _MODE_PARALYZE:
			case _MODE_MIND:
				_setMode(_MODE_ACCEPT_NOW);
				break;
		}
	}

	/// <summary>
	/// Paralysis comes before sleep, and sleep before mind. −1 means no condition decides the mode.
	/// </summary>
	protected int _decideModeCondition() {
		if ( _conditionManager.isCondition((int)ConstParameter.CONDITION_ID.PARALYSIS) ) {
			return _MODE_PARALYZE;
		}
		if ( _conditionManager.isCondition((int)ConstParameter.CONDITION_ID.SLEEP) ) {
			return _MODE_SLEEP;
		}
		if ( _conditionManager.isMind() ) {
			return _MODE_MIND;
		}
		return -1;
	}
	
	/// <summary>
	/// Releases the emission and removes it only if the list still holds it.
	/// </summary>
	protected void _releaseEmission(Emission emission) {
		if( _aEmission != null ) {
			int n = AScomp.indexOf(_aEmission, emission);
			if( n != -1 )
			{
				emission.release();
				AScomp.splice(_aEmission, n, 1);
			}
		}
	}
	
	protected void _releaseAllEmission() {
		foreach (Emission emission in _aEmission) {
			emission.release();
		}
		_aEmission.Clear();
	}
	
	protected virtual void _updatePinch(bool bPlaySe) {
		if ( _effectPinch == null ) {
			return;
		}
		
		// Dead monsters report caution level 0.
		int val = 0;
		if ( m_bAlive ) {
			val = calcHpCautition();
		}
		_effectPinch.setHpCoutition(val);

		if ( !m_bDivPlayer ) {
			return;
		}
		// Only players get the alert. The sound plays once, when the level first reaches 3, and
		// only if requested.
		bool bDraw = val >= 3;
		if ( _bPinchFilter != bDraw ) {
			_bPinchFilter = bDraw;
			if ( _bPinchFilter ) {
				// アラート表示
				if (bPlaySe) {
					AsSoundManager.getInstance().playSe(169, 1f, 2, 0);
				}
			}
		}
	}
	
	protected void _reboundPos()
	{
		// ダイレクト、棺桶、エントリーのモードは除外
		if ( _mode != _MODE_DIRECT && _mode != _MODE_COFFIN && _mode != _MODE_ENTRY) {
			// Outward pushes are cancelled near the right edge, 921.6 minus the collision size,
			// while formation limits apply.
			if ( _pos.x + _reboundAccel.x > 921.6f - m_collisionSize && _manager.m_bLimitFormation && _reboundAccel.x > 0 ) {
				_reboundAccel.x = 0;
			}
			// Moves 10% of the accumulated push, capped at half the collision size. A push of (40,
			// 0) with size 30 moves 4 px.
			float len = _reboundAccel.length * 0.1f;
			if ( len > m_collisionSize * 0.5f ) {
				len = m_collisionSize * 0.5f;
			}
			_reboundAccel.normalize(len);
			_pos = _pos.add(_reboundAccel);
		}
		else if ( _mode == _MODE_COFFIN && _reboundAccel.x < 0 ) {
			// 棺桶だと範囲制限を超えた部分に飛ばされるので特殊処理
			_reboundAccel.normalize(0.25f);
			// A coffin is only nudged left, 0.25 px and horizontally, so it is not pushed past the
			// limits.
			_reboundAccel.y = 0;
			_pos = _pos.add(_reboundAccel);
		}

		// 余剰反発部分を初期化
		_reboundAccel.x = _reboundAccel.y = 0;
	}

	
	public bool doBadtemper() {
			// 生存中なら
			if(m_bAlive)
			{
				//眠り中、麻痺中、以外なら
				if(!_conditionManager.m_bSwoon)
				{
					//バッドテンパー実行
					return true;
				}
			}
			return false;
	}
	
	public void clearCollisionList() {
		_aCollisionList = new ArrayList();
	}
	
	public void addCollisionList(BattleMonster monster) {
		// Only rival-division monsters are collected.
		if (m_division != monster.m_division) {
			_aCollisionList.Add(monster);
		}
	}

	public bool m_bCollisionEnable
	{
		get
		{
			// 始まっていないなら
			if ( m_bPause ) {
				// Paused or collision-free monsters never collide.
				return false;
			}
			// 当たり判定なし中なら
			if ( _bNoCollisionMode ) {
				return false;
			}
			return true;
		}
	}

	public virtual void visible(bool bDisp) {
		_mcMons.m_bVisible = bDisp;
	}
	
	protected EffectBase _createEffectHerbHeal(DisplayObjectContainer effParent) {
		EffectHerbHeal effect = new EffectHerbHeal(effParent, this, null, 1);
		return effect;
	}

	protected void _updateTensionEffect() {
		_releaseTensionEffect();
		if ( m_bTension ) {
			_effectTension = new EffectTension(this, _tensionValue);
			_effectManager.addEffect(_effectTension);
		}
	}
	
	protected void _releaseTensionEffect() {
		if ( _effectTension != null ) {
			_effectManager.releaseEffect(_effectTension);
			_effectTension = null;
		}
	}

	// テンション管理
	public virtual void addTension(int val) {
		// Dead monsters gain no tension.
		if ( !m_bAlive ) {
			return;
		}
		
		// A reserved clear is applied first, so the gain starts from 0.
		if (_bReserveClearTension) {
			clearTension();
		}
		// Clamped to 0..`TENSION_UP_VAL_MAX`. The effect, sound and bad-temper check run only if
		// the value changed.
		int newValue = ZnUtils.limit(_tensionValue + val, 0, Config.TENSION_UP_VAL_MAX);

		if ( _tensionValue != newValue ) {
			_tensionValue = newValue;
			
			_updateTensionEffect();
			
			// テンション上昇関連
			if ( m_bTension ) {
				AsSoundManager.getInstance().playSe(67, 1f, 2, 0);
				// バッドテンパー
				if ( m_bBadTemper ) {
					// Rising tension interrupts a bad-temper action and sends the monster back to
					// ready.
					_setMode(_MODE_ACCEPT_NOW);
				}
			}
		}
	}

	//行動終了時に反映させる
	public void reserveAddTension(int val) {
		// Reserved gains add up with the same clamp and are applied on the next mode change.
		_reserveTensionValue = ZnUtils.limit(_reserveTensionValue + val, 0, Config.TENSION_UP_VAL_MAX);
	}

	protected void _checkReserveAddTension() {
		if ( _reserveTensionValue > 0 ) {
			addTension(_reserveTensionValue);
		}
		_reserveTensionValue = 0;
	}

	public virtual void clearTension() {
		_bReserveClearTension = false;
		if ( _tensionValue > 0 ) {
			_tensionValue = 0;

			_updateTensionEffect();
		}
	}

	// 行動後しばらく経つまで予約になる
	public void reserveClearTension() {
		// Outside the cooldown nothing is reserved and the tension stays. During it, the clear is
		// reserved only when there is tension to clear.
		if (m_bTensionCooldown) {
			// テンションクールタイム中ならテンションクリアを予約する
			_bReserveClearTension = m_bTension;
		}
	}

	public void setTutorialArrow(bool bVisible, string title) {
		if ( bVisible ) {
			// The arrow is built once. Hiding it plays its out animation and drops the reference.
			if ( _effectTutoArrow == null ) {
				string n_swfPath = "Event/howToWindow.swf";
				string n_labelName = "CatchArrowMc";
				MovieClip catchArrowMc = ResourceManager.getInstance().createResource(n_labelName, n_swfPath);
				TextControl.setText(catchArrowMc.getChildByTree("textMc.textDt"), title, false);
				// monsterCaptionに追加する。
				_effectTutoArrow = new EffectInStayOut(catchArrowMc, _mcMons.m_sprCaption, null);
				_effectManager.addEffect(_effectTutoArrow);
				_effectTutoArrow.playIn();
			}
		}
		else {
			if ( _effectTutoArrow != null ) {
				_effectTutoArrow.playOut();
				_effectTutoArrow = null;
			}
		}
	}

	// モンスターがほめられを受け付けるようになる
	public virtual void startAcceptEvaluate(int effectDelay) {
		// Only living, non-paralysed players in battles with praise enabled accept praise. Each
		// call also dispatches the praise event.
		if( m_bDivPlayer && m_bAlive && !isCondition((int)ConstParameter.CONDITION_ID.PARALYSIS) && _manager.m_bHometeEnable) {
			dispatchEvent(new BattleEvent(BattleEvent.BATEVENT_MONSTER_HOMETE, null, null));
			
			// The display delay is set only when a new window opens. A repeat call extends the
			// window without delaying the prompt again.
			if ( _evaluateFrame == 0 ) {
				_hometeDispDelay = effectDelay;
			}
			_evaluateFrame = Config.MONSTER_EVALUATE_FRAME;	// 受付時間
		}
	}

	// モンスターがほめられを受け付ける状態を強制終了する場合
	public void endAcceptEvaluate() {
		_evaluateFrame = 0;
		if ( _effectHomete != null ) {
			_effectHomete.setDisp(false);
		}
	}

	// なでなでを受ける
	public bool praise() {
		// Praise succeeds only during an open window. It closes the window, plays the effect and
		// heals.
		if ( m_bDivPlayer && m_bAcceptEvaluate ) {
			endAcceptEvaluate();

			Sprite stage = _manager.m_battleParam.getPrioritySpr(110);
			_effectManager.addEffect(new EffectPraise(_mcMons, stage));

			// The happy face follows after `MONSTER_PRAISE_WAIT_FRAME` frames, and the depth
			// override lasts 30 frames.
			_praiseFrame = Config.MONSTER_PRAISE_WAIT_FRAME;		// ニッコリする前に表示の間隔
			_praiseProductionFrame = 30;
			AsSoundManager.getInstance().playSe(78, 1f, 2, 0);

			dispatchEvent(new BattleEvent(BattleEvent.BATEVENT_INSTANT_PAUSE, 30, null));

			// HP回復
			_praiseHeal();

			return true;
		}
		return false;
	}

	// HP回復
	protected void _praiseHeal() {
		if ( m_bDivPlayer ) {
			// Heals 5% of max hp, plus `getRange16(−3, 3)`, clamped to 5–15. Max hp 200 gives 10,
			// and with +2 that is 12. Max hp 1000 gives 50, which is clamped to 15.
			int value = (int)Mathf.Floor(m_hpMax / 100f * 5f);
			value += ZnRandom.globalInstance().getRange16(-3, 3);
			value = Mathf.Max(Mathf.Min(value, 15), 5);
			DamageInfo dmg = new DamageInfo(m_uniqId, m_uniqId, 1, value, 0);
			addDamage(this, dmg, 0, false, false, -1);
		}
	}

	public virtual void changeMc(ProfileMonster target, bool bMessage = true) {
		// Changes the clip to the disguise species, or back to the own species when `target` is
		// null. Skills are rebuilt from the new display profile.
		_mcMons.changeMc(target != null ? target.m_speciesId : _profMons.m_profSpecies.m_speciesId);
		_mosyasuProfile = target;
		_status.changeMosyasu();
		_abilityManager.releaseSkill();
		_abilityManager.createSkill();
		
		if ( !bMessage ) {
			return;
		}

		MessageManager mm = MessageManager.getInstance();
		string str;
		if (target != null) {
			str = mm.getMessage(1015);
			str = AScomp.replace(str, new RegexPack("/monster/", "g"), _profMons.m_nick);
			str = AScomp.replace(str, new RegexPack("/target/", "g"), target.m_profSpecies.m_name);
		}
		else {
			str = mm.getMessage(1016);
			str = AScomp.replace(str, new RegexPack("/monster/", "g"), _profMons.m_nick);
		}
		_manager.addMessage(str);

		setMotion("stay");
	}

	/**
	 * もしゃすー状態を終了する
	 */
	public bool endMosyasu() {
		// Returns false when there is nothing to end, or when the end had to be deferred.
		if ( _mosyasuProfile == null ) {
			return false;
		}
		// During a drag, the manager drops the monster and the end is deferred to the next mode
		// change.
		if ( _mode == _MODE_DRAG ) {
			// ドラッグ中はもしゃる解除できない
			_manager.endDrag();
			_bReserveEndMosyasu = true;
			return false;
		}
		// Modes whose entry did not allow it also defer the end.
		if ( !_bEndMosyasuMode ) {
			// 前の状態が終了可能じゃない場合は終了をリザーブする
			_bReserveEndMosyasu = true;
			return false;
		}
		_endMosyasu(true);
		return true;
	}

	protected void _endMosyasu(bool bMess)
	{
		if ( _mosyasuProfile == null ) {
			return;
		}
		
		// モーションラベルを保存しておいて、もしゃすー終了後に戻す
		string label = _mcMons.m_motionLabel;
		EffectSmoke smoke = new EffectSmoke(this);
		_effectManager.addEffect(smoke);
		
		// The current motion label is restored after the clip swap, so the animation does not jump
		// back to `stay`.
		changeMc(null, bMess);
		
		setMotionLog(label);
		AsSoundManager.getInstance().playSe(80, 1f, 2, 0);
	}

	/// <summary>
	/// Reserves the exclusion length before the mode switch, because `_setModeBasirura` reads it.
	/// </summary>
	public virtual void startBasirura(int frame)
	{
		_reserveExcludeEndFrame = frame;
		_setMode(_MODE_BASIRURA);
	}

	/// <summary>
	/// Hides the monster completely and starts the countdown. A frame value of −1 means excluded
	/// with no end.
	/// </summary>
	public void setExclude(int frame) {
		m_bExclude = true;
		_excludeEndFrame = frame;
		_reserveExcludeEndFrame = -1;
		
		_mcMons.alpha = 0;
		setNoTargetMode(true);
		_bNoDragMode = true;
		_bNoCollisionMode = true;
		_bScrollFollow = false;
		_bLimitPosition = false;
		_aiAccept = AI_ACCEPT_IMPOSSIBLE;
	}

	/// <summary>
	/// Stays excluded with the countdown off. `control()` then returns early every frame.
	/// </summary>
	public void excludeCountStop() {
		m_bExclude = true;
		_reserveExcludeEndFrame = -1;
		_excludeEndFrame = -1;
	}

	/* 戦闘中に状態異常がかかったときの処理 */
	public void conditionMessage(int conditionId) {
		// Only mind conditions produce a message. For other ids the empty string means nothing is
		// shown.
		string message = string.Empty;
		// 混乱系の場合のメッセージ
		if (ConditionDataManager.getInstance().isMindCondition(conditionId)) {
			message = MessageManager.getInstance().getMessage(1017);
		}
		
		// もしメッセージが登録されていたならば
		if (message != string.Empty) {
			EffectMonsMessage effect = new EffectMonsMessage(this, _manager.m_battleParam.m_sprEffectFront, message, 0, Config.CONDITION_MSG_FRAME);
			_manager.m_battleParam.m_effectManager.addEffect(effect);
		}
	}

	public void scoutAppearanceup(Sprite effLayer = null) {
	}

	// == アイテムに対して =====
	
	public void useItemHealHp(int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng) {
		// The heal is applied `numUse` times. The number shown is the real total change, so a
		// clamp at max hp is reflected.
		int prev = m_hp;
		int effVal = healVal;
		for ( int i = 0; i < numUse; i ++ ) {
			_healHp(effVal);
		}

		int dispVal = m_hp - prev;
		_useItemEffect(0, dispVal, effParent, effMng, true);
	}

	public void useItemHealMp(int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng) {
		int prev = m_mp;
		for ( int i = 0; i < numUse; i ++ ) {
			_healMp(healVal);
		}
		int dispVal = m_mp - prev;
		_useItemEffect(1, dispVal, effParent, effMng, true);
	}

	/// <summary>
	/// Each listed condition is removed once per use. A `healVal` of −1 means no hp heal, and then
	/// no number is shown.
	/// </summary>
	public void useItemCure(ArrayList aCondId, int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng) {
		// 状態回復
		for ( int i = 0; i < numUse; i ++ ) {
			foreach ( int condId in aCondId ) {
				removeCondition(condId);
			}
		}
		
		// HP回復量が -1 以外なら回復する
		int dispVal = -1;
		if ( healVal != -1 ) {
			dispVal = m_hp;
			for ( int i = 0; i < numUse; i ++ ) {
				_healHp(healVal);
			}
			dispVal = m_hp - dispVal;
		}
		_useItemEffect(2, dispVal, effParent, effMng, true);
	}

	public void useItemTensionUp(int tension, int numUse, DisplayObjectContainer effParent, EffectManager effMng) {
		addTension(tension);
	}
	
	public void useItemRevival(int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng) {
		// Revival only works on a coffin. Otherwise the call does nothing.
		if ( _bCoffin ) {
			_revived(healVal);
			
			// The clip is drawn at once, so the revive effect below is placed at the revived
			// position.
			_mcMons.draw();
			
			if ( effParent != null ) {
				// 復活エフェクト追加。
				PosScale ps = calcBottomPosScale(null);
				EffectRevive effect = new EffectRevive(effParent, ps.pos, ps.scale);
				effMng.addEffect(effect);

				_useItemEffect(0, m_hp, effParent, effMng, false);
			}
		}
	}
	
	public int getMpMax() {
		return m_mpMax;
	}
	public int getMpNow() {
		return m_mp;
	}
	
	public void setCalcFormationPosCallback(BattleMonster.CalcFormationCallback func) {
		_cbCalcFormationPos = func;
	}

	public void updateSkillPermit(ProfileMonsterSkill targetSkill, bool enable) {
		_abilityManager.updateSkillPermit(targetSkill, enable);
	}

	// 特性名を表示する
	public void dispTraitName(string name) {
		// Reuses the existing trait message effect while the manager still holds it. New names are
		// appended to it.
		if (_effectManager == null) {
			return;
		}

		if (!_effectManager.isExist(_effectMonsTraitMessage)) {
			_effectMonsTraitMessage = _createEffectMonsTraitMessage(this, _manager.m_battleParam.m_sprEffectFront, 0, Config.CONDITION_MSG_FRAME);
			_effectManager.addEffect(_effectMonsTraitMessage);
		}
		_effectMonsTraitMessage.insertMessage(name);
	}
	
	protected virtual EffectMonsTraitMessage _createEffectMonsTraitMessage(BattleMonster targetMons, DisplayObjectContainer parent, double ofsY, int autoCloseFrame) {
		return new EffectMonsTraitMessage(targetMons, parent, ofsY, autoCloseFrame);
	}

	/**
	 * モンスタのお知らせエフェクトを出す
	 */
	public void dispTraitEffect(string swf) {
		// Only one notice effect at a time. Later calls do nothing while it exists.
		if (!_effectManager.isExist(_effectTraitTarget)) {
			_effectTraitTarget = new EffectTraitTarget(this, swf);
			_effectManager.addEffect(_effectTraitTarget);
		}
	}

	public delegate void getTraitCallback (TraitBase a);

	/// <summary>
	/// Notifies each listed trait. See `_foreachTrait` for how missing ids are handled.
	/// </summary>
	public void notifyTraitHitTiming(ArrayList aTraitId) {
		_foreachTrait(aTraitId, delegate(TraitBase traitBase) {
			traitBase.notifyHitTiming(null, false);
		});
	}

	public void notifyTraitStartTiming(ArrayList aTraitId) {
		_foreachTrait(aTraitId, delegate(TraitBase traitBase) {
			traitBase.notifyStartTiming(null, false);
		});
	}

	public bool hasMetalBodyTrait() {
		return _abilityManager.hasMetalBody();
	}
	public bool hasMetalKillerTrait() {
		return _abilityManager.hasMetalKiller();
	}

	public void dispPhysicalAttackTraitName() {
		ArrayList traits = _abilityManager.getAvailableTraitAry();
		ArrayList types = new ArrayList(new int[] {(int)ConstParameter.TRAIT.PHYSICS_POWER});	// 物理のみ
		foreach (TraitBase trait in traits) {
			// Only physics-power traits get the start notification.
			if (AScomp.indexOf(types, trait.m_param.m_traitType) == -1) {
				// だめなタイプ
				continue;
			}
			trait.notifyStartTiming(null, false);
		}
	}

	// 全能力乗算
	public float calcAddLotTraitBonus(AbilityParam param) {
		// Multiplies the bonuses of all active traits. 1.1 and 1.2 give 1.32, and with no traits
		// the result is 1.
		float val = 1;
		foreach (TraitBase trait in _abilityManager.getAvailableTraitAry()) {
			val *= trait.calcAddLotTraitBonus(param);
		}
		return val;
	}
	//渡されたリストにある耐性IDにマッチしたら耐性+Xする特性
	public float calcAddConditionBonusByResistIds( ArrayList aResistId ) {
		// Sums the bonus of every trait for every resist id, so a trait that matches two ids
		// counts twice.
		float val = 0;
		//持ち特性ごとに
		foreach (TraitBase trait in _abilityManager.getAvailableTraitAry()) {
			foreach(int resistId in aResistId){
				val += trait.calcAddConditionBonusByResistId(resistId);
			}
		}
		return val;
	}
	// 特性：確率減少
	// 悪い状態が付与される確率を減らす
	public float calcDecConditionGuardByResistIds( ArrayList aResistId ) {
		// Type-13 traits plus the equipment guard add up to the reduction.
		float val = 0;
		ArrayList traits = _abilityManager.findTraitAryByType(13);
		foreach (TraitBase trait in traits) {
			val += trait.calcDecConditionGuardByResistIds(aResistId);
		}
		// 装備
		val += m_profMons.m_equipStatus.calcEquipGuardProb(aResistId);
		return val;
	}

	public void dispDecConditionGuard(bool bSuccess)
	{
		ArrayList traits = _abilityManager.findTraitAryByType(13);
		foreach (TraitGuardProbability trait in traits) {
			trait.disp(bSuccess);
		}
	}
	
	// 特性:スキル選択しMP変更
	public int calcTraitBonusNeedMp(int needMp, SkillBase skill) {
		// Each trait receives the previous trait's result, so the order of the trait list matters.
		foreach (TraitBase trait in _abilityManager.getAvailableTraitAry()) {
			needMp = trait.calcNeedMp(needMp, skill);
		}
		return needMp;
	}

	public System.Collections.Generic.List<int> m_aUseTraitId { get { return new System.Collections.Generic.List<int>(_aUseTraitId); } }
	/// <summary>
	/// Filled by `calcTraitBonusExpendMp`. The getter returns a copy.
	/// </summary>
	private System.Collections.Generic.List<int> _aUseTraitId = new System.Collections.Generic.List<int>();

	// 特性:スキル使用MP変更
	public int calcTraitBonusExpendMp(int expendMp, SkillBase skill) {
		// Rebuilt on each call with the technique traits that changed the MP cost.
		_aUseTraitId.Clear();
		foreach (TraitBase trait in _abilityManager.getAvailableTraitAry()) {
			expendMp = trait.calcExpendMp(expendMp, skill);
			if (trait is TraitSkillTechnique) {
				TraitSkillTechnique temp = trait as TraitSkillTechnique;
				if (temp.m_bUseCalcMp) {
					_aUseTraitId.Add(temp.m_id);
				}
			}
		}
		return expendMp;
	}

	// 特性取得
	public TraitBase getTrait(int id) {
		return _abilityManager.getTrait(id);
	}
	
	// バッドテンパー実行可能チェック
	public bool checkTraitBadTemper() {
		return _abilityManager.checkBadTemper();
	}

	// じごくのいぬチェック
	public bool checkTraitGambleBody(int attackMonsterId) {
		return _abilityManager.checkGambleBody(attackMonsterId);
	}

	// 保有特性を回す
	protected void _foreachTrait(ArrayList aTraitId, getTraitCallback traitFunc) {
		if (_abilityManager == null) {
			return;
		}
		
		// 回す
		foreach (int traitId in aTraitId) {
			TraitBase traitBase = _abilityManager.getTrait(traitId);
			// Stops at the first id the ability manager does not return, so later ids in the list
			// are not visited.
			if (traitBase == null) {
				return;
			}
			
			traitFunc(traitBase);
		}
	}

	public float calcBadConditionHealFrameScale(float scale) {
		return _abilityManager.calcBadConditionHealFrameScale(scale);
	}
	
	public bool checkMetalKiller(DamageInfo dmgInfo, BattleMonster tagetMonster) {
		return _abilityManager.checkMetalKiller(dmgInfo, tagetMonster);
	}

	public bool checkSkillValid(int skillId) {
		return _abilityManager.checkSkillValid(skillId);
	}

	private void _releaseStrategyGuide() {
		if (_operationsBalloonMc != null && _operationsBalloonMc.parent != null) {
			_operationsBalloonMc.parent.removeChild(_operationsBalloonMc);
		}
		_operationsBalloonMc = null;
	}
	
	private void _controlStrategyGuide() {
		if (_operationsBalloonMc != null && _operationsBalloonMc.parent != null) {
			var tmpBalloonMc = _operationsBalloonMc;
			// Divides by the accumulated parent scale, so the balloon keeps the same size on
			// screen.
			var scale = 1f / _calcTotalScale(_operationsBalloonMc);
			_operationsBalloonMc.scaleY = scale;
			tmpBalloonMc.scaleX = scale;
			
			// 表示時間を計算
			if (0 < _dispStrategyGuideFrameCountdown) {
				--_dispStrategyGuideFrameCountdown;
			}
			
			// 表示時間を超えていたら
			if (_dispStrategyGuideFrameCountdown <= 0 && _operationsBalloonMc.isPlaying == false && _operationsBalloonMc.currentLabel != "end") {
				// フェードアウト開始
				ZnUtils.playLabel(_operationsBalloonMc, "end");
			}
			
			// フェードアウトが終了していたら
			if (_operationsBalloonMc.parent != null && _operationsBalloonMc.isPlaying == false && _operationsBalloonMc.currentLabel == "end") {
				// Once the `end` label has finished playing, the balloon is detached but kept for
				// reuse.
				_operationsBalloonMc.parent.removeChild(_operationsBalloonMc);
			}
		}
	}
	
	public void decideStrategyGuide(int nextStrategyId) {
		if (_operationsBalloonMc == null) {
			// Built once and re-attached to the caption when needed.
			_operationsBalloonMc = ResourceManager.getInstance().createResource("OperationsBalloonMc", "UserInterface/UI_ParadeMenu.swf");
		}
		if (_operationsBalloonMc.parent == null) {
			_mcMons.m_sprCaption.addChild(_operationsBalloonMc);	// Captionに登録
		}
		
		// The text id is chosen by indexing this six-entry table with the profile's strategy.
		int[] t_listNo = new int[]{2140, 2139, 2141, 2142, 2143, 2144};
		TextControl.setIdText(_operationsBalloonMc.getChildByTree("operationsBalloonAnimMc.operationsTextMc.textMc"), t_listNo[m_profMons.m_strategy]);
		
		ZnUtils.StopLabel(_operationsBalloonMc.getChildByTree("operationsBalloonAnimMc.rankMc"),
			MonsterCommon.A_LABEL_RANK[m_profMons.m_rank]);
		TextControl.setText(_operationsBalloonMc.getChildByTree("operationsBalloonAnimMc.nameLvMc.textDt"),
			Printf.printf("%s Lv:%d", m_profMons.m_nick, m_profMons.m_level));
		
		ZnUtils.playLabel(_operationsBalloonMc, "in");	// アニメーション開始
		// The countdown restarts, so the balloon shows for 60 frames from the latest decision.
		_dispStrategyGuideFrameCountdown = 60;
	}
	
	public void openCloseStrategyGuide(bool open) {
		if (open) {
			AsSoundManager.getInstance().playSe(17, 1.0f, 2, 0);
		}
	}
	
	public void changeStrategy(int strategyId) {
		var beforeStrategyId = m_aiProf.m_aiCommand;
		m_aiProf.m_aiCommand = strategyId;
		// The AI's thinking is reset only when the command actually changes. The strategy is
		// always written back to the profile.
		if (beforeStrategyId != m_aiProf.m_aiCommand) {
			m_aiProf.resetAIThink();
		}
		m_profMons.m_strategy = strategyId;
	}
	
	private float _calcTotalScale(DisplayObject target) {
		float totalScale = 1f;
		// Multiplies `scaleX` of every ancestor. Parents at 2 and 0.5 give 1.
		for ( ; target.parent != null; target = target.parent) {
			totalScale *= target.parent.scaleX;
		}
		return totalScale;
	}

	// --パブリック関数---------------------------------------------------------------
	public bool getAlive() { return m_bAlive; }
	public int getHpNow() { return m_hp; }
	public int getHpMax() { return m_hpMax; }
	public BattleAbilityManager m_abilityManager { get { return _abilityManager; } }

	// 戦闘勝利
	public virtual void winEncount() {
		// Ends any disguise and runs the battle-end traits.
		_conditionManager.endCheckConditionNextTurn();
		endMosyasu();
		_abilityManager.battleEnd();
	}

	public virtual ProfileMonsterLevelup battleEndAddExp(int addedExp, int addNumKill) {
		return battleEndAddExp(addedExp, addNumKill, false);
	}

	public virtual ProfileMonsterLevelup battleEndAddExp(int addedExp, int addNumKill, bool bResume) {
		ProfileMonsterLevelup levelup = null;
		// Clears earlier level-up info first. Dead monsters gain nothing unless resuming.
		_clearLevelupInfo();
		if ( !m_bAlive && !bResume ) {
			return null;
		}
		// At max level (next exp −1) experience no longer accumulates.
		if ( m_profMons.m_nextExp != -1 ) {
			m_profMons.m_nowExp += addedExp;
		}
		ProfileJourneyLevelup journeyLevelup = _manager.m_battleParam.m_profJourney.findLevelup(_profMons.m_uniqId);
		ProfileJourneyLevelupParam totalParam = null;
		ArrayList aLevelupParam = new ArrayList();
		int preExp = _profMons.m_preExp;
		int prevTotalHp = _profMons.m_totalHp;
		int prevTotalMp = _profMons.m_totalMp;
		ArrayList aLevelup = journeyLevelup.m_aLevelup;
		for ( int i = 0; i < aLevelup.Count; i ++ ) {
			ProfileJourneyLevelupParam param = aLevelup[i] as ProfileJourneyLevelupParam;
			// Entries are visited in list order. One applies when its level is one above the
			// current level and its exp threshold is reached, and the next entry's exp becomes the
			// new threshold.
			if ( param.level == _profMons.m_level + 1 && param.exp <= _profMons.m_nowExp ) {
				int nextExp = 0;
				// Reaching the max level sets the threshold to −1 and caps the current exp.
				if ( param.level == _profMons.m_levelMax ) {
					nextExp = -1;
					m_profMons.m_nowExp = m_profMons.m_nextExp;
				}
				else if ( i + 1 < aLevelup.Count ) {
					ProfileJourneyLevelupParam nextParam = aLevelup[i + 1] as ProfileJourneyLevelupParam;
					if ( nextParam != null ) {
						nextExp = nextParam.exp;
					}
				}
				_profMons.setBjLevelup(param, nextExp);
				if ( totalParam == null ) {
					totalParam = new ProfileJourneyLevelupParam();
				}
				// Totals the gains over all levels reached. `level` counts how many there were.
				totalParam.level ++;
				totalParam.ofsHp += param.ofsHp;
				totalParam.ofsMp += param.ofsMp;
				totalParam.ofsAtk += param.ofsAtk;
				totalParam.ofsDef += param.ofsDef;
				totalParam.ofsInt += param.ofsInt;
				totalParam.ofsAgl += param.ofsAgl;
				aLevelupParam.Add(param);
			}
		}
		if ( totalParam != null ) {
			_status.levelup(false);
			if ( !bResume ) {
				// Current hp and mp rise by the growth of the totals, unless resuming.
				int addHp = _profMons.m_totalHp - prevTotalHp;
				int addMp = _profMons.m_totalMp - prevTotalMp;
				_status.m_hp = _status.m_hp + addHp;
				_status.m_mp = _status.m_mp + addMp;
				_numLevelup = totalParam.level;

				MessageManager mm = MessageManager.getInstance();
				string str;
				ArrayList aSkillName = new ArrayList();
				str = mm.getMessage(1020);
				str = AScomp.replace(str, new RegexPack("/monster/", "g"), _profMons.m_nick);
				_aLevelupMessage.Add(str);

				// 新しく覚えたスキル
				int nowLevel = _profMons.m_level;
				// A skill counts as new when its level lies in (previous level, new level]. Each
				// new skill gets a popup and a message.
				int prevLevel = nowLevel - totalParam.level;
				foreach ( ProfileMonsterSkill monsSkill in _profMons.m_aMonsSkill ) {
					if ( nowLevel >= monsSkill.m_level && prevLevel < monsSkill.m_level ) {
						string skillName = mm.getMessage(1018);
						skillName = AScomp.replace(skillName, new RegexPack("/skill/", "g"), monsSkill.m_skillParam.m_name);
						aSkillName.Add(skillName);
					}
				}
				foreach ( string popup in aSkillName ) {
					_aLevelupPopup.Add(popup);
					str = mm.getMessage(1019);
					str = AScomp.replace(str, new RegexPack("/skill/", "g"), popup);
					str = AScomp.replace(str, new RegexPack("/monster/", "g"), _profMons.m_nick);
					_aLevelupMessage.Add(str);
				}
			}
			// The result is non-null only when at least one level was gained.
			levelup = new ProfileMonsterLevelup();
			levelup.setQuestLevelupParam(_profMons.m_uniqId, addedExp, aLevelupParam, preExp, _profMons.m_nextExp);
		}
		return levelup;
	}

	public bool m_bLevelupNowEncount { get { return _numLevelup > 0; } }
	public bool m_bTensionCooldown {
		get { return _bTensionCooldown; }
		set { _bTensionCooldown = value; }
	}
	public int m_addTensionValueAtActionEnd {
		get { return _addTensionValueAtActionEnd; }
		set { _addTensionValueAtActionEnd = value; }
	}

	public bool checkDispLevelup() {
		bool bDisp = _numLevelup > 0 && m_bAlive;
		if ( bDisp ) {
			_effectManager.addEffect(new EffectLevelup(_mcMons, this, _numLevelup));
			// Popups are staggered at 30, 50, 70 … frames. The stored info is cleared whether
			// anything was shown or not.
			int delay = 30;
			foreach ( string popup in _aLevelupPopup ) {
				_effectManager.addEffect(new EffectPopupMessage(_mcMons, _mcMons, popup, delay));
				delay += 20;
			}
			foreach ( string message in _aLevelupMessage ) {
				_manager.addMessage(message);
			}
			// At max level with rank 2, a request for mission 25 is sent if that mission is not
			// yet cleared.
			if ( !ProfileSystem.getInstance().isClearMission(25) && _profMons.m_level == _profMons.m_levelMax && _profMons.m_rank == 2 ) {
				NetMediator.getInstance().request(new NetTaskMissionClear(null, 25));
			}
		}
		_clearLevelupInfo();
		return bDisp;
	}

	protected void _clearLevelupInfo() {
		_numLevelup = 0;
		_aLevelupMessage = new ArrayList();
		_aLevelupPopup = new ArrayList();
	}

	// ノックバック
	protected void _knockBack(DamageInfo dmg, int numCombo) {
		// Only HP damage above 0 knocks back.
		if ( dmg.m_type == 0 && dmg.m_value > 0 ) {
			// Damage is taken as a share of max hp, clamped to 0–1. `getRatioN` turns that share
			// into a distance between 20 and 40.
			float rate = ZnUtils.limitNumber((float)dmg.m_value / m_hpMax, 0f, 1f);
			_knockBackDist = Interpolate.getRatioN(20f, 40f, rate);
			_knockBackDist *= _profMons.m_profSpecies.m_knockBackScale;
			// Scaled by species and by the manager's ratio for the side. In PvP both sides use the
			// player ratio.
			if ( !_manager.m_battleParam.m_bPvp ) {
				_knockBackDist *= m_bDivPlayer ? _manager.m_nockBackRatioPlayer : _manager.m_nockBackRatioEnemy;
			}
			else {
				_knockBackDist *= _manager.m_nockBackRatioPlayer;
			}
			// Split across combo hits, so a three-hit combo pushes a third as far per hit.
			if ( numCombo > 1 ) {
				_knockBackDist /= numCombo;
			}
			// Players are pushed left and enemies right.
			if ( m_bDivPlayer ) {
				_knockBackDist *= -1;
			}
			_knockBackX = 0;
		}
	}

	protected void _procKnockBack() {
		if ( _knockBackDist != 0 ) {
			float prevX = _knockBackX;
			// `_knockBackX` eases toward `_knockBackDist` by deceleration, and only the change
			// since the last frame moves the monster.
			_knockBackX = Interpolate.getDeceleration2N(_knockBackX, _knockBackDist, 0.5f, 1f, 32f);
			float moveX = _knockBackX - prevX;
			// At the field edge the push is held. The distance stays set and resumes if the edge
			// moves.
			if ( !_isKnockBackFieldOut() ) {
				_pos.x += moveX;
				if ( _knockBackX == _knockBackDist ) {
					_knockBackDist = 0;
				}
			}
		}
	}

	protected virtual bool _isKnockBackFieldOut() {
		// Enemies stay inside while left of 921.6 plus the scroll. Players stay inside while right
		// of the scroll plus 32 × the background scale.
		if ( (m_bDivEnemy && _pos.x < 921.6f + _manager.m_battleParam.m_bgInfo.m_scrollPos)
			|| (m_bDivPlayer && _pos.x > _manager.m_battleParam.m_bgInfo.m_scrollPos + 32f * _manager.m_battleParam.m_bgManager.m_scale) ) {
			return false;
		}
		return true;
	}

	// ドロップ失敗演出
	protected void _controlDragFailed() {
		if ( _bDragFailed ) {
			_dragFailedH += _dragFailedSpeedH;
			_dragFailedSpeedH += _DRAG_FAILED_ACCEL;
			// The ground shadow effect is added only for ground forms.
			if ( _dragFailedH <= 0 ) {
				if ( !m_bTacticalSky ) {
					addEffectMystify();
				}
				_clearDragFailed();
			}
		}
	}

	protected void _clearDragFailed() {
		_bDragFailed = false;
		_dragFailedH = 0;
	}

	// メタルダッシュ
	protected bool isExistMetalDashMotion() {
		// The direction id from the DASH request must have a valid motion in this clip.
		string label = _metalDashIdToLabel(_aiRequestParam);
		return _mcMons.isValidMotion(label);
	}

	protected string _metalDashIdToLabel(int metalDashId) {
		switch ( metalDashId ) {
			case 3:
				return _LABEL_METAL_DASH_LD;
			case 2:
				return _LABEL_METAL_DASH_LU;
			case 1:
				return _LABEL_METAL_DASH_RD;
			case 0:
				return _LABEL_METAL_DASH_RU;
			default:
				return null;
		}
	}

	protected void _setModeMetalDash() {
		_bScrollFollow = false;
		_aiAccept = AI_ACCEPT_IMPOSSIBLE;
		setMotionLog(_metalDashIdToLabel(_aiRequestParam));
		// The shadow point is saved at the start of the dash.
		_dashPos = globalToLayer(_mcMons.m_shadowGlobalPos);
	}

	protected void _controlModeMetalDash() {
		if ( _mcMons.m_bEndMotion ) {
			// The motion itself moves the body, so the position is taken from the shadow only when
			// it ends.
			_pos = globalToLayer(_mcMons.m_shadowGlobalPos);
			_limitPosition();
			// An enemy in PvP takes the spot as its field-space formation. Others go through
			// `_setTacticalFomation`.
			if ( isPVP() && m_division == 1 ) {
				_formationPos.x = _pos.x;
				_formationPos.y = _pos.y;
			}
			else {
				_setTacticalFomation(_pos);
			}
			_setMode(_MODE_ACCEPT_NOW);
		}
	}

	// カーソル食べ演出
	protected void _setModeEatCursor() {
		_bNoDamageMotionMode = true;
		setNoTargetMode(true);
		_aiAccept = AI_ACCEPT_IMPOSSIBLE;
		// Player input is disabled until `_endModeEatCursor` enables it again.
		InputManager.getInstance().inputEnable(false, 0);
		_eatCursorEndCursorPos = null;
		// The phase is reset first, so `_setEatCursorPhase` always runs the start hook.
		_eatCursorPhase = _EAT_CURSOR_PHASE_NONE;
		_setEatCursorPhase(_EAT_CURSOR_PHASE_START);
	}

	protected void _controlModeEatCursor() {
		switch ( _eatCursorPhase ) {
			case _EAT_CURSOR_PHASE_START:
				_controlEatCursorStart();
				break;
			case _EAT_CURSOR_PHASE_LOOP:
				_controlEatCursorLoop();
				break;
			case _EAT_CURSOR_PHASE_END:
				_controlEatCursorEnd();
				break;
		}
	}

	/// <summary>
	/// Runs on any exit, even one forced by damage or death. It restores the cursor, moves it to
	/// where it was released, and enables input again.
	/// </summary>
	protected void _endModeEatCursor() {
		startActionDelay();
		_eatCursorPhase = -1;
		TargetCursor.getInstance().setCharCursorVisible(true, 0);
		AsPoint cursorPos = _eatCursorEndCursorPos != null ? _eatCursorEndCursorPos : m_collisionGlobalPos;
		TargetCursor.getInstance().startMove(cursorPos, 0, null);
		TargetCursor.getInstance().clearMove();
		InputManager.getInstance().inputEnable(true, 0);
	}

	/// <summary>
	/// Start, loop and end hooks run only on an actual phase change.
	/// </summary>
	protected void _setEatCursorPhase(int phase) {
		if ( _eatCursorPhase != phase ) {
			_eatCursorPhase = phase;
			switch ( _eatCursorPhase ) {
				case _EAT_CURSOR_PHASE_START:
					_changeEatCursorStart();
					break;
				case _EAT_CURSOR_PHASE_LOOP:
					_changeEatCursorLoop();
					break;
				case _EAT_CURSOR_PHASE_END:
					_changeEatCursorEnd();
					break;
			}
		}
	}

	protected void _changeEatCursorStart() {
		TargetCursor.getInstance().setCharCursorVisible(false, 0);
		setMotionLog("eat");
	}

	protected void _controlEatCursorStart() {
		if ( _mcMons.m_bEndMotion ) {
			_setEatCursorPhase(_EAT_CURSOR_PHASE_LOOP);
		}
	}

	protected void _changeEatCursorLoop() {
		setNoTargetMode(false);
		setMotionLog("eat_loop");
		_animFrame = 0;
	}

	protected void _controlEatCursorLoop() {
		_animFrame ++;
		// The loop lasts 150 frames, counted from 0.
		if ( _animFrame >= _EAT_CURSOR_LOOP_FRAME ) {
			_setEatCursorPhase(_EAT_CURSOR_PHASE_END);
		}
	}

	protected void _changeEatCursorEnd() {
		setMotionLog("eat_end");
	}

	protected void _controlEatCursorEnd() {
		if ( _mcMons.m_bEndMotion ) {
			_eatCursorEndCursorPos = _mcMons.m_charCursorGlobalPos;
			_setMode(_MODE_ACCEPT_NOW);
		}
	}

	protected override void _procChangeEventMode() {
	}

	// ほめられ受付
	protected void _controlEvaluate() {
		if ( _evaluateFrame > 0 ) {
			_evaluateFrame --;
			// The prompt appears when the delay counts down to 0, as long as the window is still
			// open.
			if ( _evaluateFrame > 0 && _hometeDispDelay >= 0 ) {
				_hometeDispDelay --;
				if ( _hometeDispDelay <= 0 && _effectHomete != null ) {
					_effectHomete.setDisp(true);
				}
			}
			// The window closes on its own once its frames run out.
			if ( _evaluateFrame <= 0 ) {
				endAcceptEvaluate();
			}
		}
	}

	protected void _controlPraise() {
		if ( _praiseFrame > 0 ) {
			_praiseFrame --;
			if ( _praiseFrame <= 0 ) {
				// The happy effect starts when the wait reaches 0, and only then is the praise
				// counted.
				Sprite stage = _manager.m_battleParam.getPrioritySpr(111);
				_effectHappy = new EffectHappy(stage, _mcMons, 1);
				_effectManager.addEffect(_effectHappy);
				_numPraises ++;
			}
		}
		if ( _praiseProductionFrame > 0 ) {
			_praiseProductionFrame --;
		}
	}

	// 蘇生
	protected virtual void _revived(int hp = -1) {
		// Clears the coffin and dead flags on both the monster and the profile. A `hp` of −1
		// restores full hp.
		_bCoffin = false;
		_bRevivable = false;
		_bRevived = true;
		_killType = -1;
		_profMons.m_bDead = false;
		_bRetire = false;
		_status.m_hp = (hp != -1) ? hp : _status.m_hpmax;
		// Player revives add max hp to the heal total, whatever hp was restored.
		if ( m_bDivPlayer ) {
			_manager.m_battleParam.addHealValue(_status.m_hpmax);
		}
		if ( _deadPos != null ) {
			_pos.x = _deadPos.x;
			_pos.y = _deadPos.y;
		}
		else {
			// Without a death spot, a player inside the scrolled field first takes its clamped
			// position as the new formation. It then moves to its march point.
			if ( _pos.x >= _manager.m_battleParam.m_bgInfo.m_scrollPos && !_manager.m_battleParam.m_bPvp ) {
				_setTacticalFomation(_manager.m_battleParam.m_depthField.limitPosition(_pos, true));
			}
			AsPoint marchPos = _calcMarchPos();
			_pos.x = marchPos.x;
			_pos.y = marchPos.y;
		}
		_mcMons.x = _pos.x;
		_mcMons.y = _pos.y;
		_mcMons.alpha = 1f;
		// Sky forms come back already hovering.
		if ( m_bTacticalSky ) {
			_mcMons.m_skyHeight = 80f;
		}
		_setMode(_MODE_REVIVED);
	}

	protected void _setModeRevived() {
		_bNoDamageMotionMode = true;
		setNoTargetMode(true);
		_bScrollFollow = false;
		_bLimitPosition = false;
		_aiAccept = AI_ACCEPT_IMPOSSIBLE;
		string message = MessageManager.getInstance().getMessage(984);
		message = AScomp.replace(message, new RegexPack("/monster/", "g"), m_nick);
		_manager.addMessage(message);
		_mcMons.setDispCoffin(false);
		setMotionLog("stay");
		_initFilter();
		// Revival resets the AI and takes a player coffin off the carriage.
		_aiProf.resetAI();
		if ( _division == 0 ) {
			_bTrainMode = false;
			if ( _manager.getCarriage() != null ) {
				_manager.getCarriage().delCoffin(this);
			}
		}
		// Outside the tension cooldown, the revived monster gets full tension.
		if ( !m_bTensionCooldown ) {
			addTension(Config.TENSION_UP_VAL_MAX);
		}
		if ( _bEnableTransMonster ) {
			_addTransMonsterIcon();
		}
		_manager.updateSkillStatusOffset();
		if ( _autoReviveType == _REVIVE_TYPE_REZAORARU ) {
			ConditionRezaoraru.conditionRemoveMessage(this);
		}
		_autoReviveType = _REVIVE_TYPE_NONE;
		// Permanent conditions come back after a revive.
		m_conditionManager.applyPermanence();
		// Clears the double-death guard, so `_checkDead` works again.
		_bCheckDead = false;
		startActionDelay();
		changeScale();
	}

	protected void _controlModeRevived() {
		_setMode(_MODE_ACCEPT_NOW);
	}

	protected void _setModeAutoRevived() {
		// The revive parameters come from whichever source triggered it. Angel revives also count
		// a use of the trait.
		DebugUtil.assert(_autoReviveType != _REVIVE_TYPE_NONE, "フラグ的に蘇生出来ない - BattleMonster._setModeAutoRevived");
		DirectQuestReviveParam param = null;
		switch ( _autoReviveType ) {
			case _REVIVE_TYPE_REZAORARU:
				param = ConditionRezaoraru.createDirectParam(this);
				break;
			case _REVIVE_TYPE_TENSHI:
				TraitTenshinokimagure trait = _abilityManager.getTrait((int)ConstParameter.TRAIT.TENSHINOKIMAGURE) as TraitTenshinokimagure;
				param = trait.createDirectParam();
				trait.addCount();
				break;
		}
		// The listener handles the rest of the revive using `param`.
		dispatchEvent(new BattleEvent("BATEVENT_MONSTER_REVIVAL", param, null));
	}

	protected void _releaseEffect() {
		// Releases every effect at once, then drops the references to the effects this class
		// tracks.
		if ( _effectManager != null ) {
			_effectManager.release();
		}
		_effectManager = null;
		_effectPinch = null;
		_effectHomete = null;
		_effectTargetMarker = null;
	}

	public void clearEffect() {
		// Removes the effects but keeps the manager usable.
		if ( _effectManager != null ) {
			_effectManager.clearEffect();
		}
		_effectPinch = null;
		_effectHomete = null;
		_effectTargetMarker = null;
	}

	public void updateSkillStatusOffset() {
		int prevHp = _status.m_hp;
		int prevHpMax = _status.m_hpmax;
		int prevMp = _status.m_mp;
		int prevMpMax = _status.m_mpmax;
		// Recomputes the stats with skill and trait offsets from the non-friend allies who are
		// alive.
		clearSkillStatusOffset();
		ArrayList aAlive = _manager.getAliveMonsters(_division);
		ArrayList aProfMons = new ArrayList();
		foreach ( BattleMonster mons in aAlive ) {
			if ( !mons.m_bFriend ) {
				aProfMons.Add(mons.m_profMons);
			}
		}
		_status.addSkillStatusOffset(_abilityManager, aProfMons, m_division);
		int addHpMax = _status.m_hpmax - prevHpMax;
		// A higher max raises current hp by the gain, capped at the new max: 50/100 becomes
		// 70/120. Otherwise the previous hp is restored.
		if ( addHpMax > 0 ) {
			_status.m_hp = Mathf.Min(_status.m_hp + addHpMax, _status.m_hpmax);
		}
		else {
			_status.m_hp = prevHp;
		}
		int addMpMax = _status.m_mpmax - prevMpMax;
		if ( addMpMax > 0 ) {
			_status.m_mp = Mathf.Min(_status.m_mp + addMpMax, _status.m_mpmax);
		}
		else {
			_status.m_mp = prevMp;
		}
	}

	public void clearSkillStatusOffset() {
		// Resets max and current hp and mp to the profile's plain values.
		_profMons.clearPassiveSkillOffset();
		_profMons.clearTraitOffset();
		_status.m_hpmax = _profMons.m_totalHp;
		_status.m_mpmax = _profMons.m_totalMp;
		_status.m_hp = _profMons.m_nowHp;
		_status.m_mp = _profMons.m_nowMp;
	}

	// ザキ攻撃
	protected void _cbTraitEffectDamage(EffectZaki effectZaki) {
		// Fired by the zaki effect. It only stores the kill, which `controlAft` carries out.
		if ( effectZaki.m_zakiDamage != null && effectZaki.m_fromMons != null ) {
			_zakiKogekiDamageInfo = effectZaki.m_zakiDamage;
			_zakiKogekiTargetMonster = effectZaki.m_fromMons;
		}
	}

	protected EffectZaki _cretateZakiAttackEffect(BattleMonster battleMonster) {
		EffectZaki effect = new EffectZaki(this, _cbTraitEffectDamage);
		// A type-0 damage with value 0 from the attacker, tagged with trait 198.
		effect.m_zakiDamage = new DamageInfo(battleMonster.m_uniqId, m_uniqId, 0, 0, 3);
		effect.m_zakiDamage.m_useTraitId = 198;
		effect.m_zakiDamage.m_baseDamage = effect.m_zakiDamage.m_value;
		effect.m_fromMons = battleMonster;
		return effect;
	}

	// マホトラ攻撃
	protected void _doMahotoraAttackDamage(int mp, BattleMonster healMonster, BattleMonster damageMonster) {
		// Hierarchy comes from skill 55. `damageMonster` loses `mp` as MP damage, and
		// `healMonster` gains it as an MP heal.
		SkillParam skill = SkillManager.getInstance().getSkillParam(55);
		int tension = 0;
		// Both halves carry trait 196, so they bypass the target check in `_addDamageCheck`.
		DamageInfo damageInfo = new DamageInfo(healMonster.m_uniqId, damageMonster.m_uniqId, 2, mp, 3);
		damageInfo.m_useTraitId = 196;
		damageMonster.addDamage(healMonster, damageInfo, tension, false, false, skill.m_hierarchy, 1, true, false, false, false);
		DamageInfo healInfo = new DamageInfo(damageMonster.m_uniqId, healMonster.m_uniqId, 3, mp, 3);
		healInfo.m_useTraitId = 196;
		healMonster.addDamage(healMonster, healInfo, tension, false, false, skill.m_hierarchy, 1, true, false, false, false);
	}

	protected void _setModeExtra() {
	}

	protected void _controlModeExtra() {
	}

	/// <summary>
	/// Writes the praise count and the kill count directly, without effects.
	/// </summary>
	public void setExtraParam(int numPraise, int numKill) {
		_numPraises = numPraise;
		_status.m_kill = numKill;
	}

	public void changeCoffinMonster() {
		// Marks the profile dead with 0 hp and turns the monster into a coffin without a death
		// animation.
		_profMons.m_bDead = true;
		_profMons.setNowHp(0);
		_status.m_hp = 0;
		_changeCoffin();
	}

	/// <summary>
	/// Subclasses can override this and `_createStatus` to change the managers that the constructor
	/// creates.
	/// </summary>
	protected virtual void _createConditionManager() {
		_conditionManager = new ConditionManager(this, new ConditionFactory());
	}

	protected virtual void _createStatus() {
		_status = new MonsterStatus(this);
	}

	public virtual void executeTrait(int traitId, int triggerMonsterId) {
		// Expects the trait to exist.
		TraitBase trait = getTrait(traitId);
		trait.execute(false);
	}

	public virtual void setEffectWeek() {
		m_effectManager.addEffect(new EffectHitPlus(m_manager.m_battleParam.m_sprEffect, m_captionGlobalPos, 0));
	}

	public virtual void setEffectMagicCritical() {
		m_effectManager.addEffect(new EffectHitMagicCritical(m_manager.m_battleParam.m_sprEffect, m_captionGlobalPos, m_bDivPlayer));
	}
}
