// 発射制御
public class Emission : EventDispatcherEx
{
	/// @brief 対象モンスター
	protected BattleMonster _mons;
	/// @brief 緊張値
	protected int _tension;
	/// @brief 解放リクエスト
	protected bool _bRequestRelease;
	/// @brief ポーズ
	protected bool _bPause;
	
	/// @brief コンストラクタ
	public Emission(BattleMonster mons, int tension) {
		// _bPause is not assigned here, so it starts false and a new emission runs until
		// pause(true) is called.
		_mons = mons;
		_tension = tension;
		_bRequestRelease = false;
	}
	/// @brief リリース
	public override void release() {
		base.release();
	}
	/// @brief リリースリクエスト取得
	public bool m_bRequestRelease { get { return _bRequestRelease; } }
	
	/// @brief 制御
	public virtual void control() {}
	/// @brief ポーズ
	public void pause(bool bPause) {
		// _updatePause runs only when the flag actually changes, so repeated pause(true) calls do
		// nothing after the first.
		if (_bPause != bPause) {
			_bPause = bPause;
			_updatePause();
		}
	}
	/// @brief ポーズ更新
	protected void _updatePause() {}
}

// 反映
public class EmissionReflect : Emission
{
	/// @brief 待ちフレーム
	protected int _waitFrame;
	/// @brief 結果
	protected HitAttackResult _hitResult;
	/// @brief ターゲットニックネーム
	protected string _targetNick;


	/// <summary>
	/// Applies a hit result computed elsewhere after that result's m_frame delay: a reflect hit
	/// back at the caster, or an added reflect condition.
	/// </summary>
	public EmissionReflect(BattleMonster mons, HitAttackResult hitResult, int tension) :
		base(mons, tension)
		
	{
		_waitFrame = hitResult.m_frame;
		_hitResult = hitResult;
		// m_targetMonster reads _hitResult.m_targetId, so _hitResult must be assigned on the line
		// above before this lookup runs.
		_targetNick = m_targetMonster.m_nick;
	}
	public override void control() {
		// Pre-decrement counts control calls: with m_frame 3 the effect fires on the third call
		// (3→2→1→0), and with 0 or a negative frame it fires on the first call.
		if ((-- _waitFrame) <= 0) {
			// 反射
			if (_hitResult.m_result == 1) {
				// Result 1 replays a reflect on the caster using the target's saved nickname; any
				// other result applies the hit result's condition list as an added reflect.
				_mons.hitAttackReflect(_targetNick, _hitResult.m_targetId, _tension);
			}
			else {
				_mons.hitAttackAdditionalReflect(m_targetMonster, _hitResult.m_aCondition);
			}
			// Sets the flag the owner reads through m_bRequestRelease.
			_bRequestRelease = true;
		}
	}
	/// <summary>
	/// Resolved through the manager on every access rather than cached, so each read reflects the
	/// manager's current monster for that id.
	/// </summary>
	public BattleMonster m_targetMonster { get { return _mons.m_manager.getMonster(_hitResult.m_targetId); } }
}

// 遠隔
public class EmissionRemoteAttack : Emission
{
	/// @brief フェーズ
	protected const int _PHASE_NONE = 0;
	/// <summary>
	/// The values are not in flow order: REFLECT_ADDITIONAL is 5 and END is 4. control() only
	/// dispatches ATTACK, REFLECT_WAIT and REFLECT_REMOTE; ADDITIONAL and END do their work only on
	/// entry in _changePhase.
	/// </summary>
	protected const int _PHASE_ATTACK = 1;
	protected const int _PHASE_REFLECT_WAIT = 2;
	protected const int _PHASE_REFLECT_REMOTE = 3;
	protected const int _PHASE_REFLECT_ADDITIONAL = 5;
	protected const int _PHASE_END = 4;
	
	// 弾丸の描画を消す時間（使用されていない）
	protected const int _HIDE_FRAME = 5;
	
	/// @brief フェーズ
	protected int _phase;
	/// @brief ターゲットID
	protected int _targetId;

	/// @brief ターゲットニックネーム
	protected string _targetNick;
	
	/// @brief バレットエフェクト
	protected EffectRemote _bulletEff;
	protected int _animFrame;
	
	/// @brief リフレクトウェイト
	protected int _reflectWait;
	
	/// @brief 命中結果
	protected HitAttackResult _hitAttackRet;
	
	/// @brief バレットエフェクト情報
	private BulletEffectInfo _bulletInfo;
	
	/// @brief コンストラクタ
	public EmissionRemoteAttack(BattleMonster mons, int targetId) :
		base (mons, mons.m_tensionValue)
		
	{
		// Flight path: bullet to the target, then on impact either end, or wait _reflectWait calls
		// and either fly a reflected bullet back or apply an added reflect, then request release.
		_targetId = targetId;
		
		BattleMonster target = _mons.m_manager.getMonster(_targetId);

		// ダメージ位置をローカル座標に変換
		AsPoint hitPosOfs = new AsPoint(target.m_mcMons.globalToLocal(
						target.calcRandomDamageGlobalPos().v));
		
		// Goes through the virtual factory, so a subclass can swap the bullet effect type; the
		// effect is registered with the caster's effect manager right away.
		_bulletEff = _bulletEffectNew(_mons, target, hitPosOfs);
		_mons.m_effectManager.addEffect(_bulletEff);
		_targetNick = target.m_nick;
		
		_bulletInfo = null;
		
		// _phase is still 0 here, so the change is accepted; ATTACK has no entry action and only
		// starts the per-call bullet check.
		_changePhase(_PHASE_ATTACK);
	}
	/// @brief リリース
	public override void release() {
		// Frees any bullet still in flight when the emission is torn down early; after a normal
		// hit the field is already null and this does nothing.
		_releaseBulletEff();
		
		base.release();
	}
	/// @brief 制御
	public override void control() {
		// While paused no phase advances, including the reflect countdown, because each phase only
		// moves inside control().
		if (_bPause) {
			return;
		}
		
		switch (_phase) {
		case _PHASE_ATTACK:
			_controlAttack();
			break;

		case _PHASE_REFLECT_WAIT:
			_controlReflectWait();
			break;
		
		case _PHASE_REFLECT_REMOTE:
			_controlReflectRemote();
			break;
		}
	}

