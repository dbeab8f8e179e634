/*
 * Implements the area map's event-script commands: callbacks that scripts call by number, and the
 * teardown that drops them. A callback either acts at once (toggling buttons, renaming camps,
 * showing or hiding icons), stores a follow-up in _scriptEndCall/_nextProcess that runs once the
 * script ends, or returns a value with EventScriptReturnObject.CreateInteger. Callbacks that start
 * a camera move, animation or load first put the script manager to sleep and pass a completion
 * delegate that resumes it through _wakeUpScript. Several of them share fields: _cinemaMc links
 * _openCinema to the caption callback, _openDungeonSpec links the dungeon-open and
 * dungeon-position commands, and _aEtcIcon holds the camp monster icons.
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;


public partial class AreaMap : ProcessBase
{
    /// <summary>
    /// Clears the pairing callback, then unregisters every external command number listed below.
    /// The base release is called last, so the base class tears down only after this class's
    /// command callbacks are gone.
    /// </summary>
    protected override void _releaseEvent()
    {
        EventScriptManager.getInstance().setPairingCallback(null);

        EventScriptManager.getInstance().unregisterExternalCommandCallBack(271);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(255);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(256);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(257);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(258);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(259);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(260);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(261);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(262);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(263);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(264);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(265);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(266);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(267);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(268);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(269);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(272);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(273);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(274);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(275);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(276);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(277);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(279);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(280);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(293);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(278);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(281);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(282);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(283);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(284);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(286);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(270);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(287);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(288);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(289);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(290);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(291);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(292);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(294);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(295);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(296);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(297);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(298);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(299);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(300);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(301);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(302);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(303);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(304);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(305);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(306);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(307);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(308);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(309);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(310);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(311);
       
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(330);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(331);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(332);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(333);

        EventScriptManager.getInstance().unregisterExternalCommandCallBack(340);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(341);

        EventScriptManager.getInstance().unregisterExternalCommandCallBack(314);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(315);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(316);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(317);

        EventScriptManager.getInstance().unregisterExternalCommandCallBack(312);
        EventScriptManager.getInstance().unregisterExternalCommandCallBack(313);

        base._releaseEvent();
    }

	// エリア変更
   protected override EventScriptReturnObject _cbChangeArea(ArrayList aParam){
   		 // A second parameter that is present and false makes the area open with a fade only.
   		 // With one parameter the current mapInMode is kept.
   		 if (aParam.Count > 1 && !AScomp.toBoolean(aParam[1])) {
			mapInMode = IN_FADEONLY;
        } 
 		// This callback only sets fields; the area change itself is carried out through
 		// _scriptEndCall once the running script finishes.
 		_step(53, true);
        // _prevPhase is set to 10 so that, once the script ends, the process-change end call resumes
        // from phase 10.
        _prevPhase = 10;
        _phase = PHASE_EVENT_SCRIPT;		// イベントスクリプト
        _scriptEndCall = SCRIPTEND_CALL_PROCESS_CHANGE;
        return null;
   }

	// ボス戦開始
    protected EventScriptReturnObject _cbAreaBossBattle(ArrayList aParam){
		// -1 means no camp is given here, unlike the direct variant below, which takes the boss
		// camp id from the script.
		_bossMoveCampId = -1;
		_scriptEndCall = SCRIPTEND_CALL_BOSS_BATTLE;
		ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff = true;		// 次の行軍加速を強制オフ
	    return null;
    }

	// ボス戦開始 クエストから直接
	protected EventScriptReturnObject _cbAreaBossBattleDirect(ArrayList aParam){		// bossMoveCampId:boss出現場所指定
		// The script must pass at least one parameter; indexing an empty ArrayList throws
		// ArgumentOutOfRangeException.
		_bossMoveCampId = AScomp.toInt(aParam[0]);
		_scriptEndCall = SCRIPTEND_CALL_BOSS_BATTLE;
		ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff = true;
	    return null;
	}
	// イベント呼び出し
    private bool _areaSetEventMode()
    {
		// Saves the button manager's current state and disables this map's buttons; it always
		// returns false. _areaExitEventMode undoes the push.
		ButtonManager.getInstance().push();
		_enableButton(false);
        return false;
    }

    private void _areaExitEventMode()
    {
		// Restores the state saved by the matching push. Buttons are turned back on only when the
		// phase is 9; in any other phase they stay disabled.
		ButtonManager.getInstance().pop();
		if(_phase == 9) {
			_enableButton(true);
		}
    }



	// 続きからはじめる場合
    private void _wakeUpScript()
    {
        // Resumes a script that a callback in this file put to sleep; most completion delegates
        // here call it.
        EventScriptManager.getInstance().wakeup(null);
    }

    private void _ebableAreaCampInfoButton(bool bEnable)
    {
		// Toggles the info button of each town camp in the area except the player's current base.
		foreach (AreaCampProfile camp in _areaProfile.m_aCamp)
		{
			if (camp.m_id != (int)ProfileSystem.m_profileUser.m_baseId && camp.m_type == AreaIcon.ID_TOWN)
			{
				AreaCampTown town = _getAreaIconAsIdType(camp.m_id, AreaIcon.ID_CAMP) as AreaCampTown;
				town.enableInfoButton(bEnable);
			}
		}
    }

	/**
	 * 戦闘のルートは前--後ろだが、間違えて（何度も）選択されてエラーになるのを防ぐため、
	 * ここでは現在地から$id までの間にぶつからない道が出来ている場合はリストを返すようにする。
	 * $id = 分岐点と考えれば、ひとつも経由しないエリアが含まれてしまって他の戦闘経路が行き止まりを起こしてしまうという事態を防ぐことができる。
   */
    private ArrayList _getConnectCamp(int id, ArrayList aIgnore)
    {
    	// Depth-first walk over camp connections that returns the ids of the first real camps
    	// (m_bCamp) reached, without passing through them. aIgnore is changed in place and grows
    	// with every visited id, which stops cycles and keeps a camp reachable by two paths from
    	// appearing twice. Example: start 3 (not a camp) links to 4 (camp) and 5; 5 links to 6
    	// (camp). aIgnore becomes [3,4,5,6] and the result is [4,6]. If the start itself is a
    	// camp, only its own id is returned.
    	AreaCampProfile camp = _getCampProfile(id);
    	aIgnore.Add(camp.m_id);
   		if (camp.m_bCamp) {
   			return new ArrayList(new int[]{camp.m_id});
		} else {
			ArrayList aRet = new ArrayList();

			foreach (AreaCampConnectProfile route in camp.m_aConnect) {
				if (AScomp.indexOf(aIgnore, route.m_id) == -1) {
					aRet.AddRange(_getConnectCamp(route.m_id, aIgnore));
				}
			}

			return aRet;
		}
    }

    /********
     *  移動先ルートボタンのON/OFF変更
     */
    private EventScriptReturnObject _cbAreaMapRouteButtonOff(ArrayList aParam)
    {
    	// Turns off the arrow from the player's base toward the camp whose place id is aParam[0],
    	// and also the info buttons of other towns. The "Only" variants below change just the
    	// arrow.
    	AreaCamp baseCamp = _getAreaIconAsIdType((int)ProfileSystem.m_profileUser.m_baseId, AreaIcon.ID_CAMP) as AreaCamp;
		PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		baseCamp.enableArrowButton(false, spec.baseId);
		_ebableAreaCampInfoButton(false);
		return null;
    }

    private EventScriptReturnObject _cbAreaMapRouteButtonOn(ArrayList aParam)
    {
    	AreaCamp baseCamp = _getAreaIconAsIdType((int)ProfileSystem.m_profileUser.m_baseId, AreaIcon.ID_CAMP) as AreaCamp;
		PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		baseCamp.enableArrowButton(true, spec.baseId);
		_ebableAreaCampInfoButton(true);
		return null;
    }

    private EventScriptReturnObject _cbAreaMapRouteButtonOnlyOff(ArrayList aParam)
    {
    	AreaCamp baseCamp = _getAreaIconAsIdType((int)ProfileSystem.m_profileUser.m_baseId, AreaIcon.ID_CAMP) as AreaCamp;
		PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		baseCamp.enableArrowButton(false, spec.baseId);
		return null;
    }

    private EventScriptReturnObject _cbAreaMapRouteButtonOnlyOn(ArrayList aParam)
    {
    	AreaCamp baseCamp = _getAreaIconAsIdType((int)ProfileSystem.m_profileUser.m_baseId, AreaIcon.ID_CAMP) as AreaCamp;
		PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		baseCamp.enableArrowButton(true, spec.baseId);
		return null;
    }

    /********
     *  地名ボタンのON/OFF変更
     */
    private EventScriptReturnObject _cbAreaMapBaseButtonOff(ArrayList aParam)
    {
    	// Enables or disables only the player's current base camp button, not the other camps.
    	AreaCamp baseCamp = _getAreaIconAsIdType((int)ProfileSystem.m_profileUser.m_baseId, AreaIcon.ID_CAMP) as AreaCamp;
		baseCamp.enableCampButton(false);
		return null;
    }

    private EventScriptReturnObject _cbAreaMapBaseButtonOn(ArrayList aParam)
    {
    	AreaCamp baseCamp = _getAreaIconAsIdType((int)ProfileSystem.m_profileUser.m_baseId, AreaIcon.ID_CAMP) as AreaCamp;
		baseCamp.enableCampButton(true);
		return null;
    }

    /********
     *  拠点アイコンネームプレート表示変更
     */
    private EventScriptReturnObject _cbAreaMapDispNamePlate(ArrayList aParam)
    {
    	// Only a value of exactly 1 shows the name plate; any other value hides it.
    	int campId		= AScomp.toInt(aParam[0]);
    	int visible		= AScomp.toInt(aParam[1]);
		PlaceSpec spec	= PlaceSpec.getSpecFromId(campId);

		// Nothing happens when the camp is not in the same area as the player's current place.
		if (spec.isArea(ProfileSystem.m_profileUser.m_placeSpec))
		{
	    	AreaCamp baseCamp = _getAreaIconAsIdType((int)spec.baseId, AreaIcon.ID_CAMP) as AreaCamp;
			baseCamp.visibleName(visible == 1);
		}
		return null;
    }

    private EventScriptReturnObject _cbAreaMapChangeCampName(ArrayList aParam)
    {
    	int campId		= AScomp.toInt(aParam[0]);
		PlaceSpec spec	= PlaceSpec.getSpecFromId(campId);

		/* フィールド上の名前を変える */
		if (spec.isArea(ProfileSystem.m_profileUser.m_placeSpec))
		{
			// The arrow being renamed sits on the player's base camp and points toward the renamed
			// camp.
			AreaCamp camp = _getAreaIconAsIdType((int)ProfileSystem.m_profileUser.m_baseId, AreaIcon.ID_CAMP) as AreaCamp;
			// Every camp- or town-type icon with the matching base id is renamed and the arrow is
			// renamed too; the loop does not stop at the first match.
			foreach (AreaIconBase icon in _aIcon) {
				if (icon.m_id == spec.baseId)
				{
					if (icon.m_iconType == AreaIcon.ID_CAMP || icon.m_iconType == AreaIcon.ID_TOWN)
					{
						AreaSymbol symbol = icon as AreaSymbol;
        				symbol.changeName((string)aParam[1]);
						camp.changeArrowName(spec.baseId, (string)aParam[1]);
					}
				}
			}
		}

		return null;
    }


	// バトルジャーニーに強制ジャンプ
    private EventScriptReturnObject _cbAreaMapJumpBattleJourney(ArrayList aParam)
    {
		// Like _cbChangeArea, this enters the event-script phase with phase 10 as the return
		// point. The switch to the battle journey process is deferred to script end through
		// _scriptEndCall.
		_step(10, true);
        _prevPhase = 10;
        _phase = PHASE_EVENT_SCRIPT;		// イベントスクリプト

		PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
		ProfileSystem.m_profileUser.m_toBaseId = (int)spec.baseId;
		
		// The course is set only if a camp icon exists for that id; the destination base id is
		// recorded either way.
		AreaIconBase icon = _getAreaIconAsIdType((int)spec.baseId, AreaIcon.ID_CAMP);
		if (icon != null)
		{
			_moveCource(icon);
		}

		_nextProcess = ProcessMake.PROCESS_ID_BATTLE_JOURNEY;

		_scriptEndCall = SCRIPTEND_CALL_PROCESS_CHANGE;

		ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff = true;		// 次の行軍加速を強制オフ
	    return null;
    }

    /********
     *  移動行き先ヘルプメッセージ変更
     */
    private EventScriptReturnObject _cbAreaMapSetMoveHelpMessage(ArrayList aParam)
    {
    	_changeAreaMenuText((string)aParam[0]);
		return null;
    }

    /********
     *  拠点到着メッセージ ON/OFF変更
     */
    private EventScriptReturnObject _cbAreaMapEnableArrivelMessage(ArrayList aParam)
    {
    	// Any nonzero value turns the arrival message on.
    	_bArribalMessage = !(AScomp.toInt(aParam[0]) == 0);
		return null;
    }

    /********
     * 街にはいったときに訪れたキャラクタを入れる
     */
    private EventScriptReturnObject _cbAreaMapTownInMessage(ArrayList aParam)
    {
		// Stored in static fields of AreaMapCityMenu rather than on this instance; the text goes
		// through the script manager's message conversion first.
		AreaMapCityMenu.g_townInCharId	 = AScomp.toInt(aParam[0]);
		AreaMapCityMenu.g_townInMessage = EventScriptManager.getInstance().convertParamToMessage((string)aParam[1]);
		return null;
    }

    /********
     *  開通したエリアを開拓済みに移行させる
     */
    private EventScriptReturnObject _cbAreaMapOpenRoadCamp(ArrayList aParam)
    {
    	// The first parameter is removed from aParam and read as the clear-skip flag. Every
    	// remaining parameter must be a boxed int road place id, because the foreach casts each
    	// one to int.
    	bool isClearSkip = System.Convert.ToBoolean(AScomp.shift(aParam));
		ArrayList list = new ArrayList();

		foreach (int placeId in aParam)
		{
    		AreaRoiuteListParam road = ProfileSystem.getInstance().m_areaCampList.getRoadParam(placeId);

			foreach (int id in road.m_aCamp)
			{
				PlaceSpec spec = PlaceSpec.getSpecFromId(id);

				AreaCampProfile camp = _getCampProfile(spec.baseId);

				/* 開拓済みにして、順々にルートの条件を変更する */
	    		if (camp.m_condition != AreaCampProfile.CAMP_OPENED) 
				{
	    			if (camp.m_condition != AreaCampProfile.CAMP_SHOW) 
					{
		    			camp.m_condition = AreaCampProfile.CAMP_HISTORY;
	    			}
				}

				foreach (AreaCampConnectProfile connect in camp.m_aConnect)
				{
					// Connection ids are built into a full place id using the player's world and
					// area, so they can be compared with the place ids listed on the road.
					PlaceSpec connectSpec = new PlaceSpec(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, connect.m_id);

					ArrayList si = road.m_aCamp;
					// Only connections that lead to another camp on the same road are marked
					// HISTORY, so side routes off the road keep their condition.
					if (AScomp.indexOf(si, connectSpec.m_placeId) != -1) {
						connect.m_condition = AreaCampProfile.CAMP_HISTORY;
					}
				}
			}

			list.Add(road);
    		ProfileSystem.m_profileUser.m_miniMap.setRoad(road);
		}

		// The cinema overlay is opened before the new-road sequence starts; the script is then put
		// to sleep while it plays.
		_openCinema();	// 開通演出
		_startNewRoadCamp(isClearSkip, list);

        EventScriptManager.getInstance().sleep();
        return null;
    }

    private void _openCinema()
    {
		// Runs only while no cinema clip exists, so repeated calls reuse the open clip. It
		// disables all UI, puts the clip on the popup layer and plays its "in" label.
		// _cbAreaMapOpenCapiton's close callback sets _cinemaMc back to null.
		if (_cinemaMc == null)
		{
			_enableAllUI(false);

			_cinemaMc = ResourceManager.getInstance().createResource("cinemaMc", (string)_aRegistFileName[0]);
			_priority.getPriorityMc(PriorityAreaMap.PRIO_POPUP).addChild(_cinemaMc);
			ZnUtils.playLabel(_cinemaMc, "in");
		}
    }

    private EventScriptReturnObject _cbAreaMapOpenCamp(ArrayList aParam)
    {
		PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		AreaSymbol symbol = _getAreaIconAsIdType((int)spec.baseId, AreaIcon.ID_CAMP) as AreaSymbol;

		_openCinema();	// 開拓演出かな？

        // Sleep is called before the open animation starts, so the wake from its completion
        // delegate comes after the sleep.
        EventScriptManager.getInstance().sleep();
		_field.openSymbol(symbol, delegate() { _wakeUpScript(); } );
		return null;
    }

    private EventScriptReturnObject _cbAreaMapDispOffCamp(ArrayList aParam)
    {
    	_field.setDispCamp(AScomp.toInt(aParam[0]), false);
		return null;
    }

    private EventScriptReturnObject _cbAreaMapOpenDungeon(ArrayList aParam)
    {
    	PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		AreaSymbol symbol = _getAreaIconAsIdType((int)spec.baseId, AreaIcon.ID_DUNGEON) as AreaSymbol;

		_openCinema();	// 開拓演出かな？

		EventScriptManager.getInstance().sleep();
		_field.openSymbol(symbol, delegate() { _wakeUpScript(); });
		_bOpenDungeon = true;			// 開拓演出終了後、アイコンおしたらエリア変更に移行するように。
		// Kept so _cbAreaMapSetPosOnOpenedDungeon can later find this dungeon icon.
		_openDungeonSpec = spec;

		return null;
    }

	/*
	* _cbAreaMapAnimeGimik
	* ギミック（畑のアレ）
	*/
    private EventScriptReturnObject _cbAreaMapAnimeGimik(ArrayList aParam)
    {
    	// The second parameter is converted to bool and passed with the gimmick name; the script
    	// then sleeps.
    	_startGimikAnime((string)aParam[0], Convert.ToBoolean(aParam[1]));
		EventScriptManager.getInstance().sleep();
		return null;
    }

	/*
	* ギミック（畑のアレ）
	*/
    private EventScriptReturnObject _cbAreaMapSetGimik(ArrayList aParam)
    {
    	// Shows the named gimmick animation for the current area path, with the second parameter
    	// as an integer argument.
    	_field.dispGimikAnime(_areaNamePath, (string)aParam[0], AScomp.toInt(aParam[1]));
		return null;
    }

    private EventScriptReturnObject _cbAreaMapSetPosOnOpenedDungeon(ArrayList aParam)
    {
		// If no dungeon has been opened, nothing moves and the script is not put to sleep.
		if(_openDungeonSpec != null)
		{
			int clipId	 = AScomp.toInt(aParam[0]);
			int offsetX  = AScomp.toInt(aParam[1]);
			int offsetY  = AScomp.toInt(aParam[2]);
			AreaSymbol dungeon = _getAreaIconAsIdType((int)_openDungeonSpec.baseId, AreaIcon.ID_DUNGEON) as AreaSymbol;
			EventScriptManager.getInstance().sleep();
			_field.moveSymbol(dungeon,
				delegate() {
		   			// After the camera reaches the dungeon, its icon's local origin is converted
		   			// to global coordinates, so the clip is placed where the icon now appears on
		   			// screen.
		   			AsPoint pt = new AsPoint(dungeon.getIconBaseMc().localToGlobal(new AsPoint().v));
					_setScriptMcPos(clipId, pt, offsetX, offsetY);
					_wakeUpScript();
				}
			);
		}
		return null;
    }

    private EventScriptReturnObject _cbAreaMapSetPosRouteBoss(ArrayList aParam)
    {
		int clipId   =  AScomp.toInt(aParam[0]);
		int offsetX  =  AScomp.toInt(aParam[1]);
		int offsetY  =  AScomp.toInt(aParam[2]);

		// Only the first boss icon is used (break). With no boss icons the clip is not moved.
		foreach (AreaIconMonster boss in _aBossIcon) {
   			AsPoint pt = new AsPoint(boss.getIconBaseMc().localToGlobal(new AsPoint().v));
			_setScriptMcPos(clipId, pt, offsetX, offsetY);
			break;
		}
		
		return null;
    }

    private EventScriptReturnObject _cbAreaMapSetDestination(ArrayList aParam)
    {
		ArrayList aDestination = new ArrayList();

	    // Replaces the player's whole destination list with this single entry built from the first
	    // two parameters.
	    ProfileDestination dest = new ProfileDestination(AScomp.toInt(aParam[0]), AScomp.toInt(aParam[1]));
		aDestination.Add(dest);

	    ProfileSystem.m_profileUser.m_aDestination = aDestination;

		return null;
	}

    private EventScriptReturnObject _cbAreaMapStartPhase(ArrayList aParam)
    {
		_scriptEndCall = SCRIPTEND_CALL_STARTPHASE;
		return null;
    }

	/**
	 * マップしたの位置情報を与える処理
	 */
	protected void _setScriptMcPos(int clipId, AsPoint pos, float offsetX, float offsetY)
	{
		// offset changes pos in place, so the caller's point is moved too. The clip is then bound
		// at its bottom-left corner to the shifted point, with coordinates passed through
		// AScomp.toInt.
		if (pos != null) {
			pos.offset(offsetX, offsetY);

			EventScriptManager.getInstance().m_clipManager.moveClip(
				clipId,
				AScomp.toInt(pos.x), AScomp.toInt(pos.y),
				0,
				 EventClipManager.eBindBasePos.BOTTOM_LEFT
			);
		}
	}

    private EventScriptReturnObject _cbAreaMapOpenCapiton(ArrayList aParam)
    {
    	// Builds the caption from registered file index 5 and masks the route plate.
    	MovieClip mc = ResourceManager.getInstance().createResource("openCaptionMc", (string)_aRegistFileName[5]);
		(mc.getChildByTree("routeSeatMc")).setMask(mc.getChildByTree("MaskMc"));
    	TextControl.setText(mc.getChildByTree("routeSeatMc.routeTiitleMc.textDt"), (string)aParam[0]);

	   	// When the caption closes, its callback releases it, clears _cinemaMc so the next
	   	// _openCinema builds a new clip, and resumes the script.
	   	AreaMapCaption captionMc = new AreaMapCaption(mc, _cinemaMc, delegate(AreaMapCaption caption) { caption.release(); _cinemaMc = null; _wakeUpScript(); });
        addChild(mc);

        EventScriptManager.getInstance().sleep();
		return null;
    }

    private EventScriptReturnObject _cbAreaMapMoveCamp(ArrayList aParam)
    {
		PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
		AreaSymbol symbol = _getAreaIconAsIdType((int)spec.baseId, AreaIcon.ID_CAMP) as AreaSymbol;

        // Moves the view to the camp icon; the script sleeps until the move completes.
        EventScriptManager.getInstance().sleep();
		_field.moveSymbol(symbol, delegate() { _wakeUpScript(); } );
		return null;
    }

    private EventScriptReturnObject _cbAreaMapMoveDungeon(ArrayList aParam)
    {
 		PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
		AreaSymbol symbol = _getAreaIconAsIdType((int)spec.baseId, AreaIcon.ID_DUNGEON) as AreaSymbol;

        EventScriptManager.getInstance().sleep();
		_field.moveSymbol(symbol, delegate() { _wakeUpScript(); } );
		return null;
    }

    /*
	* カメラをボスの場所に移動
	*/
    private EventScriptReturnObject _cbAreaMapRouteBoss(ArrayList aParam)
    {
		// Only the first boss icon is used. With no boss icons the script is neither put to sleep
		// nor moved.
		foreach (AreaIconMonster boss in _aBossIcon) {
	        EventScriptManager.getInstance().sleep();
			_field.startMoveToIcon(boss, delegate() { _wakeUpScript(); } );
			break;
		}
		return null;
    }

    /*
	* カメラ移動制限変更
	*/
    private EventScriptReturnObject _cbAreaMapChangeCameraLimit(ArrayList aParam)
    {
    	// Passes the script's limit name straight to the field.
    	_field.changeLimit((string)aParam[0]);
		return null;
    }

	// 拠点攻略に戻る
    private EventScriptReturnObject _cbAreaMapFacilitiesOut(ArrayList aParam)
    {
		// No effect when the city menu isn't open.
		if (_cityMenu != null) {
			_cityMenu.exitFacilities();
		}
		return null;
    }

 	// モンスター合成画面へ移動する 戻り先：町モード
    private EventScriptReturnObject _cbAreaMapChangeMonsterSynth(ArrayList aParam)
    {
		// The synthesis screen is opened only after the script ends, through the process-change
		// end call.
		_scriptEndCall = SCRIPTEND_CALL_PROCESS_CHANGE;
        _nextProcess = ProcessMake.PROCESS_ID_SYNTH_MAIN;
	    return null;
    }

  	// スタミナ表示の切り替え
    private EventScriptReturnObject _cbAreaMapChangeDispStamina(ArrayList aParam)
    {
		// The switch is set to the opposite of the parameter: passing true turns the power-view
		// switch off.
		ProfileSystem.getInstance().setSystemSwitch(ProfileSystem.SYSTEM_SWITCH_POWER_VIEW, !Convert.ToBoolean(aParam[0]));
	    return null;
    }

	// 街にはいる
    private EventScriptReturnObject _cbAreaMapTownIn(ArrayList aParam)
    {
		// Also turns off the arrival message, so it is not shown on entering the town.
		_scriptEndCall = SCRIPTEND_CALL_TOWN_IN;
		_bArribalMessage = false;
		return null;
    }

	// 拠点の背景非表示
    private EventScriptReturnObject _cbAreaMapTownBgEnable(ArrayList aParam)
    {
		// Does nothing when the city menu isn't open. Otherwise the first parameter set to 1 shows
		// the background, and any other value hides it.
		if (_cityMenu != null) {
			_cityMenu.enableBG(AScomp.toInt(aParam[0]) == 1);
			// If the second parameter is 1, the script sleeps, the current phase is saved in
			// _eventRetPhase and the map moves to phase 31.
			if (AScomp.toInt(aParam[1]) == 1)
			{
				EventScriptManager.getInstance().sleep();
				_eventRetPhase = _phase;
				_phase = 31;
			}
		}
		return null;
    }

	// 大輸送使用
    private EventScriptReturnObject _cbAreaMapWingMove(ArrayList aParam)
    {
		// The three move commands share _scriptWingMove and the wing-move end call; they differ
		// only in the effect they select.
		_scriptWingMove = AScomp.toInt(aParam[0]);
		_scriptEndCall = SCRIPTEND_CALL_WING_MOVE;
		
		_scriptWingMoveEffect = SCRIPT_WINGMOVE_EFFECT_NORMAL;
		return null;
    }

	// 魔法陣移動
    private EventScriptReturnObject _cbAreaMapPortalMove(ArrayList aParam)
    {
		_scriptWingMove = AScomp.toInt(aParam[0]);
		_scriptEndCall = SCRIPTEND_CALL_WING_MOVE;

		_scriptWingMoveEffect = SCRIPT_WINGMOVE_EFFECT_GOTO;
		return null;
    }

 	// 移動
	private EventScriptReturnObject _cbAreaMapChangeCamp(ArrayList aParam)
	{
		_scriptWingMove = AScomp.toInt(aParam[0]);
		_scriptEndCall = SCRIPTEND_CALL_WING_MOVE;
		if (AScomp.toInt(aParam[1]) == 1) {
			_scriptWingMoveEffect = SCRIPT_WINGMOVE_EFFECT_MOVE;
		} else {
			// With no move effect, the field places the camp icon right away instead of animating.
			_scriptWingMoveEffect = SCRIPT_WINGMOVE_EFFECT_NONE;
			
			PlaceSpec spec = PlaceSpec.getSpecFromId(_scriptWingMove);
			AreaCamp camp = _getAreaIconAsIdType((int)spec.baseId, AreaIcon.ID_CAMP) as AreaCamp;
			_field.setIconPosition(camp);
		}
		return null;
	}

	// 道具・装備売却へ移動する
    private EventScriptReturnObject _cbAreaMapToolSellEnable(ArrayList aParam)
    {
		if (_cityMenu != null) {
			_cityMenu.enableToolSell(Convert.ToBoolean(aParam[0]));
		}
		return null;
	}

 	private EventScriptReturnObject _cbAreaMapGetAreaType(ArrayList aParam)
    {
    	return EventScriptReturnObject.CreateInteger(_areaProfile.m_areaType);
	}

	private EventScriptReturnObject _cbAreaMapGetAreaId(ArrayList aParam)
    {
		// Builds an area-level place id for the player's world and area, with a base value of 0.
		PlaceSpec spec = new PlaceSpec(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, 0);
    	return EventScriptReturnObject.CreateInteger(spec.m_placeId);
	}

 	private EventScriptReturnObject _cbAreaMapGetBaseId(ArrayList aParam)
    {
    	return EventScriptReturnObject.CreateInteger(ProfileSystem.m_profileUser.m_placeSpec.m_placeId);
	}

	/*
	* 1=パラメータすべている
	* -1=1 to -n
	*/
 	private EventScriptReturnObject _cbAreaMapIsPerson(ArrayList aParam)
    {
		// Returns 1 if every parameter is a character id found in the passenger list, and -1 at
		// the first one not found; with no parameters it returns 1. Example: passengers [3,7],
		// params [3,9] gives -1.
		int nRet = 1;

		foreach (int charId in aParam) {
			bool bIs = false;
			foreach (int festCharId in ProfileSystem.m_profileUser.m_aPassenger) {
				if (charId == festCharId) {
					bIs = true;
				}
			}
			
			if (!bIs) {
				nRet = -1;
				break;
			}
		}

    	return EventScriptReturnObject.CreateInteger(nRet);
	}

	/**
	* BGM変更　デフォルトかどうか
	*/
    private EventScriptReturnObject _cbAreaMapenableBGM(ArrayList aParam)
    {
   		// Any nonzero value sets _bDefaultBGM.
   		_bDefaultBGM = !(AScomp.toInt(aParam[0]) == 0);
		return null;
    }

	/********
	 * キャラクターアイコン表示変更
     */
    private EventScriptReturnObject _cbAreaMapDispCarriage(ArrayList aParam)
    {
    	// Any nonzero value shows the carriage.
    	_visibleCarriage(!(AScomp.toInt(aParam[0]) == 0));
		return null;
    }

   	/********
	 * キャラクターアイコン表示変更
	 * 引数：  AreaMapCarriageIcon("label_name")
	 */
    private EventScriptReturnObject _cbAreaMapCarriageIcon(ArrayList aParam)
    {
		// aParam[1] is read only when the label is not empty; an empty label falls back to the
		// walking sound.
		_moveFieldSe = ((string)aParam[0] != string.Empty) ? AScomp.toInt(aParam[1]) : (int)SOUND_LABEL_MENU00.FLD_P_WALK2;	// 乗用SE・徒歩SE
    	_carriageIcon.changeIcon((string)aParam[0]);
		return null;
    }

 	/********
	 * キャラクターアニメーション変更
	 * 引数：  AreaMapCarriageIconAnime("label_name")
	 */
    private EventScriptReturnObject _cbAreaMapCarriageIconAnime(ArrayList aParam)
    {
    	_carriageIcon.chagneIconAnime((string)aParam[0]);
		return null;
    }
    
    /********
     * 移動中にSEを変更する
     */
    private EventScriptReturnObject _cbAreaMapMoveFieldSe(ArrayList aParam)
    {
		// A third parameter of -1 means remove: every entry on the route given by the first two
		// parameters is dropped by building a new list. Any other value adds an entry, and
		// duplicates are not checked.
		if (AScomp.toInt(aParam[2]) != -1) 
		{
			AreaMoveFieldSe se = new AreaMoveFieldSe(AScomp.toInt(aParam[0]), AScomp.toInt(aParam[1]), AScomp.toInt(aParam[2]));
			_aMoveFieldSe.Add(se);
		} 
		else 
		{ 
			ArrayList aList = new ArrayList();

			foreach(AreaMoveFieldSe se in _aMoveFieldSe) {
				if (!se.isRoute(AScomp.toInt(aParam[0]), AScomp.toInt(aParam[1]))) {
					aList.Add(se);
				}
			}
			_aMoveFieldSe = aList;
		}
		return null;
    }

    /********
     * メニューの表示制御
     */
    private EventScriptReturnObject _cbAreaMapDispMenu(ArrayList aParam)
    {
		// Any nonzero value sets the flag that enables the system menu.
		_bSystemMenuEventEnable = !(AScomp.toInt(aParam[0]) == 0);
		return null;
    }

    /********
     * カンパ名前のON/OFF変更
     */
    private EventScriptReturnObject _cbAreaMapCampNameDisp(ArrayList aParam)
    {
		foreach (AreaIconBase icon in _aIcon) {
			// Only camp and dungeon icons are affected; town icons keep their name setting.
			if (icon.m_iconType == AreaIcon.ID_CAMP || icon.m_iconType == AreaIcon.ID_DUNGEON) {
				AreaSymbol camp = icon as AreaSymbol;
				camp.visibleName(Convert.ToBoolean(aParam[0]));
			}
		}
		return null;
    }

	// ヒントメッセージ(べつにひまならお話してもいいし～～の表示）
    private EventScriptReturnObject _cbAreaMapHintMessage(ArrayList aParam)
    {
		// Does nothing and returns null.
		return null;
    }

	// 道場へ行かないで帰る
    private EventScriptReturnObject _cbAreaMapDojoCancel(ArrayList aParam)
    {
		_scriptEndCall = SCRIPTEND_CALL_STARTPHASE;
		return null;
    }

	// キャンプのアイコンタイプ変更
    private EventScriptReturnObject _cbAreaMapChangeCampIcon(ArrayList aParam)
    {
		// Changes the icon only when the camp is in the player's current area. The change is also
		// recorded in the user profile under the full place id.
		PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		if (ProfileSystem.m_profileUser.m_placeSpec.isArea(spec))
		{
			AreaCamp camp = _getAreaIconAsIdType((int)spec.baseId, AreaIcon.ID_CAMP) as AreaCamp;
			camp.changeIconMc((string)aParam[1], (string)aParam[2]);
	 		ProfileSystem.m_profileUser.addChangeCampIcon(AScomp.toInt(aParam[0]), (string)aParam[1]);
		}
		return null;
    }

    private EventScriptReturnObject _cbAreaMapSetMonsterInCamp(ArrayList aParam)
    {
		int nSpeciesId = AScomp.toInt(aParam[0]);
		int nPlaceId   = AScomp.toInt(aParam[1]);
		float ox	   = AScomp.toFloat(aParam[2]);
		float oy	   = AScomp.toFloat(aParam[3]);

		AreaIconCampMonster ina = _getAreaIconCampMonster(nSpeciesId, nPlaceId);
		if (ina != null) {
			// A camp monster with the same species and place is created only once.
			return null;		// 既につくってあったらもうつくらない
		}
		// Keeps the low 8 bits of the place id as the camp icon id; for example 0x0305 gives 5.
		AreaCamp camp = _getAreaIconAsIdType(nPlaceId & 0xFF, AreaIcon.ID_CAMP) as AreaCamp;

		bool bLoad = true;
		// bLoad lets the load callback report completion. If loading finishes before the check
		// below, bLoad is already false and no sleep is issued; otherwise the script sleeps and
		// the callback wakes it.
		AreaIconCampMonster monster = new AreaIconCampMonster(nSpeciesId, _priority, nPlaceId, ox, oy, (ox > 0), _prevPhase > 3, delegate() { bLoad = false; EventScriptManager.getInstance().wakeup(null); } );
        _field.addIcon(monster);
		monster.setup(camp.m_orgPoint);		// あとで表示されてるところに合わせないとね
		_field.initLookPoint();
		_field.control();
		_aEtcIcon.Add(monster);

		if (bLoad)
			EventScriptManager.getInstance().sleep();
		return null;
    }

    private EventScriptReturnObject _cbAreaMapResetMonsterInCamp(ArrayList aParam)
    {
		// Removal waits for the icon's remove callback. That callback takes the icon off the
		// field, splices it out of _aEtcIcon, releases it and wakes the script. The script sleeps
		// only if a matching monster exists.
		AreaIconCampMonster monster = _getAreaIconCampMonster(AScomp.toInt(aParam[0]), AScomp.toInt(aParam[1]));
		if (monster != null) {
			monster.remove(delegate() { _field.delIcon(monster); _field.initLookPoint(); _field.control();int nIndex = AScomp.indexOf(_aEtcIcon, monster); AScomp.splice(_aEtcIcon, nIndex, 1, null);monster.release();EventScriptManager.getInstance().wakeup(null); });	// 消すときだけはロード終わりを待つような仕組み
	        EventScriptManager.getInstance().sleep();
		}
		return null;
    }

    /**
     * 戦闘後に発生するイベントスクリプトフェーズの判定のときは、時差無しでこのイベントスクリプトは判定対象にいれるものとする。
     */
    private EventScriptReturnObject _cbAreaMapIgnoreEventAreaMapStart(ArrayList aParam)
    {
    	// Adds the script id to the manager's temporary ignore set through addIgnoreTemp.
    	uint id = AScomp.toUint(aParam[0]);
		EventScriptManager.getInstance().addIgnoreTemp(id);	// どの順番であっても、一時的に一度だけ無視配列に入れといて
		return null;
    }

    private AreaIconCampMonster _getAreaIconCampMonster(int speciesId, int placeId)
    {
		// Linear search of the extra icons for the first camp-monster icon with the same species
		// and place ids; returns null if none matches.
		foreach (AreaIconBase icon in _aEtcIcon) {
			if (icon.m_iconType == AreaIcon.ID_CAMPMONSTERICON) 
			{
				AreaIconCampMonster mon = icon as AreaIconCampMonster;
				if (mon.m_speciesId == speciesId && mon.m_placeId == placeId) 
				{
    				return icon as AreaIconCampMonster;		// 既にいたらもうつくらない
				}
			}
		}
		return null;
    }

    private AreaIconExtra _getAreaIconExtra(int id, int type = AreaIcon.ID_EXTRA)
    {
		// Returns the first icon in _aEtcIcon of the given type, by default ID_EXTRA, whose id
		// matches; otherwise null.
		foreach (AreaIconBase icon in _aEtcIcon) {
			if (icon.m_iconType == type) 
			{
				AreaIconExtra obj = icon as AreaIconExtra;
				if (obj.m_id == id) 
				{
    				return obj;
				}
			}
		}
		return null;
    }

}
