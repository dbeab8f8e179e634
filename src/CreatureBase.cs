/*
 * Base class for a battle creature. It holds a map position, a side (division) and its rival side,
 * a nesting pause counter, and release and event-mode flags. Subclasses override the per-frame
 * hooks and getMc, getDepth and m_collisionSize, and the distance helpers and the screen-out test
 * build on those overrides. Shared helpers turn MessageManager templates into battle-log lines by
 * replacing every /monster/ and /damage/ placeholder, then hand them to the CreatureManager
 * through addMessage. Hit effects are passed to the manager's effect manager.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

public class CreatureBase : EventDispatcherEx, IDepthObject, IScrollObject
{
	// クラス種別
	public const int CLASS_TYPE_NONE = 0;			// 不明
	public const int CLASS_TYPE_CARRIAGE = 1;		// 馬車
	public const int CLASS_TYPE_MONSTER = 2;		// モンスター
	private int _classType = CLASS_TYPE_NONE;			// クラス種別

	protected CreatureManager _manager;

	/// <summary>
	/// Mutable position. Outside code changes it only through the m_pos, m_posX and m_posY setters
	/// or addScrollPos.
	/// </summary>
	protected AsPoint _pos ;						// マップ上の座標

	protected bool _bRequestRelease;				// 解放リクエスト
	/// <summary>
	/// Nesting counter: each _pause(true) adds one and each _pause(false) removes one, and the
	/// creature counts as paused while it is above zero.
	/// </summary>
	protected int _pauseCount;						// ポーズ中のとき
	/// <summary>
	/// Compared with BattleConfig.DIVISION_PLAYER and DIVISION_ENEMY to choose message ids and the
	/// rival side.
	/// </summary>
	protected int _division;						// プレイヤー側かエネミー側か

	protected bool _bScrollFollow;					// スクロール部分に対応している

	protected bool _bRetire;						// 退去した

	protected bool _bEventMode;						// イベントモード

	// ============================
	// インスタンス化、解放
	// ============================
	// コンストラクタ
	public CreatureBase(CreatureManager manager, int division)
	{
		_manager = manager;
		_division = division;
		_bRequestRelease = false;
		_bScrollFollow = false;
		_bEventMode = false;
		_pos = new AsPoint();
	}


	// ============================
	// プロパティ
	// ============================
	public	CreatureManager	m_manager	{	get { return _manager; }	}

	/// <summary>
	/// The getter returns _pos.clone() rather than the field itself. The setter copies x and y into
	/// the existing _pos instead of keeping the caller's point.
	/// </summary>
	public	AsPoint	m_pos			{	
					get { return _pos.clone(); }
					set { _pos.x = value.x ; _pos.y = value.y; }
				}
	
	public	float	m_posX			{	
					get { return _pos.x;}
					set { _pos.x = value;	}
				}
	
	public	float	m_posY			{	
					get { return _pos.y ; }
					set { _pos.y = value; }
				}

	/// <summary>
	/// The base has no global position: the getter returns null and the setter ignores its value.
	/// CreatureCarriage overrides both.
	/// </summary>
	public virtual AsPoint	m_globalPos			{	get { return null;	} set { }	}
	public virtual float getDepth()	{	return 0;	} 

	public virtual MovieClip getMc()		{	return null;	}
	/// <summary>
	/// Paused whenever the counter is above zero. The base setter does nothing, so only an
	/// overriding setter can change the pause state.
	/// </summary>
	public virtual bool m_bPause			{	
					get { return _pauseCount > 0; }
					set { }
					}

	public int m_division	{	get { return _division ; }	}
	/// <summary>
	/// Player maps to enemy, and any other division maps to player.
	/// </summary>
	public int m_rivalDivision	{	get {	int n = _division == BattleConfig.DIVISION_PLAYER ? BattleConfig.DIVISION_ENEMY : BattleConfig.DIVISION_PLAYER; return n;	}	}
	public bool m_bDivPlayer	{	get { return _division == BattleConfig.DIVISION_PLAYER; }	}
	public bool m_bDivEnemy	{	get { return _division == BattleConfig.DIVISION_ENEMY; }	}
	
	public	bool	m_bRequestRelease		{	get {	return _bRequestRelease ;	}	}

	/// <summary>要求解放</summary>	
	public void requestRelease() { _bRequestRelease = true; }

	public bool m_bRetire		{	get {	return _bRetire ;	}	}

	/// <summary>
	/// Subclasses override this to report their kind; CreatureCarriage returns CLASS_TYPE_CARRIAGE.
	/// </summary>
	public virtual int m_classType	{	get { return CLASS_TYPE_NONE ; }	}		// クラス種別

	public virtual bool m_bEffect	{	get { return false ; }	}		// エフェクト

	// ============================
	// フレームワーク
	// ============================

	// 進捗倍率計算
	public virtual void calculateDelay(float progressSec) { }

	//	先制動作
	public virtual void controlPre() { }

	// 動作
	public virtual void control() { }

	// 後制動作
	public virtual void controlAft() { }

	// 描画
	public virtual void draw() { }


	/// <summary>
	/// Defaults to 0, which makes getDistanceWeightY equal getDistance for this creature as a
	/// target.
	/// </summary>
	public virtual float	m_collisionSize	{	get {	return 0 ;	}	}

	// ============================
	// ============================

	// 位置の差を求める
	public virtual float getDistancePos(AsPoint val) {
		// Straight-line distance: the length of the vector from val to this creature's position.
		AsPoint dif = m_pos.subtract( val);

		float len = dif.length;

		return len;
	}

	// 位置の差を求める
	public virtual float getDistance(CreatureBase creature) {
		// Same measure as getDistancePos, using the other creature's position.
		AsPoint dif = m_pos.subtract( creature.m_pos);

		float len = dif.length;

		return len;
	}

	// 近づいたときどちらが近いか
	public virtual float getDistanceWeightY(CreatureBase creature) {
		AsPoint posA = m_pos;
		AsPoint posB = creature.m_pos;
		
		// Moves the other creature's x half its collision size toward this one, so the result
		// measures to its near edge. Example: this creature at x=100, the other at x=60 with size
		// 20, same y: the other becomes 70 and the distance is 30.
		if (posA.x > posB.x) {
			posB.x += (creature.m_collisionSize / 2);
		}
		else {
			posB.x -= (creature.m_collisionSize / 2);
		}
		
		AsPoint dif = posA.subtract( posB);
		
		float len = dif.length;
		
		return len;
	}

	// X座標の差を求める
	public virtual float getXDistance(CreatureBase creature) {
		// Signed: positive when this creature has the larger x, negative when it lies to the left.
		float dif = m_pos.x - creature.m_pos.x;

		return dif;
	}


	// 色調設定(添付ムービーのみ)
	public virtual void setColorTransform(ColorTransform color) {
		// Creatures without a movie clip are left unchanged.
		if (getMc() != null) {
			ASutil.TransformColor(getMc(), color);		// 色調設定
		}
	}

	// 画面外判定
	public virtual bool isScreenOut() {
		// Needs a movie clip, because getMc() is dereferenced here without a check. The stage
		// bounds are tested against a 1024x576 area and any edge outside counts: a clip with
		// bottom at 580 is out even if mostly visible.
		Rectangle	rect = getMc().getBounds( getMc().stage);
		return ((rect.right < 0) || (rect.left > 1024f) || 
				(rect.top < 0) || (rect.bottom > 576f));
	}

	// イベントモードをセット
	public virtual void	setEventMode(bool val)
	{
		// The hook runs only on a real change, so setting the same value again does nothing.
		if(_bEventMode != val)
		{
			_bEventMode = val;
			_procChangeEventMode();
		}
	}

	// スクロール対応
	public virtual bool	m_bScrollFollow		{	get { return _bScrollFollow ; }	}

	public virtual void addScrollPos(AsPoint pos) {
		// Shifts the map position in place by the scroll delta.
		_pos.offset(pos.x, pos.y);
	}

	// ============================
	// ============================

	// ポーズ処理
	protected virtual bool _pause(bool bPause)
	{
		if (bPause)		_pauseCount++;
		else			_pauseCount--;
		// Asserts when unpausing happens more often than pausing, which would drive the counter
		// below zero.
		DebugUtil.assert(_pauseCount >= 0, "CreatureBase.as:ポーズ解除が必要以上に呼ばれています");
		
		// Returns the combined state, so a caller learns whether any pause is still active.
		return _pauseCount > 0 ;
	}

	// ダメージメッセージを登録
	protected void _setDamageMessage(BattleMonster mons, BattleMonster fromMons, DamageInfo dmg)
	{
		MessageManager	msgMan = MessageManager.getInstance();

		// 基本
		int msgId = -1;
		// Defaults used by the branches that don't pick a name: the victim's nick.
		string monsNick = mons.m_nick;
		string msg;

		// ダイレクトダメージ
		if (dmg.m_type == 2) {
			// Direct damage. The enemy side uses message 997 with the attacker's nick; the player
			// side uses 996 with the victim's nick.
			msgId = (m_bDivEnemy) ? 997 : 996;
			monsNick = (m_bDivEnemy) ? fromMons.m_nick : mons.m_nick;
		}

		// DOT ダメージ
		else if (dmg.m_type == 4) {
			// Over-time damage of zero uses message 1000. Otherwise the side picks 999 or 998.
			if (dmg.m_value == 0) {
				msgId = 1000;
			}
			else {
				msgId = (m_bDivEnemy) ? 999 : 998;
			}
			// A positive value names the attacker, and zero or negative names the victim.
			monsNick = (dmg.m_value > 0) ? fromMons.m_nick : mons.m_nick;
		}

		// 自爆ダメージ
		else if (dmg.m_type == 5) {
			// Self-destruct damage uses 1006 for zero and 1005 otherwise, both naming the victim.
			if (dmg.m_value == 0) {
				msgId = 1006;
			}
			else {
				msgId = 1005;
			}
		}


		// ブレス用
		else if(dmg.m_type == 6)
		{
			msgId = 1008;
		}
		else if(dmg.m_type == 3)
		{
			// Type 3 logs only for skill 70. Any other skill leaves msgId at -1, and the method
			// returns without logging anything.
			if (dmg.m_useSkillId == 70) {
				msgId = 1007;
			}
		}

		// その他
		else {
			// Every other type picks 995 or 994 by side and names the attacker or the victim, as
			// direct damage does.
			msgId = (m_bDivEnemy) ? 995 : 994;
			monsNick = (m_bDivEnemy) ? fromMons.m_nick : mons.m_nick;
		}
		if (msgId == -1) {
			return;
		}

		// クリティカルだった
		if (dmg.m_bCritical) {
			// The critical line is added before the damage line, so it appears first in the log.
			_manager.addMessage(msgMan.getMessage((m_bDivEnemy) ? 1009 : 1010));
		}

		// ログ表示。
		msg = msgMan.getMessage(msgId);
		// The "g" flag replaces every placeholder occurrence, not just the first.
		msg = AScomp.replace(msg, new RegexPack("/monster/", "g"), monsNick);
		msg = AScomp.replace(msg, new RegexPack("/damage/", "g"), dmg.m_value.ToString());
		_manager.addMessage(msg);
	}

	// リフレクトメッセージ
	public	void	setReflectMessage(BattleMonster mons, string targetNick, DamageInfo damageInfo) {
		MessageManager	msgMan = MessageManager.getInstance();
		string	msg ;

		int msgId = 0;
		// A null damage info logs only the fixed message 991.
		if (damageInfo == null) {
			_manager.addMessage(msgMan.getMessage(991));
			return;
		}
		// Only types 0 and 2 get a message; any other type leaves msgId at 0 and logs nothing.
		if (damageInfo.m_type == 0) {
			msgId = (_division == BattleConfig.DIVISION_ENEMY) ? 1002 : 1001;
		}
		else if (damageInfo.m_type == 2) {
			msgId = (_division == BattleConfig.DIVISION_ENEMY) ? 1004 : 1003;
		}
		if (msgId != 0) {
			msg = msgMan.getMessage(msgId);
			// The enemy side names mons, and the player side names targetNick.
			msg = (AScomp.replace(msg, new RegexPack("/monster/", "g"), (_division == BattleConfig.DIVISION_ENEMY) ? mons.m_nick : targetNick)); 
			msg = (AScomp.replace(msg, new RegexPack("/damage/", "g"), damageInfo.m_value.ToString()));
			_manager.addMessage(msg);
		}

	}

	// 状態回復メッセージを登録
	protected void _setConditionRecoveryMessage(int id, string name )
	{
		// An unknown condition id logs nothing.
		ConditionData data = ConditionDataManager.getInstance().getConditionData(id );
		if(data == null)		return ;

		// Profile の回復メッセージ取得
		if(data.m_recoveryMessage != string.Empty)
		{
			// Only conditions with a non-empty recovery text log a line, with name formatted into
			// it.
			string msg = Printf.printf(data.m_recoveryMessage, name);
			_manager.addMessage(msg);
		}
	}

	// ヒットエフェクト
	protected void _hitEffect(Rectangle damRect, int damagePoint, int hitType 
				, int hpmax, bool bFinish, bool bCritical, int tension, bool bMp, int baseDamagePoint
				, bool bSlayer, int bonusRate, bool bReflect) {
		// The effect goes on priority layer 12, at a point derived from damRect. It carries this
		// creature's division with the damage details.
		Sprite sprEffect = _manager.m_battleParam.getPrioritySpr(12);
		AsPoint effectPos = MonsterCommon.calcRandomRectPos(damRect);
		_manager.m_effectManager.addEffect(
				new EffectHit(sprEffect, effectPos, damagePoint, hitType, hpmax, _division, bFinish, bCritical, tension, bMp, baseDamagePoint, bSlayer, bonusRate, bReflect)
				);
	}

	// イベントモードの変更
	protected virtual void _procChangeEventMode()
	{
	}

	/// <summary>
	/// Default no-op and false; subclasses that act override both.
	/// </summary>
	public virtual void	waitAction(bool val)	{}
	public virtual bool	isAction()	{ return false;}
}
