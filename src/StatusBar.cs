/*
 * Builds the status bar's widgets under named child clips of a display object, then updates them
 * every frame. The constructor only asks for a reload. checkRestart later does that reload: it
 * releases the widgets, loads the shared swf and keeps it from being unloaded. control() works in
 * two phases. It first waits for ResourceManager to report the load and then creates a hidden
 * DeviceState. After that, each call updates whichever widgets exist. open() creates the widgets
 * that the given clip has children for, and close() releases them. The shared field values decide
 * which widgets the other methods act on.
 */
using System;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.utils;
using pumpkin.geom;

/// <summary>
/// ステータス表示クラス
/// </summary>
public class StatusBar
{
	/// <summary>
	/// swfパス
	/// </summary>
	public const	string	m_swfPath			= "UserInterface/UI_Function.swf";		// swfパス
	
	/// <summary>
	/// デバイス状態
	/// </summary>
	private	DeviceState			_deviceState;						// デバイス状態

	/// <summary>
	/// レベル
	/// </summary>
	private	StatusLvCounter		_lvCounter;							// レベル

	/// <summary>
	/// ユーザー名
	/// </summary>
	private	StatusUserName		_userName;							// ユーザー名

	/// <summary>
	/// 経験値
	/// </summary>
	private	StatusExpCounter	_expCounter;							// 経験値

	/// <summary>
	/// 金
	/// </summary>
	private	StatusGoldCounter	_goldCounter;						// 金

	/// <summary>
	/// エメラ
	/// </summary>
	private	StatusGemCounter		_gemCounter;							// エメラ

	/// <summary>
	/// プレイヤーイメージ
	/// </summary>
	private	StatusImage		_playerImage;						// プレイヤーイメージ

	/// <summary>
	/// パレードボタン
	/// </summary>
	private	StatusTeamButton		_teamBtn;							// パレードボタン

	/// <summary>
	/// キャンペーン情報ボタン
	/// </summary>
	private	StatusCampaignInformationButton _campaignInfoBtn;			// キャンペーン情報ボタン

	/// <summary>
	/// 乗車ポイントカウンター
	/// </summary>
	private StatusMultiPointCounter _multiPointCounter;					// 乗車ポイントカウンター

	/// <summary>
	/// 初期化済みか？
	/// </summary>
	private	bool			_bInit;								// 初期化済みか？
	
	/// <summary>
	/// 再ロードが必要か？
	/// </summary>
	private	bool			_bRestart;							// 再ロードが必要か？
	
	// <summary>
	/// Constructor
	/// </summary>
	public	StatusBar()
	{
		// No loading happens here; the reload is deferred until the first checkRestart call sees
		// this flag.
		restart();
	}

	/// <summary>
	/// レベル取得
	/// </summary>
	public	StatusLvCounter	m_lvCounter	{ get { return _lvCounter; } }
	/// <summary>
	/// ユーザー名取得
	/// </summary>
	public	StatusUserName	m_userName	{ get { return _userName; } }
	/// <summary>
	/// 経験値取得
	/// </summary>
	public	StatusExpCounter	m_expCounter	{ get { return _expCounter; } }
	/// <summary>
	/// 金取得
	/// </summary>
	public	StatusGoldCounter	m_goldCounter	{ get { return _goldCounter; } }
	/// <summary>
	/// エメラ取得
	/// </summary>
	public	StatusGemCounter	m_gemCounter	{ get { return _gemCounter; } }
	/// <summary>
	/// プレイヤーイメージ取得
	/// </summary>
	public	StatusImage		m_playerImage	{ get { return _playerImage; } }
	/// <summary>
	/// パレードボタン取得
	/// </summary>
	public	StatusTeamButton		m_teamBtn		{ get { return _teamBtn; } }
	/// <summary>
	/// 乗車ポイントカウンター取得
	/// </summary>
	public	StatusMultiPointCounter	m_multiPointCounter	{ get { return _multiPointCounter; } }

