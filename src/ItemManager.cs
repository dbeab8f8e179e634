/*
 * Keeps every field item in _aItem and is run each frame through control while not paused.
 * addDropItemMonster and createFieldTreasureBox put items on the field. Items are picked up
 * through control, when a living player monster comes near, through mouseUp on a touch, or through
 * fieldGoldAllGet. Every pickup goes through _getItem, and _removeItem takes an item off the list
 * and releases its clip.
 */
using System.Collections;
using pumpkin.display;

/// <summary>
/// The items lying on the battle field: gold and items dropped by defeated monsters and the
/// quest's treasure box. A player monster walking over an item, or a touch on it, picks it up and
/// sends BATEVENT_ITEM_GET with the item; a treasure box that holds a monster sends
/// BATEVENT_APPEAR_TREASURE_MONSTER (the monster and the box) instead.
/// </summary>
public class ItemManager : EventDispatcherEx
{
	protected BattleParam _battleParam;
	protected ArrayList _aItem = new ArrayList();		// ItemBase
	/// <summary>
	/// The pauses nest: each pause(true) needs its own pause(false), and extra unpauses stop at 0.
	/// </summary>
	protected int _pauseCount;
	protected int _numGetItem;							// この戦闘で拾った数(ログ用)

	public int m_numGetItem { get { return _numGetItem; } }
	protected ProfileTreasureBox _treasure;				// 宝箱イベント

	public ItemManager(BattleParam battleParam)
	{
		_battleParam = battleParam;
	}

	public override void release()
	{
		clearItem();
		_battleParam = null;
		base.release();
	}

	public ArrayList getItemList()
	{
		// This is a copy, so callers cannot change the field list through it.
		return new ArrayList(_aItem);
	}

	public void pause(bool bPause)
	{
		_pauseCount += bPause ? 1 : -1;
		if (_pauseCount < 0) _pauseCount = 0;
	}

	public void LogParamInit()
	{
		_numGetItem = 0;
	}

	// 倒したモンスターのゴールドとアイテムを落とす
	public void addDropItemMonster(ProfileMonster profMons, AsPoint pos, float throwDistance)
	{
		DisplayObjectContainer parent = _battleParam.m_sprField;
		if (profMons.m_enemyGold > 0) {
			// Gold gets unique id -1 and uses the first of ItemGold2's art paths.
			ItemInfo gold = new ItemInfo(-1, null, true, profMons.m_enemyGold, false);
			_aItem.Add(new ItemBase(gold, pos, ResourceManager.getInstance().createResource(ItemGold2.SYMBOL, ItemGold2.getSwfPath()[0] as string), parent));
		}
		ProfileItem drop = profMons.m_dropItem;
		if (drop != null) {
			ItemInfo info = new ItemInfo(profMons.m_uniqId, drop.m_spec, false, 0, false);
			// The dropped item is set throwDistance to the right of the gold, which stays on the
			// monster's position.
			AsPoint itemPos = pos.add(new AsPoint(throwDistance, 0));
			_aItem.Add(new ItemBase(info, itemPos, ResourceManager.getInstance().createResource(ItemDrop.SYMBOL, ItemDrop.getSwfPath()), parent));
		}
	}

	// クエストの宝箱を道の途中に置く
	public void createFieldTreasureBox(ProfileTreasureBox treasure, int scrollLength)
	{
		if (treasure == null) return;
		ItemInfo info = new ItemInfo(-1, null, false, 0, true);
		// The box goes halfway along the scroll, using integer division: a length of 2001 gives x
		// 1000.
		AsPoint pos = new AsPoint(scrollLength / 2, BattleConfig.BACKGROUND_CENTER);
		_aItem.Add(new ItemFieldBox(info, pos, _battleParam.m_sprField));
		_treasure = treasure;
	}

	public void control(ArrayList aPlayer, CreatureCarriage carriage)
	{
		if (_pauseCount > 0) return;
		// This loops over a copy because picking up and removing items change _aItem during the
		// loop.
		foreach (ItemBase item in new ArrayList(_aItem)) {
			if (item.m_bRequestRelease) {
				_removeItem(item);
				continue;
			}
			foreach (CreatureBase cre in aPlayer) {
				BattleMonster mons = cre as BattleMonster;
				if (mons != null && mons.m_bAlive && item.isNear(mons.m_pos)) {
					_getItem(item);
					// The first living monster in range takes the item, and break keeps it from
					// being taken twice.
					break;
				}
			}
		}
	}

	public bool mouseUp(AsPoint globalPos)
	{
		if (_pauseCount > 0 || globalPos == null) return false;
		foreach (ItemBase item in new ArrayList(_aItem)) {
			// Items already waiting to be released are skipped. The first hit wins, and true tells
			// the caller the touch was used.
			if (!item.m_bRequestRelease && item.hitTest(globalPos)) {
				_getItem(item);
				return true;
			}
		}
		return false;
	}

	// フィールドのゴールドを全部拾う
	public void fieldGoldAllGet()
	{
		foreach (ItemBase item in new ArrayList(_aItem)) {
			// This runs even while paused, and each gold counts toward m_numGetItem and sends its
			// own event.
			if (item.m_info.m_bGold) _getItem(item);
		}
	}

	public void clearTreasure()
	{
		foreach (ItemBase item in new ArrayList(_aItem)) {
			if (item.m_info.m_bTreasure) _removeItem(item);
		}
	}

	public void clearItem()
	{
		foreach (ItemBase item in new ArrayList(_aItem)) {
			_removeItem(item);
		}
	}

	protected void _getItem(ItemBase item)
	{
		ItemFieldBox box = item as ItemFieldBox;
		if (box != null && _treasure != null && _treasure.m_aProfMons.Count > 0) {
			// 宝箱のモンスターが出てくる(箱の解放は受け取り側)
			ProfileMonster mons = _treasure.m_aProfMons[0] as ProfileMonster;
			// Clearing _treasure lets out only the first monster of the list, and only once. The
			// box stays on the list until it is asked to release.
			_treasure = null;
			dispatchEvent(new BattleEvent(BattleEvent.BATEVENT_APPEAR_TREASURE_MONSTER, mons, box));
			return;
		}
		_numGetItem++;
		dispatchEvent(new BattleEvent(BattleEvent.BATEVENT_ITEM_GET, item, null));
		_removeItem(item);
	}

	protected void _removeItem(ItemBase item)
	{
		_aItem.Remove(item);
		item.release();
	}
}
