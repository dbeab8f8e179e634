using System.Collections;

/// <summary>
/// Stands in for the missing result of one lottery draw (LotteryCore, LotteryManager): the prize
/// drawn (m_info: its rank id, 0 to 7, and the reward), read from a draw entry of the server.
/// </summary>
public class LotteryResultInfo
{
	public class PrizeInfo
	{
		public int m_id;
		public ProfileRewardItem m_item;
	}

	public PrizeInfo m_info { get; private set; }

	public LotteryResultInfo(Hashtable obj)
	{
		m_info = new PrizeInfo();
		m_info.m_id = AScomp.toInt(obj["rank"]);
		m_info.m_item = new ProfileRewardItem(obj["item"] as Hashtable ?? new Hashtable());
	}
}
