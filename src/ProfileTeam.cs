using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Holds team item and item category definitions read from the team item XML, keyed by their
/// integer ids.
/// </summary>
public class ProfileTeamItemManager
{
	private bool _bInit;
	private Hashtable _oItemData;
	private Hashtable _oItemCategoryData;

	/// <summary>
	/// 初期化されたかどうか.
	/// </summary>
	public bool m_bInit { get { return _bInit; } }

	/// <summary>
	/// Initializes a new instance of the <see cref="ProfileTeamItemManager"/> class.
	/// </summary>
	public ProfileTeamItemManager()
	{
		// The tables start empty so lookups and list calls before the load callback completes
		// return null or empty results instead of throwing.
		_bInit = false;
		_oItemData = new Hashtable();
		_oItemCategoryData = new Hashtable();
	}

	/// <summary>
	/// ファイル名取得.
	/// </summary>
	/// <returns></returns>
	public static string getRegistFileName()
	{
		return "parameter/teamItem.xml";
	}

	/// <summary>
	/// ロード.
	/// </summary>
	public void load()
	{
		// Loading is asynchronous; m_bInit stays false until _cbXmlLoaded has filled both tables.
		ResourceManager.getInstance().load(getRegistFileName(), _cbXmlLoaded);
	}

	/// <summary>
	/// XMLの読み込み完了
	/// </summary>
	private void _cbXmlLoaded(ResourceManager.IResourceLoader a)
	{
		XMLNode xml = ResourceManager.getInstance().createXml(getRegistFileName());

		// The tables are replaced rather than cleared, so a repeated load drops entries that
		// vanished from the file.
		_oItemData = new Hashtable();
		foreach (XMLNode node in xml.GetNodeList("TeamItem"))
		{
			XMLNode cur_node = node;
			ProfileTeamItem cur_member = new ProfileTeamItem();
			cur_member.setXml(cur_node);

			// Items sharing an id overwrite one another; the last node in file order wins.
			_oItemData[cur_member.m_itemId] = cur_member;
		}

		_oItemCategoryData = new Hashtable();
		foreach (XMLNode node in xml.GetNodeList("ItemCategory"))
		{
			XMLNode cur_node = node;
			ProfileTeamItemCategory cur_member = new ProfileTeamItemCategory();
			cur_member.setXml(cur_node);

			_oItemCategoryData[cur_member.m_categoryId] = cur_member;
		}

		// Set only after both tables are built, so m_bInit never reports a half-filled manager.
		_bInit = true;
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public void release()
	{
		// After release the tables are null, so every getter below throws until load runs again.
		_oItemData = null;
		_oItemCategoryData = null;
	}

	/// <summary>
	/// アイテムデータ取得.
	/// </summary>
	/// <param name="itemId">The item identifier.</param>
	/// <returns></returns>
	public ProfileTeamItem getItemData(int itemId)
	{
		if (_oItemData.ContainsKey(itemId))
		{
			return _oItemData[itemId] as ProfileTeamItem;
		}
		return null;
	}

	/// <summary>
	/// アイテムデータリスト取得
	/// </summary>
	/// <returns></returns>
	public ArrayList getItemDataList()
	{
		var result = new ArrayList();
		// Hashtable enumeration order is unspecified, so callers must not rely on the order of the
		// returned list.
		foreach (ProfileTeamItem data in _oItemData.Values)
		{
			result.Add(data);
		}
		return result;
	}

	/// <summary>
	/// アイテムのID種別を全て持つHashSetを取得する
	/// </summary>
	/// <returns></returns>
	public HashSet<int> getAllItemIdList()
	{
		var res = new HashSet<int>();
		foreach (ProfileTeamItem data in _oItemData.Values)
		{
			res.Add(data.m_itemId);
		}
		return res;
	}

	/// <summary>
	/// アイテムデータリスト取得(指定のタイプのみ).
	/// </summary>
	/// <param name="type">The type.</param>
	/// <returns></returns>
	public ArrayList getItemDataListFromType(int type)
	{
		var result = new ArrayList();
		foreach (ProfileTeamItem data in _oItemData.Values)
		{
			if (data.m_type == type)
			{
				result.Add(data);
			}
		}
		return result;
	}

	/// <summary>
	/// アイテムデータリスト取得(指定カテゴリのみ).
	/// </summary>
	/// <param name="category">The category.</param>
	/// <returns></returns>
	public ArrayList getItemDataListFromCategory(int category)
	{
		var result = new ArrayList();
		foreach (ProfileTeamItem data in _oItemData.Values)
		{
			if (data.m_categoryId == category)
			{
				result.Add(data);
			}
		}
		return result;
	}

	/// <summary>
	/// 指定のレベルの範囲内のアイテムカテゴリを取得する
	/// </summary>
	/// <param name="lowLevel">The low level.</param>
	/// <param name="highLevel">The high level.</param>
	/// <returns></returns>
	public List<int> getItemCategoryListRangeLevel(int lowLevel, int highLevel)
	{
		// The set keeps each category once even when several items in range share it; the
		// resulting list order is not defined.
		var aCategory = new HashSet<int>();
		// アイテム
		foreach (ProfileTeamItem data in _oItemData.Values)
		{
			// Both bounds are inclusive; lowLevel 3 and highLevel 5 matches items requiring level
			// 3, 4 or 5, and a low bound above the high bound matches nothing.
			if (lowLevel <= data.m_requireLevel && data.m_requireLevel <= highLevel)
			{
				aCategory.Add(data.m_categoryId);
			}
		}
		return new List<int>(aCategory);
	}

	/// <summary>
	/// アイテム有無.
	/// </summary>
	/// <param name="lowLevel">最低レベル</param>
	/// <param name="highLevel">最高レベル</param>
	/// <returns></returns>
	public bool hasItemRangeLevel(int lowLevel, int highLevel)
	{
		// Stops at the first item whose required level falls inside the inclusive range.
		foreach (ProfileTeamItem data in _oItemData.Values)
		{
			if (lowLevel <= data.m_requireLevel && data.m_requireLevel <= highLevel)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// アイテムカテゴリデータ取得.
	/// </summary>
	/// <param name="categoryId">The category identifier.</param>
	/// <returns></returns>
	public ProfileTeamItemCategory getItemCategoryData(int categoryId)
	{
		if (_oItemCategoryData.ContainsKey(categoryId))
		{
			return _oItemCategoryData[categoryId] as ProfileTeamItemCategory;
		}
		return null;
	}

	/// <summary>
	/// アイテムカテゴリリスト取得
	/// </summary>
	/// <returns></returns>
	public ArrayList getItemCategoryDataList()
	{
		var result = new ArrayList();
		foreach (ProfileTeamItemCategory data in _oItemCategoryData.Values)
		{
			result.Add(data);
		}
		return result;
	}
}

/// <summary>
/// ユーザーパラメータ.
/// </summary>
public class ProfileTeamItem
{
	private int _itemId;
	private int _categoryId;
	private string _name;
	private int _preId;
	private int _type;
	private int _timeSec;
	private float _value;
	private BigNum _price;
	private int _requireLevel;
	private string _explanation;

	/// <summary>
	/// アイテムId取得
	/// </summary>
	public int m_itemId { get { return _itemId; } }

	/// <summary>
	/// アイテムカテゴリId取得
	/// </summary>
	public int m_categoryId { get { return _categoryId; } }

	/// <summary>
	/// アイテム名取得
	/// </summary>
	public string m_name { get { return _name; } }

	/// <summary>
	/// 前提アイテムId取得
	/// </summary>
	public int m_preId { get { return _preId; } }

	/// <summary>
	/// タイプ取得
	/// </summary>
	public int m_type { get { return _type; } }

	/// <summary>
	/// 効果時間取得
	/// </summary>
	public int m_timeSec { get { return _timeSec; } }

	/// <summary>
	/// 期間有り
	/// </summary>
	public bool m_bTerm { get { return _timeSec > 0; } }

	/// <summary>
	/// 効果値取得
	/// </summary>
	public float m_value { get { return _value; } }

	/// <summary>
	/// 価格取得
	/// </summary>
	public BigNum m_price { get { return _price; } }

	/// <summary>
	/// 必要チームレベル取得
	/// </summary>
	public int m_requireLevel { get { return _requireLevel; } }

	/// <summary>
	/// 説明文取得
	/// </summary>
	public string m_explanation { get { return _explanation; } }

	/// <summary>
	/// xml登録.
	/// </summary>
	/// <param name="xml">The XML.</param>
	public void setXml(XMLNode xml)
	{
		_itemId = AScomp.toInt(xml["@id"]);
		_categoryId = AScomp.toInt(xml["@category"]);
		_name = AScomp.toString(xml["@name"]);
		_preId = AScomp.toInt(xml["@preId"]);
		_type = AScomp.toInt(xml["@type"]);
		_timeSec = AScomp.toInt(xml["@timesec"]);
		_value = AScomp.toFloat(xml["@value"]);
		// The price is read as a string and converted to BigNum, so values beyond the int range
		// survive parsing.
		_price = BigNum.StringToBigNum(AScomp.toString(xml["@price"]));
		_requireLevel = AScomp.toInt(xml["@level"]);
		_explanation = AScomp.toString(xml["@explanation"]);
	}
}

/// <summary>
/// データアイテムカテゴリ.
/// </summary>
public class ProfileTeamItemCategory
{
	private int _categoryId;
	private string _name;
	private string _effectName;
	private string _explanation;

	/// <summary>
	/// アイテムカテゴリId取得
	/// </summary>
	public int m_categoryId { get { return _categoryId; } }

	/// <summary>
	/// アイテムカテゴリ名取得
	/// </summary>
	public string m_name { get { return _name; } }

	/// <summary>
	/// サークル獲得演出名
	/// </summary>
	public string m_effectName { get { return _effectName; } }

	/// <summary>
	/// アイテムカテゴリ説明文取得
	/// </summary>
	public string m_explanation { get { return _explanation; } }

	/// <summary>
	/// アイコンタイプ取得
	/// </summary>
	public int m_iconType { get; private set; }


	/// <summary>
	/// xml登録.
	/// </summary>
	/// <param name="xml">The XML.</param>
	public void setXml(XMLNode xml)
	{
		_categoryId = AScomp.toInt(xml["@id"]);
		_name = AScomp.toString(xml["@name"]);
		_effectName = AScomp.toString(xml["@effectName"]);
		_explanation = AScomp.toString(xml["@explanation"]);
		m_iconType = AScomp.toInt(xml["@iconType"]);
	}
}