	/// <summary>
	/// 解放
	/// </summary>
	public	void	release()
	{
		// Each widget listed here is released only if present, and its field is cleared so later
		// calls on this bar skip it.
		if (_deviceState != null) { _deviceState.release(); }		_deviceState	= null;
		if (_userName != null) { _userName.release(); }				_userName		= null;
		if (_gemCounter != null) { _gemCounter.release(); }				_gemCounter	= null;
		if (_goldCounter != null) { _goldCounter.release(); }			_goldCounter	= null;
		if (_multiPointCounter != null) { _multiPointCounter.release(); }	_multiPointCounter	= null;
		if (_playerImage != null) { _playerImage.release(); }		_playerImage	= null;
		if (_teamBtn != null) { _teamBtn.release(); }				_teamBtn		= null;
		if (_campaignInfoBtn != null) { _campaignInfoBtn.release(); } _campaignInfoBtn = null;
		
		// Clearing this sends control() back to its waiting branch, so DeviceState is created
		// again after the next load.
		_bInit	= false;
	}
	/// <summary>
	/// 再ロード
	/// </summary>
	public	void	_restart()
	{
		// 解放
		release();
		
		// swfロード
		ResourceManager.getInstance().load(m_swfPath, null, null, false);
		
		// 解放時はアンロードしない
		ResourceManager.getInstance().skipProcessUnload(m_swfPath, true);		
		
		// This keeps control() in its waiting branch until ResourceManager reports the swf loaded
		// again.
		_bInit	= false;
	}
	/// <summary>
	/// 再ロードチェック
	/// </summary>
	public	void	checkRestart()
	{
		// The flag is cleared on every call, so any number of restart() requests made between two
		// checks cause exactly one reload.
		if (_bRestart == true) { _restart(); }		_bRestart	= false;
	}
	/// <summary>
	/// 再ロード指示
	/// </summary>
	public	void	restart()
	{
		// This only sets a flag; the actual release and reload run inside the next checkRestart
		// call.
		_bRestart		= true;
	}
	/// <summary>
	/// デバイス状態表示切り替え
	/// </summary>
	public	void	setDeviceVisible(bool b)
	{
		// Before control() has created DeviceState, or after release(), this does nothing.
		if (_deviceState != null) { _deviceState.setVisible(b); }
	}
	/// <summary>
	/// デバイス状態表示プライオリティ切り替え
	/// </summary>
	public	void	changePrioHigh(bool bHigh)
	{
		// Does nothing while DeviceState has not been created by control().
		if (_deviceState != null) { _deviceState.changePrioHigh(bHigh); }
	}
	/// <summary>
	/// パレードボタンコールバック設定
	/// </summary>
	/// <param name="cbTeambtn">パレードボタンコールバック</param>
	public	void	setTeamBtnCallBack(ZnCallback.DefaultCallback cbTeambtn)
	{
		if (_teamBtn != null) { _teamBtn.setTeamBtnCallBack(cbTeambtn); }
	}
	/// <summary>
	/// パレードボタン有効無効切り替え
	/// </summary>
	public	void	enableTeamButton(bool bEnable)
	{
		if (_teamBtn != null) {
			_teamBtn.enable(bEnable);
			// Visibility depends only on the ParadePowerView system switch and ignores bEnable, so
			// the button can be enabled yet hidden while that switch is on.
			_teamBtn.visible(!ProfileSystem.getInstance().isSystemSwitch(ProfileExtInfo.Switch.ParadePowerView));
		}
	}
	/// <summary>
	/// パレードボタンの有効無効切り替え
	/// </summary>
	/// <param name="bPause"></param>
	public	void	pauseTeamButton(bool bPause)
	{
		if (_teamBtn != null) {
			// Pausing is forwarded to the button widget, which removes it from or re-adds it to
			// ButtonManager without releasing it.
			_teamBtn.pauseButton(bPause);
		}
	}
	
	/// <summary>
	/// キャンペーン情報ボタンのコールバック設定
	/// </summary>
	/// <param name="cbCampaignInfoBtn">キャンペーン情報ボタンのコールバック</param>
	public void setCampaignInfoBtnCallBack(Action cbCampaignInfoBtn)
	{
		// The widget stores this callback and invokes it when its button is clicked.
		_campaignInfoBtn.setOnClickCallBack(cbCampaignInfoBtn);
	}
	/// <summary>
	/// キャンペーン情報ボタンの有効無効切り替え
	/// </summary>
	/// <param name="bEnable"></param>
	public void enableCampaignInfoBtn(bool bEnable)
	{
		if (_campaignInfoBtn != null)
		{
			_campaignInfoBtn.enable(bEnable);
			// Uses the same visibility rule as the team button: the button is hidden whenever the
			// ParadePowerView switch is on, whatever bEnable is.
			_campaignInfoBtn.visible(!ProfileSystem.getInstance().isSystemSwitch(ProfileExtInfo.Switch.ParadePowerView));
		}
	}
	/// <summary>
	/// キャンペーン情報ボタンの有効無効切り替え
	/// </summary>
	/// <param name="bPause"></param>
	public	void	pauseCampaignInfoBtn(bool bPause)
	{
		if (_campaignInfoBtn != null)
		{
			_campaignInfoBtn.pauseButton(bPause);
		}
	}
	/// <summary>
	/// キャンペーン情報ボタンのバッジ更新
	/// </summary>
	public void updateBadgeCampaignInfoBtn()
	{
		// The widget re-reads the profile's badge flag and shows or hides its badge to match.
		_campaignInfoBtn.updateBadge();
	}