	/// @brief フェーズ変更
	protected void _changePhase(int phase) {
		// The new phase is stored before its entry action runs, so entry actions may call
		// _changePhase again: entering REFLECT_ADDITIONAL immediately chains into END within the
		// same call.
		if (_phase != phase) {
			_phase = phase;
			switch (_phase) {
			case _PHASE_REFLECT_REMOTE:	_changeReflectRemote(); break;
			case _PHASE_REFLECT_ADDITIONAL: _changeReflectAdditional(); break;
			case _PHASE_END:			_changeEnd(); break;
			}
		}
	}

	/// @brief 攻撃
	protected void _controlAttack() {
		// Nothing happens until the bullet effect reports its movement finished; only then is the
		// hit resolved.
		if (_bulletEff.m_bMoveEnd) {
			_animFrame = 0;
			_hitAction();
		}
	}
	/// @brief ダメージ計算
	protected virtual HitAttackResult _hitAttackToTarget(BattleMonster targetMons) {
		// Virtual so subclasses can change how the hit is computed; this version passes the
		// emission's tension with fixed remaining arguments.
		return _mons.hitAttackToTarget(targetMons, _tension,
			false,
			0,
			1, 1.0f, null, 0);
	}

	/// @brief ヒットアクション
	protected virtual void _hitAction() {
		// 命中情報
		BattleMonster target = _mons.m_manager.getMonster(_targetId);
		// The target is looked up again by id at impact rather than reusing the monster fetched in
		// the constructor.
		_hitAttackRet = _hitAttackToTarget(target);
		
		// 反映待ちフレーム
		_reflectWait = _hitAttackRet.m_frame;
		
		// 反射
		if (_hitAttackRet.m_result == 1) {
			// Result 1 is a reflect: the bullet is removed with no hit effect and the reflected
			// shot waits m_frame control calls before launching.
			_releaseBulletEff();
			_changePhase(_PHASE_REFLECT_WAIT);
		}
		// 命中成功 or 追加反射
		else
		{
			// The hit effect is created before the bullet is released so it can take the live
			// bullet's position, rotation and scale.
			_createHitEffect();
			_releaseBulletEff();
			// Result 2 hits the target and also triggers an added reflect after the wait; any
			// other result ends the emission here.
			if (_hitAttackRet.m_result == 2) {
				_changePhase(_PHASE_REFLECT_WAIT);
			}
			else {
				_changePhase(_PHASE_END);
			}
		}
	}
	
	/// @brief リフレクトウェイト
	protected void _controlReflectWait() {
		// Same countdown as the hit delay: with _reflectWait 2 the branch runs on the second call.
		// The bullet was already released in _hitAction, so the release here has no effect.
		if ((-- _reflectWait) <= 0) {
			_releaseBulletEff();
			// 命中結果が追加反射なら
			if (_hitAttackRet.m_result == 2) {
				_changePhase(_PHASE_REFLECT_ADDITIONAL);
			}
			else {
				_changePhase(_PHASE_REFLECT_REMOTE);
			}
		}
	}
	
	/// @brief リフレクト遠隔変更
	protected void _changeReflectRemote() {
		// The return bullet starts at a random damage point on the caster, converted into the
		// caster's local coordinates, and is built directly with true as the last argument instead
		// of through _bulletEffectNew.
		BattleMonster target = _mons.m_manager.getMonster(_targetId);
		
		// ダメージ位置をローカル座標に変換
		AsPoint hitPosOfs = new AsPoint(_mons.m_mcMons.globalToLocal(
						_mons.calcRandomDamageGlobalPos().v));
		_bulletEff = new EffectRemote(_mons, target, hitPosOfs, true);

		_mons.m_effectManager.addEffect(_bulletEff);
	}
	
	/// @brief リフレクト遠隔制御
	protected void _controlReflectRemote() {
		// When the returning bullet lands, the reflect damage is applied to the caster using the
		// original target's nickname and id.
		if (_bulletEff.m_bMoveEnd) {
			_animFrame = 0;
			_createHitEffect();
			_releaseBulletEff();
			// リフレクトヒット
			_mons.hitAttackReflect(_targetNick, _targetId, _tension);
			_changePhase(_PHASE_END);
		}
	}
	
	/// @brief リフレクト付加状態変更
	protected void _changeReflectAdditional() {
		// Uses the target id stored in the hit result, not _targetId, then ends in the same call.
		BattleMonster target = _mons.m_manager.getMonster(_hitAttackRet.m_targetId);
		_mons.hitAttackAdditionalReflect(target, _hitAttackRet.m_aCondition);
		_changePhase(_PHASE_END);
	}
	
	/// @brief 終了変更
	protected void _changeEnd() {
		// END only raises the release flag; the owner is responsible for calling release().
		_bRequestRelease = true;
	}
	
	/// @brief バレットエフェクト解放
	protected void _releaseBulletEff() {
		// Snapshots the bullet's transform before releasing it so _createHitEffect can still place
		// an effect afterwards; a second call finds the field null and does nothing.
		if (_bulletEff != null) {
			_bulletInfo = new BulletEffectInfo(
				_bulletEff.m_bulletGlobalPos,
				_bulletEff.m_bulletRotation,
				_bulletEff.m_bulletScale);
			_mons.m_effectManager.releaseEffect(_bulletEff);
			_bulletEff = null;
		}
	}
	
