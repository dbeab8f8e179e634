/*
 * Holds the master data shared by the item types: name, icon, description, buy and sell prices,
 * reference book number, sell, synthesis and destroy permissions, expiry and related values, all
 * read from an XML node. createProfile reads the Category attribute, builds the matching subclass
 * and calls its setXml. Each subclass's setXml extends this base version after calling it. copy
 * duplicates the base fields from another instance. setProfile from a Hashtable only raises an
 * assertion here. useItem does nothing in this class; consumables override it.
 */
using System.Collections;

/// <summary>
/// アイテムに関する情報
/// </summary>
public class ProfileItemData : ProfileItem
{
	protected string _explanation;
	/// <summary>
	/// アイテムの解説
	/// </summary>
	public string m_explanation {
		get {
			return _explanation;
		}
	}
	protected string _iconFile;
	/// <summary>
	/// アイコンファイル名
	/// </summary>
	public string m_iconFile {
		get {
			return _iconFile;
		}
	}
	protected string _name;
	/// <summary>
	/// アイテムの名前
	/// </summary>
	public string m_name {
		get {
			return _name;
		}
	}

	protected int _sell;	// 売却金額
	public int m_sell {
		get {
			return _sell;
		}
		set {
			_sell = value;
		}
	}

	protected int _multiSell;	// 売却金額
	public int m_multiSell {
		get {
			return _multiSell;
		}
		set {
			_multiSell = value;
		}
	}

	protected int _buy;	// かいたしろマーク 買う値段
	public int m_buy {
		get {
			return _buy;
		}
		set {
			_buy = value;
		}
	}

	protected int _buyMax;
	public int m_buyMax {
		get {
			return _buyMax;
		}
		set {
			_buyMax = value;
		}
	}
	
	/// <summary>
	/// Small icon name: an icon base of "herb" gives "herbs.png", and m_iconFileL gives
	/// "herbl.png".
	/// </summary>
	public string m_iconFileS {		// アイコンファイル
		get{
			return m_iconFile + "s.png";
		}
	}
	
	public string m_iconFileL {		// アイコンファイル
		get{
			return m_iconFile + "l.png";
		}
	}

	protected int _referenceBookNum;		// 参照する図鑑Ｎｏ．該当なしユーザー操作不可の場合 ０
	public int m_referenceBookNum {
		get {
			return _referenceBookNum;
		}
		set {
			this._referenceBookNum = value;
		}
	}

	protected string _trivia;		// Wiki参照アドレス
	public string m_trivia {
		get {
			return _trivia;
		}
		set {
			this._trivia = value;
		}
	}

	protected string _kana;
	public string m_kana {
		get {
			return _kana;
		}
		set {
			this._kana = value;
		}
	}
	
	protected int _bound;	//キャラクター、有形　の場合‐１、　無形のばあい０
	public int m_bound{
		get{
			return this._bound;
		}
	}

	protected int _distance;	// 距離の場合
	public int m_distance{
		get{
			return this._distance;
		}
	}

	protected bool _bIsCanSell;// 1：販売可、0：販売不可
	public bool m_bIsCanSell {
		get {
			return _bIsCanSell;
		}
	}

	/// <summary>
	/// Depends only on a positive multiSell price and ignores the canSell flag.
	/// </summary>
	public bool m_bIsCanMultiSell {
		get {
			return _multiSell > 0;
		}
	}

	protected bool _bIsCanSynthe;// 1：合成可、0：合成不可
	public bool m_bIsCanSynthe {
		get {
			return _bIsCanSynthe;
		}
	}
	
	/// <summary>
	/// True only for a positive number, while isShowReferenceBook is true for any nonzero value, so
	/// the two differ for negative numbers.
	/// </summary>
	public bool m_bIsShowReferenceBook {
		get {
			return (0 < _referenceBookNum)? true: false;
		}
	}
	
	protected int _expire;		//有効期限
	public int m_expire {
		get {
			return _expire;
		}
	}

