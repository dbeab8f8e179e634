/*
 * Runs one player profile screen as a phase machine. _setphase runs a one-time entry handler
 * whenever the phase changes, and Control, called each frame, runs that phase's per-frame handler
 * and then ticks whichever child screens exist. Server requests go through NetMediator, and their
 * callbacks move the phase on. Sub-screens such as icons, titles, introduction, gems, items,
 * missions and account windows each disable the main screen and return to _PHASE_MAIN or
 * _PHASE_OPEN when they finish. Release must be called by the owner once m_isEnd is true.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

public class PlayerProfileControl : Sprite 
{
	const int _BLOCK_WAIT_SECOND = 3000;			// プロフィール操作可能有効時間

	/// <summary>
	/// Phase codes fall into bands: 0–6 are the main screen and server requests, 10–11 are loading,
	/// 30–95 are sub-screens, and 100–110 cover opening and closing. Because _phase starts at 0, it
	/// begins equal to _PHASE_MAIN.
	/// </summary>
	const int _PHASE_MAIN = 0;						// メイン画面
	const int _PHASE_PROFILE_CONNECTION = 1;		// プロフィール情報取得通信
	const int _PHASE_ICON_LIST_CONNECTION = 2;		// キャラクターアイコン取得通信
	const int _PHASE_ICON_SET_CONNECTION = 3;		// キャラクターアイコン設定通信
	const int _PHASE_TITLE_LIST_CONNECTION = 4;		// 称号一覧取得通信
	const int _PHASE_TITLE_SET_CONECTION = 5;		// 称号表示設定通信
	const int _PHASE_INTRODUCTION_CONNECTION = 6;	// 自己紹介一時保存通信

	const int _PHASE_RESOURCE_LOAD = 10;			// リソースロード
	const int _PHASE_RESOURCE_INIT = 11;		// リソース作成
	
	const int _PHASE_ICON_LIST = 30;			// キャラクターアイコン変更UI
	const int _PHASE_ICON_SET = 31;				// キャラクターアイコン変更
	const int _PHASE_TITLE_LIST = 50;			// 称号一覧
	const int _PHASE_TITLE_SET = 51;			// 称号表示変更UI
	const int _PHASE_INTRODUCTION = 70;			// 自己紹介登録UI
	const int _PHASE_INTRODUCTION_NG = 71;			// 自己紹介禁止用語エラー

	const int _PHASE_GEM_INFORMATION = 80;		// ジェム情報を表示
	const int _PHASE_HOLD_ITEM_LIST = 90;		// 所持アイテムUI
	const int _PHASE_MISSION = 91;				// ミッションリスト画面
	const int _PHASE_ACCOUNT_REGISTRATION = 92;			// アカウント登録UI
	const int _PHASE_ACCOUNT_INFORMATION = 93;			// アカウント情報UI
	const int _PHASE_CHANGE_MAILADDRESS = 94;			// アカウントのメールアドレス変更UI
	const int _PHASE_ACCOUNT_CHANGE_PASSWORD = 95;		// アカウントのパスワード変更UI

	const int _PHASE_OPEN = 100;				// オープン直後
	const int _PHASE_CLOSE = 109;				// クローズ処理開始
	const int _PHASE_END = 110;

	private string _userId;						//!< プレイヤーID
	private PlayerProfileMain _profileMain;		//!< メイン画面
	private PlayerProfileOutside _profileOutSide;
	private int _phase;
	private PlayerProfileCreated _created;		//!< オブジェクト作成情報
	private PlayerProfileInfo _playerProfile;	//!< プロフィール情報
	private PngImageLoader _paradeImg;			// プロパレードイメージ
	private PngImageLoader _carriageImg;		// 馬車イメージ
	/// <summary>
	/// An empty list means the icons have not been fetched yet, so _changeIconListConnection asks
	/// the server only in that case.
	/// </summary>
	private List<PlayerProfileCharacterIconData> _aCharacterIcon = new List<PlayerProfileCharacterIconData>();	// キャラクターアイコン情報
	private PlayerProfileChangeIcon _changeIcon;// キャラクターアイコン変更UI
	/// <summary>
	/// Holds the open time received from the server, which is handed to the icon UI. It is then
	/// replaced with the current epoch time each time the icon list opens.
	/// </summary>
	private int _beforOpenDate;					// OPENDATE
	/// <summary>
	/// -1 means no icon change is pending. A value of 0 or more is set only between choosing a new
	/// icon and finishing its load.
	/// </summary>
	private int _selectCharacterIconId = -1;	// 変更選択したアイコンID

	private InStayOutClip _popupInStayOut;		// 出し入れUI
	private DisplayObjectContainer _parent;
	private PriorityProfile _priority;			// ポップアップ用プライオリティ
	private CharaWnd _chrWnd;					// メッセージ用プライオリティ
	private MessageWindow2 _messageWnd;
	private PlayerProfileTitle _pTitleSelect;   // 称号一覧画面
	private int _lastOpenTime;                  // 称号画面オープン日時
	private int _setTitleId;                    // 設定する称号ID
	private ProfileInputIntroduction _playerIntroduction;      	// 自己紹介登録UI
	private string _inputIntroduction = string.Empty;           // 入力した自己紹介文
	private WindowYesNoWindow _infoWindow = null;
	private WindowYesNoWindow _gemInfoWindow = null;
	private Gem _gemDetail;
	private HoldItemListMain _holdItem;				// 所持アイテム画面
	private MissionList	_missionList;
	private AccountRegistration _registrationWindow;
	private WindowYesNoWindow _accountInformationWindow;
	private AccountChangeMailAddress _changeMailAddressWindow;
	private AccountChangePassword _accountChangePasswordWindow;
	// クローズフラグ
	private bool _bClose = false;
	// MYプロフィールの場合、遷移は通常通り行うのでチェックのみ行い遷移は行わない
	private bool _bProfileCheck = false;
	
	/// <summary>
	/// Switched off while the gem window is shown, and switched back on when that window closes and
	/// in Release.
	/// </summary>
	private NewsEnableController _newsEnableController = null;

    //! [Constructor]
	public PlayerProfileControl(PlayerProfileCreated created, DisplayObjectContainer parent, string userID, PlayerProfileInfo profile = null,bool bChack = false )
	{
		_created = created;
		
		// プロフィールの取得
		if(profile != null)
		{
			_playerProfile = profile;
		}
		
		// プレイヤーIDの取得
		_userId = userID;
		
		_parent = parent;
		_priority = new PriorityProfile();
		_parent.addChild(_priority);

		_selectCharacterIconId = -1;
		_bProfileCheck = bChack;
		
		_newsEnableController = new NewsEnableController ();

		// The constructor picks the first phase. With no profile passed in, the profile is fetched
		// first. A passed profile flagged m_bReopenBlock ends at once, and any other passed
		// profile goes straight to resource loading. None of these phases is 0, so the _setphase
		// call always runs its handler.
		if(_playerProfile == null)
		{
			// プロフィール情報から作成する
			_setphase(_PHASE_PROFILE_CONNECTION);
		}
		else
		{
			if(_playerProfile.m_bReopenBlock)
			{
				//　2回目以降の閲覧は時間制限により禁止
				_setphase(_PHASE_END);	
			}
			else
			{
				_setphase(_PHASE_RESOURCE_LOAD);
			}
		}
	}


	/// <summary>
	/// プロフィール終了
	/// </summary>
	public bool m_isEnd 
	{
		get {return _phase == _PHASE_END;}
	}

	/// <summary>
	/// 深いプロフィールには遷移できないパラメータ
	/// 遷移先が深プロフィールだからといって、それが呼び出したプロフィールと同じであるとは限らない
	/// のため、明示的に指定する
	/// </summary>
	public void NoShift()
	{
		// Writes to the shared PlayerProfileCreated instance, which is also handed to
		// PlayerProfileMain, so the flag is seen by every holder of that object.
		_created.m_noShift = true;
	}
	public void NoSwitch()
	{
		_created.m_noSwitch = true;
	}

	/// <summary>
	/// 起動オブジェクト作成情報の取得
	/// </summary>
	public PlayerProfileCreated m_created
	{
		get {return _created;}
	}
	
	/// <summary>
	/// プロフィール情報の取得
	/// </summary>
	public PlayerProfileInfo m_playerProfile
	{
		get {return _playerProfile;}
	}

	/// <summary>
	/// True in every phase except _PHASE_RESOURCE_LOAD, including the request phase that comes
	/// before loading.
	/// </summary>
	public bool m_isNotResourceLoad
	{
		get {return _phase != _PHASE_RESOURCE_LOAD;}
	}

	/// <summary>
	/// メイン画面取得
	/// </summary>
	public PlayerProfileMain profileMain 
	{
		get {return _profileMain;}
	}
	
	/// <summary>
	/// Detaches and releases the images, windows and sub-screens this control created, and sets
	/// each field to null so a second call skips them. News is switched back on because the gem
	/// window may have been left open.
	/// </summary>
	public void Release()
	{
		if(_paradeImg != null) 
		{
			if(_paradeImg.parent != null)
			{
				_paradeImg.parent.removeChild(_paradeImg);
			}
			_paradeImg.release();
		}
		_paradeImg = null;
		if(_carriageImg != null)
		{
			if(_carriageImg.parent != null)
			{
				_carriageImg.parent.removeChild(_carriageImg);
			}
			_carriageImg.release();
		}
		_carriageImg = null;
		if(_popupInStayOut != null)
		{
			_popupInStayOut.release();
		}
		_popupInStayOut = null;
		
		if(_chrWnd!=null)
		{
			_chrWnd.release();
		}
		_chrWnd = null;
		if(_messageWnd!=null)
		{
			_messageWnd.release();
		}
		_messageWnd = null;

		if (_gemInfoWindow != null)
		{
			_gemInfoWindow.release ();
		}
		_gemInfoWindow = null;
		if (_holdItem != null)
		{
			_holdItem.release();
		}
		_holdItem = null;
		if (_playerIntroduction != null)
		{
			_playerIntroduction.release();
		}
		_playerIntroduction = null;
		
		if(_profileMain != null)
		{
			_profileMain.Release();
		}
		_profileMain = null;
		if(_profileOutSide != null)
		{
			_profileOutSide.Release();
		}
		_profileOutSide = null;

		if (_newsEnableController != null)
		{
            _newsEnableController.enableNews(true);
		}
		_newsEnableController = null;
		if (_registrationWindow != null)
		{
			_registrationWindow.release();
			_registrationWindow = null;
		}
		if (_accountInformationWindow != null)
		{
			_accountInformationWindow.release ();
			_accountInformationWindow = null;
		}
		if (_changeMailAddressWindow != null)
		{
			_changeMailAddressWindow.release ();
			_changeMailAddressWindow = null;
		}
		if (_accountChangePasswordWindow != null)
		{
			_accountChangePasswordWindow.release ();
			_accountChangePasswordWindow = null;
		}
	}


	/// <summary>
	/// フェーズ変更
	/// </summary>	
	private void _setphase(int phase)
	{
		// The entry handler runs only on a real change, so asking for the current phase again does
		// nothing. Handlers may call _setphase themselves, as _changeOpen does when it moves
		// straight to _PHASE_MAIN.
		if(_phase != phase)
		{
			_phase = phase;
			switch( _phase ){
			case _PHASE_MAIN:	// メイン処理
				_changeMain();
				break;

			case _PHASE_PROFILE_CONNECTION:			// プロフィール取得通信
				_changeProfileConnection();
				break;
			case _PHASE_ICON_LIST_CONNECTION:			// 一覧取得通信
				_changeIconListConnection();
				break;
			case _PHASE_ICON_SET_CONNECTION:			// アイコン変更通信
				_changeIconSetConnection();
				break;
			case _PHASE_TITLE_LIST_CONNECTION:			// 称号一覧取得通信
				_changeTitleListConnection();
				break;
			case _PHASE_TITLE_SET_CONECTION:			// 称号表示変更通信
				_changeTitleSetConnection();
				break;
			case _PHASE_INTRODUCTION_CONNECTION:		// 自己紹介一時登録通信
				_changeIntroductionConnection();
				break;
			
			case _PHASE_RESOURCE_LOAD:				// リソースロード
				_changeResourceLoad();
				break;
			case _PHASE_RESOURCE_INIT:					// リソース作成
				_changeResourceInit();
				break;

			case _PHASE_ICON_LIST:					// アイコン変更UI
				_changeCharaIconList();
				break;
			case _PHASE_ICON_SET:						// アイコン読み込み
				_changeCharaIconSet();
				break;
			case _PHASE_TITLE_LIST:					// 称号一覧UI
				_changeTitleList();
				break;
			case _PHASE_TITLE_SET:						// 称号表示変更
				_changeTitleSet();
				break;
			case _PHASE_INTRODUCTION:					// 自己紹介登録UI
				_changeIntroduction();
				break;
			case _PHASE_INTRODUCTION_NG:				// 自己紹介禁止用語エラー
				_changeIntroductionNg();
				break;
			case _PHASE_GEM_INFORMATION:				// ジェム情報を表示
				_changeGemInformation();
				break;
			case _PHASE_HOLD_ITEM_LIST:					// 所持アイテムをタップした時
				_changeHoldItemList();
				break;
			case _PHASE_MISSION:
				_changeMissionList();
				break;
			case _PHASE_ACCOUNT_REGISTRATION:
				_changeAccountRegistration();
				break;
			case _PHASE_ACCOUNT_INFORMATION:
				_changeAccountInformation();
				break;
			case _PHASE_CHANGE_MAILADDRESS:
				_changeAccountChangeMailAddress();
				break;
			case _PHASE_ACCOUNT_CHANGE_PASSWORD:
				_changeAccountChangePassword();
				break;
			case _PHASE_OPEN:							// オープン直後
				_changeOpen();
				break;
			case _PHASE_CLOSE:
				_changeClose();
				break;
			}
		}
	}
	
	/// <summary>
	/// メイン処理
	/// </summary>	
	public void Control()
	{
		// The per-frame step for the current phase runs first. Request phases and
		// _PHASE_RESOURCE_INIT have no per-frame work, because a callback or the entry handler
		// moves them on.
		switch( _phase ){
		case _PHASE_MAIN:
			_controlMain();
			break;
			
		case _PHASE_PROFILE_CONNECTION:			// プロフィール取得通信
			break;
		case _PHASE_ICON_LIST_CONNECTION:			// 一覧取得通信
			break;
		case _PHASE_TITLE_LIST_CONNECTION:			// 称号一覧取得通信
			break;
		case _PHASE_INTRODUCTION_CONNECTION:		// 自己紹介一時登録通信
			break;

		case _PHASE_RESOURCE_LOAD:				// リソースロード
			_controlResourceLoad();
			break;
		case _PHASE_RESOURCE_INIT:					// リソース作成
			break;
			
		case _PHASE_ICON_LIST:					// アイコン変更UI
			_controlCharaIconList();
			break;
		case _PHASE_ICON_SET:						// アイコン設定変更中
			_controlCharaIconSet();
			break;
		case _PHASE_TITLE_LIST:					// 称号一覧UI
			_controlTitleList();
			break;
		case _PHASE_INTRODUCTION:					// 自己紹介登録UI
			_controlIntroduction();
			break;
		case _PHASE_INTRODUCTION_NG:				// 自己紹介禁止用語エラー
			_controlIntroductionNg();
			break;
		case _PHASE_GEM_INFORMATION:				// ジェム情報を表示
			_controlGemInformation();
			break;
		case _PHASE_HOLD_ITEM_LIST:					// 所持アイテムをタップした時
			_controlHoldItemList();
			break;
		case _PHASE_MISSION:
			_controlMissionList();
			break;
		case _PHASE_ACCOUNT_REGISTRATION:
			_controlAccountRegistration();
			break;
		case _PHASE_ACCOUNT_INFORMATION:
			_controlAccountInformation();
			break;
		case _PHASE_CHANGE_MAILADDRESS:
			_controlAccountChangeMailAddress();
			break;
		case _PHASE_ACCOUNT_CHANGE_PASSWORD:
			_controlAccountChangePassword();
			break;
		case _PHASE_CLOSE:
			_controlClose();
			break;
		case _PHASE_END:
			break;
		}

		// Child UIs are ticked every frame in any phase as long as they exist. The item list,
		// mission list and account windows are instead ticked inside their own phase handlers.
		if(_profileMain != null)
		{
			_profileMain.Control();
		}
		if(_profileOutSide != null)
		{
			_profileOutSide.control();
		}
		if(_chrWnd != null)
		{
			_chrWnd.control();
		}
		if(_messageWnd != null)
		{
			_messageWnd.control();
		}

		if(_changeIcon != null)
		{
			_changeIcon.control();
		}

		if(_pTitleSelect != null)
		{
			_pTitleSelect.control();
		}

		if(_playerIntroduction != null)
		{
			_playerIntroduction.control();
		}
	}

	/// <summary>
	/// 終了要求
	/// </summary>
	public void Close()
	{
		// Repeated requests are ignored once closing has begun or the screen has ended.
		if(_phase != _PHASE_CLOSE && _phase != _PHASE_END)
		{
			_setphase(_PHASE_CLOSE);
		}
	}

	//! プロフィールアイコンのファイルパスを得る
	public static string get_m_passengerIconPath()
	{
		return "Profile/Passenger/";
	}
	
	private string m_characterIconFilePath
	{ get { return CharacterIconTable.m_characterBigIconPath; } }

	private void _changeMain()
	{
		// Used on every return to the main screen: it clears the last pressed button id so the
		// same press is not handled again, and it re-enables the outer frame.
		_profileMain.resetButton();
		_profileOutSide.enable (true);
	}
	
	private void _controlMain()
	{
		if(_profileMain != null)
		{
			// Maps the main screen's button ids to sub-phases. Ids not listed here, such as 5 or
			// 6, do nothing.
			switch(_profileMain.m_selectButtonId)
			{
			// アイコン変更
			case 1:
				_setphase(_PHASE_ICON_LIST_CONNECTION);
				break;
			// 称号
			case 2:
				_setphase(_PHASE_TITLE_LIST_CONNECTION);
				break;
			// ジェム情報
			case 3:
				_setphase(_PHASE_GEM_INFORMATION);
				break;
			// 自己紹介
			case 4:
				_setphase(_PHASE_INTRODUCTION);
				break;
			// 所持アイテム
			case 7:
				_setphase(_PHASE_HOLD_ITEM_LIST);
				break;
			case 8:
				_setphase(_PHASE_MISSION);
				break;
			case 9:
				_setphase(_PHASE_ACCOUNT_REGISTRATION);
				break;
			case 10:
				_setphase(_PHASE_ACCOUNT_INFORMATION);
				break;
			}
		}
		// The close check runs after the button switch, so if a button and close are both pressed
		// in the same frame, _PHASE_CLOSE wins.
		if(_profileOutSide != null && _profileOutSide.bPushClose == true)
		{
			_setphase(_PHASE_CLOSE);
		}
	}

	//!< プロフィール情報を取得
	private void _changeProfileConnection()
	{
		NetMediator.getInstance().request( new NetTaskPlayerProfile( _cbRecvPlayerProfile ,_userId ) );
	}
	
	//! プロフィール情報の返答
	private void _cbRecvPlayerProfile(NetResult ret)
	{
		// If Close ran while this request was pending, _changeClose found no outer frame and went
		// to _PHASE_END, so the late reply is dropped.
		if(_phase == _PHASE_END)
		{
			return;
		}
		// プロフィールデータを作成/
		_playerProfile = new PlayerProfileInfo(string.Empty,string.Empty,0,0,0,0,0,0,false,string.Empty,0,0,0,0,0,0,string.Empty,string.Empty);
		_playerProfile.setPlayerProfile(ret.data);

		// The gem counts come only from the fetched profile's "gem" table.
		_gemDetail = new Gem (ret.data ["gem"] as Hashtable);

        _setphase(_PHASE_RESOURCE_LOAD);
	}

	//! キャラクターアイコン情報の取得
	private void _changeIconListConnection()
	{
		_profileMain.enable(false);
		_profileOutSide.enable (false);
		
		// The first visit fetches the icon list, and later visits reuse the stored list.
		if(_aCharacterIcon.Count == 0)
		{
			// 一覧のデータが未格納の時だけ通信
			NetMediator.getInstance().request (new NetTaskCharacterIconList (_cbRecvCharacterIcon));
		}
		else
		{
			// キャラクターアイコン一覧へ
			_setphase(_PHASE_ICON_LIST);
		}
	}

	//!< キャラクターアイコン情報を取得
	private void _cbRecvCharacterIcon(NetResult ret)
	{
		// When the reply has no "aCharacterIcon" entry, the previous list is kept.
		if(ret.data["aCharacterIcon"] != null)
		{
			_aCharacterIcon = (List<PlayerProfileCharacterIconData>)ret.data["aCharacterIcon"];
		}
		_beforOpenDate = AScomp.toInt(ret.data["lastOpenDate"]);
		
		// キャラクターアイコン一覧へ
		_setphase(_PHASE_ICON_LIST);
	}

	//! キャラクターアイコンの変更(通信)
	private void _changeIconSetConnection()
	{
		// Sends the id chosen in _controlCharaIconList.
		NetMediator.getInstance().request( new NetTaskCharacterIconSet( _cbRecvCharacterIconSet ,_selectCharacterIconId));
	}

	//! キャラクターアイコン設定の返答
	private void _cbRecvCharacterIconSet(NetResult ret)
	{
		// The id the server returns is stored first. _controlCharaIconSet later overwrites it with
		// _selectCharacterIconId once the icon file has loaded.
		_playerProfile.m_charaIconId = AScomp.toInt(ret.data["characterIconId"]);
		_setphase(_PHASE_ICON_SET);
	}

	//! 称号一覧通信
	private void _changeTitleListConnection()
	{
		_profileMain.enable(false);
		_profileOutSide.enable (false);
		
		// As with icons, titles are requested only while the stored list is empty.
		if(_aTitleList.Count == 0)
		{
			// 一覧のデータが未格納の時だけ通信
			NetMediator.getInstance().request (new NetTaskPlayerProfileTitleList (_cbRecvTitleList ,_userId));
		}
		else
		{
			// プロフィール称号一覧へ
			_setphase(_PHASE_TITLE_LIST);
		}
	}
	
	/// <summary>
	/// 称号情報の取得
	/// </summary>
	private List<PlayerProfileTitleData> _aTitleList = new List<PlayerProfileTitleData>();
	private void _cbRecvTitleList(NetResult res)
	{
		// Rebuilds the list from the "aTitle" entries. Each title's details are looked up by its
		// "id" through PlayerProfileManager, and the time it was obtained is read from the same
		// entry.
		_aTitleList = new List<PlayerProfileTitleData>();
		foreach (Hashtable aCharacter in (res.data["aTitle"] as ArrayList)) 
		{
			PlayerProfileTitleData titleData = new PlayerProfileTitleData();
			TitleInfo titleInfo = PlayerProfileManager.getInstance().getTitleInfoById(AScomp.toInt(aCharacter["id"]));
			titleData.setTitleInfo(titleInfo);
			titleData.setGetTitleTime( aCharacter );
			_aTitleList.Add(titleData);
		}
		_lastOpenTime = AScomp.toInt(res.data["lastOpenDate"]);

		// Seeds the title list screen with the title currently shown.
		_setTitleId = AScomp.toInt (res.data ["nowTitleId"]);

		// 称号一覧へ
		_setphase(_PHASE_TITLE_LIST);
	}

	/// <summary>
	/// プロフィール称号表示の変更
	/// </summary>	
	private void _changeTitleSetConnection()
	{
		// Sends the id read back from the title screen when it closed.
		NetMediator.getInstance().request( new NetTaskPlayerProfileTitleSet( _cbRecvTitleSet ,_setTitleId));
	}
	
	//! 称号表示設定の返答
	private void _cbRecvTitleSet(NetResult res)
	{
		_setphase(_PHASE_TITLE_SET);
	}

	/// <summary>
	/// 自己紹介の一時保存（通信）
	/// </summary>	
	private void _changeIntroductionConnection()
	{
		NetMediator.getInstance().request( new NetTaskProfileIntroduction( _cbRecieveProfileIntroduction ,_inputIntroduction));
	}
	
	private void _cbRecieveProfileIntroduction(NetResult res)
	{
		// 確認用通信発生
		int retcode = AScomp.toInt(res.data["result"]);
		
		// Only result 0 saves the text. Codes 1 and 101 and any other value all lead to the
		// rejection window, and the draft is kept so it can be edited again.
		switch (retcode) 
		{
		case 0:			// プロフィール情報の更新が正常に完了した場合
			// プロフィール情報に代入
			_playerProfile.m_introduction = _inputIntroduction;
			_profileMain.updateIntroduction();
			// The draft is cleared only after the profile and the main screen hold the saved text.
			_inputIntroduction = string.Empty;
			
			// メイン画面へ行く
			_setphase(_PHASE_MAIN);
			break;
		case 1:			// 既にプロフィール参照権限がないユーザだった場合
		case 101:		// 作成時に禁止用語が含有されているために
			_setphase(_PHASE_INTRODUCTION_NG);
			break;
		default:
			_setphase(_PHASE_INTRODUCTION_NG);
			break;
		}
	}

	/// <summary>
	/// プロフィール用リソースロード
	/// </summary>	
	private void _changeResourceLoad()
	{
		// UI読み込み
		ResourceManager.getInstance().load("Profile/UI_Profile.swf",null,null,false);
		// アカウント認証(アカウント登録、アカウント情報画面)を使う為、ロード
		ResourceManager.getInstance().load("UserInterface/UI_AccountAuthentication.swf",null,null,false);

		// Besides the two UI files, the current character icon image is queued. If the table has
		// no entry for the id, nothing extra is loaded.
		ArrayList aStr = new ArrayList();


		CharacterIconBase characterIconData = CharacterIconTable.GetCharacterIcon(_playerProfile.m_charaIconId);
		if(characterIconData != null)
		{
			aStr.Add(m_characterIconFilePath + characterIconData.m_fileName);
		}
		
		ResourceManager.getInstance().loadArray(aStr );
	}
	
	/// <summary>
	/// プロフィール用リソースロードの完了チェック
	/// </summary>	
	private void _controlResourceLoad()
	{
		// Polled each frame until the resource manager reports that loading is done.
		if(ResourceManager.getInstance().isLoaded(string.Empty))
		{
			// ロード完了
			_setphase(_PHASE_RESOURCE_INIT);
		}
	}
	
	/// <summary>
	/// プロフィール用リソース作成
	/// </summary>
	private void _changeResourceInit()
	{
		// The outer frame is created first because the main screen is placed inside its
		// "profileMainNull" child. At this point _profileMain is still null when it is passed to
		// the outer frame.
		_profileOutSide = new PlayerProfileOutside(_profileMain ,_parent);
		_profileMain = new PlayerProfileMain(_created  , _profileOutSide.m_mc.getChildByName("profileMainNull") as DisplayObjectContainer ,_userId , _playerProfile,_bProfileCheck);
		_setphase(_PHASE_OPEN);
	}

	/// <summary>
	/// キャラクター一覧からアイコン変更選択画面へ
	/// </summary>	
	private void _changeCharaIconList()
	{
		_profileMain.enable(false);
		_profileOutSide.enable (false);
		
		// The UI gets the previous open time, and after that the field is set to now. This means a
		// second visit during this control's life passes the time of the first visit.
		_changeIcon = new PlayerProfileChangeIcon(_parent,_playerProfile.m_charaIconId,_aCharacterIcon,_beforOpenDate);

		// _beforOpenDateの更新
		_beforOpenDate = ProfileSystem.getInstance().getNowEpochTime();
	}
	
	/// <summary>
	/// アイコン変更選択画面へ行ってから戻ってきた時
	/// </summary>	
	private void _controlCharaIconList()
	{
		if(_changeIcon.m_isEnd)
		{
			int selectId = _changeIcon.m_selectIconId;
			_changeIcon.Release();
			_changeIcon = null;
			
			// A change is sent only for a real new choice. For example, with the current icon 5,
			// choosing 5 or getting a negative id returns through _PHASE_OPEN, while choosing 7
			// stores 7 and sends it to the server.
			if(selectId >= 0 && _playerProfile.m_charaIconId != selectId)
			{
				// アイコン変更を選択している場合、アイコン変更情報を通信へ送信して、選択情報を送る
				_selectCharacterIconId = selectId;
				_setphase(_PHASE_ICON_SET_CONNECTION);
				return;
			}
			else
			{
				// 変更アイコンが選択されていない場合、プロフィールメインへ戻る
				_setphase(_PHASE_OPEN);
			}
		}
	}

	/// <summary>
	/// キャラクターアイコンの読み込み変更
	/// </summary>	
	private void _changeCharaIconSet()
	{
		// 選択されたキャラアイコンを読む込む。
		CharacterIconBase characterIconData = CharacterIconTable.GetCharacterIcon(_playerProfile.m_charaIconId);
		if(characterIconData != null)
		{
			// Loads the icon for the id the server reply wrote into the profile, and
			// _controlCharaIconSet waits for it.
			ResourceManager.getInstance().load(m_characterIconFilePath + characterIconData.m_fileName,null,null,false);
		}
	}

	/// <summary>
	/// キャラクターアイコン読み込み完了後に、正式にキャラクターアイコンを変更
	/// </summary>	
	private void _controlCharaIconSet()
	{
		if(ResourceManager.getInstance().isLoaded(string.Empty))
		{
			// The pending id is applied, the main screen's icon is refreshed, and the id is reset
			// to -1. The phase then goes back through _PHASE_OPEN to the main screen.
			_playerProfile.m_charaIconId = _selectCharacterIconId;
			_profileMain.updateIcon();
			
			// キャラクターアイコン変更コンを初期化
			_selectCharacterIconId = -1;
			
			// メインへ
			_setphase(_PHASE_OPEN);
		}
	}

	/// <summary>
	/// 称号一覧から称号変更選択画面へ
	/// </summary>	
	private void _changeTitleList()
	{
		_profileMain.enable(false);
		_profileOutSide.enable (false);
		_pTitleSelect = new PlayerProfileTitle(_parent,_aTitleList,_lastOpenTime,_setTitleId);
	}

	/// <summary>
	/// プロフィール称号一覧選択画面へ行ってから戻ってきた時
	/// </summary>	
	private void _controlTitleList()
	{
		// When the screen closes, its selected title and open time are taken over, and a set
		// request is sent whether or not the title changed.
		if(_pTitleSelect.m_isClose)
		{
			_setTitleId = _pTitleSelect.m_isTitleId;
			_lastOpenTime = _pTitleSelect.m_isLastOpenTime;
			
			_pTitleSelect.release();
			_pTitleSelect = null;

			_setphase(_PHASE_TITLE_SET_CONECTION);
		}
	}

	/// <summary>
	/// プロフィール称号の変更
	/// </summary>	
	private void _changeTitleSet()
	{
		// Runs after the server has accepted the title, and then returns straight to the main
		// screen.
		_playerProfile.m_titleId = _setTitleId;
		
		_profileMain.updateTitle();
		_setphase(_PHASE_MAIN);
	}

	/// <summary>
	/// 自己紹介選択画面へ
	/// </summary>	
	private void _changeIntroduction()
	{
		_profileMain.enable(false);
		_profileOutSide.enable (false);

		// 自己紹介文の取得
		string playerCommt = _playerProfile.m_introduction;
		// A non-empty draft takes priority over the saved text, so after a rejection the user sees
		// the text they typed.
		if (_inputIntroduction != string.Empty) 
		{
			playerCommt = _inputIntroduction;
		}
		_playerIntroduction = new ProfileInputIntroduction(_parent,playerCommt);
	}
	
	/// <summary>
	/// プロフィール自己紹介一覧選択画面へ行ってから戻ってきた時
	/// </summary>	
	private void _controlIntroduction()
	{
		// On submit, the text is kept as a draft and sent to the server. On cancel, the draft is
		// discarded. The input UI is released in both cases after the phase has been set.
		if(_playerIntroduction.bEnd == true)
		{
			if(_playerIntroduction.m_bCancel != true)
			{
				// 通信を行う
				_inputIntroduction = _playerIntroduction.getInputText();
				
				_setphase(_PHASE_INTRODUCTION_CONNECTION);
			}
			else
			{
				// 文字を破棄かキャンセルした場合は、プロフィールメイン画面へ遷移
				_inputIntroduction = string.Empty;

				_setphase(_PHASE_MAIN);
			}
			_playerIntroduction.release();
			_playerIntroduction = null;
		}
	}
	
	/// <summary>
	/// 自己紹介禁止用語NG時
	/// </summary>	
	private void _changeIntroductionNg()
	{
		// Shows a one-button notice using message 971. Closing it goes back to the introduction
		// input with the draft still held.
		_infoWindow = new WindowYesNoWindow (new WindowYesNoWindowConfig ()
				.addTexts (new int[] { 971 })
				.addCloseButton (_PHASE_RESOURCE_LOAD)
				.addClosedCallback (_cbCloseIntroductionNg));
	}
	
	/// <summary>
	/// 自己紹介禁止用語NGから戻ってくる
	/// </summary>	
	private void _controlIntroductionNg()
	{
	}

	/// <summary>
	/// 自己紹介禁止用語NG時(window閉じる)
	/// </summary>	
	private void _cbCloseIntroductionNg(WindowYesNoWindow wnd)
	{
		_infoWindow.release ();
		_infoWindow = null;

		_setphase(_PHASE_INTRODUCTION);
	}

	/// <summary>
	/// ジェム情報を表示
	/// </summary>	
	private void _changeGemInformation()
	{
		// ジェム情報の時は其処にフォーカスを当てるためニュース通信は切る
		_newsEnableController.enableNews (false);

		// プロフィールの中、もしくは自分のプロフィールの場合はジェム情報をタップできないようにしておく。
		_profileMain.enable(false);
		_profileOutSide.enable (false);

		// ジェム情報ウインドウを表示
		string msgText = MessageManager.getInstance ().getMessage (945);
		// Message 945 is used as a format string that is filled with the paid and free gem counts
		// from _gemDetail.
		string text 	= Printf.printf (new object[] {msgText, _gemDetail.m_pay, _gemDetail.m_free});

		_gemInfoWindow = new WindowYesNoWindow (new WindowYesNoWindowConfig()
				.addTitle(944) 
                .addTexts (new string[] { text} )
				.addCloseButton (_PHASE_RESOURCE_LOAD)
				.addClosedCallback (_cbCloseGemInformation));
    }

	/// <summary>
	/// ジェム情報表示(window閉じる)
	/// </summary>	
	private void _controlGemInformation()
	{
	}

	private void _cbCloseGemInformation(WindowYesNoWindow wnd)
	{
		// Releases the window and turns news back on before returning to the main screen.
		_gemInfoWindow.release();
		_gemInfoWindow = null;

		// ジェム情報を見終わると、ニュース通信一部を許可する。
		_newsEnableController.enableNews (true);
		
		// メイン画面へ行く
		_setphase(_PHASE_MAIN);
	}

	/// <summary>
	/// 所持アイテム一覧へ
	/// </summary>	
	private void _changeHoldItemList()
	{
		_profileMain.enable(false);
		_profileOutSide.enable (false);

		// cbSellShopOpen is passed so the item list can ask for the whole profile to close.
		_holdItem = new HoldItemListMain( _parent, false, cbSellShopOpen );
	}
	
	/// <summary>
	/// 所持アイテム一覧選択画面へ行ってから戻ってきた時
	/// </summary>	
	private void _controlHoldItemList()
	{
		if( _holdItem != null )
		{
			_holdItem.control();

			if( _holdItem.m_bClose == true )
			{
				_holdItem.release();
				_holdItem = null;
				
				// If cbSellShopOpen has already started closing the outer frame, the profile ends
				// directly instead of going back to the main screen.
				if( _bClose == true )
				{
					_setphase(_PHASE_END);
				}
				else
				{
					_setphase(_PHASE_MAIN);
				}
			}
		}
	}

	/// <summary>
	/// ミッションリストを出す
	/// </summary>	
	private void _changeMissionList()
	{
		_profileMain.enable(false);
		_profileOutSide.enable (false);

		_missionList = new MissionList( _parent );
	}
	
	/// <summary>
	/// ミッションリストから戻ってきた時
	/// </summary>	
	private void _controlMissionList()
	{
		// The mission list is ticked here rather than in Control's shared section, and it is
		// released once it reports m_bEnd.
		_missionList.control();

		if (_missionList.m_bEnd) 
		{
			_missionList.release();
			_missionList = null;

			// 終る
			_setphase( _PHASE_MAIN );
		}
	}
	
	// アカウント登録画面へ行く
	private void _changeAccountRegistration()
	{
		_profileMain.enable(false);
		_profileOutSide.enable (false);

		_registrationWindow = new AccountRegistration(
			_parent,
			_onClosedRegistrationWindow
		);
	}

	private void _controlAccountRegistration()
	{
		_registrationWindow.control();
	}

	private void _onClosedRegistrationWindow(bool isCompleted, string mailAddress, int registeredEpochTime)
	{
		// The stored mail address and date are updated only on success. The window is released and
		// the main screen restored in every case.
		if (isCompleted)
		{
			_profileMain.switchToAccountInformationButton();
			_playerProfile.m_mailAddress = mailAddress;
			_playerProfile.setMailAddedDate(registeredEpochTime);
		}

		_registrationWindow.release();
		_registrationWindow = null;

		_setphase(_PHASE_MAIN);
	}

	// アカウント情報画面へ行く
	private void _changeAccountInformation()
	{
		_profileMain.enable(false);
		_profileOutSide.enable (false);

		// The window goes on priority layer 12, and the mail and password windows opened from it
		// use layer 14, so they appear above it.
		var parent = ProcessMain.getInstance().getPriority(12);

		string mailAddress = _playerProfile.m_mailAddress;
		string mailAdded = _playerProfile.m_mailAdded;

		string informationMessageFormat = MessageManager.getInstance().getMessage(2697);
		string informationMessage = Printf.printf(new object[] { informationMessageFormat, mailAddress, mailAdded });

		var configure = new WindowYesNoWindowConfig();
		configure.addParent ( parent );
		configure.addInputLevel ( 0 );
		configure.addTitle ( 2696 );
		configure.addTexts ( new string[] { informationMessage } );
		configure.add3ChoiceButton( 2690, 2692, _PHASE_RESOURCE_LOAD);
		// Auto-close is off, so the window stays up when a choice opens the mail or password
		// screen. It closes only through the cancel path.
		configure.addAutoClose( false );
		configure.addClickedCallback( _onPressAnyButtonInInformationWindow );
		_accountInformationWindow = new WindowYesNoWindow( configure );
	}

	private void _controlAccountInformation()
	{
		if (!_accountInformationWindow.m_bClosed)
		{
			return;
		}
		_accountInformationWindow.release();
		_accountInformationWindow = null;
		
		_setphase ( _PHASE_MAIN );
	}

	private void _onPressAnyButtonInInformationWindow(WindowYesNoWindow window)
	{
		// Buttons are disabled on any press. The password path re-enables them, while the mail
		// path replaces the whole window.
		_accountInformationWindow.changeButtonEnable(false);

		// メールアドレス変更画面へ遷移
		if (_accountInformationWindow.m_bWasChoiceA)
		{
			_setphase(_PHASE_CHANGE_MAILADDRESS);
		}
		
		// パスワード変更画面へ遷移
		if (_accountInformationWindow.m_bWasChoiceB)
		{
			_setphase(_PHASE_ACCOUNT_CHANGE_PASSWORD);
		}

		// cancelの場合は、何もしない
		if(_accountInformationWindow.m_bWasChoiceC)
		{
			// Cancel closes the window, and _controlAccountInformation sees m_bClosed and returns
			// to the main screen.
			_accountInformationWindow.close();
		}
	}

	// アカウント情報のメールアドレス変更へ行く
	private void _changeAccountChangeMailAddress()
	{
		var parent = ProcessMain.getInstance().getPriority(14);
		_changeMailAddressWindow = new AccountChangeMailAddress( parent, _onClosedAccountChangeMailAddressWindow );
	}		

	private void _controlAccountChangeMailAddress()
	{
		_changeMailAddressWindow.control();
	}

	private void _onClosedAccountChangeMailAddressWindow(string mailAddress)
	{
		// A null address means nothing was changed, so the stored address is kept.
		if (mailAddress != null)
		{
			_playerProfile.m_mailAddress = mailAddress;
		}
		// The old information window is released here because moving to _PHASE_ACCOUNT_INFORMATION
		// builds a new one showing the updated address.
		if (_accountInformationWindow != null)
		{
			_accountInformationWindow.release ();
			_accountInformationWindow = null;
		}
		
		_changeMailAddressWindow.release();
		_changeMailAddressWindow = null;

		// アカウント情報画面へ戻ってくる。
		_setphase(_PHASE_ACCOUNT_INFORMATION);
	}

	// アカウントのパスワード変更画面へ行く
	private void _changeAccountChangePassword()
	{			
		var parent = ProcessMain.getInstance().getPriority(14);
		_accountChangePasswordWindow = new AccountChangePassword(parent);
	}

	private void _controlAccountChangePassword()
	{
		_accountChangePasswordWindow.control();

		if (!_accountChangePasswordWindow.m_isClosed)
		{
			return;
		}

		_accountChangePasswordWindow.release();
		_accountChangePasswordWindow = null;

		// The existing information window is reused with its buttons turned back on. _phase is
		// assigned directly so that _changeAccountInformation does not run and create a second
		// window.
		_accountInformationWindow.changeButtonEnable(true);

		// 本来関数を使うが、ちょっと特殊な処理
		_phase = _PHASE_ACCOUNT_INFORMATION;
	}

	//指示クリック時
	void cbSellShopOpen()
	{
		// Only the first request counts. _bClose then makes the item list's close lead to
		// _PHASE_END.
		if( _bClose == true )
		{
			return;
		}

		_bClose = true;

		_profileOutSide.close();
	}

	/// <summary>
	/// オープン演出
	/// </summary>	
	private void _changeOpen()
	{
		// Opening has no animation step of its own and goes straight to the main screen.
		_setphase(_PHASE_MAIN);
	}
	
	private void _changeClose()
	{
		// Before the resources are built there is no frame to animate, so the profile ends at
		// once.
		if(_profileOutSide == null)
		{
			_setphase(_PHASE_END);
			return;
		}
		_profileOutSide.close ();
	}
	
	private void _controlClose()
	{
		// Waits for the outer frame's close animation to report that it has finished.
		if(_profileOutSide.bClosed == true)
		{
			_setphase(_PHASE_END);
		}
	}
	
	/// <summary>
	/// メッセージウィンドウ表示
	/// </summary>	
	private void _createMessage(string msg, ZnCallback.CharWndCallback cb = null)
	{
		_chrWnd.setMessage( MessageUtil.splitMessage(msg) ,2 , cb);
	}
	
	private void _createBlockMessage(string msg, ZnCallback.DefaultCallback cb)
	{
		_messageWnd.startMessage( new AsPoint() , false ,
		                         string.Empty , MessageUtil.splitMessage(msg) ,
		                         56 , true , cb , null );
	}
}