	/// @brief ヒットエフェクト生成
	protected void _createHitEffect() {
		BattleMonster target = _mons.m_manager.getMonster(_targetId);
		// The live bullet is used when present, otherwise the saved info. If neither saved info
		// nor a live bullet exists, this throws.
		AsPoint pos = _bulletEff == null ?
			_bulletInfo.m_pos :
			_bulletEff.m_bulletGlobalPos;
		float rotation = _bulletEff == null ?
			_bulletInfo.m_rotation :
			_bulletEff.m_bulletRotation;
		AsPoint scale = _bulletEff == null ?
			_bulletInfo.m_scale :
			_bulletEff.m_bulletScale;
		
		var hitEffect = new EffectRemoteHit(_mons, target,
			pos, rotation, scale);
		// The hit effect goes to the battle-wide effect manager held in m_battleParam, not to the
		// caster's own manager as the bullets do.
		_mons.m_manager.m_battleParam.m_effectManager.addEffect(hitEffect);
	}
	
	/// @brief 遠隔エフェクト生成
	protected virtual EffectRemote _bulletEffectNew(BattleMonster fromMons,
												  BattleMonster targetMons,
		AsPoint hitPosOfs)
	{
		// Default bullet factory; false as the last argument distinguishes the outgoing bullet
		// from the reflected one built in _changeReflectRemote.
		return new EffectRemote(fromMons, targetMons, hitPosOfs, false);
	}
	
	/// @brief バレットエフェクト情報
	private class BulletEffectInfo
	{
		public AsPoint m_pos;		///< 位置
		public float m_rotation;	///< 回転値
		public AsPoint m_scale;		///< 拡大率
		
		public BulletEffectInfo(AsPoint pos, float rotation, AsPoint scale) {
			m_pos = pos;
			m_rotation = rotation;
			m_scale = scale;
		}
	}
}

/// @brief スキル発射制御
/// @details スキルの発射制御
public class EmissionSkill : Emission
{
	/// @brief ヒットエフェクト開始待ちカウント
	protected const int HIT_EFFECT_WAIT = 7;
	
	/// @brief 対象スキルパラメータ
	protected SkillBase _skill;
	/// @brief 対象モンスターID
	protected int _targetId;
	/// @brief 対象座標
	protected AsPoint _targetPos;
	/// @brief ヒット回数
	protected int _hitCount;
	/// @brief ヒット済みカウント
	protected int _hitNum;
	/// @brief ヒット座標補正
	protected AsPoint _hitPosOfs;
	/// @brief 反射対象リスト
	protected System.Collections.ArrayList _aReflect;
	/// @brief 反射追加リスト（EmissionSKillCoreからコピーした変数参照）
	protected System.Collections.ArrayList _aReflectAdd;
	
	/// @brief 対象モンスター発射コア
	protected EmissionSKillCore _core;
	
	/// <summary>
	/// Shared base for skill emissions: it owns an EmissionSKillCore that resolves each hit and
	/// reflect, and subclasses drive the phases and override _endHit and _endReflect to sequence
	/// them.
	/// </summary>
	public EmissionSkill(BattleMonster mons, int tension, SkillBase skill,
		int targetId, AsPoint targetPos, System.Collections.ArrayList aTarget) :
		base (mons, tension)

	{
		_skill = skill;
		_targetId = targetId;
		_targetPos = targetPos;
		
		_hitCount = 0;
		_hitNum = 0;
		_aReflect = new System.Collections.ArrayList();
		_aReflectAdd = new System.Collections.ArrayList();
		
		// Created last because the factory reads the instance fields rather than its parameters,
		// so they must already be set.
		_core =_createEmissionSKillCore(_mons, _tension, _skill, _targetId, _targetPos, aTarget);
	}

	/// @brief リリース
	public override void release() {
		// If the emission is torn down before it finished on its own, listeners still receive the
		// hit end and a pre-hit cancel; these are dispatched before the base release runs.
		if (!m_bRequestRelease) {
			dispatchEvent(new BattleEvent("BATEVENT_SKILL_HIT_END", null, null));
			dispatchEvent(new BattleEvent("BATEVENT_SKILL_PRE_HIT_CANCEL", null, null));
		}
		
		base.release();
	}
	
	/// @brief 発射制御コア生成
	protected virtual EmissionSKillCore _createEmissionSKillCore(
		BattleMonster mons, int tension, SkillBase skill,
		int targetId, AsPoint targetPos, System.Collections.ArrayList aTarget)
	{
		// Assigns _core itself as well as returning it; the constructor then stores the same
		// object again.
		return _core =new EmissionSKillCore(
			_mons, _tension, _skill, _targetId, _targetPos, aTarget);
	}
	/// @brief ヒットエフェクト追加
	protected virtual void _addHitEffect(EffectSkillHit eff) {
		eff.m_pauseCount = 0;
	}

	//------------------------------
	// ヒットコア
	//------------------------------
	/// @brief ヒット変更
	protected void _changeHit() {
		// hitInit returns false when no valid targets remain; the cancel event is sent and
		// _endHit(true) forces the hit sequence to stop instead of advancing.
		if (_core.hitInit(_hitNum, _hitPosOfs)) {
			dispatchEvent(new BattleEvent("BATEVENT_SKILL_PRE_HIT", null, null));
		}
		else {
			// ヒットキャンセル
			dispatchEvent(new BattleEvent("BATEVENT_SKILL_PRE_HIT_CANCEL", null, null));
			// 対象無しによる強制終了
			_endHit(true);
		}
	}
	/// @brief ヒット制御
	protected void _controlHit() {
		// The core reports completion only when every pending hit has fired and its reflect timers
		// have run out.
		if (_core.conrtolHit()) {
			// The reflect lists are copied after the hit finishes.
			_aReflect = _core.m_aReflect;
			_aReflectAdd = _core.m_aReflectAdd;
			_endHit(false);
		}
	}

