/*
 * Loads every item profile XML file into a two-level table (category first, then item id) and
 * answers lookups of item data, names, icon paths and reference-book entries. loadData creates one
 * request per file and gives each request its own XmlLoader. Each completion callback parses its
 * file's Item nodes, replaces that category's table and decrements a shared pending counter.
 * m_bEndLoad turns true once that counter reaches zero. Lookups read the shared table directly, so
 * they should wait for m_bEndLoad, because categories whose callback has not run yet are missing
 * or empty. ItemDataLoadRequest only carries a file name and a callback from request creation to
 * the start of loading.
 */
using System;
using System.Collections;
using UnityEngine;

//--------------------
// アイテムデータ管理
//--------------------
public class ProfileItemDataManager
{
	// サイズ指定
	public const int SIZE_S = 0;
	/// <summary>
	/// Marked obsolete as an error, so any use fails to compile. _getFileName never reads the size
	/// argument and always returns the S icon.
	/// </summary>
	[Obsolete("指定してもSで表示されるので、Sを指定するようにして下さい。", true)]
	public const int SIZE_L = 1;
	
	/// <summary>
	/// Set true by _checkLoaded when the pending count hits zero, and read through m_bEndLoad.
	/// </summary>
	private bool _bEndLoad; // ロード完了済みかどうか
	/// <summary>
	/// Outer keys are category values, and inner Hashtables map item id to ProfileItemData. Each
	/// load callback swaps in a whole new inner table for its category rather than adding to the
	/// old one.
	/// </summary>
	private Hashtable _aaItemData; // アイテムのプロフィールデータをHashで格納したもの
	/// <summary>
	/// Number of load callbacks still outstanding. It starts at the request count and each callback
	/// decrements it once.
	/// </summary>
	private int _numLoad;
	
	
	
	/**
	* コンストラクタ
	*/
	public ProfileItemDataManager()
	{
		_bEndLoad = false;
	}
	
	
	/**
	* ロード完了
	*
	* @return 完了していたら true
	*/
	public bool m_bEndLoad
	{
		get{ return _bEndLoad; }
	}


	/**
	* データのロード開始
	*/
	public void loadData()
	{
		// Requests are collected first so the pending count can be taken from their number before
		// any load starts.
		ArrayList aLoad = new ArrayList();
		
		//--------------------
		// プロフィールの取得開始
		//--------------------
		_aaItemData = new Hashtable();

		string itemDir = "item/";

		// 消費アイテム
		ItemDataLoadRequest reqConsumed = new ItemDataLoadRequest(
			itemDir + "item_consumed.xml",
			new XmlLoader.CallbackFunc(this._cbConsumedLoaded)
			);
		
		aLoad.Add(reqConsumed);

		// 装備アイテム
		ItemDataLoadRequest reqEquip = new ItemDataLoadRequest(
			itemDir + "item_equip.xml",
			new XmlLoader.CallbackFunc(this._cbEquipLoaded)
			);
		
		aLoad.Add(reqEquip);

		// Empty tables are placed under keys 1, 4, 7, 10 and 14 before the callbacks run. The
		// per-category list methods below index without a ContainsKey check and need a table under
		// the key. A callback storing under the same key later replaces it.
		_aaItemData[1] = new Hashtable();

		// カートアイテム
		ItemDataLoadRequest reqCart = new ItemDataLoadRequest(
			itemDir + "item_cart.xml",
			new XmlLoader.CallbackFunc(this._cbCartLoaded)
			);
		
		aLoad.Add(reqCart);

		// 種アイテム
		ItemDataLoadRequest reqSeed = new ItemDataLoadRequest(
			itemDir + "item_seed.xml",
			new XmlLoader.CallbackFunc(_cbSeedLoaded)
			);

		aLoad.Add(reqSeed);

		_aaItemData[4] = new Hashtable();
		
		// 肉
		ItemDataLoadRequest reqMeat = new ItemDataLoadRequest(
			itemDir + "item_meat.xml",
			new XmlLoader.CallbackFunc(this._cbMeatLoaded)
			);
		
		aLoad.Add(reqMeat);
		
		_aaItemData[7] = new Hashtable();

		// 仮想の合成アイテム
		ItemDataLoadRequest reqVirtualSynthe = new ItemDataLoadRequest(
			itemDir + "item_virtual.xml",
			new XmlLoader.CallbackFunc(this._cbVirtualSyntheLoaded)
			);

		aLoad.Add(reqVirtualSynthe);

		_aaItemData[10] = new Hashtable();

		// 冒険に重要なアイテム
		ItemDataLoadRequest reqImportant = new ItemDataLoadRequest(
			itemDir + "item_important.xml",
			new XmlLoader.CallbackFunc(this._cbImportantLoaded)
			);
		
		aLoad.Add(reqImportant);

		// ランクアップ用の石
		ItemDataLoadRequest reqRankup = new ItemDataLoadRequest(
			itemDir + "item_rankup.xml",
			new XmlLoader.CallbackFunc(this._cbRankupLoaded)
			);
			
		aLoad.Add(reqRankup);

		// 鍵
		ItemDataLoadRequest reqKey = new ItemDataLoadRequest(
			itemDir + "item_key.xml",
			new XmlLoader.CallbackFunc(this._cbKeyLoaded)
			);
			
		aLoad.Add(reqKey);
		
		// チケット
		ItemDataLoadRequest reqTicket = new ItemDataLoadRequest(
			itemDir + "item_ticket.xml",
			new XmlLoader.CallbackFunc(this._cbTicketLoaded)
			);
			
		aLoad.Add(reqTicket);

		_aaItemData[14] = new Hashtable();
		// ローディング数
		_numLoad = aLoad.Count;
		
		
		//--------------------
		// 全ロード開始
		XmlLoader loader;
		
		// The pending count is already set before this loop. A callback that fires inside load()
		// therefore decrements from the full total rather than from zero.
		foreach(ItemDataLoadRequest req in aLoad)
		{
			// Each file gets its own loader, and the callback for that file releases it.
			loader = new XmlLoader();
			
			loader.load(req.m_filename, req.m_cbLoaded);
			
			// Only clears the request's callback field. The loader already holds its own reference
			// to the delegate, so the callback still fires.
			req.release();
		}
	}
	

