public class RankupItemInfo {

	private readonly ProfileItemData _itemData;

	public RankupItemInfo(ProfileItemData itemData, int needNum) {
		this.m_num = needNum;
		this._itemData = itemData;
	}

	public int m_num {get;private set;}
	
	public int m_id {
		get {return this._itemData.m_id;}
	}
	public int m_category {
		get {return this._itemData.m_category;}
	}
	public string m_name {
		get {return this._itemData.m_name;}
	}

	public string getBackGroundLabel() {
		
		// The cast yields null when the item is not a rank-up item, and then the default label
		// is returned.
		var rankupItem = (this._itemData != null) ? (this._itemData as ProfileItemRankup) : null; 
		return (rankupItem != null) ? rankupItem.m_bgLabel : "default";
	}
}