	/// @brief ヒットチェック
	protected HitResultInfo _checkHit(BattleMonster target, bool bSimulation, bool bReflect) {
		// Calls the skill directly, so unlike EmissionSKillCore.checkHit it never removes
		// condition 32 from the target.
		return _skill.checkHit(target, bSimulation, bReflect, null);
	}
	/// @brief ヒットエフェクトモンスター取得
	protected virtual BattleMonster _getHitEffectMons(BattleMonster targetMons) {
		return targetMons;
	}
	/// @brief ヒットエフェクトフリップＸ取得
	protected bool _getHitEffectFlipX(BattleMonster targetMons) {
		return _mons.m_mcMons.m_bFlipX;
	}
	
	/// @brief ヒット終了
	protected virtual void _endHit(bool end = false) {}

	//------------------------------
	// 反射コア
	//------------------------------
	/// @brief 反射変更
	protected void _changeReflect() {
		// Core reflect setup first applies any added reflects, then queues the reflected hits
		// against the caster.
		_core.reflectInit(_hitPosOfs);
	}
	/// @brief 反射制御
	protected void _controlReflect() {
		// When the core has resolved every queued reflected hit, the subclass's _endReflect
		// decides what follows.
		if (_core.controlReflect()) {
			_endReflect();
		}
	}
	
	/// @brief 反射終了
	protected virtual void _endReflect() {}
}

// 発射制御コア
public class EmissionSKillCore
{
	/// @brief リフレクトインターバル
	protected const int REFLECT_INTERVAL = 3;
	
	/// @brief 対象モンスター
	protected BattleMonster _mons;
	/// @brief 緊張値
	protected int _tension;
	/// @brief 対象スキルパラメータ
	protected SkillBase _skill;
	/// @brief 対象のモンスターＩＤ
	protected int _targetId;
	/// @brief 対象の座標
	protected AsPoint _targetPos;
	/// @brief ターゲット数
	protected int _targetNum;
	/// @brief ヒット数
	protected int _hitCount;
	/// @brief ヒット済み数
	protected int _numHit;
	/// @brief 対象リスト
	protected System.Collections.ArrayList _aTargetList;
	/// @brief ヒット情報の格納変数
	protected System.Collections.ArrayList _aHitInfo;
	/// @brief ヒットアニメーションフレーム
	protected int _hitAnimFrame;

	/// @brief 反射（ヒットをした結果が反射になった場合格納する場所）
	protected System.Collections.ArrayList _aReflect;
	/// @brief 反射アニメーションフレーム
	protected int _reflectAnimFrame;

	/// @brief 反射追加（ヒットをした結果が反射追加になった場合に格納する場所）
	protected System.Collections.ArrayList _aReflectAdd;
	/// @brief 反射追加アニメーションフレーム
	protected int _reflectAddAnimFrame;
	
	/// @brief 応援演出開始フラグ
	protected bool _bStartAcceptEvaluate;
	
	/// @brief ヒット命中フラグ
	protected bool _bHitSuccess;

	/// <summary>
	/// Holds per-skill hit state for one emission: pending hits, reflecting target ids and their
	/// animation timers, advanced one call at a time by conrtolHit and controlReflect.
	/// </summary>
	public EmissionSKillCore(
		BattleMonster mons, int tension, SkillBase skill,
		int targetId, AsPoint targetPos, System.Collections.ArrayList aTarget)
	{
		_mons = mons;
		_tension = tension;
		_skill = skill;
		_targetId = targetId;
		_targetPos = targetPos;
		_targetNum = 0;
		_hitCount = 0;
		_numHit = 0;

		// The list is stored as given; getTargetList filters it fresh each time it is called.
		_aTargetList = aTarget;
		// ヒット情報
		_hitReset();
		
		_bStartAcceptEvaluate = false;
		_bHitSuccess = false;
	}

	/// @brief 反射リスト取得
	public System.Collections.ArrayList m_aReflect { get { return _aReflect; } }
	/// @brief リフレクト付加リスト取得
	public System.Collections.ArrayList m_aReflectAdd { get { return _aReflectAdd; } }
	/// @brief ヒット命中フラグ取得
	public bool m_bHitSuccess { get { return _bHitSuccess; } }
	
	/// @brief ヒット対象取得
	public virtual System.Collections.ArrayList getTargetList(int hitNum) {
		// hitNum is not used here; every call filters the skill's hit targets the same way.
		System.Collections.ArrayList aRet = new System.Collections.ArrayList();
		// ヒット対象を取得
		var hitTargets = _skill.getHitTargets(_aTargetList);
		
		// 対象リストを整理
		foreach (BattleMonster ms in hitTargets) {
			// Parsed as alive OR (revivable AND dead): living monsters always pass, dead ones only
			// when the skill's bound allows reviving.
			if (ms.m_bAlive || _skill.isBoundRivivable() && !ms.m_bAlive) {
				aRet.Add(ms);
			}
		}
		return aRet;
	}
	
	/// @brief ヒット回数算出
	public virtual int calcHitCount() {
		// The count is also kept in _hitCount because hitInit uses _hitCount minus the hit index
		// to compute each hit's frame.
		_hitCount = _skill.getHitCount(true);
		return _hitCount;
	}
	
