/*
 * Keeps a process-wide Hashtable mirrored to the file "savedsetting" through TemporaryFile:
 * initialize replaces the table with what load returns, and every setter writes the whole table
 * back at once.
 */
using System.Collections;

/// <summary>
/// 端末に残すプレイヤーの設定 (並び順、自動選択、パレードの早送り)。
/// initialize でファイルから読み、変えるたびに書く。次に起動したときも同じ値になる。
/// </summary>
public class SavedSetting
{
	private const string _FILE_NAME = "savedsetting";
	private const string _KEY_SORT = "sort";
	private const string _KEY_AUTO_SELECT = "monsterSynthesizeAutoSelect";
	private const string _KEY_PARADE_ACCELERATED = "bParadeAccelerated";

	private static SavedSetting _instance;

	public static SavedSetting getInstance()
	{
		if (_instance == null) {
			_instance = new SavedSetting();
		}
		return _instance;
	}

	private Hashtable _data = new Hashtable();

	public void initialize()
	{
		// Any value set before this call is replaced by the table that load returns.
		_data = new TemporaryFile(_FILE_NAME, false).load();
	}

	private void _save()
	{
		new TemporaryFile(_FILE_NAME, false).save(_data);
	}

	//! 並び順 (設定の番号ごと)。無ければ 0
	public int getSort(int setting)
	{
		// The key is "sort" followed by the number, so setting 3 is stored under "sort3".
		return AScomp.toInt(_data[_KEY_SORT + setting]);
	}

	public void setSort(int setting, int sortId)
	{
		_data[_KEY_SORT + setting] = sortId;
		// The file is rewritten on every set, even when the value has not changed.
		_save();
	}

	//! モンスター合成の自動選択 (カンマ区切り)。無ければ空
	public string m_monsterSynthesizeAutoSelect
	{
		get { return _data.ContainsKey(_KEY_AUTO_SELECT) ? AScomp.toString(_data[_KEY_AUTO_SELECT]) : string.Empty; }
		set { _data[_KEY_AUTO_SELECT] = value; _save(); }
	}

	//! パレードを早送りにするか
	public bool m_bParadeAccelerated
	{
		get { return AScomp.toBoolean(_data[_KEY_PARADE_ACCELERATED]); }
		set { _data[_KEY_PARADE_ACCELERATED] = value; _save(); }
	}
}
