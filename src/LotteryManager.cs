/*
 * Holds the lottery results that the result screen reads and lists by name.
 */
using System.Collections;

/// <summary>
/// くじの結果(LotteryResultInfo の一覧)
/// </summary>
public class LotteryManager
{
	public ArrayList m_aResultInfo { get; private set; }

	public LotteryManager()
	{
		m_aResultInfo = new ArrayList();
	}
}