	/// <summary>
	/// Gives every list a non-null empty value before the first hit so later Count checks and Adds
	/// work.
	/// </summary>
	protected void _hitReset() {
		_aHitInfo = new System.Collections.ArrayList();
		_aReflect = new System.Collections.ArrayList();
		_aReflectAdd = new System.Collections.ArrayList();
		_hitAnimFrame = 0;
		_reflectAnimFrame = 0;
		_reflectAddAnimFrame = 0;
	}
	
	/// @brief ヒット初期化
	public virtual bool hitInit(int hitNum, AsPoint hitPosOfs) {
		// Each hit starts from an empty pending list. Reflect lists gather across all hits.
		_aHitInfo = new System.Collections.ArrayList();
		_hitAnimFrame = 0;
		_reflectAnimFrame = 0;
		_reflectAddAnimFrame = 0;
		
		// Running offset that staggers reflecting targets by REFLECT_INTERVAL each: the first gets
		// 0, the second 3, the third 6.
		int waitFrame = 0;
		System.Collections.ArrayList aTarget = getTargetList(hitNum);
		// ターゲット数
		if (aTarget.Count == 0) {
			// No surviving targets: nothing is queued and the caller treats this as a cancelled
			// hit.
			return false;
		}
		_targetNum = aTarget.Count;
		foreach (BattleMonster targetMons in aTarget) {
			// ヒット情報追加
			HitInfo hitInfo = new HitInfo();
			hitInfo.monsId = _mons.m_uniqId;
			hitInfo.targetId = targetMons.m_uniqId;

			#region ヒットエフェクト
            BattleMonster effectMons = _getHitEffectMons(targetMons);
			bool hitEffectFlipX = _getHitEffectFlipX(targetMons);
			
            EffectSkillHit eff = new EffectSkillHit(effectMons, _skill, hitEffectFlipX, hitPosOfs, false);
            // The frame depends on how many hits remain: on a 3-hit skill the first hit passes 3
            // and the last passes 1.
            hitInfo.frame = _skill.getHitFrame(eff.m_damageFrame, _hitCount-hitNum);
			
            // Only negative frames are raised to 1; a frame of 0 stays 0 and fires on the first
            // conrtolHit call.
            if (hitInfo.frame < 0) { hitInfo.frame = 1; }
			#endregion

			// 表示するエフェクトがあるかどうか
			bool bDispEffect = false;
	
			// 実際のヒットチェック
			HitResultInfo hitRet = checkHit(targetMons, false, false);
			// Result codes used below: 2 is a reflect, 0 is a hit, 5 queues nothing, and every
			// other value is a miss.
			hitInfo.hitType = hitRet.m_hitCheckResult;

			// 攻撃防御チェック
			targetMons.doCheckHit(_mons, _skill.m_skillParam);
			
			// 反射
			if (hitRet.m_hitCheckResult == 2) {
				// A reflecting target gets no pending hit; its id is kept for reflectInit and its
				// effect is released, since bDispEffect stays false.
				_aReflect.Add(targetMons.m_uniqId);
				// Only the last reflecting target's end frame survives, and it includes its
				// stagger offset, so conrtolHit waits for the latest reflect animation.
				_reflectAnimFrame = targetMons.reflectEffect(_mons,
					HitInfoHelper.getInstance().checkReflectEffect(hitRet)) + waitFrame;
				waitFrame += REFLECT_INTERVAL;
			}
			// 命中
			else if (hitRet.m_hitCheckResult == 0) {
				// Only hits and misses enter _aHitInfo; they are resolved later in conrtolHit once
				// their frame is reached.
				hitInfo.bHit = true;
				_aHitInfo.Add(hitInfo);
				bDispEffect = true;
			}
			else if (hitRet.m_hitCheckResult != 5) {
				// MISS
				hitInfo.bHit = false;
				_aHitInfo.Add(hitInfo);
				
				// A miss shows the hit effect only when the skill's m_hitEffectType is 1;
				// otherwise the effect is released unused.
				bDispEffect = _skill.m_skillParam.m_hitEffectType == 1;
			}
			
			// エフェクト表示
			if (bDispEffect) {
				// Each effect is built before the check because its m_damageFrame feeds the hit
				// frame, so every target whose effect is not shown must release it.
				_dispHitEffect(_mons, eff, effectMons, _skill,
					hitRet.bDispPlusWeakEffect(),
					_skill.getCritical()
					);
            }
			else {
				eff.release();
			}
        }
		// Called once per hit wave after all targets are processed, not once per target.
		_mons.doSkillHit(_skill.m_skillParam);
	
		// ヒットアニメーション開始
		_hitAnimFrame = 1;
		
		return true;
	}
	
	/// ヒットエフェクト表示
	protected virtual void _dispHitEffect(BattleMonster fromMons, EffectSkillHit eff,
		BattleMonster hitMons, SkillBase skill, bool bWeekHit, bool bCritical)
	{
		// The effect goes to the manager of the monster chosen by _getHitEffectMons, which for
		// orbit 2 is the caster.
		hitMons.m_effectManager.addEffect(eff);
		_addHitEffect(eff);
		// 攻撃命中SE
		if (skill.m_skillParam.m_seHit != -1) {
			AsSoundManager.getInstance().playSe(skill.m_skillParam.m_seHit, 1.0f, 2, 0);
		}
		if (bWeekHit) {
			hitMons.setEffectWeek();
		}
		if (bCritical) {
			hitMons.setEffectMagicCritical();
		}
	}
	
	/// ヒットエフェクト対象取得
	protected BattleMonster _getHitEffectMons(BattleMonster targetMons) {
		// Orbit 2 skills show the hit effect on the caster instead of on the target.
		if (_skill.m_skillParam.m_orbit == 2) {	// 吸収
			return _mons;
		}
		return targetMons;
	}
	
