/*
 * Single shared access point to the rank-up data: loadData starts the XML load and m_bEndLoad
 * reports when it has finished. getNeedItemInfo turns the next rank's requirement rows into
 * RankupItemInfo objects with their item data. isHaveItemRankup checks the player's rank-up
 * inventory against every requirement, and both need the data to be loaded first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RankupManager {
	
	private static RankupManager _instance = new RankupManager();
	private readonly RankupData _data = new RankupData();

	private RankupManager() {
	}
	public static RankupManager getInstance() {
		return _instance;
	}

	public bool m_bEndLoad {
		get {
			return this._data.m_bIsLoaded;
		}
	}

	public void loadData() {
		this._data.load();
	}


	public List<RankupItemInfo> getNeedItemInfo(ProfileMonster monster) {
		var itemNumList = this._data.getNeedItemInfos(monster);
		return itemNumList.Select((p)=>{
			return new RankupItemInfo(
				ProfileSystem.m_pItemDataManager.getItemObjectFromId(p.m_category, p.m_id), p.m_num);
		}).ToList();
	}
	public List<ProfileItemInventory> getOwnedItemForRankup(ProfileMonster monster) {
		int CATEGORY_RANKUP_ITEM= 13;
		var aItemOwned = ProfileSystem.m_profileUser.getItemInventoryAry(CATEGORY_RANKUP_ITEM)
		.OfType<ProfileItemInventory>()
			.ToArray();
		return new List<ProfileItemInventory>(aItemOwned);
	}


	/// <summary>
	/// 所持してるアイテムで昇格可能か判定。
	/// </summary>
	public bool isHaveItemRankup(ProfileMonster monster) {
		var itemNumArray = this._data.getNeedItemInfos(monster);

		int CATEGORY_RANKUP_ITEM= 13;
		var aItemOwned = ProfileSystem.m_profileUser.getItemInventoryAry(CATEGORY_RANKUP_ITEM)
			.OfType<ProfileItemInventory>()
			.ToArray();
		
		// An empty requirement list makes All return true.
		return itemNumArray.All((targetItemNum)=>{
			return this._isHoldMore(targetItemNum, aItemOwned);
		});
	}
	/// <summary>
	/// Compares with the first inventory entry of the same category and id. Example: needing 3 and
	/// owning 5 gives true; owning 2 gives false.
	/// </summary>
	private bool _isHoldMore(RankupData.ItemNum targetItemNum, ProfileItemInventory[] aItemOwned) {
		var ownedItem = aItemOwned.FirstOrDefault((profItem)=>{
			return (profItem.m_category == targetItemNum.m_category && 
				profItem.m_id == targetItemNum.m_id);
		});

		if(ownedItem == null) return false;	//一つも所持していない

		return (targetItemNum.m_num <= ownedItem.m_num);
	}
}