	/**
	* アイテムのステータスオブジェクトを取得
	*
	* @param pProfile プロフィールアイテムベース
	*
	* @return バトルステータス
	*/
	public ProfileItemData getItemObject(ProfileItem pProfile)
	{
		// pProfile is dereferenced directly; unlike getItemNameFromSpec, this path has no null
		// guard.
		return getItemObjectFromId(pProfile.m_category, pProfile.m_id);
	}


	/**
	* アイテムのステータスオブジェクトを取得(実引数はアイテムスペック)
	*
	* @param itemSpec アイテムスペック
	*
	* @return バトルステータス
	*/
	public ProfileItemData getItemObjectFromSpec(ItemSpec itemSpec)
	{
		return getItemObjectFromId(itemSpec.m_category, itemSpec.m_id);
	}


	/**
	* アイテムのステータスオブジェクトを取得(実引数はカテゴリとIdの生値)
	*
	* @param category アイテムカテゴリ
	* @param id アイテムId
	*
	* @return バトルステータス
	*/
	public ProfileItemData getItemObjectFromId(int category, int id)
	{
		// The two-step ContainsKey check makes an unknown category and an unknown id both return
		// null instead of throwing.
		if(_aaItemData.ContainsKey(category))
		{
			Hashtable aCat = _aaItemData[category] as Hashtable;

			if(aCat.ContainsKey(id))
			{
				return aCat[id] as ProfileItemData;
			}
		}

		return null;
	}


	/**
	* アイテムの名前を取得
	*
	* @param pProfile プロフィールアイテムベース
	*
	* @return アイテムの名前
	*/
	public string getItemName(ProfileItem pProfile)
	{
		return getItemNameFromId(pProfile.m_category, pProfile.m_id);
	}


	/**
	* アイテムの名前を取得(実引数はアイテムスペック)
	*
	* @param itemSpec アイテムスペック
	*
	* @return アイテムの名前
	*/
	public string getItemNameFromSpec(ItemSpec itemSpec)
	{
		// A null spec gives an empty string without any lookup.
		return (itemSpec != null)? getItemNameFromId(itemSpec.m_category, itemSpec.m_id) : string.Empty;
	}


	/**
	* アイテムの名前を取得(実引数はカテゴリとIdの生値)
	*
	* @param category アイテムカテゴリ
	* @param id アイテムId
	*
	* @return アイテムの名前
	*/
	public string getItemNameFromId(int category, int id)
	{
		ProfileItemData pItem = this.getItemObjectFromId(category, id);
		
		// A missing item maps to string.Empty as well.
		return (pItem != null)? pItem.m_name : string.Empty;
	}


