using System.Collections.Generic;

/// <summary>
/// モンスター合成の設定 (素材の階級ごとの基本経験値)
/// Written from MonsterSynthesizeProcess (which waits for isLoaded) and
/// MonsterSynthesizeExpCalculator (which reads getRankExp): the table comes from
/// parameter/MonsterSynthesize.xml, one &lt;RankExp rank="" exp=""/&gt; per rank; a rank not in it
/// gives no base experience.
/// </summary>
public class ProfileMonsterSynthManager
{
	public const string XML_PATH = "parameter/MonsterSynthesize.xml";

	private static ProfileMonsterSynthManager _instance = null;

	private Dictionary<int, int> _aRankExp;

	public static ProfileMonsterSynthManager getInstance()
	{
		if (_instance == null) {
			_instance = new ProfileMonsterSynthManager();
			_instance._load();
		}
		return _instance;
	}

	private void _load()
	{
		XmlLoader loader = new XmlLoader();
		loader.load(XML_PATH, _cbLoaded);
	}

	private void _cbLoaded(XmlLoader loader)
	{
		Dictionary<int, int> aRankExp = new Dictionary<int, int>();
		if (loader.m_xml != null) {
			foreach (XMLNode node in loader.m_xml.GetNodeList("RankExp")) {
				aRankExp[AScomp.toInt(node.attribute("rank"))] = AScomp.toInt(node.attribute("exp"));
			}
		}
		_aRankExp = aRankExp;
		loader.release();
	}

	public bool isLoaded()
	{
		return _aRankExp != null;
	}

	public int getRankExp(int rank)
	{
		int exp;
		return (_aRankExp != null && _aRankExp.TryGetValue(rank, out exp)) ? exp : 0;
	}
}