	protected bool _bIsCanDestroy;// 1：破棄可、0：破棄不可
	public bool m_bIsCanDestroy {
		get {
			return _bIsCanDestroy;
		}
	}
	
	/// <summary>
	/// The spec starts at category -1 and id -1 until setXml or copy replaces it.
	/// </summary>
	public ProfileItemData(): base(-1, -1)
	{
	}

	public override void setProfile(Hashtable objectData)
	{
		// Only asserts; the spec and all fields are left unchanged.
		DebugUtil.assert(false, "ItemData.SetProdile は、未実装なので使用禁止！");
	}

	public virtual void setXml(XMLNode dataXml) {
		// Reads the capitalised @Category attribute, the same key createProfile uses to choose the
		// subclass.
		this._spec		= new ItemSpec(AScomp.toInt(dataXml["@Category"]), AScomp.toInt(dataXml["@id"]));
		this._iconFile	= AScomp.toString(dataXml["@icon"]);
		this._name		= AScomp.toString(dataXml["@name"]);
		// Each [br] marker becomes a newline; a missing message gives an empty string.
		this._explanation = dataXml.ContainsKey("@message") ? dataXml["@message"].ToString().Replace("[br]", "\n") : string.Empty;
		this._buy		= AScomp.toInt(dataXml["@buy"]);
		this._sell		= AScomp.toInt(dataXml["@sell"]);
		this._multiSell	= AScomp.toInt(dataXml["@multiSell"]);
		this.m_referenceBookNum = AScomp.toInt(dataXml["@bookNum"]);
		this.m_trivia	= dataXml.ContainsKey("@trivia") ? dataXml["@trivia"].ToString() : string.Empty;
		this.m_kana		= dataXml.ContainsKey("@kana") ? dataXml["@kana"].ToString() : string.Empty;
		// Defaults to -1 when the attribute is missing or empty; otherwise the parsed value is
		// used.
		this._bound		= dataXml.ContainsKey("@bound") && dataXml["@bound"].ToString() != string.Empty ? AScomp.toInt(dataXml["@bound"]) : -1;
		this._distance	= AScomp.toInt(dataXml["@distance"]);
		// Only exactly 1 counts as true here, so a value of 2 reads as false, unlike the nonzero
		// checks in ProfileItemConsume.
		this._bIsCanSell			= (AScomp.toInt(dataXml["@canSell"]) == 1 ? true : false);
		this._bIsCanSynthe			= (AScomp.toInt(dataXml["@canSynthe"]) == 1 ? true : false);
		this._expire				= AScomp.toInt(dataXml["@expire"]);
		this._bIsCanDestroy			= (AScomp.toInt(dataXml["@canDestroy"]) == 1 ? true : false);
		// Fixed at 99 regardless of the XML; copy resets it to the same value.
		this._buyMax = 99;
	}

	/// <summary>
	/// Copies only the fields of this class. Subclass fields, such as consumable damage values,
	/// keep whatever this instance already had.
	/// </summary>
	public void copy(ProfileItemData item) {
		this._spec				= item._spec.clone();
		this._iconFile			= item._iconFile;
		this._name				= item._name;
		this._explanation		= item._explanation;
		this._buy				= item.m_buy;
		this._sell				= item.m_sell;
		this._multiSell			= item.m_multiSell;
		this.m_referenceBookNum = item.m_referenceBookNum;
		this.m_trivia			= item.m_trivia;
		this.m_kana				= item.m_kana;
		this._bound				= item.m_bound;
		this._distance			= item.m_distance;
		this._bIsCanSell		= item.m_bIsCanSell;
		this._bIsCanSynthe		= item.m_bIsCanSynthe;
		this._expire			= item.m_expire;
		this._bIsCanDestroy		= item.m_bIsCanDestroy;
		this._buyMax = 99;
	}

