/*
 * Runs the area map screen's phases. Most phases have a pair of methods: a _step method that
 * starts work (opening a window, starting a camera move, sending a request) and a _control method
 * that waits for a condition (window closed, fade or zoom ended, countdown done) and then calls
 * _step with the next phase. _stepStart and _getStartPhase decide what happens on entry: event
 * scripts come first, then any pending notice in a fixed priority order, then phase 9. Shared
 * fields carry data between phases: _selectIcon is the chosen target, _nextPhase the phase after a
 * camera move, _count a frame counter, _eventRetPhase the phase to resume after a script-driven
 * animation, and _moveFieldStatus and _playSeId control how the next move looks and sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.media;
/// <summary>
/// エリアマップ画面
/// </summary>
public partial class AreaMap : ProcessBase
{
	/// <summary>
	/// Checks event scripts in a fixed order and returns as soon as one starts. Only when none
	/// start does it attach the carriage and dispatch by _getStartPhase. When a script ends,
	/// _cbStartEventScriptEnd calls this again, so the checks repeat until nothing more is pending.
	/// </summary>
	private void _stepStart()
	{
		ButtonManager.getInstance().enable( true );

		// When _checkEndTimeArea returns true, the method does nothing else, not even the script
		// checks.
		if( _checkEndTimeArea() == true )
		{
			return;
		}

		//	イベントスクリプトチェック
		if( bDisableAreaMapInEvent == false )
		{
			bool res = false;
			// The do/while(false) is a block that can be left with break: once one check starts a
			// script, the other check is skipped.
			do
			{
				//	起動時にプレイヤーがいる場所なら再生
				if( EventScriptManager.getInstance().checkStart( _cbStartEventScriptEnd, 203, delegate( uint eventId, ArrayList aParam ){
					PlaceSpec spec = PlaceSpec.getSpecFromId( AScomp.toInt( aParam[ 0 ] ) );
					return spec.isEqual( ProfileSystem.m_profileUser.m_placeSpec );
				} )	)
				{
					res = true;
					break;
				}
				//	クエスト挑戦前スクリプトチェック
				if( EventScriptManager.getInstance().checkStart( _cbStartEventScriptEnd, 212, delegate( uint eventId, ArrayList aParam ){
					bool bOpen = _bOpenDungeon;
					_bOpenDungeon = false;
					return bOpen;
				} ) )
				{
					res = true;
					break;
				}
			} while( false );
			if( res == true )
			{
				// Clearing m_bLogin here stops _getStartPhase from returning PHASE_HINT when this
				// method runs again after the script.
				ProfileSystem.getInstance().m_bLogin = false;
				_bArribalMessage = false;	//	到着メッセージを出さない
				_step( PHASE_EVENT_SCRIPT );
				return;
			}
		}

		//	拠点到着時スクリプトチェック
		if( EventScriptManager.getInstance().checkStart( _cbStartEventScriptEnd, 225, delegate( uint eventId, ArrayList aParam ){
			PlaceSpec spec = PlaceSpec.getSpecFromId( AScomp.toInt( aParam[ 0 ] ) );
			return spec.isEqual( ProfileSystem.m_profileUser.m_placeSpec );
		} )	) {
			ProfileSystem.getInstance().m_bLogin = false;
			_bArribalMessage = false;	//	到着メッセージを出さない
			_step( PHASE_EVENT_SCRIPT );
			return ;
		}
		//	エリアの初回ルート未走破スクリプト
		if( EventScriptManager.getInstance().checkStart( _cbStartEventScriptEnd, 215, delegate( uint eventId, ArrayList aParam ){
			// The event id is stored in _aMoveHelpEventId, so each kind 215 script can start at
			// most once while that list is kept.
			if( _aMoveHelpEventId.IndexOf( eventId ) == -1 )
			{
				_aMoveHelpEventId.Add( eventId );
				return true;
			}
			return false;
		} ) )
		{
			_step( PHASE_EVENT_SCRIPT );
			_bMoveHelp = true;
			return ;
		}

		if( _bDefaultBGM )
		{
			AsSoundManager.getInstance().playBgm( _areaProfile.m_bgm, PROCESS_ID_DEBUG_MENU );
		}

		//	キャリッジ
		AreaCamp camp = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, AreaBaseProfile.ICON_TYPE_CAMP ) as AreaCamp;
		MovieClip mc = camp.getIconMc();
		( mc.getChildByName( "CarriageNull" ) as DisplayObjectContainer ).addChild( _carriageIconMc );	// キャリッジ

		//	テンポラリに登録したイベントスクリプトは消去
		EventScriptManager.getInstance().clearIgnoreTemp();

		int start = _getStartPhase();

		//	拠点からのイベント起動チェック
		if( start == 9 )
		{
			bool res = EventScriptManager.getInstance().checkStart( _cbStartEventScriptEnd, 226, delegate( uint eventId, ArrayList aParam ){
				// The parameters are a control flag, an all-area flag and a place id. For example,
				// control flag true with an id already in _aControlEventId returns false at once.
				bool bControlEvent = Convert.ToBoolean( aParam[ 0 ] );
				bool bAllArea	= Convert.ToBoolean( aParam[ 1 ] );
				PlaceSpec spec	= PlaceSpec.getSpecFromId( AScomp.toInt( aParam[ 2 ] ) );

				// A control event id is recorded before the place test. Even if the place does not
				// match, that id is not tried again until _startMoveArea replaces the list.
				if( ( bControlEvent == true && _aControlEventId.IndexOf( eventId ) == -1 )
					|| bControlEvent == false )
				{
					if( bControlEvent == true )
					{
						_aControlEventId.Add( eventId );
					}
					
					// With bAllArea true the exact place must match. Otherwise a place id of -1
					// matches without any test, and any other id only needs the same area
					// (isArea).
					if( bAllArea == true )
					{
						return spec.isEqual( ProfileSystem.m_profileUser.m_placeSpec );
					}
					else
					{
						if( AScomp.toUint( aParam[ 2 ] ) == AScomp.toUint( -1 ) )
						{
							return true;
						}
						else
						{
							return spec.isArea( ProfileSystem.m_profileUser.m_placeSpec );
						}
						
					}
				}

				
				return false;
			} );

			if( res )
			{
				_step( PHASE_EVENT_SCRIPT );
				return ;
			}
		}


		switch( start )
		{
		default:
			_step( start );
			break;
		// The camera first moves to the first camp that has new road ids; PHASE_NEWROAD follows
		// once that move ends. The search stops at the first such camp.
		case PHASE_NEWROAD:
			AreaCampProfile profile;
			// If no camp has new road ids, the loop ends and this call does not change phase.
			for( int i=0; i<_areaProfile.m_aCamp.Count; i++ ) {
				profile = _areaProfile.m_aCamp[i] as AreaCampProfile;
				if( _field.getNewRoadIds( profile.m_id ).Count > 0 ) {
					_forcusMoveIconNext( _getAreaIconAsIdType( profile.m_id , AreaBaseProfile.ICON_TYPE_CAMP ), start );
					break;	// 高速化のためbreakするようにしておく
				}
			}
			break;
		}

		// _stepArrivalMessage turns on the window sound only while this is false.
		_bStartOnce = false;
	}
	/// <summary>
	/// If _exitEventScript returns false, nothing more happens. If no end call is queued
	/// (PHASE_NONE), the start checks run again.
	/// </summary>
	private void _cbStartEventScriptEnd( int result )
	{
		if( _exitEventScript() == false )
		{
			return;
		}

		if( _scriptEndCall == PHASE_NONE ) 
		{
			_stepStart();
		}
	}
	/// <summary>
	/// Returns the first pending item in this order: hint after login, login bonus, dungeon
	/// recovery, arrival message, new title, Equest result, new road, achievement, team notice,
	/// then 9. The login, recovery and arrival checks clear their trigger as they return, so the
	/// next call moves on to the next item.
	/// </summary>
	private int _getStartPhase()
	{

		if( ProfileSystem.getInstance().m_bLogin == true )
		{
			ProfileSystem.getInstance().m_bLogin = false;
			return PHASE_HINT;
		}

		//	ログインボーナス
		if( ProfileSystem.getInstance().m_profileLoginBonus.m_bChange == true )
		{
			return PHASE_LOGIN_BONUS;
		}

		// ダンジョンで未帰還データがあるなら、削除する
		if( _bDungeonRecovery == true && ProfileSystem.m_profileUser.m_aRecovery.Count > 0 ) {
			_bDungeonRecovery = false;
			return PHASE_DUNGEON_RECOVERY_LOAD;
		}

		//	到着メッセージチェック
		if( ProfileSystem.m_profileUser.m_baseId != _areaProfile.m_movePrev )
		{
			_areaProfile.m_movePrev = ProfileSystem.m_profileUser.m_baseId;
			if( _bArribalMessage == true )
			{
				AreaCampProfile campProfile = _getCampProfile( ProfileSystem.m_profileUser.m_baseId );
				if( campProfile.m_bCamp == true )
				{
					return PHASE_ARRIVAL_MESSAGE;
				}
			}
		}

		//	称号
		if( PlayerProfileManager.getInstance().m_newTitleCount > 0 ) {
			return PHASE_NEW_TITLE;
		}

		//	Equestクリア演出
		if( _checkFinishEquest() == true ) {
			return PHASE_EQUEST_RESULT;
		}

		//	キャリッジ
		if( AScomp.currentFrameLabel( _carriageIconMc.getChildByName( "base" ) ) != "_wait" ) {
			ZnUtils.playLabel( _carriageIconMc.getChildByName( "base" ) , "_start" );
		}

		AreaCampProfile profile;
		for( int i=0; i<_areaProfile.m_aCamp.Count; i++ ) {
			profile = _areaProfile.m_aCamp[i] as AreaCampProfile;
			// A set 4 bit in m_condition on any camp of the area returns PHASE_NEWROAD. This bit
			// is a different test from the getNewRoadIds check used in _stepStart.
			if( ( profile.m_condition & 4 ) != 0 ) {
				return PHASE_NEWROAD;
			}
		}

		// 「そうびをみたパーティ」
		if( PlayerProfileManager.getInstance().m_aNewAchievement.Count > 0 ) {
			return PHASE_ACHIEVEMENT;
		}

		// チームフレンドリクエスト
		if( ProfileSystem.m_profileUser.m_team.m_bHasNotice == true ) {
			return PHASE_TEAM_NOTICE;
		}

		return 9;
	}


	//-----------------------------------------------------------
	private void _stepExec()
	{
		// Enters the interactive state: news, Equest icons, buttons, system menu and jump button.
		// The field icons are refreshed from the first registered file name before the field
		// starts.
		_newsEnableController.enableNews( true );

		_createEquest();

		_iconButtonInfoEnable( true );

		_enableButton( true );

		_visibleSystemMenu( true );

		switchJumpButton();

		_field.iconUpdate( (string)_aRegistFileName[ 0 ] );
		_field.start();

		_priority.getPriorityMc( PriorityAreaMap.PRIO_MENU ).addChild( _areaMenuUIMc );	// MenuUI
		_bStartOnce = false;

		ProcessMain.getInstance().m_grandmenu.enable(true);

		// The status bar profile is enabled only while the church map image setting switch is off.
		bool isChurchMapImageSetting = ProfileSystem.getInstance().isSystemSwitch( ProfileSystem.SW_ID_CHURCH_MAP_IMAGE_SETTING );
		ProcessMain.getInstance().enableStatusBarProfile( !isChurchMapImageSetting );
	}

	private void _controlExec()
	{
		// Opening the status bar profile while the map is idle moves to the image setting phase.
		if( ProcessMain.getInstance().isStatusBarProfileOpen() == true )
		{
			_step( PHASE_IMAGE_SETTING );
		}
	}

	private void _endExec()
	{		
	}


	//-----------------------------------------------------------
	private void _stepJourneyStart()
	{
		// point is the move points left after paying for the route. For example, with m_move 10
		// and m_needPoint 4, point is 6, and a kind 211 script with a threshold of 6 or more
		// starts; _journeyStart then runs only when that script ends.
		AreaRouteProfile route = _areaProfile.getRouteProfileFormToBaseId( ProfileSystem.m_profileUser.m_baseId, _selectIcon.m_id );
		int point = ProfileSystem.m_profileUser.m_move - route.m_needPoint;
		if( EventScriptManager.getInstance().checkStart( delegate( int result ) {
			_exitEventScript();
			_journeyStart();
		}, 211, delegate( uint eventId, ArrayList aParam ){
			//	ジャーニーより先にランドマークのチェックを行う。
			return ( point <= AScomp.toInt( aParam[ 0 ] ) );
		} ) ) {
			_step( PHASE_EVENT_SCRIPT );
		}
		else {
			_journeyStart();
		}
	}
	private void _journeyStart()
	{
		_moveCource( _selectIcon );
		// Resets the counter that _controlJourneyStart adds to until it reaches the _fadeFrame
		// value set in _moveCource.
		_count = 0;
	}

	private void _controlJourneyStart()
	{
		_count += ASutil.GetProgressFrame();

		if( ( _count >= _fadeFrame ) && ( ! AsSoundManager.getInstance().isPlayMe() ) )	// 「estQueue.MeManager.setMeQue()」待ち -> 「estQueueTask.complete」で実際にピリョピリョが始まる為
		{
			// The quest mode is chosen in this order: a boss on the route gives boss battle,
			// otherwise isBattleSkip gives battle-skip journey, otherwise a plain journey.
			AreaRouteProfile route = _areaProfile.getRouteProfileFormToBaseId( ProfileSystem.m_profileUser.m_baseId, _selectIcon.m_id );
			if( route.m_bossInfo != null )
			{
				_setQuestMode( QUEST_MODE_ID_BOSS_BATTLE );
			}
			else if( isBattleSkip == true )
			{
				_setQuestMode( PROCESS_ID_BATTLE_SKIP_JOURNEY );
			}
			else
			{
				_setQuestMode( QUEST_MODE_ID_JOURNEY );
			}

			// 「Exploration」→「Journey」に変わるため OFF に
			ProfileSystem.getInstance().m_bExploration = false;

			ProfileSystem.m_profileUser.m_toBaseId = _selectIcon.m_id;
		}
	}

	//-----------------------------------------------------------
	private void _stepBossBattleCheck()
	{
		// Reached from _moveField only for a route with m_bossInfo. The request sends the boss id
		// and destination, and the reply goes to _cbRecieveBossCheck.
		AreaRouteProfile route = _areaProfile.getRouteProfileFormToBaseId( ProfileSystem.m_profileUser.m_baseId, _selectIcon.m_id );

		Hashtable param = new Hashtable();
		param[ "bossId"	] = route.m_bossInfo.m_bossId;
		param[ "toId"	] = _selectIcon.m_id;

		NetMediator.getInstance().request( new NetTaskBossCheck( _cbRecieveBossCheck , param ) );
	}
	private void _cbRecieveBossCheck( NetResult res )
	{
		// A true status continues the move. Otherwise the routes are updated from the reply and
		// the error message follows.
		bool status = Convert.ToBoolean( res.data[ "status" ] );
		if( status ) {
			_step( PHASE_FORCUS_MOVE_POINT_NEXT );
		} else {

			//	ルートデータ更新
			int i = 0;
			ArrayList aRoute = _areaProfile.m_aRoute;
			ArrayList newRoute = new ArrayList();
			// Routes are overwritten by position: the i-th route takes the i-th table. The reply
			// must have at least as many entries as m_aRoute. An empty reply list leaves the
			// routes unchanged.
			if ( ( res.data[ "aRoute" ] as ArrayList ).Count > 0 ) {
				foreach( AreaRouteProfile route in aRoute )
				{
					Hashtable routeTable = ( res.data["aRoute"] as ArrayList )[ i ] as Hashtable;
					route.setProfile( routeTable );
					newRoute.Add( route );
					i++;
				}
				_areaProfile.m_aRoute = newRoute;
			}

			//	boss有のルートの次のルートのbossのswfを読む。
			ArrayList aLoad2 = new ArrayList();
			// Queues the monster files for every route that still has a boss, so _createBoss can
			// use them after the error message.
			foreach( AreaRouteProfile route in _areaProfile.m_aRoute )
			{
				if( route.m_bossInfo != null )
				{
					aLoad2.Add( MonsterCommon.getMonsterSwfPathBySpeciesId( route.m_bossInfo.m_speciesId ) );
				}
			}
			if( aLoad2.Count > 0 )
			{
				ResourceManager.getInstance().loadArray( aLoad2 );
			}

			// Resetting _moveFieldStatus to 0 makes _moveCource use the normal move if the player
			// continues.
			_moveFieldStatus = 0;
			_step( PHASE_BOSS_ERROR_MESSAGE );
		}
	}

	//-----------------------------------------------------------
	private void _stepBossBattleErrorMessage()
	{
		AreaRouteProfile route = _areaProfile.getRouteProfileFormToBaseId( ProfileSystem.m_profileUser.m_baseId, _selectIcon.m_id );
		// Too few move points leads to the move-limit phase. Otherwise the boss is removed and
		// message 1130 is shown as a choice window.
		if( route.m_needPoint > ProfileSystem.m_profileUser.m_move ) {
			//	移動ポイントが足りない
			_step( PHASE_MOVE_LIMIT );
		} else {
			//	移動できない
			_deleteBoss();				//	ワープ座標のボスを消す
			_updateCampArrowButton();	//	ボタン情報再登録
			string msg = MessageManager.getInstance().getMessage( 1130 );
			_charWnd.open( msg, 745, 1, 0, true, null );
		}
	}
	private void _controlBossBattleErrorMessage()
	{
		// Waits for the window to close and for the resource check to pass before acting on the
		// choice.
		if( _charWnd.isClosed() && ResourceManager.getInstance().isLoaded( string.Empty ) == true )
		{
			// Choice 0 continues the move with sound 84. Any other choice puts the boss back,
			// re-registers the buttons and returns to phase 9.
			if( _charWnd.getSelectId() == 0 ) {
				_playSeId = 84;
				_step( PHASE_FORCUS_MOVE_POINT_NEXT );
			} else {
				_createBoss();				//	ワープ座標にボスを登録
				_updateCampArrowButton();	//	ボタン情報再登録
				_step( 9 );
			}
		}
	}
	private void _moveCource( AreaIconBase icon )
	{
		// _moveFieldStatus 1 (set in _moveField for boss routes) plays the boss effect, waits
		// BOSS_BATTLE_MOVE_WAIT frames and plays the sound as an ME. The normal move waits
		// JOURNEY_MOVE_WAIT frames and plays it as an SE.
		if( _moveFieldStatus == 1 )
		{
			if( _bossInStayOutEffect != null )
			{
				_bossInStayOutEffect.playIn();
			}
			_fadeFrame = BOSS_BATTLE_MOVE_WAIT;
			_field.startMoveToIcon( icon, null, 0.7f, 360, 2 );
			AsSoundManager.getInstance().playMe( _playSeId, 1f, true, false );
		}
		else
		{
			_fadeFrame = JOURNEY_MOVE_WAIT;
			_field.startMoveToIcon( icon, null, 0.7f, PHASE_LOAD_WINDOW, 2 );
			AsSoundManager.getInstance().playSe( _playSeId, 1f, 2, 0 );
		}
	}
	//-----------------------------------------------------------
	/**
	* エリア間移動ポイント から 各エリアの移動ポイントを引いた値が「正」なら移動制限メッセージが表示される
	*/
	private void _stepMoveLimit()
	{
		
		// Any kind 210 script starts, because the predicate always returns true. When none exists,
		// the built-in message is shown instead.
		if( EventScriptManager.getInstance().checkStart( _cbMoveLimitEventScriptEnd, 210, delegate( uint eventId, ArrayList aParam ){
			return true;
		} ) ) {
			_step( PHASE_EVENT_SCRIPT );
		} else {
			_startMoveLimit();
		}
	}
	private void _startMoveLimit()
	{
		string msg = MessageManager.getInstance().getMessage( 128 );
		// Message 128 is split at "@\n" into pages.
		_charWnd.openMessages( AScomp.split( msg , "@\n" ),
			44, 2, 0, true, null );
		_charWnd.setClickCallback( null );
	}
	private void _controlMoveLimit()
	{
		if( _charWnd.isClosed() )
		{
			_stepRestart();
		}
	}

	/// <summary>
	/// After the script ends, the map restarts without showing the built-in message.
	/// </summary>
	private void _cbMoveLimitEventScriptEnd( int result )
	{
		_exitEventScript();
		_stepRestart();
	}

	//-----------------------------------------------------------
	private void _stepFadeOut()
	{
		// Stops the field if it is running and starts the wipe only if it is not already shown.
		// The BGM fades only while _bExitFadeOutBGM is set; _startMoveArea clears it when the next
		// area uses the same BGM.
		if( _field.isExec() )
		{
			_field.stop();
		}

		if( !ProcessMain.getInstance().isWipeShow() )
		{
			ProcessMain.getInstance().wipeOut( Config.DEFAULT_WIPE_FRAME );
		}

		if( _bExitFadeOutBGM )
		{
			AsSoundManager.getInstance().fadeOutBgm( 21, false );
		}
	}

	private void _controlFadeOut()
	{
		if( ProcessMain.getInstance().isWipeStop() )
		{
			_step( PHASE_END );
		}
	}

	//-----------------------------------------------------------
	private void _stepWaitSubWindow()
	{
		// None
	}
	
	private void _controlWaitSubWindow()
	{
		if( _waitSubWindow.isEnd() )
		{
			_step( _waitSubWindowNext );
		}
	}
	
	/// <summary>
	/// Both fields must be set before _step, because _controlWaitSubWindow reads them on every
	/// poll.
	/// </summary>
	private void _setWaitSubWindow( WindowMenu subWindow, int phase )
	{
		_waitSubWindow		= subWindow;
		_waitSubWindowNext	= phase;
		
		_step( PHASE_WAIT_SUB_WINDOW );
	}

	//-----------------------------------------------------------
	private void _stepEnd()
	{
		// bReturnScroll stays true except when the next process is journey, area map or boss
		// battle. The camera look point is saved into returnPoint.
		bReturnScroll = true;	// 次プロセスで使用する可能性のある「bReturnScroll」をここで設定
		if( _nextProcess == QUEST_MODE_ID_JOURNEY
		 || _nextProcess == ProcessMain.MENU_MODE_ID_AREA_MAP
		 || _nextProcess == QUEST_MODE_ID_BOSS_BATTLE ) {
			bReturnScroll = false;
		}

		returnPoint.Set( _field.m_look.x, _field.m_look.y, _field.m_look.z );
	}

	//-----------------------------------------------------------
	//ターゲットへ近づくズームアニメを追加
	private void _forcusInIconNext( AreaIconBase icon, int nextPhase , bool bWait = true )
	{
		_field.startZoomAnimeToIcon( icon );
		_startFocusInNext( nextPhase , bWait );
	}
	private void _forcusInPointNext( Vector3 pt, int nextPhase , bool bWait = true )
	{
		_field.startZoomAnimeToPoint( pt );
		_startFocusInNext( nextPhase , bWait );
	}
	
	/// <summary>
	/// Turns off buttons and the system menu and stores the target phase. With bWait false, the
	/// target phase is entered at once without waiting for the zoom to finish.
	/// </summary>
	private void _startFocusInNext( int nextPhase , bool bWait = true )
	{
		_enableButton( false );
		_visibleSystemMenu( false );
		_nextPhase = nextPhase;
		if( bWait == true )
		{
			_step( PHASE_FOCUS_IN_NEXT );
		}
		else
		{
			_step( _nextPhase );
		}
	}

	//-----------------------------------------------------------
	//ターゲットへ近づくズームアニメを追加
	private void _stepFocusInNext()
	{
		// None
	}
	private void _controlFocusInNext()
	{
		// Moves on only after the zoom-in has ended.
		if( !_field.isZoomIn() )
		{
			_step( _nextPhase );
		}
	}

	//-----------------------------------------------------------
	//ターゲットから離れるズームアニメを追加
	private void _stepFocusOut()
	{
		_field.endZoomAnime( false );
	}
	private void _controlFocusOut()
	{
		// When the zoom-out ends, the map restarts through _stepRestart.
		if( !_field.isZoomOut() )
		{
			_stepRestart();
		}
	}

	//-----------------------------------------------------------
	//ターゲット付近へ移動アニメを追加（回避用）
	private void _forcusMoveIconNext( AreaIconBase icon, int nextPhase )
	{
		_field.startMoveToIcon( icon );
		_startFocusMoveNext( nextPhase );
	}
	private void _forcusMovePointNext( Vector3 pt, int nextPhase )
	{
		_field.startMoveToPoint( pt );
		_startFocusMoveNext( nextPhase );
	}
	/// <summary>
	/// Unlike the zoom version, this always waits in PHASE_FOCUS_MOVE_NEXT until the field reports
	/// that its move has ended.
	/// </summary>
	private void _startFocusMoveNext( int nextPhase )
	{
		_enableButton( false );
		_visibleSystemMenu( false );
		_nextPhase = nextPhase;
		_step( PHASE_FOCUS_MOVE_NEXT );
	}

	//-----------------------------------------------------------
	//ターゲット付近へ移動アニメを追加（回避用）
	private void _stepFocusMoveNext()
	{
		// None
	}
	private void _controlFocusMoveNext()
	{
		if( !_field.isMove() )
		{
			_step( _nextPhase );
		}
	}

	//-----------------------------------------------------------
	private void _stepDungeonRecoveryLoad()
	{
		// Loads the recovery list UI. _controlDungeonRecoveryLoad waits for it before creating the
		// menu.
		ResourceManager.getInstance().load( "main/UI_rulaList.swf" );
	}
	private void _controlDungeonRecoveryLoad()
	{
		if( ResourceManager.getInstance().isLoaded( string.Empty ) )
		{
			_step( PHASE_DUNGEON_RECOVERY );
		}
	}
	private void _stepDungeonRecovery()
	{
		_dungeonRecoveryMenu2 = new AreaRecoveryPointMenu2( _priority.getPriorityMc(  PriorityAreaMap.PRIO_MENU ) );
	}
	private void _controlDungeonRecovery()
	{
		// The menu is polled every frame until it ends with a result.
		if( _dungeonRecoveryMenu2 != null ) {
			_dungeonRecoveryMenu2.control();
			if ( _dungeonRecoveryMenu2.m_bEnd && _dungeonRecoveryMenu2.m_result != null ) {
				AreaMapRecoveryInfo areaMapRecoveryInfo = _dungeonRecoveryMenu2.m_result;
				// A place id of -1 returns to PHASE_START. Any other value builds the move data
				// used when coming back from exploration, with bSameBgm true so _startMoveArea
				// keeps the BGM playing.
				if( areaMapRecoveryInfo.m_placeId == -1 ) {
					_step( PHASE_START );
				} else {
					// 探索画面へ戻ってくるときの移動データを擬似的に作成
					PlaceSpec spec = PlaceSpec.getSpecFromId( areaMapRecoveryInfo.m_placeId );
					AreaMoveProfile moveProfile = new AreaMoveProfile();
					Hashtable moveTable;
					
					moveTable = new Hashtable() {
						{ "_id"			, spec.m_placeId },
						{ "worldId"		, spec.world },
						{ "areaId"		, spec.area },
						{ "campId"		, spec.baseId },
						{ "areaName"	, areaMapRecoveryInfo.m_areaName },
						{ "icon"		, string.Empty },
						{ "title"		, string.Empty },
						{ "bSameBgm"	, true }
					};
					
					moveProfile.setProfile( moveTable );

					_startMoveArea( moveProfile );

				}
				// In both cases the menu is released and the recovery list emptied, so the
				// recovery menu is not opened again.
				_dungeonRecoveryMenu2.release();
				_dungeonRecoveryMenu2 = null;
				ProfileSystem.m_profileUser.setRecovery( new ArrayList() );
			}
		}
	}
	//-----------------------------------------------------------
	//-----------------------------------------------------------
	private void _stepArrivalMessage()
	{
		AreaCampProfile profile = _getCampProfile( ProfileSystem.m_profileUser.m_baseId );
		_charWnd.enableSe( _bStartOnce == false );
		// Message 134 is filled with the current camp's name.
		_charWnd.open( Printf.printf( MessageManager.getInstance().getMessage( 134 ), profile.m_name ), 
			43,
			2,		// 種別フラグ(0:キャラ表示 1:鏡表示 2:コウモリ 3:結界表示）
			0,
			true,
			null
		);
	}
	private void _controlArrivalMessage()
	{
		if( _charWnd.isClosed() )
		{
			// Turns the window sound back on, marks the base as arrived and returns to
			// PHASE_START, which runs the start checks again.
			_charWnd.enableSe( true );
			_areaProfile.m_movePrev = ProfileSystem.m_profileUser.m_baseId;	//	到着済みに変更
			_step( PHASE_START );
		}
	}

	//-----------------------------------------------------------
	private void _stepCityMenu()
	{
		// The city menu is created once and reused until _controlCityMenu or _controlCityOut
		// releases it.
		if( _cityMenu == null )
		{
			_cityMenu = new AreaMapCityMenu( _areaProfile, _selectIcon as AreaCamp, _charWnd, _cbCityScript, _priority, (string)_aRegistFileName[ 0 ] ,(string)_aRegistFileName[ 5 ], _bDefaultBGM, _aEQuestFinish );
		}
		_cityMenu.start();
	}

	private void _controlCityMenu()
	{
		_cityMenu.control();
		if( _cityMenu.m_bOut )
		{
			// Leaving the game releases the menu here and goes to phase 10 with the splash process
			// as the next process. Other exits go to PHASE_CITY_OUT, which releases the menu
			// later; a map-out exit first stores the move profile and creates the ship.
			if( _cityMenu.m_bExitGame ) {
				// 開始画面に戻る
				_cityMenu.release();
				_cityMenu = null;
				_nextProcess = PROCESS_ID_SPLASH;
				_step( 10 );
			} else {
				if( _cityMenu.m_bMapOut )
				{
					// エリアマップを出てグランドマップを経由して、別エリアへ移動
					_shipAreaMoveProfile = _cityMenu.m_areaMoveProfile;
					_createShip( true );
				}

				_step( PHASE_CITY_OUT );
			}
		}
	}

	/// <summary>
	/// Id 0 enters the event script phase and returns false. Any other id exits the script and
	/// returns true only when no end call is queued.
	/// </summary>
	private bool _cbCityScript( int id )
	{
		if( id == 0 )
		{
			_step( PHASE_EVENT_SCRIPT );
		}
		else
		{
			_exitEventScript();
			if( _scriptEndCall == PHASE_NONE )
			{
				return true;
			}
		}
		return false;
	}

	//-----------------------------------------------------------
	private void _stepScriptCityBGWait()
	{
		// None
	}
	
	private void _controlScriptCityBGWait()
	{
		// When the background animation has ended and a script is sleeping, the script is woken
		// and _phase is set straight to _eventRetPhase instead of going through _step.
		if( _cityMenu.isBgAnimeEnd() && EventScriptManager.getInstance().isSleep() )
		{
			_wakeUpScript();
			_phase = _eventRetPhase;
		}
	}

	//-----------------------------------------------------------
	private void _stepCityOut()
	{
		AsSoundManager.getInstance().fadeOutBgm( 15, false );
		AsSoundManager.getInstance().playSe( 33, 1f, 2, 0 ); 
		
		_field.endZoomAnime( false );
		// Starts a 30-frame countdown. _controlCityOut then waits for it and for the zoom-out
		// before it polls the city menu again.
		_count = AScomp.toInt( 30 );
	}

	private void _controlCityOut()
	{
		if( 0 < _count )
		{
			_count -= ASutil.GetProgressFrame();
		}
		else if( !_field.isZoomOut() )
		{
			_cityMenu.control();
			if( !_cityMenu.m_bEnd )
			{
				return;
			}
			else 
			{
				_cityMenu.release();
				_cityMenu = null;
				// A stored ship move profile sets mapInMode 2 and moves to the other area. Without
				// one, the area map restarts.
				if( _shipAreaMoveProfile != null )
				{
					//	船でエリア移動時は演出専用モードに設定
					mapInMode = 2;
					_startMoveArea( _shipAreaMoveProfile );
				}
				else
				{
					//	船から降りたので、エリアマップを初期化
					_stepRestart();
				}
			}
		}
	}

	//-----------------------------------------------------------
	private void _stepCityInfo()
	{
		AreaCampTown town = _selectIcon as AreaCampTown;
		// The info panel is closed in _cbExitInfo, so _controlCityInfo has nothing to poll.
		town.infoStart( _cbExitInfo );
	}
	private void _controlCityInfo()
	{
		// None
	}
	private void _cbExitInfo( bool bExist, bool bMove )
	{
		AreaCampTown town = _selectIcon as AreaCampTown;
		town.infoEnd();

		// bExist moves toward the adjacent base returned by _getAdjacentBase(profile, -1, 0).
		// bMove false goes to phase 23. Any other case sets up a wing warp to the selected base.
		if( bExist == true )
		{
			int baseid = _getAdjacentBase( town.m_profile, -1, 0 );
			_selectIcon = _getAreaIconAsIdType( baseid, AreaBaseProfile.ICON_TYPE_CAMP );
			ProfileSystem.m_profileUser.m_toBaseId = baseid;
			_moveField();
		}
		else if( bMove == false )
		{
			_step( 23 );
		}
		else {
			ProfileSystem.m_profileUser.m_toBaseId = _selectIcon.m_id;

			//	拠点からのワープのダイアルガ出るのはこのタイミング
			_wingMove = new PlaceSpec( ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, _selectIcon.m_id );
			_step( PHASE_JUMP_ON_USE_CHIMERAS_WING );
		}
	}

	//-----------------------------------------------------------
	private void _stepBossInfo()
	{
		AreaIconBoss boss = _selectIcon as AreaIconBoss;
		boss.open( _cbExitBossInfo );
	}
	private void _controlBossInfo()
	{
		// None
	}
	private void _cbExitBossInfo()
	{
		// The boss window is closed only when the phase is not already 23. Phase 23 is entered
		// either way.
		if( _phase != 23 ) {
			AreaIconBoss boss = _selectIcon as AreaIconBoss;
			boss.close();
		}
		_step( 23 );
	}

	//-----------------------------------------------------------
	private void _cbMoveYesNo( CharaWnd pWnd )
	{
		pWnd.close(null);
	}

	private void _moveField()
	{
		if( _checkEndTimeArea() == true )
		{
			return;
		}

		bool wait = false;
		bool boss = false;

		_moveFieldStatus = 0;
		
		// The sound starts as _moveFieldSe. The first _aMoveFieldSe entry that matches the route
		// replaces it, and a boss route replaces that with 16.
		_playSeId = _moveFieldSe;

		
		//	エリアマップの移動経路指定set
		int fromPlaceId = ProfileSystem.m_profileUser.m_placeSpec.m_placeId;
		// toPlaceId is read from the same spec after its baseId is replaced with the destination
		// base.
		PlaceSpec tmpSpec = PlaceSpec.getSpecFromId( fromPlaceId );
		tmpSpec.baseId = ProfileSystem.m_profileUser.m_toBaseId;
		int toPlaceId = tmpSpec.m_placeId;

		foreach( AreaMoveFieldSe ams in _aMoveFieldSe ) {
			if( ams.isRoute( fromPlaceId, toPlaceId ) ) {
				_playSeId = ams.getSe();
				break;
			}
		}
		
		// A set destination, or a boss on the route, makes the camera first move to the current
		// camp. It then goes to PHASE_BOSS_CHECK for a boss route, or PHASE_FORCUS_MOVE_POINT_NEXT
		// otherwise.
		if( ProfileSystem.m_profileUser.m_toBaseId != -1 )
		{
			wait = true;
		}
		
		if( _selectIcon != null )
		{
			AreaRouteProfile route = _areaProfile.getRouteProfileFormToBaseId( ProfileSystem.m_profileUser.m_baseId, _selectIcon.m_id );
			if( route != null && route.m_bossInfo != null )
			{
				_playSeId = 16;
				_bossInStayOutEffect = new EffectInStayOut(
					ResourceManager.getInstance().createResource( "AreaAbruptlyLineMc" , (string)_aRegistFileName[ 0 ] ),
					_priority.getPriorityMc( PriorityAreaMap.PRIO_UI ) );
				wait = true;
				boss = true;
				_moveFieldStatus = 1;
			}
		}
		
		if( wait )
		{
			AreaCamp camp = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, AreaBaseProfile.ICON_TYPE_CAMP ) as AreaCamp;
			_field.startMoveToIcon( camp , null );
			
			int next = PHASE_FORCUS_MOVE_POINT_NEXT;
			if( boss == true )
			{
				next = PHASE_BOSS_CHECK;
			}
			
			_startFocusMoveNext( next );
		}
		else
		{
			//  移動先拠点IDからモードを決定
			AreaCamp camp = _selectIcon as AreaCamp;
			// With no destination, the selected icon must be an AreaCamp. If no move profile
			// matches its id, no phase change is made.
			foreach( AreaMoveProfile stParam in _areaProfile.m_aMove )
			{
				if ( stParam.m_id == camp.m_profile.m_id)
				{
					_startMoveArea( stParam );
					return;
				}
			}
		}
	}

	//-----------------------------------------------------------
	private void _startMoveArea( AreaMoveProfile moveProfile )
	{
		//	同內容のBGM再生中ならフェードアウトは行わない
		if	( moveProfile.m_bSameBgm )
		{
			_bExitFadeOutBGM = false;
		}
		
		// The field is stopped and the event id lists are reset before the profile moves to the
		// new area.
		_enableButton( false );
		_field.stop();
		bDisableAreaMapInEvent = false;
		//	エリア移動時の前にワールド3用のclear
		_aControlEventId = new List<uint>();	//	イベントIDの重複チェック用
		//	エリア名表示用
		AreaNameCaption.setPrevWorldArea( ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId );
		
		//	到着済みに変更 「探索中にUI_C_Upper_01に「移動先」がタブ表示されてしまう不具合対応
		_areaProfile.m_movePrev = ProfileSystem.m_profileUser.m_baseId;
		// 移動先拠点のIDで上書き
		ProfileSystem.m_profileUser.moveArea( moveProfile.m_worldId , moveProfile.m_areaId , moveProfile.m_campId );

		// 「フィールド上にボスが残る」不具合の対策として、先にサーバ側の情報を上書き
	    PlaceSpec spec = new PlaceSpec( moveProfile.m_worldId, moveProfile.m_areaId, moveProfile.m_campId );
	    
	    // PHASE_DESTRUCT_IN is entered only when the server replies. Until then the method waits
	    // in phase 0.
	    NetMediator.getInstance().request( new NetTaskWingMove( delegate( NetResult res )
		{
			_step( PHASE_DESTRUCT_IN );
		}, spec.m_placeId, false, -1 ) );
	    
		_step( 0 );
	}

	//-----------------------------------------------------------
	private void _stepEquestInfo()
	{
		// Stops the field and hides the controls before opening the quest window.
		// _cbExitEquestInfo closes it unless the phase is already 23.
		_field.stop();
		_enableButton( false );
		_visibleSystemMenu( false );

		AreaIconQuestBase equest = _selectIcon as AreaIconQuestBase;
		equest.open( _cbExitEquestInfo );
	}
	private void _controlEquestInfo()
	{
		// None
	}
	private void _cbExitEquestInfo()
	{
		if( _phase != 23 ) {
			AreaIconQuestBase equest = _selectIcon as AreaIconQuestBase;
			equest.close();
		}
		_step( 23 );
	}

	//-----------------------------------------------------------
	private void _stepAreaMove()
	{
		//	エリアの位置づけ再読み込みさせる
		ProfileSystem.getInstance().m_bAreaMove = true;

		_nextProcess = ProcessMain.MENU_MODE_ID_AREA_MAP;
		// mapInMode picks the next phase. The default case also plays sound 33.
		switch( mapInMode )
		{
		case 1:
			_step( 54 );
			break;
		case 2:
			_step( 56 );
			break;
		case 3:
			_step( 61 );
			break;
		case 4:
			_step( 10 );
			break;
		default:
			AsSoundManager.getInstance().playSe( 33, 1f, 2, 0 ); 
			_step( 10 );
			break;
		}
	}
	
	//-----------------------------------------------------------
	private void _stepDestructIn()
	{
		ProcessMain.getInstance().fadeIn( Config.DEFAULT_FADE_FRAME );
		
		_enableButton( false );
		_visibleSystemMenu( false );
		
		//	キャリッジ移動
		_carriageMoveIn( ProfileSystem.m_profileUser.m_toBaseId, ProfileSystem.m_profileUser.m_baseId, Config.DEFAULT_FADE_FRAME );
		
		//	カメラ率いる～
		_selectIcon = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, AreaBaseProfile.ICON_TYPE_CAMP ) as AreaCamp;
		_field.startZoomAnimeToIcon( _selectIcon );
		// The first zoom is run to its end inside this call by calling _field.control in a loop.
		// The zoom to the same icon is then started again.
		while( _field.isZoomIn() )
		{
			_field.control();
		}
		_field.startZoomAnimeToIcon( _selectIcon );
		_bArribalMessage = false;
	}
	
	private void _controlDestructIn()
	{
		if( ProcessMain.getInstance().isFadeStop() )
		{
			// After the fade ends, the carriage moves only if the two base ids differ. Otherwise
			// it goes straight to the out phase.
			if( ProfileSystem.m_profileUser.m_baseId != ProfileSystem.m_profileUser.m_toBaseId )
			{
				_step( PHASE_DESTRUCT_MOVE );
			}
			else
			{
				_step( PHASE_DESTRUCT_OUT );
			}
		}
	}

	//-----------------------------------------------------------
	private void _stepDestructMove()
	{
		// None
	}
	
	private void _controlDestructMove()
	{
		// Called every frame until _moveCarriage clears _bCarrageMoveIn.
		_moveCarriage( Config.DEFAULT_WIPE_FRAME );
		
		if( !_bCarrageMoveIn )
		{
			//	おわた
			_step( PHASE_DESTRUCT_OUT );
		}
	}

	//-----------------------------------------------------------
	private void _stepDestructOut()
	{
		// Resets the carriage position and fades the BGM before going to phase 30.
		_carriageIconMc.x = 0f;
		_carriageIconMc.y = 0f;

		AsSoundManager.getInstance().fadeOutBgm( 15, false );
		
		//	ワゴン消しながらエリア移動
		_step( 30 );
	}
	
	private void _controlDestructOut()
	{
		// None
	}

	//-----------------------------------------------------------
	//新しいルート発見 表示
	private void _stepNewRoad()
	{
	}

	//-----------------------------------------------------------
	private void _controlNewRoad()
	{
		// When the new road display ends, the area profile and buttons are refreshed. A sleeping
		// script (set up by _startNewRoadCamp) is woken and resumed at _eventRetPhase; otherwise
		// the map returns to PHASE_START.
		if( ! _field.isNewRoad() )
		{
			_changedAreaProfile();
			_updateCampArrowButton();	//	ボタン情報再登録
			
			if( EventScriptManager.getInstance().isSleep() )
			{
				_wakeUpScript();
				_phase = _eventRetPhase;
			}
			else
			{
				_step( PHASE_START );
			}
		}
	}
	
	private void _startNewRoadCamp( bool bCamera, ArrayList aRoad )
	{
		_enableAllUI( false );
		_field.dispNewRoadCamp( bCamera, aRoad );
		// The current phase is saved before the step so that _controlNewRoad can return to it.
		_eventRetPhase = _phase;
		_step( PHASE_NEWROAD, false );
	}

	//-----------------------------------------------------------
	private void _stepGimikAnime()
	{
		// None
	}

	//-----------------------------------------------------------
	private void _controlGimikAnime()
	{
		if( _field.isWait() ) {
			_wakeUpScript();
			_phase = _eventRetPhase;
		}
	}
	private void _startGimikAnime( string name, bool bMove )
	{
		// Type 3 is used when the gimmick animation moves and 2 when it does not.
		// _controlGimikAnime wakes the script once the field is waiting.
		int nMvType = bMove ? 3 : 2;
		_enableAllUI( false );
		_field.dispGimikAnime( _areaNamePath, name, nMvType );
		_eventRetPhase = _phase;
		_step( PHASE_GIMIKANIME, false );
	}

	//-----------------------------------------------------------
	// 矢印ボタン
	private void _stepMoveArrow()
	{
		_field.stop();
		_enableButton( false );
		
		// A kind 218 script starts when its first place is the current place and its second
		// place's base is the destination.
		if( EventScriptManager.getInstance().checkStart( _cbMoveArrowExitScript, 218, delegate( uint eventId, ArrayList aParam ){
			PlaceSpec spec1 = PlaceSpec.getSpecFromId( AScomp.toInt( aParam[ 0 ] ) );
			PlaceSpec spec2 = PlaceSpec.getSpecFromId( AScomp.toInt( aParam[ 1 ] ) );
			return ( spec1.isEqual( ProfileSystem.m_profileUser.m_placeSpec ) && spec2.baseId == ProfileSystem.m_profileUser.m_toBaseId );
		} ) ) {
			_step( PHASE_EVENT_SCRIPT );
		}
		// This check runs even if the first one started a script. Kind 232 matches when any listed
		// place is in the current area and has the destination as its base.
		if( EventScriptManager.getInstance().checkStart( _cbMoveArrowExitScript, 232, delegate( uint eventId, ArrayList aParam ){
			foreach( int placeId in aParam ) {
				PlaceSpec spec = PlaceSpec.getSpecFromId( placeId );
				if( ProfileSystem.m_profileUser.m_placeSpec.isArea( spec ) && spec.baseId == ProfileSystem.m_profileUser.m_toBaseId ) {
					return true;
				}
			}
			return false;
		} ) ) {
			_step( PHASE_EVENT_SCRIPT );
		}
	}
	private void _cbMoveArrowExitScript( int result )
	{
		_exitEventScript();

		// The map restarts only when the script result is 0.
		if( result == 0 ) {
			_stepRestart();
		}
	}
	private void _controlMoveArrow()
	{
		// A set destination goes to the briefing phase. Otherwise _goArrow runs.
		if( ProfileSystem.m_profileUser.m_toBaseId != -1 ) {
			_step( PHASE_BRIEFING );
		}
		else {
			_goArrow();
		}
	}
}
