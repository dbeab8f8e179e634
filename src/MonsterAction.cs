using UnityEngine;
using System.Collections;
using pumpkin.events;

/// <summary>
/// アクション・共通クラス
/// </summary>
public class MonsterAction {

	/// <summary>
	/// モンスター
	/// </summary>
	protected		BattleMonster				_mons;
	/// <summary>
	/// 強制的にキューに入れるフラグ
	/// </summary>
	protected		bool						_bDirectQue;

	/// <summary>
	/// 死亡タイプ
	/// </summary>
	protected		int							_killType;

	protected 		bool						_bDispCancel;
	protected 		bool						_bDeadRocket;
	protected 		bool						_bDeadMsg;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MonsterAction(BattleMonster mons) {
		_mons = mons;
		_bDirectQue = false;
		_killType = 0;
		// Cancel stays allowed until an attack reaches its hit point.
		_bDispCancel = true;
		_bDeadRocket = false;
		_bDeadMsg = false;
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	virtual public void		release() {
		_mons = null;
	}
	
	/// <summary>
	/// 攻撃シミュレーション事前準備
	/// </summary>
	/// <returns></returns>
	virtual public void		refreshPreCalcInfo() {}

	/// <summary>
	/// 制御
	/// </summary>
	/// <returns></returns>
	virtual public void		control() {}
	
	/// <summary>
	/// 終了処理
	/// </summary>
	/// <returns></returns>
	virtual public void		end() {
	}
	
	/// <summary>
	/// アクション終了を確認する
	/// </summary>
	/// <returns></returns>
	virtual public bool		m_bEnd {
		// Actions without their own timing finish immediately.
		get { return true; }
	}
	
	/// <summary>
	/// 死亡タイプ
	/// </summary>
	public int				m_killType {
		set { _killType = value; }
		get { return _killType; }
	}

	/// <summary>
	/// 最後のキャンセル受付のフラグ
	/// </summary>
	public bool				m_bDispCancel{
		get { return _bDispCancel;}
	}

	/// <summary>
	/// 死亡ロケットフラグ
	/// </summary>
	public bool				m_bDeadRocket {
		set { _bDeadRocket = value; }
		get { return _bDeadRocket; }
	}

	/// <summary>
	/// 死亡メッセージフラグ
	/// </summary>
	public bool				m_bDeadMsg {
		set { _bDeadMsg = value; }
		get { return _bDeadMsg; }
	}


	/// <summary>
	/// キューの強制設定
	/// </summary>
	/// <returns></returns>
	virtual public void	setDirectQue() {
		_bDirectQue = true;
	}

	/// <summary>
	/// 特殊アクションか調べる
	/// </summary>
	/// <returns></returns>
	virtual public bool	isWaitType() {
		return false;
	}

	/// <summary>
	/// スロー再生の減少
	/// </summary>
	/// <returns></returns>
	virtual public void		decDelay() {
	}
}

/// <summary>
/// アクション・攻撃クラス
/// </summary>
public class MonsterAttack : MonsterAction {
	/// <summary>
	/// 対象キャラＩＤ
	/// </summary>
	protected		int			_targetId;
	/// <summary>
	/// モーション開始フラグ
	/// </summary>
	protected		bool		_bStartMotion;
	/// <summary>
	/// 攻撃終了フラグ
	/// </summary>
	protected		bool		_bEndAttack;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MonsterAttack(BattleMonster mons, int targetId) : base(mons) {
		_targetId = targetId;
		_bEndAttack = false;
		_bStartMotion = false;
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void		release() {
		// 継承元
		base.release();
	}
	
	/// <summary>
	/// アクション開始
	/// </summary>
	/// <returns></returns>
	virtual protected void	_startAction() {
		_bStartMotion = true;
		_mons.setMotion(_attackLabel, _mons.m_bResetAttackMotion, false);
		if(_mons.m_bTacticalSky == false)	_mons.addEffectMystify();
		// 攻撃サウンド再生
		int		se_no = (_mons.m_bDivPlayer == true) ? 22 : 23;
		AsSoundManager.getInstance().playSe(se_no, 1.0f);
		// 物理特効演出開始
		_mons.dispPhysicalAttackTraitName();
		// 攻撃の演出開始を通知する
		_mons.dispatchEvent(new BattleEvent("BATEVENT_EFFECT_ACTION_START", _mons));
	}

	/// <summary>
	/// 制御
	/// </summary>
	/// <returns></returns>
	override public void	control() {
		if(_bStartMotion == false) {
			// モーション開始
			_startAction();
		}
		else {
			// モーション中
			MCBattleMonster		work = _mons.m_mcMons;
			// ヒット時
			// 戦闘ユニィーで動きがおかしくならないようにbEndの条件でも発動するようにした
			if(_bEndAttack == false) {
				// The label check makes the hit fire even if the hit frame is skipped, so _attack
				// always runs at most once per action.
				if(work.m_currentFrame >= work.m_attakHitFrame || work.m_currentLabel == "_attack") {
					_bEndAttack = true;
					// 攻撃
					_attack();
					// キャンセル受付終了
					_bDispCancel = false;
				}
			}
		}
	}
	
	/// <summary>
	/// アクション終了
	/// </summary>
	/// <returns></returns>
	override public void	end() {
		// 攻撃の演出終了を通知する
		_mons.dispatchEvent(new BattleEvent("BATEVENT_EFFECT_ACTION_END", _mons));
	}
	
	/// <summary>
	/// アクション終了を確認
	/// </summary>
	/// <returns></returns>
	override public bool	m_bEnd {
		// Completion follows the motion clip rather than the hit flag.
		get { return _mons.m_mcMons.m_bEndMotion; }
	}
	
	/// <summary>
	/// アタックするラベルを決定する
	/// </summary>
	/// <returns></returns>
	virtual protected string	_attackLabel {
		get { return "attack"; }
	}

	/// <summary>
	/// 攻撃
	/// </summary>
	/// <returns></returns>
	virtual protected void	_attack() {
	}
}

/// <summary>
/// 逆恨み演出
/// </summary>
public class MonsterBadtemper : MonsterAction {
	/// <summary>
	/// The balloon lasts two seconds, while the action itself waits 150 frames.
	/// </summary>
	protected	static	readonly int		_MESSAGE_FRAME = ASutil.CalcSecondToFrame(2.0f);
	/// <summary>
	/// Message ids are picked uniformly, and the range's upper bound is Count-1, which implies
	/// getRange16 includes both ends.
	/// </summary>
	protected	static	ArrayList		_A_BADTEMPER_MSGID = new ArrayList(new int[]{473,474,475,476,477});
	protected	int							_frame;
	protected	EffectMonsMessage			_effMessage;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="mons">演出するキャラクタ</param>
	public MonsterBadtemper(BattleMonster mons) : base(mons) {
		// 逆恨みエフェクト
		_mons.m_effectManager.addEffect(new EffectBadtemper(_mons));
		// 吹き出し
		int		msgno = ZnRandom.globalInstance().getRange16(0, _A_BADTEMPER_MSGID.Count-1);
		string		msg = MessageManager.getInstance().getMessage(AScomp.toInt(_A_BADTEMPER_MSGID[msgno]));
		pumpkin.display.Sprite		parent = _mons.m_manager.m_battleParam.m_sprEffectFront;
		_effMessage = new EffectMonsMessage(_mons, parent, msg, 0.0f, _MESSAGE_FRAME);
		_mons.m_effectManager.addEffect(_effMessage);
		// 代わりのアクション
		_frame = 150;
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	override public void	release() {
		// 継承元
		base.release();
	}
	
	/// <summary>
	/// 制御
	/// </summary>
	/// <returns></returns>
	override public void	control() {
		// 情けない時間の計算
		if(_frame > 0) _frame -= ASutil.GetProgressFrame();
	}
	
	/// <summary>
	/// 終了
	/// </summary>
	/// <returns></returns>
	override public void	end() {
		// The balloon may already have closed itself, so it is only closed when it is still
		// registered.
		if(_effMessage != null && _mons.m_effectManager.isExist(_effMessage) == true) {
			_effMessage.close();
		}
	}
	
	/// <summary>
	/// 終了フラグ
	/// </summary>
	/// <returns></returns>
	override public bool	m_bEnd {
		// Progress frames can overshoot zero, which is why the check is <= rather than ==.
		get { return _frame <= 0; }
	}
}

/// <summary>
/// アクション・牛車・攻撃・カウンタークラス
/// </summary>
public class MonsterCarriageAttack : MonsterCloseAttack {
	/// <summary>
	/// 現在のフェーズ（何もなし）
	/// </summary>
	protected	const int		_PHASE_NONE			= 0;
	/// <summary>
	/// 現在のフェーズ（通常攻撃）
	/// </summary>
	protected	const int		_PHASE_ATTACK		= 1;
	/// <summary>
	///  現在のフェーズ（カウンター攻撃）
	/// </summary>
	protected	const int		_PHASE_COUNTER		= 2;