	/// <summary>
	/// 表示開始
	/// </summary>
	public	void	open(DisplayObject dispObj)
	{
		// Each widget below is looked up by a fixed child name, and a missing child simply leaves
		// that widget absent.
		MovieClip	mc		= dispObj as MovieClip;
		
		// レベル情報
		var	myLvMc		= mc.getChildByNameNullable("myLvLayNull") as MovieClip;
		// A widget is created only when its child clip exists and its field is still null, so
		// calling open again keeps the instances that already exist.
		if (myLvMc !=  null && _lvCounter == null)		{ _lvCounter	= new StatusLvCounter(myLvMc); }
		// ユーザー名
		var	myNameMc	= mc.getChildByNameNullable("myNameNull") as MovieClip;
		if (myNameMc !=  null && _userName == null)		{ _userName		= new StatusUserName(myNameMc); }
		// 経験値
		var	expBarMc	= mc.getChildByNameNullable("expBarLayNull") as MovieClip;
		if (expBarMc !=  null && _expCounter == null)	{ _expCounter	= new StatusExpCounter(expBarMc); }
		// プレイヤーイメージ
		var	imageMc		= mc.getChildByNameNullable("imageIconBtn") as MovieClip;
		if (imageMc !=  null && _playerImage == null)	{ _playerImage	= new StatusImage(imageMc); }
		// パレードボタン
		var	teamBtn		= mc.getChildByNameNullable("teamBtn") as MovieClip;
		if (teamBtn !=  null && _teamBtn == null)		{ _teamBtn	= new StatusTeamButton(teamBtn); }
		// キャンペーン情報ボタン
		var campaignInfoBtn = mc.getChildByNameNullable("campaignInfoBtn") as MovieClip;
		if (campaignInfoBtn != null)
		{
			// This button is created whenever its child exists, whatever the field currently
			// holds.
			_campaignInfoBtn = new StatusCampaignInformationButton(campaignInfoBtn);
		}
		// The gem and gold counters are not created while the current process is HomeMenuProcess,
		// so control() then skips them.
		if (!(ProcessMain.getInstance().m_currentProcess is HomeMenuProcess))
		{
			// エメラ情報
			var	jemLayMc		= mc.getChildByNameNullable("jemLayNull") as MovieClip;
			if (jemLayMc !=  null && _gemCounter == null)		{ _gemCounter	= new StatusGemCounter(jemLayMc); }
			// 金
			var	goldLayMc		= mc.getChildByNameNullable("goldLayNull") as MovieClip;
			if (goldLayMc !=  null && _goldCounter == null)		{ _goldCounter	= new StatusGoldCounter(goldLayMc); }
		}
		// 乗車ポイント
		var mulitiPointMc	= mc.getChildByNameNullable("multiPointNull") as MovieClip;
		// The ride point counter is created regardless of the current process.
		if (mulitiPointMc != null && _multiPointCounter == null) { _multiPointCounter = new StatusMultiPointCounter(mulitiPointMc); }
	}
	/// <summary>
	/// 表示終了
	/// </summary>
	public	void	close()
	{
		// close releases all nine widget fields but keeps _deviceState; that one is released only
		// by release().
		if (_lvCounter != null)			{ _lvCounter.release(); }		_lvCounter	= null;
		if (_userName != null)			{ _userName.release(); }		_userName	= null;
		if (_expCounter != null)		{ _expCounter.release(); }		_expCounter	= null;
		if (_gemCounter != null)			{ _gemCounter.release(); }			_gemCounter	= null;
		if (_goldCounter != null)		{ _goldCounter.release(); }		_goldCounter	= null;
		if (_multiPointCounter != null)		{ _multiPointCounter.release(); }		_multiPointCounter	= null;
		if (_playerImage != null)		{ _playerImage.release(); }		_playerImage	= null;
		if (_teamBtn != null)			{ _teamBtn.release(); }			_teamBtn	= null;
		if (_campaignInfoBtn != null)	{ _campaignInfoBtn.release(); }	_campaignInfoBtn = null;
	}

	/// <summary>
	/// 制御
	/// </summary>
	public	void	control()
	{
		// The first phase polls the load state each frame, and only the call that sees it loaded
		// creates DeviceState.
		if (_bInit == false)
		{
			// swfロード完了
			if (ResourceManager.getInstance().isLoaded("") == true)
			{
				// デバイス状態
				_deviceState	= new DeviceState();		_deviceState.setVisible(false);
				
				// From the next call on, control() takes the update branch.
				_bInit	= true;
			}
		}
		else
		{
			// Counters advance through update() while the exp bar, device state and image advance
			// through control(); null fields are skipped, so missing widgets cost nothing.
			if (_lvCounter != null) { _lvCounter.update(); }
			if (_goldCounter != null) { _goldCounter.update(); }
			if (_gemCounter != null) { _gemCounter.update(); }
			if (_expCounter != null) { _expCounter.control(); }
			if (_deviceState != null) { _deviceState.control(); }
			if (_playerImage != null) { _playerImage.control(); }
			if (_multiPointCounter != null) { _multiPointCounter.update(); }
		}
	}
}
