/*
 * Runs the area map's event-script callbacks and its modal sub-screens. The callbacks place, show,
 * move and animate extra icons and treasure boxes on the field, and fill a town shop list. A
 * callback that must wait calls EventScriptManager sleep, and a completion delegate later wakes
 * the script. Each _stepX method sets up a sub-screen, usually disabling UI and stopping _field.
 * Its _controlX partner polls that screen every frame, releases it and calls _step with the next
 * phase, often 8 or through _stepRestart. Exits set _nextProcess, which m_nextProcessId exposes,
 * before moving to phase 10.
 */
using System;
using System.Collections;
using pumpkin.events;
using pumpkin.geom;
using UnityEngine;
using Sprite = pumpkin.display.Sprite;

public partial class AreaMap : ProcessBase
{
	/// <summary>
	/// Signature for building an area icon from one Equest.
	/// </summary>
	private delegate AreaIconBase EquestCreateCallback(Equest quest);

	/// <summary>
	/// The process to switch to, as last written to _nextProcess by the exit paths below before
	/// phase 10.
	/// </summary>
	public override int m_nextProcessId => _nextProcess;

	/// <summary>
	/// A new 61-entry array of SWF and .akb paths is built on every read, so changing one copy
	/// never affects later reads.
	/// </summary>
	public static string[] m_aPreloadFileName => new string[61]
	{
		"Monster/Hitokuibako.swf",
		"Event/howToWindow.swf",
		"UserInterface/UI_GrandMenu.swf",
		"map/AreaMap/areaMapMenu.swf",
		"map/miniAreaMap/areamap_w01_green.swf",
		"map/AreaMap/w01_green.swf",
		"map/AreaMap/icon/ship_normal.swf",
		"map/AreaMap/areaMapBtn.swf",
		"map/AreaMap/areaMapEtcMask.swf",
		"map/miniAreaMap/w01_minimap.swf",
		"map/AreaMap/areaname_w01_green.swf",
		"UserInterface/CartIcon.swf",
		"Event/Chr/Hand.swf",
		"Event/Chr/Player.swf",
		"map/AreaMap/icon/village.swf",
		"map/AreaMap/icon/koya.swf",
		"map/AreaMap/icon/izumi.swf",
		"map/AreaMap/icon/map_camp.swf",
		"map/AreaMap/icon/church.swf",
		"map/AreaMap/icon/yasiki.swf",
		"map/AreaMap/icon/bridge_maruta.swf",
		"map/AreaMap/icon/taki_small.swf",
		"map/AreaMap/icon/bunkiten.swf",
		"map/AreaMap/icon/town_minato.swf",
		"map/AreaMap/icon/ido_kareta.swf",
		"map/AreaMap/icon/map_camp_kinoko.swf",
		"map/AreaMap/icon/town.swf",
		"map/AreaMap/icon/bridge_kareki.swf",
		"map/AreaMap/icon/toride_sensi.swf",
		"map/AreaMap/icon/siro_green.swf",
		"map/AreaMap/icon/map_camp_sea.swf",
		"map/AreaMap/icon/beach_sea.swf",
		"Carriage/carriage_base.swf",
		"Carriage/carriage_normal.swf",
		"Carriage/carriage_avatar.swf",
		"map/miniAreaMap/minimapBase.swf",
		"main/UI_QuestList.swf",
		"UserInterface/UI_SystemMenu.swf",
		"UserInterface/UI_Function.swf",
		"UserInterface/UI_CampaignInformation.swf",
		"boss/CaptionBossEncount.swf",
		"se/SE_CAMP_OPEN.akb",
		"se/SE_GRAB_END.akb",
		"se/SE_ITEM_GET.akb",
		"se/SE_OPEN_TREASURE.akb",
		"se/SE_RASTER_2.akb",
		"se/SE_RASTER_1.akb",
		"se/SE_SHIP.akb",
		"se/SE_GYARO_FLIGHT.akb",
		"se/SE_STARIS.akb",
		"se/SE_ROOT_OPEN.akb",
		"se/SE_WARP_IN.akb",
		"se/SE_WARP_OUT.akb",
		"se/SE_CHIMERAS_WING.akb",
		"se/SE_RESULT_MARK.akb",
		"se/SE_CARRIAGE.akb",
		"se/SE_EQUEST_INFO_OPEN.akb",
		"se/SE_EQUEST_INFO_CLOSE.akb",
		"se/SE_INFORMATION2.akb",
		"se/SE_MVP_NONE.akb",
		"se/SE_SWITCH_ON.akb"
	};