	/// ヒットエフェクトフリップＸ取得
	protected bool _getHitEffectFlipX(BattleMonster targetMons) {
		return _mons.m_mcMons.m_bFlipX;
	}
	
	/// ヒットエフェクト追加
	protected virtual void _addHitEffect(EffectSkillHit eff) {
		eff.m_pauseCount = 0;
	}
	
	/// @brief ヒットチェック
	public virtual HitResultInfo checkHit(BattleMonster target,
		bool bSimulation, bool bReflect)
	{
		// Shared by hit and reflect paths; in reflectInit the target is the caster, so condition
		// 32 may be removed from the caster.
		var hitRet = _skill.checkHit(
			target, bSimulation, bReflect, null
		);
		// 該当状態が付与されていれば解除する
		if (hitRet.m_aTargetCondition.IndexOf(32) >= 0) {
			// The condition is removed as soon as it is found in the result's target condition
			// list, before the hit is applied.
			target.removeCondition(32);
		}
		return hitRet;
	}
	
	/// @brief ヒット制御
	public virtual bool conrtolHit() {
		// The hit timer counts up while both reflect timers count down by the same progress each
		// call.
		_hitAnimFrame += ASutil.GetProgressFrame();
		_reflectAnimFrame -= ASutil.GetProgressFrame();
		_reflectAddAnimFrame -= ASutil.GetProgressFrame();
		
		// Entries not yet due are carried into a new list, so each HitInfo fires exactly once.
		System.Collections.ArrayList aNext = new System.Collections.ArrayList();
		foreach (HitInfo hitInfo in _aHitInfo) {
			if (_hitAnimFrame >= hitInfo.frame) {
				var target = _mons.m_manager.getMonster(hitInfo.targetId);
				// _bHitSuccess is set for every entry that fires, hit or miss, which later makes
				// the end wait last 7 calls.
				if (hitInfo.bHit) {
					// _numHit counts across all waves of this core and is passed to the skill as
					// the hit number.
					++_numHit;
					// The damage motion flag is on only while _hit runs, so only this hit can
					// start the damage animation.
					target.setNextMotionDamageAnimeEnable(true);
					SkillHitResult result = _hit(
						target, _targetNum, -1, _numHit
					);
					target.setNextMotionDamageAnimeEnable(false);

					// The praise evaluation starts at most once per core, on the first hit with a
					// praise value that leaves the target dead.
					if (result.m_praise != -1 && !_bStartAcceptEvaluate && target.m_profMons.m_bDead) {
						_bStartAcceptEvaluate = true;
						_mons.startAcceptEvaluate(24);
					}
					// An added reflect also sets a timer that conrtolHit must wait out,
					// overwriting any earlier value.
					if (result.m_bReflectAdd) {
						_aReflectAdd.Add(target.m_uniqId);
						_reflectAddAnimFrame = target.reflectEffect(_mons, 0);
					}
				}
				else {
					// 吸収スキルのミス
					if (_skill.m_skillParam.m_orbit == 2) {
						// Misses are routed by skill kind: orbit 2 reports through the caster,
						// category 3 reports a failed revive, and the rest report an ordinary miss
						// flagged by hitType 4.
						_mons.absorbMiss(target, true);
					}
					// 蘇生スキルのミス
					else if (_skill.m_skillParam.m_category == 3) {
						target.reviveMiss();
					}
					else {
						target.attackedMiss(_mons, false,
							_skill.m_skillParam.m_hierarchy, hitInfo.hitType == 4);
					}
				}
				// 命中成功
				_bHitSuccess = true;
			}
			else {
				aNext.Add(hitInfo);
			}
		}
		_aHitInfo = aNext;
		
		// 終了チェック
		if (_aHitInfo.Count == 0 && _reflectAnimFrame <= 0 && _reflectAddAnimFrame <= 0) {
			// Example: pending frames 2 and 5 at one progress frame per call fire on the first and
			// fourth calls, but the core still waits until both reflect timers reach 0.
			return true;
		}
		return false;
	}
	
	/// @brief 対象か
	protected virtual bool _isTargettable(BattleMonster targetMons) {
		return _skill.isTargettable(targetMons);
	}

	/// @brief ヒット
	protected virtual SkillHitResult _hit(BattleMonster target, int targetNum, int refMonsId,
		int numHit
	)
	{
		return _skill.hit(target, _tension, targetNum, refMonsId, numHit
		);
	}
	
