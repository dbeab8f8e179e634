/*
 * Drives a home-screen monster sprite through a small state machine: waiting, sleeping, walking to
 * a chosen point, being dragged and dropped, walking back into range, and drifting along a
 * direction vector. On each update, control runs the handler for the current phase. _setPhase runs
 * the matching entry method, which seeds the _frame countdown and sets the motion. New phases are
 * drawn by _randomDecideAction, and the parent HomeMenuMain filters targets, tests ranges and
 * reports nearby monsters. After the phase logic, _controlAft applies a one-shot rebound push and
 * eases the position toward its limited value.
 */
using System.Collections.Generic;
using System.Collections;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.ui;
using pumpkin.tween;
using UnityEngine;

public class HomeMonsterIcon : MonsterIconProf {
	
	//! モンスターのスケール
	protected const float _MONSTER_SCALE = 1.3f;
	
	// フェイズステート
	protected const int _PHASE_NONE = 0;
	protected const int _PHASE_STAY = 1;
	protected const int _PHASE_SLEEP = 2;
	protected const int _PHASE_MOVE = 3;
	protected const int _PHASE_DROP = 4;
	protected const int _PHASE_MOVE2 = 5;
	protected const int _PHASE_MOD_POS = 6;
	
	//! 移動抽選する数
	private const int _RANDOM_MOVE_COUNT = 4;
	
	//============================================================
	// 変数.
	//============================================================
	
	protected int _phase;	//! フェイズステート
	/// <summary>
	/// Counts down the remaining frames in stay, sleep, move and move2, but counts up in the
	/// position-fix phase, where it paces the smoke effect.
	/// </summary>
	protected int _frame;	//! フレーム管理
	protected static int _MOVE_PER_1ST = 80;	//! 移動抽選 1st確率が優先
	protected static int _SLEEP_PER_1ST = 10;	//! 睡眠抽選 1st確率が優先
	protected static int _MOVE_PER_AFT_MOVE = 20;		// 前回が動作終了したときの移動時の再抽選
	protected static int _SLEEP_PER_AFT_STAY = 20;		// 待機後の睡眠確率.
	/// <summary>
	/// Target of the move phase and of the position-fix walk; _changeMove picks it, or callers set
	/// it through m_moveEndPos, whose setter clones so later edits to the caller's point do not
	/// shift the target.
	/// </summary>
	protected AsPoint _moveEndPos;	//! 移動終了位置
	/// <summary>
	/// Set when a sleep ends: the next stay is halved and cannot lead to sleep; any move start or
	/// drop clears it.
	/// </summary>
	protected bool _bEndSleep;	//! 睡眠後かどうか.
	
	//! 移動待機時間　四捨五入で切り捨てないように.
	protected static readonly int _STAY_FRAME_MIN = ASutil.Calc15FrameRateTo(30);
	protected static readonly int _STAY_FRAME_MAX = ASutil.Calc15FrameRateTo(90);
	//! 睡眠時間.
	protected static readonly int _SLEEP_FRAME_MIN = ASutil.Calc15FrameRateTo(15);
	protected static readonly int _SLEEP_FRAME_MAX = ASutil.Calc15FrameRateTo(150);
	//! 移動範囲　座標からプラスマイナスするイメージ.
	protected static float _MOVE_RANGE = 150.0f;
	//! 移動速度.
	protected static float _MOVE_SPEED = ASutil.Calc15FrameRateToFloat2(3.0f);
	//! 移動位置修正速度
	protected static float _MOVE_MOD_SPEED = 40.0f;
	
	//! 親参照.
	protected HomeMenuMain _homeMenu;
	
	//! 移動終了位置　
	public AsPoint m_moveEndPos { get { return _moveEndPos; } set { _moveEndPos = value.clone(); } }
	//! 矩形取得　onwerをはじいた　見た目の大きさでの当たり判定.
	public override pumpkin.geom.Rectangle m_collisionGlobalRect {
		get {
			return _mcMons.m_collisionGlobalRect;
		}
	}
	private AsPoint _reboundAccel;	// 反発力.
	public AsPoint m_reboundAccel {
		get {return _reboundAccel;}
		set {_reboundAccel = value;}
	}
	//! 位置修正中？
	public bool isModPos() {return _phase == _PHASE_MOD_POS;}
	/// <summary>
	/// Per-update step for the position-fix and move2 phases; a nonzero value left here when move2
	/// starts becomes its only candidate direction.
	/// </summary>
	private AsPoint _vec;
	//! 移動範囲  onwerも計算の中に含めてしまった当たり判定.
	private Rectangle _moveRange;
	/// <summary>
	/// The setter clones the rectangle; _controlAft reads its edges on every update, so it must be
	/// assigned before the first update.
	/// </summary>
	public Rectangle m_moveRange { set { _moveRange = value.clone(); }}