	/**
	* アイコンのファイル名を取得(実引数はアイテムスペック)
	*
	* @param itemSpec アイテムスペック
	* @param size サイズ SIZE_X
	* @param bPath パスを含める
	*
	* @return アイコンのファイル名
	*/
	public string getFileNameFromSpec(ItemSpec itemSpec, int size, bool bPath = true)
	{
		// A null lookup result flows into _getFileName, which turns it into an empty string.
		return _getFileName(getItemObjectFromSpec(itemSpec), size, bPath);
	}


	/**
	* アイコンのファイル名を取得(実引数はItemBase)
	*
	* @param pProfile プロフィールアイテムベース
	* @param size サイズ SIZE_X
	* @param bPath パスを含める
	*
	* @return アイコンのファイル名
	*/
	public string getFileNameFromItemBase(ProfileItem pProfile, int size, bool bPath = true)
	{
		return _getFileName(getItemObject(pProfile), size, bPath);
	}
	

	/**
	* アイコンのファイル名を取得(実引数はカテゴリとIdの生値)
	*
	* @param category アイテムカテゴリ
	* @param id アイテムId
	* @param size サイズ
	* @param bPath パスを含める
	*
	* @return アイコンのファイル名
	*/
	public string getFileNameFromId(int category, int id, int size = 0, bool bPath = true)
	{
		// size defaults to 0, the SIZE_S value, and _getFileName does not read it anyway.
		return _getFileName(this.getItemObjectFromId(category, id), size, bPath);
	}


	/**
	* 指定カテゴリのファイル名を取得
	*
	* @param category カテゴリ
	* @param size アイコンのサイズ
	* @param bPath パスを含める
	*
	* @return 取得したファイル名
	*/
	public ArrayList getFileNameAryInCategory(int category, int size, bool bPath = true)
	{
		ArrayList ret = new ArrayList();

		// Requires a table under category, because there is no ContainsKey guard here. Null
		// entries are skipped, so the result can be shorter than the table.
		Hashtable aCat = _aaItemData[category] as Hashtable;
		foreach(ProfileItemData data in aCat.Values)
		{
			if(data != null)
			{
				ret.Add(_getFileName(data, size, bPath));
			}
		}

		return ret;
	}

	

	/**
	* 指定のカテゴリのIDのステータスオブジェクト配列を取得
	*
	* @param category カテゴリ
	*
	* @return 取得したオブジェクト
	*/
	public ArrayList getItemObjectAryFromCategory(int category)
	{
		ArrayList ret = new ArrayList();
		// Has the same precondition as getFileNameAryInCategory. Entries are added without a null
		// check, in Hashtable enumeration order, which is unspecified.
		Hashtable aCat = _aaItemData[category] as Hashtable;

		// NOTE:プロフィール側にnullが入ることはない
		foreach(ProfileItemData data in aCat.Values)
		{
			ret.Add(data);
		}

		return ret;
	}
	
	
	/**
	* 名前からアイテム情報を逆引き
	*
	* @param name アイテム名
	*
	* @return アイテム情報
	*/
	public ProfileItemData getItemFromName(string name)
	{
		// Linear scan over every category and item. The first name match in Hashtable enumeration
		// order wins, so which item comes back is unspecified when two items share a name.
		foreach(Hashtable aCat in _aaItemData.Values)
		{
			foreach(ProfileItemData profie in aCat.Values)
			{
				if(profie == null)
				{
					continue;
				}
				
				if(profie.m_name == name)
				{
					// Returns a new ProfileItemData filled by copy() instead of the stored
					// instance.
					ProfileItemData ret = new ProfileItemData();
					ret.copy(profie);
					
					return ret;
				}
			}
		}
		
		return null;
	}
	

	/**
	* 図鑑に表示して良いアイテムのステータスオブジェクト配列を取得
	*
	* @return 取得したオブジェクト
	*/
	public ArrayList searchReferenceBookItemAll()
	{
		ArrayList ret = new ArrayList();

		foreach(Hashtable aCat in _aaItemData.Values)
		{
			foreach(ProfileItemData p in aCat.Values)
			{
				if(p == null || p.m_bIsShowReferenceBook == false)
				{
					continue;
				}
				// Collects the m_spec value, not the profile object, of each non-null item whose
				// reference-book flag is set.
				ret.Add(p.m_spec);
			}
		}

		return ret;
	}