	/// <summary>
	/// Script params are [0] text, [1] number, [2] place id, and [3]/[4] x/y offsets. The place's
	/// base icon (type 0) anchors the new extra icon. The icon goes on the field and into
	/// _aEtcIcon, and the script sleeps until the icon's delegate calls _wakeUpScript.
	/// </summary>
	private EventScriptReturnObject _cbAreaMapSetExtraIcon(ArrayList aParam)
	{
		string text = (string)aParam[0];
		int num = AScomp.toInt(aParam[1]);
		int @int = AScomp.toInt(aParam[2]);
		float offsetX = AScomp.toFloat(aParam[3]);
		float offsetY = AScomp.toFloat(aParam[4]);
		PlaceSpec specFromId = PlaceSpec.getSpecFromId(@int);
		AreaIconBase areaIconAsIdType = _getAreaIconAsIdType(specFromId.baseId, 0);
		AreaIconExtra areaIconExtra = new AreaIconExtra(text, num, _priority, _field, areaIconAsIdType, offsetX, offsetY, delegate
		{
			_wakeUpScript();
		});
		_field.addIcon(areaIconExtra);
		_aEtcIcon.Add(areaIconExtra);
		EventScriptManager.getInstance().sleep();
		return null;
	}

	/// <summary>
	/// Looks the icon up by id with type 8 and shows or hides it. The script does not sleep, so it
	/// runs on at once.
	/// </summary>
	private EventScriptReturnObject _cbAreaMapDispExtraIcon(ArrayList aParam)
	{
		int @int = AScomp.toInt(aParam[0]);
		bool disp = Convert.ToBoolean(aParam[1]);
		AreaIconExtra areaIconExtra = _getAreaIconExtra(@int, 8);
		areaIconExtra.disp(disp);
		return null;
	}

	/// <summary>
	/// Params are [0] extra icon id, [1] place id whose base icon is the target, [2]/[3] x/y, and
	/// [4] a frame count for a 15-frame rate, which ASutil.Calc15FrameRateTo converts.
	/// </summary>
	private EventScriptReturnObject _cbAreaMapMoveExtraIcon(ArrayList aParam)
	{
		int @int = AScomp.toInt(aParam[0]);
		int int2 = AScomp.toInt(aParam[1]);
		float x = AScomp.toFloat(aParam[2]);
		float y = AScomp.toFloat(aParam[3]);
		int num = ASutil.Calc15FrameRateTo(AScomp.toInt(aParam[4]));
		PlaceSpec specFromId = PlaceSpec.getSpecFromId(int2);
		AreaIconBase areaIconAsIdType = _getAreaIconAsIdType(specFromId.baseId, 0);
		// Builds a separate Vector3 from the base icon's original point components.
		Vector3 toPostion = new Vector3(areaIconAsIdType.m_orgPoint.x, areaIconAsIdType.m_orgPoint.y, areaIconAsIdType.m_orgPoint.z);
		AreaIconExtra icon = _getAreaIconExtra(@int, 8);
		icon.move(toPostion, x, y, num, delegate
		{
			// The field recomputes the icon's base vector at its new place before the script
			// resumes.
			icon.m_baseVec = _field.calcIconPoint(icon);
			_wakeUpScript();
		});
		EventScriptManager.getInstance().sleep();
		return null;
	}

	private EventScriptReturnObject _cbAreaMapAnimeExtraIcon(ArrayList aParam)
	{
		int @int = AScomp.toInt(aParam[0]);
		string anime = (string)aParam[1];
		AreaIconExtra areaIconExtra = _getAreaIconExtra(@int, 8);
		areaIconExtra.anime(anime);
		return null;
	}

	/// <summary>
	/// Params are [0] id, [1] count, [2] place id, [3]/[4] offsets and [5] a number. A box is
	/// created only when the count is above zero, and tapping it calls _cbTreasureOpen.
	/// </summary>
	private EventScriptReturnObject _cbAreaMapSetTreasureBox(ArrayList aParam)
	{
		int @int = AScomp.toInt(aParam[0]);
		int int2 = AScomp.toInt(aParam[1]);
		int int3 = AScomp.toInt(aParam[2]);
		float offsetX = AScomp.toFloat(aParam[3]);
		float offsetY = AScomp.toFloat(aParam[4]);
		int num = AScomp.toInt(aParam[5]);
		if (int2 > 0)
		{
			PlaceSpec specFromId = PlaceSpec.getSpecFromId(int3);
			AreaIconBase areaIconAsIdType = _getAreaIconAsIdType(specFromId.baseId, 0);
			AreaIconTreasureBox areaIconTreasureBox = new AreaIconTreasureBox(@int, int2, _priority, _field, areaIconAsIdType, offsetX, offsetY, num, _cbTreasureOpen, delegate
			{
				_wakeUpScript();
			});
			_field.addIcon(areaIconTreasureBox);
			_aEtcIcon.Add(areaIconTreasureBox);
		}
		if (!ResourceManager.getInstance().isLoaded(""))
		{
			EventScriptManager.getInstance().sleep();
		}
		return null;
	}

