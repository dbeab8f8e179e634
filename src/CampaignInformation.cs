/*
 * Runs the campaign information window as a phase machine. The constructor builds the window clip
 * and enters _REQUEST, which asks the server for the campaign list. The reply fills _uiList and
 * moves to _RESOURCE_LOAD, where six SWFs are queued and control() polls until they finish.
 * _SHOW_CONTENT then creates the back button, the Android back key and the scroll list, and
 * reserves the first entry's content. Each content switch takes two steps: a reserve call records
 * the target phase and hides the current view, and the next control() tick releases that view and
 * builds the new one. The back button leads to _CLOSE, and the close callback fires once when
 * closing ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using UnityEngine;

public class CampaignInformation : WindowInStayOut {
	//=========================================================================
	// 定数
	//=========================================================================
	public const string SWF_RESOURCE_CAMPAIGN_INFORMATION_PATH = "UserInterface/UI_CampaignInformation.swf";

	/// <summary>
	/// Member order matters: the server's numeric types 0–5 map to these members in declaration
	/// order, so (int)_USE_GEM is 5, the same value the server sends.
	/// </summary>
	public enum ContentPhase {
		// ログボ
		_LOGIN_BONUS,

		// VIP
		_VIP,

		// デイリー
		_DAILY_MISSION,
		// Lobi
		_LOBI,
		// 固定SS
		_FIXED_SS,

		// UseGemCampaign
		_USE_GEM,
	}

	//=========================================================================
	// 確認画面のフェーズ
	//=========================================================================
	// フェーズ
	private Phase _phase;

	/// <summary>
	/// The target content chosen by the last reserve call; the next control() tick reads it while
	/// isReserve is set.
	/// </summary>
	private ContentPhase _contentPhase;

	protected DisplayObjectContainer _parent;

	// 戻るボタン
	private ButtonBase _backButton;

	// 中身部分のムービークリップ
	private pumpkin.display.MovieClip _contentsArea;

	// 中身部分の基準座標
	private pumpkin.display.MovieClip _contentsPos;

	/// UIタイプリスト
	private List<CampaignInformationData> _uiList;

	// スクロールリスト
	private CampaignInformationScrollView _scrollView;

	/// <summary>
	/// The server type of the selected list entry, which is passed to every content view
	/// constructor; it starts as the first entry's type.
	/// </summary>
	private int _currentType;

	private WindowYesNoWindow _fixedSSNotHeldWindow;

	// AndroidBackキー
	private AndroidBackKey _androidBackKey;

	// 現在のコンテンツ
	private CampaignInfomationContentView _currentContentView;

	private Dictionary<ContentPhase, ButtonBase> _contentButtons;

	// 閉じ終わった時に呼ばれます
	private Action _cbCampaignClose;

	/// <summary>
	/// Set when a content switch is reserved and cleared after the new view is built, so each
	/// switch runs once, on the following control() tick.
	/// </summary>
	private bool isReserve = false;



	//=========================================================================
	// 内部クラス
	//=========================================================================
	/// <summary> 確認画面フェーズ </summary>
	private enum Phase
	{
		/// <summary> 表示リクエスト送信 </summary>
		_REQUEST ,
		
		/// <summary> リソースのロード </summary>
		_RESOURCE_LOAD ,

		/// <summary> 中身を表示 </summary>
		_SHOW_CONTENT ,
		
		/// <summary> 閉じる </summary>
		_CLOSE ,
	}

	/// <summary>
	/// The window clip is built and added to the parent before the request is sent, so the window
	/// already exists while the reply is awaited.
	/// </summary>
	public CampaignInformation(DisplayObjectContainer parent, Action _cbCallBack):base(0) {
		_contentButtons = new Dictionary<ContentPhase, ButtonBase>();
		_uiList = new List<CampaignInformationData>();

		_cbCampaignClose = _cbCallBack;
		_parent = parent;
		pumpkin.display.MovieClip mc = ResourceManager.getInstance().createResource("campaignInformationMc", SWF_RESOURCE_CAMPAIGN_INFORMATION_PATH);

		_setWndMc(mc);

		// コンテンツ部分の基準位置
		_contentsPos = _wndMc.getChildByTree("campaignListBtnMc.contentsAreaPos") as pumpkin.display.MovieClip;

		// コンテンツ部分のエリア
		_contentsArea = _wndMc.getChildByTree("campaignListBtnMc.contentsAreaMc") as pumpkin.display.MovieClip;

		pumpkin.display.MovieClip titleBar = _wndMc.getChildByName("titleBarMc") as pumpkin.display.MovieClip;
		TextControl.setIdText(titleBar.getChildByTree("titleMc.textDt"), 2734, false);

		_parent.addChild(mc);
		// Entering _REQUEST sends the request at once; the later phases are reached from the reply
		// and from control().
		_setPhase(Phase._REQUEST);
	}

	/// <summary>
	/// Each phase has a one-time entry action, which runs here; the per-frame work for a phase is
	/// in control().
	/// </summary>
	private void _setPhase(Phase phase) {
		_phase = phase;

		switch (_phase) {
			// 表示IDリクエスト
			case Phase._REQUEST:
				_setRequest();
				break;
			case Phase._RESOURCE_LOAD:
				_setResourceLoad();
				break;
			// 表示画面呼び出し開始
			case Phase._SHOW_CONTENT:
				_setContentShown();
				break;
			// 閉じる
			case Phase._CLOSE:
				_setClose();
				break;
		}
	}

	private void _setContentShown() {

		// ボタン作成
		_createButtons();
		// Assumes the server list has at least one entry; the first entry is the content shown on
		// open.
		CampaignInformationData startData = _uiList[0];

		// 初期コンテンツの設置
		_changeContentPhaseExec(startData.type);
	}

	// 表示の予約
	private void _changeContentPhaseExec(int eventType) {
		// ここのマジックナンバーはサーバーに有ります。
		switch (eventType) {
			// Maps a server type to a content phase; a type outside 0–5 matches no case, so
			// nothing is reserved and the current view stays.
			case 0:
				_changeContentPhaseExec(ContentPhase._LOGIN_BONUS);
				break;
			case 1:
				_changeContentPhaseExec(ContentPhase._VIP);
				break;
			case 2:
				_changeContentPhaseExec(ContentPhase._DAILY_MISSION);
				break;
			case 3:
				_changeContentPhaseExec(ContentPhase._LOBI);
				break;
			case 4:
				_changeContentPhaseExec(ContentPhase._FIXED_SS);
				break;
			case 5:
				_changeContentPhaseExec(ContentPhase._USE_GEM);
				break;
		}

	}

	private void _openFixedSSNotHeldWindow() {
		WindowYesNoWindowConfig param = new WindowYesNoWindowConfig();

		string errorMes = MessageManager.getInstance().getMessage(2764);
		param.addTexts(new string[] { errorMes });
		param.addCloseButton(ButtonBase.ButtonLabel.BUTTON_YES);

		_fixedSSNotHeldWindow = new WindowYesNoWindow(param);
	}

	private void _changeContentPhaseExec(ContentPhase contentPhase) {
		_contentPhase = contentPhase;
		// Only records the request; the view is built in _changeContentPhaseActual on the next
		// control() tick. If two reserves arrive before that tick, only the last phase is kept.
		isReserve = true;

		// 切り替え中に押せないように。
		if (_currentContentView != null) {
			// Hiding the old view stops its buttons from being pressed until it is released.
			_currentContentView.visible = false;
		}
	}

	// 表示の実行
	private void _changeContentPhaseActual() {
		// 再度入ってこないように
		_releaseContent();
		// The old view is released first and every list row is disabled, so a second switch can't
		// start while the new view is being built.
		_scrollView.AllButtonEnable(false);

		_createContentPhase(_contentPhase);
		isReserve = false;
	}



	private void _createContentPhase(ContentPhase contentPhase) {

		switch (contentPhase) {

			case ContentPhase._LOGIN_BONUS:
				// Each view gets the shared content position and area clips, the list's
				// switchContentButton as a callback, and the selected type; the login bonus and
				// gem views also get the present callback that clears list badges.
				_currentContentView = new LoginBonusContentView(_contentsPos, _contentsArea, _onReceivedPresent, _scrollView.switchContentButton, _currentType);
				break;

			case ContentPhase._VIP:
				_currentContentView = new VipContentView(_contentsPos, _contentsArea, _scrollView.switchContentButton, _currentType);
				break;

			case ContentPhase._DAILY_MISSION:
				_currentContentView = new DailyMissionContentView(_contentsPos, _contentsArea, _scrollView.switchContentButton, _currentType);
				break;
			case ContentPhase._LOBI:
				_currentContentView = new LobiContentView(_contentsPos, _contentsArea, _scrollView.switchContentButton, _currentType);
				break;
			case ContentPhase._FIXED_SS:
				_currentContentView = new FixedSSContentView(_contentsPos, _contentsArea, _scrollView.switchContentButton, _currentType);
				break;
			case ContentPhase._USE_GEM:
				// The campaign id is found by looking up type 5 in _uiList.
				_currentContentView = new UseGemCampaignContentView(_contentsPos, _contentsArea, _onReceivedPresent, _getCampaignId((int)CampaignInformation.ContentPhase._USE_GEM), _scrollView.switchContentButton, _currentType);
				break;
		}
	}

	private int _getCampaignId(int eventType) {

		// Returns the id of the first entry with the given type; with no match it asserts and
		// returns 0.
		foreach (CampaignInformationData data in _uiList) {
			if (data.type == eventType) {
				return data.campaignId;
			}

		}
		DebugUtil.assert(false,"指定されたeventTypeがuiList内にありません。");
		return 0;
	}

	/// <summary>
	/// ボタンを切り替える
	/// </summary>
	/// <param name="contentPhase"></param>
	private void _switchContentButton(ContentPhase contentPhase) {
		foreach (ButtonBase button in _contentButtons.Values) {
			button.enable(true);
		}
		_contentButtons[contentPhase].enable(false);
	}

	/// <summary> 更新 </summary>
	public override void control() {
		// Only the load and content phases need per-frame work; _REQUEST waits on the network
		// reply, and _CLOSE is handled by the base window.
		switch (_phase) {
			case Phase._RESOURCE_LOAD:
				_controlResourceLoad();
				break;
			case Phase._SHOW_CONTENT:
				_controlContentShown();
				break;
		}
	}

	private void _controlContentShown() {
		// A reserved switch is applied before the list and the view update, so the new view runs
		// its first control() in the same tick.
		if (isReserve) {
			_changeContentPhaseActual();
		}

		if(_scrollView != null) {
			_scrollView.control();
		}

		if(_currentContentView != null) {
			_currentContentView.control();
		}
	}
	//=========================================================================
	// フェーズ管理
	//=========================================================================

	/// <summary> 開く </summary>
	public void open() {
		_openCore();
	}

	protected override void _procStartOpen() {
		base._procStartOpen();
	}

	protected override void _procEndClose()
	{
		base._procEndClose();

		// The close callback runs at most once, because it is cleared right after the call.
		if(_cbCampaignClose != null) {
			_cbCampaignClose.Invoke();
		}
		_cbCampaignClose = null;
	}




	//=========================================================================
	// 内部
	//=========================================================================

	//-----------------------------------------------------------------
	// コールバック系
	//-----------------------------------------------------------------
	/// <summary> 戻る </summary>
	private void _cbBackButtonClick(ButtonBase btn, AsPoint pos) {
		_setPhase(Phase._CLOSE);
	}

	// プレゼントを受け取った時
	private void _onReceivedPresent(int eventType) {
		// 対応するスクロールビューのバッヂが消える
		CampaignInformationScrollViewItem item = _scrollView.getScrollItemFromEventType(eventType);
		// Hides the badge on the list row whose type matches the view that received the present.
		item.showBadge(false);
	}

	// ボタンの作成
	private void _createButtons() {
		// 一旦開放
		_releaseButtons();

		// 戻るボタン
		_backButton = ButtonManager.getInstance().createButton(_wndMc.getChildByTree("titleBarMc.backBtn"), _cbBackButtonClick);

		TextControl.setIdText(_backButton.movie.getChildByTree("textMc.textDt"), 3, false);

		// AndroidBackキー設定	
		_androidBackKey = new AndroidBackKey(this);
		// Registers the back button with the AndroidBackKey object, which _releaseButtons releases
		// later.
		_androidBackKey.addBackKeyButton(_backButton);

		// The list is built from _uiList in server order and reports clicks through
		// _onClickScrollListItem.
		_scrollView = new CampaignInformationScrollView(_wndMc.getChildByTree("campaignListBtnMc.listMc"), _uiList, _onClickScrollListItem);
	}

	private void _onClickScrollListItem(int eventType) {
		// 切り替え
		_currentType = eventType;
		// Clicks go through the same reserve path as the initial content, after the clicked type
		// is stored for the new view.
		_changeContentPhaseExec(_currentType);
	}

	public override void release()
	{
		// Tears down in this order: buttons, the current view, the list and the yes/no window;
		// then the window clip is detached from its parent.
		base.release();
		_releaseButtons();
		_releaseContent();
		if (_scrollView != null) {
			_scrollView.release();
			_scrollView = null;
		}

		if(_fixedSSNotHeldWindow != null) {
			_fixedSSNotHeldWindow.release();
			_fixedSSNotHeldWindow = null;

		}
		ZnUtils.removeParent(_wndMc);
	}

	/// <summary> ボタン系の開放 </summary>
	private void _releaseButtons() {
		if(_backButton != null){
			ButtonManager.getInstance().delButton(_backButton);
		}
		_backButton = null;

		// Null entries in _contentButtons are skipped.
		foreach (ButtonBase button in _contentButtons.Values) {
			if (button == null) {
				continue;
			}
			ButtonManager.getInstance().delButton(button);
		}

		if (_androidBackKey != null) {
			_androidBackKey.release();
		}
		_androidBackKey = null;
	}

	private void _releaseContent() {
		if (_currentContentView != null) {
			_currentContentView.release();
			_currentContentView = null;
		}
	}
	//=========================================================================

	/// <summary> リクエスト送信 </summary>
	private void _setRequest() {
		NetMediator.getInstance().request(new NetTaskEventUI(_onSuccessRequest));
	}

	/// <summary> 現在のイベントＩＤが返ってきた </summary>
	private void _onSuccessRequest(NetResult result) {
		// ui_type の全ての配列を取得
		ArrayList uiList = result.data["uiList"] as ArrayList;

		// Each Hashtable in the reply's uiList becomes one data entry, appended in server order;
		// the first entry then sets _currentType.
		foreach (Hashtable uiData in uiList) {
			CampaignInformationData data = new CampaignInformationData(uiData);
			_uiList.Add(data);
		}

		// 先頭は常に現在表示のものが表示される。
		_currentType = _uiList[0].type;

		//通知状態設定
		ProfileSystem.m_profileUser.setEventUIContentNotify(_uiList);
		// The list's notify states are handed to the user profile before loading starts.
		_setPhase(Phase._RESOURCE_LOAD);
	}

	private void _setResourceLoad() {
		// The six content SWFs are queued without callbacks; _controlResourceLoad checks
		// ResourceManager.isLoaded() on each tick instead.
		ResourceManager.getInstance().load("UserInterface/UI_VipReward.swf", null, null, false);
		ResourceManager.getInstance().load("UserInterface/UI_LoginBonus.swf", null, null, false);
		ResourceManager.getInstance().load("UserInterface/UI_DailyMissionList.swf", null, null, false);
		ResourceManager.getInstance().load("UserInterface/UI_Lobi.swf", null, null, false);
		ResourceManager.getInstance().load("UserInterface/UI_FixedSS.swf", null, null, false);
		ResourceManager.getInstance().load("UserInterface/UI_UseGemCampaign.swf", null, null, false);
	}

	private void _controlResourceLoad() {
		if (ResourceManager.getInstance().isLoaded()) {
			// Content is shown only once the resource manager reports that everything has loaded.
			_setPhase(Phase._SHOW_CONTENT);
		}
	}
	
	private void _setClose() {
		// Closing is left to the base window; _procEndClose then runs the close callback.
		base.close();
	}
}