	//-- Private functions.
	/**
	* ファイル名取得
	*/
	private string _getFileName(ProfileItemData pItem, int size, bool bPath)
	{
		if(pItem != null)
		{
			string dir = string.Empty;
			// Always the S icon field, whatever size was asked. Example: "a.png" with bPath true
			// gives "item/Icon/a.png", and with bPath false just "a.png".
			string file = pItem.m_iconFileS;

			if(bPath)
			{
				dir = "item/Icon/";
			}

			return dir + file;
		}

		// A missing item yields an empty string instead of a bare directory.
		return string.Empty;
	}
	
	
	//-- Loading callback.
	public void _cbConsumedLoaded(XmlLoader loader)
	{
		// Runs when item_consumed.xml finishes loading. Each direct child element named Item
		// becomes a profile keyed by its id, and a later duplicate id overwrites the earlier one.
		// The finished table replaces the category slot in one assignment.
		XMLNode itemXml = loader.m_xml;
		
		Hashtable pAllData = new Hashtable();
		XMLNodeList xmlList = itemXml.elements();
		foreach (XMLNode node in xmlList)
		{
			if(node.localName().ToString() != "Item")
			{
				continue;
			}
			
			ProfileItemData pItem = ProfileItemData.createProfile(node);
			pAllData[pItem.m_id] = pItem;
		}
		_aaItemData[ProfileItem.CATEGORY_CONSUMED] = pAllData;
		
		loader.release();
		
		// Must stay last in every callback. When it brings the count to zero, m_bEndLoad turns
		// true, and every table has to be in place by then.
		_checkLoaded();
	}
	
	// 装備
	public void _cbEquipLoaded(XmlLoader loader)
	{
		// Same steps as the consumed callback, applied to item_equip.xml.
		XMLNode itemXml = loader.m_xml;
		
		Hashtable pAllData = new Hashtable();
		XMLNodeList xmlList = itemXml.elements();
		foreach (XMLNode node in xmlList)
		{
			if(node.localName().ToString() != "Item")
			{
				continue;
			}
			
			ProfileItemData pItem = ProfileItemData.createProfile(node);
			pAllData[pItem.m_id] = pItem;
		}
		_aaItemData[ProfileItem.CATEGORY_EQUIP] = pAllData;
		
		loader.release();
		
		_checkLoaded();
	}
	
	// カート
	public void _cbCartLoaded(XmlLoader loader)
	{
		// Same steps as the consumed callback, applied to item_cart.xml.
		XMLNode itemXml = loader.m_xml;
		
		Hashtable pAllData = new Hashtable();
		XMLNodeList xmlList = itemXml.elements();
		foreach (XMLNode node in xmlList)
		{
			if(node.localName().ToString() != "Item")
			{
				continue;
			}
			
			ProfileItemData pItem = ProfileItemData.createProfile(node);
			pAllData[pItem.m_id] = pItem;
		}
		_aaItemData[ProfileItem.CATEGORY_CART] = pAllData;
		
		loader.release();
		
		_checkLoaded();
	}
	
	// 種
	public void _cbSeedLoaded(XmlLoader loader)
	{
		// Same steps as the consumed callback, applied to item_seed.xml.
		XMLNode itemXml = loader.m_xml;
		
		Hashtable pAllData = new Hashtable();
		XMLNodeList xmlList = itemXml.elements();
		foreach (XMLNode node in xmlList)
		{
			if(node.localName().ToString() != "Item")
			{
				continue;
			}
			
			ProfileItemData pItem = ProfileItemData.createProfile(node);
			pAllData[pItem.m_id] = pItem;
		}
		_aaItemData[ProfileItem.CATEGORY_SEED] = pAllData;
		
		loader.release();
		
		_checkLoaded();
	}
	
	// 肉
	public void _cbMeatLoaded(XmlLoader loader)
	{
		XMLNode itemXml = loader.m_xml;
		
		Hashtable pAllData = new Hashtable();
		// This callback and the ones after it use GetNodeList("Item") instead of filtering
		// elements() by local name.
		foreach (XMLNode node in itemXml.GetNodeList("Item"))
		{
			ProfileItemData pItem = ProfileItemData.createProfile(node);
			pAllData[pItem.m_id] = pItem;
		}
		
		_aaItemData[ProfileItem.CATEGORY_MEAT] = pAllData;
		
		loader.release();
		
		_checkLoaded();
	}
	