	/// <summary>
	/// 現在のフェーズ
	/// </summary>
	protected	int				_mode;
	/// <summary>
	/// 牛車情報
	/// </summary>
	private CreatureCarriage	_carriage;
	/// <summary>
	/// アクション終了フラグ
	/// </summary>
	private bool				_bEnd;

	/// <summary>
	/// 通信終了フラグ
	/// </summary>
	protected	bool		_bNetEnd;

	/// <summary>
	/// ウエイト
	/// </summary>
	protected	int			_wait;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MonsterCarriageAttack(BattleMonster mons, CreatureCarriage carriage) : base(mons, -1) {
		// ターゲットリストは関係ない
		_mons.setNoTargetMode(true);
		// Targeting is disabled and the base receives -1 as the target, because the carriage is
		// hit instead.
		_carriage = carriage;
		// 回転値を設定
		_setRotation(carriage.m_globalPos.clone());
		// 制御を行う
		_bEnd = false;
		_bNetEnd = false;
        _mode = _PHASE_ATTACK;
	}
	
	/// <summary>
	/// アクション終了か調べる
	/// </summary>
	/// <returns></returns>
    override public bool	m_bEnd {
		get { return _bEnd; }
	}
	
	/// <summary>
	/// 強制進行を許可
	/// </summary>
	/// <returns></returns>
	override public void		setDirectQue() {
		// Forcing the queue ends the action at once, whatever phase it is in.
		_bEnd = true;
		// 継承元
		base.setDirectQue();
	}

