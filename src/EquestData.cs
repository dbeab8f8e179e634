using System.Collections;

/// <summary>
/// Stands in for the missing fixed data of a quest: number, type, accept terms, first reward and
/// phases, read from the quest's "data" table in the server's reply.
/// </summary>
public class EquestData
{
	private ArrayList _aPhase = new ArrayList();

	public EquestData(Hashtable o)
	{
		m_questNo = AScomp.toInt(o["questNo"]);
		m_type = AScomp.toInt(o["type"]);
		m_placeId = AScomp.toInt(o["placeId"]);
		m_isHard = AScomp.toInt(o["isHard"]) != 0;
		m_acceptTerms = AScomp.toInt(o["acceptTerms"]);
		m_acceptParam1 = AScomp.toInt(o["acceptParam1"]);
		m_acceptParam2 = AScomp.toInt(o["acceptParam2"]);
		m_acceptParam3 = AScomp.toInt(o["acceptParam3"]);
		m_rewardFirst = EquestRewardData.create(o["reward"] as Hashtable);
		if (o["aPhase"] is ArrayList) {
			foreach (Hashtable phase in (ArrayList)o["aPhase"]) {
				_aPhase.Add(new EquestPhaseData(phase));
			}
		}
	}

	public int m_questNo { get; private set; }
	public int m_type { get; private set; }
	public bool m_isHard { get; private set; }			//!< イベントクエスト
	public int m_placeId { get; private set; }		//!< 依頼を受ける拠点
	public int m_acceptTerms { get; private set; }
	public int m_acceptParam1 { get; private set; }
	public int m_acceptParam2 { get; private set; }
	public int m_acceptParam3 { get; private set; }
	public EquestRewardData m_rewardFirst { get; private set; }

	//! フェイズ(範囲外は null)
	public EquestPhaseData getPhase(int index)
	{
		return (index >= 0 && index < _aPhase.Count) ? _aPhase[index] as EquestPhaseData : null;
	}
}