	//! 最後に居た範囲.
	private Rectangle _lastRange;
	
	//============================================================
	// メソッド.
	//============================================================
	
	/**
	 * コンストラクタ.
	 */
	public HomeMonsterIcon(ProfileMonster prof, HomeMenuMain homeMenu) : base(prof) {
		_vec = new AsPoint();
		_homeMenu = homeMenu;
		
		m_bIcon = false;
		_bEnablePinch = true;
		m_baseScale = _MONSTER_SCALE;
		
		_moveEndPos = new AsPoint();
		
		_reboundAccel = new AsPoint();
		
		// The initial phase is drawn with zero move and sleep chances; _homeMenu is set earlier
		// because a move phase would query it at once.
		_randomDecideAction(0, 0);
		
	}
	
	/**
	 * リリース.
	 */
	public override void release() {
		base.release();
		
		_homeMenu = null;
	}
	
	//! ドラッグフェイズ開始.
	public override void startDragPhase() {
		m_bDispNameLv = true;
		m_bDispNameSideRank = true;
		// The rank-up icon shows only if the monster can rank up and a rank-up item is held.
		m_bDispRankupIcon = _profMons.isCanRankup(false, false) && RankupManager.getInstance().isHaveItemRankup(_profMons);
		
		base.startDragPhase();
		
		// The drop phase just waits in _controlDrop until the drag flag clears.
		_setPhase(_PHASE_DROP);
	}
	
	//! ドラッグフェーズ終了.
	public override void endDragPhase() {
		m_bDispNameLv = false;
		m_bDispNameSideRank = false;
		m_bDispRankupIcon = false;

		// Labels are hidden here, but the phase stays at drop until _controlDrop sees the release.
		base.endDragPhase();
	}
	
	//! 更新.
	public override void control() {
		base.control();
		
		switch(_phase) {
		case _PHASE_STAY:
			_controlStay();
			break;
		
		case _PHASE_SLEEP:
			_controlSleep();
			break;
		
		case _PHASE_MOVE:
			_controlMove();
			break;
			
		case _PHASE_DROP:
			_controlDrop();
			break;
		
		case _PHASE_MOVE2:
			_controlMove2();
			break;
		
		case _PHASE_MOD_POS:
			_controlModPos();
			break;
		}
	}
	
	//! フェイズ変更.
	protected void _setPhase(int phase) {
		// The phase is stored before the entry method runs, and an entry method may call _setPhase
		// again (falling back to stay), so the last assignment wins.
		_phase = phase;
		
		switch(_phase) {
		case _PHASE_STAY:
			_changeStay();
			break;
		
		case _PHASE_SLEEP:
			_changeSleep();
			break;
		
		case _PHASE_MOVE:
			_changeMove();
			break;
		
		case _PHASE_DROP:
			_changeDrop();
			break;
			
		case _PHASE_MOVE2:
			_changeMove2();
			break;
			
		case _PHASE_MOD_POS:
			_changeModPos();
			break;
		}
	}
	
	//! 行動をランダムに決める.
	protected void _randomDecideAction(int movePer, int sleepPer) {
		// While dragging, the current phase is kept.
		if(m_bDrag) {return;}
		
		// Dead monsters are forced into stay, and _controlStay returns early for them, so they
		// never leave it on their own.
		if(m_profMons.m_bDead) {
			_setPhase(_PHASE_STAY);
			return;
		}
		
		ArrayList probList = new ArrayList(new int[] {movePer, sleepPer});
		LotInfo lotInfo = new LotInfo(probList, 100, -1);
		// Lot index 0 starts a move, 1 starts sleep, any other result falls to stay.
		int action = LotUtil.decideByLot(lotInfo);
		switch(action) {
		case 0:
			_setPhase(_PHASE_MOVE);
			break;
		
		case 1:
			_setPhase(_PHASE_SLEEP);
			break;
		
		default:
			_setPhase(_PHASE_STAY);
			break;
		}
	}
	