	/// <summary>
	/// A tapped box disables all UI and plays SE 17. It then boots the event whose id is the hash
	/// turned into uint, and moves to phase 90.
	/// </summary>
	private void _cbTreasureOpen(int hash)
	{
		_enableAllUI(bEnable: false);
		AsSoundManager.getInstance().playSe(17, 1f, 2);
		EventScriptManager.getInstance().bootByEventId(AScomp.toUint(hash));
		_step(90);
	}

	/// <summary>
	/// Params are [0] box id and [1]/[2] the values that open passes on. Buttons are disabled and
	/// the script sleeps until _cbTreasureOpened's window is clicked. _scriptEndCall is then set to
	/// 5.
	/// </summary>
	private EventScriptReturnObject _cbAreaMapOpenTreasureBox(ArrayList aParam)
	{
		int @int = AScomp.toInt(aParam[0]);
		int num = AScomp.toInt(aParam[1]);
		int int2 = AScomp.toInt(aParam[2]);
		_enableButton(bEnable: false);
		AreaIconTreasureBox areaIconTreasureBox = _getAreaIconExtra(@int, 8) as AreaIconTreasureBox;
		areaIconTreasureBox.open(num, int2, _cbTreasureOpened);
		EventScriptManager.getInstance().sleep();
		_scriptEndCall = 5;
		return null;
	}

	/// <summary>
	/// Message 1427 is filled with the count and item name and shown full-width. The click wakes
	/// the script first, then marks the icon opened.
	/// </summary>
	private void _cbTreasureOpened(AreaIconTreasureBox icon, int itemId, int num)
	{
		string itemNameFromSpec = ProfileSystem.m_pItemDataManager.getItemNameFromSpec(ItemSpec.getSpecFromId(itemId));
		string message = Printf.printf(MessageManager.getInstance().getMessage(1427), num, itemNameFromSpec);
		_charWnd.open(ZnUtils.str2zenkaku(message), 745, 2, 0, isZenkaku: true);
		_charWnd.setClickCallback(delegate
		{
			EventScriptManager.getInstance().wakeup();
			icon.opended();
		});
	}

	private EventScriptReturnObject _cbAreaMapVisibleStatusBar(ArrayList aParam)
	{
		_areaMapUIMc.visible = AScomp.toBoolean(aParam[0]);
		return null;
	}

	/// <summary>
	/// Prefixes "map/AreaMap/" and sleeps only if the file is not yet loaded; its load callback
	/// wakes the script. _stepAreaNameCaption uses the stored path once.
	/// </summary>
	private EventScriptReturnObject _cbAreaMapChangeAreaCaption(ArrayList aParam)
	{
		_changeNameCaption = "map/AreaMap/" + aParam[0];
		if (!ResourceManager.getInstance().isLoaded(_changeNameCaption))
		{
			ResourceManager.getInstance().load(_changeNameCaption, delegate
			{
				EventScriptManager.getInstance().wakeup();
			});
			EventScriptManager.getInstance().sleep();
		}
		return null;
	}

	/// <summary>
	/// Params are [0] item id and [1]/[2] m_buy/m_buyMax. The item joins facility 1 of the
	/// camp-town icon at the user's base, filled through copy from the item manager's object.
	/// </summary>
	private EventScriptReturnObject _cbItemShopAddBuyItem(ArrayList aParam)
	{
		int @int = AScomp.toInt(aParam[0]);
		int int2 = AScomp.toInt(aParam[1]);
		int int3 = AScomp.toInt(aParam[2]);
		AreaCampTown areaCampTown = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCampTown;
		AreaCampFacilitiesProfile areaCampFacilitiesProfile = areaCampTown.m_profile.findFacilitiesProfile(1);
		ProfileItemData profileItemData = new ProfileItemData();
		profileItemData.copy(ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(ItemSpec.getSpecFromId(@int)));
		profileItemData.m_buy = int2;
		profileItemData.m_buyMax = int3;
		areaCampFacilitiesProfile.addItem(profileItemData);
		return null;
	}

	private EventScriptReturnObject _cbItemShopDelBuyItem(ArrayList aParam)
	{
		int @int = AScomp.toInt(aParam[0]);
		AreaCampTown areaCampTown = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCampTown;
		AreaCampFacilitiesProfile areaCampFacilitiesProfile = areaCampTown.m_profile.findFacilitiesProfile(1);
		areaCampFacilitiesProfile.delItem(@int);
		return null;
	}

	/// <summary>
	/// The script sleeps before the shop SWF load starts. The load callback replaces any earlier
	/// ItemMenuPrice with a new one over facility 1's items, shows list 1 and wakes the script.
	/// </summary>
	private EventScriptReturnObject _cbItemShopListShow(ArrayList aParam)
	{
		AreaCampTown areaCampTown = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCampTown;
		AreaCampFacilitiesProfile fac = areaCampTown.m_profile.findFacilitiesProfile(1);
		EventScriptManager.getInstance().sleep();
		ResourceManager.getInstance().load(ItemShopMenu.getFileName, delegate
		{
			if (_itemMenuPrice != null)
			{
				_itemMenuPrice.release();
			}
			_itemMenuPrice = new ItemMenuPrice(ProcessMain.getInstance().getPriority(4), ProcessMain.getInstance().getPriority(5), fac.m_aItem, null, null);
			_itemMenuPrice.dispItemList(1);
			EventScriptManager.getInstance().wakeup();
		});
		return null;
	}

