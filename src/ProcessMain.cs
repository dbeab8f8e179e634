/*
 * Runs the game's top-level screen flow as a single display-object instance. initialize brings up
 * the singleton managers, the layer container, fade, wipe and letterbox bars, then builds the
 * INITIAL_LOADING process. On each stage ENTER_FRAME, _onEnterFrame ticks the managers; when the
 * current process's proc() returns false, loads are idle and the registered next-process listeners
 * agree, _nextProcess calls _createProcess, which tears down the old process, its buttons and
 * resources before constructing the one for the new id. Grand menu choices and multiplayer invites
 * instead start a wipe-out and switch once the wipe covers the screen, while gotoTitle fades out
 * and lets the frame loop rebuild the title screen. Nested helpers own the grand menu with its
 * team BBS button and the queued team invite flow; they share the status bar, the layer sprites
 * and the two-entry history behind getReturnProecessId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using FontManager = pumpkin.swf.TestFontManager;
using Sp = pumpkin.display.Sprite;

/// <summary>
/// Single instance (private constructor, lazy getInstance) that is itself a display object added
/// under the root clip; every screen, overlay and layer sprite hangs below it.
/// </summary>
public class ProcessMain : EventDispatcherSpr
{
	//! 戦闘の処理IDと、戦闘のあとのスカウトの処理ID
	public const int PROCESS_ID_BATTLE = ProcessDefineList.BATTLE;
	public const int PROCESS_ID_SCOUT = ProcessDefineList.SCOUTRESUME;
	//! エリアマップへ移るときの処理ID
	public const int MENU_MODE_ID_AREA_MAP = ProcessDefineList.AREA_SELECT;
	//! 描画レイヤーの番号 (getPriority に渡す)
	public enum PR_KIND
	{
		SELECT_USE_ITEM1 = 3,
	}
	//! 描画レイヤーの番号: ウィンドウはホーム画面のウィンドウと同じ層
	public static class Priority
	{
		public const int WINDOW = 3;
	}

	//! ルートのムービークリップ
	private MovieClip _rootMc;
	//! 優先度コントローラ(処理の優先度付け、スタック的な動作)
	private PriorityMain _priority;
	//! 現在の処理。
	private ProcessBase _currentProcess;
	//! 次に実行する処理ID
	private int _nextProcessId = 0;
	/// <summary>
	/// Created lazily by _getStatusBar; the frame loop ticks it only once something has created it.
	/// </summary>
	private StatusBar _statusBar;
	private int _currentProcessId;
	private int _prevProcessId;
	//! フェード状態を持っている
	private Fade _fade;
	//! ワイプ状態を持っている
	private WipeInOut _wipe;
	/// <summary>
	/// Incremented once per ENTER_FRAME and read through m_frame; being uint, it wraps to 0 instead
	/// of going negative.
	/// </summary>
	private uint _frame;
	/// <summary>
	/// True while a retry dialog from dispNetRetryDialog is open; a second request is ignored until
	/// the dialog's close callback clears it.
	/// </summary>
	private bool _bDispRetry;
	/// <summary>
	/// ButtonManager stack depth recorded when a process is created; at the next transition, pushes
	/// above this depth are popped.
	/// </summary>
	private int _defaultPushNum;
	/// <summary>
	/// Set when _decideGrandmenuDelegate has started its wipe-out, so repeated calls while the wipe
	/// runs don't start it again.
	/// </summary>
	private bool _bNextProcessFadeout;
	/// <summary>
	/// Letterbox bars placed above and below the 1024x576 area when the screen is relatively
	/// taller; see _adjustBlackBar.
	/// </summary>
	private MovieClip _topBlackBar;
	private MovieClip _bottomBlackBar;
	/// <summary>
	/// Gem purchase overlay opened from the grand menu's item shop entry; null when closed, ticked
	/// each frame while set.
	/// </summary>
	private GemPurchaseRequestGrandMenu _gemRequest;

	private ProcessMain()
	{
	}

	private static ProcessMain _inscance = null;

	public static ProcessMain getInstance()
	{
		if (_inscance == null)
		{
			_inscance = new ProcessMain();
		}
		return _inscance;
	}

	//! 初期化して一番最初に呼ぶといいかな
	public void initialize(MovieClip rootMc)
	{
		_rootMc = rootMc;

		_frame = 0;
		_rootMc.addChild(this);	// 自分を流し先に追加(instanceが存在している必要あり)
		
		// Layer container: getPriorityMc(n) returns the sprite for layer n, used throughout. Layer
		// 1 holds the current process, 2 the grand menu, 9 fade and wipe, 16 retry dialogs.
		_priority = new PriorityMain();
		this.addChild(_priority);

		BattleConfig.switchMultiBattle(false);

		// Each manager is a singleton initialized once here, after _priority exists, because the
		// event script, player profile, fade and wipe setups below take layer sprites from it.
		SavedSetting.getInstance().initialize();

		ResourceManager.getInstance().initialize();
		LoadingDisp.getInstance().initialize();

		MessageManager.getInstance().initialize();

		AsSoundManager.getInstance().initialize();

		NetManager.getInstance().initialize();
		NetMediator.getInstance().initialize();

		LoadingTipsManager.getInstance().initialize();
		SkillManager.getInstance().initialize();

		ProfileMonsterSpeciesManager.getInstance().initialize();

		// Reads this.stage, which is available because this object was added under the root clip
		// above.
		PerformanceConfig.getInstance().initialize(this.stage);
		EquestManager.getInstance().initialize();

		NewsManager.getInstance().initalize();

		ProfileSystem.getInstance().reset();

		EventScriptManager.getInstance().setParent(	_priority.getPriorityMc(4),
													_priority.getPriorityMc(5));

		// mainの更新で、マウスのイベントも見てほしいので
		// ※で_hit(マウス判定)はルート（_rootMc）0,0 開始
		InputManager.getInstance().initialize(this);
		ButtonManager.getInstance().initialize(0);
		ButtonManager.getInstance().enable(true);

		PlayerProfileManager.getInstance().initialize(_priority.getPriorityMc(3),
													  _priority.getPriorityMc(11));
		
		SystemKeyboard.getInstance().initialize();

		SmartDeviceUtility.StartBatteryMonitoring();

		// Wipe and fade share layer 9. fadeOut(1) covers the screen within one frame, so the first
		// process starts behind black until something calls fadeIn.
		_wipe = new WipeInOut(_priority.getPriorityMc(9));
		_fade = new Fade(_priority.getPriorityMc(9));
		fadeOut(1);

		// The team helpers and grand menu facade must exist before _createProcess, which uses
		// m_snsInvite, m_teamBBS and m_grandmenu. On this first call _currentProcess is null, so
		// only the creation half of _createProcess runs.
		this.m_teamBBS = new TeamBBSAdapter();
		this.m_teamInviteTester = new TeamInviteSnsTester();
		this.m_snsInvite = new TeamInviteSNSProxy();
		this.m_grandmenu = new GrandmenuFacade(_decideGrandmenuDelegate);
		_nextProcessId = ProcessDefineList.INITIAL_LOADING;

		_createProcess();

		// Two instances of the same black clip are sized and placed by _adjustBlackBar.
		// systemGlobal.swf is flagged with skipProcessUnload before any transition runs
		// processUnload.
		_topBlackBar = ResourceManager.getInstance().createResource("blackBackMc", "systemGlobal.swf");
		_bottomBlackBar = ResourceManager.getInstance().createResource("blackBackMc", "systemGlobal.swf");
		ResourceManager.getInstance().skipProcessUnload("systemGlobal.swf", true);

		_adjustBlackBar();

		// From here on, _onEnterFrame drives every subsystem and all process transitions once per
		// stage frame.
		this.stage.addEventListener(CEvent.ENTER_FRAME, _onEnterFrame);

		// ハンドリング準備
		ExpandUIViewPlugin.SetCallbackOpenURL(_checkOpenURL);

		// メインクラス生成前にハンドリングされているもの
		foreach( var key in ExpandUIViewPlugin.m_urlSchemeLaunchParams.Keys )
		{
			// Parameters collected before this object existed go through the same handler as later
			// callbacks; keys other than team and multi are ignored there.
			_checkOpenURL(key as string, 
						  ExpandUIViewPlugin.m_urlSchemeLaunchParams[key] as string);
		}
	}

	/// <summary>
	/// Works in the 1024x576 frame. It computes the device screen's size in frame pixels and, when
	/// that height exceeds 576, adds bars that split the extra height evenly above (negative y) and
	/// below (y 576). Example 750x1334: the width is under 1024, so height = 1024/750*1334 ≈
	/// 1821.3, and each bar is (1821.3-576)/2 ≈ 622.7 high.
	/// </summary>
	private void _adjustBlackBar()
	{
		float width = 1024;				// 枠なし最長幅は 1024px
		float height = Screen.height;	// 枠なし当該デバイス画面の高さ

		// 縦長(のような比率)
		if (Screen.width < 1024)
		{
			// 縦長時、横幅は 1024px 固定
			width = 1024;
			height = (1024.0f / Screen.width) * Screen.height;
		}
		// 枠なし高さの予定が想定以下
		else if (Screen.height < 576)
		{
			// 横長で アスペクト比が担保されない場合、高さは 576px 固定
			height = 576;
			// Example 1280x540: height becomes 576 and width 576/540*1280 ≈ 1365.3, so the check
			// below adds no bars.
			width = (576.0f / Screen.height) * Screen.width;
		}

		// 枠あり
		if (576 < height)
		{
			// Bars are placed only when the height is strictly over 576. Example 1136x640: neither
			// branch above applies, height stays 640, and each bar is 32 high at width 1024.
			float barHeight = (height - 576) / 2.0f;
			_topBlackBar.width = width;
			_topBlackBar.height = barHeight;
			_topBlackBar.x = 0;
			_topBlackBar.y = -barHeight;
			_topBlackBar.setHalfTexelShift(true);
			this.addChild(_topBlackBar);

			_bottomBlackBar.width = width;
			_bottomBlackBar.height = barHeight;
			_bottomBlackBar.x = 0;
			_bottomBlackBar.y = 576;
			_bottomBlackBar.setHalfTexelShift(true);
			this.addChild(_bottomBlackBar);
		}
	}

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public void initializeAftInitialLoad()
	{
		TargetCursor.getInstance().initialize();
	}

	public void fadeInitialize()
	{
		_fade.FadeInitialize(0);
	}

	public void fadeIn(int frame = Config.DEFAULT_FADE_FRAME)
	{
		// Hides the loading indicator and, if a wipe still covers the screen, removes it instantly
		// (0 frames), so only the fade animates.
		LoadingDisp.getInstance().hide();
		if (_wipe.IsWipeShow())
		{
			_wipe.WipeIn(0);
		}
		_fade.FadeIn(frame);
	}

	public void fadeOut(int frame, Fade.FadeType type = Fade.FadeType.Black, DisplayObject displayObject = null)
	{
		_fade.FadeOut(frame, type, displayObject);
	}

	public bool isFadeShow()
	{
		return _fade.IsFadeShow();
	}

	public bool isFadeStop()
	{
		return _fade.IsStop();
	}

	public void wipeIn(int frame = Config.DEFAULT_WIPE_FRAME)
	{
		// Mirror of fadeIn: a showing fade is cleared instantly, then the wipe animates. When the
		// wipe-in completes, news is re-enabled and the invite tester's wiped flag is cleared,
		// which lets team invites run again.
		LoadingDisp.getInstance().hide();
		if (_fade.IsFadeShow())
		{
			_fade.FadeIn(0);
		}
		_wipe.WipeIn(frame, (() => {
			_newsEnableController.enableNews(true);
			this.m_teamInviteTester.m_bDispWiped = false;
		}));

	}

	public void wipeOut(int frame)
	{
		// 代表的なところから来るのをデフォルトにした。座標は中心という仮定。
		AsPoint pos = new AsPoint(512, 288);

		wipeOut(frame, pos);
	}
	public void wipeOut(int frame, AsPoint pos)
	{
		// The loading indicator appears only when the wipe-out finishes, while news and team
		// invites are blocked at once, not at the end.
		_wipe.WipeOut(frame, pos, (() => { LoadingDisp.getInstance().show(true, true); }));

		_newsEnableController.enableNews(false);

		this.m_teamInviteTester.m_bDispWiped = true;
	}

	public bool isWipeShow()
	{
		return _wipe.IsWipeShow();
	}

	public bool isWipeStop()
	{
		return _wipe.IsStop();
	}

	private void _onEnterFrame(CEvent cevent)
	{
		_frame++;

		// Per-frame order: sound, input, resources, loading display, stamina and keyboard first,
		// then fade and wipe state, so the checks below see this frame's fade and wipe result.
		AsSoundManager.getInstance().control();
		InputManager.getInstance().proc();
		ResourceManager.getInstance().control();
		LoadingDisp.getInstance().control();
		ProfileSystem.m_profileUser.controlStamina();
		ZnRandom.globalInstance().get32(); //!< フレームごとに1回もゆらせば十分..ってことにした。
		SystemKeyboard.getInstance().controlAndroid();

		if (_statusBar != null) _statusBar.control();

		_fade.Control();
		_wipe.Control();

		// ダウンロード後、
		// 最初の処理に戻る
		if (_bGotoTitle && this.isFadeShow() && ResourceManager.getInstance().isLoaded())
		{
			// A pending gotoTitle runs only once the fade-out fully covers the screen and all
			// loads have finished. The flag is cleared first, so this block runs a single time per
			// request.
			_bGotoTitle = false;

			// Invite and BBS helpers, listeners, event script shutdown callbacks, quest and news
			// state are reset before the title process is built. Because the next id is
			// TITLE_SELECT, _createProcess also releases the grand menu and gem overlay.
			m_snsInvite.release();
			m_teamBBS.release();

			_canNextChecker.clear();
			EventScriptManager.getInstance().cancelShutdownCallback();

			EquestManager.getInstance().initialize();
			NewsManager.getInstance().release();	// ニュースマネージャの情報をクリアする

			AreaMap.mapInMode = AreaMap.IN_NORMAL;

			// ゲーム開始直前からの InputManager ButtonManager
			InputManager.getInstance().reset(new ArrayList(){ButtonManager.getInstance(),TargetCursor.getInstance()});
			
			// The outgoing id is copied to m_prevProcessId before _createProcess overwrites
			// m_currentProcessId.
			m_prevProcessId = m_currentProcessId;
			_nextProcessId = ProcessDefineList.TITLE_SELECT;

			_createProcess();
		}

		// マルチプレイ通信管理
		MultiNetworkManager.getInstance().control();
			
		// A process signals it is done by returning false from proc(). The switch to its
		// m_nextProcessId waits while a title restart is pending, while loads run, and while any
		// registered listener refuses. Listeners are cleared afterwards, so each process registers
		// its own.
		if (!_bGotoTitle && _currentProcess != null && _currentProcess.proc() == false && ResourceManager.getInstance().isLoaded() && _canNextChecker.canNext())
		{
			_canNextChecker.clear();
			_nextProcess(_currentProcess.m_nextProcessId);
		}

		// The grand menu, gem overlay, BBS and invite helpers tick after any transition, so on a
		// switching frame they already see the new process.
		m_grandmenu.control();
		if (this._gemRequest != null)
		{
			this._gemRequest.control();
		}
		this.m_teamBBS.control();
		// Invite enablement is recomputed each frame from the tester, so wipe, login, keyboard and
		// web view changes take effect on the next tick.
		this.m_snsInvite.m_bEnabled = this.m_teamInviteTester.testInviteEnable();
		this.m_snsInvite.control();

		// _checkMultiRoomInvite may start a wipe-out; the follow-up below then waits for the wipe
		// to cover the screen before switching to the lobby.
		_checkMultiRoomInvite();

		if (_bIsStartedWipeoutMultiJoin)
		{
			_controlJoinMultiRoomOnWipeOuting();
		}

		PlayerProfileManager.getInstance().control();
		EventScriptManager.getInstance().control();
		NewsManager.getInstance().control();

		ProfileSystem.getInstance().control();

		TargetCursor.getInstance().control();
		
		// Font rendering and EnterFrame listeners run last, after all state for this frame is
		// updated.
		FontManager.g_FontManager.render();

		EnterFrame.dispatchEvent();
	}

	//! processで次の処理を実行する
	private void _nextProcess(int nextProcessId)
	{
		// Records the outgoing id as previous, then builds the new process. Memory is released
		// inside _createProcess and once more through a delayed callback registered with the main
		// driver.
		m_prevProcessId = m_currentProcessId;
		_nextProcessId = nextProcessId;
		_createProcess();
		//前画面遷移で読み込んだメモリを明示的に解放する
		ASutil.GetMainDriver().AddDelayExec( () =>
			{
				ASutil.ReleaseMemory();
				return true;
			});
	}

	/// <summary>
	/// Setting this appends to a history capped at two entries, dropping the oldest: after
	/// HOME_MENU then FARM the list is [HOME_MENU, FARM], and a following BATTLE makes it [FARM,
	/// BATTLE]. Entering AREA_SELECT or HOME_MENU also stores that id as the fallback for
	/// getReturnProecessId.
	/// </summary>
	private int m_currentProcessId
	{
		get{ return _currentProcessId; }
		set
		{
			_currentProcessId = value;
			_returnProcessId.Add(_currentProcessId);

			while(2 < _returnProcessId.Count)
			{
				_returnProcessId.RemoveAt(0);
			}

			// イベントスクリプトなどの特殊な権威得られる画面でない時は記憶するように
			if( _currentProcessId == ProcessDefineList.AREA_SELECT || _currentProcessId == ProcessDefineList.HOME_MENU ) _returnBaseProcessId = _currentProcessId;
		}
	}

	/// <summary>
	/// Set from the outgoing id by _nextProcess and by the title restart, before the new id is
	/// recorded.
	/// </summary>
	public int m_prevProcessId { get; set; }

	// GetPrevProcessIdの一時配列
	private List<int> _returnProcessId = new List<int>();

	// 帰還時のデフォルト
	private int _returnBaseProcessId = ProcessDefineList.AREA_SELECT;

	// 前プロセスIDの取得
	public int getReturnProecessId()
	{
		// Returns the entry before the current one when it is one of the listed screens;
		// otherwise, or with fewer than two entries, it returns the last AREA_SELECT or HOME_MENU
		// seen (AREA_SELECT if neither). Example: [MONSTER_POWERUP, OTHER_INFO] gives
		// MONSTER_POWERUP, while [BATTLE, SCOUTRESUME] gives the fallback. The history is cleared
		// on each call, so a second call before another transition yields the fallback.
		int nRetId = 0;

		// [0]現在プロセス [1]１つ前のプロセス があれば、[1]を取得する
		if(2 <= _returnProcessId.Count)
		{
			nRetId = _returnProcessId[_returnProcessId.Count-2];

			switch( nRetId )
			{
				case ProcessDefineList.HOME_MENU:
				case ProcessDefineList.AREA_SELECT:
				case ProcessDefineList.FARM:
				case ProcessDefineList.ORGANIZATION_SELECT:
				case ProcessDefineList.MONSTER_POWERUP:
				case ProcessDefineList.MONSTER_COUPLE:
				case ProcessDefineList.MONSTER_SKILL_SYNTHESIZE:
				case ProcessDefineList.EXPEDITION_2_SELECT:
				case ProcessDefineList.OTHER_INFO:
				case ProcessDefineList.MONSTER_EVOLUTION:
				case ProcessDefineList.MONSTER_CATALOG:
				{
					break;
				}

				default
				://ほかのときは、処理をいったん飛ばす感じで
				{
					nRetId = _returnBaseProcessId;
					break;
				}
			}
		}
		else
		{
			nRetId = _returnBaseProcessId;
		}

		// 使い終わったら、すぐに削除する。
		_returnProcessId.Clear();

		return nRetId;
	}
	
	//! 各プロセスそのものを作る工場的おたすけメソッド。
	private void _createProcess()
	{
		// 前の処理解放
		if (_currentProcess != null)
		{
			// Teardown runs only when a process exists, which is not the case on the first call
			// from initialize. Within it, the grand menu and gem overlay are released only on the
			// way to TITLE_SELECT; for other targets the grand menu is just hidden below.
			m_snsInvite.release();
			m_teamBBS.release();

			closeStatusBar();

			if(_nextProcessId == ProcessDefineList.TITLE_SELECT) 
			{
				m_grandmenu.release();
				if (this._gemRequest != null)
				{
					this._gemRequest.release();
				}
				this._gemRequest = null;

				if (this._newsEnableController != null) _newsEnableController.enableNews(true);
			}

			_currentProcess.release();
			_currentProcess = null;

			// プロセス解放で戻すように
			while (ButtonManager.getInstance().pushNum() > _defaultPushNum)
			{
				// Pops button layers pushed by the finished process, back to the depth recorded
				// when it was created.
				ButtonManager.getInstance().pop();
			}
			// Layer 1 holds the process display; all of its children are removed.
			ZnUtils.removeMcAllChild(_priority.getPriorityMc(1));

			AsSoundManager.getInstance().releaseResource();
			ResourceManager.getInstance().releaseDestroyLoaders();	//!< 読み込み失敗のやつとかゴミクリア
			// processUnload receives the next process's preload list (empty for ids without one),
			// computed before the next process exists.
			ResourceManager.getInstance().processUnload(selectPreloadFilePath(_nextProcessId));	// プロセスアンロードも

			//ステータスバーの開閉
			_getStatusBar().checkRestart();

			// 前画面遷移で読み込んだメモリを明示的に解放する
			ASutil.ReleaseMemory();

			// Frame acceleration is reset to 1 for the new screen.
			ASutil.GetMainBehaviour().accelerateFrame = 1;
		}

		// グランドメニューの解放
		m_grandmenu.visible(false);
		// The m_grandmenu getter sees _currentProcess as null here, so it stamps the facade with
		// _nextProcessId.
		m_grandmenu.unloadPng();

		// 今回の戻し地点
		_defaultPushNum = ButtonManager.getInstance().pushNum();

		// The push depth above is captured before the new process is constructed, so buttons it
		// pushes while starting count as its own and are popped at the next transition. Multi
		// battle mode is on for MULTI_BATTLE_PARADE and off for every other target.
		BattleConfig.switchMultiBattle( (_nextProcessId == ProcessDefineList.MULTI_BATTLE_PARADE) );

		// Entering HOME_MENU drops any multiplayer connection.
		if (_nextProcessId == ProcessDefineList.HOME_MENU) MultiNetworkManager.getInstance().disconnect(false);

		// ログ用にIDを取っておく
		m_currentProcessId = _nextProcessId;

		// Each id maps to one process class built fresh; FINISH_GAME calls _applicationQuit
		// instead.
		switch (_nextProcessId)
		{
			case ProcessDefineList.INITIAL_LOADING:
				_currentProcess = new InitialLoadingProcess();
				break;

			case ProcessDefineList.TITLE_SELECT:
				_currentProcess = new LoginWaitingProcess();
				break;

			case ProcessDefineList.LOGIN:
				_currentProcess = new LoginProcess();
				break;

			case ProcessDefineList.NAME_INPUT:
				_currentProcess = new NameInputProcess();
				break;

			case ProcessDefineList.HOME_MENU:
				_currentProcess = new HomeMenuProcess();
				break;

			case ProcessDefineList.ORGANIZATION_SELECT:
				_currentProcess = new FormationProcessCarriage();
				break;

			case ProcessDefineList.BATTLE:
				_currentProcess = new BattleJourney();
				break;

			case ProcessDefineList.AREA_SELECT:
				_currentProcess = new AreaMap();
				break;

			case ProcessDefineList.FARM:
				_currentProcess = new FarmMain();
				break;

			case ProcessDefineList.EVENT:
				_currentProcess = new EventProcess();
				break;

			case ProcessDefineList.MONSTER_POWERUP:
				_currentProcess = new MonsterSynthesizeProcess();
				break;

			case ProcessDefineList.BOSSBATTLE:
				_currentProcess = new BossBattle();
				break;

			case ProcessDefineList.EVENTBATTLE:
				_currentProcess = new EventBossBattle();
				break;

			case ProcessDefineList.SCOUTRESUME:
				_currentProcess = new ScoutResumeProcess();
				break;

			case ProcessDefineList.MONSTER_CATALOG:
				_currentProcess = new ReferenceBookProcess();
				break;

			case ProcessDefineList.MONSTER_COUPLE:
				_currentProcess = new MonsterCoupleProcess();
				break;

			case ProcessDefineList.EXPEDITION_2_SELECT:
				_currentProcess = new ExpeditionProcess();
				break;

			case ProcessDefineList.ITEM_SHOP:
				_currentProcess = new ShopProcess(0);
				break;

			case ProcessDefineList.OTHER_INFO:
				_currentProcess = new OtherMain();
				break;

			case ProcessDefineList.MONSTER_EVOLUTION:
				_currentProcess = new EquipSynthesizeMain();
				break;

			case ProcessDefineList.EVENT_BOSS_LIST:
				_currentProcess = new EventListBossBattle();
				break;

			case ProcessDefineList.EVENT_NORMAL_LIST:
				_currentProcess = new EventListNormalBattle();
				break;

			case ProcessDefineList.ORGANIZATION_BRIEFING:
				_currentProcess = new FormationProcessBriefing();
				break;

			case ProcessDefineList.TEAM_RANKING:
				_currentProcess = new TeamMain();
				break;
			
			case ProcessDefineList.TEAM_RANKING_OTHERTEAM:
				_currentProcess = new TeamOtherHomeProcess();
				break;
			case ProcessDefineList.TEAM_MEMBER_BATTLE :
				_currentProcess = new TeamMemberBattle();
				break;

			case ProcessDefineList.MULTI_BATTLE_PARADE:
				_currentProcess = new MultiBattleParade();
				break;

			case ProcessDefineList.MULTI_LOBBY:
				_currentProcess = new MultiLobbyProcessMain();
				break;

			case ProcessDefineList.MONSTER_SKILL_SYNTHESIZE:
				_currentProcess = new SkillSynthesizeProcess();
				break;

			case ProcessDefineList.BATTLESKIP_JOURNEY:
				_currentProcess = new BattleSkipJourney();
				break;

			case ProcessDefineList.FINISH_GAME:
				_applicationQuit();
				break;
		}

		_priority.getPriorityMc(1).addChild(_currentProcess);	//!< ID0は一番奥だめだよ。ボタンが被るよ。

		// The new process starts with grand menu and BBS input disabled, and the grand menu stays
		// hidden until something calls visible(true).
		m_grandmenu.enable(false);
	}
	//! 便宜上必要な関数だった、実質への入口はここ
	public void _applicationQuit()
	{
		Application.Quit();
	}

	public ProcessBase m_currentProcess { get { return _currentProcess; } }
	
	/// <summary>
	/// Exposes a layer sprite of the shared PriorityMain to processes and helpers.
	/// </summary>
	public Sp getPriority(int prio)
	{
		return _priority.getPriorityMc(prio);
	}

	public void reloadClient()
	{
	}

	/// <summary>
	/// Pending title-restart flag: set by gotoTitle and consumed by _onEnterFrame. While it is
	/// true, normal process transitions are suppressed.
	/// </summary>
	private bool _bGotoTitle;

	// 初期化を終えて最初の処理に戻る
	public void gotoTitle()
	{
		if (!_bGotoTitle)
		{
			// Repeated calls while a restart is pending do nothing. It clears the error-dialog
			// flag, marks the invite tester logged out, cancels loads, restarts the net mediator,
			// closes the status bar and starts a fade-out. The switch to TITLE_SELECT happens
			// later in _onEnterFrame.
			_bGotoTitle = true;
			m_bDispError = false;
			getInstance().m_teamInviteTester.m_bLogined = false;

			LoadingDisp.getInstance().hide();
			fadeOut(Config.DEFAULT_FADE_FRAME);
			ResourceManager.getInstance().loadCancelAll();
			NetMediator.getInstance().restart();

			_getStatusBar().close();
			visibleDeviceStatus(false);
            AreaMap.mapInMode = AreaMap.IN_NORMAL;

			AsSoundManager.getInstance().releaseResource(true);
		}
	}

	//! 致命的なエラーが発生したのでダイアログ
	public bool m_bDispError { get; private set; }
	public void dispLoadErrorDialog(string message)
	{
		// Only the first error dialog is shown: m_bDispError stays true until gotoTitle clears it,
		// so later load or net errors are dropped.
		if (!m_bDispError)
		{
			m_bDispError = true;
			new LoadErrorDialog(message);
		}
	}

	/// <summary>
	/// Disps the system file broken error dialog.
	/// </summary>
	/// <param name="message">Message.</param>
	public void dispSystemFileBrokenErrorDialog(string message)
	{
		// The text is the catalog message, then an ID line when the profile has a user id, then
		// the code, e.g. "<message>\nID:<id>\nCODE:<code>". It goes through dispLoadErrorDialog,
		// so it is suppressed while another error dialog is up.
		var sb = MessageManager.getInstance().getMessage(2130) + "\n";
		if(string.IsNullOrEmpty(ProfileSystem.m_profileUser.m_userId) == false) sb += "ID:" + ProfileSystem.m_profileUser.m_userId + "\n";
		sb += "CODE:" + message;
		this.dispLoadErrorDialog(sb);
	}

	public void dispNetErrorDialog(int pid, int errorCode)
	{
		if (!m_bDispError)
		{
			m_bDispError = true;
			// Shares m_bDispError with dispLoadErrorDialog. Error code 8007 selects
			// NetErrorBannedUserDialog; any other code selects NetErrorDialog.
			if( errorCode == 8007 )
			{
				new NetErrorBannedUserDialog(pid);
			}else{
				new NetErrorDialog(pid, errorCode);
			}
		}
	}

	/// <summary>
	/// ダウンロード失敗時のリトライ確認ダイアログを表示します。
	/// </summary>
	public void dispNetRetryDialog(Action<object> retryProc, ZnCallback.DefaultCallback endProc)
	{
		// At most one retry dialog exists at a time: _bDispRetry is set here and cleared in the
		// close callback after the window is released. The network indicator is hidden while the
		// dialog is open and shown again only before a retry.
		if (!this._bDispRetry)
		{
			NetAccessDisp.getInstance().hide();
			this._bDispRetry = true;

			// With m_bNetRetryCancelToTitle, the dialog offers retry or return to title; otherwise
			// its single button retries.
			if (ProfileSystem.getInstance().m_bNetRetryCancelToTitle)
			{
				new WindowYesNoWindow(
					new WindowYesNoWindowConfig()
						.addTexts(new int[] { 1387 })
						.addYesNoButton(WindowButton.IdButtonType.RECEIVE_RETRY, WindowButton.IdButtonType.RECEIVE_TITLE)
						.addInputLevel(10)
						.addParent(ProcessMain.getInstance().getPriority(16))
						.addClosedCallback((WindowYesNoWindow window) =>
						{
							if (window.m_bWasYes)
							{
								NetAccessDisp.getInstance().show();

								retryProc(null);
							}
							else gotoTitle();

							window.release();
							this._bDispRetry = false;
						}));
			}
			else
			{
				new WindowYesNoWindow(
					new WindowYesNoWindowConfig()
						.addTexts(new int[] { 1387 })
						.addCloseButton(WindowButton.IdButtonType.RECEIVE_RETRY)
						.addInputLevel(10)
						.addParent(ProcessMain.getInstance().getPriority(16))
						.addClosedCallback((WindowYesNoWindow window) =>
						{
							NetAccessDisp.getInstance().show();

							retryProc(null);

							window.release();
							this._bDispRetry = false;
						}));
			}
		}
	}

	public void dispResourceVersionUpDialog()
	{
		// Its one button releases the window and starts gotoTitle; unlike the other dialogs, no
		// parent layer is set.
		new WindowYesNoWindow(new WindowYesNoWindowConfig()
								.addTexts(new int[] { 2118 })
								.addCloseButton(WindowButton.IdButtonType.RECEIVE)
								.addClosedCallback((yesno) =>
									{
										yesno.release();
										gotoTitle();
									})
								.addInputLevel(10));
	}

	public TeamBBSAdapter m_teamBBS { get; private set; }
	public TeamInviteSnsTester m_teamInviteTester { get; private set; }
	public TeamInviteSNSProxy m_snsInvite { get; private set; }
	/// <summary>
	/// Every read stamps the facade with the current process's id, or with the pending
	/// _nextProcessId when no process exists, so facade methods act for the right screen.
	/// </summary>
	public GrandmenuFacade m_grandmenu
	{
		get {
			var progId = _currentProcess != null? _currentProcess.m_processId : _nextProcessId;

			//controlを回さないから、直で入れておこう。
			_grandmenu.m_processId = progId;
			return _grandmenu;
		}
		private set {
			_grandmenu = value;
		}
	}
	/// <summary>
	/// Raw field; _checkMultiRoomInvite reads it directly, without the stamping getter.
	/// </summary>
	GrandmenuFacade _grandmenu;
	
	/// <summary>
	/// Called by the grand menu with a target id and wipe origin; returning true means the request
	/// was handled. ITEM_SHOP opens the gem overlay on layer 2 without leaving the screen. Other
	/// targets take two steps: the first allowed call starts a wipe-out from (wipeX, wipeY) and
	/// returns false, and a later call, once the wipe covers the screen, clears listeners, switches
	/// process and returns true. Nothing happens while loads run.
	/// </summary>
	private bool _decideGrandmenuDelegate(int nextProcessId, float wipeX, float wipeY)
	{
		// ダウンロードが終わっていいね
		if (ResourceManager.getInstance().isLoaded())
		{
			if (nextProcessId == ProcessDefineList.ITEM_SHOP)
			{
				this._gemRequest = new GemPurchaseRequestGrandMenu((() =>
				{
					// The overlay's close callback releases it and notifies listeners with
					// APPEVENT_GEMSHOP_CLOSE.
					this._gemRequest.release();
					this._gemRequest = null;

					this.dispatchEvent(new AppEvent("APPEVENT_GEMSHOP_CLOSE"));
				}));
				this._gemRequest.m_parent = _priority.getPriorityMc(2);
				return true;
			}

			if (this._canNextChecker.canNext())
			{
				if (!_bNextProcessFadeout)
				{
					getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME, new AsPoint(wipeX, wipeY));
					_bNextProcessFadeout = true;
				}
				if (getInstance().isWipeShow())
				{
					_bNextProcessFadeout = false;
					this._canNextChecker.clear();
					_nextProcess(nextProcessId);
					return true;
				}
			}
		}
		return false;
	}

	//! バトルオプション画面関連
	protected void _onStartOpenBattleOptionWnd(AppEvent cevent)
	{
		// Re-dispatches battle option window events from this singleton, so listeners can register
		// on it.
		this.dispatchEvent( new AppEvent(AppEvent.BATTLE_OPTION_WND_START_OPEN) );
	}
	protected void _onEndCloseBattleOptionWnd(AppEvent cevent)
	{
		this.dispatchEvent( new AppEvent(AppEvent.BATTLE_OPTION_WND_END_CLOSE) );
	}

	/// <summary>
	/// ステータスバー
	/// </summary>
	private StatusBar _getStatusBar()
	{
		// Lazily creates the one StatusBar. Every status bar wrapper below goes through here, so
		// calling any of them creates it.
		if (_statusBar == null)
		{
			_statusBar = new StatusBar();
		}

		return _statusBar;
	}

	/// <summary>
	/// ステータスバー画面をつくる。
	/// </summary>
	public void openStatusBar(DisplayObject parent)
	{
		_getStatusBar().open(parent);
	}

	/// <summary>
	/// ステータスバー画面を閉じる。
	/// </summary>
	public void closeStatusBar()
	{
		_getStatusBar().close();
	}

	public void enableRestExpClick(bool b)
	{
		_getStatusBar().m_expCounter.m_bEnableRestExpClick = b;
	}

	//【annex】ステータスバー画面はログイン・ログオフで閉じるので、要求画面を立ち上げるときに、強制的に残す設計をします。
	public void restartStatusBar()
	{
		_getStatusBar().restart();
	}

	/// <summary>
	/// チーム画面を開くボタンにコールバックを登録する。
	/// </summary>
	public void setTeamBtnCallBack(ZnCallback.DefaultCallback cbTeambtn)
	{
		_getStatusBar().setTeamBtnCallBack(cbTeambtn);
	}

	/// <summary>
	/// Sets the campaign button call back.
	/// </summary>
	/// <param name="cbCampaignBtn">Cb campaign button.</param>
	public void setCampaignBtnCallBack(Action cbCampaignBtn)
	{
		_getStatusBar().setCampaignInfoBtnCallBack(cbCampaignBtn);
	}

	//pgr-2129:自由開始操作用フラグのかわりに用意
	/// <summary>
	/// Determines whether this instance is anim done lv.
	/// </summary>
	/// <returns><c>true</c> if this instance is anim done lv; otherwise, <c>false</c>.</returns>
	public bool isAnimDoneLv()
	{
		return _getStatusBar().m_lvCounter.isAnimDone();
	}

	/// <summary>
	/// Determines whether this instance is anim done exp.
	/// </summary>
	/// <returns><c>true</c> if this instance is anim done exp; otherwise, <c>false</c>.</returns>
	public bool isAnimDoneExp()
	{
		return _getStatusBar().m_expCounter.isAnimDone();
	}

	/// <summary>
	/// Determines whether this instance is anim done gem.
	/// </summary>
	/// <returns><c>true</c> if this instance is anim done gem; otherwise, <c>false</c>.</returns>
	public bool isAnimDoneGem()
	{
		return _getStatusBar().m_gemCounter.isAnimDone();
	}

	/// <summary>
	/// Determines whether this instance is anim done gold.
	/// </summary>
	/// <returns><c>true</c> if this instance is anim done gold; otherwise, <c>false</c>.</returns>
	public bool isAnimDoneGold()
	{
		return _getStatusBar().m_goldCounter.isAnimDone();
	}

	//! プロフィールが開いているか
	public bool isStatusBarProfileOpen()
	{
		// With no player image, "open" reports false and "closed" reports true.
		return _getStatusBar().m_playerImage != null && _getStatusBar().m_playerImage.isProfileOpen();
	}

	//! プロフィールが閉じいているか
	public bool isStatusBarProfileClosed()
	{
		return _getStatusBar().m_playerImage == null || _getStatusBar().m_playerImage.isProfileClose();
	}

	//! プロフィールを開く
	public void openStatusBarProfile()
	{
		// The profile wrappers do nothing when the status bar has no player image.
		if (_getStatusBar().m_playerImage != null)
		{
			_getStatusBar().m_playerImage.openProfile();
		}
	}

	public void enableStatusBarProfile(bool sw)
	{
		if (_getStatusBar().m_playerImage != null)
		{
			_getStatusBar().m_playerImage.enable(sw);
		}
	}

	public void pauseStatusBarProfile(bool bPause)
	{
		if (_getStatusBar().m_playerImage != null)
		{
			_getStatusBar().m_playerImage.pauseButton(bPause);
		}
	}
	
	//! 通信用のデバイスステータスのビジブル
	public void visibleDeviceStatus(bool b)
	{
		_getStatusBar().setDeviceVisible(b);
	}

	public void changeDevicePrioHigh(bool bHigh)
	{
		_statusBar.changePrioHigh(bHigh);
	}

	//! ステータスバーのチーム  にアクセスする
	public void enableStatusBarTeamButton(bool bEnable)
	{
		_getStatusBar().enableTeamButton(bEnable);
	}

	//! ステータスバーのチーム にアクセスする
	public void pauseStatusBarTeamButton(bool bPause)
	{
		_getStatusBar().pauseTeamButton(bPause);
	}

	public void enableStatusBarCampaignInfoBtn(bool bEnable)
	{
		_getStatusBar().enableCampaignInfoBtn(bEnable);
	}

	public void pauseStatusBarCampaignInfoBtn(bool bPause)
	{
		_getStatusBar().pauseCampaignInfoBtn(bPause);
	}

	//! ステータスバーにバッチをつける
	public void updateBadgeStatusBarCampaignInfoBtn()
	{
		_getStatusBar().updateBadgeCampaignInfoBtn();
	}

	/// <summary>
	/// Maps a process id to its class's preload file list; the three battle ids share BattleBase's
	/// list. Unlisted ids get an empty array, which preloadProcessResource treats as nothing to
	/// load and _createProcess passes to processUnload.
	/// </summary>
	public string[] selectPreloadFilePath(int processId)
	{
		switch (processId)
		{
		case ProcessDefineList.AREA_SELECT:				return AreaMap.m_aPreloadFileName;
		case ProcessDefineList.HOME_MENU:				return HomeMenuProcess.m_aPreloadFileName;
		case ProcessDefineList.EXPEDITION_2_SELECT:		return ExpeditionProcess.m_aPreloadFileName;
		case ProcessDefineList.MONSTER_EVOLUTION:		return EquipSynthesizeMain.m_aPreloadFileName;
		case ProcessDefineList.MONSTER_POWERUP:			return MonsterSynthesizeProcess.m_aPreloadFileName;
		case ProcessDefineList.MONSTER_SKILL_SYNTHESIZE:return SkillSynthesizeProcess.m_aPreloadFileName;
		case ProcessDefineList.ORGANIZATION_SELECT:		return FormationProcessBase.m_aPreloadFileName;
		case ProcessDefineList.BATTLE:
		case ProcessDefineList.BOSSBATTLE:
		case ProcessDefineList.EVENTBATTLE:				return BattleBase.m_aPreloadFileName;
		default: break;
		}
		return new string[0];
	}

	//! 最初のプリロード
	public void firstPreload()
	{
		// Warms the home menu resources.
		getInstance().preloadProcessResource(ProcessDefineList.HOME_MENU);
	}
	//! 処理IDによるプリロード
	public void preloadProcessResource(int processId)
	{
		string[] files = selectPreloadFilePath(processId);
		if (files.Length <= 0)
		{
			return;
		}
		ResourceManager.getInstance().preloadArray(new ArrayList(files));
	}

	//! NewsEnableController の初期化
	private NewsEnableController _newsEnableController = new NewsEnableController();

	#region --- 次プロセスの遷移を抑止するチェックを行う処理 ---
	/// <summary>
	/// Veto hooks for leaving the current process: canNext is asked on the first check after a
	/// success, and canNextContinue on each retry after a refusal.
	/// </summary>
	public interface NextProcessEventListener
	{
		bool canNext();
		bool canNextContinue();
	}

	/// <summary>
	/// Composite listener that keeps a duplicate-free list and answers canNext for all of them;
	/// ProcessMain holds one instance as _canNextChecker.
	/// </summary>
	private class NextProcessEventDispatcher : NextProcessEventListener
	{
		public NextProcessEventDispatcher()
		{
			this._listeners = new List<NextProcessEventListener>();
		}
		public void add(NextProcessEventListener listener)
		{
			if (this._exists(listener))
			{
				return;
			}

			this._listeners.Add(listener);
		}
		public void remove(NextProcessEventListener listener)
		{
			if (!this._exists(listener))
			{
				return;
			}

			this._listeners.Remove(listener);
		}
		public void clear()
		{
			this._listeners.Clear();
		}
		public bool _exists(NextProcessEventListener listener)
		{
			return (this._listeners.IndexOf(listener) != -1)? true: false;
		}

		public bool canNext()
		{
			// m_checkCount counts attempts since the last success. Attempt 1 asks each listener's
			// canNext, and attempts 2 and later ask canNextContinue. The first refusal returns
			// false and keeps the count, so the next call counts as a retry; success resets it to
			// 0. With no listeners it returns true at once. clear empties the list but leaves
			// m_checkCount as it is.
			this.m_checkCount++;

			// チェック回数が少ない時
			if (this.m_checkCount <= 1)
			{
				foreach (NextProcessEventListener listener in this._listeners)
				{
					if (!listener.canNext())
					{
						return false;
					}
				}
			}
			// チェック回数が多い時
			else
			{
				foreach (NextProcessEventListener listener in this._listeners)
				{
					if (!listener.canNextContinue())
					{
						return false;
					}
				}
			}

			this.m_checkCount = 0;
			return true;
		}

		//! @deprecated 使用不可能
		public bool canNextContinue()
		{
			throw new Exception("invalid call." );
		}

		public bool m_bHasListner
		{
			// Backs m_bCanNextWithNoConfirm: true when at least one listener is registered.
			get { return (this._listeners != null && 0 < this._listeners.Count); }
		}
		public int m_checkCount { get; set; }

		private List<NextProcessEventListener> _listeners;
	}

	private NextProcessEventDispatcher _canNextChecker = new NextProcessEventDispatcher();

	/// <summary>
	/// Each transition path (the frame loop, grand menu, multi join and title restart) clears the
	/// listeners before switching, so processes must register again after they start.
	/// </summary>
	public void addNextProcessEventListener(NextProcessEventListener listener)
	{
		this._canNextChecker.add(listener);
	}

	#endregion

	#region --- バックグラウンドイベント ---

	/// <summary>
	/// Pending multiplayer room id from a "multi" URL, with string.Empty meaning none; consumed by
	/// _checkMultiRoomInvite or multiInvite.
	/// </summary>
	public string m_multiInviteId = string.Empty;

	public string m_inputMailAddress;
	public string m_inputPassword;

	/// <summary>
	/// バックグラウンドイベント（openURL or Push通知から起動 or プロセス中の復帰）時のハンドリング処理
	/// </summary>
	private void _checkOpenURL(string key, string value)
	{
		// "team" queues a team invite through m_snsInvite, and "multi" stores the room id for the
		// frame loop. Null or empty values and other keys are ignored.
		switch (key)
		{
			case "team":
				string inviteId = value;
				if (string.IsNullOrEmpty(inviteId) == false)
				{
					getInstance().m_snsInvite.invite(inviteId);
				}
				break;
			case "multi":
				string inviteMulti = value;
				if (string.IsNullOrEmpty(inviteMulti) == false)
				{
					this.m_multiInviteId = inviteMulti;
				}
				break;
		}
	}

	//! マルチ援助要請対応
	private void _checkMultiRoomInvite()
	{
		// Acts when invites are enabled and a room id is pending, or when a forced join is
		// requested. Unless forced, it also needs an enabled grand menu, system switch 5 off and
		// the listeners' consent; that canNext call advances the dispatcher's attempt count like
		// any other. In the lobby, a joinable room is entered directly and the id cleared, while a
		// lobby that can't join yet keeps the id for a later frame. Elsewhere, a centred wipe-out
		// starts with input off.
		if ((this.m_snsInvite.m_bEnabled && this.m_multiInviteId != string.Empty) ||
			this.m_bForceTransitionJoinMulti)
		{
			if (this.m_bForceTransitionJoinMulti ||
				(this._grandmenu.isEnable() &&
					!ProfileSystem.getInstance().isSystemSwitch(5) &&
					this._canNextChecker.canNext()))
			{
				// すでにマルチフロアにいる場合　フェードせずに、即マルチに参加
				if (this._currentProcess.m_processId == ProcessDefineList.MULTI_LOBBY)
				{
					var lobby = this._currentProcess as MultiLobbyProcessMain;
					if (lobby.m_bCanJoinRoom)
					{
						lobby.inviteRoom(this.m_multiInviteId);
						this.m_multiInviteId = string.Empty;
					}
				}
				else
				{
					getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME);
					InputManager.getInstance().inputEnable(false);//処理遷移で入力を潰しているのを緩和
					_bIsStartedWipeoutMultiJoin = true;
				}

				this.m_bForceTransitionJoinMulti = false;
			}
		}
	}

	private void _controlJoinMultiRoomOnWipeOuting()
	{
		// Polled each frame while that wipe runs. Once the wipe covers the screen, listeners are
		// cleared, MULTI_LOBBY is built and input is re-enabled.
		if (getInstance().isWipeShow())
		{
			_canNextChecker.clear();
			_bIsStartedWipeoutMultiJoin = false;
			_nextProcess(ProcessDefineList.MULTI_LOBBY);
			InputManager.getInstance().inputEnable(true);
		}
	}

	/// <summary>
	/// マルチ招待イベント
	/// </summary>
	public bool multiInvite()
	{
		// Lets the lobby pull a pending invite: it sends the id to the current process as a lobby,
		// clears it and returns true. It returns false when no id is pending.
		if (this.m_multiInviteId != string.Empty)
		{
			//! 解除
			var proc = this._currentProcess as MultiLobbyProcessMain;
			proc.inviteRoom(this.m_multiInviteId);
			this.m_multiInviteId = string.Empty;
			return true;
		}
		return false;
	}

	private bool _bIsStartedWipeoutMultiJoin = false;
	/// <summary>
	/// When set, _checkMultiRoomInvite acts on the next frame without the invite and grand menu
	/// conditions; it is cleared once acted on.
	/// </summary>
	public bool m_bForceTransitionJoinMulti { get; set; }

	#endregion


	#region --- 共通プロパティ ---
	
	public bool m_bCanNextWithNoConfirm
	{
		get
		{
			// True when no veto listener is registered, so no listener can hold a transition back.
			if (this._canNextChecker == null)
			{
				return	true;
			}
			return	!this._canNextChecker.m_bHasListner;
		}
	}
	
	public uint m_frame
	{
		get { return this._frame; }
	}

	#endregion

	#region --- グランドメニュー ---

	/// <summary>
	/// Wraps an optional Grandmenu plus the BBS button shown beside it. Most calls do nothing while
	/// no Grandmenu exists. m_processId is written by ProcessMain's m_grandmenu getter before each
	/// use.
	/// </summary>
	public class GrandmenuFacade
	{
		public GrandmenuFacade(Grandmenu.decideGrandmenuDelegate decideDelegate)
		{
			_decideDelegate = decideDelegate;
		}

		public void release()
		{
			if (_bbsButtonManager != null) _bbsButtonManager.finalize();
			if (_grandmenu != null) _grandmenu.release();
			_grandmenu = null;
		}

		public void control()
		{
			if (_grandmenu == null) { return; }
			_grandmenu.control();
		}
		public void visible(bool bVisible, DisplayObjectContainer parent = null)
		{
			// System switch 5 prevents a Grandmenu from being created; an existing one is still
			// shown or hidden.
			bool bStop = ProfileSystem.getInstance().isSystemSwitch(5);

			if (bVisible && _grandmenu == null && !bStop)
			{
				_grandmenu = new Grandmenu(_decideDelegate);
			}

			if (parent == null)
			{
				parent = ProcessMain.getInstance().getPriority(2);
			}
			if (_grandmenu != null)
			{
				// The BBS enable delegate is cleared before the Grandmenu's visible call and set
				// again after it, so changes during that call are not forwarded to the BBS.
				_grandmenu.m_changeEnableBBSDelegate = null;
			}

			// InGrandMenuのときのみ、BBSを追加する
			if (m_processId != ProcessDefineList.HOME_MENU)
			{
				// Outside HOME_MENU, the BBS button gets its own layer and its own ButtonManager
				// at the Grandmenu input level, and the layer is re-added to parent on each call.
				// On HOME_MENU, both are removed and the manager is finalized.
				if (_bbsButtonLayer == null) _bbsButtonLayer = new Sp();
				parent.addChild(_bbsButtonLayer);

				if (bVisible)
				{
					if (_bbsButtonManager == null)
					{
						_bbsButtonManager = new ButtonManager();
						_bbsButtonManager.initialize(Grandmenu.m_inputLevel);
						_bbsButtonManager.enable(true);
					}
					// start rebuilds the BBS in EXT_GRAND_MENU mode with an empty enable handler,
					// then shows it.
					ProcessMain.getInstance().m_teamBBS.start(_bbsButtonLayer, _bbsButtonManager, TeamBBSAdapter.DISP_TYPE.EXT_GRAND_MENU,
							(_bOpened) =>
							{
							}
					).show(true);
				}
				else
				{
					ProcessMain.getInstance().m_teamBBS.show(false);
				}
			}
			else // グランドメニューにいるときしか更新が入らないので、それをストップさせる
			{
				if (_bbsButtonLayer != null) _bbsButtonLayer = ZnUtils.removeParent<Sp>(_bbsButtonLayer);
				if (_bbsButtonManager != null) _bbsButtonManager.finalize();
				_bbsButtonManager = null;
			}

			// InGrandMenu が要求表示の場合しか、設定しても意味がないので、ここで返してしまう
			if (_grandmenu == null) { return; }

			_grandmenu.m_currentProcessId = m_processId;
			_grandmenu.visible(bVisible, parent);

			// 開閉ボタンの有効化が変わった時のデルゲート
			_grandmenu.m_changeEnableBBSDelegate = (bBBSEnabled) => { ProcessMain.getInstance().m_teamBBS.enable(bBBSEnabled); };
		}

		public void enable(bool bEnable)
		{
			// The BBS enable state follows even when no Grandmenu exists.
			ProcessMain.getInstance().m_teamBBS.enable(bEnable);
			if (_grandmenu == null) { return; }
			_grandmenu.m_currentProcessId = m_processId;
			_grandmenu.enable(bEnable);
		}

		public bool isEnable()
		{
			if (_grandmenu == null) return false;
			return _grandmenu.isEnable();
		}

		public bool isVisible()
		{
			if (_grandmenu == null) return false;
			return _grandmenu.isVisible();
		}
		public bool isExecuteSubmenu()
		{
			if (_grandmenu == null) return false;
			return _grandmenu.isExecuteSubmenu();
		}
		public void enableExpeditionButton(bool bEnable)
		{
			if ( _grandmenu == null ){ return; }
			_grandmenu.enableExpeditionButton( bEnable );
		}
		public void pauseButton( bool bPause )
		{
			if ( _grandmenu == null ) { return; }
			_grandmenu.pauseButton( bPause );
		}
		public void setFestivalCallback(ZnCallback.DefaultCallback callback)
		{
			if ( _grandmenu == null ){ return; }
			_grandmenu.setFestivalCallback( callback );
		}
		/// <summary>
		/// Unloads the png.
		/// </summary>
		public void unloadPng()
		{
			if ( _grandmenu == null ){ return; }
			_grandmenu.unloadPngGrandmenu();
		}

		private  Grandmenu _grandmenu;
		private  Grandmenu.decideGrandmenuDelegate _decideDelegate;
		private  ButtonManager _bbsButtonManager;
		private  Sp _bbsButtonLayer;
		public   int m_processId { private get; set; }

	}

	#endregion

	#region --- BBS ---

	/// <summary>
	/// Public handle over a lazily created TeamBBS; each method forwards and returns the adapter
	/// for chaining, as in start(...).show(true).
	/// </summary>
	public class TeamBBSAdapter
	{
		public TeamBBSAdapter()
		{
		}

		public TeamBBSAdapter start(DisplayObjectContainer buttonParent, ButtonManager buttonManager, DISP_TYPE dispType, Action<bool> enableDelegate)
		{
			m_teamBBS.start(buttonParent, buttonManager, dispType, enableDelegate);
			return this;
		}
		public TeamBBSAdapter release()
		{
			m_teamBBS.release();
			return this;
		}
		public TeamBBSAdapter show(bool bShow)
		{
			m_teamBBS.show(bShow);
			return this;
		}
		public TeamBBSAdapter enable(bool bEnable)
		{
			m_teamBBS.enable(bEnable);
			return this;
		}
		public TeamBBSAdapter control()
		{
			m_teamBBS.control();
			return this;
		}
		public bool m_bOpened
		{
			get
			{
				return m_teamBBS.m_bOpened;
			}
		}
		private ITeamBBS m_teamBBS
		{
			get
			{
				if (_core == null)
				{
					_core = new TeamBBS();
				}
				return _core;
			}
		}
		private ITeamBBS _core;

		//生成場所リスト
		public enum DISP_TYPE
		{
			/// <summary>
			/// Order matters: TeamBBS.start indexes its stop-label array with values 0 to 4, and
			/// EXT_GRAND_MENU (5) takes the other branch.
			/// </summary>
			HOME,
			PARADE,
			PARADE_PAUSE,
			PARADE_RESULT,
			SCOUT,
			EXT_GRAND_MENU,
		}
	}

	private interface ITeamBBS
	{
		void start(DisplayObjectContainer buttonParent, ButtonManager buttonManager,
				   TeamBBSAdapter.DISP_TYPE dispType, Action<bool> enableDelegate);
		void release();
		void show(bool bShow);
		void enable(bool bEnable);
		void control();

		bool m_bOpened { get; }
	}

	/// <summary>
	/// Owns the BBS open/close button clip, its in/stay/out animation and the member board. It
	/// re-runs start whenever team membership changes while started. It remembers the last show and
	/// enable requests, so a rebuild restores them.
	/// </summary>
	private class TeamBBS : ITeamBBS, ITeamWindowComponent
	{
		private TeamMemberBoard _board;
		private DisplayObjectContainer _buttonParent;
		private ButtonManager _buttonManager;
		private ButtonBase _openCloseButton;
		private Action<bool> _enableDelegate;
		private InStayOutClip _inStayOut;
		private MovieClip _mc;
		private bool _bLastShow;
		private bool _bLastEnable;
		private bool _bStarted;
		private bool _bBBSOpened;
		private TeamBBSAdapter.DISP_TYPE _dispType = TeamBBSAdapter.DISP_TYPE.EXT_GRAND_MENU;

		public TeamBBS()
		{
		}

		public void release()
		{
			// Sleeps the button, unregisters the membership callback, and drops the button manager
			// and delegate; _bLastShow and _bLastEnable are kept.
			_sleep();
			ProfileSystem.m_profileUser.m_team.removeJoinStatusCallback(this._changedTeamJoinHandler);
			this._bStarted = false;
			this._enableDelegate = null;
			this._openCloseButton = null;
			this._buttonManager = null;
		}

		public void control()
		{
			// Ticks the board; once the board reports closed, buttons are re-enabled and the board
			// is released through _closedBBS.
			if (_board != null)
			{
				_board.control();
				if (_board != null && _board.m_bClosed)
				{
					enable(true);
					_closedBBS();
				}
			}
		}

		public void start(DisplayObjectContainer buttonParent, ButtonManager buttonManager, TeamBBSAdapter.DISP_TYPE dispType, Action<bool> changeEnableHandler)
		{
			// Tears down first, so repeated starts don't stack clips or membership callbacks. The
			// callback is registered even outside a team, which is how joining later triggers
			// _restart; without membership, no clip is built.
			release();
			_buttonParent = buttonParent;
			_buttonManager = buttonManager;
			_dispType = dispType;

			_enableDelegate = changeEnableHandler;

			this._bStarted = true;

			ProfileSystem.m_profileUser.m_team.addJoinStatusCallback(this._changedTeamJoinHandler);
			//チーム未加入はスキップ
			if (!_bTeamJoined) return;

			// EXT_GRAND_MENU uses the button clip and animates it whole. Other types use the icon
			// clip, animate its baseMc and stop at a label chosen by type, e.g. PARADE_PAUSE (2)
			// stops at "paradePose".
			_mc = ResourceManager.getInstance().createResource(dispType == TeamBBSAdapter.DISP_TYPE.EXT_GRAND_MENU ? "bulletinBoardBtnMc" : "bulletinBoardIconMc", "UserInterface/UI_Function.swf");
			string subInOutObjStr = "baseMc";
			string btnPenetUrl = "baseMc.bulletinBoardBtn";
			if (dispType == TeamBBSAdapter.DISP_TYPE.EXT_GRAND_MENU)
			{
				subInOutObjStr = string.Empty;
				btnPenetUrl = "bulletinBoardBtn";
			}
			else
			{
				string[] STOP_LABEL = {"home", "parade", "paradePose", "result", "scout"};
				ZnUtils.StopLabel(_mc, STOP_LABEL[(int)dispType]);
			}

			// Falls back to the whole clip when getChildByTreeNullable finds no child by that
			// name.
			_inStayOut = new InStayOutClip(_mc.getChildByTreeNullable(subInOutObjStr) == null ? _mc : _mc.getChildByTreeNullable(subInOutObjStr), false);

			// Pressing the button opens the board with the stored enable delegate.
			_openCloseButton = new ButtonBase(_mc.getChildByTree(btnPenetUrl),
				(bb, ap) =>
				{
					_openBBS(_enableDelegate);
				},
				null, null, null
			);

			_buttonParent.addChild(_mc);
		}

		[Obsolete("代わりに　show(false)　を使用して下さい")]
		public void close()
		{
		}

		public void enable(bool bEnable)
		{
			// The request is stored before the membership check, so an enable while outside a team
			// is remembered and replayed by _restart after joining. Disabling always goes through
			// to the board and the button.
			_bLastEnable = bEnable;

			//エラーを見てちゃんと入れようと思った
			if(_bLastEnable && !_bTeamJoined) return;

			if (_board != null)
			{
				_board.enable(_bLastEnable);
			}

			if (_openCloseButton != null)
			{
				_openCloseButton.enable(_bLastEnable);
				if (bEnable)
				{
					_buttonManager.addButton(_openCloseButton);
				}
				else
				{
					_buttonManager.delButton(_openCloseButton);
				}
			}
		}

		public void show(bool bShow)
		{
			// As with enable, the request is stored first. Showing after a teardown rebuilds
			// through _restart while started. Hiding disables input without losing the stored
			// enable state, closes the board, plays the out animation and sleeps at its end.
			// Showing adds the button to input only when the in animation finishes.
			_bLastShow = bShow;
			
			//まだ未加入なら、もう出てるかもしれないので除去を到達させてから除去しに行く
			if (bShow && !_bTeamJoined) return;

			
			if (bShow && _bStarted && _inStayOut == null)
			{
				_restart(_buttonParent, _buttonManager, _dispType, _enableDelegate);
			}

			// 自分のステートで挙動を変える
			if (_inStayOut == null) { return; }

			if (!bShow)
			{
				// ボタン受付 をなしにしてから
				bool bPrevEnable = _bLastEnable;
				enable(false);
				_bLastEnable = bPrevEnable;
			}

			// InAnim表示の場合は
			if (bShow && _inStayOut.m_bCanInAnim)
			{
				// InからInStayに遷移して、InStayの処理に入る
				_inStayOut.startIn(
					(eio) =>
					{
						_buttonManager.addButton(_openCloseButton);
					});
			}

			// 強制的にアニメーションする場合
			if (!bShow && _inStayOut.m_bCanOutAnim)
			{
				// ひとまず全部を強制的に閉じフラグをたてる
				if (_board != null)
				{
					_board.enable(false);
					_board.close();
				}

				_buttonManager.delButton(_openCloseButton);
				_inStayOut.startOut(
					(eio) =>
					{
						_sleep();
					}
				   );
			}
		}

		public bool m_bOpened { get { return !m_bClosed; } } ///!< 開いたとき
		public bool m_bClosed { get { return (_board == null) ? true : _board.m_bClosed; } } ///!< 閉じたとき

		private void _openBBS(Action<bool> changeEnableHandler)
		{
			//安全装置
			if(!_bTeamJoined) return;
			
			// Notifies the delegate with true, marks the board as opened by the button, disables
			// the button and replaces any existing board with a new one.
			_enableDelegate = changeEnableHandler;
			_enableDelegate(true);
			_bBBSOpened = true;

			enable(false);
			if (_board != null)
			{
				_board.release();
			}
			_board = new TeamMemberBoard(false);
		}

		private void _closedBBS()
		{
			// Releases the board. The delegate is told false and buttons are re-enabled only when
			// _openBBS opened it, so _sleep on a BBS with no open board doesn't call the delegate.
			if (_board != null)
			{
				_board.release();
			}
			_board = null;

			if (_bBBSOpened)
			{
				_bBBSOpened = false;
				enable(true);
				_enableDelegate(false);
			}
		}

		private void _restart(DisplayObjectContainer buttonParent, ButtonManager buttonManager, TeamBBSAdapter.DISP_TYPE dispType, Action<bool> changeEnableHandler)
		{
			// Rebuilds through start, then replays the remembered show and enable only when in a
			// team.
			start(buttonParent, buttonManager, dispType, changeEnableHandler);

			if (_bTeamJoined)
			{
				show(_bLastShow);
				enable(_bLastEnable);
			}
		}

		private void _sleep()
		{
			// Removes the button from input, releases the animation, detaches the clip and closes
			// the board. It leaves _bStarted untouched, so a later show(true) can rebuild.
			if (this._openCloseButton != null)
			{
				_buttonManager.delButton(this._openCloseButton);
			}

			if (this._inStayOut != null )
			{
				this._inStayOut.release();
			}
			this._inStayOut = null;

			this._mc = ZnUtils.removeParent(this._mc);

			this._closedBBS();
		}

		private void _changedTeamJoinHandler(bool bJoin)
		{
			if (this._bStarted)
			{
				this._restart(this._buttonParent, this._buttonManager, this._dispType, this._enableDelegate);
			}
		}

		private bool _bTeamJoined
		{
			get{ bool temp = true; return ProfileSystem.m_profileUser.m_team.m_bTeamJoined == temp; }
		}

		private DisplayObjectContainer m_parent
		{
			get { return ProcessMain.getInstance().getPriority(6); }
		}

	}
	#endregion

	#region --- Invite ---

	/// <summary>
	/// Public handle that lazily creates a TeamInviteSNSController and forwards to it.
	/// </summary>
	public class TeamInviteSNSProxy : ITeamInviteSNS
	{
		public TeamInviteSNSProxy()
		{
		}

		public void release()
		{
			m_teamInvite.release();
		}

		public void control()
		{
			m_teamInvite.control();
		}

		public void invite(string teamId)
		{
			m_teamInvite.invite(teamId);
		}

		public bool m_bEnabled
		{
			get
			{
				return m_teamInvite.m_bEnabled;
			}
			set
			{
				m_teamInvite.m_bEnabled = value;
			}
		}

		private ITeamInviteSNS m_teamInvite
		{
			get
			{
				if (_teamInvite == null)
				{
					_teamInvite = new TeamInviteSNSController();
				}
				return _teamInvite;
			}
		}

		private ITeamInviteSNS _teamInvite;
	}

	/// <summary>
	/// Queues team ids and runs one invite flow at a time; m_bEnabled is rewritten each frame from
	/// the tester.
	/// </summary>
	private class TeamInviteSNSController : ITeamInviteSNS
	{
		public TeamInviteSNSController()
		{
		}

		public void release()
		{
			// Clears _bExec without touching the queue, so a pending id starts over once enabled
			// again.
			m_teamInviteSns.release();
			this._bExec = false;
		}

		public void control()
		{
			m_teamInviteSns.control();

			// A queued invite starts only while enabled and idle; _bExec stays true until the
			// flow's end callback or release. The head id is removed only when a flow ends without
			// cancellation, so a cancelled invite stays in front and starts again on a later
			// enabled frame.
			if (!m_bEnabled ||
                this._bExec ||
                this._requestTeamIdList.Count == 0)
			{
				return;
			}
            this._bExec = true;

			string teamId = this._requestTeamIdList[0];
			m_teamInviteSns.invite(teamId);
		}

		public void invite(string teamId)
		{
			// An id that is already queued is not added again.
			if (!this._requestTeamIdList.Contains(teamId))
			{
				this._requestTeamIdList.Add(teamId);
			}
		}

		public bool m_bEnabled { get; set; }

		private TeamInviteSNS m_teamInviteSns
		{
			get
			{
				if (_teamInviteSns == null)
				{
					_teamInviteSns = new TeamInviteSNS((bCanceled) =>
					{
						this._bExec = false;
						if (!bCanceled)
						{
							if (0 < this._requestTeamIdList.Count)
							{
								this._requestTeamIdList.RemoveAt(0);
							}
						}
					});
				}
				return _teamInviteSns;
			}
		}

		private TeamInviteSNS _teamInviteSns;

		private bool _bExec;

		private List<string> _requestTeamIdList = new List<string>();
	}

	private interface ITeamInviteSNS
	{
		void release();
		void control();

		void invite(string teamId);

		bool m_bEnabled { get; set; }
	}

	/// <summary>
	/// One invite flow: it loads the team UI file, searches the team, then shows notice, error and
	/// join confirmation windows on layer 7 with its own ButtonManager at input level 4. _endInvite
	/// releases everything and reports to the end delegate whether the flow was cancelled.
	/// </summary>
	private class TeamInviteSNS : ITeamInviteSNS
	{
		private ButtonManager _buttonManager;
		private Action<bool> _endDelegate;
		private TeamJoinConfirmWindow _teamJoin;
		private TeamReceiveErrorNotifier _teamErrorNotifier;
		private bool _bStartTypeLevel;
		private TeamNoticeWindow _notice;
		private int _teamResult;
		private TeamBasicInfo _teamInfo;
		/// <summary>
		/// Starts true and is cleared by invite; release sets it again, so a search response
		/// arriving after release is treated as a cancel.
		/// </summary>
		private bool _bReleased = true;

		public TeamInviteSNS(Action<bool> endDelegate)
		{
			_endDelegate = endDelegate;
		}

		public void release()
		{
			if (_notice != null)
			{
				_notice.release();
			}
			_notice = null;
			if (_teamJoin != null)
			{
				_teamJoin.release();
			}
			_teamJoin = null;
			if (_teamErrorNotifier != null)
			{
				_teamErrorNotifier.release();
			}
			_teamErrorNotifier = null;

			if (_buttonManager != null)
			{
				_buttonManager.finalize();
			}
			_buttonManager = null;

			if (_bStartTypeLevel)
			{
				// endTypeLevel is called only when startTypeLevel ran, as tracked by
				// _bStartTypeLevel.
				InputManager.getInstance().endTypeLevel(_inputLevel);
			}
			_bStartTypeLevel = false;

			this._bReleased = true;
		}

		public void control()
		{
			if (_notice != null)
			{
				_notice.control();
			}
			if (_teamJoin != null)
			{
				_teamJoin.control();
			}
			if (_teamErrorNotifier != null)
			{
				_teamErrorNotifier.control();
			}
		}

		public void invite(string teamId)
		{
			this._bReleased = false;
			// Input is disabled for the load and search and re-enabled when the search answers.
			InputManager.getInstance().inputEnable(false);

			ResourceManager.getInstance().load("Team/UI_teamCommon.swf",
				(loader) =>
				{
					NetMediator.getInstance().request(new NetTaskTeamSearch((nr) =>
					{
						InputManager.getInstance().inputEnable(true);

						if (this._bReleased)
						{
							this._endInvite(true);
							return;
						}

						if (_buttonManager == null)
						{
							_buttonManager = new ButtonManager();
							_buttonManager.initialize(_inputLevel);
							_buttonManager.enable(true);
						}
						InputManager.getInstance().startTypeLevel(_inputLevel);
						_bStartTypeLevel = true;

						// Each returned entry is passed to one TeamBasicInfo. _teamResult is 2
						// when the list is empty and 0 otherwise, and it is handed to
						// TeamReceiveErrorNotifier.
						var arr = nr.data["aTeamInfo"] as ArrayList;

						_teamInfo = new TeamBasicInfo();

						foreach (Hashtable o in arr)
						{
							_teamInfo.setData(o);
						}

						_teamResult = 0;
						if (arr.Count == 0)
						{
							_teamResult = 2;
						}

						// 規約に同意してないなら
						if (ProfileSystem.m_profileUser.m_team.m_bHasNotice)
						{
							// When the profile has a pending notice, joining waits for the notice
							// window's callback.
							_notice = new TeamNoticeWindow(_stage, () => { _joinTeam(); });
						}
						// このチームに参加してます、エラーコードの設定
						else
						{
							_joinTeam();
						}
					}, teamId));
				});
		}

		private void _joinTeam()
		{
			//! 本家からサーバーからの情報を見て参加のエラー登録
			_teamErrorNotifier = new TeamReceiveErrorNotifier(_teamResult, _stage,
				() =>
				{
					// Reached from the notifier's success callback. The confirmation window gets
					// the search result, the profile's team limit release time and its current
					// team id (empty when null). Both window outcomes and the notifier's error
					// path end the flow as not cancelled.
					this._teamJoin = new TeamJoinConfirmWindow(_stage, 
						(RES_TEAM) =>
						{
							this._endInvite(false);
						},
						() =>
						{
							this._endInvite(false);
						},
						_buttonManager);

					int time = ProfileSystem.m_profileUser.m_team.m_teamLimitReleaseTime;
					string teamId = ProfileSystem.m_profileUser.m_team.m_teamId == null ? string.Empty : ProfileSystem.m_profileUser.m_team.m_teamId;
					_teamJoin.open(_teamInfo, time, teamId);

				},
				(RES_TEAM) => { this._endInvite(false); }
			);
		}

		private void _endInvite(bool bCanceled)
		{
			// Release runs before the delegate, so the controller sees a cleaned-up flow when it
			// clears _bExec.
			this.release();
			if (this._endDelegate != null)
			{
				this._endDelegate(bCanceled);
			}
		}

		public bool m_bEnabled { get; set; }

		private Sp _stage { get { return ProcessMain.getInstance().getPriority(7); } }
		private int _inputLevel { get { return 4; } }
	}

	/// <summary>
	/// Decides whether an SNS invite may run now. m_bDispWiped is set by wipeOut and cleared when
	/// wipeIn finishes; m_bLogined is cleared by gotoTitle.
	/// </summary>
	public class TeamInviteSnsTester
	{
		public TeamInviteSnsTester()
		{
		}

		public bool m_bDispWiped { private get; set; }
		public bool m_bLogined { get; set; }
		public bool m_bPatchDownloading { get; set; }

		public bool testInviteEnable()
		{
			// All conditions must hold: no wipe shown, logged in, input enabled, Android keyboard
			// closed, no web view, profile not in m_bInitialize, and no patch download.
			return !this.m_bDispWiped &&
					this.m_bLogined &&
					InputManager.getInstance().isEnable() &&
					!SystemKeyboard.getInstance().m_bOpened &&	// Androidキーボード動作中はやらない
					!WindowWebViewScreen.visibleWebView() &&	// テンプレートでのWebView展開中は行わない
					!ProfileSystem.getInstance().m_bInitialize &&
					!this.m_bPatchDownloading;
		}
	}

	#endregion
}