	//-------------------------------------------------
	/// <summary>
	/// プロフィール作成
	/// </summary>
	/// <param name='itemDataXml'>
	/// Item data xml.
	/// </param>
	//-------------------------------------------------
	public static ProfileItemData createProfile( XMLNode itemDataXml ) {
		// Read once to choose the subclass; that subclass's setXml reads it again when it builds
		// the spec.
		int wCategory = AScomp.toInt( itemDataXml["@Category"] );		// カテゴリ取得
		ProfileItemData profileItem = null;
		switch( wCategory ) {
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_CONSUME:	// 消耗品
			ProfileItemConsume itemConsume = new ProfileItemConsume();
			itemConsume.setXml( itemDataXml );
			profileItem = itemConsume;
			break;
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_CHARACTER:	// キャラクター
			// The character, food, material and raid boss categories throw instead of returning an
			// item.
			throw new System.Exception("無効なアイテム読み込み(ITEM_CATEGORY_CHARACTER)");
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_CARRIAGE:	// 馬車
			ProfileItemCarriage itemCarriage = new ProfileItemCarriage();
			itemCarriage.setXml( itemDataXml );
			profileItem = itemCarriage;
			break;
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_SEED:	// 種
			ProfileItemSeed itemSeed = new ProfileItemSeed();
			itemSeed.setXml( itemDataXml );
			profileItem = itemSeed;
			break;
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_FOOD:	// 食物
			throw new System.Exception("無効なアイテム読み込み(ITEM_CATEGORY_FOOD)");
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_MEAT:	// 肉
			ProfileItemMeat itemMeat = new ProfileItemMeat();
			itemMeat.setXml( itemDataXml );
			profileItem = itemMeat;
			break;
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_MATERIAL:	// 素材
			throw new System.Exception("無効なアイテム読み込み(ITEM_CATEGORY_MATERIAL)");
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_VIRTUAL_ITEM:		// 仮想アイテム
			ProfileItemVirtual itemVirtual = new ProfileItemVirtual();
			itemVirtual.setXml( itemDataXml );
			profileItem = itemVirtual;
			break;
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_RAIDBOSS:	// レイドボス核
			throw new System.Exception("無効なアイテム読み込み(ITEM_CATEGORY_RAIDBOSS)");
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_IMPORTANT:		// 大切なもの
			ProfileItemImportant itemImportant = new ProfileItemImportant();
			itemImportant.setXml( itemDataXml );
			profileItem = itemImportant;
			break;
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_EQUIP:		// 装備品
			ProfileItemEquip itemEquip = new ProfileItemEquip();
			itemEquip.setXml( itemDataXml );
			profileItem = itemEquip;
			break;

		case (int)ITEM_CATEGORY.ITEM_CATEGORY_RANKUP:		// ランクアップモンスターチップス
			ProfileItemRankup itemRankup = new ProfileItemRankup();
			itemRankup.setXml( itemDataXml );
			profileItem = itemRankup;
			break;
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_KEY:		//鍵
			ProfileItemKey key = new ProfileItemKey();
			key.setXml( itemDataXml );
			profileItem = key;
			break;
		case (int)ITEM_CATEGORY.ITEM_CATEGORY_TICKET:		// 召喚チケット
			ProfileItemTicket wTicket = new ProfileItemTicket();
			wTicket.setXml( itemDataXml );
			profileItem = wTicket;
			break;
		// After the assertion, null is returned for an unknown category, so callers receive null.
		default:
			DebugUtil.assert(false, "不明なアイテムカテゴリ " + wCategory);
			break;
			
		}
		return profileItem;
	}
	
	public bool isShowReferenceBook () {
		return (m_referenceBookNum == 0)? false: true;
	}

	/// <summary>
	/// Does nothing by default; ProfileItemConsume overrides it to apply its effect.
	/// </summary>
	public virtual void useItem(IItemUsable mons, int numUse, pumpkin.display.DisplayObjectContainer effParent, EffectManager effMng, IParadeRule paradeRule) {

	}
}
