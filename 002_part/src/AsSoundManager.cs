using System.Collections.Generic;

/// <summary>
/// BGM・ME (ジングル)・SE の管理。音のデータ (サウンドバンク) はリソースとして読み、
/// 鳴らす・止める・フェードの状態を持つ。音を出す装置が無いので、ME と SE は鳴らした次のフレームで終わる。
/// </summary>
public class AsSoundManager
{
	//! 番号の名前 (サウンドデータの番号)
	public static class BgmList
	{
		public const int BGM_BATTLE = 9;
	}
	public static class MeList
	{
		public const int ME_RESULT_GOOD = 5;
	}
	public static class SeList
	{
		public const int OBT_GRAB_EXTRACT		= 100;
		public const int OBT_ITEM_DROP			= 101;
		public const int OBT_TREASUR_DROP		= 102;
		public const int OBT_Mark_CalmDown		= 103;
		public const int OBT_Mark_Caution		= 104;
		public const int OBT_ABILITY_RISING1	= 105;
		public const int OBT_ABILITY_RISING2	= 106;
		public const int OBT_ABILITY_RISING3	= 107;
		public const int OBT_TS_CARGO_DASH		= 108;
		public const int OBT_TS_CARGO_DEPARTURE	= 109;
		public const int OBT_TS_CARGO_RUN		= 110;
		public const int UI_STADIUM_REWARD		= 111;
	}
	public enum SEID
	{
		MYSTIFY_ON = 120,
		INFO_SCOUT_MAX = 121,
	}
	public const int SOUND_SE_NONE						= -1;
	public const int DEFAULT_SE_LOOPNUM					= 2;
	public const int SE_STOP							= 39;
	public const int SE_COUNTER_ENCOUNT_MONSTER_APPEAR	= 40;
	public const int ME_LEVEL_UP		= 1;
	public const int ME_QUEST_CLEAR		= 2;
	public const int ME_QUEST_FAILED	= 3;
	public const int ME_WIN_JINGLE		= 4;

	private static AsSoundManager _instance;

	public static AsSoundManager getInstance()
	{
		if (_instance == null) {
			_instance = new AsSoundManager();
		}
		return _instance;
	}

	private HashSet<string> _loading = new HashSet<string>();
	private HashSet<int> _playingSe = new HashSet<int>();
	private int _playingMe = -1;
	private int _meFrame;
	private int _resumeBgmId = -1;
	private int _fadeOutFrame;
	private bool _bSuspend;

	//! 鳴っている BGM (無ければ -1)
	public int m_playingBgmId { get; private set; }

	private AsSoundManager()
	{
		m_playingBgmId = -1;
	}

	public void initialize()
	{
	}

	public void finalize()
	{
		stopBgm();
		_playingSe.Clear();
		_playingMe = -1;
	}

	public void suspend() { _bSuspend = true; }
	public void resume() { _bSuspend = false; }

	//! 毎フレーム: フェードアウトと鳴り終わり
	public void control()
	{
		if (_bSuspend) return;
		if (_fadeOutFrame > 0 && --_fadeOutFrame == 0) {
			m_playingBgmId = -1;
		}
		if (_playingMe >= 0 && --_meFrame <= 0) {
			_playingMe = -1;
		}
		_playingSe.Clear();
	}

	//==============================================================================
	// 読み込み
	//------------------------------------------------------------------------------
	private static string _bankPath(string kind, int id)
	{
		return "sound/" + kind + "_" + id + ".akb";
	}

	private void _load(string path)
	{
		_loading.Add(path);
		ResourceManager.getInstance().load(path, (loader) => { _loading.Remove(path); }, null, false);
	}

	public void loadBgmResource(int id) { _load(_bankPath("bgm", id)); }
	public void loadMeResource(int id) { _load(_bankPath("me", id)); }
	public void loadSeResource(int id, bool bProcessUnload = true) { _load(_bankPath("se", id)); }

	public bool isLoaded()
	{
		return _loading.Count == 0;
	}

	//! 処理の切り替えで鳴り物を止める。bAll で BGM も
	public void releaseResource(bool bAll = false)
	{
		_playingSe.Clear();
		if (bAll) stopBgm();
	}

	//==============================================================================
	// BGM
	//------------------------------------------------------------------------------
	public void playBgm(int id, int fadeMSec = 0)
	{
		m_playingBgmId = id;
		_fadeOutFrame = 0;
	}

	public bool isPlayBgm(int id)
	{
		return m_playingBgmId == id;
	}

	public void stopBgm()
	{
		m_playingBgmId = -1;
		_fadeOutFrame = 0;
	}

	//! frame フレームかけて消す
	public void fadeOutBgm(int frame, bool bRecord = true)
	{
		if (bRecord) recordResumeBgm();
		if (frame <= 0) stopBgm();
		else _fadeOutFrame = frame;
	}

	//! 今の BGM を、あとで resumeBgm で戻すために覚える
	public void recordResumeBgm()
	{
		_resumeBgmId = m_playingBgmId;
	}

	public void resumeBgm(int id, int fadeMSec = 0, bool bRecord = true)
	{
		playBgm(_resumeBgmId >= 0 && bRecord ? _resumeBgmId : id, fadeMSec);
	}

	//==============================================================================
	// ME と SE
	//------------------------------------------------------------------------------
	public void playMe(int id, float volume = 1.0f, bool bStopBgm = false, bool bResumeBgm = true)
	{
		if (bStopBgm) stopBgm();
		_playingMe = id;
		_meFrame = 1;
	}

	public bool isPlayMe() { return _playingMe >= 0; }
	public bool isMeMute() { return false; }

	public void playSe(int id, float volume = 1.0f, int player = DEFAULT_SE_LOOPNUM, int loop = 0)
	{
		if (id != SOUND_SE_NONE) _playingSe.Add(id);
	}

	public void playSeMe(int id, float volume = 1.0f)
	{
		playSe(id, volume);
	}

	public void stopSe(int id) { _playingSe.Remove(id); }
	public bool isPlaySe(int id) { return _playingSe.Contains(id); }
	public void stopTalkSe() { }
}