	//! 止まり状態変更開始.
	protected void _changeStay() {
		ZnRandom rand = ZnRandom.globalInstance();
		_frame = rand.getRange16(_STAY_FRAME_MIN, _STAY_FRAME_MAX);
		if(_bEndSleep) {
			// After a sleep the wait is halved, e.g. 60 frames become 30.
			_frame /= 2;
		}
		
		setMotion("stay", false, false);
	}
	
	//! 止まり状態更新.
	protected void _controlStay() {
		if(m_profMons.m_bDead) {return;}
		_frame -= ASutil.GetProgressFrame();
		if(_frame <= 0) {
			// 睡眠後ならただの待機状態
			int sleepPer = _bEndSleep ? 0 : _SLEEP_PER_AFT_STAY;
			int movePer = 100 - sleepPer;
			_randomDecideAction(movePer, sleepPer);
		}
	}

	//! 寝ている状態変更開始.
	protected void _changeSleep() {
		ZnRandom rand = ZnRandom.globalInstance();
		_frame = rand.getRange16(_SLEEP_FRAME_MIN, _SLEEP_FRAME_MAX);
		setMotion("sleep", false, false);
	}
	
	//! 寝ている状態更新.
	protected void _controlSleep() {
		_frame -= ASutil.GetProgressFrame();
		if(_frame <= 0) {
			_bEndSleep = true;
			_setPhase(_PHASE_STAY);
		}
	}
	
	//! 移動状態変更開始.
	protected void _changeMove() {
		ZnRandom rand = ZnRandom.globalInstance();
		
		AsPoint posNow = m_pos;
		
		ArrayList moveList = new ArrayList();
		
		// Ten candidates: a random point on a 1024 by 576 area gives only a direction, and
		// normalize sets the distance from the current position to 100 to 300.
		for(int ii=0; ii<10; ii++)
		{
			AsPoint endPos = new AsPoint(rand.getRange16(0, 1024), rand.getRange16(0, 576));
			endPos = endPos.subtract(posNow);
			endPos.normalize(rand.getRange16(100, 300));
			moveList.Add(endPos.add(posNow));
		}
		if(moveList.Count > 0)
		{
			// The parent returns only the candidates it accepts; an empty result puts the monster
			// in stay.
			moveList = _homeMenu.checkMonsMovePos(this, moveList);
			
			if(moveList.Count > 0)
			{
				int select = rand.getRange16(0, moveList.Count - 1);
				
				_moveEndPos = (AsPoint)moveList[select];
				
				AsPoint dist = _moveEndPos.subtract(posNow);
				float speed = _MOVE_SPEED;
				{
					float length = dist.length;
					// Frames needed to cover the distance, rounded up, e.g. 200 at 3 per frame
					// gives 67.
					_frame = (int)Mathf.Ceil(length / speed);
				}
				
				setMotion("walk", false, false);
				
				// 睡眠後状態解除.
				_bEndSleep = false;
			}
			else
			{
				_setPhase(_PHASE_STAY);
			}
		}
		else
		{
			_setPhase(_PHASE_STAY);
		}
	}
	
	//! 移動状態更新.
	protected void _controlMove() {
		int frame = ASutil.GetProgressFrame();

		AsPoint posNow = m_pos;
		AsPoint dist = _moveEndPos.subtract(posNow);
		float distLength = dist.length;
		float speed = _MOVE_SPEED * frame;
		
		m_bFlipX = (dist.x < 0);

		// 1フレーム移動量
		if(distLength > speed) {
			dist.normalize(speed);
		}
		
		
		// スピード分進む.
		posNow.offset(dist.x, dist.y);
		m_pos = posNow;
		
		_frame -= frame;
		// The move ends on the countdown even if the target is not reached; the next decision uses
		// a 20 move chance and no sleep.
		if(_frame <= 0) {
			_randomDecideAction(_MOVE_PER_AFT_MOVE, 0);
		}
	}
	
	//! ドロップ状態変更開始.
	protected void _changeDrop() {

	}
	
	//! ドロップ状態更新.
	protected void _controlDrop() {
		if(m_bDrag == false) {
			// 睡眠後状態解除.
			_bEndSleep = false;
			
			// Clearing _vec makes a later move2 start draw fresh directions instead of reusing an
			// old one.
			_vec.x = 0;
			_vec.y = 0;
			// Outside the allowed area the monster walks back toward _moveEndPos; otherwise a new
			// action is drawn.
			if(_homeMenu.checkMoveInRange(m_pos) == false) {
				_setPhase(_PHASE_MOD_POS);
			} else {
				_randomDecideAction(0, 0);
			}
		}
	}
	
