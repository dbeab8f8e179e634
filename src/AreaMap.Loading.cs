/*
 * Runs the area map's loading and arrival phases as pairs of methods: each _stepX sets up fields
 * such as _count, _raster or flags, and its _controlX advances them by elapsed frames, then calls
 * _step to move on. _stepLoading queues every file, sound and bundle the map needs.
 * _controlLoading waits for ResourceManager.isLoaded and then builds the layers, icons, field,
 * carriage and monsters. _initialStart picks the entry sequence from m_bDestruct and mapInMode,
 * and the script checks chain through event ids 230, 224 and 202. The raster, ship, boss and dive
 * phases share _count, _raster, _shipMc and the ship end points, and the ship exit sets mapInMode
 * for the next entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AreaMap : ProcessBase
{
	// フェーズ

	private	void _stepLoading()
	{
		// Filter 16 is removed or added to follow the area type, using the same test that
		// _controlLoading uses to choose between the island and dungeon field.
		if( _areaProfile.m_areaType == 0 )//島マップなら
		{
			LoadingTipsManager.getInstance().delFilterStatus( 16 );
		}
		else
		{
			LoadingTipsManager.getInstance().addFilterStatus( 16 );
		}

		//ダンジョン抽選はダンジョンマップが存在していたら抽選しない
		if( _areaProfile.m_aDungeon != null && _areaProfile.m_aDungeon.Count > 0 )
		{
			// Filter 128 is only ever added in this method, never removed, and only when the area
			// lists at least one dungeon.
			LoadingTipsManager.getInstance().addFilterStatus( 128 );
		}
		
		// This is called after both filter changes, so they take effect together.
		LoadingTipsManager.getInstance().updateFilterStatus();

		LoadingDisp.getInstance().show( true, true, 0 );

		// The default mini map is replaced only when the world area's unique name matches one of
		// the two special names below. The result is used only as the last of the fixed
		// registration entries.
		string	miniMapName= "miniAreaMap/w01_minimap.swf";
		WorldAreaInfo waInfo = AreaMapFlagManager.getInstance().getWorldAreaInfo( ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId );
		if( waInfo.m_uniqueName == "w99_slimeMc" )	miniMapName = "miniAreaMap/w99_slime.swf";
		else if( waInfo.m_uniqueName == "w99_turtleMc" )	miniMapName = "miniAreaMap/w99_turtle.swf";
		
		// リソース読み込み登録
		string				prefixAreaMap	= "map/AreaMap/";
        // In tutorial mode several entries below are replaced by areaMapBtn.swf rather than
        // dropped, so every fixed entry keeps its index.
        bool                bTutorial       = ResourceManager.getInstance().m_bTutorialResourceLoad;
		// The order of the first entries matters: _createShip reads index 3 (ship_normal.swf) to
		// build the ship clip, so inserting or removing an earlier entry changes which file it
		// uses.
		_aRegistFileName = new ArrayList();
		_aRegistFileName.Add( prefixAreaMap + "areaMapMenu.swf" );						// メニュー
		_aRegistFileName.Add( "map/miniAreaMap/" + _areaProfile.m_areaFile );			// 背景
		// Keeps the part of the area file name before the first dot; for example "abc.swf" gives
		// "abc". _createShip uses this as the prefix of the ship point names.
		_areaNamePath = _areaProfile.m_areaFile.Split( new char[] {'.'} )[0];
		_aRegistFileName.Add(   bTutorial ? prefixAreaMap + "areaMapBtn.swf" : prefixAreaMap + _areaProfile.m_campImage );				// チュートリアルテスト
		_aRegistFileName.Add( "map/AreaMap/icon/ship_normal.swf" );						// 船アイコン
		_aRegistFileName.Add( prefixAreaMap + "areaMapBtn.swf" );					// シンボルアイコン
		_aRegistFileName.Add( bTutorial ?  prefixAreaMap + "areaMapBtn.swf" : prefixAreaMap + "areaMapEtcMask.swf" );					// Rejectボタンマスク
		// The prefab path is built from the m_areaNamePath of the process that ProcessMain reports
		// as current, cast to AreaMap.
		_aRegistFileName.Add( "Map/" + (ProcessMain.getInstance().m_currentProcess as AreaMap).m_areaNamePath + ".prefab" );	// MapPrefab
		_aRegistFileName.Add(   bTutorial ?  prefixAreaMap + "areaMapBtn.swf" : "map/" + miniMapName );	// 世界地図アイコン
		// The caption image is appended after the fixed entries and only when its name is not
		// empty, so the indices of those entries stay the same.
		if( _areaProfile.m_captionImage != string.Empty )
		{
			_aRegistFileName.Add( prefixAreaMap + _areaProfile.m_captionImage );	// ボス説明アイコン
		}

		ResourceManager.getInstance().loadArray( _aRegistFileName );
		ResourceManager.getInstance().load( "UserInterface/CartIcon.swf" ); 		// だんじょんマップカートアイコンold
		// Queues the hand file and the character file of the camp matching the user's base id;
		// nothing is added if no camp matches.
		_profileDataLoad( ProfileSystem.m_profileUser.m_baseId );
		ArrayList aRegistResourceName = new ArrayList();
		// Outside tutorial mode, every camp and dungeon icon is loaded.
		if( !bTutorial )
		{
			// キャンプアイコン登録
			foreach( AreaCampProfile campProf in _areaProfile.m_aCamp )
			{
				aRegistResourceName.Add( "map/AreaMap/icon/" + campProf.m_iconFile );
			}
			// ダンジョンアイコン登録
			foreach( AreaDungeonProfile campProf in _areaProfile.m_aDungeon )
			{
				aRegistResourceName.Add( "map/AreaMap/icon/" + campProf.m_iconFile );
			}
		}
		else
		{
			// 条件付きのキャンプアイコン登録
			foreach( AreaCampProfile campProf in _areaProfile.m_aCamp )
			{
				// In tutorial mode, only camps and dungeons with a nonzero m_condition get their
				// icons loaded, plus null.swf.
				if( campProf.m_condition != 0 )
				{
					aRegistResourceName.Add( "map/AreaMap/icon/" + campProf.m_iconFile );
				}
			}
			// 条件付きのダンジョンアイコン登録
			foreach( AreaDungeonProfile campProf in _areaProfile.m_aDungeon )
			{
				if( campProf.m_condition != 0 )
				{
					aRegistResourceName.Add( "map/AreaMap/icon/" + campProf.m_iconFile );
				}
			}
			aRegistResourceName.Add( "map/AreaMap/icon/null.swf" );
		}
		ResourceManager.getInstance().loadArray( aRegistResourceName );
		// カラビナ登録
		ResourceManager.getInstance().loadArray( CarriageBase.getRegistFileNameArray() );
		{	// ボスアイコンをＳｗｆ登録
			ArrayList aBossIconList = new ArrayList();
			// Collects one monster file per route that has boss info. loadArray is skipped when no
			// route has a boss.
			foreach( AreaRouteProfile routeProf in _areaProfile.m_aRoute )
			{
				if( routeProf.m_bossInfo != null )
				{
					aBossIconList.Add( MonsterCommon.getMonsterSwfPathBySpeciesId(routeProf.m_bossInfo.m_speciesId) );
				}
			}
			if( 0 < aBossIconList.Count )
			{
				ResourceManager.getInstance().loadArray( aBossIconList );
			}
		}
		// 依頼オルゴールの場所イベント
		EquestManager.getInstance().loadEquestData( null );
		// 救助したモンスター登録
		foreach( ProfileMonster prof in ProfileSystem.m_profileUser.m_aMonsterList )
		{
			// The loop stops at the first party monster that is dead, so the coffin and status
			// icon files are queued once, however many such monsters there are.
			if( prof.m_bCarriageParty == true && prof.m_bDead == true )	// 死んでいて搭乗してあったら
			{
				ResourceManager.getInstance().load( MonsterCommon.getCoffinSwfPath() );	// 棺桶
				ResourceManager.getInstance().loadArray( MCMonsterIconProf.getSwfPath() );	// 活動状態を示すアイコン
				break;
			}
		}

		ResourceManager.getInstance().load( "map/miniAreaMap/minimapBase.swf" );	// マップボタン詳細登録

		ResourceManager.getInstance().load( "main/UI_QuestList.swf" );

		ResourceManager.getInstance().load( "UserInterface/UI_SystemMenu.swf" );

		AsSoundManager.getInstance().loadBgmResource( _areaProfile.m_bgm );
		// For a destroyed area, the BGM of the user's base camp is loaded as well as the area BGM.
		if( _areaProfile.m_bDestruct == true )									// ここに来ているときは、チュートリアル攻城戦の後なら
		{
			AreaCampProfile campProf = _getCampProfile( ProfileSystem.m_profileUser.m_baseId );
			AsSoundManager.getInstance().loadBgmResource( campProf.m_bgm );
		}
		if(!bTutorial)
		{
			ResourceManager.getInstance().load( "UserInterface/UI_Function.swf" );
			// _stepBossStart creates its clip from this file, which is queued only outside
			// tutorial mode.
			ResourceManager.getInstance().load( "boss/CaptionBossEncount.swf" );
		}

		// SE登録
		if(!bTutorial)
		{
			// These sound effects are registered only outside tutorial mode.
			AsSoundManager.getInstance().loadSeResource( 41, false );
			AsSoundManager.getInstance().loadSeResource( 35, false );
			AsSoundManager.getInstance().loadSeResource( 29, false );
			AsSoundManager.getInstance().loadSeResource( 25, false );
			AsSoundManager.getInstance().loadSeResource( 89, false );
			AsSoundManager.getInstance().loadSeResource( 88, false );
			AsSoundManager.getInstance().loadSeResource( 109, false );
			AsSoundManager.getInstance().loadSeResource( 76, false );
			AsSoundManager.getInstance().loadSeResource( 33, false );
			AsSoundManager.getInstance().loadSeResource( 40, false );
			AsSoundManager.getInstance().loadSeResource( 93, false );
			AsSoundManager.getInstance().loadSeResource( 94, false );
			AsSoundManager.getInstance().loadSeResource( 63, false );

			// Each id here is turned into its bundle file name by
			// SoundData.selectSeBandleFileName, and that file is queued with ResourceManager,
			// separately from the loadSeResource calls.
			int[] seId = new int[]
			{
				41,
				84,
				63,
				69,
				68,
				35,
				76,
				64,
				29,
				55,
				25,
				88,
				89,
				31,
				40,
				109,
				33,
				46,
				93,
				94,
			};

			foreach( int se in seId )
			{
				ResourceManager.getInstance().load( SoundData.selectSeBandleFileName( se ) );
			}

			// バンドルリソース読み込み
			string[] swaLoadList = 
			{
				"UserInterface/UI_MonsIconProf.swf",
				"UserInterface/longtapMeter.swf",
				"Monster/kanoke.swf",
				"Effect/mystifyEffect.swf",
				"UserInterface/UI_MonsIconProf.swf",
				"UserInterface/UI_SystemMenu.swf",
				"UserInterface/UI_Window.swf",
				"Carriage/carriage_avatar.swf",
				"Carriage/carriage_base.swf",
				"Carriage/carriage_normal.swf",
			};

			// Queues each listed bundle path in turn with ResourceManager.
			foreach( string filename in swaLoadList )
			{
				ResourceManager.getInstance().load( filename );
			}
		}

		// These effects, and the parade briefing list below, are registered in both tutorial and
		// normal mode.
		AsSoundManager.getInstance().loadSeResource( 31, false );
		AsSoundManager.getInstance().loadSeResource( 84, false );
		AsSoundManager.getInstance().loadSeResource( 17, false );
		AsSoundManager.getInstance().loadSeResource( 68, false );
		AsSoundManager.getInstance().loadSeResource( 69, false );
		AsSoundManager.getInstance().loadSeResource( 64, false );
		var ParadeBriefing_list = ParadeBriefing.getSoundResourceList();
		foreach( int se_id in ParadeBriefing_list )
		{
			AsSoundManager.getInstance().loadSeResource( se_id, false );
		}

		// The campaign information UI is queued only when system switch 5 is off.
		if( ProfileSystem.getInstance().isSystemSwitch( 5 ) == false )
		{	// キャンペーン表示するかどうかが判定がOnならば
			ResourceManager.getInstance().load( "UserInterface/UI_CampaignInformation.swf" );
		}
	}

	private	void	_controlLoading()
	{
		// Polled on every call; nothing happens until every queued resource reports loaded.
		if( ResourceManager.getInstance().isLoaded() )
		{
			LoadingDisp.getInstance().hide();

			_bDefaultBGM = true;
			_bArribalMessage = true;

            // Clears the city menu's static character id and message so that nothing from an
            // earlier visit carries over.
            AreaMapCityMenu.g_townInCharId  = -1;
            AreaMapCityMenu.g_townInMessage = null;

			_priority = new PriorityAreaMap();
			addChild( _priority );
			_mapSpr = new pumpkin.display.Sprite();
			// The character window is attached to the menu layer of the priority container created
			// just above, so the container must exist first.
			_charWnd = new AreaCharWnd( _priority.getPriorityMc( PriorityAreaMap.PRIO_MENU ) );
			_aIcon = new ArrayList();
			// Camp and other area icons are created before the field because field.setup receives
			// the filled _aIcon list.
			_createCampIcon();	// キャンプアイコン全生成
			_createEtcAreaIcon();	// だんじょんを生成
			// エリアマップフィールド作成
            if( _areaProfile.m_areaType == 0 )
			{
                _field = new AreaMapFieldIsland( _areaProfile, _cbEnableUI );
			}
			else
			{
                _field = new AreaMapFieldDungeon( _areaProfile, _cbEnableUI );
			}
			// The drag help clip comes from areaMapMenu.swf (registration index 0). The background
			// path matches registration index 1.
			_field.setup( _mapSpr, _aIcon , _priority, ResourceManager.getInstance().createResource( "dragHelp", "map/AreaMap/areaMapMenu.swf" ), "map/miniAreaMap/" + _areaProfile.m_areaFile );
			// マップに配置する。
			_setupCampIcon();
			// アイコンたち作成
			_createSystemMenu();
			// Carriage, monsters, boss and equest are created after the field is set up and the
			// camp icons are placed; initLookPoint runs only after all of them exist.
			_createCarriage();
			_createMonster();
			_createBoss();
            _createEquest();
			_field.initLookPoint();

			// 飛行ゲートへ飛行中ならば
			if( ProfileSystem.getInstance().m_bWingMoveIn == true )
			{
				// On arrival by wing, the base camp icon is both the start and the end of the wing
				// effect. The effect object is kept in _direct.
				AreaCamp dashIcon = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) as AreaCamp;
				_field.setIconPosition( dashIcon );
				AreaEffectWingMove iconMove = new AreaEffectWingMove( _field, _carriageIconMc, dashIcon, dashIcon, null );
				iconMove.startMovementIn();
				_direct = iconMove;
			}
			// 初期シーケンス
			_step( 3, true );

			{	// そしてキートリガ登録
				// The back key handler is registered last, only after loading has finished.
				_backkey = new AndroidBackKey( this, 0 );
				_backkey.addBackKeyFunc( _cbBackKey );
			}
		}
	}

	/// <summary>
	/// ベッドリモート動的リソース追加読み込み
	/// </summary>
	/// <param name="baseId"></param>
	private	void	_profileDataLoad( int baseId )
	{
		// Both files go into one list so they are queued with a single loadArray call.
		ArrayList aLoad = new ArrayList();

		AreaCampProfile campProf = _areaProfile.findCampProfile( baseId );
		if( campProf != null )
		{
			//手のファイル読み込み
			aLoad.AddRange( new ArrayList( new string[] { "Event/Chr/Hand.swf" } ) );
			
			aLoad.AddRange( new ArrayList( new string[] { "Event/Chr/" + CharaWnd.getCharSwf( campProf.m_chrNum ) } ) );
			ResourceManager.getInstance().loadArray( aLoad );
			
		}
	}

	/// <summary>
	/// 初期配置
	/// </summary>
	private	void	_initialStart()
	{
		// Places the icon of the user's current base (type 0) and runs one field update, so the
		// map is positioned before any entry sequence starts.
		_field.setIconPosition( _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) );	// アイコン現在ロケ地を配置
		_field.control();
		if( _areaProfile.m_bDestruct == true )
		{	// 滅んでいたら
			// A destroyed area always takes phase 50, whatever mapInMode is.
			_step( 50, true );
		}
		else
		{
			switch( mapInMode )
			{
			case 1:		// ラスタが進行してきたら
				// mapInMode is not cleared here; _stepRasterIn, _controlShipInNext and _stepDiveIn
				// each reset it to 0.
				_step( PHASE_RASTER_IN, true );
				break;
			case 2:		// 船で帰還
				// Mode 2 is set by _controlShipOut, so leaving the map by ship leads to the ship
				// arrival sequence on the next entry.
				_step( 57, true );
				break;
			case 3:		// 蜘蛛の巣での帰還
				_step( 62, true );
				break;
			default:
				// スクロール復帰
				if( bReturnScroll == true )
				{
					// Scroll restore goes straight to returnPoint instead of playing the initial
					// appearance, phase 4.
					_field.startMoveToPoint( returnPoint, null, 1.0f, 1 );
					_field.control();
				}
				else
				{
					// 初期登場
					_step( 4, true );
				}
				break;
			}
		}
		// Cleared after every start, so a scroll restore happens at most once per request.
		bReturnScroll = false;
	}

	/// <summary>
	/// システムスクリプト開始
	/// </summary>
	private	void _startSystemInfo()
	{
		// checkStart is given this method's end callback and a condition that accepts every event
		// with id 230. A true result means a script started; otherwise the chain goes on to phase
		// 6.
		if( EventScriptManager.getInstance().checkStart( _cbSystemInfoScriptEnd,
															230,
															delegate ( uint eventId, ArrayList aParam )
															{
																return true;
															}
		) == true )
		{
			_step( PHASE_EVENT_SCRIPT, true );
		}
		else
		{	// スクリプトがなかったので
			_step( 6, true );
		}
	}

	/// <summary>
	/// システムスクリプト終了
	/// </summary>
	/// <param name='result'>
	/// 0以外ならシステムスクリプトを再チェックする
	/// </param>
	private void _cbSystemInfoScriptEnd( int result )
	{
		// When _exitEventScript returns false, the result is ignored.
		if( !_exitEventScript() )
		{
			return;
		}

		if( result != 0 )
		{
            // A nonzero result re-runs the id 230 check while _scriptEndCall is 0, so the system
            // scripts keep running until none starts and the check moves on to phase 6.
            if( _scriptEndCall == 0 )
            {
				_startSystemInfo();
            }
		}
	}

	/// <summary>
	/// 初めて来た時のスクリプトチェック
	/// </summary>
	private	void	_startInFirst()
	{
		// Event id 224 matches when its first parameter is -1, or when the user's place lies in
		// the area given by that parameter as a place id.
		if ( EventScriptManager.getInstance().checkStart( _cbInFirstScriptEnd,
															224,
															delegate ( uint eventId, ArrayList aParam )
															{
																if( AScomp.toInt( aParam[ 0 ] ) == -1 )
																{	// 特殊条件
																	return true;
																}
																PlaceSpec spec = PlaceSpec.getSpecFromId( AScomp.toInt( aParam[ 0 ] ) );
																return ProfileSystem.m_profileUser.m_placeSpec.isArea( spec );
															}
			) == true )
		{
			// A first-visit script suppresses the arrival message and clears the login flag before
			// the script phase.
			_bArribalMessage = false;
			ProfileSystem.getInstance().m_bLogin = false;
			_step( PHASE_EVENT_SCRIPT, true );
		}
		else
		{	// スクリプトがなかったので
			_step( 7, true );
		}
	}
	
	private	void _cbInFirstScriptEnd( int result )
	{
        // Unlike _cbSystemInfoScriptEnd, this goes on whatever _exitEventScript returns. A nonzero
        // result with _scriptEndCall at 0 resumes the chain at phase 7.
        _exitEventScript();

		if( result != 0 )
		{
            if( _scriptEndCall == 0 )
            {
                _step(7, true);
            }
		}
	}

	/// <summary>
	/// 場所固有イベントのスクリプトチェック
	/// </summary>
	private	void	_startInEvent()
	{
		// When bDisableAreaMapInEvent is set, no place-specific script is checked and the arrival
		// message is suppressed; both paths reach phase 8.
		if( bDisableAreaMapInEvent == false )
		{	// リストの中に場所固有のイベントがあるかどうか判定
			if ( EventScriptManager.getInstance().checkStart( _cbInEventScriptEnd,
																202,
																delegate ( uint eventId, ArrayList aParam )
																{	// リストの中に場所固有のイベントがあるかどうか判定
																	// Any parameter id whose place equals the user's
																	// place matches. The login flag is cleared inside
																	// the condition, as soon as a match is found.
																	foreach( object id in aParam )
																	{	// リストの中に場所固有のイベントがあるかどうか判定
																		PlaceSpec spec = PlaceSpec.getSpecFromId( AScomp.toInt( id ) );
																		if( spec.isEqual( ProfileSystem.m_profileUser.m_placeSpec ) == true )
																		{
																			ProfileSystem.getInstance().m_bLogin = false;
																			return true;
																		}
																	}
																	return false;
																}
			) == true )
			{
				_bArribalMessage = false;
				ButtonManager.getInstance().enable( true );
				_step( PHASE_EVENT_SCRIPT, true );
			}
			else
			{	// スクリプトがなかったので
				_step( 8, true );
			}
		}
		else
		{	// 現在マップでイベントシーンでの移動の場合は、イベント発生を抑制する。
			_bArribalMessage = false;
			_step( 8, true );
		}
	}
	
	private	void _cbInEventScriptEnd( int result )
	{
        // A nonzero result with _scriptEndCall at 0 resumes at phase 8, the same phase reached
        // when no place script starts.
        _exitEventScript();

		if( result != 0 )
		{
            if (_scriptEndCall == 0)
            {
                _step(8, true);
            }
        }
	}

	private	void	_stepLoadWindow()
	{
		// Buttons are disabled and the field stopped while extra resources load;
		// _controlLoadWindow polls isLoaded and then goes to phase 8.
		_enableButton( false );
		_field.stop();
		LoadingDisp.getInstance().show( false, true, 0 );
	}
	
	private	void	_controlLoadWindow()
	{
		if( ResourceManager.getInstance().isLoaded() )
		{
			LoadingDisp.getInstance().hide();
			_step( 8, true );
		}
	}
	
	/// <summary>
	/// こんどここどこ
	/// </summary>
	private	void	_stepHint()
	{
		// Event id 700 is checked with no end callback. If no script starts, this method leaves
		// the phase unchanged.
		if( EventScriptManager.getInstance().checkStart( null,
															700,
															delegate ( uint eventId, ArrayList aParam )
															{
																return true;
															}
		) == true )
		{
			_step( PHASE_EVENT_SCRIPT, true );
			_field.stop();
			_enableButton( false );
		}
	}
	
	private	void	_controlHint()
	{
		// The hint phase's per-call work is only a restart through _stepRestart.
		_stepRestart();
	}

	private	void	_stepRasterIn()
	{
		// Resets mapInMode to 0 so the raster entry is not chosen again on the next start, and
		// creates a new Raster with _raster_count at 0.
		AsSoundManager.getInstance().playSe( 89, 1.0f, 2, 0 );
		mapInMode = 0;
		_field.m_bDraw = true;
		_raster = new Raster();
		
        _raster_count = 0;
	}

	private	void	_controlRasterIn()
	{
		// _raster_count counts calls, not elapsed frames. On call 2 the screen fades in at once
		// and the raster request starts; on call 3 a 120-frame fade-in and the raster change
		// begin.
		if( _raster_count == 2 )
		{
			ProcessMain.getInstance().fadeIn( 0 );
			_raster.setRequest( true, true );
		}
		if( _raster_count == 3 )
		{
			_raster.resumeSkip();
			ProcessMain.getInstance().fadeIn( 120 );
			_field.m_bDraw = false;
            _raster.setParam( 80.0f, 3.0f );
            _raster.change( 0.0f, 0.0f, 180 );
            _raster.setRequest( false, false );
		}
		// From call 4 on, once m_bChange reports false, the raster is released and drawing
		// resumes. The next calls then wait for the wipe to stop before going to
		// PHASE_AREA_NAME_BEFORE.
		if( _raster_count >= 4 )
		{
			if( _raster != null )
			{
				if( _raster.m_bChange() == false )
				{
					_raster.release();
					_raster = null;
					_field.m_bDraw = true;
				}
			}
			else
			{	// ラスタ処理が終わったならば、外周処理へ
				if( ProcessMain.getInstance().isWipeStop() == true )
				{
					_step( PHASE_AREA_NAME_BEFORE, true );
				}
			}
		}
		// ラスタ終了判定
		_raster_count++;
	}

	private	void	_stepRasterOut()
	{
        AsSoundManager.getInstance().playSe( 88, 1.0f, 2, 0 );
		_enableAllUI( false );
		// _count counts elapsed frames from zero for _controlRasterOut, and the two flags make its
		// accel and fade steps fire only once each.
		_count = 0;
		_field.m_bDraw = false;
		_bRasterAccel = false;
		_bRasterFadeOut = false;
	}
	
	private	void	_controlRasterOut()
	{
		// Timeline in progress frames: at 10 a Raster is created and accelerated; at 90 a 90-frame
		// black fade-out starts; after 90, once the fade has stopped, the raster is released and
		// the phase goes to 11. The raster exists by then because it was made at 10.
		_count += ASutil.GetProgressFrame();
		if( 10 <= _count && _bRasterAccel == false )
		{
			_bRasterAccel = true;
			_raster = new Raster();
			_raster.accel( ASutil.Calc15FrameRateToFloat2( 0.2f ), ASutil.Calc15FrameRateToFloat2( 0.03f ) );
		}

		if( 90 <= _count && _bRasterFadeOut == false )
		{
			_bRasterFadeOut = true;
			ProcessMain.getInstance().fadeOut( 90, Fade.FadeType.Black, null );
		}

		if( 90 < _count && ProcessMain.getInstance().isFadeStop() == true )
		{
			_raster.release();
			_raster = null;
			_step( 11, true );
		}
	}

	private	void	_stepShipInStart()
	{
		// _createShip(false) swaps the end points, so the arriving ship travels from the "end"
		// point toward the start point. If the map has no ship point for this base, the raster
		// entry is used instead.
		if( _createShip( false ) == true )
		{
			_carriageIcon.m_bVisible = false;
			ZnUtils.StopLabel( _shipMc.getChildByName( "iconMc" ), "move" );
			ProcessMain.getInstance().fadeIn( 120 );
			
			_bInCarriage = false;
			// _count holds the carriage delay of 5 frames at 15 fps used in _controlShipInNext.
			// _shipAnimeCount gives the 120-frame ship movement that _shipMoveAnime counts down.
			_count = ASutil.Calc15FrameRateTo( 5 );
			_shipAnimeCount = 120;
			AsSoundManager.getInstance().playSe( 109, 1.0f, 2, 0 );
		}
		else
		{
			_step( PHASE_RASTER_IN, true );
		}
	}
	
	private	void	_controlShipInStart()
	{
		// The ship moves on every call. The place event check waits until the fade-in has
		// finished.
		_shipMoveAnime( 120 );
		if( ProcessMain.getInstance().isFadeStop() == true )
		{	// ロケ地イベント
			if( EventScriptManager.getInstance().checkStart( delegate( int result )
																{
																	_step( 58, true );
																},
																214,
																delegate ( uint eventId, ArrayList aParam )
																{
																	// Event id 214 matches when its first parameter
																	// names the user's exact place. When its script
																	// ends, the callback goes to phase 58.
																	PlaceSpec spec = PlaceSpec.getSpecFromId( AScomp.toInt( aParam[ 0 ] ) );
																	return spec.isEqual( ProfileSystem.m_profileUser.m_placeSpec );
																}
				) == true )
			{
				_step( PHASE_EVENT_SCRIPT, true );
			}
			else
			{	// スクリプトがなかったので
				_phase = 58;
			}
		}
	}

	private	void	_stepShipInNext()
	{
	}
	
	private	void	_controlShipInNext()
	{
		// The camp icon of the user's base gives the target map point, read by the icon's
		// m_nullName.
		AreaCamp selecIconCamp = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) as AreaCamp;
		Vector3 masterMapPoint = MapManager.GetInstance().GetMapObjectPosition( selecIconCamp.m_nullName );
		if( _bInCarriage == false )
		{
			Vector3 movePoint = _shipMoveAnime( 120 );
			// The carriage is shown only after the ship's countdown reaches 0, and it leaves after
			// the 5-frame delay. Then the ship plays "out", _count is reset to 15 frames at 15
			// fps, and the carriage is mirrored if the ship ended right of the camp.
			if( _shipAnimeCount <= 0 )
			{
				_carriageIcon.m_bVisible = true;
				_carriageMoveAnime( movePoint, selecIconCamp );
				_count -= ASutil.GetProgressFrame();
				if( _count <= 0 )
				{
					ZnUtils.StopLabel( _shipMc.getChildByName( "iconMc" ), "out" );
					_count = ASutil.Calc15FrameRateTo( 15 );
					_bInCarriage = true;
					if( movePoint.x > selecIconCamp.m_orgPoint.x )
					{
						_carriageIconMc.scaleX *= -1.0f;
					}
				}
			}
		}
		else
		{
			if( 0 < _count )
			{
				_count -= ASutil.GetProgressFrame();
			}
			Vector3 newPos = new Vector3();
			// The second stage moves the view from the ship's end point to the camp's map point as
			// _count counts down, and keeps the carriage placed relative to the camp.
			newPos.x = Interpolate.GetF( SHIP_ANIME_FRAME - ASutil.Calc15FrameRateTo( 5 ), 0, _shipMovePointNext.x, masterMapPoint.x, 0.0f, _count );
			newPos.y = Interpolate.GetF( SHIP_ANIME_FRAME - ASutil.Calc15FrameRateTo( 5 ), 0, _shipMovePointNext.y, masterMapPoint.y, 0.0f, _count );
			newPos.z = Interpolate.GetF( SHIP_ANIME_FRAME - ASutil.Calc15FrameRateTo( 5 ), 0, _shipMovePointNext.z, masterMapPoint.z, 0.0f, _count );
			_field.setPosition( newPos );
			_carriageMoveAnime( newPos, selecIconCamp );
			if( _count <= 0 )
			{
				// When done, the ship clip is removed, any mirroring is undone, mapInMode is
				// cleared, and the monster icons hidden by _createShip are shown again.
				_shipMc.parent.removeChild( _shipMc );
				_shipMc = null;
				if( _carriageIconMc.scaleX < 0.0f )
				{
					_carriageIconMc.scaleX *= -1.0f;
				}
				mapInMode = 0;
				_controlFadeIn();
				foreach( MonsterIconProf prof in _aMonsterIcon )
				{
					prof.m_bVisible = true;
				}
				_controlMonster();
			}
		}
	}
	
	private	bool	_createShip( bool bNext )
	{
		// Point names follow "<area name>.iconMc.ship<base id in 3 digits>"; for example base 7
		// gives "<area name>.iconMc.ship007", and the other end is the same name plus "end".
		string pointName = Printf.printf( "%s.iconMc.ship%03d", _areaNamePath, ProfileSystem.m_profileUser.m_baseId );
		if( MapManager.GetInstance().HasMapObject( pointName ) == true )
		{
			_shipMovePointPrev = MapManager.GetInstance().GetMapObjectPosition( pointName );
			_shipMovePointNext = MapManager.GetInstance().GetMapObjectPosition( pointName + "end" );
			// For arrival (bNext false), the points are swapped and the label source becomes the
			// "end" object.
			if( bNext == false )
			{
				Vector3 tmp = _shipMovePointNext;
				_shipMovePointNext = _shipMovePointPrev;
				_shipMovePointPrev = tmp;
				pointName += "end";
			}
			if( _shipMc == null )
			{
				// The ship clip is created once and reused; it is taken from registration index 3.
				_shipMc = ResourceManager.getInstance().createResource( "IconMc", (string)_aRegistFileName[ 3 ] );
			}
			_priority.getPriorityMc( PriorityAreaMap.PRIO_ICON ).addChild( _shipMc );
			var mapObject = MapManager.GetInstance().GetMapObject( pointName );
			// The first space-separated word of each child name of the map object is used as a
			// label on the ship clip.
			for( int i = 0, size = mapObject.transform.childCount; i < size; i++ )
			{
				string str = mapObject.transform.GetChild( i ).name;
				string[] array = str.Split(' ');
				ZnUtils.StopLabel( _shipMc, array[0] );
			}
			AreaSymbol cityIcon = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) as AreaSymbol;
			// The ship is drawn at 1.5 times the base city icon's scale and pinned at fixed screen
			// coordinates; the map moves under it through _field.setPosition.
			_shipMc.scaleY = _shipMc.scaleX = cityIcon.getIconBaseMc().scaleX * 1.5f;
			_shipMc.x = 512.0f;
			_shipMc.y = 288.0f + _shipMc.height / 2.0f;

			// Monster icons are hidden while the ship is shown; the arrival sequence makes them
			// visible again.
			foreach( MonsterIconProf prof in _aMonsterIcon )
			{
				prof.m_bVisible = false;
			}
			return true;
		}
		return false;
	}

	private	Vector3	_shipMoveAnime( int totalFrame )
	{
		// The countdown stops at 0 or below, so later calls keep returning the final position.
		if( _shipAnimeCount > 0 )
		{
			_shipAnimeCount -= ASutil.GetProgressFrame();
		}

		Vector3	newPos;
		newPos = new Vector3();
		// The remaining count, running from totalFrame down to 0, is passed to Interpolate.GetF
		// together with the two end points. The result moves the field and is returned so callers
		// can place the carriage.
		newPos.x = Interpolate.GetF( totalFrame, 0, _shipMovePointPrev.x, _shipMovePointNext.x, 0.0f, _shipAnimeCount );
		newPos.y = Interpolate.GetF( totalFrame, 0, _shipMovePointPrev.y, _shipMovePointNext.y, 0.0f, _shipAnimeCount );
		newPos.z = Interpolate.GetF( totalFrame, 0, _shipMovePointPrev.z, _shipMovePointNext.z, 0.0f, _shipAnimeCount );
		_field.setPosition( newPos );
		_shipMc.x = 512.0f;
		_shipMc.y = 288.0f + _shipMc.height / 2.0f;
		
		return newPos;
	}

	private	void	_carriageMoveAnime( Vector3 pos, AreaCamp iconCamp )
	{
		Vector3 masterMapPoint = MapManager.GetInstance().GetMapObjectPosition( iconCamp.m_nullName );
		// Both points are turned into screen points, and their difference is divided by the camp
		// icon's base scale. The y difference is taken with the opposite sign to the x difference.
		pos = ASutil.GetMainDriver().getScreenPoint(pos);
		masterMapPoint = ASutil.GetMainDriver().getScreenPoint(masterMapPoint);

		_carriageIconMc.x = ( pos.x - masterMapPoint.x ) / iconCamp.getIconBaseMc().scaleX;
		_carriageIconMc.y = ( masterMapPoint.y - pos.y ) / iconCamp.getIconBaseMc().scaleX;
	}

	private	void	_stepShipOut()
	{
		// _createShip(true) keeps the start point as the origin. Without a ship point the phase
		// goes to 54.
		if( _createShip( true ) == true )
		{
			_bReadyShipOut = false;
			AreaSymbol icon = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) as AreaSymbol;
			// The carriage animation begins only after moveSymbol calls back. Until then
			// _bReadyShipOut stays false and _controlShipOut does nothing.
			_field.moveSymbol( icon, delegate()
			{
				_enableAllUI( false );
				_count = SHIP_ANIME_FRAME;
				_bInCarriage = true;
				_bReadyShipOut = true;
				// The carriage is mirrored when the ship's start point lies left of the camp icon.
				if( _shipMovePointPrev.x < icon.m_orgPoint.x )
				{
					_carriageIconMc.scaleX *= -1.0f;
				}
			} );
		}
		else
		{
			_step( 54, true );
		}
	}

	private	void	_controlShipOut()
	{
		if( _bReadyShipOut == false )
		{
			return;
		}
		
		if( _bInCarriage == true )
		{
			if( 0 < _count )
			{
				_count -= ASutil.GetProgressFrame();
			}
			AreaCamp selecIconCamp = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) as AreaCamp;
			Vector3 masterMapPoint = MapManager.GetInstance().GetMapObjectPosition( selecIconCamp.m_nullName );
			Vector3 newPos;
			newPos = new Vector3();
			// Stage one moves the view and carriage from the camp's map point toward the ship's
			// start point while _count counts down from SHIP_ANIME_FRAME.
			newPos.x = Interpolate.GetF( SHIP_ANIME_FRAME, ASutil.Calc15FrameRateTo( 5 ), masterMapPoint.x, _shipMovePointPrev.x, 0.0f, _count );
			newPos.y = Interpolate.GetF( SHIP_ANIME_FRAME, ASutil.Calc15FrameRateTo( 5 ), masterMapPoint.y, _shipMovePointPrev.y, 0.0f, _count );
			newPos.z = Interpolate.GetF( SHIP_ANIME_FRAME, ASutil.Calc15FrameRateTo( 5 ), masterMapPoint.z, _shipMovePointPrev.z, 0.0f, _count );
			_field.setPosition( newPos );
			_carriageMoveAnime( newPos, selecIconCamp );
			if( _count <= 0 )
			{
				// At the end of stage one the carriage boards: it is hidden, the ship plays
				// "move", and a 60-frame ship movement starts together with a 60-frame black
				// fade-out.
				_carriageIcon.m_bVisible = false;
				ZnUtils.StopLabel( _shipMc.getChildByName( "iconMc" ), "move" );
				_shipAnimeCount = 60;
				_bInCarriage = false;
				ProcessMain.getInstance().fadeOut( 60, Fade.FadeType.Black, null );
			}
		}
		else
		{
			_shipMoveAnime( 60 );
			if( ProcessMain.getInstance().isFadeStop() == true )
			{
				// mapInMode 2 makes the next _initialStart choose the ship arrival, phase 57.
				mapInMode = 2;
				_step( 11, true );
			}
		}
	}

	private	void	_stepBossStart()
	{
		_enableAllUI( false );
		_field.m_bDraw = false;
		// Sets _nextProcess to 32, fades the BGM, plays the boss music, and creates the encounter
		// clip on ProcessMain's priority layer 1.
		_nextProcess = 32;
		AsSoundManager.getInstance().fadeOutBgm( 21, false );
		AsSoundManager.getInstance().playMe( 16, 1.0f, false, false );

		// ボス遭遇演出を生成
		pumpkin.display.Sprite sprite = ProcessMain.getInstance().getPriority( 1 );
		_bossEffect = ResourceManager.getInstance().createResource( "bossEncountMc", "boss/CaptionBossEncount.swf" );
		_bossEffect.x = 512.0f;
		_bossEffect.y = 288.0f;
		sprite.addChild( _bossEffect );
	}
	
	private	void	_controlBossStart()
	{
		string label = ((pumpkin.swf.MovieClipPlayer)_bossEffect).currentLabel;

		// Waits until the clip reaches its "end" label and the music has stopped, then cuts to
		// black at once before phase 11.
		if( label == "end" && AsSoundManager.getInstance().isPlayMe() == false )
		{
			ProcessMain.getInstance().fadeOut( 0, Fade.FadeType.Black, null );
			_step( 11, true );
		}
	}
	
	private		void	_stepBossStartMove()
	{
		_nextProcess = 32;
		PlaceSpec spec = PlaceSpec.getSpecFromId( _bossMoveCampId );
		// The boss camp id is turned into a place spec, and its base id selects the target icon
		// for the route move.
		_selectIcon = _getAreaIconAsIdType( spec.baseId, 0 );
		_moveFieldStatus = 0;
		_moveCource( _selectIcon );
		_count = 0;
	}
	
	private		void	_controlBossStartMove()
	{
		_count += ASutil.GetProgressFrame();
		// Phase 10 starts only once _fadeFrame frames have passed and the music has finished.
		if( _fadeFrame <= _count && AsSoundManager.getInstance().isPlayMe() == false )
		{	// ボス経由停止地点に着いてからボスが鳴るので、着く前に、カートを陰の中に隠す
			_step( 10, true );
		}
	}
	
	private		void	_stepDiveIn()
	{
		ProcessMain.getInstance().fadeIn( 30 );
		// The screen point (0, -288) is converted into the carriage parent's local space, so the
		// carriage starts at that height.
		AsPoint carraigeScreenPoint = new AsPoint( 0, -288 );
		carraigeScreenPoint = new AsPoint( _carriageIconMc.parent.globalToLocal( carraigeScreenPoint.v ) );
		_carriageIconMc.y = carraigeScreenPoint.y;
		mapInMode = 0;
		_field.m_bDraw = false;
	}

	private	void	_controlDiveIn()
	{
		AsPoint carraigeScreenPoint = new AsPoint( 0, -288 );
		carraigeScreenPoint = new AsPoint( _carriageIconMc.parent.globalToLocal( carraigeScreenPoint.v ) );
		_count += ASutil.GetProgressFrame();
		// The carriage y moves from that start height to 0 over 16 frames at 15 fps, passing
		// carraigeScreenPoint.y/4 as an extra value to Interpolate.GetF. After that, drawing
		// resumes and _controlFadeIn runs.
		_carriageIconMc.y = Interpolate.GetF( 0, ASutil.Calc15FrameRateTo( 16 ), carraigeScreenPoint.y, 0.0f, carraigeScreenPoint.y/4.0f, _count );
		if( ASutil.Calc15FrameRateTo( 16 ) <= _count )
		{
			_field.m_bDraw = true;
			_controlFadeIn();
		}
	}

	private		void	_stepDiveOut()
	{
		AsSoundManager.getInstance().playSe( 76, 1.0f, 2, 0 );
		_enableAllUI( false );
		// The carriage is hidden and a 30-frame fade-out starts; _controlDiveOut goes to phase 11
		// once the fade has stopped.
		ProcessMain.getInstance().fadeOut( 30, Fade.FadeType.Black, null );
		_carriageIconMc.visible = false;
	}

	private		void	_controlDiveOut()
	{
		if( ProcessMain.getInstance().isFadeStop() == true )
		{
			_step( 11, true );
		}
	}
	
	#region スクリプトイベント周りのタグ

	private	void	_stepInitScript()
	{
		_iconButtonInfoEnable( false );
		_enableButton( false );
		// Each script session starts with new, empty event id lists and _scriptWingMove set to -1.
		// The screen is cut to black at once, and the campaign button callback is set.
		_aInitEventId = new List<uint>();
		_aControlEventId = new List<uint>();
		_aMoveHelpEventId = new List<uint>();
		_scriptWingMove = -1;
		ProcessMain.getInstance().fadeOut( 0, Fade.FadeType.Black, null );
		ProfileSystem.m_profileUser.resetChangeCampIcon();
		ProcessMain.getInstance().setCampaignBtnCallBack( _cbCampaignInfoButton );
	}
	#endregion
}
