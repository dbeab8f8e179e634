using System.Collections;

/// <summary>
/// Stands in for the missing keeper of the present code history (PresentHistoryList): the
/// presents received for codes entered, read from a server list of present entries
/// (PresentInfo.setXML), newest first as the server sends them.
/// </summary>
public class PresentManager
{
	private ArrayList _aHistory = new ArrayList();

	public void setHistory(ArrayList aPresentObj)
	{
		_aHistory = new ArrayList();
		if (aPresentObj == null)
		{
			return;
		}
		foreach (Hashtable obj in aPresentObj)
		{
			PresentInfo info = new PresentInfo();
			info.setXML(obj);
			_aHistory.Add(info);
		}
	}

	public ArrayList getHistoryArray()
	{
		return _aHistory;
	}
}