	/// @brief 反射初期化
	public virtual void reflectInit(AsPoint hitPosOfs) {
		// 反射付加
		_reflectAdd();

		// ヒット情報
		_aHitInfo = new System.Collections.ArrayList();
		// Each displayed reflected hit is delayed 3 frames more than the previous one.
		int waitFrame = 0;
		// One entry per reflecting target, with source and target swapped so the caster receives
		// the hit.
		foreach (int id in _aReflect) {
			var targetMons = _mons.m_manager.getMonster(id);
			// ヒット情報追加
			HitInfo hitInfo = new HitInfo();
			hitInfo.monsId = targetMons.m_uniqId;
			hitInfo.targetId = _mons.m_uniqId;
			
			bool bDispEffect = false;
			// One check is made against the caster per reflecting target; a result of 5 queues
			// nothing.
			var hitRet = checkHit(_mons, false, /*reflect*/ true);
			hitInfo.hitType = hitRet.m_hitCheckResult;
				
			// 命中
			if (hitRet.m_hitCheckResult == 0) {
				hitInfo.bHit = true;
				bDispEffect = true;
			}
			// ミス
			else if (hitRet.m_hitCheckResult != 5) {
				hitInfo.bHit = false;
				bDispEffect = true;
			}
			
			#region ヒットエフェクト設定
			// m_reflect 0 plays an action effect from the reflecting monster toward the caster;
			// any other value plays the skill's hit effect on the caster, flipped to face the
			// reflector.
			EffectFbg eff = null;
			EffectSkillActionOne effectAction = null;
			EffectSkillHit effectHit = null;
			// 反射演出種別が0の場合はアクションエフェクト
			if (_skill.m_skillParam.m_reflect == 0) {
				effectAction = new EffectSkillActionOne(targetMons, _skill.m_skillParam, _mons);
				eff = effectAction;
			}
			else {
				effectHit = new EffectSkillHit(_mons, _skill, targetMons.m_mcMons.m_bFlipX, hitPosOfs, false);
				eff = effectHit;
			}
			#endregion 
			
			if (bDispEffect) {
				_mons.m_effectManager.addEffect(eff);
				if (_skill.m_skillParam.m_seHit != -1) {
					AsSoundManager.getInstance().playSe(_skill.m_skillParam.m_seHit, 1.0f, 2, 0);
				}
				// Only displayed entries advance waitFrame, so skipped targets leave no gap in the
				// stagger.
				hitInfo.frame += waitFrame;
				waitFrame += REFLECT_INTERVAL;

				_aHitInfo.Add(hitInfo);
			}
			else {
				eff.release();
			}
		}
		
		// Restarts the timer so queued frames are compared against the reflect wave.
		_hitAnimFrame = 1;
		
		// 命中特性
		if (_aHitInfo.Count > 0) {
			// 命中特性を表示する。
			_mons.dispTraitResist(_skill.m_skillParam);
			// Trait results are shown only when at least one reflected hit or miss was queued.
			_mons.dispTraitResistTarget(_skill.m_skillParam);
		}
	}
	
	/// @brief 反射付加
	protected virtual void _reflectAdd() {
		// Only the list's count matters: each recorded added reflect applies the skill's
		// additional reflect to the caster once.
		for (int i = 0; i < _aReflectAdd.Count; ++ i) {
			_skill.additionalReflect(_mons);
		}
	}
	
	/// @brief 反射制御
	public virtual bool controlReflect() {
		// Reflect timers are not advanced here; completion depends only on the pending list.
		_hitAnimFrame += ASutil.GetProgressFrame();
		
		System.Collections.ArrayList aNext = new System.Collections.ArrayList();
		foreach (HitInfo hitInfo in _aHitInfo) {
			if (_hitAnimFrame >= hitInfo.frame) {
				if (hitInfo.bHit) {
					// The caster takes the hit as a single target, with the reflecting monster's
					// id passed as the reference.
					_hit(_mons, 1, hitInfo.monsId, 1);
				}
				else {
					// A reflected miss is reported on the caster with the caster also as the
					// attacker.
					_mons.attackedMiss(_mons, false,
						_skill.m_skillParam.m_hierarchy,
                        hitInfo.hitType == 4
						);
				}
			}
			else {
				aNext.Add(hitInfo);
			}
		}
		_aHitInfo = aNext;
		
		// 終了チェック
		if (_aHitInfo.Count == 0) {
			// If reflectInit queued nothing, this returns true on the first call.
			return true;
		}
		return false;
	}
}


// 発射制御（アクション）
public class EmissionSkillAction : EmissionSkill
{
	/// @brief フェーズ
	protected const int _PHASE_NONE = 0;
	/// <summary>
	/// Flow: ACTION plays the action effect, HIT runs one or more waves, REFLECT runs only when
	/// something reflected, then ENDWAIT requests release.
	/// </summary>
	protected const int _PHASE_ACTION = 1;
	protected const int _PHASE_HIT = 2;
	protected const int _PHASE_REFLECT = 3;
	protected const int _PHASE_ENDWAIT = 4;
	
	/// @brief フェーズ
	protected int _phase;
	
	/// @brief アニメーションフレーム
	protected int _animFrame;
	
	/// @brief アクションヒットフレーム
	protected int _actionHitFrame;
	
	/// @brief コンストラクタ
	public EmissionSkillAction(BattleMonster mons, int tension, SkillBase skill,
		int targetId, AsPoint targetPos, System.Collections.ArrayList aTarget) :
		
		base (mons, tension, skill, targetId, targetPos, aTarget)

	{
		// Runs _changeAction during construction, after the base constructor has created the core
		// it uses.
		_setPhase(_PHASE_ACTION);
	}
	/// @brief リリース（解放）
	public override void release() {
		
		base.release();
	}
	
	/// @brief 制御（コントロール）
	public override void control() {
		if (_bPause) {
			return;
		}
		
		// NONE is not handled, so control does nothing after the end wait completes.
		switch (_phase) {
		case _PHASE_ACTION:
			_controlAction();
			break;
		
		case _PHASE_HIT:
			_controlHit();
			break;
		
		case _PHASE_REFLECT:
			_controlReflect();
			break;
		
		case _PHASE_ENDWAIT:
			_controlEndWait();
			break;
		}
	}
	/// @brief フェーズ設定する内容
	protected void _setPhase(int phase) {
		// Same-phase calls are ignored, which is why _endHit calls _changeHit directly for later
		// waves instead of going through _setPhase.
		if (_phase != phase) {
			_phase = phase;
			switch (_phase) {
			case _PHASE_ACTION:
				_changeAction();
				break;
			
			case _PHASE_HIT:
				_changeHit();
				break;
			
			case _PHASE_REFLECT:
				_changeReflect();
				break;
			
			case _PHASE_ENDWAIT:
				_changeEndWait();
				break;
			}
		}
	}

