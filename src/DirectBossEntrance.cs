/*
 * Plays a boss entrance. The constructor picks the boss out of the monster list by unique id,
 * hides every monster, and moves the others 1024 units right of their formation spot. start()
 * plays the caption effect. Once the effect asks to be released, the boss gets a status display,
 * and the followers get theirs and slide in one after another to their formation x. Statuses are
 * ticked from _control() and released in release(). _bEnd is set when the slide finishes, or at
 * once if there are no followers.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using Sprite = pumpkin.display.Sprite;

public class DirectBossEntrance : DirectBase
{
	//------------------------------------------------------------------------------------------------------------
	//
	//	フィールド
	//
	//------------------------------------------------------------------------------------------------------------

	//	制御フェーズ
	protected const int _PHASE_NONE			=	0;					//	no action
	protected const int _PHASE_EFFECT		=	1;					//	ｴﾌｪｸﾄ制御
	protected const int _PHASE_FOLLOW		=	2;					//	ﾌｫﾛｰ制御

	protected int _phase;												//	制御フェーズ
	protected BattleMonster _boss;										//	ボスの敵
	protected ArrayList _aFollow;										//	フォローする敵郡
	protected EffectCaptionBossEntrance _effEntrance;
	/// <summary>
	/// Frames one follower takes to slide in; _ADD_COUNT below is the delay between successive
	/// followers.
	/// </summary>
	protected static readonly int	_MOVE_COUNT = ASutil.Calc15FrameRateTo(15);			//	ﾌｫﾛｰ時の移動ﾌﾚｰﾑ数
	protected static readonly int	_ADD_COUNT = ASutil.Calc15FrameRateTo(4);			//	ﾌｫﾛｰ時の登場時間ﾌﾚｰﾑ加減数

	/// <summary>
	/// Frames since the follow phase began; the follower at index n sees this count minus n *
	/// _ADD_COUNT.
	/// </summary>
	protected int _followCount;

	private CreatureManager _creatureManager;							//	クリーチャー管理クラス(戦闘用)


	/// <summary>
	/// MonsterOnStatus objects made by _addStatus, kept for per-frame control and release.
	/// </summary>
	private ArrayList _aEnemyStatus;
	private float _scale;
	//------------------------------------------------------------------------------------------------------------
	//
	//	継承メソッド
	//
	//------------------------------------------------------------------------------------------------------------

	//	コンストラクタ
	public DirectBossEntrance(int bossId, ArrayList aMons, EffectManager effectManager, DisplayObjectContainer effectParent, float scale)
	{
		_aEnemyStatus = new ArrayList();
		_aFollow		= new ArrayList();
		foreach(BattleMonster mons in aMons)
		{
			if (bossId == mons.m_uniqId) {
				_boss = mons;
			} else {
				// This is the start of the slide in _controlFollow; the boss keeps its position.
				mons.m_posX = mons.m_formationPos.x + 1024;	
				mons.setDirectMode(true);
				_aFollow.Add(mons);
			}
			mons.visible(false);
		}

		// Runs after the loop, so _boss is already found when the caption is built.
		_addEffectCaptionBossEntrance(effectManager, effectParent);

		_scale = scale;

		_phase = _PHASE_NONE;
	}

	//	_addEffectCaptionBossEntrance
	//	演出ｴﾌｪｸﾄﾃｷｽﾄの追加
	protected virtual void _addEffectCaptionBossEntrance(EffectManager effectManager, DisplayObjectContainer parent)
	{
		_effEntrance = new EffectCaptionBossEntrance(parent, _boss);
		effectManager.addEffect(_effEntrance);
	}

	//	終了
	public override void release()
	{
		foreach(MonsterOnStatus status in _aEnemyStatus)
		{
			status.release();
		}
		_aEnemyStatus.Clear();
		base.release();
	}

	//	最終目的地算出
	public float calcTargetOffset()
	{
		// The result is 0.3 of the boss's formation x, shifted by how far the parent scale widens
		// a 1024 span. Example: x 400 at scale 1.25 gives 120 + 256 = 376.
		float targetX = _boss.m_formationPos.x - _boss.m_formationPos.x * 0.7f;

		//親のスケール分ずらす
		float diffpos = 1024 * _scale - 1024;

		targetX += diffpos;
		return targetX;
	}

	//	開始
	public override void start()
	{
		base.start();
		
		// 演出ｴﾌｪｸﾄ制御開始
		_setPhase(_PHASE_EFFECT);
	}

	//	終了
	protected void _end()
	{
	}

	//	制御変更
	protected void _setPhase(int phase)
	{
		// Setup runs only on a real change, so setting the same phase again does not replay the
		// effect or the sound.
		if (_phase != phase) {
			_phase = phase;
			switch (_phase) {
			case _PHASE_EFFECT:		_setEffect();		break;
			case _PHASE_FOLLOW:		_setFollow();		break;
			}
		}
	}

	//	制御
	protected override void _control()
	{
		base._control();

		switch (_phase) {
		case _PHASE_EFFECT:		_controlEffect();	break;
		case _PHASE_FOLLOW:		_controlFollow();	break;
		}

		// set monster status pos
		foreach(MonsterOnStatus status in _aEnemyStatus)
		{
			status.control();
		}

	}

	public override void setPauseMenu(bool bPause)
	{
		foreach(MonsterOnStatus status in _aEnemyStatus)
		{
			// Statuses are hidden while the pause menu is up and shown again when it closes.
			status.m_bVisible = !bPause;
		}
	}

	//	ｴﾌｪｸﾄ設定
	protected void _setEffect()
	{
		// ﾎﾞｽ登場演出開始
		_effEntrance.playIn();

		//	SE再生	bossの補助
		AsSoundManager.getInstance().playSe( 117, 1.0f, SE_TYPE.BATTLE, 0 );

	}

	//	ｴﾌｪｸﾄ制御
	protected void _controlEffect()
	{
		// ｴﾌｪｸﾄの終了
		if (_effEntrance.m_bRequestRelease) {			// 演出ﾃｷｽﾄﾘﾘｰｽﾘｸｴｽﾄあり
			_addStatus(_boss);							// 該当敵に付随するｽﾃｰﾀｽの登録
			_effEntrance = null;
			_setPhase(_PHASE_FOLLOW);					// ﾌｫﾛｰ制御に変更			
		}
	}
	
	//	ﾌｫﾛｰ設定
	protected void _setFollow()
	{
		// ﾌｫﾛー対象が存在しない場合は終了
		// （ボス演出のみのダイレクトへ対応するための処理）
		if( _aFollow.Count == 0 ){
			// With no followers, the direct ends right after the caption, and the boss is never
			// put into direct mode.
			_bEnd = true;
			return;
		}
		
		// ﾌｫﾛｰ対象に付随するｽﾃｰﾀｽの登録
		foreach(BattleMonster mons in _aFollow) {
			_addStatus(mons);

		// 多重起動防止の為に、移動のSETよりも前に変更
		// 見えるように
		mons.visible(true);
		}

		// ﾌｫﾛ用移動設定
		_boss.setDirectMode(true);									// ボスのダイレクトﾌｫﾛｰ状態を設定
		_followCount = 0;													// ﾌｫﾛｰﾌﾚｰﾑｶｳﾝﾄ初期化

		//	SE再生 一般敵登場
		AsSoundManager.getInstance().playSe( 66, 1.0f, SE_TYPE.BATTLE, 0 );
	}
	
	//	ﾌｫﾛｰ制御
	protected void _controlFollow()
	{
		// ﾌﾚｰﾑｶｳﾝﾄ追加
		_followCount += ASutil.GetProgressFrame();
		// This local copy is lowered by _ADD_COUNT for each follower, so each one starts its slide
		// that much later than the one before.
		int ifollowCount = _followCount;
		foreach(BattleMonster mons in _aFollow) {
			// x goes from formation + 1024 at count 0 to the formation x at _MOVE_COUNT.
			mons.m_posX = Interpolate.GetF(0, _MOVE_COUNT,
										   mons.m_formationPos.x + 1024,
										   mons.m_formationPos.x,
										   0, ifollowCount);

			// Fires only on a tick where this follower's own count equals _MOVE_COUNT exactly.
			if (ifollowCount == _MOVE_COUNT) {
				// 瘴気エフェクトを追加
				mons.addEffectMystify();
			}
			ifollowCount -= _ADD_COUNT;
		}

		// After the loop the local count is _followCount - n * _ADD_COUNT. With n followers, the
		// direct ends once _followCount reaches _MOVE_COUNT + n * _ADD_COUNT, one delay step after
		// the last slide completes.
		if (ifollowCount >= _MOVE_COUNT) {
			// ﾌｫﾛｰ終了
			foreach(BattleMonster mons in _aFollow) {
				mons.setDirectMode(false);					// ﾌｫﾛｰ対象のﾀﾞｲﾚｸﾄﾌｫﾛｰ状態を解除
			}
			_boss.setDirectMode(false);						// ﾎﾞｽのﾀﾞｲﾚｸﾄﾌｫﾛｰ状態を解除
			_bEnd = true;									// 終了
		}
	}

	//	敵ｽﾃｰﾀｽの登録
	protected void _addStatus(BattleMonster mons)
	{
		// The status sprite comes from the monster's manager and its battle parameters, and the
		// status is tied to this monster.
		Sprite sprStatus = mons.m_manager.m_battleParam.getPrioritySpr(107);
		MonsterOnStatus status = new MonsterOnStatus(sprStatus, mons.m_manager, true);
		status.setMonster(mons);
		_aEnemyStatus.Add(status);
	}
}