	/// <summary>
	/// Removes and releases the shop list, then clears the field so the next show builds a new one.
	/// </summary>
	private EventScriptReturnObject _cbItemShopListClose(ArrayList aParam)
	{
		_itemMenuPrice.removeItemList();
		if (_itemMenuPrice != null)
		{
			_itemMenuPrice.release();
		}
		_itemMenuPrice = null;
		return null;
	}

	/// <summary>
	/// After a wing move, stops the field and re-enters the in-event start; otherwise goes to phase
	/// 8. The flag is cleared either way.
	/// </summary>
	private void _stepRestart()
	{
		if (_bWingMove)
		{
			_field.stop();
			_startInEvent();
		}
		else
		{
			_step(8);
		}
		_bWingMove = false;
	}

	/// <summary>
	/// Tries to start event 223, whose condition holds once the user's current place is no longer
	/// an enabled area. If it starts, the map moves to phase 90 and returns true.
	/// </summary>
	private bool _checkEndTimeArea()
	{
		if (EventScriptManager.getInstance().checkStart(null, 223, (uint eventId, ArrayList aParam) => !ProfileSystem.m_profileUser.isEnableArea(ProfileSystem.m_profileUser.m_placeSpec)))
		{
			_step(90);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Always returns false.
	/// </summary>
	public bool isExit()
	{
		return false;
	}

	private void _stepLoginBonus()
	{
		_field.stop();
		_loginBonus = new LoginBonus(this);
	}

	/// <summary>
	/// Polled every frame; once the bonus ends it is released and the map moves to phase 150.
	/// </summary>
	private void _controlLoginBonus()
	{
		_loginBonus.control();
		if (_loginBonus.isEnd())
		{
			_loginBonus.release();
			_loginBonus = null;
			_step(150);
		}
	}

	/// <summary>
	/// Does nothing when no login bonus is open.
	/// </summary>
	private void _releaseLoginBonus()
	{
		if (_loginBonus != null)
		{
			_loginBonus.release();
			_loginBonus = null;
		}
	}

	public void _stepInformation()
	{
		_information = new InformationWindow(this, InformationWindow.CACHE_USE.YES);
		_information.open();
	}

	/// <summary>
	/// Polled every frame; when the window ends it is released and the map returns to phase 8.
	/// </summary>
	public void _controlInformation()
	{
		_information.control();
		if (_information.isEnd)
		{
			_information.release();
			_information = null;
			_step(8);
		}
	}

	private void _releaseInformation()
	{
		if (_information != null)
		{
			_information.release();
			_information = null;
		}
	}

	/// <summary>
	/// Gets the finished quest ids not yet handled and records them so they are not handled twice.
	/// It releases their quest icons, then starts the result task. The inner loop runs backwards
	/// because removing index num from _aIcon leaves the lower, unvisited indexes in place.
	/// </summary>
	private void _stepEQuestResult()
	{
		ArrayList finishEquest = _getFinishEquest();
		_aEQuestFinish.AddRange(finishEquest);
		for (int i = 0; i < finishEquest.Count; i++)
		{
			int @int = AScomp.toInt(finishEquest[i]);
			for (int num = _aIcon.Count - 1; num >= 0; num--)
			{
				AreaIconBase areaIconBase = _aIcon[num] as AreaIconBase;
				if (areaIconBase is AreaIconQuestBase)
				{
					AreaIconQuestBase areaIconQuestBase = areaIconBase as AreaIconQuestBase;
					if (areaIconQuestBase.m_quest.m_id == @int)
					{
						_aIcon.Remove(areaIconBase);
						_aEquestHuntInfo.Remove(areaIconQuestBase);
						_aEquestMoveInfo.Remove(areaIconQuestBase);
						areaIconBase.release();
					}
				}
			}
		}
		_questFinishTask = new QuestFinishTask(this);
		_questFinishTask.run();
		_field.stop();
	}

	/// <summary>
	/// When the task is done, it is released and EquestManager's clear flag is reset before phase
	/// 8.
	/// </summary>
	private void _controlEQuestResult()
	{
		if (_questFinishTask != null)
		{
			_questFinishTask.control();
			if (_questFinishTask.isDone())
			{
				_questFinishTask.release();
				_questFinishTask = null;
				EquestManager.getInstance().resetClearFlag();
				_step(8);
			}
		}
	}

	private bool _checkFinishEquest()
	{
		return _getFinishEquest().Count != 0;
	}

	/// <summary>
	/// Returns ids, not Equest objects, of finished quests missing from _aEQuestFinish. Example:
	/// finished 3 and 5 with 3 recorded gives [5].
	/// </summary>
	private ArrayList _getFinishEquest()
	{
		ArrayList finishedEquestAry = EquestManager.getInstance().getFinishedEquestAry();
		ArrayList arrayList = new ArrayList();
		foreach (Equest item in finishedEquestAry)
		{
			if (AScomp.indexOf(_aEQuestFinish, item.m_id) == -1)
			{
				arrayList.Add(item.m_id);
			}
		}
		return arrayList;
	}

	private void _stepNewTitle()
	{
		_enableAllUI(bEnable: false);
		PlayerProfileManager.getInstance().openNewTitle(this);
	}

	private void _controlNewTitle()
	{
		if (PlayerProfileManager.getInstance().newTitleEnd())
		{
			_step(8);
		}
	}

	/// <summary>
	/// The list goes on the PRIO_EVENT_LIST layer; its close delegate resets mapInMode to 0.
	/// </summary>
	private void _stepEventList()
	{
		Sprite priorityMc = _priority.getPriorityMc(PriorityAreaMap.PRIO_EVENT_LIST);
		_paradeEventList = new ParadeEventListView(priorityMc, delegate
		{
			mapInMode = 0;
		});
		_paradeEventList.m_bSuccesClose = false;
		_enableAllUI(bEnable: false);
		_field.stop();
	}

	/// <summary>
	/// Cancel releases the list and restarts. Otherwise exitCommand picks _nextProcess: 1 gives 56
	/// for parade type 1 and 57 for others, with 100 set as that battle's next process and the BGM
	/// fade-out turned off. 2, 3, 4 and 5 give 24, 21, 11 and 58, and any other value keeps the
	/// earlier _nextProcess. All of these then move to phase 10.
	/// </summary>
	private void _controlEventList()
	{
		_paradeEventList.control();
		if (_paradeEventList.isEnd())
		{
			bool bCancel = _paradeEventList.m_bCancel;
			int exitCommand = _paradeEventList.m_exitCommand;
			if (bCancel)
			{
				_releaseEventParadeList();
				_stepRestart();
			}
			else
			{
				if (exitCommand == 1)
				{
					ProfileEventBriefing profileEventBriefing = ProfileSystem.m_profileUser.m_briefing as ProfileEventBriefing;
					if (profileEventBriefing.m_paradeType == 1)
					{
						_nextProcess = 56;
						EventListBossBattle.setNextProcessId(100);
					}
					else
					{
						_nextProcess = 57;
						EventListNormalBattle.setNextProcessId(100);
					}
					_bExitFadeOutBGM = false;
				}
				if (exitCommand == 4)
				{
					_nextProcess = 11;
				}
				if (exitCommand == 2)
				{
					_nextProcess = 24;
				}
				if (exitCommand == 3)
				{
					_nextProcess = 21;
				}
				if (exitCommand == 5)
				{
					_nextProcess = 58;
				}
				_step(10);
			}
		}
	}

	private void _releaseEventParadeList()
	{
		if (_paradeEventList != null)
		{
			_paradeEventList.release();
			_paradeEventList = null;
		}
	}

	/// <summary>
	/// In the tutorial both buttons stay disabled whatever the system menu flag says.
	/// </summary>
	private void switchJumpButtonAndEventButton(bool bSystemMenuEnable, bool bTutorial)
	{
		if (bTutorial)
		{
			_jumpBtn.enable(false);
			_eventBtn.enable(false);
		}
		else
		{
			_jumpBtn.enable(bSystemMenuEnable);
			_eventBtn.enable(bSystemMenuEnable);
		}
	}

	/// <summary>
	/// Toggles field icons, the grand menu and the jump/event buttons. With system switch 5 on, the
	/// jump/event buttons are hidden and disabled. The status-bar profile, team and campaign
	/// buttons stay off too: enabling with switch 5 on still passes false.
	/// </summary>
	private void _enableButton(bool bEnable)
	{
		bool flag = bEnable;
		_enableFieldIcon(flag);
		_bSystemMenuEnable = bEnable;
		ProcessMain.getInstance().m_grandmenu.enable(bEnable);
		bool flag2 = ProfileSystem.getInstance().isSystemSwitch(5);
		switchJumpButtonAndEventButton(_bSystemMenuEnable, flag2);
		if (flag2)
		{
			_jumpBtn.visible(false);
			_eventBtn.visible(false);
		}
		ProcessMain.getInstance().enableStatusBarProfile(bEnable && !flag2);
		ProcessMain.getInstance().enableStatusBarTeamButton(bEnable && !flag2);
		ProcessMain.getInstance().enableStatusBarCampaignInfoBtn(bEnable && !flag2);
	}

	/// <summary>
	/// Every _aEtcIcon entry whose m_iconType is not 5 is cast to AreaIconExtra, so those entries
	/// must be that type. All entries are then enabled or disabled.
	/// </summary>
	private void _enableFieldIcon(bool bEnable)
	{
		foreach (AreaIconBase item in _aIcon)
		{
			item.enable(bEnable);
		}
		_areaMenuUIMc.visible = bEnable;
		_iconButtonInfoEnable(bEnable);
		foreach (AreaIconBase item2 in _aEtcIcon)
		{
			if (item2.m_iconType != 5)
			{
				((AreaIconExtra)item2).btnEnable(bEnable);
			}
		}
		foreach (AreaIconBase item3 in _aEtcIcon)
		{
			item3.enable(bEnable);
		}
	}

	/// <summary>
	/// Disabling also stops the field; enabling does not restart it.
	/// </summary>
	private void _enableAllUI(bool bEnable)
	{
		if (!bEnable)
		{
			_field.stop();
		}
		_enableButton(bEnable);
		_visibleSystemMenu(bEnable);
	}

	/// <summary>
	/// With no carriage-party monster, the requested process is replaced by 6. Phase 10 follows
	/// either way.
	/// </summary>
	private void _setQuestMode(int nextProcess)
	{
		int num = 0;
		foreach (ProfileMonster item in ProfileSystem.m_profileUser.m_aMonsterList)
		{
			if (item.m_bCarriageParty)
			{
				num++;
			}
		}
		if (num > 0)
		{
			_nextProcess = nextProcess;
		}
		else
		{
			_nextProcess = 6;
		}
		_step(10);
	}

	/// <summary>
	/// Returns the first icon matching both id and type, or null.
	/// </summary>
	private AreaIconBase _getAreaIconAsIdType(int id, int type)
	{
		foreach (AreaIconBase item in _aIcon)
		{
			if (item.m_id == id && item.m_iconType == type)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Depth-first search toward the user's base camp. num counts depth and cutNum bounds it,
	/// falling to each path found so deeper branches are cut off. The result is [camp reached just
	/// before the base, depth], the shallowest of the children, or [-1,0]. Neighbours equal to id,
	/// the caller, are skipped, and so are camps first seen at a smaller depth. Example: A to B to
	/// base C with cutNum 5 gives depths 1, 2 and 3, so the result is [B,3].
	/// </summary>
	private ArrayList _getAdjacentBaseSub(AreaCampProfile camp, int id, int num, int cutNum = -1)
	{
		num++;
		if (camp.m_id == ProfileSystem.m_profileUser.m_baseId)
		{
			return new ArrayList
			{
				id,
				num
			};
		}
		_aAdjacentCheck.Add(new ArrayList
		{
			camp.m_id,
			num
		});
		// With cutNum 0 or -1, any camp that is not the base stops here at depth 1.
		if (num >= cutNum)
		{
			return new ArrayList
			{
				-1,
				0
			};
		}
		ArrayList arrayList = new ArrayList();
		ArrayList arrayList2 = new ArrayList();
		foreach (AreaCampConnectProfile item in camp.m_aConnect)
		{
			if (item.m_id != id)
			{
				bool flag = false;
				foreach (ArrayList item2 in _aAdjacentCheck)
				{
					if (AScomp.toInt(item2[0]) == item.m_id)
					{
						if (AScomp.toInt(item2[1]) < num)
						{
							flag = true;
						}
						break;
					}
				}
				if (!flag)
				{
					arrayList2 = _getAdjacentBaseSub(_getCampProfile(item.m_id), camp.m_id, num, cutNum);
					if (AScomp.toInt(arrayList2[0]) != -1)
					{
						arrayList.Add(arrayList2);
						cutNum = AScomp.toInt(arrayList2[1]);
					}
				}
			}
		}
		arrayList2 = new ArrayList
		{
			-1,
			0
		};
		if (arrayList.Count > 0)
		{
			arrayList2 = (ArrayList)arrayList[0];
			foreach (ArrayList item3 in arrayList)
			{
				if (AScomp.toInt(arrayList2[1]) > AScomp.toInt(item3[1]))
				{
					arrayList2 = item3;
				}
			}
		}
		return arrayList2;
	}

	/// <summary>
	/// Clears the visited list for each search and returns only the camp id, or -1 when no path
	/// fits within cutNum.
	/// </summary>
	private int _getAdjacentBase(AreaCampProfile camp, int id, int cutNum = 0)
	{
		_aAdjacentCheck = new ArrayList();
		return AScomp.toInt(_getAdjacentBaseSub(camp, id, 0, cutNum)[0]);
	}

	private AreaCampProfile _getCampProfile(int id)
	{
		foreach (AreaCampProfile item in _areaProfile.m_aCamp)
		{
			if (item.m_id == id)
			{
				return item;
			}
		}
		return null;
	}

	private AreaCampConnectProfile _getConnectProfile(int id, ArrayList aConnect)
	{
		foreach (AreaCampConnectProfile item in aConnect)
		{
			if (item.m_id == id)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// The jump/event buttons are updated only when the combined flag differs from the last one.
	/// They stay hidden while system switch 5 is on.
	/// </summary>
	private void _visibleSystemMenu(bool bVisible)
	{
		bool flag = bVisible && _bSystemMenuEventEnable;
		bool flag2 = ProfileSystem.getInstance().isSystemSwitch(5);
		if (_bSystemMenuVisible != flag)
		{
			_jumpBtn.visible(flag && !flag2);
			_eventBtn.visible(flag && !flag2);
		}
		_bSystemMenuVisible = flag;
	}

	/// <summary>
	/// Showing the carriage replays its "_start" label on the "base" child. The monster icons
	/// always follow its visibility.
	/// </summary>
	private void _visibleCarriage(bool bVisible)
	{
		_carriageIconMc.visible = bVisible;
		if (bVisible)
		{
			ZnUtils.playLabel(_carriageIconMc.getChildByName("base"), "_start");
		}
		_visibleMonsterIcon(bVisible);
	}

	private void _visibleMonsterIcon(bool bVisible)
	{
		foreach (MonsterIconProf item in _aMonsterIcon)
		{
			item.m_bVisible = bVisible;
		}
	}

	/// <summary>
	/// Each frame, after every icon's control, dead carriage-party monsters are lined up behind the
	/// carriage in global space. Others are detached from their parent. A scaleX of 0 or more
	/// starts at the left edge and steps left; a mirrored carriage starts at the right edge and
	/// steps right. Example: left 200 and a 40-wide icon leave the next anchor at 160.
	/// </summary>
	private void _controlMonster()
	{
		if (_aMonsterIcon == null)
		{
			return;
		}
		foreach (MonsterIconProf item3 in _aMonsterIcon)
		{
			item3.control();
		}
		if (_carriageIcon == null || _aMonsterIcon.Count <= 0 || !_carriageIcon.m_bStage)
		{
			return;
		}
		Rectangle globalRect = _carriageIcon.m_globalRect;
		float num = ((_carriageIconMc.scaleX >= 0f) ? 1 : (-1));
		AsPoint asPoint = new AsPoint();
		asPoint.x = ((_carriageIconMc.scaleX >= 0f) ? globalRect.left : globalRect.right);
		asPoint.y = _carriageIcon.m_posY;
		foreach (MonsterIconProf item4 in _aMonsterIcon)
		{
			if (item4.m_profMons.m_bDead && item4.m_profMons.m_bCarriageParty)
			{
				item4.m_iconSize = 96f;
				AsPoint asPoint2 = new AsPoint(asPoint.x, asPoint.y);
				asPoint2 = new AsPoint(_carriageIconMc.globalToLocal(asPoint2.v));
				// Shifts each icon 24 px further back within the carriage's local space and pins y
				// to 0.
				asPoint2.x -= num * 24f;
				asPoint2.y = 0f;
				item4.m_pos = asPoint2.clone();
				_carriageIconMc.addChild(item4.getMc());
				Rectangle bounds = item4.getMc().getBounds(stage);
				asPoint.x -= num * bounds.width;
			}
			else if (item4.getMc().parent != null)
			{
				item4.getMc().parent.removeChild(item4.getMc());
			}
		}
	}

	/// <summary>
	/// Tries to start event 231 when its aParam[0] is -1 or the user's place is in that area. If it
	/// starts, the map waits in phase 90 and the supplied callback later moves it to 231; otherwise
	/// it goes to 231 now.
	/// </summary>
	private void _stepAreaNameBefore()
	{
		if (EventScriptManager.getInstance().checkStart(delegate(int result)
		{
			_step(231);
		}, 231, delegate(uint eventId, ArrayList aParam)
		{
			if (AScomp.toInt(aParam[0]) == -1)
			{
				return true;
			}
			PlaceSpec specFromId = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
			return ProfileSystem.m_profileUser.m_placeSpec.isArea(specFromId);
		}))
		{
			_step(90);
		}
		else
		{
			_step(231);
		}
	}

	/// <summary>
	/// Nothing to poll; _stepAreaNameBefore or its event callback moves the phase on.
	/// </summary>
	private void _controlAreaNameBefore()
	{
	}

	/// <summary>
	/// When diffWorldArea reports no change, the caption is skipped and the map goes to phase 5. A
	/// script-set image overrides the area's own image and is cleared, so it applies to one caption
	/// only.
	/// </summary>
	private void _stepAreaNameCaption()
	{
		if (!AreaNameCaption.diffWorldArea(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId))
		{
			_step(5);
			return;
		}
		string imageName = ((_areaProfile.m_captionImage == string.Empty) ? string.Empty : ("map/AreaMap/" + _areaProfile.m_captionImage));
		if (_changeNameCaption != string.Empty)
		{
			imageName = _changeNameCaption;
		}
		_changeNameCaption = string.Empty;
		_areaNameCaption = new AreaNameCaption(imageName);
		_priority.getPriorityMc(PriorityAreaMap.PRIO_SYSTEM_MENU).addChild(_areaNameCaption);
		_areaNameCaption.start();
	}

	/// <summary>
	/// Once Control returns false, the caption is released and detached, and the map moves to phase
	/// 5.
	/// </summary>
	private void _controlAreaNameCaption()
	{
		if (!_areaNameCaption.Control())
		{
			_areaNameCaption.Release();
			if (_areaNameCaption.parent != null)
			{
				_areaNameCaption.parent.removeChild(_areaNameCaption);
			}
			_areaNameCaption = null;
			_step(5);
		}
	}

	private void _cbTeamButton()
	{
		_enableAllUI(bEnable: false);
		_nextProcess = 60;
		_step(10);
	}

	private void _stepTeamNotice()
	{
		_teamNotice = new TeamNoticeWindow(_priority.getPriorityMc(PriorityAreaMap.PRIO_SYSTEM_MENU));
	}

	/// <summary>
	/// Polled every frame; m_bEnd releases the notice and returns to phase 8.
	/// </summary>
	private void _controlTeamNotice()
	{
		_teamNotice.control();
		if (_teamNotice.m_bEnd)
		{
			_teamNotice.release();
			_teamNotice = null;
			_step(8);
		}
	}

	private void _stepAchievement()
	{
		SocialWrapper.getInstance().ReportAchievementList(PlayerProfileManager.getInstance().m_aNewAchievement, _cbAchievement);
	}

	private void _controlAchievement()
	{
	}

	/// <summary>
	/// The pending list is replaced by the achievements the wrapper reports as failed.
	/// </summary>
	private void _cbAchievement()
	{
		PlayerProfileManager.getInstance().m_aNewAchievement = SocialWrapper.getInstance().m_aErrorAchievements;
		_step(8);
	}

	/// <summary>
	/// Phase 500 holds with UI disabled until _cbShopClose fires.
	/// </summary>
	private void _stepShop()
	{
		_enableAllUI(bEnable: false);
		_field.stop();
	}

	private void _controlShop()
	{
	}

	/// <summary>
	/// Acts only in phase 9 and in phase 500 below, so shop events in any other phase are ignored.
	/// </summary>
	private void _cbShopOpen(CEvent cevent)
	{
		if (_phase == 9)
		{
			_step(500);
		}
	}

	private void _cbShopClose(CEvent cevent)
	{
		if (_phase == 500)
		{
			_stepRestart();
		}
	}

	private void _stepBackHome()
	{
		_enableAllUI(bEnable: false);
		_field.stop();
		WindowYesNoWindowConfig windowYesNoWindowConfig = new WindowYesNoWindowConfig();
		windowYesNoWindowConfig.addYesNoButton(1, 2);
		windowYesNoWindowConfig.addTexts(2127);
		_backhomeWindow = new WindowYesNoWindow(windowYesNoWindowConfig);
	}

	/// <summary>
	/// Yes goes to process 100 through phase 10; no restarts the map.
	/// </summary>
	private void _controlBackHome()
	{
		if (_backhomeWindow.m_bClosed)
		{
			bool mBWasYes = _backhomeWindow.m_bWasYes;
			_backhomeWindow.release();
			_backhomeWindow = null;
			if (mBWasYes)
			{
				_nextProcess = 100;
				_step(10);
			}
			else
			{
				_stepRestart();
			}
		}
	}

	private void _stepImageSetting()
	{
		_enableAllUI(bEnable: false);
		_field.stop();
		ProcessMain.getInstance().openStatusBarProfile();
	}

	/// <summary>
	/// Restarts the map once the status-bar profile screen closes.
	/// </summary>
	private void _controlImageSetting()
	{
		if (ProcessMain.getInstance().isStatusBarProfileClosed())
		{
			_stepRestart();
		}
	}

	private void _cbCampaignInfoButton()
	{
		_step(110);
	}

	private void _stepCampaignInfo()
	{
		_enableAllUI(bEnable: false);
		_field.stop();
		_CampaignInfo = new CampaignInformation(m_Parent, _cbCloseCampaignInfo);
		_CampaignInfo.open();
	}

	/// <summary>
	/// Only forwards control; closing comes through _cbCloseCampaignInfo.
	/// </summary>
	private void _controlCampaignInfo()
	{
		_CampaignInfo.control();
	}

	/// <summary>
	/// Refreshes the campaign button badge after closing, then returns to phase 8.
	/// </summary>
	private void _cbCloseCampaignInfo()
	{
		_CampaignInfo.release();
		_CampaignInfo = null;
		ProcessMain.getInstance().updateBadgeStatusBarCampaignInfoBtn();
		_step(8);
	}
}
