using System.Collections;

/// <summary>
/// Stands in for the missing phase of a quest: its title, messages and attain condition
/// (EquestAttainData and its kinds).
/// </summary>
public class EquestPhaseData
{
	public EquestPhaseData(Hashtable o)
	{
		m_title = AScomp.toString(o["title"]);
		m_message = AScomp.toString(o["message"]);
		m_endMessage = AScomp.toString(o["endMessage"]);
		m_aMessage = o["aMessage"] as Hashtable ?? new Hashtable();
		m_attainData = EquestAttainData.create(o["attain"] as Hashtable ?? new Hashtable());
	}

	public string m_title { get; private set; }
	public string m_message { get; private set; }
	public string m_endMessage { get; private set; }
	public Hashtable m_aMessage { get; private set; }		//!< Equest.MESGTYPE・進行度ごとのメッセージ
	public EquestAttainData m_attainData { get; private set; }
}
