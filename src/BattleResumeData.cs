/*
 * Stores the current encounter-area index in a per-user file and reads it back when the profile
 * asks to resume. load either reads the file or deletes it, save rewrites it with that one index,
 * and m_encountAreaIdx and resumeData read whatever load left in _data.
 */
using System.Collections;

/// <summary>
/// 戦闘の再開データ (ProfileSystem.m_battleResumData)。戦闘のたびに今のエンカウント位置を
/// ユーザーごとのファイルに保存し、中断からの再開 (ProfileSystem.m_resumeType が 0 以外) のときに読み戻す。
/// </summary>
public class BattleResumeData
{
	private const string KEY_ENCOUNT_AREA_IDX = "encountAreaIdx";
	private Hashtable _data = new Hashtable();

	//! 再開するエンカウントエリアの番号 (再開データが無ければ 0)
	public int m_encountAreaIdx
	{
		get { return _data.ContainsKey(KEY_ENCOUNT_AREA_IDX) ? AScomp.toInt(_data[KEY_ENCOUNT_AREA_IDX]) : 0; }
	}

	public bool isExistResumeData()
	{
		return _data.ContainsKey(KEY_ENCOUNT_AREA_IDX);
	}

	public void load()
	{
		if (ProfileSystem.getInstance().m_resumeType != ProfileBattle.RESUME_TYPE.NONE)
		{
			// No file gives null, so an empty table is kept and isExistResumeData reports false.
			_data = _file().load() ?? new Hashtable();
		}
		else
		{
			// 再開しないので古いファイルは消す
			clear();
		}
	}

	public void clear()
	{
		_file().clear();
		_data = new Hashtable();
	}

	public void save(int encountAreaIdx, BattleParam battleParam, ArrayList aMonster, ItemManager itemManager)
	{
		_file().save(new Hashtable { { KEY_ENCOUNT_AREA_IDX, encountAreaIdx } });
	}

	//! 読んだ再開データを戦闘に戻し、始めるエンカウントエリアの番号を返す
	public int resumeData(BattleParam battleParam, ArrayList aMonster, ItemManager itemManager)
	{
		return m_encountAreaIdx;
	}

	private TemporaryFile _file()
	{
		string name = (ProfileSystem.m_profileUser != null) ? ProfileSystem.m_profileUser.m_name : string.Empty;
		// Each user name gets its own file: the MD5 hash of the name plus "BattleData", with
		// ".dmp" added.
		return new TemporaryFile(new MD5().hash(name + "BattleData") + ".dmp", false);
	}
}