	//------------------------------
	// アクションフェーズ
	//------------------------------
	/// @brief アクション変更
	protected void _changeAction() {
		// -1 marks no hit frame yet; the first effect created sets it.
		_actionHitFrame = -1;
		var target = _mons.m_manager.getMonster(_targetId);
		EffectSkillAction effect = null;
        AsPoint p;
		
		if (_skill.m_skillParam.m_effAction == 1) {	//「複数アクション」
	        // Multi-action plays one effect per filtered target; only the first effect's hit frame
	        // is used.
	        System.Collections.ArrayList aTarget = _core.getTargetList(_hitNum);

	        foreach (BattleMonster targetMons in aTarget) {
				effect = new EffectSkillActionOne(_mons, _skill.m_skillParam, targetMons);
				_mons.m_effectManager.addEffect(effect);

				if (_actionHitFrame < 0) {
					// ヒットフレーム更新
					_actionHitFrame = effect.m_hitFrame;
				}
	        }
		}
		else {
			// Bound values not listed here, like 12, create no action effect.
			switch (_skill.m_skillParam.m_bound) {
			// 単体アクション
			case 0:
			case 2:
			case 7:
			case 8:
			case 9:
				// Bound 7 aims the action at the caster; the effect is still skipped if the skill
				// cannot target that monster.
				if (_skill.m_skillParam.m_bound == 7) {
					target = _mons;
				}
				if (_skill.isTargettable(target)) {
					effect = new EffectSkillActionOne(_mons, _skill.m_skillParam, target);
				}
				break;
			
			case 5:
                effect = new EffectSkillActionCircle(_mons, _skill.m_skillParam, _targetPos);
				break;
				
			case 15:
                effect = new EffectSkillActionSlash(_mons, _skill.m_skillParam, _targetPos);
				break;
			
			case 16:
                effect = new EffectSkillActionLine(_mons, _skill.m_skillParam, _targetPos);
				break;
			
			case 6:
                // The circle is centred on the caster's original position converted into layer
                // coordinates.
                p = _mons.globalToLayer(_mons.m_orgGlobalPos);
				effect = new EffectSkillActionCircle(_mons, _skill.m_skillParam, p);
				break;
			
			// 全体アクション
			case 1:
			case 3:
			case 11:
			case 13:
			case 14:
				// Skill id 259 replaces the whole-field effect with a circle centred on the
				// caster.
				if (_skill.m_id == 259) {
					p = _mons.globalToLayer(_mons.m_orgGlobalPos);
					effect = new EffectSkillActionCircle(_mons, _skill.m_skillParam, p);
				}
				else {
					effect = new EffectSkillActionAll(_mons, _skill.m_skillParam);
				}
                break;
			
			case 4:
				effect = new EffectSkillActionRadiation(_mons, _skill.m_skillParam);
				break;
			
			// アクション無し
			case 12:
				break;
			}
			
			// Only one effect is added in this branch, and its hit frame decides when the first
			// hit wave starts.
			if (effect != null) {
				_mons.m_effectManager.addEffect(effect);
				
				// アクションヒットフレーム
				_actionHitFrame = effect.m_hitFrame;
			}
		}

		// アクションSE
		if (_skill.m_skillParam.m_seAction != -1) {
			AsSoundManager.getInstance().playSe(_skill.m_skillParam.m_seAction, 1.0f, 2, 0);
		}
		
		// With no action effect the frame becomes 1, so the hit phase starts on the first control
		// call since _animFrame starts at 1.
		if (_actionHitFrame < 0) {
			_actionHitFrame = 1;
		}
		_animFrame = 1;
	}
	
	/// @brief アクション制御
	protected void _controlAction() {
		// Unlike the end wait, this phase advances by the progress frame count rather than one per
		// call.
		_animFrame += ASutil.GetProgressFrame();
		if (_animFrame >= _actionHitFrame) {
			// ヒットフェーズへ
			_hitNum = 0;
			// Hit state is reset here so waves always start at index 0 with a freshly computed
			// count.
			_hitCount = _core.calcHitCount();
			_setPhase(_PHASE_HIT);
			
			return;
		}
	}
	
	/// @brief ヒット終了
	protected override void _endHit(bool end = false) {
		// The index is incremented even on a forced end. Example with a count of 3: after wave 0
		// it is 1 and the next wave starts; after wave 2 it is 3 and the sequence moves on. A
		// count of 0 still allows the one wave started on entering HIT.
		if (++_hitNum < _hitCount && !end) {
			// 次のヒットへ
			_changeHit();
		}
		else if (_aReflect.Count > 0 || _aReflectAdd.Count > 0) {
			// These lists are the ones last copied in _controlHit; if no wave finished normally
			// they are still the empty lists from the constructor.
			_setPhase(_PHASE_REFLECT);
		}
		else {
			_endReflect();
		}
	}
	/// @brief 反射終了
	protected override void _endReflect() {
		_setPhase(_PHASE_ENDWAIT);
	}
	//------------------------------
	// 終了待ち
	//------------------------------
	/// @brief 終了待ち変更
	protected void _changeEndWait() {
		// 7 matches HIT_EFFECT_WAIT in value and delays the end while hit effects play; with no
		// fired hit the end is immediate.
		_animFrame = _core.m_bHitSuccess? 7: 0;
	}
	/// @brief 終了待ち制御
	protected void _controlEndWait() {
		// Checked before decrementing: 7 ends on the eighth call and 0 ends on the first.
		if (_animFrame == 0) {
			dispatchEvent(new BattleEvent("BATEVENT_SKILL_HIT_END", null, null));
			
			_bRequestRelease = true;
			_setPhase(_PHASE_NONE);
		}
		// This also runs on the ending call, leaving -1; it is no longer read because phase NONE
		// stops further control work.
		-- _animFrame;
	}
}
