/*
 * Represents an item by its category and id, held in an ItemSpec, and defines the item category
 * constants as aliases of ConstDefine values. setProfile rebuilds the spec from a server
 * Hashtable, and isEqual compares category and id. A fixed list of virtual item ids marks treasure
 * boxes, and getTreasureBoxMcName maps each of those ids to a clip name by its position in the
 * list. ProfileItemCarriage extends ProfileItemData with carriage stats read from XML attributes.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 取得したアイテムに関する情報
/// </summary>
public class ProfileItem
{
	// カテゴリ(ConstDefine.ITEM_CATEGORY_* と同じ値)
	public const int CATEGORY_CONSUMED		= ConstDefine.ITEM_CATEGORY_CONSUME;
	public const int CATEGORY_CART			= ConstDefine.ITEM_CATEGORY_CARRIAGE;
	public const int CATEGORY_SEED			= ConstDefine.ITEM_CATEGORY_SEED;
	public const int CATEGORY_MEAT			= ConstDefine.ITEM_CATEGORY_MEAT;
	public const int CATEGORY_VITURL_SYNTHE	= ConstDefine.ITEM_CATEGORY_VIRTUAL;
	public const int CATEGORY_IMPORTANT		= ConstDefine.ITEM_CATEGORY_IMPORTANT;
	public const int CATEGORY_EQUIP			= ConstDefine.ITEM_CATEGORY_EQUIP;
	public const int CATEGORY_RANKUP		= ConstDefine.ITEM_CATEGORY_RANKUP;
	public const int CATEGORY_KEY			= ConstDefine.ITEM_CATEGORY_KEY;
	public const int CATEGORY_TICKET		= ConstDefine.ITEM_CATEGORY_TICKET;
	public enum Category
	{
		Treasure = ConstDefine.ITEM_CATEGORY_VIRTUAL,	// すてきなおもちゃ(宝箱は仮想アイテム)
	}

	public static ArrayList A_CATEGORY_TO_MSG_ID =	new ArrayList() { 251, 252, 253, 254, 255 };
	/// <summary>
	/// The position of each id selects the clip name in getTreasureBoxMcName, so the two lists must
	/// keep the same order and length.
	/// </summary>
	private static List<int> _A_ID_VIRTUAL_ITEM_TREASURE_BOX = new List<int>(){ 589824,
																				589829,
																				589830,
																				589831,
	};
	
	protected ItemSpec _spec;// アイテム仕様
	
	public int m_category {
		get {
			return this._spec.m_category;
		}
	}
	public int m_id {
		get {
			return this._spec.m_id;
		}
	}
	public ItemSpec m_spec {
		get {
			return this._spec.clone();
		}
	}

	/// <summary>
	/// With no arguments the spec holds category -1 and id -1 until setProfile or setXml replaces
	/// it.
	/// </summary>
	public ProfileItem(int category = -1,  int id = -1)
	{
		this._spec = new ItemSpec(category, id);
	}
	
	/**
	 * サーバから送られてきたオブジェクトデータの解析
	 */
	public virtual void setProfile(Hashtable itemObj)
	{
		this._spec = new ItemSpec((int)AScomp.toInt(itemObj["category"]), (int)AScomp.toInt(itemObj["id"]));
	}
	
	/**
	 * アイテム情報の比較
	 * @param other 比較対象
	 */
	public virtual bool isEqual(ProfileItem other)
	{
		if (other == null) {
			return false;
		}
		// A null argument returns false instead of throwing.
		return (this.m_category == other.m_category && this.m_id == other.m_id);
	}

	public virtual bool isTreasureBox() {
		// Checks the spec's m_itemId, not m_id.
		return _A_ID_VIRTUAL_ITEM_TREASURE_BOX.Contains(_spec.m_itemId);
	}

	public virtual string getTreasureBoxMcName() {
		string[] a = { "ItemboxMc", "treasureBoxMcCopper", "treasureBoxMcSilver", "treasureBoxMcGold" };
		// IndexOf returns -1 for an id not in the list, which makes the array index throw, so call
		// this only when isTreasureBox is true. For example, 589830 is at position 2 and maps to
		// "treasureBoxMcSilver".
		return a [_A_ID_VIRTUAL_ITEM_TREASURE_BOX.IndexOf (_spec.m_itemId)];
	}
}

/// <summary>
/// 馬車に関するプロフィール
/// </summary>
public class ProfileItemCarriage : ProfileItemData
{
	public int m_type;
	public string m_swfFile;
	public int m_hp;
	public int m_spd;
	public int m_weight;
	public int m_luk;
	
	public ProfileItemCarriage():base()
	{
		// The category is set to carriage at construction, but setXml replaces the spec with the
		// category and id from the XML.
		this._spec = new ItemSpec((int)ITEM_CATEGORY.ITEM_CATEGORY_CARRIAGE, -1);
	}
	
	public override void setXml(XMLNode dataXml)
	{
		// The base class reads the shared fields first. A missing swf attribute throws at
		// ToString.
		base.setXml(dataXml);
		this.m_type		= System.Convert.ToInt32(dataXml["@type"]);
		this.m_swfFile 	= dataXml["@swf"].ToString();
		this.m_hp 		= System.Convert.ToInt32(dataXml["@hp"]);
		this.m_spd 		= System.Convert.ToInt32(dataXml["@spd"]);
		this.m_weight 	= System.Convert.ToInt32(dataXml["@weight"]);
		this.m_luk 		= System.Convert.ToInt32(dataXml["@luk"]);
	}

}
