/*
 * Runs the area-map phases for travel: the briefing before a move, picking a wing-move
 * destination, confirming what the jump costs in items or gems, sending the wing-move request to
 * the server, playing the movement effect, and running event scripts and handling how they end.
 * Most phases pair a setup method with a control method that polls its window, menu or effect each
 * frame and calls _step to move on. The phases share state through fields such as _wingMove,
 * _scriptWingMove, _scriptWingMoveEffect, _nextPhase, _nextProcess and _bUseGemOnJump. A typical
 * move goes from the briefing or destination menu through the cost dialogs to _stepWingMoveStart,
 * then _cbRecieveWingMove, _controlDirect and the wing-move script and end phases. _initEvent
 * links the numbered script commands to this class's handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.display;
using pumpkin.ui.layout;
using pumpkin.ui.layout.util;
using pumpkin.ui.text;

using UnityEngine;

// エリアマップのフェーズ
public partial class AreaMap : ProcessBase
{
	/// <summary>
	/// Builds the ParadeBriefing window for the base the user is heading to. The briefing data
	/// comes from one of two places: parade data stored on ProfileSystem, or the current camp's own
	/// briefing for the target base.
	/// </summary>
	void _stepBriefing()
	{
		ProfileBriefing profileBriefing = ProfileSystem.getInstance().m_paradeBriefingInfo;

		Sprite priorityMc = _priority.getPriorityMc( PriorityAreaMap.PRIO_UI );

		// With no stored parade data, the briefing comes from the camp icon of the current base,
		// looked up for the target base id.
		if( profileBriefing == null ) 
		{
			AreaCamp areaCamp = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId , 0 ) as AreaCamp;

			profileBriefing = areaCamp.getProfileBriefing( ProfileSystem.m_profileUser.m_toBaseId );
		}
		else {
			_stepFadeIn();
			mapInMode = 0;					// ディープリンクの最後の処理
			ProfileSystem.m_profileUser.m_toBaseId = ProfileSystem.getInstance().m_paradeBriefingBaseId;

			// Clearing the stored data here means it is used only once; the next briefing takes
			// the camp branch.
			ProfileSystem.getInstance().clearParadeBriefingData();	
		}

		AreaCamp areaToCamp = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_toBaseId , 0 ) as AreaCamp;

		// Any earlier briefing is released before it is replaced, so only one ParadeBriefing is
		// alive at a time.
		if( _briefing != null ) _briefing.release();
		_briefing = new ParadeBriefing( priorityMc , profileBriefing , areaToCamp.m_campInfo  );
	}

	/// <summary>
	/// 制御
	/// </summary>
	void _controlBriefing()
	{
		_briefing.control();				// ボトムの更新

		// The result fields are copied into locals first, because the normal path below releases
		// the briefing and sets it to null.
		if( _briefing.isEnd() )
		{
			bool			bWingMode = _briefing.m_bWingMode;
			bool			bCancel = _briefing.m_bCancel;
			int				exitCommand = _briefing.m_exitCommand;

			// Wing mode builds the destination from the user's current world and area plus the
			// target base id. It then goes to the item-cost dialog instead of releasing the
			// briefing here.
			if( bWingMode ) {
				// 拠店から来た場合
				_wingMove = new PlaceSpec(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, ProfileSystem.m_profileUser.m_toBaseId);
				_step( PHASE_JUMP_ON_USE_CHIMERAS_WING , true );
				
			} else {
				// Each of exit commands 2 to 5 stores a different process id in _nextProcess,
				// steps to phase 10 and returns at once, so the code below does not run.
				if( exitCommand == 4 )				// パレード
				{
					_nextProcess = 11;
					_step( 10 , true );
					return;
				}
				else if( exitCommand == 2 )		// 強化
				{
					_nextProcess = 24;
					_step( 10 , true );
					return;
				}
				else if( exitCommand == 3 )			// 街
				{
					_nextProcess = 21;
					_step( 10 , true );
					return;
				}
				else if( exitCommand == 5 )		// フレンド検索
				{
					_nextProcess = 58;
					_step( 10 , true );
					return;
				}
				else if( exitCommand == 100 ) {		// 戦友
					isBattleSkip = true;
				}

				// 正常
				_briefing.release();
				_briefing = null;

				// Cancelling restarts the map. Otherwise the camera moves toward the target base.
				if( bCancel ) _stepRestart();
				else _goArrow();
			}
		}
	}

	/// <summary>
	/// 矢印向きのパネルへ
	/// </summary>
	void _goArrow()
	{
		// A target of -1 leaves _selectIcon as it was, so _moveField heads for whatever icon was
		// selected before.
		if( ProfileSystem.m_profileUser.m_toBaseId != -1 ) 
		_selectIcon = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_toBaseId , 0 );

		_moveField();	// 選択アイコンへ
	}

	/*---------------------------------------------------------------------------------------------
		WingMove選択
	-----------------------------------------------------------------------------------------------*/

	/// <summary>
	/// 入場
	/// </summary>
	void _stepWingMoveMenuIn()
	{
		// All map UI is switched off while the wing-move menu is open; a later restart turns it
		// back on.
		_enableAllUI( false );
	}

	/// <summary>
	/// WingMove移動選択画面表示
	/// </summary>
	void _controlWingMoveMenuIn()
	{
		// The entry phase does not wait for anything: its first control call moves straight on to
		// the selection phase.
		_step(PHASE_WING_MOVE_SELECT, true);
	}

	/// <summary>
	/// 移動選択開始
	/// </summary>
	void _stepWingMoveSelect()
	{
		_field.stop();

		// The field is stopped first so the map does not scroll under the menu. The menu is drawn
		// on the menu priority layer and gets the first registered file name.
		_areaWingMoveMenu = new AreaWingMoveMenu(_priority.getPriorityMc(PriorityAreaMap.PRIO_MENU), (string)_aRegistFileName[0]);
	}

	/// <summary>
	/// 移動選択中
	/// </summary>
	void _controlWingMoveSelect()
	{
		_areaWingMoveMenu.control();

		if( _areaWingMoveMenu.isDone() )
		{
			// A null selection means the menu closed without a destination, and the map restarts.
			if( _areaWingMoveMenu.m_selectedAreaCamp == null )
			{
				// 選択されなかった
				_stepRestart();
			}
			else
			{
				// 飛んで移動
				_startWingMove( _areaWingMoveMenu.m_selectedAreaCamp );
			}

			// The menu is released in both cases, but only after its result has been read.
			_areaWingMoveMenu.release();
			_areaWingMoveMenu = null;
		}
	}

	/// <summary>
	/// Wing移動コールバック
	/// </summary>
	void _cbEndWingMoveSelect( AreaCampListParam placeParam ) {}

	/// <summary>
	/// Wing移動開始
	/// </summary>
	void _startWingMove( AreaCampListParam campParam )
	{
		// Records the chosen destination for the later phases. A destination whose area is not
		// enabled gets a message window; clicking it restarts the map, and the map waits in phase
		// 0 until then.
		_bWingMove = true;
		_wingMove = campParam.m_place;

		if( !ProfileSystem.m_profileUser.isEnableArea(_wingMove, -1) )
		{
			_charWnd.openMessages(new ArrayList() { MessageManager.getInstance().getMessage(PHASE_LOGIN_BONUS) }, 49, 2, 1, true, null);
			_charWnd.setClickCallback(new ZnCallback.DefaultCallback(() => {
				_stepRestart();
			}));
			_step( 0, true );
		}
		else {
			// An allowed destination goes on to the dialog that asks whether to spend items on the
			// jump.
			_step(PHASE_JUMP_ON_USE_CHIMERAS_WING, true);
		}
	}

	/// <summary>
	/// ウィングで飛び先の拠点ワード取得
	/// </summary>
	string _getBaseName( int baseId )
	{
		// Returns the display name of the base. Camp type 2 uses fixed message 967 instead of the
		// camp's own m_name.
		AreaCampProfile profileCamp = _getCampProfile( baseId );
		string baseName = string.Empty;
		if (profileCamp.m_type != 2) {
			baseName = profileCamp.m_name;
		} else {
			baseName = MessageManager.getInstance().getMessage(967);
		}

		return baseName;
	}

	/// <summary>
	/// ワープ開始
	/// </summary>
	void _stepWingMoveStart()
	{
		_enableButton(false);
		_visibleSystemMenu( false );

		bDisableAreaMapInEvent = false;

		_aControlEventId = new List<uint>();

		// WingMoveを始める前にどこにいたか記憶
		AreaNameCaption.setPrevWorldArea(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId);
		
		// When a script has set _scriptWingMove, the request sends -1 as the base id; otherwise it
		// sends the place id picked by the user.
		int moveBaseId = ( _scriptWingMove != -1 ) ? -1 : _wingMove.m_placeId;

		// jumpingCost stays -1 unless the gem dialog set _bUseGemOnJump, in which case the gem
		// cost between the current area and the destination area is sent. The flag is cleared
		// right away so a later jump does not charge gems again.
		int jumpingCost = -1;
		if (_bUseGemOnJump) {
			List<AreaJumpingCost> areaJumpingCostList = ProfileSystem.getInstance().m_areaJumpingCostList;
			jumpingCost = AreaJumpingCost.getJumpingCost(areaJumpingCostList, ProfileSystem.m_profileUser.m_areaId, 
				_wingMove.area, _bUseGemOnJump);
		}
		_bUseGemOnJump = false;

		// isSameArea is true when the current area's type is 0; it does not compare area ids.
		bool isSameArea = _areaProfile.m_areaType == 0;

		// After the request is queued, the current base is saved in m_movePrev; _cbRecieveWingMove
		// uses it as the start camp of the movement effect.
		NetMediator.getInstance().request(new NetTaskWingMove(
			new ZnCallback.NetResultCallback( _cbRecieveWingMove ) ,
			moveBaseId ,
			isSameArea ,
			jumpingCost
		) );

		// 移動元の拠点を記憶
		_areaProfile.m_movePrev = ProfileSystem.m_profileUser.m_baseId;

		// 他の街で遊んでた人のデータをリセット
		AreaMapCityMenu.g_townInCharId = -1;
		// Clears the town-visit data left over from the previous location.
		AreaMapCityMenu.g_townInMessage = null;
	}

	void _controlWingMoveStart() {}

	/// <summary>
	/// Handles the server reply to the wing move. It picks, from _scriptWingMoveEffect and the area
	/// type, which effect to play and which phase or process follows.
	/// </summary>
	void _cbRecieveWingMove( NetResult res )
	{
		// A script-set base id takes priority over the user's pick, as in the request.
		int baseId = (_scriptWingMove != -1) ? _scriptWingMove : _wingMove.m_placeId;
		PlaceSpec placeSpec = PlaceSpec.getSpecFromId(baseId);

		// Effect 4 goes to phase 53 with mapInMode 1 and returns early, so the boss-icon cleanup
		// at the end is skipped.
		if (_scriptWingMoveEffect == 4) {
			mapInMode = 1; // ホームコート移動へ
			_step(53, true);
			return;
		} else if( _scriptWingMoveEffect == 2 ) {
			// 戦友から
			_setAreaProfile( res.data , true );

			// Effect 2 loads the new profile at once and places the carriage icon inside the
			// destination camp's icon, at the display index of the child named CarriageNull.
			_profileDataLoad( placeSpec.baseId );

			AreaCamp camp = _getAreaIconAsIdType( placeSpec.baseId , 0 ) as AreaCamp;

			MovieClip iconMc = camp.getIconMc();
			iconMc.addChildAt( _carriageIconMc , iconMc.getChildIndex( iconMc.getChildByName( "CarriageNull" ) ) );

			_step( PHASE_WING_MOVE_SCRIPT , true );
		}
		else if( _areaProfile.m_areaType == 0 
			|| _scriptWingMoveEffect == 1
			|| _scriptWingMoveEffect == 3 )
		{
			// bSameArea compares the destination's area with the user's current area. For example,
			// moving from area 3 to a base in area 3 is true, and to area 4 is false.
			bool bSameArea = placeSpec.area == ProfileSystem.m_profileUser.m_areaId;

			// Each case builds a different effect, always from the camp saved in m_movePrev to the
			// destination camp. Only the plain wing effect (case 0) gets the lift-off callback,
			// and it is marked m_jumpEnd when the move leaves the area.
			switch( _scriptWingMoveEffect ) {
			case 0:
				AreaEffectWingMove wingMove = new AreaEffectWingMove( _field , _carriageIconMc , _getAreaIconAsIdType( _areaProfile.m_movePrev, 0 ) as AreaCamp , _getAreaIconAsIdType( placeSpec.baseId , 0 ) as AreaCamp , new ZnCallback.DefaultCallback( _cbWingMoveOutEffect ) );
				if(	!bSameArea ) wingMove.m_jumpEnd = true;
				_direct = wingMove;
				break;
			case 1:
				_direct = new AreaEffectMove( _field , _carriageIconMc , _getAreaIconAsIdType( _areaProfile.m_movePrev, 0 ) as AreaCamp , _getAreaIconAsIdType( placeSpec.baseId , 0 ) as AreaCamp );
				break;
			case 3:
				_direct = new AreaEffectGoto( _field , _carriageIconMc , _getAreaIconAsIdType( _areaProfile.m_movePrev, 0 ) as AreaCamp , _getAreaIconAsIdType( placeSpec.baseId , 0 ) as AreaCamp );
				break;
			}

			// The effect selector is put back to 0 so the next wing move uses the plain effect
			// unless a script sets it again.
			_scriptWingMoveEffect = 0;

			// 同じエリアならその場でプロファイルを更新する
			if( bSameArea )
			{
				// Within the same area, the new area profile is applied now, finished quests are
				// cleared and the profile data for the new base is reloaded. After the effect, the
				// wing-move script phase runs.
				_setAreaProfile( res.data , true );
				
				_aEQuestFinish.Clear();
				_profileDataLoad( PlaceSpec.getSpecFromId( baseId ).baseId );

				_nextPhase = PHASE_WING_MOVE_SCRIPT;
			}
			else
			{
				// Leaving the area sets m_bWingMoveIn and queues process 6 through phase 10, to
				// run after the effect finishes.
				ProfileSystem.getInstance().m_bWingMoveIn = true;
				_nextProcess = 6;
				_nextPhase = 10;
			}

			// PHASE_DIRECT plays _direct and then steps to the _nextPhase chosen above.
			_step( PHASE_DIRECT , true );
		}
		else
		{
			// Any other case skips the movement effect and goes straight to process 6.
			_nextProcess = 6;
			_step( 10 , true );
		}
		
		// ボスアイコンの更新
		if( _aBossIcon.Count > 0 )
		{
			// Removes the boss icon of each route that no longer has boss info in the current area
			// profile. The index is looked up again for each route because every removal shifts
			// the later entries of _aBossIcon.
			foreach( AreaRouteProfile routeProfile in _areaProfile.m_aRoute )
			{
				int index = _getBossIconIndex( routeProfile.m_id );

				if( index != -1 && routeProfile.m_bossInfo == null )			// ボスアイコンを管理しているテーブルにあって、かつボス情報がない
				{
					// アイコン削除
					AreaIconBoss iconBoss = _aBossIcon[ index ] as AreaIconBoss;
					_field.delIcon( iconBoss );

					// アイコンデータ削除
					AScomp.splice( _aBossIcon , index , 1 , null );
				}
			}
		}
	}
	/// <summary>
	/// Called by AreaEffectWingMove during the effect. It switches the field move sound to id 84
	/// and changes the carriage icon.
	/// </summary>
	void _cbWingMoveOutEffect()
	{
		_moveFieldSe = 84;
		_carriageIcon.changeIcon(string.Empty);		// 荷物持ち上げ
	}

	// WingMoveスクリプト
	void _stepWingMoveScript()
	{
		// 別のエリアに行った場合
		_updateCampArrowButton();

		// Starts an empty list of events run in this phase, so each matching town event can start
		// at most once here.
		_aInitEventId = new List<uint>();
	}

	/// <summary>
	/// Each call asks the script manager to start an event. The filter accepts an event id only the
	/// first time it is seen and records it, so an event that already ran is not started again.
	/// When no event starts, the move ends.
	/// </summary>
	void _controlWingMoveScript()
	{
		// 街のイベントを見る
		if( EventScriptManager.getInstance().checkStart( null , PROCESS_ID_DEBUG_MENU , 
			(uint eventId,ArrayList aParam) => {
				// すでに実行されたイベントは実行しない
				if( _aInitEventId.IndexOf(eventId) == -1 )
				{
					_aInitEventId.Add(eventId);
					return true;
				}
				return false;
			} ,null) ) {
			_step( PHASE_EVENT_SCRIPT , true );
		} 
		else
		{
			_step( PHASE_WING_MOVE_END , true );
		}
	}

	/// <summary>
	/// WingMove終了
	/// </summary>
	void _stepWingMoveEnd()
	{
	}

	/// <summary>
	/// WingMove待ち
	/// </summary>
	void _controlWingMoveEnd()
	{
		// 読み込み完了
		if (ResourceManager.getInstance().isLoaded(string.Empty))
		{
			// Waits until ResourceManager reports that loading is done. A zoomed field first goes
			// to phase 23; otherwise the map restarts.
			_bWingMove = true;
			
			// 補正カメラだったらもどす
			if( _field.m_bZoom )
			{
				_step( 23 , true );
			}
			else
			{
				_stepRestart();
			}
		}
	}

	/// <summary>
	/// Stops the field and opens a two-choice message window (message 141) asking whether to leave
	/// the dungeon.
	/// </summary>
	void _stepDungeonOut()
	{
		_field.stop();

		_charWnd.open( MessageManager.getInstance().getMessage( 141 ) , 49 , 1 , 0 , true ,null); 
	}

	/// <summary>
	/// 待機中（ユーザーから次の動作が選択されるのを待つ）
	/// </summary>
	void _controlDungeonOut()
	{
		if( _charWnd.isClosed() )
		{
			// Choice 0 starts the wing move. Any other choice restarts the map.
			if( _charWnd.getSelectId() == 0 )
			{
				_step(PHASE_WING_MOVE_START, true);
			}
			else
			{
				_stepRestart();
			}
		}
	}

	/// <summary>
	/// 拠点に戻る
	/// </summary>
	void _stepGotoCamp()
	{
		_field.stop();

		// Starts event 219 only if the place id in the event's first parameter equals the user's
		// current place. If it starts, the map switches to the event-script phase; if not, the
		// phase stays here.
		if( EventScriptManager.getInstance().checkStart( null , 219 , 
			(uint eventId,ArrayList aParam)=>{
			PlaceSpec placeSpec = PlaceSpec.getSpecFromId(
				AScomp.toInt(aParam[0])
			);
			return placeSpec.isEqual( ProfileSystem.m_profileUser.m_placeSpec );

		} ,null) )
		{
			_step( PHASE_EVENT_SCRIPT , true );
		}
	}

	/// <summary>
	/// When no event took over, the next control call starts the wing move.
	/// </summary>
	void _controlGotoCamp()
	{
		_step(PHASE_WING_MOVE_START , true );
	}

	/// <summary>
	/// ウィング移動の前に翼石を使用する場合のダイアログを表示
	/// </summary>
	void _stepJumpOnUseChimerasWing()
	{
		// Item cost (gem flag false) of jumping from the current area to the destination area. It
		// is put into message 2771 through its {0} placeholder.
		List<AreaJumpingCost> areaJumpingCostList = ProfileSystem.getInstance().m_areaJumpingCostList;
		int cost = AreaJumpingCost.getJumpingCost(areaJumpingCostList, ProfileSystem.m_profileUser.m_areaId, 
			_wingMove.area, false);

		string template = MessageManager.getInstance().getMessage(2771);
		string message = string.Format(template, cost);
		string okText = MessageManager.getInstance().getMessage(1);
		string cancelText = MessageManager.getInstance().getMessage(2);

		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addTexts(new string[] { message });
		config.addYesNoButton(okText, cancelText);
		// The window closes itself after a button is pressed and then calls the callback below;
		// the control method only needs to keep it updated each frame.
		config.addClosedCallback(_cbOnClosejumpingItemUseYesNoWindow);
		config.addAutoClose(true);

		_jumpingItemUseYesNoWindow = new WindowYesNoWindow(config);
	}

	/// <summary>
	/// 翼石使用確認ダイアログ待ち
	/// </summary>
	void _controlJumpOnUseChimerasWing()
	{
		_jumpingItemUseYesNoWindow.control();
	}

	/// <summary>
	/// 翼石使用確認ダイアログでどのボタンを押したか
	/// </summary>
	void _cbOnClosejumpingItemUseYesNoWindow(WindowYesNoWindow window)
	{
		// The answer is read before the window is released and set to null.
		bool yes = _jumpingItemUseYesNoWindow.m_bWasYes;

		_jumpingItemUseYesNoWindow.release();
		_jumpingItemUseYesNoWindow = null;

		if (!yes) {
			// Declining returns to the phase that opened the dialog.
			_step(_prevPhase, false);
			return;
		}

		ProfileUser user = ProfileSystem.m_profileUser;
		ProfileItemInventory itemInventoryProfile = user.getProfileItemInventoryBySpec(
				ItemSpec.getSpecFromId(PROCESS_ID_DEBUG_MENU), false);
		// A missing inventory entry counts as zero items.
		int itemNum = itemInventoryProfile == null ? 0 : itemInventoryProfile.m_num;

		List<AreaJumpingCost> areaJumpingCostList = ProfileSystem.getInstance().m_areaJumpingCostList;
		int cost = AreaJumpingCost.getJumpingCost(areaJumpingCostList, user.m_areaId, 
				_wingMove.area, false);

		// The cost is worked out again so it matches the dialog. For example, holding 2 items with
		// a cost of 3 goes to the gem dialog; holding 3 starts the move.
		if( itemNum >= cost ) {
			// 翼石足りていた
			_step(AreaMap.PHASE_WING_MOVE_START, false);
		} else {
			_step(AreaMap.PHASE_JUMP_ON_USE_GEM, false);
		}
	}

	/// <summary>
	/// ウィング移動の前にジェムを消費してワープするダイアログを表示
	/// </summary>
	void _stepJumpOnUseGem()
	{
		// Same lookup as the item dialog, but with the gem flag set, so it gives the gem price of
		// the same jump.
		List<AreaJumpingCost> areaJumpingCostList = ProfileSystem.getInstance().m_areaJumpingCostList;
		int cost = AreaJumpingCost.getJumpingCost(areaJumpingCostList, ProfileSystem.m_profileUser.m_areaId, 
				_wingMove.area, true);

		string format = MessageManager.getInstance().getMessage(2772);
		string message = string.Format(format, cost);
		string okText = MessageManager.getInstance().getMessage(1);
		string cancelText = MessageManager.getInstance().getMessage(2);

		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addTexts(new string[] { message });
		config.addYesNoButton(okText, cancelText);
		config.addClosedCallback(_cbOnClosejumpingGemUseYesNoWindow);
		config.addAutoClose(true);

		_jumpingGemUseYesNoWindow = new WindowYesNoWindow(config);
	}

	/// <summary>
	/// ジェム消費確認ダイアログ待ち
	/// </summary>
	void _controlJumpOnUseGem()
	{
		_jumpingGemUseYesNoWindow.control();
	}

	/// <summary>
	/// ジェム消費確認ダイアログでどのボタンを押したか
	/// </summary>
	void _cbOnClosejumpingGemUseYesNoWindow(WindowYesNoWindow window)
	{
		bool yes = _jumpingGemUseYesNoWindow.m_bWasYes;

		_jumpingGemUseYesNoWindow.release();
		_jumpingGemUseYesNoWindow = null;

		if (!yes) {
			_step(_prevPhase, false);
			return;
		}

		List<AreaJumpingCost> areaJumpingCostList = ProfileSystem.getInstance().m_areaJumpingCostList;
		int cost = AreaJumpingCost.getJumpingCost(areaJumpingCostList, ProfileSystem.m_profileUser.m_areaId, 
				_wingMove.area, true);

		// Enough gems sets _bUseGemOnJump, which makes _stepWingMoveStart send this cost with the
		// request.
		if( ProfileSystem.m_profileUser.m_gem >= cost ) {
			// ジェム足りていた
			_bUseGemOnJump = true;
			_step(AreaMap.PHASE_WING_MOVE_START, false);
		} else {
			// ジェム足りてなかった
			_step(AreaMap.PHASE_JUMP_ON_SHORTAGE_GEM, false);
		}
	}

	/// <summary>
	/// ジェム消費のためにジェム足りないダイアログを表示
	/// </summary>
	void _stepJumpOnShortageGem()
	{
		List<AreaJumpingCost> areaJumpingCostList = ProfileSystem.getInstance().m_areaJumpingCostList;
		int cost = AreaJumpingCost.getJumpingCost(areaJumpingCostList, ProfileSystem.m_profileUser.m_areaId, 
				_wingMove.area, true);

		// The message shows the shortfall, not the full price. For example, a cost of 30 with 12
		// gems shows 18.
		string message = Printf.printf(new object[] { MessageManager.getInstance().getMessage(1969) ,
			cost - ProfileSystem.m_profileUser.m_gem });
		string closeText = MessageManager.getInstance().getMessage(1938);

		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addTexts(new string[] { message });
		config.addCloseButton(closeText);
		config.addClosedCallback(_cbOnClosejumpingGemShortageConfirmWindow);
		config.addAutoClose(true);

		_jumpingGemShortageConfirmWindow = new WindowYesNoWindow(config);
	}

	/// <summary>
	/// ジェム足りないダイアログ表示中
	/// </summary>
	void _controlJumpOnShortageGem()
	{
		_jumpingGemShortageConfirmWindow.control();
	}

	/// <summary>
	/// ジェム足りないダイアログ閉じる
	/// </summary>
	void _cbOnClosejumpingGemShortageConfirmWindow(WindowYesNoWindow window)
	{
		_jumpingGemShortageConfirmWindow.release();
		_jumpingGemShortageConfirmWindow = null;

		// Closing the shortage window returns to the previous phase without moving.
		_step(_prevPhase, false);
	}

	/*
	   _____      __  __            _   
	  | ____|_  _|  \/  | __ _  ___| |_ 
	  |  _| \ \/ / |\/| |/ _` |/ __| __|
	  | |___ >  <| |  | | (_| | (__| |_ 
	  |_____/_/\_\_|  |_|\__,_|\___|\__|
	*/
	// エフェクト開始
	void _stepDirect()
	{  
		// Starts the effect built in _cbRecieveWingMove and resets the landing wait.
		_direct.start();
		_landWait = 0f;                      // 着地演出余韻ウェイト
	}

	/// <summary>
	/// 余韻ウェイトに入る
	/// </summary>
	void _stepDirectInWait() {
		// 移動内余韻中のフラグ
		ProfileSystem.getInstance().m_bWingMoveIn = false;
		// Clears the in-move flag set when leaving the area, and resets the landing wait.
		_landWait = 0f;
	}
	/// <summary>
	/// エフェクト実行
	/// </summary>
	void _controlDirect()
	{
		// Once the effect reports that it has finished, any positive _landWait is counted down by
		// 0.033 per call before release. For example, 0.1 goes to about 0.067, 0.034 and 0.001,
		// then below zero, so four calls wait and the fifth releases.
		if( !_direct.Control() )
		{
			// 着地演出最後の余韻ウェイト
			if( _landWait > 0 )
			{
				_landWait -= 0.033f;
				return;
			}

			_direct.Release();
			// The effect is released and set to null before stepping, so the next move builds a
			// new one.
			_direct = null;                     // ＧＣさせる

			_step( _nextPhase , true );
		}
	}

	/*
	   _____                 _   ____       _       _   
	  | ____|_   _____ _ __ | |_/ ___|  ___| |_ _   _ _ __  
	  |  _| \ \ / / _ \ '_ \| __\___ \ / _ \ __| | | | '_ \ 
	  | |___ \ V /  __/ | | | |_ ___) |  __/ |_| |_| | |_) |
	  |_____| \_/ \___|_| |_|\__|____/ \___|\__|\__,_| .__/ 
	                                                 |_|    
	 */
	/// <summary>
	/// スクリプト実行
	/// </summary>
	void _stepEventScript()
	{
		// 共通処理
		_scriptEndCall = 0;					// 復帰・維持
		// Defaults for every script: end code 0 returns to the previous phase, and -1 means no
		// script-set wing-move base. A script can change them while it runs.
		_scriptWingMove = -1;

		_bMoveHelp = false;

		_field.stop();

		// The field is stopped and its icons disabled so taps on the map do not act while the
		// script runs.
		_enableFieldIcon(false);
	}
	void _controlEventScript() {
		// 終了
		if (EventScriptManager.getInstance().isShutdown())
		{
			// Once the script manager shuts down, the exit handling below runs.
			_exitEventScript();
		}

		// -- 共通 --
		if( _itemMenuPrice != null ) _itemMenuPrice.control();

	}

	// Runtime 以外の制御はここから抜ける
	bool _exitEventScript() {
		// 終了処理
		switch ( _scriptEndCall ) {
			// Code 0 restores the previous phase by assigning _phase directly. Only phase 9 also
			// restarts the field that _stepEventScript stopped.
			case 0:
			{
				// 復帰・維持
				_phase = _prevPhase;

				switch( _phase )
				{
				case 9:
					_field.start();
					break;
				}
				break;
			}

			case 3:		// イニシャルに戻る
				_step( 10 , true );
				break;

			case 1:		// 拠点カメラに戻る
				_visibleSystemMenu( false );
				_enableButton( false );

				// Code 1 hides the menus and buttons and focuses the camera on the user's current
				// base camp.
				AreaCamp yourAreaCamp = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId , 0 ) as AreaCamp;
				_forcusInCity( yourAreaCamp );
				break;

			case 2:		// Wing移動
				_step( PHASE_WING_MOVE_START , true );
				break;

			// Code 4 goes to the boss start phase when no boss camp is recorded (-1); otherwise it
			// goes to phase 60.
			case 4: 
			// 攻略イベントスクリプト終了
			if (_bossMoveCampId == -1)
			{
				_step(PHASE_BOSS_START, true);
			}
			else 
			{
				// 攻略開始ボタンを押した場合
				// 開始演出へ
				_step(60, true);
			}
			break;

			case 5:		// ポジション調整
				_step( 8 , true );
				break;
		}

		// The cinema clip is removed from its parent and dropped so it does not stay on screen
		// after the script.
		if( _cinemaMc != null ) {
			if( _cinemaMc.parent != null ) _cinemaMc.parent.removeChild( _cinemaMc );
			_cinemaMc = null;
		}

		// The manager is reset after the phase change, so the next checkStart begins from a clean
		// state.
		EventScriptManager.getInstance().reset();

		// The move-help event list is cleared unless the script turned _bMoveHelp back on, since
		// _stepEventScript sets it to false.
		if( !_bMoveHelp ) {
			_aMoveHelpEventId = new List<uint>();
		}

		// パッチエンド処理
		if( ProfileSystem.getInstance().m_bTutorialPatchEnd )
		{
			// A pending tutorial patch end overrides the step chosen above. The flag is cleared,
			// the end code becomes 6, phase 91 follows, and false is returned.
			ProfileSystem.getInstance().m_bTutorialPatchEnd = false;

			_scriptEndCall = 6;
			_step( 91 , true );

			return false;
		}
		// Returns true when no patch-end step replaced the normal exit.
		return true;
	}

	/// <summary>
	/// パッチ終了後
	/// </summary>
	void _stepEventTutorialEnd()
	{
		// Raises the device priority while PatcherMain runs; _controlEventTutorialEnd lowers it
		// again.
		ProcessMain.getInstance().changeDevicePrioHigh( true );
		_patcherMain = new PatcherMain( true );
	}

	void _controlEventTutorialEnd()
	{
		// PatcherMain.control returning true means patching is still running, so this phase stays
		// until it returns false.
		if( _patcherMain.control() )
		{
			return;		// 続く
		}
		_patcherMain.release();
		_patcherMain = null;

		ProcessMain.getInstance().changeDevicePrioHigh( false );

		// When patching is done, the patcher is released, priority is lowered and process 30 is
		// queued through phase 10.
		_nextProcess = 30;
		_step( 10 , true );
	}

	void _cbPairingEvent( NetResult res ) {
		// A changeTownWelcome value of -1 means no change. Any other value replaces the area's
		// welcome script id.
		int townWelcome = AScomp.toInt( res.data["changeTownWelcome"] );
		if( townWelcome != -1 ) {
			_areaProfile.changeWelcomeScriptId( townWelcome );
		}
	}

	/// <summary>
	/// Calls the base setup first, then adds the town-data override callback and links each
	/// numbered external script command to its AreaMap handler. A command id registered again would
	/// point to the newer handler.
	/// </summary>
	protected override void _initEvent()
	{
		// イベントスクリプトマネージャ
		base._initEvent();

		// 街のデータを上書き
		EventScriptManager.getInstance().setPairingCallback( new ZnCallback.NetResultCallback(_cbPairingEvent));

		// 拡張命令初期化
		EventScriptManager.getInstance().registerExternalCommandCallBack( 271, _cbChangeArea );							// エリア変更

		EventScriptManager.getInstance().registerExternalCommandCallBack( 255, _cbAreaMapRouteButtonOn );				// 進行ルート移動禁止ボタン有効
		EventScriptManager.getInstance().registerExternalCommandCallBack( 256, _cbAreaMapRouteButtonOff );				// 進行ルート移動禁止ボタン無効
		EventScriptManager.getInstance().registerExternalCommandCallBack( 257, _cbAreaMapRouteButtonOnlyOn );			// 進行ルート移動可能地点のみ有効
		EventScriptManager.getInstance().registerExternalCommandCallBack( 258, _cbAreaMapRouteButtonOnlyOff );			// 進行ルート移動可能地点のみ無効
		EventScriptManager.getInstance().registerExternalCommandCallBack( 259, _cbAreaMapBaseButtonOn );				// 別場所移動禁止ボタン有効
		EventScriptManager.getInstance().registerExternalCommandCallBack( 260, _cbAreaMapBaseButtonOff );				// 別場所移動禁止ボタン無効
		EventScriptManager.getInstance().registerExternalCommandCallBack( 261, _cbAreaMapDispNamePlate );				// 名前プレート表示非表示切り替え
		EventScriptManager.getInstance().registerExternalCommandCallBack( 262, _cbAreaMapChangeCampName );				// 拠点名キャラのつけかえ
		EventScriptManager.getInstance().registerExternalCommandCallBack( 263, _cbAreaMapJumpBattleJourney );			// バトルへ飛ばす
		EventScriptManager.getInstance().registerExternalCommandCallBack( 264, _cbAreaMapenableBGM );					// BGM切り替え
		EventScriptManager.getInstance().registerExternalCommandCallBack( 265, _cbAreaMapDispCarriage );				// キャラの表示切り替え
		EventScriptManager.getInstance().registerExternalCommandCallBack( 266, _cbAreaMapCarriageIcon );				// キャラのアイコン変更
		EventScriptManager.getInstance().registerExternalCommandCallBack( 267, _cbAreaMapCarriageIconAnime );			// キャラのアイコンアニメ
		EventScriptManager.getInstance().registerExternalCommandCallBack( 268, _cbAreaMapMoveFieldSe );					// フィールド移動に使うSE
		EventScriptManager.getInstance().registerExternalCommandCallBack( 269, _cbAreaMapDispMenu );					// 移動先選択
		EventScriptManager.getInstance().registerExternalCommandCallBack( 270, _cbAreaMapChangeDispStamina );			// スタミナのアイコン切り替え
		EventScriptManager.getInstance().registerExternalCommandCallBack( 272, _cbAreaMapSetMoveHelpMessage );			// 移動サポート設定
		EventScriptManager.getInstance().registerExternalCommandCallBack( 273, _cbAreaMapCampNameDisp );				// 拠点名キャラの表示切り替え
		EventScriptManager.getInstance().registerExternalCommandCallBack( 274, _cbAreaMapEnableArrivelMessage );		// 到着メッセージ切り替え
		EventScriptManager.getInstance().registerExternalCommandCallBack( 275, _cbAreaMapTownInMessage );				// 街住人の発現

		EventScriptManager.getInstance().registerExternalCommandCallBack( 276, _cbAreaMapOpenRoadCamp );				// 拠点の誘導インジゲーターオープン
		EventScriptManager.getInstance().registerExternalCommandCallBack( 277, _cbAreaMapDispOffCamp );					// 拠点の誘導インジゲーター鎮静化
		EventScriptManager.getInstance().registerExternalCommandCallBack( 279, _cbAreaMapOpenCamp );					// 拠点を開く
		EventScriptManager.getInstance().registerExternalCommandCallBack( 280, _cbAreaMapOpenDungeon );					// ダンジョンを開く
		EventScriptManager.getInstance().registerExternalCommandCallBack( 293, _cbAreaMapSetPosOnOpenedDungeon );		// ダンジョンだけ開けてオープン演出禁止
		EventScriptManager.getInstance().registerExternalCommandCallBack( 278, _cbAreaMapOpenCapiton );					// なにがおこったイベント
		EventScriptManager.getInstance().registerExternalCommandCallBack( 281, _cbAreaMapMoveCamp );					// カメラを拠点へ移動する
		EventScriptManager.getInstance().registerExternalCommandCallBack( 282, _cbAreaMapMoveDungeon );					// カメラをダンジョンへ移動する
		EventScriptManager.getInstance().registerExternalCommandCallBack( 283, _cbAreaMapChangeCameraLimit );			// カメラの移動範囲変更
		EventScriptManager.getInstance().registerExternalCommandCallBack( 284, _cbAreaMapFacilitiesOut );				// 拠点のアイコンをバラバラに散らす
		EventScriptManager.getInstance().registerExternalCommandCallBack( 285, _cbAreaMapChangeMonsterSynth );			// エリアマップのモンスターイメージ合成切り替え
		EventScriptManager.getInstance().registerExternalCommandCallBack( 287, _cbAreaMapTownIn );						// マップ移動でスクリプトだけ呼んで移動しない
		EventScriptManager.getInstance().registerExternalCommandCallBack( 288, _cbAreaMapTownBgEnable );				// マップで街の背景を使うかどうか

		EventScriptManager.getInstance().registerExternalCommandCallBack( 289, _cbAreaMapWingMove );					// ワープ移動させます
		EventScriptManager.getInstance().registerExternalCommandCallBack( 290, _cbAreaMapPortalMove );					// ポータルに沿って移動させます
		EventScriptManager.getInstance().registerExternalCommandCallBack( 291, _cbAreaMapChangeCamp );					// 拠点クリック挙動のイベント切り替え
		EventScriptManager.getInstance().registerExternalCommandCallBack( 292, _cbAreaMapToolSellEnable );				// 道具屋ボタン切り替え

		EventScriptManager.getInstance().registerExternalCommandCallBack( 294, _cbAreaMapGetAreaType );					// エリアタイプ取得
		EventScriptManager.getInstance().registerExternalCommandCallBack( 295, _cbAreaMapGetAreaId );					// エリアID取得
		EventScriptManager.getInstance().registerExternalCommandCallBack( 296, _cbAreaMapGetBaseId );					// BaseID取得

		EventScriptManager.getInstance().registerExternalCommandCallBack( 297, _cbAreaMapIsPerson );						// 人物がいるかどうか判定

		EventScriptManager.getInstance().registerExternalCommandCallBack( 298, _cbAreaBossBattle );						// ボス攻略開始
		EventScriptManager.getInstance().registerExternalCommandCallBack( 299, _cbAreaBossBattleDirect );				// ボス攻略開始不動版
		EventScriptManager.getInstance().registerExternalCommandCallBack( 300, _cbAreaMapAnimeGimik );					// お知らせアニメ表示
		EventScriptManager.getInstance().registerExternalCommandCallBack( 301, _cbAreaMapSetGimik );					// お知らせ設定
		EventScriptManager.getInstance().registerExternalCommandCallBack( 302, _cbAreaMapRouteBoss );					// ルートボス設定
		EventScriptManager.getInstance().registerExternalCommandCallBack( 303, _cbAreaMapSetPosRouteBoss );				// ルートボス位置設定
		EventScriptManager.getInstance().registerExternalCommandCallBack( 304, _cbAreaMapSetDestination );				// 行き先にカメラだけ移動
		EventScriptManager.getInstance().registerExternalCommandCallBack( 305, _cbAreaMapStartPhase );					// 開始地点に行く

		EventScriptManager.getInstance().registerExternalCommandCallBack( 307, _cbAreaMapDojoCancel );					// 道場の戻るボタン
		EventScriptManager.getInstance().registerExternalCommandCallBack( 308, _cbAreaMapChangeCampIcon );				// 道場のアイコンを差し替え

		EventScriptManager.getInstance().registerExternalCommandCallBack( PHASE_BOSS_INFO, _cbAreaMapSetMonsterInCamp );	// 拠点にモンスターを表示する
		EventScriptManager.getInstance().registerExternalCommandCallBack( PHASE_EQUEST_INFO, _cbAreaMapResetMonsterInCamp );	// 拠点からモンスターを除外する
		
		EventScriptManager.getInstance().registerExternalCommandCallBack( 311, _cbAreaMapIgnoreEventAreaMapStart );		// エリアマップ開始イベントを無視する

		EventScriptManager.getInstance().registerExternalCommandCallBack( 330, _cbAreaMapSetExtraIcon );				// エクストラアイコン生成
		EventScriptManager.getInstance().registerExternalCommandCallBack( 331, _cbAreaMapDispExtraIcon );				// エクストラアイコン表示
		EventScriptManager.getInstance().registerExternalCommandCallBack( 332, _cbAreaMapMoveExtraIcon );				// エクストラアイコン移動
		EventScriptManager.getInstance().registerExternalCommandCallBack( 333, _cbAreaMapAnimeExtraIcon );				// エクストラボタンアニメ表示

		EventScriptManager.getInstance().registerExternalCommandCallBack( 340, _cbAreaMapSetTreasureBox );				// 宝箱設置
		EventScriptManager.getInstance().registerExternalCommandCallBack( 341, _cbAreaMapOpenTreasureBox );				// 宝箱を開ける

		EventScriptManager.getInstance().registerExternalCommandCallBack( 314, _cbItemShopAddBuyItem );					// エリアマップで購入リストに商品を追加する
		EventScriptManager.getInstance().registerExternalCommandCallBack( 315, _cbItemShopDelBuyItem );					// エリアマップで購入リストから商品を削除する
		EventScriptManager.getInstance().registerExternalCommandCallBack( 316, _cbItemShopListShow );					// エリアマップで購入リストを表示する
		EventScriptManager.getInstance().registerExternalCommandCallBack( 317, _cbItemShopListClose );					// エリアマップで購入リストを隠す
		EventScriptManager.getInstance().registerExternalCommandCallBack( 312, _cbAreaMapChangeAreaCaption );			// エリアマップでAreaCaptionの文字を変更する
		EventScriptManager.getInstance().registerExternalCommandCallBack( 313, _cbAreaMapVisibleStatusBar );			// エリアマップでステータスバーの表示を切り替える
	}
}