	//! 移動位置修正変更開始.
	protected void _changeModPos() {
		// Fixed 40 units per update toward _moveEndPos, not scaled by elapsed frames.
		_vec = _moveEndPos.subtract(m_pos);
		_vec.normalize(_MOVE_MOD_SPEED);
		
		setMotion("walk", false, false);
		
		_frame = 0;
		
		m_bFlipX = (_vec.x < 0);
	}
	
	//! 移動位置修正状態更新.
	protected void _controlModPos() {
		bool bExit = false;
		AsPoint nextPos = m_pos.add(_vec);
		AsPoint distVec = _moveEndPos.subtract(nextPos);
		// A negative dot product means this step would pass the target.
		float dot = (_vec.x * distVec.x + _vec.y * distVec.y);
		if(dot < 0) {
			// すこし押しもどしてあげる
			_vec.x *= 0.5f;
			_vec.y *= 0.5f;
			
			nextPos = m_pos.add(_vec);
			bExit = true;
		}
		m_pos = nextPos;
		
		// ダッシュ煙
		if(_frame % ASutil.Calc15FrameRateTo(2) == 0) {
			_addEffectDashSmoke();
		}
		
		// Finishes once an overshooting step is shorter than 2, which from 40 is after five
		// halvings (1.25).
		if(bExit == true && _vec.length < 2) {
			_vec.x = 0;
			_vec.y = 0;
			_randomDecideAction(0, 0);
		}
		
		_frame += ASutil.GetProgressFrame();
	}
	
	private void _addEffectDashSmoke() {
		DisplayObjectContainer container = getMc().parent;
		// Smoke is attached to the sprite's parent, so none spawns while the sprite is detached.
		if(container != null) {
			int dir = m_bFlipX ? -1 : 1;
			EffectDashMystify eff = new EffectDashMystify(container, m_pos, dir, 0, false);
			_effectManager.addEffect(eff);
		}
	}
	
	//! 移動状態変更.
	protected void _changeMove2() {
		// A null _lastRange after the search means no candidate direction passed the range test.
		_lastRange = null;
		
		ZnRandom rand = ZnRandom.globalInstance();
		
		List<AsPoint> vecList = new List<AsPoint>();
		if(_vec.length == 0) {
			// Base angles start between -50 and -40 degrees and each next one adds 10 to 20, e.g.
			// -45, -30, -12, 5; each is listed plain and with x mirrored.
			int deg = -50 + rand.getRange16(0, 10);
			for(int ii=0; ii<_RANDOM_MOVE_COUNT; ii+=1) {
				AsPoint vec = AsPoint.polar(_MOVE_SPEED, ZnUtils.deg2rad(deg));
				vecList.Add(vec);
				
				// 反転抽選も用意しておく.
				// この順番にしないと、反転したものが単体入れ替えの移動優先になってしまうため、移動して壁にはまるので.
				vec.x *= -1.0f;
				vecList.Add(vec);
				
				deg += rand.getRange16(10, 20);
			}
		} else {
			vecList.Add(_vec.clone());
			_vec.x = 0;
			_vec.y = 0;
		}
		
		// 当たる状態のものを抽選から外す.
		for(int ii=vecList.Count - 1; ii>=0; ii-=1) {
			int index = rand.getRange16(0, vecList.Count - 1);
			
			AsPoint vec = vecList[index];
			AsPoint posPlusVec = m_pos.add(vec);
			Rectangle posPlusVecRange = _homeMenu.getMoveRange(posPlusVec);
			if(posPlusVecRange == null) {
				vecList.RemoveAt(index);
			} else {
				// 移動が可能な位置の場合
				_vec = vec.clone();
				_lastRange = posPlusVecRange.clone();
				break;
			}
		}

		// 全部ダメだった
		if(_lastRange == null) {
			_randomDecideAction(0, 0);
			return;
		}
		
		// A nearby monster along the direction cancels the walk; otherwise it lasts 2 to 4 seconds
		// in frames.
		List<AsPoint> posList = _homeMenu.checkNearMons(this, _vec);
		if(posList.Count > 0) {
			// 移動を取りやめてその場で待機.
			_vec.x = 0;
			_vec.y = 0;
			_randomDecideAction(0, 0);
		} else {
			_frame = ASutil.CalcSecondToFrame(rand.getRange16(2, 4));
		
			setMotion("walk", false, false);
			
			// 睡眠後状態解除.
			_bEndSleep = false;
		}
	}
	
