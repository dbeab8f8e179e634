/*
 * Singleton that loads sound banks through ResourceManager from paths built by kind and id,
 * registers each loaded bank with the bridge, and remembers the sounds it creates for BGM, ME and
 * each SE id. initialize must run before any call that uses the bridge. A bank that is not loaded
 * yet or is empty yields no sound, so the play calls then do nothing audible. Banks marked
 * resident survive releaseResource(false); the others are released and unloaded at a process
 * change.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BGM・ME (ジングル)・SE の管理。音のデータ (サウンドバンク) はリソースとして読み、読めたら端末の音のライブラリ
/// (EvlarexBridge) に登録する。鳴らす・止める・フェード・鳴っているかはライブラリに任せる。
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

	private EvlarexBridge _bridge;
	/// <summary>
	/// Paths whose load callback has not run yet; isLoaded is true once this is empty.
	/// </summary>
	private HashSet<string> _loading = new HashSet<string>();
	//! 読んだバンクのファイル → ライブラリのバンク番号 (中身が無ければ -1)
	private Dictionary<string, int> _aBankId = new Dictionary<string, int>();
	//! 処理をまたいで残すバンク
	private HashSet<string> _aResident = new HashSet<string>();
	//! SE の番号 → 鳴らした音
	private Dictionary<int, int> _aSeSoundId = new Dictionary<int, int>();
	/// <summary>
	/// For these three, -1 means none.
	/// </summary>
	private int _bgmSoundId = -1;
	private int _meSoundId = -1;
	private int _resumeBgmId = -1;

	//! 鳴っている BGM (無ければ -1)
	public int m_playingBgmId { get; private set; }

	private AsSoundManager()
	{
		m_playingBgmId = -1;
	}

	public void initialize()
	{
		// The bridge is a component on a new GameObject created here.
		_bridge = new GameObject("EvlarexBridge").AddComponent<EvlarexBridge>();
		_bridge.InitializePlugin();
	}

	public void finalize()
	{
		releaseResource(true);
	}

	public void suspend() { _bridge.ApplicationPause(true); }
	public void resume() { _bridge.ApplicationPause(false); }

	//! 毎フレーム: フェードアウトし終えた BGM
	public void control()
	{
		// Polls the bridge so a BGM that ended, for example after fadeOutBgm, clears the playing
		// id.
		if (_bgmSoundId >= 0 && !_bridge.isExist(_bgmSoundId)) {
			_bgmSoundId = -1;
			m_playingBgmId = -1;
		}
	}

	//==============================================================================
	// 読み込み
	//------------------------------------------------------------------------------
	private static string _bankPath(string kind, int id)
	{
		// _bankPath("se", 100) gives "sound/se_100.akb".
		return "sound/" + kind + "_" + id + ".akb";
	}

	private void _load(string path, bool bProcessUnload = false)
	{
		// BGM and ME banks default to resident; SE banks default to being released at the next
		// process change.
		if (!bProcessUnload) _aResident.Add(path);
		_loading.Add(path);
		ResourceManager.getInstance().load(path, (loader) => {
			_loading.Remove(path);
			// The first registration of a path wins; empty data is stored as -1 so _createSound
			// returns -1 for it.
			if (!_aBankId.ContainsKey(path)) {
				_aBankId[path] = (loader.m_bytes.Length > 0) ? _bridge.RegisterBank(loader.m_bytes) : -1;
			}
		}, null, bProcessUnload);
	}

	public void loadBgmResource(int id) { _load(_bankPath("bgm", id)); }
	public void loadMeResource(int id) { _load(_bankPath("me", id)); }
	public void loadSeResource(int id, bool bProcessUnload = true) { _load(_bankPath("se", id), bProcessUnload); }

	public bool isLoaded()
	{
		return _loading.Count == 0;
	}

	//! 処理の切り替えで SE を止め、その処理のバンクを外す。bAll で BGM と ME も止め、すべてのバンクを外す
	public void releaseResource(bool bAll = false)
	{
		// Stops every SE sound created so far, whether or not its bank is about to be released.
		foreach (int soundId in _aSeSoundId.Values) _bridge.stop(soundId);
		if (bAll) {
			stopBgm();
			_stop(_meSoundId);
		}
		// Iterates a copy of the keys because entries are removed inside the loop.
		foreach (string path in new List<string>(_aBankId.Keys)) {
			if (bAll || !_aResident.Contains(path)) {
				if (_aBankId[path] >= 0) _bridge.ReleaseBank(_aBankId[path]);
				_aBankId.Remove(path);
				_aResident.Remove(path);
				// Also unloads from ResourceManager, so a later load reads the bank again.
				ResourceManager.getInstance().forceUnload(path);
			}
		}
	}

	//! 読んだバンクから音を作る (バンクが無ければ -1)
	private int _createSound(string kind, int id)
	{
		int bankId;
		// Returns -1 while the bank is still loading, was never loaded, or was empty.
		if (!_aBankId.TryGetValue(_bankPath(kind, id), out bankId) || bankId < 0) return -1;
		return _bridge.CreateSound(bankId);
	}

	private bool _isPlay(int soundId)
	{
		return soundId >= 0 && _bridge.isExist(soundId);
	}

	private void _stop(int soundId)
	{
		if (soundId >= 0) _bridge.stop(soundId);
	}

	//==============================================================================
	// BGM
	//------------------------------------------------------------------------------
	public void playBgm(int id, int fadeMSec = 0)
	{
		stopBgm();
		// The id is recorded even if no sound could be created; isPlayBgm still returns false then
		// because _isPlay fails.
		m_playingBgmId = id;
		_bgmSoundId = _createSound("bgm", id);
		if (_bgmSoundId < 0) return;
		if (fadeMSec > 0) _bridge.fadeIn(_bgmSoundId, fadeMSec, 1.0f);
		else _bridge.play(_bgmSoundId);
	}

	public bool isPlayBgm(int id)
	{
		return m_playingBgmId == id && _isPlay(_bgmSoundId);
	}

	public void stopBgm()
	{
		_stop(_bgmSoundId);
		_bgmSoundId = -1;
		m_playingBgmId = -1;
	}

	//! frame フレーム (1 秒 30 フレーム) かけて消す
	public void fadeOutBgm(int frame, bool bRecord = true)
	{
		if (bRecord) recordResumeBgm();
		// With no positive frame count or no current sound, the BGM stops at once.
		if (frame <= 0 || _bgmSoundId < 0) stopBgm();
		else _bridge.stop(_bgmSoundId, frame * 1000 / 30);
	}

	//! 今の BGM を、あとで resumeBgm で戻すために覚える
	public void recordResumeBgm()
	{
		_resumeBgmId = m_playingBgmId;
	}

	public void resumeBgm(int id, int fadeMSec = 0, bool bRecord = true)
	{
		// The recorded id is used when one exists and bRecord is true; otherwise id is played.
		playBgm(_resumeBgmId >= 0 && bRecord ? _resumeBgmId : id, fadeMSec);
	}

	//==============================================================================
	// ME と SE
	//------------------------------------------------------------------------------
	public void playMe(int id, float volume = 1.0f, bool bStopBgm = false, bool bResumeBgm = true)
	{
		if (bStopBgm) stopBgm();
		// Only one ME sound is kept, so a new ME stops the previous one.
		_stop(_meSoundId);
		_meSoundId = _createSound("me", id);
		if (_meSoundId >= 0) _bridge.play(_meSoundId);
	}

	public bool isPlayMe() { return _isPlay(_meSoundId); }
	public bool isMeMute() { return false; }

	public void playSe(int id, float volume = 1.0f, int player = DEFAULT_SE_LOOPNUM, int loop = 0)
	{
		// Playing an SE id again stops its previous sound first.
		stopSe(id);
		int soundId = _createSound("se", id);
		if (soundId < 0) return;
		_bridge.play(soundId);
		_aSeSoundId[id] = soundId;
	}

	public void playSeMe(int id, float volume = 1.0f)
	{
		playSe(id, volume);
	}

	public void stopSe(int id)
	{
		int soundId;
		if (_aSeSoundId.TryGetValue(id, out soundId)) _bridge.stop(soundId);
	}

	public bool isPlaySe(int id)
	{
		int soundId;
		return _aSeSoundId.TryGetValue(id, out soundId) && _bridge.isExist(soundId);
	}

	public void stopTalkSe() { }
}