	// 仮想合成アイテム
	private void _cbVirtualSyntheLoaded(XmlLoader loader)
	{
		// Same steps as the meat callback, applied to item_virtual.xml; the remaining callbacks
		// repeat the same steps for their own files.
		XMLNode itemXml = loader.m_xml;
			
		Hashtable pAllData = new Hashtable();
		foreach (XMLNode node in itemXml.GetNodeList("Item")) 
		{
			ProfileItemData pItem = ProfileItemData.createProfile(node);
			pAllData[pItem.m_id] = pItem;
		}
		
		_aaItemData[ProfileItem.CATEGORY_VITURL_SYNTHE] = pAllData;
		
		loader.release();
		
		_checkLoaded();
	}
	
	// 冒険で必要なアイテム
	private void _cbImportantLoaded(XmlLoader loader)
	{
		XMLNode itemXml = loader.m_xml;
			
		Hashtable pAllData = new Hashtable();
		foreach (XMLNode node in itemXml.GetNodeList("Item")) 
		{
			ProfileItemData pItem = ProfileItemData.createProfile(node);
			pAllData[pItem.m_id] = pItem;
		}
		
		_aaItemData[ProfileItem.CATEGORY_IMPORTANT] = pAllData;
		
		loader.release();
		
		_checkLoaded();
	}
	// ランクアップ用の石
	private void _cbRankupLoaded(XmlLoader loader)
	{
		XMLNode itemXml = loader.m_xml;
			
		Hashtable pAllData = new Hashtable();
		foreach(XMLNode node in itemXml.GetNodeList("Item")) 
		{
			ProfileItemData item = ProfileItemData.createProfile(node);
			pAllData[item.m_id] = item;
		}
		
		_aaItemData[ProfileItem.CATEGORY_RANKUP] = pAllData;
		
		loader.release();
		
		_checkLoaded();
	}
	
	// 鍵
	private void _cbKeyLoaded(XmlLoader loader)
	{
		XMLNode itemXml = loader.m_xml;
			
		Hashtable pAllData = new Hashtable();
		foreach(XMLNode node in itemXml.GetNodeList("Item")) 
		{
			ProfileItemData item = ProfileItemData.createProfile(node);
			pAllData[item.m_id] = item;
		}
		
		_aaItemData[ProfileItem.CATEGORY_KEY] = pAllData;
		
		loader.release();
		
		_checkLoaded();
	}
	
	// チケット
	private void _cbTicketLoaded(XmlLoader loader)
	{
		XMLNode itemXml = loader.m_xml;
			
		Hashtable pAllData = new Hashtable();
		foreach(XMLNode node in itemXml.GetNodeList("Item")) 
		{
			ProfileItemData item = ProfileItemData.createProfile(node);
			pAllData[item.m_id] = item;
		}
		
		_aaItemData[ProfileItem.CATEGORY_TICKET] = pAllData;
		
		loader.release();
		
		_checkLoaded();
	}


	/**
	* ロード完了チェック
	*/
	private void _checkLoaded()
	{
		// Example: with ten requests, the tenth callback takes the count from 1 to 0 and sets the
		// flag, while the earlier callbacks only decrement.
		this._numLoad--;
		
		if(_numLoad == 0)
		{
			this._bEndLoad = true;
		}
	}
}


/**
 * アイテムデータロード用リクエスト
 */
public class ItemDataLoadRequest
{
	private string _filename;
	private XmlLoader.CallbackFunc _cbLoaded;


	/**
	* コンストラクタ
	*
	* @param filename ファイル名
	* @param cbLoaded ロード完了時のコールバック
	*/
	public ItemDataLoadRequest(string filename, XmlLoader.CallbackFunc cbLoaded)
	{
		this._filename = filename;
		this._cbLoaded = cbLoaded;
	}


	/**
	* リソースの破棄
	*/
	public void release()
	{
		// After this call m_cbLoaded returns null, so a request is only useful until its load has
		// been started.
		this._cbLoaded = null;
	}


	/**
	* ファイル名
	*/
	public string m_filename
	{
		get{ return this._filename; }
	}


	/**
	* コールバック
	*/
	public XmlLoader.CallbackFunc m_cbLoaded
	{
		get{ return this._cbLoaded; }
	}
}
