/*
 * Owns the single EventScriptVM and its internal command handler, along with the shared windows
 * and clip manager that scripts draw with. Events are registered with a trigger id and parameters;
 * checkStart boots the first match and loads its byte code unless a cached copy exists. control()
 * must run every frame. It steps the VM, the command handler, the clips and the message windows,
 * and sends a pairing request at most once per run. When the script shuts down it boots the next
 * queued script, or calls the end callback once with the VM's return value.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing event script manager: it keeps the event infos (event id, trigger id
/// and the trigger's parameters), starts the script of an event whose trigger matches, runs the
/// one EventScriptVM with its internal commands every frame from ProcessMain, forwards the
/// commands that screens register, and calls the end callback with the script's return value.
/// </summary>
public class EventScriptManager
{
	/// <summary>
	/// Decides, from an event id and its registered parameters, whether checkStart may boot that
	/// event.
	/// </summary>
	public delegate bool TriggerCallbackFunc(uint eventId, ArrayList aParam);

	//! バトルBGM: エリア指定なし
	public const int BATTLE_BGM_ARG_AREA_NONE_SPECIAL = -1;

	/// <summary>
	/// One registration; temporary ones can be removed as a group without touching the others.
	/// </summary>
	private class EventInfo
	{
		public uint eventId;
		public uint triggerId;
		public ArrayList aParam;
		public bool bTemporary;
	}

	private static EventScriptManager _instance = null;

	private EventScriptVM					_vm;
	private EventScriptInternalCommand		_command;
	private List<EventInfo>					_aInfo = new List<EventInfo>();
	/// <summary>
	/// Event ids that checkStart and isEnableEventId skip. An entry is not removed when its event
	/// is skipped, so it keeps blocking until clearIgnoreTemp.
	/// </summary>
	private List<uint>						_aIgnoreTemp = new List<uint>();
	/// <summary>
	/// Event ids booted one after another when the running script shuts down, before the end
	/// callback runs.
	/// </summary>
	private List<uint>						_aNextRunScript = new List<uint>();
	/// <summary>
	/// Filled by loadRequestByteCodeCache; _boot uses an entry when one is present and otherwise
	/// loads a fresh copy that is not stored here.
	/// </summary>
	private Dictionary<uint, EventScriptByteCode> _oByteCodeCache = new Dictionary<uint, EventScriptByteCode>();
	private ZnCallback.IntCallback			_cbEnd;
	private ZnCallback.NetResultCallback	_cbPairing;
	private uint							_currentEventId;
	/// <summary>
	/// Per-run flags reset by _boot. The pairing request goes out at most once per run, the end
	/// waits while its reply is pending, and the end callback fires only once.
	/// </summary>
	private bool							_bPairingSent;
	private bool							_bPairingWait;
	private bool							_bEndCalled;

	public static EventScriptManager getInstance()
	{
		if (_instance == null) {
			_instance = new EventScriptManager();
		}
		return _instance;
	}

	private EventScriptManager()
	{
		_vm = new EventScriptVM(new EventScriptVMStyle());
		m_messageParentMc = new Sprite();
		m_clipManager = new EventClipManager(new Sprite());
		m_advSysManager = new AdventureSystemManager(m_clipManager);
		m_messageWindow = new MessageWindow2(m_messageParentMc);
		m_telopWindow = new MessageWindow2(m_messageParentMc);
		m_chrWindow = new CharaWnd(0, 0);
		m_questTitleWindow = new WindowMenu(null, 0, null);
		m_questItemWindow = new WindowMenu(null, 0, null);
		_command = new EventScriptInternalCommand(_vm, this);
	}

	public EventClipManager m_clipManager { get; private set; }
	public AdventureSystemManager m_advSysManager { get; private set; }
	public Sprite m_messageParentMc { get; private set; }
	public MessageWindow2 m_messageWindow { get; private set; }
	public MessageWindow2 m_telopWindow { get; private set; }
	public CharaWnd m_chrWindow { get; private set; }
	public WindowMenu m_questTitleWindow { get; private set; }
	public WindowMenu m_questItemWindow { get; private set; }
	public bool m_bWaitMark { get; private set; }

	//! スクリプトの表示先とメッセージの表示先
	public void setParent(DisplayObjectContainer scriptParent, DisplayObjectContainer messageParent)
	{
		// The cast gives null when scriptParent is not a Sprite, while the clip manager still
		// takes the container itself.
		_vm.setParent(scriptParent as Sprite);
		m_clipManager.setParent(scriptParent);
		if (m_messageParentMc.parent != null) {
			m_messageParentMc.parent.removeChild(m_messageParentMc);
		}
		if (messageParent != null) {
			messageParent.addChild(m_messageParentMc);
		}
	}

	//==============================================================================
	// イベント情報
	//------------------------------------------------------------------------------
	public void registerInfo(uint eventId, uint triggerId, ArrayList aParam, bool bTemporary = false)
	{
		EventInfo info = new EventInfo();
		info.eventId = eventId;
		info.triggerId = triggerId;
		// A null parameter list is stored as an empty one, so trigger callbacks never receive
		// null.
		info.aParam = (aParam != null) ? aParam : new ArrayList();
		info.bTemporary = bTemporary;
		// Duplicates are not checked; registering the same event twice adds a second entry.
		_aInfo.Add(info);
	}

	public void unregisterTemporaryInfo(uint eventId)
	{
		_aInfo.RemoveAll(info => info.bTemporary && info.eventId == eventId);
	}

	public void allUnregisterTemporaryInfos()
	{
		_aInfo.RemoveAll(info => info.bTemporary);
	}

	public void allUnregisterInfos()
	{
		_aInfo.Clear();
	}

	public ArrayList getEventIdArryByTemporaryInfos()
	{
		ArrayList aId = new ArrayList();
		foreach (EventInfo info in _aInfo) {
			if (info.bTemporary) aId.Add(info.eventId);
		}
		return aId;
	}

	public bool hasEventByTriggerId(uint triggerId)
	{
		return _aInfo.Exists(info => info.triggerId == triggerId);
	}

	//! 登録されていて無視されていないイベントか
	public bool isEnableEventId(uint eventId)
	{
		return !_aIgnoreTemp.Contains(eventId) && _aInfo.Exists(info => info.eventId == eventId);
	}

	//! 一時的に一度だけ無視する
	public void addIgnoreTemp(uint eventId)
	{
		_aIgnoreTemp.Add(eventId);
	}

	public void clearIgnoreTemp()
	{
		_aIgnoreTemp.Clear();
	}

	public static string createScriptFilenameByEventID(uint eventId)
	{
		// Example: event id 12 gives quest/script/mb12.mbb.
		return "quest/script/mb" + eventId + ".mbb";
	}

	//==============================================================================
	// 起動
	//------------------------------------------------------------------------------
	/// <summary>
	/// Starts the first registered event of the trigger whose trigger callback accepts its
	/// parameters. An event in the temporary ignore list is skipped until clearIgnoreTemp.
	/// </summary>
	public bool checkStart(ZnCallback.IntCallback cbEnd, uint triggerId, TriggerCallbackFunc cbTrigger, ArrayList aParam = null)
	{
		// Only one script runs at a time; a start request is refused while the VM is booted.
		if (isExecute()) {
			return false;
		}
		// Loops over a copy so the trigger callback may change the registrations.
		foreach (EventInfo info in _aInfo.ToArray()) {
			if (info.triggerId != triggerId) continue;
			if (_aIgnoreTemp.Contains(info.eventId)) continue;
			// A null callback accepts the first matching event that is not ignored.
			if (cbTrigger != null && !cbTrigger(info.eventId, info.aParam)) continue;
			// _cbEnd is replaced only when an event actually starts.
			_cbEnd = cbEnd;
			_boot(info.eventId);
			return true;
		}
		return false;
	}

	public void bootByEventId(uint eventId)
	{
		_boot(eventId);
	}

	public void addNextRunScript(uint eventId)
	{
		_aNextRunScript.Add(eventId);
	}

	private void _boot(uint eventId)
	{
		EventScriptByteCode byteCode;
		// Without a cached copy the file is loaded on request, so the VM is booted on byte code
		// whose isLoadDone is still false.
		if (!_oByteCodeCache.TryGetValue(eventId, out byteCode)) {
			byteCode = new EventScriptByteCode(null, null, eventId);
			byteCode.loadFile(createScriptFilenameByEventID(eventId), eventId);
		}
		// The VM and the command handler are reset before booting, so state from the previous run
		// is cleared.
		_vm.reset();
		_command.reset();
		_currentEventId = eventId;
		_bPairingSent = false;
		_bPairingWait = false;
		_bEndCalled = false;
		_vm.boot(byteCode);
	}

	public void setPairingCallback(ZnCallback.NetResultCallback cbPairing)
	{
		_cbPairing = cbPairing;
	}

	public void cancelShutdownCallback()
	{
		// The running script still finishes, but no end callback is called.
		_cbEnd = null;
	}

	//==============================================================================
	// 毎フレーム
	//------------------------------------------------------------------------------
	public void control()
	{
		if (_vm.isBoot()) {
			_vm.control();
		}
		_command.control();
		m_clipManager.control();
		m_messageWindow.control();
		m_telopWindow.control();

		// PAIRINGCALL: サーバーにイベントの値を送る
		if (_command.m_bPairingCallRequest && !_bPairingSent) {
			// Set before the request so it goes out only once, even while m_bPairingCallRequest
			// stays true.
			_bPairingSent = true;
			_bPairingWait = true;
			NetMediator.getInstance().request(new NetTaskPairingEvent(delegate(NetResult res) {
				// Clearing the wait lets the end handling below go ahead on a later frame.
				_bPairingWait = false;
				if (_cbPairing != null) _cbPairing(res);
			}, _currentEventId, _command.m_pairingCallValue));
		}

		// The end waits while a pairing reply is pending, and _bEndCalled prevents repeats on
		// later frames while the VM stays shut down.
		if (_vm.isShutdown() && !_bPairingWait && !_bEndCalled) {
			if (_aNextRunScript.Count > 0) {
				// Queued scripts boot in order. _boot resets the flags but not _cbEnd, so the
				// callback set by checkStart waits until the queue is empty.
				uint next = _aNextRunScript[0];
				_aNextRunScript.RemoveAt(0);
				_boot(next);
				return;
			}
			_bEndCalled = true;
			// The callback is taken and cleared before it is called, so a new end callback set
			// during the call is not wiped.
			ZnCallback.IntCallback cb = _cbEnd;
			_cbEnd = null;
			if (cb != null) {
				cb(_vm.m_returnValue);
			}
		}
	}

	public bool isExecute()
	{
		return _vm.isBoot();
	}

	public bool isShutdown()
	{
		// Differs from the VM's own state while a pairing reply is pending.
		return _vm.isShutdown() && !_bPairingWait;
	}

	public bool sleep()
	{
		return _vm.sleep();
	}

	public bool isSleep()
	{
		return _vm.isSleep();
	}

	public bool wakeup(EventScriptReturnObject returnObject = null)
	{
		return _vm.wakeup(returnObject);
	}

	//! 次の起動を受け付ける状態に戻す
	public void reset()
	{
		_vm.reset();
		_command.reset();
		// Also drops queued scripts; the registrations, the ignore list and the byte code cache
		// are kept.
		_aNextRunScript.Clear();
	}

	//==============================================================================
	// 拡張命令
	//------------------------------------------------------------------------------
	public void registerExternalCommandCallBack(uint code, EventScriptVM.EventScriptCallback callback)
	{
		_vm.registerExternalCommandCallBack((int)code, callback);
	}

	public void unregisterExternalCommandCallBack(uint code)
	{
		_vm.unregisterExternalCommandCallBack((int)code);
	}

	//==============================================================================
	// スクリプトのキャッシュ
	//------------------------------------------------------------------------------
	public void loadRequestByteCodeCache(string filename, uint eventId)
	{
		// An event id that is already cached is left as it is, even if filename differs.
		if (_oByteCodeCache.ContainsKey(eventId)) return;
		EventScriptByteCode byteCode = new EventScriptByteCode(null, null, eventId);
		byteCode.loadFile(filename, eventId);
		_oByteCodeCache[eventId] = byteCode;
	}

	public bool isAllLoadDoneByteCodeCache()
	{
		foreach (EventScriptByteCode byteCode in _oByteCodeCache.Values) {
			// True on an empty cache.
			if (!byteCode.isLoadDone()) return false;
		}
		return true;
	}

	public void allClearByteCodeCache()
	{
		_oByteCodeCache.Clear();
	}

	//==============================================================================
	// その他
	//------------------------------------------------------------------------------
	public string convertParamToMessage(string message)
	{
		return message;
	}

	//! フラグデータ: システムスイッチの状態(1/0)
	public int getFlagData(int index)
	{
		// 1 when the system switch is on, 0 otherwise.
		return ProfileSystem.getInstance().isSystemSwitch(index) ? 1 : 0;
	}

	public void showWaitMark()
	{
		m_bWaitMark = true;
	}

	public void hideWaitMark()
	{
		m_bWaitMark = false;
	}
}
