/*
 * control() moves through four phases: load, list, a level sub-list opened from a touched event,
 * and end. The load phase lasts until the reply flag is set and the SWF is loaded, then _open
 * builds the list from FestivalEventBannerInfo's event list. While the sub-list is open, the list
 * and back button are disabled and they are enabled again when it ends. A level touch or the back
 * button sets m_bCancel and the end phase, which isEnd reports.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// パレードイベント一覧
/// Written from its callers (the home and area screens, the grand menu) and the list parts
/// beside it (ParadeEventListCore, ParadeEventListSub): asks the server for the events
/// (NetTaskParadeEventList), lists them, and a touched event opens the list of its levels. A
/// touched level becomes the player's briefing and ends the view with BOSSEVENT; the back button
/// ends it cancelled. The callback given to the constructor is called once the list is shown.
/// </summary>
public class ParadeEventListView {
	public delegate void callbackEventDetail(ProfileEventList profile);

	// 終了コマンド (呼び出し側が次の画面を決める)
	public const int BOSSEVENT = 1;
	public const int COMBINE = 2;
	public const int SHOP = 3;
	public const int FARM = 4;
	public const int MULTI_CHALLENGE = 5;

	public const int INPUT_SCROLL = 1000;	// 一覧のスクロール入力の優先度

	private const string _SWF_PATH = "UserInterface/UI_ParadeEvent.swf";

	private const int _PHASE_LOAD = 0;
	private const int _PHASE_LIST = 1;
	private const int _PHASE_SUB = 2;
	private const int _PHASE_END = 3;

	private DisplayObjectContainer _parent;
	private ZnCallback.DefaultCallback _cbOpened;
	private MovieClip _mc;
	private ParadeEventListCore _list;
	private ParadeEventListSub _sub;
	private ButtonBase _backBtn;
	private AndroidBackKey _backkey;
	private int _phase = _PHASE_LOAD;
	private bool _bReceived;

	public bool m_bSuccesClose = true;
	public bool m_bCancel { get; private set; }
	public int m_exitCommand { get; private set; }

	public ParadeEventListView(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbOpened) {
		_parent = parent;
		_cbOpened = cbOpened;
		// m_bCancel starts true, so a view that ends before any choice counts as cancelled; only
		// _cbTouchLevel clears it.
		m_bCancel = true;
		ResourceManager.getInstance().load(_SWF_PATH);
		// The SWF load and the server request run at the same time; control opens the list only
		// once both are done.
		NetMediator.getInstance().request(new NetTaskParadeEventList(_cbRecieve));
	}

	/// <summary>必要なスタミナがスタミナの上限を超えていて挑めないか</summary>
	public static bool isParadeLimitNG(int stamina) {
		// Example: with m_limitMove 100, a stamina of 101 returns true and a stamina of 100
		// returns false.
		return stamina > ProfileSystem.m_profileUser.m_limitMove;
	}

	public bool isEnd() { return _phase == _PHASE_END; }

	public void release() {
		_releaseSub();
		if (_backkey != null) {
			_backkey.release();
			_backkey = null;
		}
		if (_backBtn != null) {
			ButtonManager.getInstance().delButton(_backBtn, true);
			_backBtn = null;
		}
		if (_list != null) {
			_list.release();
			_list = null;
		}
		ZnUtils.removeParent(_mc);
		_mc = null;
		_cbOpened = null;
	}

	public void control() {
		switch (_phase) {
		case _PHASE_LOAD:
			// _open reads the event list and creates the SWF resource, so it waits for both the
			// reply flag and the load; either one alone keeps the phase at load.
			if (_bReceived && ResourceManager.getInstance().isLoaded(_SWF_PATH)) _open();
			break;
		case _PHASE_LIST:
			_list.control();
			break;
		case _PHASE_SUB:
			_sub.control();
			// When the sub-list ends, it is released before the list and back button are enabled
			// again and the phase returns to list.
			if (_sub.bEnd) {
				_releaseSub();
				_list.enable(true);
				_backBtn.enable(true);
				_phase = _PHASE_LIST;
			}
			break;
		}
	}

	private void _cbRecieve(NetResult res) {
		// Only a flag is set here; the reply's content is not read, and _open takes the events
		// from FestivalEventBannerInfo.
		_bReceived = true;
	}

	private void _open() {
		List<ProfileEventList> aEvent = new List<ProfileEventList>();
		// Every entry of the event list must be a Hashtable, because the foreach casts each
		// element to that type.
		foreach (Hashtable data in FestivalEventBannerInfo.getInstance().m_aEventList) {
			ProfileEventList profile = new ProfileEventList();
			profile.setProfile(data);
			aEvent.Add(profile);
		}
		_mc = ResourceManager.getInstance().createResource("eventSeedListMc", _SWF_PATH);
		_parent.addChild(_mc);
		_list = new ParadeEventListCore(_mc.getChildByTree("eventMc.listMc") as DisplayObjectContainer, aEvent, _cbEventDetail, _cbTouchEvent);
		_backBtn = ButtonManager.getInstance().createButton(_mc.getChildByTree("eventMc.backBtn"), _cbBack);
		TextControl.setIdText(_mc.getChildByTree("eventMc.backBtn.textMc.textDt"), 3, false, true);
		_backkey = new AndroidBackKey(this);
		_backkey.addBackKeyButton(_backBtn);
		_phase = _PHASE_LIST;
		// The open callback runs once, right after the list is built and the phase has become
		// list.
		if (_cbOpened != null) _cbOpened();
	}

	private void _cbEventDetail(ProfileEventList profile) {
	}

	private void _cbTouchEvent(ScrollViewItemBase item) {
		ParadeEventItemBase eventItem = item as ParadeEventItemBase;
		// Touches outside the list phase are ignored, so a second touch cannot open another
		// sub-list while one is already open.
		if (eventItem == null || _phase != _PHASE_LIST) return;
		_list.enable(false);
		_backBtn.enable(false);
		_sub = new ParadeEventListSub(_parent, eventItem.m_profile, eventItem.m_profile.m_aDetail, _cbEventDetail, _cbTouchLevel);
		_phase = _PHASE_SUB;
	}

	private void _cbTouchLevel(ScrollViewItemBase item) {
		ParadeEventItemSub levelItem = item as ParadeEventItemSub;
		if (levelItem == null) return;
		ProfileSystem.m_profileUser.m_briefing = new ProfileEventBriefing(levelItem.m_profile, levelItem.m_level, null);
		m_exitCommand = BOSSEVENT;
		m_bCancel = false;
		_end();
	}

	private void _cbBack(ButtonBase btn, AsPoint pt) {
		m_bCancel = true;
		_end();
	}

	private void _end() {
		if (_list != null) _list.enable(false);
		if (_backBtn != null) _backBtn.enable(false);
		// Ending only disables input and sets the phase; nothing is released until release is
		// called.
		_phase = _PHASE_END;
	}

	private void _releaseSub() {
		if (_sub != null) {
			_sub.release();
			_sub = null;
		}
	}
}
