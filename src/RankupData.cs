/*
 * Loads rank-up item requirements from an XML file through XmlLoader's callback and keeps them in
 * two lookups keyed by table id, one for tribe tables and one for species tables. Each table maps
 * a destination rank to its list of item category, id and count. m_bIsLoaded turns true only after
 * both lookups are built, and getNeedItemInfos depends on that.
 */
using System.Collections.Generic;
using System.Linq;

public class RankupData {

	private const string _RESOURCE_PATH = "parameter/monsRank.xml";
	private const string _NODE_ROOT_NAME_TRIBE = "defaultTable";
	private const string _NODE_ROOT_NAME_SPECIES = "spTable";

	/// <summary>
	/// Keyed by each table's "id" attribute; ToDictionary throws if two tables share an id.
	/// </summary>
	private Dictionary<int, RankupTable> _tribeTable;
	private Dictionary<int, RankupTable> _speciesTable;

	public RankupData() {
	}

	public bool m_bIsLoaded {get;private set;}

	public void load() {
		var loader = new XmlLoader();
		loader.load(_RESOURCE_PATH, this._fileLoadedCallback);
	}

	/// <summary>
	/// The monster's flag picks the tribe table for its species' tribe or the species table for its
	/// own table id. The row is for the next rank, so rank 3 reads the row with to="4"; a missing
	/// table or row throws.
	/// </summary>
	public List<ItemNum> getNeedItemInfos(ProfileMonster monster) {
		var table = monster.m_bIsRankupItemTribe ?
			this._tribeTable[monster.m_profSpecies.m_tribe] : this._speciesTable[monster.m_rankupItemTableId];
		var row = table.getRow(monster.m_rank + 1);
		return row.m_aNeedItemNum;
	}

#region private
	/// <summary>
	/// The flag is set last so the tables exist before anyone sees it as loaded.
	/// </summary>
	private void _fileLoadedCallback(XmlLoader loader) {
		var root = loader.m_xml;

		this._tribeTable = this._createRankupTable(root.GetNodeList(_NODE_ROOT_NAME_TRIBE));
		this._speciesTable = this._createRankupTable(root.GetNodeList(_NODE_ROOT_NAME_SPECIES));
		
		loader.release();
		this.m_bIsLoaded = true;
	}
	
	/// <summary>
	/// Tables under every matching root node are merged into one lookup.
	/// </summary>
	private Dictionary<int, RankupTable> _createRankupTable(XMLNodeList target) {
		var aRankTableNode = target.OfType<XMLNode>()
			.SelectMany((p)=> p.GetNodeList("table").OfType<XMLNode>());
		return aRankTableNode.Select((p)=>

			 new RankupTable(p)

		).ToDictionary((p)=>p.m_id);
	}

#endregion

#region subClass
	public class RankupTable {
		private readonly Dictionary<int, RankupTableRow> _nodeTable;

		public RankupTable(XMLNode tableNode) {
			this.m_id = ZnUtils.getXmlAttrInt(tableNode["@id"]);
			this._nodeTable = tableNode.GetNodeList("rank").OfType<XMLNode>()
				.Select((p)=>new RankupTableRow(p)).ToDictionary((p)=>p.m_rankTo);
		}

		public int m_id {get;private set;}

		public RankupTableRow getRow(int toRank) {
			return this._nodeTable[toRank];
		}

	}

	public class RankupTableRow {

		public RankupTableRow(XMLNode rankNode) {
			this.m_rankTo = ZnUtils.getXmlAttrInt(rankNode["@to"]);
			this.m_aNeedItemNum = rankNode.GetNodeList("item").OfType<XMLNode>().Select((node)=> {
				return new ItemNum() {
					m_category = ZnUtils.getXmlAttrInt(node["@category"]),
					m_id = ZnUtils.getXmlAttrInt(node["@id"]),
					m_num = ZnUtils.getXmlAttrInt(node["@num"]),
				};
			}).ToList();
		}

		public int m_rankTo {get;private set;}
		public List<ItemNum> m_aNeedItemNum {get;private set;}
	}

	public class ItemNum {
		public int m_category {get;set;}
		public int m_id {get;set;}
		public int m_num {get;set;}
	}
#endregion subClass
}
