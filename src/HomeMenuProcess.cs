/*
 * Runs the home screen as a phase state machine. The constructor starts at phase 200, which first
 * recovers any incomplete in-app purchase before reaching phase 0. From there it reloads home
 * data, reports achievements, loads resources, then plays scripts, notices and login-bonus windows
 * on the way to the main phase. From the main phase, sub-menus open and return through the
 * team-notice phase. `_step` sets `_phase` and runs that phase's entry action once. The per-frame
 * `control` runs the matching `_control*` poller and then ticks every live window. It returns
 * false once phase 100 is reached, and the next process is then read from `m_nextProcessId`. Mouse
 * callbacks start monster pickup, and shop open/close events suspend that input.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

using DisplayObjectContainer = pumpkin.display.DisplayObjectContainer;
using MouseEvent = pumpkin.events.MouseEvent;

/// <summary>
/// Reports process id 100 and hands over whichever `_nextProcessId` a fade-out branch picked.
/// </summary>
public class HomeMenuProcess : ProcessBase
{
	/// <summary>
	/// Phases 200–204 run before the home screen to recover unfinished purchases; phase 0 onwards
	/// is the home flow itself.
	/// </summary>
	private const int _PHASE_INCOMPLETE_PURCHASE_CHECK = 200;
	private const int _PHASE_INIT_IAP = 201;
	private const int _PHASE_GET_PRODUCT_ID = 202;
	private const int _PHASE_WAIT_TRANSACTION = 203;
	private const int _PHASE_RESTORE_PURCHASE = 204;
	private const int _PHASE_RELOAD_CONNECT = 0;
	private const int _PHASE_INIT = 1;
	private const int _PHASE_WIPE = 2;
	private const int _PHASE_SCRIPT = 3;
	private const int _PHASE_TEAM_NOTICE = 4;
	private const int _PHASE_MAIN = 5;
	private const int _PHASE_INFORMAION = 10;
	private const int _PHASE_MAIL = 20;
	private const int _PHASE_TEAM = 30;
	private const int _PHASE_EVENT_LIST = 32;
	private const int _PHASE_MISSION_LIST = 33;
	private const int _PHASE_SCRIPT_AFTER = 34;
	private const int _PHASE_PUSH_CHECK = 35;
	private const int _PHASE_MONS_SELECT = 40;
	private const int _PHASE_STATSU = 41;
	private const int _PHASE_STATUS_UPDATE = 45;
	private const int _PHASE_ACHIEVEMENT = 50;
	private const int _PHASE_IMAGE_SETTING = 60;
	private const int _PHASE_QUIT_CHECK = 70;
	private const int _PHASE_LOGINBONUS = 80;
	private const int _PHASE_REGISTER_NOTICE = 81;
	private const int _PHASE_FADE_OUT = 90;
	private const int _PHASE_END = 100;
	private const int _PHASE_CAMPAIGN_INFORMATION = 110;
	private const int _PHASE_MAIL_COUNT_UPDATE = 120;
	/// <summary>
	/// Current phase: `_step` writes it before running an entry action, and `control` dispatches on
	/// it every frame.
	/// </summary>
	private int _phase;
	private PriorityHomeMenu _priority;
	private HomeMenuMain _homeMenuMain;
	private MovieClip _mcStatusBar;
	private InformationWindow _informationWindow;
	/// <summary>
	/// Set to YES only after the login bonus, so that the information window opened next uses its
	/// cache; `_stepInfo` puts it back to NO after one use.
	/// </summary>
	private InformationWindow.CACHE_USE _cacheUse = InformationWindow.CACHE_USE.NO;
	private pushNoticeWindow _pushNoticeWindow;
	private MailboxMenu _mailBox;
	private TeamNoticeWindow _teamNoticeWindow;
	/// <summary>
	/// Marks that a sub-menu was opened, so that `_stepMain` calls `resetMode` once on the way
	/// back.
	/// </summary>
	private bool _bMenuOpen;
	/// <summary>
	/// True between the shop open and close events; while set, the mouse callbacks and the back key
	/// do nothing.
	/// </summary>
	private bool _bShop;
	private bool _bPushNoticeOk;
	/// <summary>
	/// True while or after the push-notice window was shown on this visit; `_stepScriptAfter` then
	/// skips its scripts.
	/// </summary>
	private bool _bPushNoticeRun;
	private List<ProfileMonster> _aMonsterProf;
	private ParadeEventListView _eventList;
	private MissionList _missionList;
	private MonsterStatusWindow _status;
	protected WindowYesNoWindow _quitCheckWindow;
	private StatusParadePower _paradePawer;
	private WindowYesNoWindow _registerNoticeWindow;
	/// <summary>
	/// Stays -1 until a branch picks a target process before the fade-out.
	/// </summary>
	private int _nextProcessId;
	private CampaignInformation _CampaignInfo;
	private AndroidBackKey _backkey;
	/// <summary>
	/// Set by script command 345; from then on the home UI stays disabled apart from the expedition
	/// button.
	/// </summary>
	private bool _bOnlyExpeditionButton;
	private float _prevTime;
	/// <summary>
	/// Static, so it is shared by every instance: it counts constructions but stops at 3.
	/// </summary>
	private static int _COUNT = 0;
	private LoginBonus _loginBonus;

	public override int m_processId
	{
		get
		{
			return 100;
		}
	}

	public override int m_nextProcessId
	{
		get
		{
			return _nextProcessId;
		}
	}

	/// <summary>
	/// Static list for preloading: fixed assets plus the party monsters' swf files, so the user
	/// profile must already be loaded.
	/// </summary>
	public static string[] m_aPreloadFileName
	{
		get
		{
			string[] array = new string[]
			{
				"se/SE_CLICK.akb",
				"se/SE_YESNO.akb",
				"se/SE_WINDOW.akb",
				"parameter/LoadingTipsInfo.xml",
				"me/JINGLE_LEVELUP.akb",
				"UserInterface/UI_Function.swf",
				"Title/Title.swf",
				"bgm/BGM_TITLE.akb",
				"parameter/areaCampList.xml",
				"map/world_list.xml",
				"parameter/SkillParameter.xml",
				"parameter/TraitParameter.xml",
				"parameter/passiveSkill.xml",
				"item/item_consumed.xml",
				"item/item_equip.xml",
				"item/item_cart.xml",
				"item/item_seed.xml",
				"item/item_meat.xml",
				"item/item_virtual.xml",
				"item/item_important.xml",
				"parameter/MonsterParameter.xml",
				"parameter/IconList.xml",
				"parameter/CharaWndId.xml",
				"parameter/passenger.xml",
				"parameter/Title.xml",
				"me/JINGLE_QUEST_END.akb",
				"me/JINGLE_QUEST_START.akb",
				"me/JINGLE_SCOUT_SUCCESS.akb",
				"me/JINGLE_FRIEND.akb",
				"me/JINGLE_INN.akb",
				"me/JINGLE_SKIRMISH_WIN.akb",
				"me/JINGLE_SPECIAL_ITEM.akb",
				"me/JINGLE_FAILED.akb",
				"me/JINGLE_ITEM.akb",
				"me/JINGLE_FANFALE_1.akb",
				"me/JINGLE_FANFALE_2.akb",
				"me/JINGLE_FANFALE_3.akb",
				"me/JINGLE_CHURCH.akb",
				"me/JINGLE_CURSE.akb",
				"me/JINGLE_PRAY.akb",
				"me/JINGLE_BOSS.akb",
				"parameter/aiConfig.xml",
				"UserInterface/UI_GrandMenu.swf",
				"main/UI_Home.swf",
				"UserInterface/UI_MonsIconProf.swf",
				"UserInterface/UI_ParadeMenu.swf",
				"Monster/MonsterShadow.png",
				"UserInterface/UI_SystemMenu.swf",
				"Event/Chr/Hand.swf",
				"Monster/kanoke.swf",
				"information/Information.swf",
				"bgm/BGM_MAP.akb",
				"se/SE_GRAB_START.akb",
				"se/SE_GRAB_END.akb",
				"se/SE_HEAL.akb",
				"se/SE_DAMAGE_ENEMY2.akb",
				"se/SE_MVP_NONE.akb",
				"se/SE_SWITCH_ON.akb",
				"Effect/mystifyEffect.swf",
				"Effect/ParadeEffect.swf",
				"UserInterface/longtapMeter.swf",
				"wipe/wipeSlime.png",
				"main/UI_monster_gauge.swf",
				"UserInterface/UI_CommonMonsList.swf",
				"bgm/BGM_PARTY.akb",
				"se/SE_RESULT_COUNTUP.akb",
				"se/SE_TENSION.akb",
				"UserInterface/UI_MessageWindow.swf",
				"equest/equest_0001.xml",
				"quest/script/mb140106073.mbb"
			};
			List<string> list = new List<string>(array);
			// The helper returns an ArrayList; `ToArray(typeof(string))` needs every element to be
			// a string.
			string[] monsterSwfPathAry = (string[])MonsterCommon.getMonsterSwfPathAry(ProfileSystem.m_profileUser.m_aPartyMonster, true).ToArray(typeof(string));
			string[] array2 = monsterSwfPathAry;
			for (int i = 0; i < array2.Length; i++)
			{
				string item = array2[i];
				list.Add(item);
			}
			return list.ToArray();
		}
	}

	/// <summary>
	/// Registration happens before `_step(200)` because that step can chain synchronously straight
	/// into the network phases.
	/// </summary>
	public HomeMenuProcess()
	{
		_bPushNoticeOk = ProfileSystem.getInstance().isSystemSwitch(13);
		// Counts only up to 3: a fourth construction leaves it at 3.
		if (HomeMenuProcess._COUNT < 3)
		{
			HomeMenuProcess._COUNT++;
		}
		InputManager.getInstance().addMouseCallback(this, 0, _cbMouseMove, null, _cbMouseUp, _cbMouseDown, 0);
		ProcessMain.getInstance().addEventListener("APPEVENT_SHOP_OPEN", _cbShopOpen);
		ProcessMain.getInstance().addEventListener("APPEVENT_SHOP_CLOSE", _cbShopClose);
		_nextProcessId = -1;
		_bShop = false;
		ProcessMain.getInstance().m_grandmenu.visible(true, null);
		ProcessMain.getInstance().m_grandmenu.enable(false);
		_step(200);
	}

	/// <summary>
	/// Undoes each registration the constructor and `_controlInit` made and releases every window
	/// still alive. The payment wrapper is shut down here too, for the case where the process ends
	/// while still inside the purchase phases.
	/// </summary>
	public override void release()
	{
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;
		ProcessMain.getInstance().m_grandmenu.enableExpeditionButton(false);
		InputManager.getInstance().delMouseCallback(this);
		ProcessMain.getInstance().removeEventListener("APPEVENT_SHOP_OPEN", _cbShopOpen);
		ProcessMain.getInstance().removeEventListener("APPEVENT_SHOP_CLOSE", _cbShopClose);
		if (_loginBonus != null)
		{
			_loginBonus.release();
			_loginBonus = null;
		}
		if (_quitCheckWindow != null)
		{
			_quitCheckWindow.release();
		}
		_quitCheckWindow = null;
		if (_paradePawer != null)
		{
			_paradePawer.release();
		}
		_paradePawer = null;
		if (_status != null)
		{
			_status.release();
		}
		_status = null;
		_releaseEventList();
		if (_missionList != null)
		{
			_missionList.release();
		}
		_missionList = null;
		if (_pushNoticeWindow != null)
		{
			_pushNoticeWindow.release();
		}
		_pushNoticeWindow = null;
		if (_homeMenuMain != null)
		{
			_homeMenuMain.release();
		}
		_homeMenuMain = null;
		if (_informationWindow != null)
		{
			_informationWindow.release();
		}
		if (_mailBox != null)
		{
			_mailBox.release();
		}
		_mailBox = null;
		if (_teamNoticeWindow != null)
		{
			_teamNoticeWindow.release();
		}
		_teamNoticeWindow = null;
		// The status bar clip belongs to `ProcessMain`'s status bar, so it is only detached here,
		// not released.
		if (_mcStatusBar != null && _mcStatusBar.parent != null)
		{
			_mcStatusBar.parent.removeChild(_mcStatusBar);
		}
		_mcStatusBar = null;
		if (_priority != null)
		{
			_priority.release();
		}
		_priority = null;
		if (_status != null)
		{
			_status.release();
		}
		_status = null;
		if (InAppPaymentWrapper.getInstance().IsInitialized())
		{
			InAppPaymentWrapper.getInstance().Uninit();
		}
		base.release();
	}

	/// <summary>
	/// `_phase` is set before the entry action runs, so a nested `_step` inside that action
	/// overwrites it and the innermost phase wins. For example, `_stepWipe` with no login-bonus
	/// change calls `_step(3)` and leaves `_phase` at 3. A value with no case only records the
	/// phase.
	/// </summary>
	private void _step(int phase)
	{
		_phase = phase;
		switch (_phase)
		{
			case 200:
				_changeIncompletePurchaseCheck();
				break;
			case 201:
				_changeInitInAppPayment();
				break;
			case 202:
				_changeGetProductId();
				break;
			case 203:
				_changeWaitTransaction();
				break;
			case 204:
				_changeRestorePurchase();
				break;
			case 0:
				_stepReloadConnect();
				break;
			case 1:
				_stepInit();
				break;
			case 2:
				_stepWipe();
				break;
			case 3:
				_stepScript();
				break;
			case 34:
				_stepScriptAfter();
				break;
			case 4:
				_stepTeamNotice();
				break;
			case 5:
				_stepMain();
				break;
			case 10:
				_stepInfo();
				break;
			case 35:
				_stepPushCheck();
				break;
			case 20:
				_stepMail();
				break;
			case 30:
				_stepTeam();
				break;
			case 32:
				_stepEventList();
				break;
			case 33:
				_stepMissionList();
				break;
			case 40:
				_stepMonsSelect();
				break;
			case 41:
				_stepStatus();
				break;
			case 45:
				_stepStatusUpdate();
				break;
			case 50:
				_stepAchievement();
				break;
			case 60:
				_stepImageSetting();
				break;
			case 70:
				_stepQuitCheck();
				break;
			case 80:
				_stepLoginBonus();
				break;
			case 81:
				_stepRegisterNotice();
				break;
			case 90:
				_stepFadeOut();
				break;
			case 100:
				_stepEnd();
				break;
			case 110:
				_stepCampaignInfo();
				break;
			case 120:
				_stepMailUpdate();
				break;
		}
	}

	/// <summary>
	/// Phases without a case here (200–202, 204, 0, 34, 120, 81) wait only for callbacks; the
	/// windows below still get ticked. Phase 100 returns false before any ticking.
	/// </summary>
	public override bool control()
	{
		switch (_phase)
		{
			case 200:
				break;
			case 201:
				break;
			case 202:
				break;
			case 203:
				_controlWaitTransaction();
				break;
			case 204:
				break;
			case 0:
				break;
			case 1:
				_controlInit();
				break;
			case 2:
				_controlWipe();
				break;
			case 3:
				_controlScript();
				break;
			case 4:
				_controlTeamNotice();
				break;
			case 5:
				_controlMain();
				break;
			case 10:
				_controlInfo();
				break;
			case 35:
				_controlPushCheck();
				break;
			case 20:
				_controlMail();
				break;
			case 30:
				_controlTeam();
				break;
			case 32:
				_controlEventList();
				break;
			case 33:
				_controlMissionList();
				break;
			case 40:
				_controlMonsSelect();
				break;
			case 41:
				_controlStatus();
				break;
			case 45:
				_controlStatusUpdate();
				break;
			case 50:
				_controlAchievement();
				break;
			case 60:
				_controlImageSetting();
				break;
			case 70:
				_controlQuitCheck();
				break;
			case 80:
				_controlLoginBonus();
				break;
			case 81:
				_controlRegisterNotice();
				break;
			case 90:
				_controlFadeOut();
				break;
			case 100:
				return false;
			case 110:
				_controlCampaignInfo();
				break;
		}
		// Windows are ticked after the phase logic, so a window that the phase logic released and
		// nulled this frame is skipped.
		if (_homeMenuMain != null)
		{
			_homeMenuMain.control();
		}
		if (_status != null)
		{
			_status.control();
		}
		if (_eventList != null)
		{
			_eventList.control();
		}
		if (_missionList != null)
		{
			_missionList.control();
		}
		if (_paradePawer != null)
		{
			_paradePawer.control();
		}
		if (_quitCheckWindow != null)
		{
			_quitCheckWindow.control();
		}
		if (_pushNoticeWindow != null)
		{
			_pushNoticeWindow.control();
		}
		if (_teamNoticeWindow != null)
		{
			_teamNoticeWindow.control();
		}
		return true;
	}

	/// <summary>
	/// Pauses rather than disables, so buttons keep their enabled state; this needs `_homeMenuMain`
	/// to be built.
	/// </summary>
	private void _pauseAllButton(bool bPause)
	{
		ProcessMain.getInstance().m_grandmenu.pauseButton(bPause);
		_homeMenuMain.pauseButton(bPause);
		ProcessMain.getInstance().pauseStatusBarProfile(bPause);
		ProcessMain.getInstance().pauseStatusBarTeamButton(bPause);
		ProcessMain.getInstance().pauseStatusBarCampaignInfoBtn(bPause);
	}

	/// <summary>
	/// The grand menu follows `b`, but the expedition button is forced back on when the
	/// expedition-only flag is set, even when `b` is false.
	/// </summary>
	private void _enableHomeMenuButton(bool b)
	{
		ProcessMain.getInstance().m_grandmenu.enable(b);
		if (_bOnlyExpeditionButton)
		{
			ProcessMain.getInstance().m_grandmenu.enableExpeditionButton(true);
		}
		_homeMenuMain.enableButton(b);
		ProcessMain.getInstance().enableStatusBarProfile(b);
		ProcessMain.getInstance().enableStatusBarTeamButton(b);
		ProcessMain.getInstance().enableStatusBarCampaignInfoBtn(b);
	}

	/// <summary>
	/// The expedition-only flag turns `b` into false, so even `_stepMain`'s
	/// `_enableHomeMenuUi(true)` leaves everything off apart from the expedition button.
	/// </summary>
	private void _enableHomeMenuUi(bool b)
	{
		if (_bOnlyExpeditionButton)
		{
			b = false;
		}
		_enableHomeMenuButton(b);
		_homeMenuMain.enablePickup(b);
		ProcessMain.getInstance().m_teamBBS.enable(b);
	}
	/// <summary>
	/// Either starts purchase recovery or goes straight to the home reload at phase 0.
	/// </summary>
	protected void _changeIncompletePurchaseCheck()
	{
		if (InAppPaymentWrapper.getInstance().HasIncompletePurchase())
		{
			_step(HomeMenuProcess._PHASE_INIT_IAP);
		}
		else
		{
			_step(HomeMenuProcess._PHASE_RELOAD_CONNECT);
		}
	}

	protected void _changeInitInAppPayment()
	{
		InAppPaymentWrapper.getInstance().Init(_cbInitInAppPayment);
	}

	/// <summary>
	/// The init result is not inspected; product ids are requested in every case.
	/// </summary>
	protected void _cbInitInAppPayment(InAppPaymentResult a)
	{
		_step(HomeMenuProcess._PHASE_GET_PRODUCT_ID);
	}

	protected void _changeGetProductId()
	{
		NetMediator.getInstance().request(new NetTaskShopGetDepositList(_cbGetProductIdReceive));
	}

	/// <summary>
	/// Of the server's deposit list, only Hashtable entries with `deviceType` 2 are registered with
	/// the wrapper, keyed by their `itemId`; all other entries are skipped.
	/// </summary>
	protected void _cbGetProductIdReceive(NetResult res)
	{
		ArrayList arrayList = (res.data["aDepositInfo"] as ArrayList);
		for (int i = 0; i < arrayList.Count; i++)
		{
			Hashtable hashtable = arrayList[i] as Hashtable;
			if (hashtable != null)
			{
				if (AScomp.toInt(hashtable["deviceType"]) == 2)
				{
					InAppPaymentItemGem inAppItem = new InAppPaymentItemGem(hashtable);
					InAppPaymentWrapper.getInstance().SetProductId(hashtable["itemId"] as string, inAppItem);
				}
			}
		}
		InAppPaymentWrapper.getInstance().GetPaymentItemInfos(true, _cbGetPaymentItemInfosReceive);
	}

	/// <summary>
	/// Moves straight to restore, so phase 203 is not entered on this path.
	/// </summary>
	protected void _cbGetPaymentItemInfosReceive(InAppPaymentResult r)
	{
		_step(HomeMenuProcess._PHASE_RESTORE_PURCHASE);
	}

	protected void _changeWaitTransaction()
	{
		_prevTime = Time.time;
	}

	/// <summary>
	/// Polled every frame: it moves on once the transaction update event has fired, or after 3000
	/// ms. For example, with entry at `Time.time` 10.0, it moves on at 13.0 because
	/// (13.0-10.0)*1000 = 3000.
	/// </summary>
	protected void _controlWaitTransaction()
	{
		if (InAppPaymentWrapper.getInstance().IsCalledTransactionUpdateEvent())
		{
			_step(HomeMenuProcess._PHASE_RESTORE_PURCHASE);
		}
		else
		{
			float num = (Time.time - _prevTime) * 1000f;
			if (num >= 3000f)
			{
				_step(HomeMenuProcess._PHASE_RESTORE_PURCHASE);
			}
		}
	}

	protected void _changeRestorePurchase()
	{
		InAppPaymentWrapper.getInstance().RestorePurchase(_cbRestorePurchase);
	}

	/// <summary>
	/// A gem value in the restore result is checked against the profile. The wrapper is
	/// uninitialised before the home flow starts at phase 0.
	/// </summary>
	protected void _cbRestorePurchase(InAppPaymentResult a)
	{
		if (a.data["gem"] != null)
		{
			ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(a.data["gem"]));
		}
		InAppPaymentWrapper.getInstance().Uninit();
		_step(HomeMenuProcess._PHASE_RELOAD_CONNECT);
	}

	/// <summary>
	/// Fade takes priority over wipe, so only one of them is reversed. The loading display is
	/// hidden in either case.
	/// </summary>
	private void wipeIn()
	{
		if (ProcessMain.getInstance().isFadeShow())
		{
			ProcessMain.getInstance().fadeIn((int)Config.DEFAULT_FADE_FRAME);
		}
		else
		{
			if (ProcessMain.getInstance().isWipeShow())
			{
				ProcessMain.getInstance().wipeIn((int)Config.DEFAULT_WIPE_FRAME);
			}
		}
		LoadingDisp.getInstance().hide();
	}

	/// <summary>
	/// Consumes the back key only in the main phase with no shop open, by opening the quit check;
	/// otherwise it returns false.
	/// </summary>
	private bool _cbBackKey()
	{
		if (_phase == 5 && !_bShop)
		{
			_step(HomeMenuProcess._PHASE_QUIT_CHECK);
			return true;
		}
		return false;
	}

	/// <summary>
	/// While the current epoch time is still before `m_homeReloadTime`, the `NetTaskHome` request
	/// is skipped. Both paths then go to the achievement phase if achievements are pending, and to
	/// init otherwise.
	/// </summary>
	private void _stepReloadConnect()
	{
		if (ProfileSystem.getInstance().getNowEpochTime() < (long)((ulong)ProfileSystem.m_profileUser.m_homeReloadTime))
		{
			_step((PlayerProfileManager.getInstance().m_aNewAchievement.Count > 0) ? HomeMenuProcess._PHASE_ACHIEVEMENT : 1);
		}
		else
		{
			NetMediator.getInstance().request(new NetTaskHome(_cbRecieveHome));
		}
	}

	private void _cbRecieveHome(NetResult res)
	{
		_step((PlayerProfileManager.getInstance().m_aNewAchievement.Count > 0) ? HomeMenuProcess._PHASE_ACHIEVEMENT : 1);
	}

	/// <summary>
	/// Only queues loads; `_controlInit` waits for them. Only monsters flagged `m_bCarriageParty`
	/// are collected, and this list is shared later with `HomeMenuMain` and the status window.
	/// </summary>
	private void _stepInit()
	{
		ResourceManager.getInstance().loadArray(HomeMenuMain.SWF_RESOURCE_PATH);
		_aMonsterProf = new List<ProfileMonster>();
		foreach (ProfileMonster current in ProfileSystem.m_profileUser.m_aMonsterList)
		{
			if (current.m_bCarriageParty)
			{
				_aMonsterProf.Add(current);
			}
		}
		ResourceManager.getInstance().load(MonsterCommon.getCoffinSwfPath(), null, null, false);
		ArrayList arrayList = new ArrayList();
		arrayList.AddRange(MonsterCommon.getMonsterSwfPathAry(new ArrayList(_aMonsterProf), true));
		arrayList.AddRange(InformationWindow.getRegistFileNameArray());
		ResourceManager.getInstance().loadArray(arrayList);
		AsSoundManager.getInstance().loadBgmResource(3);
		AsSoundManager.getInstance().loadSeResource(34, false);
		AsSoundManager.getInstance().loadSeResource(35, false);
		int[] soundResourceList = ParadeBriefing.getSoundResourceList().ToArray();
		int[] array = soundResourceList;
		for (int i = 0; i < array.Length; i++)
		{
			int uniqueId = array[i];
			AsSoundManager.getInstance().loadSeResource(uniqueId, false);
		}
		ResourceManager.getInstance().load(EffectMystify.getSwfPath(), null, null, false);
		ResourceManager.getInstance().load("Effect/ParadeEffect.swf", null, null, false);
		ProcessMain.getInstance().m_grandmenu.enable(false);
		if (!ProfileSystem.getInstance().isSystemSwitch(5))
		{
			// The campaign information swf is loaded only when system switch 5 is off.
			ResourceManager.getInstance().load("UserInterface/UI_CampaignInformation.swf", null, null, false);
		}
	}

	private void _controlInit()
	{
		// Returns early every frame until both managers report loaded; the UI below is built once,
		// on the first frame both checks pass.
		if (!ResourceManager.getInstance().isLoaded(string.Empty))
		{
			return;
		}
		if (!AsSoundManager.getInstance().isLoaded())
		{
			return;
		}
		AsSoundManager.getInstance().playBgm(3, ProcessBase.PROCESS_ID_DEBUG_MENU);
		// The priority container comes first because the status bar, home main, parade power and
		// grand menu are all parented to its layers.
		_priority = new PriorityHomeMenu();
		addChild(_priority);
		_mcStatusBar = ResourceManager.getInstance().createResource("StatusBarMc", "UserInterface/UI_Function.swf");
		_priority.getPriorityMc(PriorityHomeMenu.PRIO_STATUSBAR).addChild(_mcStatusBar);
		ProcessMain.getInstance().openStatusBar(_mcStatusBar);
		ProcessMain.getInstance().setTeamBtnCallBack(_cbTeamOpen);
		ProcessMain.getInstance().setCampaignBtnCallBack(_cbCampaignInfoButton);
		ProcessMain.getInstance().enableRestExpClick(true);
		ProcessMain.getInstance().visibleDeviceStatus(true);
		DisplayObjectContainer missionInfoParent = _mcStatusBar.getChildByName("missionInfoNull") as DisplayObjectContainer;
		_homeMenuMain = new HomeMenuMain(_priority.getPriorityMc(PriorityHomeMenu.PRIO_BG_BACK), _aMonsterProf, missionInfoParent, false);
		// Parade power is placed at the global position of `paradePowerNull` inside the home clip,
		// so `HomeMenuMain` must exist first.
		Vector2 vector = _homeMenuMain.m_mc.getChildByName("paradePowerNull").localToGlobal(default(Vector2));
		_paradePawer = new StatusParadePower(_priority.getPriorityMc(PriorityHomeMenu.PRIO_STATUSBAR), new AsPoint(vector));
		_enableHomeMenuUi(false);
		ProcessMain.getInstance().m_grandmenu.visible(true, _priority.getPriorityMc(PriorityHomeMenu.PRIO_GRANDMENU));
		// Back-key handling begins only here, so a back press during the earlier phases is not
		// handled by this process.
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyFunc(_cbBackKey);
		_step(HomeMenuProcess._PHASE_WIPE);
	}

	/// <summary>
	/// With no login-bonus change it skips straight to the script phase without a wipe, and the
	/// screen is uncovered later by a `wipeIn` in the script or first-step path. With a change it
	/// wipes in, and `_controlWipe` waits for both fade and wipe to stop.
	/// </summary>
	private void _stepWipe()
	{
		if (!ProfileSystem.getInstance().m_profileLoginBonus.m_bChange)
		{
			_step(HomeMenuProcess._PHASE_SCRIPT);
		}
		else
		{
			wipeIn();
		}
	}

	private void _controlWipe()
	{
		if (ProcessMain.getInstance().isFadeStop() && ProcessMain.getInstance().isWipeStop())
		{
			_step(HomeMenuProcess._PHASE_SCRIPT);
		}
	}

	/// <summary>
	/// Starts event 1400 if its conditions hold. The start callback registers command 345, so the
	/// script can restrict the home UI. When a script starts, progress comes only through
	/// `_cbEndEventScript`, which is why `_controlScript` is empty.
	/// </summary>
	private void _stepScript()
	{
		_enableHomeMenuUi(false);
		if (EventScriptManager.getInstance().checkStart(new ZnCallback.IntCallback(_cbEndEventScript), 1400u, (uint eventId, ArrayList aArg) => 
        {
            EventScriptManager.getInstance().registerExternalCommandCallBack(345u, _cbHomeButtonExpeditionOnly);
            return true;
        }, null))
		{
			wipeIn();
		}
		else
		{
			_chedckFirstStep();
		}
	}

	private void _controlScript()
	{
	}

	protected EventScriptReturnObject _cbHomeButtonExpeditionOnly(ArrayList aArg)
	{
		_bOnlyExpeditionButton = true;
		return null;
	}

	/// <summary>
	/// Command 345 is unregistered before moving on, so that later scripts do not reach
	/// `_cbHomeButtonExpeditionOnly`.
	/// </summary>
	protected virtual void _cbEndEventScript(int value)
	{
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(345u);
		_chedckFirstStep();
		_homeMenuMain.updateMailUnreadCount();
	}

	/// <summary>
	/// The event-list path does not wipe in here; the list view's ready callback does that. Both
	/// other paths wipe in after choosing a phase. `validateFirst` runs only on the paths that open
	/// a menu.
	/// </summary>
	private void _chedckFirstStep()
	{
		ProfileInformation profileInformation = ProfileSystem.getInstance().m_profileInformation;
		if (_isOpenEventList())
		{
			profileInformation.validateFirst();
			_bMenuOpen = true;
			_step(HomeMenuProcess._PHASE_EVENT_LIST);
		}
		else
		{
			if (profileInformation.m_isFirst)
			{
				profileInformation.validateFirst();
				_bMenuOpen = true;
				_step(HomeMenuProcess._PHASE_INFORMAION);
			}
			else
			{
				_step(HomeMenuProcess._PHASE_PUSH_CHECK);
			}
			wipeIn();
		}
	}

	/// <summary>
	/// Script events are skipped when system switch 13 is on, when the login bonus changed, when no
	/// `PushNotice` key is stored, or when the push window ran this visit. Event 2301 is tried
	/// before 2200.
	/// </summary>
	private void _stepScriptAfter()
	{
		_enableHomeMenuUi(false);
		if (ProfileSystem.getInstance().isSystemSwitch(13) || ProfileSystem.getInstance().m_profileLoginBonus.m_bChange || !PersistentFile.hasKey("PushNotice") || _bPushNoticeRun)
		{
			_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
			return;
		}
		if (EventScriptManager.getInstance().checkStart(new ZnCallback.IntCallback(_cbEndMaltiScriptAfter), 2301u, (uint eventId, ArrayList aArg) => 
        {
            return true;
        }, null))
		{
			return;
		}
		if (EventScriptManager.getInstance().checkStart(new ZnCallback.IntCallback(_cbEndScriptAfter), 2200u, (uint eventId, ArrayList aArg) => 
		{
			// Runs when event 2200 starts: the team button is enabled but paused, and
			// `_cbEndScriptAfter` unpauses it.
			ProcessMain.getInstance().enableStatusBarTeamButton(true);
			ProcessMain.getInstance().pauseStatusBarTeamButton(true);
			return true;
		}, null))
		{
			return;
		}
		_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
	}

	/// <summary>
	/// Re-enters the script-after phase so that event 2200 still gets its chance after event 2301
	/// ends.
	/// </summary>
	private void _cbEndMaltiScriptAfter(int val)
	{
		_phase = HomeMenuProcess._PHASE_RELOAD_CONNECT;
		_step(HomeMenuProcess._PHASE_SCRIPT_AFTER);
	}

	private void _cbEndScriptAfter(int value)
	{
		ProcessMain.getInstance().pauseStatusBarTeamButton(false);
		_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
	}

	/// <summary>
	/// A login-bonus change clears the parade briefing and never opens the list. Otherwise the list
	/// reopens after processes 57, 56 or 33, or after 58 only while briefing info is present.
	/// </summary>
	private bool _isOpenEventList()
	{
		if (ProfileSystem.getInstance().m_profileLoginBonus.m_bChange)
		{
			ProfileSystem.getInstance().clearParadeBriefingData();
			return false;
		}
		int prevProcessId = ProcessMain.getInstance().m_prevProcessId;
		if (prevProcessId == 57 || prevProcessId == 56 || prevProcessId == 33)
		{
			return true;
		}
		if (prevProcessId == 58 && ProfileSystem.getInstance().m_paradeBriefingInfo != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Central return point for most sub-menus. A login-bonus change leads to the bonus; a pending
	/// team notice opens its window only once; otherwise the flow goes to the register notice or
	/// the mail refresh, which then ends in main.
	/// </summary>
	private void _stepTeamNotice()
	{
		if (ProfileSystem.getInstance().m_profileLoginBonus.m_bChange)
		{
			_step(HomeMenuProcess._PHASE_LOGINBONUS);
		}
		else
		{
			if (ProfileSystem.m_profileUser.m_team.m_bHasNotice)
			{
				if (_teamNoticeWindow == null)
				{
					_teamNoticeWindow = new TeamNoticeWindow(ProcessMain.getInstance().getPriority(3), _cbEndTeamNotice);
				}
			}
			else
			{
				if (!ProfileSystem.m_profileUser.m_isMailRegistered && !_isTutorial())
				{
					_step(HomeMenuProcess._PHASE_REGISTER_NOTICE);
				}
				else
				{
					_step(HomeMenuProcess._PHASE_MAIL_COUNT_UPDATE);
				}
			}
		}
	}

	private void _controlTeamNotice()
	{
	}

	/// <summary>
	/// After a team notice, the flow goes directly to main and skips the mail count refresh.
	/// </summary>
	private void _cbEndTeamNotice()
	{
		if (_teamNoticeWindow != null)
		{
			_teamNoticeWindow.release();
			_teamNoticeWindow = null;
		}
		if (!ProfileSystem.m_profileUser.m_isMailRegistered && !_isTutorial())
		{
			_step(HomeMenuProcess._PHASE_REGISTER_NOTICE);
		}
		else
		{
			_step(HomeMenuProcess._PHASE_MAIN);
		}
	}

	private void _stepMain()
	{
		_enableHomeMenuUi(true);
		if (_bMenuOpen)
		{
			_homeMenuMain.resetMode();
			_bMenuOpen = false;
		}
	}

	/// <summary>
	/// A nonzero home mode opens the matching sub-menu. Modes 1, 2, 20 and 21 are mapped; any other
	/// nonzero mode only sets `_bMenuOpen` and stays in main. With mode 0, an opened profile on the
	/// status bar leads to image setting.
	/// </summary>
	private void _controlMain()
	{
		if (_homeMenuMain.m_mode != 0)
		{
			_bMenuOpen = true;
			switch (_homeMenuMain.m_mode)
			{
				case 1:
					_step(HomeMenuProcess._PHASE_INFORMAION);
					break;
				case 2:
					_step(HomeMenuProcess._PHASE_MAIL);
					break;
				case 20:
					_step(HomeMenuProcess._PHASE_EVENT_LIST);
					break;
				case 21:
					_step(HomeMenuProcess._PHASE_MISSION_LIST);
					break;
			}
		}
		else
		{
			if (ProcessMain.getInstance().isStatusBarProfileOpen())
			{
				_step(HomeMenuProcess._PHASE_IMAGE_SETTING);
			}
		}
	}

	/// <summary>
	/// Window on priority layer 3; the cache setting is passed first and then reset, so the cache
	/// is used for at most one opening.
	/// </summary>
	private void _stepInfo()
	{
		_enableHomeMenuUi(false);
		ProcessMain.getInstance().m_grandmenu.enable(false);
		_informationWindow = new InformationWindow(ProcessMain.getInstance().getPriority(3), _cacheUse);
		if (_cacheUse == InformationWindow.CACHE_USE.YES)
		{
			_cacheUse = InformationWindow.CACHE_USE.NO;
		}
		_informationWindow.open();
	}

	private void _controlInfo()
	{
		_informationWindow.control();
		if (_informationWindow.isEnd)
		{
			_informationWindow.release();
			_informationWindow = null;
			_homeMenuMain.updateInfoUnreadStatus();
			_step(HomeMenuProcess._PHASE_PUSH_CHECK);
		}
	}

	/// <summary>
	/// Clears the previous push state. The window is built only when no `PushNotice` key is stored
	/// and the `_bPushNoticeOk`/`_COUNT` test passes.
	/// </summary>
	private void _stepPushCheck()
	{
		_enableHomeMenuUi(false);
		_pushNoticeWindow = null;
		_bPushNoticeRun = false;
		if (!PersistentFile.hasKey("PushNotice") && ((_bPushNoticeOk && HomeMenuProcess._COUNT > 3) || !_bPushNoticeOk))
		{
			_bPushNoticeRun = true;
			_pushNoticeWindow = new pushNoticeWindow(base.m_Parent);
		}
	}

	/// <summary>
	/// With no window this passes on the first frame. When a window ended, the device registers for
	/// notifications and its token is sent only if it is non-empty; then the flow goes to
	/// script-after.
	/// </summary>
	private void _controlPushCheck()
	{
		if (_pushNoticeWindow == null || (_pushNoticeWindow != null && _pushNoticeWindow.m_bEnd))
		{
			if (_pushNoticeWindow != null)
			{
				PushNotificationPlugin.RegisterForNotification(delegate()
				{
					if (!string.IsNullOrEmpty(PushNotificationPlugin.m_deviceToken))
					{
						NetMediator.getInstance().request(new NetTaskDeviceRegistration(null, PushNotificationPlugin.m_deviceToken));
					}
				});
				_pushNoticeWindow.release();
				_pushNoticeWindow = null;
			}
			_step(HomeMenuProcess._PHASE_SCRIPT_AFTER);
		}
	}

	private void _stepMail()
	{
		_enableHomeMenuUi(false);
		_mailBox = new MailboxMenu(ProcessMain.getInstance().getPriority(3));
		_mailBox.run();
	}

	/// <summary>
	/// `m_bTeamIn` is read before release; when it is set, the flow leaves for process 60 instead
	/// of returning to the team-notice phase.
	/// </summary>
	private void _controlMail()
	{
		_mailBox.control();
		if (_mailBox.isDone())
		{
			bool bTeamIn = _mailBox.m_bTeamIn;
			_mailBox.release();
			_mailBox = null;
			_homeMenuMain.updateMailUnreadCount();
			if (bTeamIn)
			{
				_nextProcessId = 60;
				_step(HomeMenuProcess._PHASE_FADE_OUT);
			}
			else
			{
				_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
			}
		}
	}

	/// <summary>
	/// The team button leaves the home screen at once, with next process 60.
	/// </summary>
	private void _stepTeam()
	{
		_enableHomeMenuUi(false);
		_nextProcessId = 60;
		_step(HomeMenuProcess._PHASE_FADE_OUT);
	}

	private void _controlTeam()
	{
	}

	/// <summary>
	/// The view calls back when it is ready, and that callback uncovers the screen;
	/// `_chedckFirstStep` relies on this.
	/// </summary>
	private void _stepEventList()
	{
		_enableHomeMenuUi(false);
		_eventList = new ParadeEventListView(ProcessMain.getInstance().getPriority(3), delegate()
		{
			wipeIn();
		});
		_eventList.m_bSuccesClose = false;
	}

	/// <summary>
	/// A cancel returns to the team-notice phase. Otherwise the exit command picks the next
	/// process; any unlisted command keeps the current `_nextProcessId` and still fades out.
	/// </summary>
	private void _controlEventList()
	{
		if (_eventList != null && _eventList.isEnd())
		{
			if (_eventList.m_bCancel)
			{
				_releaseEventList();
				_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
			}
			else
			{
				switch (_eventList.m_exitCommand)
				{
					case 1:
					{
						ProfileEventBriefing profileEventBriefing = ProfileSystem.m_profileUser.m_briefing as ProfileEventBriefing;
						// Parade type 1 goes to process 56 and any other type to 57; both battle
						// lists are told to return to process 100, the id of this process.
						if (profileEventBriefing.m_paradeType == 1)
						{
							_nextProcessId = 56;
							EventListBossBattle.setNextProcessId(100);
						}
						else
						{
							_nextProcessId = 57;
							EventListNormalBattle.setNextProcessId(100);
						}
						break;
					}
					case 4:
						_nextProcessId = 11;
						break;
					case 2:
						_nextProcessId = 24;
						break;
					case 3:
						_nextProcessId = 21;
						break;
					case 5:
						_nextProcessId = 58;
						break;
				}
				_step(HomeMenuProcess._PHASE_FADE_OUT);
			}
		}
	}

	private void _releaseEventList()
	{
		if (_eventList != null)
		{
			_eventList.release();
		}
		_eventList = null;
	}

	private void _stepMissionList()
	{
		_enableHomeMenuUi(false);
		_missionList = new MissionList(ProcessMain.getInstance().getPriority(3));
	}

	private void _controlMissionList()
	{
		if (_missionList.m_bEnd)
		{
			_missionList.release();
			_missionList = null;
			_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
		}
	}

	/// <summary>
	/// Entered from `_cbMouseDown` after a pickup started; every button is paused while the monster
	/// is dragged.
	/// </summary>
	private void _stepMonsSelect()
	{
		_pauseAllButton(true);
	}

	/// <summary>
	/// A status request from the home main opens the status window; a pickup that ended without one
	/// returns to the team-notice phase.
	/// </summary>
	private void _controlMonsSelect()
	{
		if (_homeMenuMain.isStatus())
		{
			_pauseAllButton(false);
			_enableHomeMenuButton(false);
			_step(HomeMenuProcess._PHASE_STATSU);
		}
		else
		{
			if (!_homeMenuMain.isPickup())
			{
				_pauseAllButton(false);
				_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
			}
		}
	}

	/// <summary>
	/// Ends the pickup without a drop point, then opens the status window for the picked monster,
	/// with the carriage list for browsing.
	/// </summary>
	private void _stepStatus()
	{
		_homeMenuMain.endPickupMonster(null);
		_enableHomeMenuUi(false);
		_status = new MonsterStatusWindow(ProcessMain.getInstance().getPriority(3), true);
		_status.open(_homeMenuMain.m_statusMonster.m_profMons, false, true, true, true, _aMonsterProf, true, true, true, true, true);
	}

	/// <summary>
	/// The name-change flag is read before release so that the home display can refresh the name.
	/// </summary>
	private void _controlStatus()
	{
		if (_status != null && _status.m_bClosed)
		{
			_homeMenuMain.clearStatsu();
			bool m_bNameChanged = _status.m_bNameChanged;
			if (m_bNameChanged)
			{
				_homeMenuMain.updateMonsterName();
			}
			_status.release();
			_status = null;
			_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
		}
	}

	/// <summary>
	/// Sends a status update and waits for the server; the control method is empty.
	/// </summary>
	private void _stepStatusUpdate()
	{
		NetMediator.getInstance().request(new NetTaskStatusUpdate(_cbRecieveHomeStatusUpdate));
	}

	private void _controlStatusUpdate()
	{
	}

	private void _cbRecieveHomeStatusUpdate(NetResult res)
	{
		_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
	}

	private void _stepAchievement()
	{
		SocialWrapper.getInstance().ReportAchievementList(PlayerProfileManager.getInstance().m_aNewAchievement, _cbSyncAchievement);
	}

	private void _controlAchievement()
	{
	}

	/// <summary>
	/// Reports that failed stay in `m_aNewAchievement`, so the next reload reaches the achievement
	/// phase again; init follows in every case.
	/// </summary>
	private void _cbSyncAchievement()
	{
		PlayerProfileManager.getInstance().m_aNewAchievement = SocialWrapper.getInstance().m_aErrorAchievements;
		_step(HomeMenuProcess._PHASE_INIT);
	}

	private void _stepImageSetting()
	{
		_enableHomeMenuUi(false);
		ProcessMain.getInstance().openStatusBarProfile();
	}

	private void _controlImageSetting()
	{
		if (ProcessMain.getInstance().isStatusBarProfileClosed())
		{
			_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
		}
	}

	/// <summary>
	/// Yes/no window with text 2128; `_controlQuitCheck` polls it until it closes.
	/// </summary>
	private void _stepQuitCheck()
	{
		_enableHomeMenuUi(false);
		WindowYesNoWindowConfig windowYesNoWindowConfig = new WindowYesNoWindowConfig();
		windowYesNoWindowConfig.addYesNoButton(1, 2);
		windowYesNoWindowConfig.addTexts(new int[]
		{
			2128
		});
		_quitCheckWindow = new WindowYesNoWindow(windowYesNoWindowConfig);
	}

	/// <summary>
	/// Yes ends the app through `PROCESS_ID_QUIT` after a fade-out; no returns to the team-notice
	/// phase.
	/// </summary>
	private void _controlQuitCheck()
	{
		if (_quitCheckWindow.m_bClosed)
		{
			bool m_bWasYes = _quitCheckWindow.m_bWasYes;
			_quitCheckWindow.release();
			_quitCheckWindow = null;
			if (m_bWasYes)
			{
				_nextProcessId = ProcessBase.PROCESS_ID_QUIT;
				_step(HomeMenuProcess._PHASE_FADE_OUT);
			}
			else
			{
				_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
			}
		}
	}

	private void _stepLoginBonus()
	{
		ProcessMain.getInstance().m_grandmenu.enable(false);
		_loginBonus = new LoginBonus(this);
	}

	/// <summary>
	/// After the bonus, the information window opens with its cache.
	/// </summary>
	private void _controlLoginBonus()
	{
		_loginBonus.control();
		if (_loginBonus.isEnd())
		{
			_loginBonus.release();
			_loginBonus = null;
			_cacheUse = InformationWindow.CACHE_USE.YES;
			_step(HomeMenuProcess._PHASE_INFORMAION);
		}
	}

	/// <summary>
	/// The profile flag is set before the window is shown, so this notice shows only while
	/// `m_isMailRegistered` is false. The window is driven by its callbacks, not by polling.
	/// </summary>
	private void _stepRegisterNotice()
	{
		ProfileSystem.m_profileUser.m_isMailRegistered = true;
		string message = MessageManager.getInstance().getMessage(2715);
		WindowYesNoWindowConfig windowYesNoWindowConfig = new WindowYesNoWindowConfig();
		windowYesNoWindowConfig.addTitle(2698);
		windowYesNoWindowConfig.addTexts(new string[]
		{
			message
		});
		windowYesNoWindowConfig.addClickedCallback(_onPressButtonInRegisterNoticeWindow);
		windowYesNoWindowConfig.addClosedCallback(_onClosedRegisterNoticeWindow);
		windowYesNoWindowConfig.addYesNoButton(2687, 5);
		_registerNoticeWindow = new WindowYesNoWindow(windowYesNoWindowConfig);
	}

	private void _controlRegisterNotice()
	{
	}

	private void _onClosedRegisterNoticeWindow(WindowYesNoWindow window)
	{
		_registerNoticeWindow.release();
		_registerNoticeWindow = null;
	}

	/// <summary>
	/// Yes opens the profile image setting; no goes straight to main.
	/// </summary>
	private void _onPressButtonInRegisterNoticeWindow(WindowYesNoWindow WindowBase)
	{
		if (_registerNoticeWindow.m_bWasYes)
		{
			_step(HomeMenuProcess._PHASE_IMAGE_SETTING);
		}
		else
		{
			_step(HomeMenuProcess._PHASE_MAIN);
		}
	}

	private void _stepFadeOut()
	{
		ProcessMain.getInstance().wipeOut((int)Config.DEFAULT_WIPE_FRAME);
	}

	/// <summary>
	/// Ends once the wipe covers the screen; `control` then returns false in phase 100.
	/// </summary>
	private void _controlFadeOut()
	{
		if (ProcessMain.getInstance().isWipeShow())
		{
			_step(HomeMenuProcess._PHASE_END);
		}
	}

	private void _stepEnd()
	{
	}

	/// <summary>
	/// Ignored while the shop is open, before the UI exists, or during a pickup. A successful
	/// pickup enters the monster-select phase, whatever the current phase is. It always returns
	/// false.
	/// </summary>
	protected bool _cbMouseDown(CEvent cevent)
	{
		MouseEvent mouseEvent = cevent as MouseEvent;
		if (_bShop)
		{
			return false;
		}
		if (_homeMenuMain == null || _homeMenuMain.isPickup())
		{
			return false;
		}
		bool flag = _homeMenuMain.startPickupMonster(new AsPoint(mouseEvent.stageX, mouseEvent.stageY));
		if (flag)
		{
			_step(HomeMenuProcess._PHASE_MONS_SELECT);
		}
		return false;
	}

	/// <summary>
	/// Moves only an active pickup to the pointer's stage position.
	/// </summary>
	protected bool _cbMouseMove(CEvent cevent)
	{
		MouseEvent mouseEvent = cevent as MouseEvent;
		if (_bShop)
		{
			return false;
		}
		if (_homeMenuMain == null || !_homeMenuMain.isPickup())
		{
			return false;
		}
		_homeMenuMain.movePickupMonster(new AsPoint(mouseEvent.stageX, mouseEvent.stageY));
		return false;
	}

	/// <summary>
	/// Drops an active pickup at the release point; `_controlMonsSelect` notices the end on the
	/// next frame.
	/// </summary>
	protected bool _cbMouseUp(CEvent cevent)
	{
		MouseEvent mouseEvent = cevent as MouseEvent;
		if (_bShop)
		{
			return false;
		}
		if (_homeMenuMain == null || !_homeMenuMain.isPickup())
		{
			return false;
		}
		_homeMenuMain.endPickupMonster(new AsPoint(mouseEvent.stageX, mouseEvent.stageY));
		return false;
	}

	private void _cbShopOpen(CEvent cevent)
	{
		_bShop = true;
	}

	private void _cbShopClose(CEvent cevent)
	{
		_bShop = false;
	}

	/// <summary>
	/// Installed on the status bar in `_controlInit`.
	/// </summary>
	private void _cbTeamOpen()
	{
		_step(HomeMenuProcess._PHASE_TEAM);
	}

	private void _cbCampaignInfoButton()
	{
		_step(HomeMenuProcess._PHASE_CAMPAIGN_INFORMATION);
	}

	private void _stepCampaignInfo()
	{
		_enableHomeMenuUi(false);
		_CampaignInfo = new CampaignInformation(base.m_Parent, _cbCloseCampaignInfo);
		_CampaignInfo.open();
	}

	private void _controlCampaignInfo()
	{
		_CampaignInfo.control();
	}

	/// <summary>
	/// Refreshes the campaign button badge after closing, then returns to the team-notice phase.
	/// </summary>
	private void _cbCloseCampaignInfo()
	{
		_CampaignInfo.release();
		_homeMenuMain.clearStatsu();
		_CampaignInfo = null;
		ProcessMain.getInstance().updateBadgeStatusBarCampaignInfoBtn();
		_step(HomeMenuProcess._PHASE_TEAM_NOTICE);
	}

	/// <summary>
	/// Repeats the home request to refresh mail, updates the unread count and then shows main.
	/// </summary>
	private void _stepMailUpdate()
	{
		NetMediator.getInstance().request(new NetTaskHome(_cbRecieveMail));
	}

	private void _cbRecieveMail(NetResult res)
	{
		_homeMenuMain.updateMailUnreadCount();
		_step(HomeMenuProcess._PHASE_MAIN);
	}

	/// <summary>
	/// Counts as tutorial while system switch 5 is on or an event with trigger 1900 still exists;
	/// the register notice is skipped in both cases.
	/// </summary>
	private bool _isTutorial()
	{
		return ProfileSystem.getInstance().isSystemSwitch(5) || EventScriptManager.getInstance().hasEventByTriggerId(1900u);
	}
}
