/*
 * Builds, updates and releases the icons, carriage, boss markers, quest markers and system-menu
 * buttons on the area map, and runs the fade-in and carriage-arrival animations. Most methods find
 * the player's current camp through _getAreaIconAsIdType(m_baseId, 0), so camp icons must exist in
 * _aIcon before the carriage, boss or fade-in code runs. Clicks reach _cbClickIcon,
 * _cbBossClickIcon or a button callback, which set _selectIcon or profile fields and then move the
 * phase machine with _step or a focus helper. The shared counter _count drives both the fade-in
 * delay and the carriage slide, and each create method has a matching release method.
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.ui.interfaces;

public partial class AreaMap : ProcessBase {

	/// <summary>
	/// Tries three startup script checks in order and enters PHASE_EVENT_SCRIPT on the first that
	/// starts; only when none starts are script data changes applied and the normal start run. Each
	/// predicate records the event id in _aInitEventId, so one event id can start at most once.
	/// </summary>
	void _controlInitScript() {
		if (EventScriptManager.getInstance().checkStart(null, 201, delegate(uint eventId, ArrayList aParam) {
			    PlaceSpec wkPlace;
			    wkPlace = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
			    // The id is recorded before the world and area comparison, so an event that fails
			    // that comparison once is not offered again.
			    if (_aInitEventId.IndexOf(eventId) == -1) {
				    _aInitEventId.Add(eventId);
				    return wkPlace.world == ProfileSystem.m_profileUser.m_worldId && wkPlace.area == ProfileSystem.m_profileUser.m_areaId;
			    }
			    return false;
		    })) {
			_step(PHASE_EVENT_SCRIPT, true);
		} else if (EventScriptManager.getInstance().checkStart(null, 200, delegate(uint eventId, ArrayList aParam) {
			   PlaceSpec wkPlace;
			   wkPlace = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
			   bool bEventStart;
			   // The event starts either for an exact place match or when the first parameter
			   // equals the unsigned value of -1.
			   bEventStart = (wkPlace.isEqual(ProfileSystem.m_profileUser.m_placeSpec) || AScomp.toUint(aParam[0]) == AScomp.toUint(-1));
			   if (bEventStart && _aInitEventId.IndexOf(eventId) == -1) {
				   _aInitEventId.Add(eventId);
				   return true;
			   }
			   return false;
		    })) {
			_step(PHASE_EVENT_SCRIPT, true);
		} else if (EventScriptManager.getInstance().checkStart(null, PROCESS_ID_DEBUG_MENU, delegate(uint eventId, ArrayList aParam) {
			   if (_aInitEventId.IndexOf(eventId) == -1) {
				   _aInitEventId.Add(eventId);
				   return true;
			   }
			   return false;
		    })) {
			_step(PHASE_EVENT_SCRIPT, true);
		} else {
			_changeDataFromScript();
			_initialStart();
		}
	}

	/// <summary>
	/// Lets each camp icon apply scenario changes, then re-parents the carriage icon onto the
	/// current camp's icon when the player did not arrive by wing move.
	/// </summary>
	void _changeDataFromScript() {
		// シナリオ用差し替え処理
		foreach (AreaIconBase icon in _aIcon) {
			// 拠点のみなのでキャスト成功が保証されている.
			if (icon.m_iconType == 0) {
				// Icons of type 0 are camps, so this cast does not return null.
				AreaCamp wkIcon = icon as AreaCamp;
				wkIcon.changeDataFromScript();
				if (wkIcon.m_profile.m_id == ProfileSystem.m_profileUser.m_placeSpec.baseId && ProfileSystem.getInstance().m_bWingMoveIn == false) {
					// パーティアイコンを付け直す
					MovieClip mc = wkIcon.getIconMc();
					(mc.getChildByName("CarriageNull") as DisplayObjectContainer).addChild(_carriageIconMc);
				}
			}
		}
	}

	/// <summary>
	/// 前回の場所を現在の開始地点としてフィールドのステータスを更新
	/// </summary>
	void _changedAreaProfile() {
		// 開始位置更新
		_areaProfile.m_movePrev = ProfileSystem.m_profileUser.m_baseId;
		// 現在地開放
		AreaCampProfile profile = _getCampProfile(ProfileSystem.m_profileUser.m_baseId);
		// The camp the player stands on is set to condition 2.
		profile.m_condition = 2;

		// 発見している拠点で到着なら未発見に戻す
		foreach (AreaCampProfile camp in _areaProfile.m_aCamp) {
			// Bit 4 marks a newly found camp. Clearing it keeps the low two bits, and a result of
			// 0 becomes 1: condition 6 becomes 2, while condition 4 becomes 0 and then 1.
			if ((camp.m_condition & 4) != 0) {
				camp.m_condition &= 3; // 発見フラグを下ろす
				if (camp.m_condition == 0) {
					camp.m_condition = 1;
				}
			}
			foreach (AreaCampConnectProfile connect in camp.m_aConnect) {
				if ((connect.m_condition & 4) != 0) {
					// Connections with bit 4 set are reset to 1 as a whole, not masked like camps
					// and dungeons.
					connect.m_condition = 1;
				}
			}
		}
		foreach (AreaDungeonProfile dungeon in _areaProfile.m_aDungeon) {
			if ((dungeon.m_condition & 4) != 0) {
				dungeon.m_condition &= 3; // 発見フラグを下ろす
				if (dungeon.m_condition == 0) {
					dungeon.m_condition = 1;
				}
			}
		}

		// Marks the profile as no longer in its initial state once the arrival changes above are
		// applied.
		_areaProfile.m_bInit = false;
	}

	/// <summary>
	/// Rebuilds route arrows on every camp icon. Every arrow is cleared in a first pass before any
	/// camp is updated, so no arrow from the previous state survives into the update pass. The
	/// current camp's m_nullName is passed to each update.
	/// </summary>
	void _updateCampArrowButton() {
		// Requires that a camp icon exists for the current base id; a missing icon would make
		// m_nullName below throw.
		AreaCamp campCrrent = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		ArrayList aCurrentCamp = new ArrayList();
		foreach (AreaIconBase wkIcon in _aIcon) {
			if (wkIcon.m_iconType == 0) {
				aCurrentCamp.Add(wkIcon);
			}
		}

		foreach (AreaCampProfile wkCamp in _areaProfile.m_aCamp) {
			AreaCamp wkIcon = _getAreaIconAsIdType(wkCamp.m_id, 0) as AreaCamp;
			wkIcon.clearArrow();
		}

		foreach (AreaCampProfile wkCamp in _areaProfile.m_aCamp) {
			AreaCamp wkIcon = _getAreaIconAsIdType(wkCamp.m_id, 0) as AreaCamp;
			wkIcon.update(wkCamp, _aRegistFileName, aCurrentCamp, _areaProfile.m_aMove, campCrrent.m_nullName);
		}
	}

	/// <summary>
	/// Creates one camp icon per camp profile, choosing the icon class from m_type (1 town, 2 plain
	/// camp, 3 in-field, 4 door, 5 goto), and appends each to _aIcon.
	/// </summary>
	void _createCampIcon() {
		foreach (AreaCampProfile wkCamp in _areaProfile.m_aCamp) {
			AreaCamp wkIcon = null;
			switch (wkCamp.m_type) {
			case 1:
				wkIcon = new AreaCampTown(_areaProfile, wkCamp, _priority, _cbClickIcon, _aRegistFileName);
				break;
			case 3:
				wkIcon = new AreaCampInField(_areaProfile, wkCamp, _priority, _cbClickIcon, _aRegistFileName);
				break;
			case 4:
				wkIcon = new AreaCampDoor(_areaProfile, wkCamp, _priority, _cbClickIcon, _aRegistFileName);
				break;
			case 2:
				wkIcon = new AreaCamp(_areaProfile, wkCamp, _priority, _cbClickIcon, _aRegistFileName);
				break;
			case 5:
				wkIcon = new AreaCampGoto(_areaProfile, wkCamp, _priority, _cbClickIcon, _aRegistFileName);
				break;
			}
			_aIcon.Add(wkIcon);
		}
	}

	/// <summary>
	/// Initial setup counterpart of _updateCampArrowButton. Each camp icon is updated from its own
	/// stored profile, and arrows are not cleared first.
	/// </summary>
	void _setupCampIcon() {
		AreaCamp campCrrent = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		ArrayList aCurrentCamp = new ArrayList();
		foreach (AreaIconBase wkIcon in _aIcon) {
			if (wkIcon.m_iconType == 0) {
				aCurrentCamp.Add(wkIcon);
			}
		}

		foreach (AreaCamp wkIcon in aCurrentCamp) {
			wkIcon.update(wkIcon.m_profile, _aRegistFileName, aCurrentCamp, _areaProfile.m_aMove, campCrrent.m_nullName);
		}
	}
	
	/// <summary>
	/// Releases every ordinary and extra icon and then empties both lists; either list may be null
	/// and is then skipped.
	/// </summary>
	void _releaseIcon() {
		if (_aIcon != null) {
			foreach (AreaIconBase wkIcon in _aIcon) {
				wkIcon.release();
			}
			AScomp.splice(_aIcon, 0, -1);
		}
		if (_aEtcIcon != null) {
			foreach (AreaIconBase wkIcon in _aEtcIcon) {
				wkIcon.release();
			}
			AScomp.splice(_aEtcIcon, 0, -1);
		}
	}

	void _createEtcAreaIcon() {
	}

	/// <summary>
	/// Runs the clicked symbol's command only while the field accepts clicks; the return value
	/// tells the caller whether the click was handled.
	/// </summary>
	bool _cbClickIcon(AreaIconBase iconbase, object data) {
		AreaSymbol symbol = iconbase as AreaSymbol;
		if (_field.isEnableClick() == true) {
			_runCommand(symbol, data);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Looks for a connection of the current camp on the boss's route. A match stores the connected
	/// camp as the destination and moves there toward the briefing. Without a match the boss info
	/// phase is shown. The method returns true in both cases.
	/// </summary>
	bool _cbBossClickIcon(AreaIconBase iconbase, object param) {
		_selectIcon = iconbase;
		AreaIconBoss iconBoss = iconbase as AreaIconBoss;

		// 一致する拠点を取得
		AreaCamp crrentCamp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		foreach (AreaCampConnectProfile connect in crrentCamp.m_profile.m_aConnect) {
			if (connect.m_routeId == iconBoss.m_routeId) {
				ProfileSystem.m_profileUser.m_toBaseId = connect.m_id;
				_forcusMoveIconNext(_selectIcon, PHASE_BRIEFING);
				return true;
			}
		}
		_forcusInIconNext(_selectIcon, PHASE_BOSS_INFO, true);
		return true;
	}

	/// <summary>
	/// Stores the clicked quest icon, plays a sound effect and opens the quest info phase.
	/// </summary>
	bool _cbEquestInfo(AreaIconBase iconbase) {
		_selectIcon = iconbase;
		AsSoundManager.getInstance().playSe(17);
		_step(PHASE_EQUEST_INFO, true);
		return true;
	}

	/// <summary>
	/// Dispatches on the symbol's command after _checkEndTimeArea returns false. Commands 7, 8, 9
	/// and 10 read an AreaMoveProfile from data, so for them data must be that type.
	/// </summary>
	void _runCommand(AreaSymbol symbol, object data = null) {
		if (_checkEndTimeArea()) {
			return;
		}
		int command = symbol.m_command;
		switch (command) {
		case 4:
			_selectIcon = symbol;
			_step(PHASE_MOVE_ARROW, true);
			break;
		case 3:
			_enableButton(false);
			_forcusInCity(symbol);
			break;
		case 5:
			_selectIcon = symbol;
			_forcusInIconNext(_selectIcon, PHASE_CITY_INFO, true);
			break;
		case 7:
			{
				AreaMoveProfile profile = data as AreaMoveProfile;
				switch (profile.m_title) {
				// Only the jump-down title selects map-in mode 3; the return-wing title and every
				// other title select mode 0.
				case "飛び降りる":
					mapInMode = 3;
					break;
				case "◆帰還の翼":
				default:
					mapInMode = 0;
					break;
				}
				
				_startMoveArea(profile);
			}
			break;
		case 10:
			{
				AreaMoveProfile profile = data as AreaMoveProfile;
				// Command 10 leaves through the goto-camp phase with wing-move effect 3 instead of
				// calling _startMoveArea.
				_wingMove = new PlaceSpec(profile.m_worldId, profile.m_areaId, profile.m_campId);
				_scriptWingMoveEffect = 3;
				_step(PHASE_GOTO_CAMP, true);
			}
			break;
		case 8:
			{
				AreaMoveProfile profile = data as AreaMoveProfile;
				mapInMode = 1;
				_startMoveArea(profile);
			}
			break;
		case 9:
			{
				AreaMoveProfile profile = data as AreaMoveProfile;
				mapInMode = 2;
				_startMoveArea(profile);
			}
			break;
		case 14:
			// Command 14 moves focus to the symbol and stays in the current phase.
			_forcusMoveIconNext(symbol, _phase);
			break;
		}
	}

	/// <summary>
	/// Fades out the BGM, plays the entry sound and focuses into the city icon, which then
	/// continues to phase 30.
	/// </summary>
	void _forcusInCity(AreaSymbol symbol) {
		_selectIcon = symbol;
		AsSoundManager.getInstance().fadeOutBgm(15, false);
		AsSoundManager.getInstance().playSe(33);
		_forcusInIconNext(_selectIcon, 30, false);

	}

	/// <summary>
	/// Creates the area menu text, status bar and map buttons, and registers the jump and event
	/// buttons with ButtonManager. _releaseSystemMenu must remove them again. _aRegistFileName
	/// index 0 supplies the field resources and index 4 the map buttons.
	/// </summary>
	void _createSystemMenu() {
		_createMenu();
		_bSystemMenuVisible = false;
		_bSystemMenuEventEnable = true;
		_areaMenuUIMc = ResourceManager.getInstance().createResource("UIAreaMenuBtn", _aRegistFileName[0] as String); // フィールドファイルが渡されている前提
		_changeAreaMenuText(MessageManager.getInstance().getMessage(716));

		_areaMapUIMc = ResourceManager.getInstance().createResource("StatusBarMc", "UserInterface/UI_Function.swf");
		ProcessMain.getInstance().openStatusBar(_areaMapUIMc);
		ProcessMain.getInstance().setTeamBtnCallBack(_cbTeamButton);
		(_priority.getPriorityMc(PriorityAreaMap.PRIO_STATSUBAR) as DisplayObjectContainer).addChild(_areaMapUIMc);

		_areaMapBtnMc = ResourceManager.getInstance().createResource("areaMapBtnMc", _aRegistFileName[4] as String);
		(_priority.getPriorityMc(PriorityAreaMap.PRIO_UI) as DisplayObjectContainer).addChild(_areaMapBtnMc);

		_jumpBtn = new ButtonWithPriority((_areaMapBtnMc as DisplayObjectContainer).getChildByTree("rulerBtnSetMc"), 0, _cbRulerButton);
		ButtonManager.getInstance().addButton(_jumpBtn, 0);

		// Needs _areaMapBtnMc, so it must run after that movie clip is created.
		switchJumpButton();

		_eventBtn = new FestivalButton((_areaMapBtnMc as DisplayObjectContainer).getChildByName("eventBtnLayNull") as DisplayObjectContainer, _cbEventButton);
		ButtonManager.getInstance().addButton(_eventBtn, 0);
	}

	/// <summary>
	/// ジャンプボタンを切り替える
	/// </summary>
	void switchJumpButton() {
		string iconLabel = null;
		string iconText = null;
		// エリアN
		if (_areaProfile.m_areaType == 0) {
			if (_isVipUser) {
				// VIP会員なら琴の琴線(ジャンプアイコン)
				iconLabel = "ruler";
				iconText = MessageManager.getInstance().getMessage(155);
			} else {
				// 非VIP会員ならキメラの翼
				iconLabel = "chimera";
				iconText = jumpButtonItemNumberUpdate();
			}
		} else {
			// エリアF＝帰還の翼
			iconLabel = "riremito";
			iconText = MessageManager.getInstance().getMessage(157);
		}
		ZnUtils.StopLabel((_areaMapBtnMc as DisplayObjectContainer).getChildByTree("rulerBtnSetMc.iconMc"), iconLabel);
		TextControl.setText((_areaMapBtnMc as DisplayObjectContainer).getChildByTree("rulerBtnSetMc.textMc.textDt"), iconText);
	}

	/// <summary>
	/// Formats the owned count of the jump item, for example 3 becomes "x3". No inventory entry
	/// gives "x0".
	/// </summary>
	string jumpButtonItemNumberUpdate() {
		string strRet = "x0";
		
		ProfileItemInventory pi = ProfileSystem.m_profileUser.getProfileItemInventoryBySpec(ItemSpec.getSpecFromId(PROCESS_ID_DEBUG_MENU));
		if (pi == null) {
			return strRet;
		}
		
		strRet = string.Format("x{0}", pi.m_num);
		return strRet;
	}

	/// <summary>
	/// On area type 0 the ruler opens the wing-move menu. Otherwise a clone of the current place
	/// spec becomes the wing-move target and the dungeon-out phase starts. In both cases buttons
	/// are disabled and the system menu hidden until a later phase restores them.
	/// </summary>
	void _cbRulerButton(ButtonBase button, AsPoint pt) {
		if (_areaProfile.m_areaType == 0) {
			// 通常ならジャンプする
			_step(PHASE_WING_MOVE_MENUIN, true);
		} else {
			// それ以外なら帰還の翼
			_wingMove = ProfileSystem.m_profileUser.m_placeSpec.clone();
			_step(PHASE_DUNGEON_OUT, true);
		}
		_enableButton(false);
		_visibleSystemMenu(false);
	}

	void _cbEventButton(ButtonBase button, AsPoint pt) {
		_step(PHASE_EVENT_LIST, true);
	}

	/// <summary>
	/// 祭りイベント表示ボタンを押されたコールバック
	/// </summary>
	void _cbFestivalDecide() {
		_step(PHASE_EVENT_LIST, true);
	}

	/// <summary>
	/// Unregisters and releases the buttons made in _createSystemMenu; it can run more than once
	/// because each field is nulled.
	/// </summary>
	void _releaseSystemMenu() {
		if (_jumpBtn != null) {
			ButtonManager.getInstance().delButton(_jumpBtn, true);
			_jumpBtn.release();
			_jumpBtn = null;
		}
		if (_eventBtn != null) {
			ButtonManager.getInstance().delButton(_eventBtn, true);
			_eventBtn.release();
			_eventBtn = null;
		}
	}

	void _changeAreaMenuText(String str) {
		TextControl.setText((_areaMenuUIMc as DisplayObjectContainer).getChildByTree("messageMc.textMc.textDt"), str);
	}
	
	/// <summary>
	/// Builds the carriage icon at 0.3 scale in its stop motion and attaches it to the CarriageNull
	/// child of the current camp icon, so camp icons must already exist.
	/// </summary>
	void _createCarriage() {
		_carriageIconMc = ResourceManager.getInstance().createResource("CartIconMc", "UserInterface/CartIcon.swf");
		ZnUtils.StopLabel(_carriageIconMc, "cartNull");
		_carriageIcon = new CarriageIcon();
		_carriageIcon.m_iconScale = 0.3f;
		_carriageIcon.setMotion("stop");
		_carriageIcon.setParent((_carriageIconMc as DisplayObjectContainer).getChildByName("base"));
		_carriageIcon.m_pos = new AsPoint(0,0);
		_carriageIcon.m_bVisible = true;
		_carriageIcon.control();
		
		AreaCamp campCrrent = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		MovieClip mc = campCrrent.getIconMc();
		
		(mc.getChildByName("CarriageNull") as DisplayObjectContainer).addChild(_carriageIconMc);
	}

	/// <summary>
	/// Detaches the carriage clip from whatever parent holds it and releases the icon; calling it
	/// again does nothing further.
	/// </summary>
	void _releaseCarriage() {
		if (_carriageIconMc != null) {
			if (_carriageIconMc.parent != null) {
				_carriageIconMc.parent.removeChild(_carriageIconMc);
			}
			_carriageIconMc = null;
		}
		if (_carriageIcon != null) {
			_carriageIcon.release();
		}
		_carriageIcon = null;
	}

	/// <summary>
	/// Makes a 32-pixel icon for each monster that is both in the carriage party and dead.
	/// </summary>
	void _createMonster() {
		// 作る
		_aMonsterIcon = new ArrayList();
		foreach (ProfileMonster monster in ProfileSystem.m_profileUser.m_aMonsterList) {
			if (monster.m_bCarriageParty && monster.m_bDead) {
				MonsterIconProf icon = new MonsterIconProf(monster);
				icon.m_iconSize = 32;
				_aMonsterIcon.Add(icon);
			}
		}
	}

	/// <summary>
	/// Releases every monster icon and empties the list; it does nothing if _createMonster never
	/// ran.
	/// </summary>
	void _releaseMonster() {
		if (_aMonsterIcon == null) {
			return;
		}
		foreach (MonsterIconProf icon in _aMonsterIcon) {
			icon.release();
		}
		_aMonsterIcon.Clear();
	}
			
	/// <summary>
	/// Adds one boss icon per route that has boss info. _getBossIconIndex skips routes that already
	/// have an icon, so repeated calls add no duplicates.
	/// </summary>
	void _createBoss() {

		ArrayList aRoute = _areaProfile.m_aRoute;
		foreach (AreaRouteProfile route in aRoute) {
			if (route.m_bossInfo != null) {
				// アイコンは一度だけ
				int index = _getBossIconIndex(route.m_id);
				if (index == -1) {
					// 現在のアイコン
					AreaIconBase curIcon = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0);
					AreaIconBoss icon = new AreaIconBoss(route.m_bossInfo, route.m_id, _priority, _aRegistFileName, _cbBossClickIcon, curIcon);
					icon.setUpName(route.m_fromId, route.m_toId);
					_aBossIcon.Add(icon);
					_field.addIcon(icon);
				}
			}
		}
	}

	/// <summary>
	/// Removes the boss icon of each route in the current profile from the field and the list; the
	/// method returns at once when no profile is loaded.
	/// </summary>
	void _deleteBoss() {
		if (_areaProfile == null) {
			return;
		}

		ArrayList aRoute = _areaProfile.m_aRoute;
		foreach (AreaRouteProfile route in aRoute) {
			int index = _getBossIconIndex(route.m_id);
			if (index != -1) {
				// アイコンは一度だけ
				AreaIconBoss wkIcon = _aBossIcon[index] as AreaIconBoss;
				_field.delIcon(wkIcon);
				AScomp.splice(_aBossIcon, index, 1);
			}
		}
	}

	/// <summary>
	/// Lowers the boss icon's alpha by 0.05 per call and removes it once alpha reaches 0, which
	/// from 1 takes about 20 calls.
	/// </summary>
	void _fadeoutBoss(int id) {
		int index = _getBossIconIndex(id);
		if (index != -1) {
			// アイコンは一度だけ
			AreaIconBoss wkIcon = _aBossIcon[index] as AreaIconBoss;
			MovieClip mc = wkIcon.getIconMc();
			mc.alpha -= 0.05f;
			if (wkIcon.getIconMc().alpha <= 0) {
				_field.delIcon(wkIcon);
				AScomp.splice(_aBossIcon, index, 1);
			}
		}
	}

	/// <summary>
	/// Linear search by route id; returns -1 when no boss icon has that route.
	/// </summary>
	int _getBossIconIndex(int routeId) {
		for (int i = 0; i < _aBossIcon.Count; i++) {
			AreaIconBoss icon = _aBossIcon[i] as AreaIconBoss;
			if (icon.m_routeId == routeId) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// ボスとか征伐クエストのボタン状態をコントロールする
	/// </summary>
	/// <param name="val">If set to <c>true</c> value.</param>
	void _iconButtonInfoEnable(bool val) {
		//-- ボス////////////////
		foreach (AreaIconBoss icon in _aBossIcon) {
			icon.btnEnable(val);
		}
		//-- 征伐クエスト////////
		foreach (AreaIconHuntQuest quest in _aEquestHuntInfo) {
			quest.btnEnable(val);
		}
		//-- 移動クエスト////////
		foreach (AreaIconMoveQuest move in _aEquestMoveInfo) {
			move.btnEnable(val);
		}
	}

	/// <summary>
	/// Rebuilds both quest icon lists from the quests accepted at the current place. Clones are
	/// passed because _verifyEquestClass removes matched icons from the list it receives.
	/// </summary>
	void _createEquest() {
		// 征伐クエスト生成
		ArrayList aHuntQuest = EquestManager.getInstance().getAcceptHuntQuest(ProfileSystem.m_profileUser.m_placeSpec);
		_aEquestHuntInfo = _verifyEquestClass(aHuntQuest, _aEquestHuntInfo.Clone() as ArrayList, _cbCreateHuntIcon);
		
		// 移動クエスト生成
		ArrayList aMoveQuest = EquestManager.getInstance().getAcceptMoveQuest(ProfileSystem.m_profileUser.m_placeSpec);
		_aEquestMoveInfo = _verifyEquestClass(aMoveQuest, _aEquestMoveInfo.Clone() as ArrayList, _cbCreateMoveIcon);
	}

	/// <summary>
	/// Creates a hunt-quest icon only when the quest's area is the current area and both its start
	/// and end camps have a nonzero condition; otherwise returns null so no icon is kept.
	/// </summary>
	AreaIconHuntQuest _cbCreateHuntIcon(Equest quest) {
		FieldSpec fieldSpec = EquestManager.getInstance().getFieldSpec(quest);
		AreaCampProfile profileFrom = _areaProfile.findCampProfile(fieldSpec.fromBase);
		AreaCampProfile profileTo = _areaProfile.findCampProfile(fieldSpec.toBase);
		if (ProfileSystem.m_profileUser.m_areaId == fieldSpec.area 
			&& profileFrom.m_condition != 0
			&& profileTo.m_condition != 0) {
			AreaIconHuntQuest icon = new AreaIconHuntQuest(quest, _priority, _aRegistFileName[0] as string, _cbEquestInfo);
			_aIcon.Add(icon);
			return icon;
		}
		
		return null;		
	}
	
	/// <summary>
	/// Reads the target place from move (type 1) or delivery (type 2) attain data and creates an
	/// icon only if that place is in the current area on a camp with a nonzero condition.
	/// </summary>
	AreaIconMoveQuest _cbCreateMoveIcon(Equest quest) {
		PlaceSpec placeSpec = null;
		
		switch (quest.m_currentPhaseData.m_attainData.m_attainType) {
		case 1:
			placeSpec = (quest.m_currentPhaseData.m_attainData as EquestAttainMoveData).m_placeSpec;
			break;
		case 2:
			placeSpec = (quest.m_currentPhaseData.m_attainData as EquestAttainDeliveryData).m_placeSpec;
			break;
		}
		
		if (placeSpec.area != ProfileSystem.m_profileUser.m_areaId) {
			return null;
		}
		
		AreaCampProfile profile = _areaProfile.findCampProfile(placeSpec.baseId);
		if (profile.m_condition == 0) {
			return null;
		}
		
		AreaIconMoveQuest icon = new AreaIconMoveQuest(quest, _priority, _aRegistFileName[0] as string, _cbEquestInfo);
		_aIcon.Add(icon);
		return icon;
	}

	/// <summary>
	/// Matches quests to existing icons by quest id. Matched icons move from aOld to the new list,
	/// unmatched quests get a new icon from the callback, and icons left in aOld are released and
	/// removed from _aIcon. For example, old icons for quests 1 and 2 with accepted quests 2 and 3
	/// keep 2, create 3 and release 1.
	/// </summary>
	ArrayList _verifyEquestClass(ArrayList aEquest, ArrayList aOld, EquestCreateCallback _cbCreateQuestClass) {
		// 新しい情報をもとにクエストクラスを作りなおす
		ArrayList aNew = new ArrayList();
		
		// 新しい征伐クエストを検索する
		foreach (Equest quest in aEquest) {
			bool bSame = true;
			foreach (AreaIconQuestBase oldQuest in aOld) {
				if (oldQuest.m_quest.m_id == quest.m_id) {
					// 一致したものはOldからNewに移動 = 
					aNew.Add(oldQuest);
					// Removing during the foreach is followed at once by break, so the enumeration
					// does not continue past the change.
					aOld.Remove(oldQuest);
					bSame = false;
					break;
				}
			}
			if (bSame) {
				// 無いともの＝＝
				AreaIconBase newQuest = _cbCreateQuestClass(quest);
				if (newQuest != null) {
					aNew.Add(newQuest);
				}
			}
		}
		
		// oldに残ったのは不要なクエストなのでリリース
		foreach (AreaIconQuestBase oldQuest in aOld) {
			oldQuest.release();
			_aIcon.Remove(oldQuest);
		}
		
		return aNew;
	}

	/// <summary>
	/// 拠点アイコンのみを取得
	/// </summary>
	/// <returns>The area camp icon.</returns>
	/// <param name="baseId">Base identifier.</param>
	AreaIconBase _cbGetAreaCampIcon(int baseId) {
		return _getAreaIconAsIdType(baseId, 0);
	}

	/// <summary>
	/// システムメニュー操作中でない
	/// callbackの設定はSystemMenu.cs
	/// </summary>
	void _cbSystemMenuEnableFieldIcon() {
		// Resumes the field only when it is waiting and the phase is 9; otherwise closing the
		// system menu leaves the field stopped.
		if (_field.isWait() && _phase == 9) {
			_enableFieldIcon(true);
			_field.start();
		}
	}

	/// <summary>
	/// システムメニュー操作中である
	/// callbackの設定はSystemMenu.cs
	/// </summary>
	void _cbSystemMenuDisableFieldIcon() {
		_enableFieldIcon(false);
		_field.stop();
	}

	void _createMenu() {
	}

	void _cbEnableUI(bool bEnable) {
		_enableButton(bEnable);
		_visibleSystemMenu(bEnable);
	}

	/// <summary>
	/// Starts the wipe-in. After a successful parade the carriage faces the direction it came from
	/// and the arrival animation waits 5 frames at 15 fps; otherwise the camp plays "stay"
	/// immediately.
	/// </summary>
	void _stepFadeIn() {
		ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
		AreaCamp campCrrent = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;

		if (ProfileSystem.m_profileUser.m_bParadeSuccess) {
			// Compares the stored arrival position with the icon's global x to decide whether to
			// mirror the carriage.
			if (campCrrent.getBeforePos().x > campCrrent.getIconBaseMc().localToGlobal(new Vector2()).x) {
				_carriageIconMc.scaleX *= -1;
			}
			ProfileSystem.m_profileUser.m_bParadeSuccess = false;
			_count = ASutil.Calc15FrameRateTo(5);
		} else {
            campCrrent.animeBeforeMove("stay");
            _count = 0;
		}
	}

	/// <summary>
	/// Each frame counts down _count and plays "in" when it runs out, keeps the carriage at the
	/// arrival position relative to the camp icon, and moves to the area-name phase once the wipe
	/// and animation finish.
	/// </summary>
	void _controlFadeIn() {
		AreaCamp campCrrent = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		if (_count > 0) {
			_count -= ASutil.GetProgressFrame();
			if (_count <= 0) {
                campCrrent.animeBeforeMove("in");
			}
		}
		Vector2 pos = campCrrent.getBeforePos();
		pos.x -= campCrrent.getIconBaseMc().x;
		pos.y -= campCrrent.getIconBaseMc().y;
		_carriageIconMc.x = pos.x;
		_carriageIconMc.y = pos.y;

        if (ProcessMain.getInstance().isWipeStop() && campCrrent.isAnimeBeforeMove()) {
			// Undoes the mirroring set in _stepFadeIn before leaving.
			if (_carriageIconMc.scaleX < 0) {
				_carriageIconMc.scaleX *= -1;
			}
			if (ProfileSystem.getInstance().m_bWingMoveIn) {
				// A wing-move arrival first waits in PHASE_DIRECT_IN_WAIT and then continues to
				// the area-name phase.
				_nextPhase = PHASE_AREA_NAME_BEFORE;
				_step(PHASE_DIRECT_IN_WAIT, true);
			} else {
				_step(PHASE_AREA_NAME_BEFORE, true);
			}
            
        }
	}

	/// <summary>
	/// Prepares the carriage slide into nextId from the enemy point on the route between the two
	/// camps. When both ids are equal, no slide starts.
	/// </summary>
	void _carriageMoveIn(int prevId, int nextId, int frame) {
		AreaCamp campCrrent = _getAreaIconAsIdType(prevId, 0) as AreaCamp;
		AreaCamp campNext = _getAreaIconAsIdType(nextId, 0) as AreaCamp;

		if (prevId != nextId) {

			// prevId is replaced by the adjacent base found for the current camp, and this value
			// is used in the point name.
			prevId = _getAdjacentBase(campCrrent.m_profile, -1, 5);
			string moveToStr = (ProcessMain.getInstance().m_currentProcess as AreaMap).m_areaNamePath + ".enemyPoint.enemy";
			string moveStr = moveToStr + Printf.printf("%03d_%03d",prevId,nextId);
			if(MapManager.GetInstance().HasMapObject(moveStr) == false){
				// Point names list the two ids in either order, so the reverse is tried: prevId 3
				// and nextId 12 look for enemy003_012, then enemy012_003.
				moveStr = moveToStr + Printf.printf("%03d_%03d",nextId,prevId);
			}
			_prevIconPos = MapManager.GetInstance().GetMapObjectPosition(moveStr);

			_selectIcon = _getAreaIconAsIdType(nextId, 0);

			Vector2 pos = _carriageIconMc.globalToLocal(ASutil.GetMainDriver().getScreenPoint(_prevIconPos));
			_carriageIconMc.x = pos.x;
			_carriageIconMc.y = pos.y;
			
			_bCarrageMoveIn = true;
			// The count exceeds frame by four 15-fps frames, so the interpolation rate in
			// _moveCarriage starts above 1.
			_count = frame + ASutil.Calc15FrameRateTo(4);
			if (campCrrent.getIconBaseMc().x > campNext.getIconBaseMc().x) {
				_carriageIconMc.scaleX *= -1;
			}
		} else {
			_bCarrageMoveIn = false;
		}
	}

	/// <summary>
	/// Slides the carriage toward _selectIcon. The offset from the icon is scaled by _count/frame:
	/// with frame 30, a count of 30 gives the full offset, 15 gives half and 0 gives none.
	/// </summary>
	void _moveCarriage(int frame) {
		if (_bCarrageMoveIn) {
			_count -= ASutil.GetProgressFrame();
			if (_count <= 0) {
				_bCarrageMoveIn = false;
				if (_carriageIconMc.scaleX < 0) {
					_carriageIconMc.scaleX *= -1;
				}
			}
			Vector2 pos = ASutil.GetMainDriver().getScreenPoint(_prevIconPos);
			// Mirrors the screen y against 576, so 100 becomes 476, before the icon's position is
			// subtracted.
			pos.y = 576 - pos.y;
			
			float rate = (float)_count / (float)frame;;
			pos.x = (pos.x - _selectIcon.getIconBaseMc().x) * rate;
			pos.y = (pos.y - _selectIcon.getIconBaseMc().y) * rate;
			
			_carriageIconMc.x = pos.x;
			_carriageIconMc.y = pos.y;

		}
	}

	void _stepSystemInfo() {
		_startSystemInfo();
	}

	void _stepStartInFirst() {
		_startInFirst();
	}

	void _stepStartInEvent() {
		_startInEvent();
	}

}
