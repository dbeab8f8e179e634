/*
 * A singleton that picks the tip text for the loading screen. loadData reads the XML
 * asynchronously and then builds the candidate list from the current flags. addFilterStatus and
 * delFilterStatus only change the flags, so updateFilterStatus must run again before the new flags
 * affect getTips.
 */
using System.Collections.Generic;

/// <summary>
/// 読み込み中に出す一言 (parameter/LoadingTipsInfo.xml)。状態の旗 (ビット) を持ち、
/// 旗の合う一言だけを出す候補にする。
/// </summary>
public class LoadingTipsManager
{
	public const string FILE_PATH = "parameter/LoadingTipsInfo.xml";

	private static LoadingTipsManager _instance;

	public static LoadingTipsManager getInstance()
	{
		if (_instance == null) {
			_instance = new LoadingTipsManager();
		}
		return _instance;
	}

	private int _filterStatus;
	private List<string> _aTips = new List<string>();

	public bool m_bEndLoad { get; private set; }

	public void initialize()
	{
		m_bEndLoad = false;
		_filterStatus = 0;
		_aTips.Clear();
	}

	public void loadData()
	{
		m_bEndLoad = false;
		ResourceManager.getInstance().load(FILE_PATH, (loader) => {
			updateFilterStatus();
			m_bEndLoad = true;
		}, null, false);
	}

	public void addFilterStatus(int flag) { _filterStatus |= flag; }
	public void delFilterStatus(int flag) { _filterStatus &= ~flag; }

	//! 旗に合う一言を選び直す (旗 0 の一言はいつでも出る)
	public void updateFilterStatus()
	{
		_aTips.Clear();
		foreach (XMLNode node in ResourceManager.getInstance().createXml(FILE_PATH).elements()) {
			int filter = AScomp.toInt(node.attribute("filter"));
			// A tip matches when it shares any bit with the flags. Example: filter 6 with status 2
			// gives 6 & 2 = 2, so the tip is kept; with status 1 it is dropped.
			if (filter == 0 || (filter & _filterStatus) != 0) {
				_aTips.Add(AScomp.toString(node.attribute("text")));
			}
		}
	}

	//! 候補から一つ (無ければ空)
	public string getTips()
	{
		if (_aTips.Count == 0) return string.Empty;
		return _aTips[ZnRandom.globalInstance().getRange16(0, _aTips.Count - 1)];
	}
}