	/// <summary>
	/// 制御
	/// </summary>
	/// <returns></returns>
	override public void	control() {
		switch(_mode) {
		case _PHASE_NONE:
			// 通信の終了を待つ
			if(_bNetEnd == true) {
				_carriage.updateCounterIcon();
				// Once the network reply has arrived, the attacker dies and the counter icon is
				// refreshed.
				_mons.dieInAction(2, true);
				_bEnd = true;
			}
			break;
		// The attack phase has no case here and is driven entirely by base.control.
		case _PHASE_COUNTER:
			// カウンター
			_controlCounter();
			break;
        default:
            break;
		}
		// 継承元
		base.control();
	}

	/// <summary>
	/// ステップ
	/// </summary>
	/// <returns></returns>
    protected void  _step(int mode) {
		// Re-entering the current phase does nothing, so counter setup runs only once per entry.
		if(_mode != mode) {
			_mode = mode;
			switch(_mode) {
			case _PHASE_COUNTER:
				// カウンターの処理
				_stepCounter();
				break;
			}
		}
	}

	/// <summary>
	/// 攻撃
	/// </summary>
	/// <returns></returns>
	override protected void		_attack() {
		if(_carriage != null) {
			_carriage.addDamage(_mons, true);
		}
	}

	/// <summary>
	/// カウンタのステップ
	/// </summary>
	/// <returns></returns>
    protected void   _stepCounter() {
		// とくぎ攻撃はカウンタしない
		_bCombo = false;
		EffectCarriageCounter		eff = new EffectCarriageCounter(_carriage);
		_carriage.m_manager.m_effectManager.addEffect(eff);
		// The wait is measured from the counter effect's damage frame.
		_wait = eff.m_damageFrame;
		// 牛車にメッセージを表示させる
		_carriage.setDefenceCarriageMessage(_mons);
		// 効果音再生
		AsSoundManager.getInstance().playSe(223, 1.0f);
	}
	
	/// <summary>
	/// カウンタ演出も合わされて終了
	/// </summary>
	protected void  _controlCounter() {
		// 終了チェック
		_wait -= ASutil.GetProgressFrame();
		if(_wait <= 0) {
			// Phase 0 waits for the network reply before ending.
			_step(0);
		}
	}
	
	/// <summary>
	/// 牛車損傷度合い更新通信が戻ってくる
	/// </summary>
	protected void  _cbRecvUseItem(NetResult res) {
		InputManager.getInstance().inputEnable(true);
		// Input is enabled again before the flag is set; control ends the action on its next run.
		_bNetEnd = true;
	}
}