	//! 移動状態更新.
	protected void _controlMove2() {
		AsPoint posNow = m_pos;
		
		m_bFlipX = (_vec.x < 0);
		
		posNow.offset(_vec.x, _vec.y);
		
		List<AsPoint> posList = _homeMenu.checkNearMons(this, _vec);
		if(posList.Count > 0) {
			//近くのモンスターと逆方向に反発する力をあてる
			AsPoint vec = new AsPoint();
			
			// Nearby positions are summed and the step is turned to the opposite direction at
			// walking speed; left in _vec, it becomes the only candidate of the next move2 start.
			foreach( AsPoint next in posList ){
				vec.offset( next.x , next.y );
			}
			
			vec.normalize(_MOVE_SPEED * -1);
			_vec = vec.clone();
			
			_randomDecideAction(0, 0);
			return;
		} else {
			_frame -= ASutil.GetProgressFrame();
			//! 移動が可能な位置
			Rectangle posEndPosRange = _homeMenu.getMoveRange(posNow);
			
			//! 移動先が移動可能な領域だった場合.
			if(posEndPosRange != null) {
					m_pos = posNow;
					
					//! 最後に来た場所を記録する.
					_lastRange = posEndPosRange.clone();
				
				if(_frame <= 0) {
					_vec.x = 0;
					_vec.y = 0;
					_randomDecideAction(_MOVE_PER_AFT_MOVE, 0);
				}
			}  else {
				//! 甘くなるが、最後にいた位置から反転させる.
				if(_lastRange != null) {
					if(posNow.x < _lastRange.left && _vec.x < 0) {
						_vec.x *= -1;
					}
					if(posNow.x > _lastRange.right && _vec.x > 0) {
						_vec.x *= -1;
					}
					if(posNow.y < _lastRange.top && _vec.y < 0) {
						_vec.y *= -1;
					}
					if(posNow.y > _lastRange.bottom && _vec.y > 0) {
						_vec.y *= -1;
					}
					posNow = m_pos;
					
					m_bFlipX = (_vec.x < 0);
				
					posNow.offset(_vec.x, _vec.y);
					
					m_pos = posNow;
				} else {
					// 他モンスターによって最終到達位置がわからなくなったので、
					// 適当に決める.
					_randomDecideAction(0, 0);
				}
			}
		}
	}
	
	private bool isInLange(AsPoint vec, float l) {
		return vec.x * vec.x + vec.y * vec.y < l * l;
	}
	
	protected override void _controlAft() {
		// 隅の制限
		if(_pos.x + _reboundAccel.x > 921.6f - m_collisionSize && _reboundAccel.x > 0.0f) {
			_reboundAccel.x = 0.0f;
		}
		if(_pos.x + _reboundAccel.x < _moveRange.left + m_collisionSize && _reboundAccel.x < 0.0f) {
			_reboundAccel.x = 0.0f;
		}
		if(_pos.y + _reboundAccel.y < _moveRange.top && _reboundAccel.y < 0.0f) {
			_reboundAccel.y = 0.0f;
		}
		if(_pos.y + _reboundAccel.y > _moveRange.bottom && _reboundAccel.y > 0.0f) {
			_reboundAccel.y = 0.0f;
		}
		
		// The rebound is applied once and cleared, so it acts as a single push.
		if(_reboundAccel.length > 0.0f) {
			_pos = _pos.add(_reboundAccel);
			_reboundAccel.x = _reboundAccel.y = 0;
			
			_pos = _limitPositionSub();
		}
		
		// マウスアップ後.
		if(m_bDrag == false && _mcMons.parent != null) {
			AsPoint globalPos = _limitPositionSub();
			AsPoint dist = globalPos.subtract(_pos);
			_pos.x += dist.x * 0.5f;
			_pos.y += dist.y * 0.5f;
		}
		
		base._controlAft();
	}

	//! 座標制限
	protected AsPoint _limitPositionSub(bool bMark = false) {
		// Converts the position to global coordinates through the parent and back to local.
		AsPoint globalPos = new AsPoint(_mcMons.parent.localToGlobal(_pos.clone().v));
		return new AsPoint(_mcMons.parent.globalToLocal(globalPos.v));
	}
}
