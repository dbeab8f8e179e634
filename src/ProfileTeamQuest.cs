using System;
using System.Collections;

/// <summary>
/// Holds team quest definitions and area names read from the team quest XML, both keyed by integer
/// id.
/// </summary>
public class ProfileTeamQuestManager
{
	private bool _bInit;
	private Hashtable _oQuestData;
	private Hashtable _oAreaName;

	/// <summary>
	/// 初期化されたかどうか.
	/// </summary>
	public bool m_bInit { get { return _bInit; } }

	/// <summary>
	/// Initializes a new instance of the <see cref="ProfileTeamQuestManager"/> class.
	/// </summary>
	public ProfileTeamQuestManager()
	{
		_bInit = false;
		_oQuestData = new Hashtable();
		_oAreaName = new Hashtable();
	}

	/// <summary>
	/// ファイル名取得.
	/// </summary>
	/// <returns></returns>
	public static string getRegistFileName()
	{
		return "parameter/teamQuest.xml";
	}

	/// <summary>
	/// ロード.
	/// </summary>
	public void load()
	{
		ResourceManager.getInstance().load(getRegistFileName(), _cbXmlLoaded);
	}

	/// <summary>
	/// XMLの読み込み完了
	/// </summary>
	private void _cbXmlLoaded(ResourceManager.IResourceLoader a)
	{
		XMLNode xml = ResourceManager.getInstance().createXml(getRegistFileName());

		// Quests with duplicate ids overwrite each other; the last node wins.
		_oQuestData = new Hashtable();
		foreach (XMLNode node in xml.GetNodeList("TeamQuest"))
		{
			XMLNode cur_node = node;
			ProfileTeamQuest cur_member = new ProfileTeamQuest();
			cur_member.setXml(cur_node);

			_oQuestData[cur_member.m_questId] = cur_member;
		}

		_oAreaName = new Hashtable();
		foreach (XMLNode node in xml.GetNodeList("AreaName"))
		{
			XMLNode cur_node = node;
			// Area names are stored as plain strings under their integer id, replacing any earlier
			// entry with the same id.
			_oAreaName[AScomp.toInt(cur_node["@id"])] = AScomp.toString(cur_node["@name"]);
		}

		// Set only once both quests and area names are filled.
		_bInit = true;
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public void release()
	{
		// Only the quest table is dropped; area names stay usable after release, while getItemData
		// throws until the next load.
		_oQuestData = null;
		_bInit = false;
	}

	/// <summary>
	/// データ取得.
	/// </summary>
	/// <param name="questId">The quest identifier.</param>
	/// <returns></returns>
	public ProfileTeamQuest getItemData(int questId)
	{
		if (_oQuestData.ContainsKey(questId))
		{
			return _oQuestData[questId] as ProfileTeamQuest;
		}
		return null;
	}

	/// <summary>
	/// エリア名取得
	/// </summary>
	/// <param name="areaId">The area identifier.</param>
	/// <returns></returns>
	public string getAreaName(int areaId)
	{
		if (_oAreaName.ContainsKey(areaId))
		{
			return AScomp.toString(_oAreaName[areaId]);
		}
		// An unknown area id yields an empty string rather than null, so callers can display the
		// result directly.
		return String.Empty;
	}
}

/// <summary>
/// ユーザーパラメータ.
/// </summary>
public class ProfileTeamQuest
{
	private int _questId;
	private string _name;
	private int _type;
	private int _iconType;
	private string _explanation;
	private string _notClearProgress;
	private string _clearProgress;
	private int _targetType;
	private int _digit;

	/// <summary>
	/// クエストId取得
	/// </summary>
	public int m_questId { get { return _questId; } }

	/// <summary>
	/// クエスト名取得
	/// </summary>
	public string m_name { get { return _name; } }

	/// <summary>
	/// タイプ取得
	/// </summary>
	public int m_type { get { return _type; } }

	/// <summary>
	/// アイコンタイプ取得
	/// </summary>
	public int m_iconType { get { return _iconType; } }

	/// <summary>
	/// 説明文取得
	/// </summary>
	public string m_explanation { get { return _explanation; } }

	/// <summary>
	/// クリア前進捗文言取得
	/// </summary>
	public string m_notClearProgress { get { return _notClearProgress; } }

	/// <summary>
	/// クリア後進捗文言
	/// </summary>
	public string m_clearProgress { get { return _clearProgress; } }

	/// <summary>
	/// ターゲットタイプ
	/// </summary>
	public int m_targetType { get { return _targetType; } }

	/// <summary>
	/// 小数点桁数
	/// </summary>
	public int m_digit { get { return _digit; } }

	/// <summary>
	/// xml登録.
	/// </summary>
	/// <param name="xml">The XML.</param>
	public void setXml(XMLNode xml)
	{
		_questId = AScomp.toInt(xml["@id"]);
		_name = AScomp.toString(xml["@name"]);
		_type = AScomp.toInt(xml["@type"]);
		_iconType = AScomp.toInt(xml["@iconType"]);
		// The master data writes line breaks as the "[br]" token; it is turned into a real newline
		// here.
		_explanation = AScomp.toString(xml["@explanation"]).Replace("[br]", "\n");
		_notClearProgress = AScomp.toString(xml["@notClearProgress"]);
		_clearProgress = AScomp.toString(xml["@clearProgress"]);
		_targetType = AScomp.toInt(xml["@targetType"]);
		_digit = AScomp.toInt(xml["@digit"]);
	}
}
