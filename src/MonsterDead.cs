/// <summary>
/// Death handler for one monster. Nothing runs until start() is called, and dropping an item is
/// left to subclasses through _dropItem().
/// </summary>
public class MonsterDead
{
	/// @brief 対象モンスター
	protected BattleMonster _mons;
	/// @brief アイテムドロップフラグ
	protected bool
		_bDropItem;			///<* アイテムフラグ */
	protected bool
		_bStart;			///<* スタートフラグ */
	
	/// @brief コンストラクタ
	public MonsterDead(BattleMonster mons, bool bDropItem) {
		_mons = mons;
		_bDropItem = bDropItem;
		_bStart = false;
	}
	/// @brief リリース
	public virtual void release() {
		_mons = null;
	}
	/// @brief 初期化
	public virtual void start() {
		_bStart = true;
	}
	/// @brief 制御
	public virtual void control() {
		// Before start(), control() does nothing, so a handler can be created early and armed
		// later.
		if (_bStart) {
			_control();
		}
	}
	/// @brief 終了取得
	public virtual bool m_bEnd { get { return true; } }
	/// @brief 制御
	protected virtual void _control() {}
	
	/// @brief アイテムドロップ
	protected virtual void _dropItem() {
		// アイテムドロップ判定
		if (_bDropItem && _mons.m_bDivEnemy && !_mons.m_bEnemyDeadOnce && MonsterCommon.isKillTypeDropItem(_mons.m_killType)) {
			// The drop event fires only when the flag passed in is set, the monster is of the
			// divided-enemy kind, it has not already died once, and its kill type is one that
			// drops items.
			_mons.dispatchEvent(new BattleEvent("BATEVENT_MONSTER_ITEM_DROP",
				_mons, null));
		}
	}
}
