/*
 * Runs the monster synthesis screen as a phase state machine: `_step` switches `_phase` and runs
 * that phase's one-time setup, and `control()`, called each frame, runs the current phase's
 * per-frame check and then ticks every sub-window that exists. A session reads the synthesis
 * ratios and experience table from the server, loads assets, and builds the screen in `_setup`. It
 * then loops: the player picks a base and materials through the select window or auto-select,
 * their icons are loaded and dropped onto their circles, and a confirmation sends the synthesis
 * request. The response drives a normal or great-success animation, result and level-up messages,
 * removal of the consumed monsters and their equipment, and a return to base selection.
 * `_nextPhase`, the base and material parameter objects and the loaded icons carry state between
 * phases. Leaving runs an optional end script and a wipe, after which `control()` returns false.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.text;

/// <summary>
/// Derives from `ProcessBase`: `control()` returns true every frame until `PHASE_EXIT`,
/// `m_nextProcessId` exposes the id chosen in `_exitOut`, and `release()` tears down every
/// sub-object this class created.
/// </summary>
public class MonsterSynthesizeProcess : ProcessBase {

    // field //

	private static		readonly	int		_FALL_INTERVAL									= ASutil.Calc15FrameRateTo( 1 );
	/// <summary>
	/// Length of the walk-off fade in `_controlReset`; `_count` must pass this value before the
	/// icons are removed. Converted the same way as `_FALL_INTERVAL`.
	/// </summary>
	private static		readonly	int		_END_FRAME										= ASutil.Calc15FrameRateTo( 10 );


	/// <summary>
	/// Phase ids are only compared, never computed, so only their distinctness matters. `_step` and
	/// `control()` dispatch on them. `PHASE_EXIT` has a case only in `control()`, where it returns
	/// false.
	/// </summary>
	private const		int			PHASE_NONE										= 0		;// 0
	private const		int			PHASE_RECIEVE									= 1		;// 1
	private const		int			PHASE_LOADING									= 2		;// 2
	private const		int			PHASE_IN										= 3		;// 3
	private const		int			PHASE_TITLE										= 4		;// 4
	private const		int			PHASE_START										= 5		;// 5
	private const		int			PHASE_MENU										= 6		;// 6
	private const		int			PHASE_SELECT_BASE								= 9		;// 9
	private const		int			PHASE_RESET										= 10	;//10
	private const		int			PHASE_SYNTH_RECIEVE								= 11	;//11
	private const		int			PHASE_SYNTH_YESNO								= 12	;//12
	private const		int			PHASE_SELECT_MONSTER							= 13	;//13
	private const		int			PHASE_AUTO_SELECT_MONSTER						= 14	;//14
	private const		int			PHASE_AUTO_SELECT_ON_SELECT_BASE				= 15	;//15
	private const		int			PHASE_SYNTH_ANIME								= 20	;//20
	private const		int			PHASE_SUCCESS_MESSAGE							= 21	;//21
	private const		int			PHASE_ADD_EXP									= 22	;//22

	private const		int			PHASE_LEVELUP_INFO								= 24	;//24

	private const		int			PHASE_SYNTH_END									= 25	;//25
	private const		int			PHASE_CHECK_RETRY								= 26	;//26
	private const		int			PHASE_RETRY_WARNING								= 27	;//27

	private const		int			PHASE_EXIST										= 30	;//30

	private const		int			PHASE_MONSTER_LOADING							= 37	;//37
	private const		int			PHASE_LANDING									= 38	;//38
	private const		int			PHASE_NEW_TITLE									= 40	;//40
	private const		int			PHASE_END_SCRIPT								= 50	;//50
	private const		int			PHASE_OUT										= 51	;//51
	private const		int			PHASE_EXIT										= 52	;//52

	private const		int			PHASE_STATUS									= 62	;//62

	private const		int			PHASE_VALUE_CHANGED_END_WARNING					= 70	;//70
	private const		int			PHASE_EQUIP_REMOVE								= 80	;//80
	private const		int			PHASE_EVENT_SCRIPT								= 90	;//90
	/// <summary>
	/// Pixel limit applied in `_addMonster` to one side of an icon's collision rectangle. Which
	/// side is limited depends on the rectangle's shape.
	/// </summary>
	private const		int			LIMIT_MONS_SIZE										= 120	;
	private const		int			ZOOM_OUT_FRAME										= 15	;
	/// <summary>
	/// Pixels moved per frame in `_controlReset`: the base icon moves left and the material icons
	/// move right while they fade out.
	/// </summary>
	private const		float		_MOVE_X												= 20f	;
	private const		int			ADD_MONS_DIST								= 260	;
	private const		float		ADD_MONS_SCALE_Y							= 0.4f	;
	private const		float		ADD_MONS_ORIGIN_X							= 80f	;
	/// <summary>
	/// Frame span in `_controlTelopWarning` over which the warning telop slides from its original x
	/// to 650 pixels left of it.
	/// </summary>
	private const		int			TELOP_TIME											= 300	;
	/// <summary>
	/// Added to 300 in `_visibleTelopWarning` to give a starting `_telopCount` of 450. That value
	/// is the threshold where the telop begins its exit slide.
	/// </summary>
	private const		int			TELOP_WAIT											= 150	;
	/// <summary>
	/// Offsets from the material circle's origin, one per material slot in the order icons are
	/// placed. Slot i uses entry i, so the ten entries match the material maximum of 10 shown by
	/// `_setAddMonsterNumMax`.
	/// </summary>
	private static		readonly ArrayList			SYNTH_ADD_MONS_POS					= new ArrayList(){
																									new AsPoint(   0	+2	,		0	),
																									new AsPoint( 158	+0	,		0	),
																									new AsPoint(  80	+0	,   -104	),
																									new AsPoint(  80	-0	,	 104	),
																									new AsPoint( -76	+0	,   -104	),
																									new AsPoint( -76	-0	,	 104	),
																									new AsPoint( 236	+0	,   -104	),
																									new AsPoint( 236	-0	,	 104	),
																									new AsPoint(-154	-0	,		0	),
																									new AsPoint( 314	+0	,		0	)

																									};



    // field //

	public		static	string						FILE							= "MonsterSynthesize.swf";

	/// <summary>
	/// `_phase` is the phase being run. `_prevPhase` holds the one it replaced and is what
	/// `_exitEventScript` restores after a script ends.
	/// </summary>
	private				int							_phase							= PHASE_NONE;
	private				int							_prevPhase						= PHASE_NONE;

	private				MovieClip					_baseMc							;
	private				MovieClip					_menuMc							;
	private				ButtonBase					_menuInfoBtn					;
	/// <summary>
	/// Singleton whose `isLoaded()` must also be true before `_controlLoading` builds the screen.
	/// </summary>
	private				ProfileMonsterSynthManager	_synthParam						;

	/// <summary>
	/// Holds the base monster's icon; `m_monster` is null until a base is chosen and loaded.
	/// </summary>
	private				MonsterSynthesizeParamBase	_baseMonsterParam				;
	/// <summary>
	/// Holds the material icons plus the displayed ratios and calculator.
	/// `selectSynthesizeParam(false)` lists the current materials.
	/// </summary>
	private				MonsterSynthesizeParamAdd	_addMonsterParam				;
	private				CharaWnd								_charWnd						;
	private				MonsterStatusWindow					_statusWindow					;
	/// <summary>
	/// Equipment unique ids of consumed materials, gathered in `_stepExist`, handed to
	/// `EquipRemoveList`, and cleared once that list ends.
	/// </summary>
	private				List<int>							_aEquipRemoveId					;
	private				EquipRemoveList							_equipRemoveList				;
	private				bool										_bNameChange					=false;

	private				MonsterSynthesizeSelectWindow					_selectList					;
	private				MonsterSynthesizeAutoSelectController			_autoSelectControl			;
	/// <summary>
	/// Shallow copy of the user's monster list made by `_createMonster`. `_controlSynthAnime`
	/// rebuilds it without the consumed materials.
	/// </summary>
	private				ArrayList										_aMonster					=new ArrayList();
	/// <summary>
	/// Every icon created by `_addMonster`. `_removeMonster` takes icons out again.
	/// </summary>
	private				ArrayList										_aMonsterIcon				=new ArrayList();

	private				SynthesizeIcon				_selectMonster					;

	/// <summary>
	/// Icons to drop in the next landing. `_stepMonsterLoading` fills it with repositioned reused
	/// materials, and `_controlMonsterLoading` adds the newly built base and materials.
	/// </summary>
	private				ArrayList					_aFallMonster					;

	/// <summary>
	/// Base profile waiting for its swf to finish loading; `_controlMonsterLoading` turns it into
	/// an icon and clears it.
	/// </summary>
	private				ProfileMonster				_loadBaseMonster				;
	/// <summary>
	/// Material profiles waiting for their swf files, in selection order; turned into icons by
	/// `_controlMonsterLoading`.
	/// </summary>
	private				ArrayList					_aLoadAddMonster				;
	/// <summary>
	/// Swf paths queued by `_stepMonsterLoading`. `_controlMonsterLoading` submits them once and
	/// then sets this field to null so they are not requested again.
	/// </summary>
	private				ArrayList					_aSwfName						;
	private				MovieClip					_titleTeamLeftMc				;
	private				MovieClip					_titleTeamRightMc				;
	/// <summary>
	/// Second gate for the team bonus banners in `_updateTeamBonusOnTitle`. It is false while
	/// materials are shown or the select list is open, and true during the animation.
	/// </summary>
	private				bool						_bDispTitleTeamBalloon			=true;
	private				ButtonBase					_selectBaseButton				;
	private				ButtonBase					_selectAddButton				;
	private				ButtonBase					_autoSelectBtn					;
	private				ButtonBase					_backButton						;
	private				ButtonBase					_decideButton					;
	private				ButtonBase					_skipButton						;
	/// <summary>
	/// Taken from the response's `bGreatSuccess`; chooses `MonsterSynthesizeDirectSuper` over
	/// `MonsterSynthesizeDirectNormal` in `_stepSynthAnime`.
	/// </summary>
	private				bool						_bSuccess						;
	/// <summary>
	/// Level-up offsets from the synthesis response. They are attached to the base profile in
	/// `_endAction` and read in `_stepLevelupInfo`.
	/// </summary>
	private				ProfileMonsterLevelup		_levelUpData					;
	private				MonsterSynthesizeDirectBase	_synthesizeAnime				;
	private				MonsterSynthesizeExpInfoWindow	_expInfoWindow					;

	/// <summary>
	/// Built once in `_cbNetTaskMonsterSynthesizeIn` and shared with `_addMonsterParam` and
	/// `_selectList` in `_setup`, so all three compute experience from the same ratios.
	/// </summary>
	private				MonsterSynthesizeExpCalculator	_calculator						;

	/// <summary>
	/// Frames elapsed in the walk-off of `_controlReset`; reset to 0 by `_stepReset`.
	/// </summary>
	private				int							_count							=0;
	/// <summary>
	/// Phase to enter after a reset, a status window or the post-synthesis cleanup finishes.
	/// </summary>
	private				int							_nextPhase						;
	/// <summary>
	/// Telop state: `_bTelopWarning` is the current visibility, `_telopWarningOrgPos` the layout x,
	/// `_telopWarningPos` the resting x 650 pixels left of it, `_telopAlpha` the fade-in counter
	/// and `_telopCount` the slide counter.
	/// </summary>
	private				bool						_bTelopWarning					= false;
	private				float						_telopWarningOrgPos				= 0f	;
	private				float						_telopWarningPos				= 0f	;
	private				int							_telopAlpha						= 0		;
	private				bool						_bAutoSelected					= false;
	private				int							_telopCount						= 0		;

	/// <summary>
	/// The `monster` table from the synthesis response. It is kept until `_stepSyntheEnd` applies
	/// it to the base profile, after the animation has shown the old values.
	/// </summary>
	private				Hashtable					_responseMonsStatus				;
	private				int							_telopMessageId					;

	private				ProfileExpTable				_expTable						=new ProfileExpTable();
	private				NewsEnableController						_newsEnableController			=new NewsEnableController();

	/// <summary>
	/// Defaults used when the server omits a field. `_expProb` is a fraction of material
	/// experience; the other three are multipliers where 1.0 means no bonus.
	/// </summary>
	private				double						_expProb						= 0.5			;
	private				double						_sameBonusProb					=1.0			;
	private				double						_campainExpProb					=1.0			;
	private				double						_teamExpProb					=1.0			;
	private				AsDate						_campainLimitDate				=new AsDate();
	private				ProfileMetalBonus			_profileMetalBonus				=new ProfileMetalBonus();
	private				ProfileSkillSyntheMonsterExp			_profSkillSyntheMonsterExp				=new ProfileSkillSyntheMonsterExp();

	/// <summary>
	/// Layers: `_prioMonster` sits inside `bgTopMc.monsterMc` and parents every icon; `_prioMes`
	/// holds the character window; `_prioUI` is added last, so it is the top layer.
	/// </summary>
	private				Sprite						_prioMonster					;
	private				Sprite						_prioUI							;
	private				Sprite						_prioMes						;

	private				AndroidBackKey				_backkey						;

	/// <summary>
	/// Added great-success chance from the server, zero until received. The title banner for it
	/// appears only when this value is above 0.0001.
	/// </summary>
	private				double						_teamGreatSuccessAddProb		;
	/// <summary>
	/// Set by `_cbSynthesize`. `_controlSynthRecieve` waits for it before starting the animation.
	/// </summary>
	private				bool						_bRequestSynthesizeComplete		;
	private				MonsterIconProf				_statusMonster					;

	private				MovieClip					_titleBarMc						;
	private				MovieClip					_titlebackBtn					;
	private				Sprite						_captionSpr						;

	private				bool						bSkilTelop						;

	/// <summary>
	/// Process to switch to after exit, set by `_exitOut` from the process manager's return id.
	/// </summary>
	private				int 						_nextProcessId						;

	public delegate UnityEngine.Object _openCharacterWindowId_cbSyhthYesNoDecideCallback( CharaWnd charWnd );
	public delegate UnityEngine.Object _openCharacterWindow_cbCampainEndWarningCallback( CharaWnd charWnd );

	// accessor //

	public override int								m_processId							{ get{ return 24;						} }

	public override int								m_nextProcessId						{ get{ return _nextProcessId;			} }

	/// <summary>
	/// Built on each access from a fixed asset list plus the swf paths of the current party
	/// monsters, so the result follows the party at the time it is read.
	/// </summary>
	public static		string[]					m_aPreloadFileName					{ get{

		string[]					aPreloadFileName	=new string[]{
			
			 "Event/howToWindow.swf"					
			,"UserInterface/UI_GrandMenu.swf"			
			,"main/MonsterSynthesize.swf"		
			,"Event/Chr/Hand.swf"				
			,"UserInterface/UI_SystemMenu.swf"		
			,"UserInterface/UI_MonsIconProf.swf"		
			,"UserInterface/UI_ParadeMenu.swf"		
			,"Monster/MonsterShadow.png"
			,"Effect/mystifyEffect.swf"				
			,"UserInterface/UI_CommonMonsList.swf"	
			,"Monster/kanoke.swf"					
			,"Effect/ParadeEffect.swf"				
			,"Caption/CaptionLevelUp.swf"			

			,"se/SE_GRAB_START.akb"
			,"se/SE_GRAB_END.akb"
			,"se/SE_RESULT_COUNTUP.akb"
			,"se/SE_DORA.akb"
			,"se/SE_TENSION.akb"
			,"se/SE_ATTACK_ENEMY.akb"
			,"se/SE_DAMAGE_ENEMY.akb"
			,"se/SE_ATTACK_PLAYER.akb"
			,"se/SE_DAMAGE_PLAYER.akb"
			,"se/SE_ROCKET_FINISH.akb"

			,"bgm/BGM_BATTLE.akb"

			,"UserInterface/longtapMeter.swf"
	};

		// build
		List<string>	aMonsterPath								=new List<string>(aPreloadFileName);

		// `MonsterCommon.getMonsterSwfPathAry` supplies one path entry per party monster to append
		// after the fixed files.
		foreach( string aPath in MonsterCommon.getMonsterSwfPathAry( ProfileSystem.m_profileUser.m_aPartyMonster, true ) ) {
			aMonsterPath.Add( aPath );
		}

		return( aMonsterPath.ToArray() );
	} }



    // methods //

	public MonsterSynthesizeProcess()
	{
		// The constructor starts the first server request at once by entering `PHASE_RECIEVE`. The
		// grand menu is shown but stays disabled until `_stepMenu`.
		_aEquipRemoveId		= new List<int>();
		_step( PHASE_RECIEVE );
		ProcessMain.getInstance().m_grandmenu.visible( true, null );
		ProcessMain.getInstance().m_grandmenu.enable( false );
		((EventDispatcher)ProcessMain.getInstance()).addEventListener( "APPEVENT_EXTEND_FARM_MAX", _cbExtend );
	}


    // public
	public static ArrayList			getRegistFileNameArray			()
	{
		// Entry 0 is the main swf that `_setup` passes to `createResource`, so the order of this
		// list matters.
		ArrayList			list	=new ArrayList();

		list.AddRange( new ArrayList( new string[]{
									"main/" + FILE,
									"Event/Chr/Hand.swf"
									} )
						);

		return( list );
	}

	/// <summary>
	/// Releases sub-objects, unregisters buttons, detaches this process and then calls
	/// `base.release()` last. Each step checks for null, so `release()` is safe even if `_setup`
	/// never ran.
	/// </summary>
	public override void release()
	{
		if( _backkey != null ) {
			_backkey.release();
		}

		_backkey	= null;



		InputManager.getInstance().delMouseCallback( this );

		// News is turned off during synthesis in `_stepSynthRecieve`, so it is turned back on
		// here. The controller is then nulled so this happens only once.
		if( _newsEnableController!=null ) {
			_newsEnableController.enableNews( true );
			_newsEnableController = null;
		}


		if( _baseMonsterParam != null)
		{
			_baseMonsterParam.release();
		}
		_baseMonsterParam	= null;


		if( _addMonsterParam != null)
		{
			_addMonsterParam.release();
		}
		_addMonsterParam	= null;

		if( _equipRemoveList != null) {
			_equipRemoveList.release();
		}
		_equipRemoveList	= null;


		// The menu clip is only detached from its parent; it has no release call of its own.
		if( _menuMc != null )
		{
			if( _menuMc.parent != null ) {
				_menuMc.parent.removeChild( _menuMc );
			}
			_menuMc				= null;
		}


		if( _synthesizeAnime != null ) {
			_synthesizeAnime.release();
		}
		_synthesizeAnime	= null;

		if( _menuInfoBtn != null ) {
			ButtonManager.getInstance().delButton(_menuInfoBtn,true);
			_menuInfoBtn = null;
		}

		if( _selectList != null )
		{
			_selectList.release();
		}
		_selectList			= null;

		if( _charWnd!= null ) {
			_charWnd.release();
		}
		_charWnd	= null;


		// Select buttons are removed from `ButtonManager` before release so the manager no longer
		// dispatches to them.
		if( _selectBaseButton != null)
		{
			ButtonManager.getInstance().delButton(_selectBaseButton, true);
			_selectBaseButton.release();
			_selectBaseButton = null;
		}

		if( _selectAddButton != null)
		{
			ButtonManager.getInstance().delButton(_selectAddButton, true);
			_selectAddButton.release();
			_selectAddButton = null;
		}

		if( _decideButton != null )
		{
			_decideButton.release();
		}


		if( _skipButton != null )
		{
			_skipButton.release();
		}

		if( _backButton != null )
		{
			ButtonManager.getInstance().delButton(_backButton, true);
			_backButton.release();
		}

		if( _autoSelectBtn != null ) {
			ButtonManager.getInstance().delButton(_autoSelectBtn,true);

			_autoSelectBtn	= null;
		}

		if( _autoSelectControl != null ) {
			_autoSelectControl.release();

			_autoSelectControl	= null;
		}

		if( _statusWindow != null )
		{
			_statusWindow.release();
		}

		if( _expInfoWindow != null ){
			_expInfoWindow.release();
		}

		if( _captionSpr != null )
		{
			_captionSpr	= (Sprite)ZnUtils.removeParent( _captionSpr );
		}
		_captionSpr		= null;

		// Detaches this process from its parent, then removes the farm listener added in the
		// constructor.
		if( this.parent != null )
		{
			this.parent.removeChild( this );
		}
		_aFallMonster	= null;
		((EventDispatcher)ProcessMain.getInstance()).removeEventListener( "APPEVENT_EXTEND_FARM_MAX", _cbExtend );
		base.release();
	}


	/// <summary>
	/// Switches phase and runs the new phase's step method. A call for the current phase does
	/// nothing, so step methods never run twice in a row. Step methods often call `_step` again,
	/// which nests the switches: `_stepMenu`, for example, ends inside `PHASE_SELECT_BASE` before
	/// returning.
	/// </summary>
	private					void			_step							( int phase )
	{
		if( _phase != phase ) {
			_prevPhase	= _phase;
			_phase 		= phase;
			switch(phase)
			{

				case PHASE_RECIEVE					:_stepRecieve();				break;
				case PHASE_LOADING					:_stepLoading();				break;
				case PHASE_IN						:_stepIn();						break;
				case PHASE_START					:_stepStart();					break;
				case PHASE_SELECT_BASE				:_stepSelectBase();				break;
				case PHASE_MENU						:_stepMenu();					break;
				case PHASE_RESET					:_stepReset();					break;
				case PHASE_SYNTH_YESNO				:_stepSyhthYesNo();				break;
				case PHASE_SELECT_MONSTER			:_stepSelectMonster();			break;
				case PHASE_AUTO_SELECT_MONSTER		:_stepAutoSelectMonster();		break;
				case PHASE_AUTO_SELECT_ON_SELECT_BASE:_stepAutoSelectOnSelectBase();break;
				case PHASE_SYNTH_RECIEVE			:_stepSynthRecieve();			break;
				case PHASE_SYNTH_ANIME				:_stepSynthAnime();				break;
				case PHASE_ADD_EXP					:_stepAddExp();					break;
				case PHASE_SUCCESS_MESSAGE			:_stepSuccessMessage();			break;
				case PHASE_LEVELUP_INFO				:_stepLevelupInfo();			break;
				case PHASE_SYNTH_END				:_stepSyntheEnd();				break;
				case PHASE_CHECK_RETRY 				:_stepCheckRetry();				break;
				case PHASE_RETRY_WARNING			:_stepRetryWarning();			break;
				case PHASE_NEW_TITLE				:_stepNewTitle();				break;
				case PHASE_EXIST					:_stepExist();					break;
				case PHASE_END_SCRIPT				:_stepEndScript();				break;
				case PHASE_OUT						:_stepOut();					break;
				case PHASE_STATUS					:_stepStatus();					break;

				case PHASE_MONSTER_LOADING			:_stepMonsterLoading();			break;
				case PHASE_LANDING					:_stepLanding();				break;
				case PHASE_VALUE_CHANGED_END_WARNING:_stepValueChangedEndWarning();	break;

				case PHASE_EQUIP_REMOVE				:_stepEquipRemove();			break;
				case PHASE_EVENT_SCRIPT				:_stepEventScript();			break;
			}
		}
	}

	/// <summary>
	/// Runs once per frame: first the current phase's control method, then every existing
	/// sub-window, then the telop and depth sorting. Phases with no case simply fall through to the
	/// sub-window ticks.
	/// </summary>
	public override bool control()
	{
		switch( _phase ) {
				case PHASE_RECIEVE					:_controlRecieve();				break;
				case PHASE_LOADING					:_controlLoading();				break;
				case PHASE_IN						:_controlIn();					break;
				case PHASE_START					:_controlStart();				break;
				case PHASE_SELECT_BASE				:_controlSelectBase();			break;
				case PHASE_MENU						:_controlMenu();				break;
				case PHASE_RESET					:_controlReset();				break;
				case PHASE_SYNTH_YESNO				:_controlSyhthYesNo();			break;
				case PHASE_SELECT_MONSTER			:_controlSelectMonster();		break;
				case PHASE_AUTO_SELECT_MONSTER		:_controlAutoSelectMonster();	break;
				case PHASE_AUTO_SELECT_ON_SELECT_BASE:_controlAutoSelectOnSelectBase();	break;
				case PHASE_SYNTH_RECIEVE			:_controlSynthRecieve();		break;
				case PHASE_SYNTH_ANIME				:_controlSynthAnime();			break;
				case PHASE_ADD_EXP					:_controlAddExp();				break;
				case PHASE_SUCCESS_MESSAGE			:_controlSuccessMessage();		break;
				case PHASE_LEVELUP_INFO				:_controlLevelupInfo();			break;
				case PHASE_SYNTH_END				:_controlSyntheEnd();			break;
				case PHASE_CHECK_RETRY 				:_controlCheckRetry();			break;
				case PHASE_RETRY_WARNING			:_controlRetryWarning();		break;
				case PHASE_NEW_TITLE				:_controlNewTitle();			break;
				case PHASE_EXIST					:_controlExist();				break;
				case PHASE_END_SCRIPT				:_controlEndScript();			break;
				case PHASE_OUT						:_controlOut();					break;
				case PHASE_STATUS					:_controlStatus();				break;

				case PHASE_MONSTER_LOADING			:_controlMonsterLoading();		break;
				case PHASE_LANDING					:_controlLanding();				break;
				case PHASE_VALUE_CHANGED_END_WARNING	:_controlValueChangedEndWarning();		break;

				case PHASE_EQUIP_REMOVE				:_controlEquipRemove();			break;
				case PHASE_EVENT_SCRIPT				:_controlEventScript();			break;
			// `PHASE_EXIT` returns false before any sub-window is ticked; this is the only path
			// that ends the process.
			case PHASE_EXIT:
				return( false );
		}

		// Sub-windows are ticked after the phase logic, so a phase change made this frame is seen
		// by them in the same frame.
		if( _baseMonsterParam != null )
		{
			_baseMonsterParam.control();
		}

		if( _addMonsterParam != null )
		{
			_addMonsterParam.control();
		}

		if( _selectList != null )
		{
			_selectList.control();
		}


		if( _charWnd != null )
		{
			_charWnd.control();
		}

		if( _equipRemoveList != null) {
			_equipRemoveList.control();
		}

		if( _autoSelectControl != null ) {
			_autoSelectControl.control();
		}

		if( _synthesizeAnime != null ) {
			_synthesizeAnime.control();
		}

		if( _expInfoWindow != null ) {
			_expInfoWindow.control();
		}


		// The telop animation and monster depth sort run every frame, whatever the phase.
		_controlTelopWarning();
		_zsortMonster();

		return( true );
	}


	/// <summary>
	/// Sends the entry request. Its callback advances to `PHASE_LOADING` itself, so
	/// `_controlRecieve` has nothing to do while waiting.
	/// </summary>
	private					void			_stepRecieve					()
	{

		NetMediator.getInstance().request( new NetTaskMonsterSynthesizeIn(
																			_cbNetTaskMonsterSynthesizeIn
																			)
										);
	}
	private					void			_controlRecieve					()
	{
	}

	private					void			_cbRecieve						( UnityEngine.Object				res )
	{
	}


	/// <summary>
	/// Reads each optional field of the entry response; a missing field keeps its current value.
	/// The calculator is then built from the final values and loading starts, so `_setup` can rely
	/// on `_calculator` existing.
	/// </summary>
	private					void			_cbNetTaskMonsterSynthesizeIn	( NetResult							cevent )
	{
		if( cevent.data[ "eventRatio" ] != null) {
			// Ratios are rounded to three decimals, so 1.23456 becomes 1.235.
			_campainExpProb								=Math.Round( AScomp.toDouble( cevent.data[ "eventRatio" ] ),3);
		}

		if( cevent.data[ "endDate" ] != null ) {
			// The end date is multiplied by 1000 as a uint before it is stored with `setTime`.
			_campainLimitDate.setTime	( AScomp.toUint( cevent.data[ "endDate" ] ) * 1000u);
		}

		if( cevent.data[ "teamRatio" ] != null) {
			_teamExpProb				= Math.Round( AScomp.toDouble( cevent.data[ "teamRatio" ] ) ,3);
		}

		if( cevent.data[ "teamGreatSuccessProb" ] != null) {
			_teamGreatSuccessAddProb	= Math.Round( AScomp.toDouble( cevent.data[ "teamGreatSuccessProb" ] ) ,3);
		}

		if( cevent.data[ "aMetalExp" ] != null) {
			_profileMetalBonus.setReceiveData( cevent.data[ "aMetalExp" ] as ArrayList );
		}

		if( cevent.data[ "skillSyntheAddOnlyMonsExp" ] != null) {
			_profSkillSyntheMonsterExp.setReceiveData( AScomp.toInt( cevent.data[ "skillSyntheAddOnlyMonsExp" ] ) );
		}

		if( cevent.data[ "expRatePer" ] != null)			{
			// A percentage becomes a fraction: 50 gives 0.5, and 33.3333 gives 0.333.
			_expProb									=Math.Round( AScomp.toDouble( cevent.data[ "expRatePer" ] )/100.0		,3);
		}

		if( cevent.data[ "sameBonusPer" ] != null) {
			// A percentage bonus becomes a multiplier: 20 gives 1.2. Without the field it stays at
			// 1.0.
			_sameBonusProb								=Math.Round( 1+AScomp.toDouble( cevent.data[ "sameBonusPer" ] )/100.0	,3);
		}

		if( cevent.data[ "aExpTable" ] != null )			{
			// The whole response is handed to the experience table, which reads what it needs.
			_expTable.setNetData( cevent.data );
		}

		_calculator					= new MonsterSynthesizeExpCalculator( _campainExpProb, _teamExpProb, _sameBonusProb, _expProb, _profileMetalBonus, _profSkillSyntheMonsterExp);
		_step( PHASE_LOADING );
	}

	/// <summary>
	/// Shows the loading display and queues the screen's swf files, icons, effects, sound effects
	/// and battle music. `_controlLoading` polls until they are loaded.
	/// </summary>
	private					void			_stepLoading					()
	{
		LoadingDisp.getInstance().show( true, true, 0 );

		ResourceManager.getInstance().loadArray(getRegistFileNameArray());
		ResourceManager.getInstance().loadArray(MonsterIcon.getSwfPath());
		ResourceManager.getInstance().loadArray(MCMonsterIconProf.getSwfPath());

		ResourceManager.getInstance().load(MonsterSelectListBase.SWF_NAME,null, null, false );
		ResourceManager.getInstance().load(MonsterCommon.getCoffinSwfPath(),null, null, false );
		ResourceManager.getInstance().load( "Effect/ParadeEffect.swf",null, null, false );

		ResourceManager.getInstance().load( EffectLevelupInStayOut.m_getSwfPath ,null, null, false );

		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_GRAB_START , false );
		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_GRAB_END , false );
		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_RESULT_COUNTUP , false );
		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_DORA , false );
		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_TENSION , false );
		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_ATTACK_ENEMY , false );
		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_DAMAGE_ENEMY , false );
		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_ATTACK_PLAYER , false );
		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_DAMAGE_PLAYER , false );
		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_ROCKET_FINISH , false );
		AsSoundManager.getInstance().loadSeResource( 48 , false );
		AsSoundManager.getInstance().loadSeResource( (int)SeFile.SE_TENSION , false );

		AsSoundManager.getInstance().loadBgmResource( (int)BgmFile.BGM_BATTLE );

		// Takes the synthesis manager singleton; its `isLoaded()` is the second condition in
		// `_controlLoading`.
		_synthParam					= ProfileMonsterSynthManager.getInstance();
	}
	/// <summary>
	/// Waits until the resource manager and synthesis manager both report loaded. Only then does it
	/// hide the loader, pre-create the attack jump effect and build the screen.
	/// </summary>
	private					void			_controlLoading					()
	{
		if(		ResourceManager.getInstance().isLoaded( "" )
			&&	_synthParam.isLoaded()
			)
		{
			LoadingDisp.getInstance().hide();

			SynthesizeAttackJump.preCreate();
			_setup();
			_step( PHASE_IN );
		}
	}

	/// <summary>
	/// Starts the music and the wipe-in. `_controlIn` waits for `isWipeStop()` before the screen
	/// becomes interactive.
	/// </summary>
	private					void			_stepIn							()
	{
		AsSoundManager.getInstance().playBgm( (int)BgmFile.BGM_BATTLE , PROCESS_ID_DEBUG_MENU );
		ProcessMain.getInstance().wipeIn( Config.DEFAULT_WIPE_FRAME );
	}
	private					void			_controlIn						()
	{
		if(ProcessMain.getInstance().isWipeStop())
		{
			_step( PHASE_START );
		}
	}

	/// <summary>
	/// Starts the opening event script if `checkStart` accepts one; the filter delegate accepts
	/// every event. While the script runs the phase is `PHASE_EVENT_SCRIPT`, and
	/// `_cbStartScriptEnd` moves on to the menu. With no script, the menu starts at once.
	/// </summary>
	private					void			_stepStart						()
	{
		if( EventScriptManager.getInstance().checkStart( _cbStartScriptEnd, 500 , delegate( uint eventId , ArrayList aParam ) { return true; } ) ) {
			_step( PHASE_EVENT_SCRIPT );
		}else{
			_step( PHASE_MENU );
		}
	}
	private					void			_controlStart					()
	{
	}
	private					void			_cbStartScriptEnd				( int					result )
	{
		_step( PHASE_MENU );
	}


	/// <summary>
	/// Shared decide callback that closes the window passed in. Phases that wait on
	/// `_charWnd.isClosed()` then advance.
	/// </summary>
	private					void			_cbCharWndDecide				( CharaWnd				charWnd )
	{
		charWnd.close( null );
	}


	// ****************************************************
	// ComboSynthe
	// ****************************************************

	private					void			_stepMenu						()
	{
		ProcessMain.getInstance().m_grandmenu.enable( true );
		_dispInfo( true );
		_buttonEnable( true );

		_step(PHASE_SELECT_BASE);
	}
	private					void			_controlMenu					()
	{
	}


	/// <summary>
	/// Disables the screen buttons while the how-to window is open; `_cbSynthInfo` closes it and
	/// enables them again.
	/// </summary>
	private					void			_cbMenuInfo						( ButtonBase button, AsPoint pt )
	{
		_buttonEnable( false );
		_openCharacterWindowId( (int)TextId.HOW_TO				//377
						, 0
						, _cbSynthInfo
						, true
						);
	}

	private					void			_cbSynthInfo					( CharaWnd						charWnd )
	{
		_charWnd.close(null);
		_buttonEnable( true );
	}

	/// <summary>
	/// Runs each time selection settles: after landing, a declined confirmation, a warning or a
	/// retry. It replays the menu "in" animation unless the menu is already on its "stay" label.
	/// </summary>
	private					void			_stepSelectBase					()
	{
		SynthesizeIcon		baseMonster				= _baseMonsterParam.m_monster;
		if(_menuMc.currentLabel != "stay") {
			ZnUtils.playLabel( _menuMc, "in" );
		}

		if( baseMonster != null )
		{
			// Opens the experience window with the base's profile and the total that the current
			// materials would add.
			_expInfoWindow.open( _baseMonsterParam.m_monster.m_profMons, _calculator.calcTotalExpAdd( _baseMonsterParam, _addMonsterParam.selectSynthesizeParam(false) ) );
		}

		// The team bonus banner on the title is suppressed while any material is present, since
		// the material info then takes its place.
		if( _addMonsterParam.calcSize() > 0)
		{
			_addMonsterParam.visibleAndUpdateInfo( true, _baseMonsterParam, false );
			_bDispTitleTeamBalloon	= false;
		}
		else
		{
			_bDispTitleTeamBalloon	= true;
		}

		_enableSelectButton( true );
		_backButton.enable( true );
		_menuInfoBtn.enable( true );
		_dispInfo( true );
		_autoSelectBtn.enable(true);
		_updateAddMonsterNum();
	}
	private					void			_controlSelectBase				()
	{
	}

	/// <summary>
	/// The decide button is registered, shown and enabled only when `bEnable` is true and both a
	/// base and at least one material are set. Otherwise it is unregistered and hidden. Returns the
	/// resulting enabled state.
	/// </summary>
	private					bool			_enableSelectButton				( bool					bEnable )
	{
		if( bEnable && isMonsterSelected() )
		{
			ButtonManager.getInstance().addButton( _decideButton, 0, false);
			_decideButton.visible( true );
		}
		else
		{
			ButtonManager.getInstance().delButton( _decideButton, false);
			_decideButton.visible( false );
			bEnable						= false;
		}

		_decideButton.enable( bEnable );

		return( bEnable );
	}

	/// <summary>
	/// Leaves toward whichever process the process manager reports as the return target.
	/// </summary>
	private					void			_cbBack							( ButtonBase			button
																			, AsPoint				pt
																			)
	{
		int			processId	= ProcessMain.getInstance().getReturnProecessId();
		_exitOut( processId );
	}

	/// <summary>
	/// Hides the decide button and plays the menu "out" animation before asking for confirmation.
	/// </summary>
	private					void			_cbDecideGo						( ButtonBase			button
																			, AsPoint				pt
																			)
	{
		_enableSelectButton( false );
		ZnUtils.playLabel( _menuMc, "out" );
		_step(PHASE_SYNTH_YESNO);
	}

	/// <summary>
	/// Turns every shown icon around and sets it walking so `_controlReset` can move it off screen.
	/// With no icons at all, it steps to `_nextPhase` at once and no walk-off frames run.
	/// </summary>
	private					void			_stepReset						()
	{
		_buttonEnable( false );
		_dispInfo( false );
		_addMonsterParam.visibleAndUpdateInfo( false, _baseMonsterParam, false );
		_enableSelectButton( false );

		_count	= 0;
		bool				bDispose		= false;
		SynthesizeIcon		baseMonster		= _baseMonsterParam.m_monster;
		if( baseMonster != null )
		{
			baseMonster.m_bFlipX = !baseMonster.m_bFlipX;
			baseMonster.setMotion( "walk",true,false );
			bDispose	= true;
		}

		ArrayList			aParam	= _addMonsterParam.selectSynthesizeParam(false);
		foreach( MonsterSynthesizeParam aMonster in aParam )
		{
			SynthesizeIcon	icon			= aMonster.m_monster;
			icon.m_bFlipX					= !icon.m_bFlipX;
			icon.setMotion( "walk",true,false );
			bDispose						= true;
		}

		if(!bDispose) {
			_step( _nextPhase );
		}
	}

	/// <summary>
	/// Each frame moves the base left and the materials right by `_MOVE_X` and fades the whole
	/// monster layer. Once `_count` passes `_END_FRAME`, it removes the icons, clears the list
	/// window's selection and restores full alpha for the next monsters.
	/// </summary>
	private					void			_controlReset					()
	{
		SynthesizeIcon		baseMonster		= _baseMonsterParam.m_monster;
		if( baseMonster != null )
		{
			baseMonster.m_posX -= _MOVE_X;
		}

		ArrayList			aParam	= _addMonsterParam.selectSynthesizeParam(false);
		foreach( MonsterSynthesizeParam aMonster in aParam )
		{
			SynthesizeIcon	icon		= aMonster.m_monster;
			icon.m_posX					+= _MOVE_X;
		}

		// Alpha is interpolated from 1 to 0 across frames 0 to `_END_FRAME` using `_count`.
		_prioMonster.alpha				= Interpolate.GetF( 0, _END_FRAME, 1f, 0f, 0.25f, _count );
		// Advances by the frames actually elapsed, so the walk-off keeps its duration when frames
		// are dropped.
		_count						+= ASutil.GetProgressFrame();
		if( _count > _END_FRAME )
		{
			if( baseMonster != null )
			{
				_removeMonster( baseMonster );
				_baseMonsterParam.setMonster( null );
			}

			foreach( MonsterSynthesizeParam aMonster in aParam )
			{
				SynthesizeIcon		icon	= aMonster.m_monster;
				// The index check keeps `removeMonster` from running for an icon that is no longer
				// in the material list; the icon itself is released either way.
				int					index	= _addMonsterParam.indexOf( icon );
				if( index != -1 )
				{
					_addMonsterParam.removeMonster( index );
				}
				_removeMonster( icon );
			}

			// Clears both selections in the list window so the next opening starts empty, matching
			// the removed icons.
			_selectList.resetAddMonster();
			_selectList.resetBaseMonster();

			_updateAddMonsterNum();
			_prioMonster.alpha				= 1f;
			_step( _nextPhase );
		}
	}

	/// <summary>
	/// Records where to go after the walk-off, then starts it.
	/// </summary>
	private					void			_resetSelectMonster				( int					nextPhase )
	{
		_nextPhase						= nextPhase;
		_step( PHASE_RESET );
	}

	/// <summary>
	/// Locks every screen button and asks for confirmation with a two-choice window;
	/// `_controlSyhthYesNo` reads the answer once it closes.
	/// </summary>
	private					void			_stepSyhthYesNo					()
	{
		_menuInfoBtn.enable( false );
		_backButton.enable( false );

		_selectBaseButton.enable( false );
		_selectAddButton.enable( false );
		_autoSelectBtn.enable(false);

		_openCharacterWindowId( (int)TextId.YES_OR_NO_SYNTHESIZE	//371,//この組み合わせでモンスター合成を始めますか？
						, 1
						, _cbSyhthYesNoDecide
						, false
						);
	}
	/// <summary>
	/// Button id 0 sends the synthesis request. Any other answer re-enables the buttons and returns
	/// to base selection, where `_stepSelectBase` restores the rest.
	/// </summary>
	private					void			_controlSyhthYesNo				()
	{
		if( _charWnd.isClosed() )
		{
			if( _charWnd.selectedBtnId == 0 )
			{
				_step( PHASE_SYNTH_RECIEVE );
			}
			else
			{
				_menuInfoBtn.enable( true );
				_backButton.enable( true );

				_selectBaseButton.enable( true );
				_selectAddButton.enable( true );
				_step( PHASE_SELECT_BASE );
			}
		}
	}

	private					void			_cbSyhthYesNoDecide				( CharaWnd				charWnd )
	{
		charWnd.close( null );
	}

	/// <summary>
	/// Runs while the list window is open. Screen buttons are locked and the title team banner is
	/// hidden.
	/// </summary>
	private					void			_stepSelectMonster				()
	{
		_buttonEnable(false);
		_bDispTitleTeamBalloon	= false;
		_updateTeamBonusOnTitle(false);
	}

	/// <summary>
	/// Watches the list window: an auto-select press hands control to the auto-select phase, and
	/// closing decides whether icons must be rebuilt.
	/// </summary>
	private					void			_controlSelectMonster			()
	{
		if(_selectList.m_bAutoSelectClicked) {
			_step( PHASE_AUTO_SELECT_MONSTER );
			return;
		}
		if( _selectList.m_bClose )
		{
			_prioMonster.visible	= true;

			_buttonEnable(true);
			// A cancelled list discards an auto-selection that was never confirmed.
			if( _selectList.m_bCancel && _bAutoSelected) {
				_bAutoSelected = false;
			}
			bool		bLoad		= !_selectList.m_bCancel;

			// Even on cancel, a reload is needed if the list window's materials differ from the
			// shown ones. Matches are counted by unique id. For example, shown A and B against
			// listed A leaves `currentNum` at 1, so `bLoad` becomes true.
			if( !bLoad )
			{
				ArrayList	aCurrent		= _addMonsterParam.selectSynthesizeParam(false);
				ArrayList	aRemove			= _selectList.m_aAddMonster;
				int			removeNum		= aRemove.Count;
				int			currentNum		= aCurrent.Count;
				foreach(ProfileMonster aRemoveMonster in aRemove)
				{
					foreach(MonsterSynthesizeParam aCurrentMonster in aCurrent)
					{
						if( aCurrentMonster.m_monster.m_profMons.m_uniqId == aRemoveMonster.m_uniqId )
						{
							currentNum--;
							removeNum--;
						}
					}
				}

				if( removeNum > 0 || currentNum > 0 ) {
					bLoad	= true;
				}
			}

			// The experience window is closed whenever icons will change; `_stepSelectBase`
			// reopens it with new totals.
			if( bLoad ) {
				_expInfoWindow.close();
			}

			_visibleTelopWarning( false );

			// An auto-selection forces the loading phase even when the shown icons match, so
			// reused icons are placed again and dropped.
			_step( bLoad || _bAutoSelected ? PHASE_MONSTER_LOADING : PHASE_SELECT_BASE );
		}
	}

	/// <summary>
	/// Clears the click flag so `_controlSelectMonster` does not re-enter this phase. It then runs
	/// the auto-select controller over the list window's displayed monsters, its base and its
	/// current selection, without the high-rank warning.
	/// </summary>
	private					void			_stepAutoSelectMonster				()
	{
		_selectList.m_bAutoSelectClicked	= false;

		// The controller is created lazily on first use and shared with
		// `_stepAutoSelectOnSelectBase`.
		if( _autoSelectControl == null ) {
			_autoSelectControl = new MonsterSynthesizeAutoSelectController( _titleBarMc.getChildByName( "monsListNull" ) as DisplayObjectContainer );
		}

		_autoSelectControl.setMonsterInfo( _selectList.m_aDisplayMonster, _selectList.m_baseMonster, _selectList.m_aSelectMons,_profileMetalBonus);
		_autoSelectControl.displayHighRankWarning( false );
		_autoSelectControl.start();
	}

	/// <summary>
	/// When the controller ends with a decision, its picks replace the list window's selection.
	/// Either way, the window is re-enabled and selection continues inside it.
	/// </summary>
	private					void			_controlAutoSelectMonster			()
	{
		if( _autoSelectControl.m_bEnd ) {
			if( _autoSelectControl.m_bDecide ) {
				List<ProfileMonster>		aSelect		= _autoSelectControl.getAddMonster();
				_selectList.changeSelectMonster( aSelect );
				_bAutoSelected	= true;
			}
			_selectList.enable(true);
			_step( PHASE_SELECT_MONSTER );
		}
	}

	/// <summary>
	/// Auto-select started from the main screen rather than from the list window. It seeds the
	/// controller with the confirmed materials and shows the high-rank warning.
	/// </summary>
	private					void			_stepAutoSelectOnSelectBase			()
	{
		_buttonEnable(false);


		if( _autoSelectControl == null ) {
			_autoSelectControl = new MonsterSynthesizeAutoSelectController( _titleBarMc.getChildByName( "monsListNull" ) as DisplayObjectContainer );
		}

		_autoSelectControl.setMonsterInfo( _selectList.m_aDisplayMonster, _selectList.m_baseMonster, _selectList.m_aAddMonster,_profileMetalBonus);
		_autoSelectControl.displayHighRankWarning( true );
		_autoSelectControl.start();

	}

	/// <summary>
	/// A decision replaces the confirmed materials. Either result goes straight to loading, which
	/// rebuilds the icons from the list window's state.
	/// </summary>
	private					void			_controlAutoSelectOnSelectBase			()
	{
		if( _autoSelectControl.m_bEnd ) {
			if( _autoSelectControl.m_bDecide ) {
				List<ProfileMonster>		aSelect		= _autoSelectControl.getAddMonster();
				_selectList.changeAddMonster( aSelect );
				_bAutoSelected	= true;
			}

			_step( PHASE_MONSTER_LOADING );
		}
	}


	/// <summary>
	/// Blocks input and the grand menu, hides the info, turns off news and sends the synthesis
	/// request with the base id, material ids and the ratios shown to the player.
	/// </summary>
	private					void			_stepSynthRecieve				()
	{
		InputManager.getInstance().inputEnable( false, 0 );

		ProcessMain.getInstance().m_grandmenu.enable( false );

		_dispInfo( false );
		_addMonsterParam.visibleAndUpdateInfo( false, _baseMonsterParam, false );
		_newsEnableController.enableNews( false );

		ArrayList				aAddIdArray		= new ArrayList();
		foreach( MonsterSynthesizeParam aParam in _addMonsterParam.selectSynthesizeParam( false ) )
		{
			aAddIdArray.Add( aParam.m_monster.m_profMons.m_uniqId );
		}

		Hashtable			metalData		= null;

		_bRequestSynthesizeComplete	= false;
		
		NetMediator.getInstance().request( new NetTaskMonsterSynthesize(
																			_cbSynthesize
																			, _baseMonsterParam.m_monster.m_profMons.m_uniqId
																			, aAddIdArray
																			, _campainExpProb
																			, _teamExpProb
																			, _teamGreatSuccessAddProb
																			, metalData	
																		   )
										);
	}
	/// <summary>
	/// Waits for both the resources and the response before re-enabling input and starting the
	/// animation. The value-changed path in `_cbSynthesize` leaves this phase before this check can
	/// pass.
	/// </summary>
	private					void			_controlSynthRecieve			()
	{
		if(		ResourceManager.getInstance().isLoaded( "" )
			&&	_bRequestSynthesizeComplete
			) {

			InputManager.getInstance().inputEnable( true, 0 );

			_step(PHASE_SYNTH_ANIME);
		}
	}
	/// <summary>
	/// Marks the request done and copies any updated ratios to `_addMonsterParam`. If the server
	/// reports either ratio as no longer valid, it goes to a warning; otherwise it stores the
	/// results the animation needs.
	/// </summary>
	private					void			_cbSynthesize					( NetResult				res	)
	{
		_bRequestSynthesizeComplete	= true;

		if( res.data[ "eventRatio" ] != null) {
			_campainExpProb			    =Math.Round( AScomp.toDouble( res.data[ "eventRatio" ] ),3);
		}
		_addMonsterParam.m_campainExpProb = _campainExpProb;

		if( res.data[ "teamRatio" ] != null) {
			_teamExpProb			    =Math.Round( AScomp.toDouble( res.data[ "teamRatio" ] ),3);
		}
		_addMonsterParam.m_teamExpProb = _teamExpProb;

		if( res.data[ "teamGreatSuccessProb" ] != null) {
			_teamGreatSuccessAddProb	= Math.Round( AScomp.toDouble( res.data[ "teamGreatSuccessProb" ] ) ,3);
		}
		_addMonsterParam.m_teamGreatSuccessAddProb	= _teamGreatSuccessAddProb;

//キャンペーンの期限のためのデータ利用
		if( res.data[ "endDate" ] != null ) {
			_campainLimitDate.setTime	( AScomp.toInt( res.data[ "endDate" ] ) * PROCESS_ID_DEBUG_MENU);
		}

		// True when either `bEventRatioValid` or `bTeamRatioValid` is false, meaning the ratios
		// the player saw are no longer in effect.
		bool		bValueChanged		= !AScomp.toBoolean( res.data["bEventRatioValid"] ) || !AScomp.toBoolean( res.data["bTeamRatioValid"] );

		// Input and the grand menu were disabled in `_stepSynthRecieve`, so they are restored here
		// before the warning; the info display returns if a selection exists.
		if( bValueChanged )
		{
			InputManager.getInstance().inputEnable( true, 0 );
			ProcessMain.getInstance().m_grandmenu.enable( true );
			_dispInfo( isMonsterSelected() );
			_step(	PHASE_VALUE_CHANGED_END_WARNING		);
		}
		else
		{
			_visibleTelopWarning( false );

			_baseMonsterParam.m_monster.m_bDispRank	= false;
			_addMonsterParam.m_monster.m_bDispRank	= false;
			_expInfoWindow.close();

			ProfileMonster		monster		= _baseMonsterParam.m_monster.m_profMons;
			// Held back and applied to the base profile in `_stepSyntheEnd`, after the animation.
			_responseMonsStatus				= res.data["monster"] as Hashtable;

			_levelUpData	= new ProfileMonsterLevelup();
			_levelUpData.setNetData( res.data[ "levelUpMonster" ] as Hashtable  );

			// Once the base's synthesis count is at 999 or more, the synthesis offset in the
			// level-up data is set to 0.
			if( 999 <= monster.m_numSynthe ) {
				_levelUpData.ofsSynthe					= 0;
			}

			// Consumed materials leave the user profile at once, so the list refresh in
			// `_stepSyntheEnd` no longer shows them.
			foreach( MonsterSynthesizeParam aParam in _addMonsterParam.selectSynthesizeParam(false) )
			{
				ProfileSystem.m_profileUser.removeMonster( aParam.m_monster.m_profMons.m_uniqId );
			}

			_bSuccess			= AScomp.toBoolean( res.data[ "bGreatSuccess" ] );
		}
	}
	/// <summary>
	/// Shows the skip button, hides ranks, names and selection marks on the icons, shows the team
	/// banner, and creates the normal or great-success direction object that `control()` ticks from
	/// here on.
	/// </summary>
	private					void			_stepSynthAnime					()
	{
		ButtonManager.getInstance().addButton( _skipButton, 0, false );
		_skipButton.visible( true );
		_skipButton.enable( true );


		MonsterSynthesizeParamBase	baseParam	= _baseMonsterParam;
		MonsterSynthesizeParamAdd	addParam	= _addMonsterParam;
		baseParam.setSynthExp( 0 );
		addParam.visibleAndUpdateInfo( false, _baseMonsterParam, false );
		baseParam.m_monster.m_bDispRank			= false;
		baseParam.m_monster.m_bSelected			= false;
		addParam.m_monster.m_bDispRank			= false;

		foreach( MonsterSynthesizeParam param in _addMonsterParam.selectSynthesizeParam( false ) )
		{
			param.m_monster.m_bDispRank			= false;
			param.m_monster.m_bDispNameLv		= false;
			param.m_monster.m_bSelected			= false;
		}

		_bDispTitleTeamBalloon	= true;
		_updateTeamBonusOnTitle(true);

		if( !_bSuccess ) {
			_synthesizeAnime = new MonsterSynthesizeDirectNormal( _captionSpr, _baseMc, baseParam, addParam, _skipButton, _levelUpData );
		} else {
			_synthesizeAnime = new MonsterSynthesizeDirectSuper( _captionSpr, _baseMc, baseParam, addParam, _skipButton, _levelUpData );
		}

		// Forces a full garbage collection right after the direction object is created.
		GC.Collect();
	}
	/// <summary>
	/// News comes back as soon as the direction object allows it. When it reaches its message wait,
	/// consumed materials are dropped from `_aMonster` and the flow moves to the result messages.
	/// </summary>
	private					void			_controlSynthAnime				()
	{
		if(_synthesizeAnime.m_bDisplayNews)
		{
			_newsEnableController.enableNews(true);
		}

		if( _synthesizeAnime.m_bMessageWait )
		{
			ArrayList aAddId		= new ArrayList();
			ArrayList aAddParam		= _addMonsterParam.selectSynthesizeParam(false);

			foreach(MonsterSynthesizeParam aParam in aAddParam)
			{
				aAddId.Add( aParam.m_monster.m_profMons );
			}

			ArrayList		aBackMonster	=new ArrayList();
			// Comparison is by profile reference through `AScomp.indexOf`. Only entries that are
			// not consumed materials are kept.
			foreach(ProfileMonster aMonster in _aMonster) {
				if( AScomp.indexOf( aAddId, aMonster ) == -1)
				{
					aBackMonster.Add(aMonster);
				}
			}

			_aMonster = aBackMonster;

			_synthesizeAnime.endSynthesizeAnime();

			_step(PHASE_ADD_EXP);
		}
	}

	private					void			_cbSelectBase					( ButtonBase			button,	AsPoint pt )
	{
		_openSelectList( true );
	}

	private					void			_cbSelectAdd					( ButtonBase			button,	AsPoint pt )
	{
		_openSelectList( false );
	}

	/// <summary>
	/// The icon layer is hidden while the list is open; `_controlSelectMonster` shows it again on
	/// close.
	/// </summary>
	private					void			_openSelectList					( bool				bSelectBase )
	{
		_selectList.open( bSelectBase,_expTable );
		_prioMonster.visible	= false;
		_step(PHASE_SELECT_MONSTER);
	}

	/// <summary>
	/// Applies one enabled state to every screen button at once; callers follow it with narrower
	/// changes where needed.
	/// </summary>
	private					void			_buttonEnable					( bool				bEnable )
	{
		_menuInfoBtn.enable( bEnable );
		_backButton.enable( bEnable );
		_selectBaseButton.enable( bEnable );
		_selectAddButton.enable( bEnable );
		_decideButton.enable( bEnable );
		_autoSelectBtn.enable(bEnable);
	}

	/// <summary>
	/// Reorders the material icons under `_prioMonster` by their global y, then sends the base icon
	/// to the back of its container. Icons whose clip is not a direct child of `_prioMonster` are
	/// left out.
	/// </summary>
	private					void			_zsortMonster()
	{
		if( _addMonsterParam == null ) {
			return;
		}

		// モンスターのZSort
		ArrayList				aParam	= _addMonsterParam.selectSynthesizeParam(false);
		ArrayList				aList	= new ArrayList();

		foreach( MonsterSynthesizeParam param in aParam )
		{
			if(		param.m_monster.m_mcMons.parent == null
				||	param.m_monster.m_mcMons.parent != _prioMonster
				)
			{
				continue;
			}

			Hashtable		sortData		= new Hashtable();
			sortData.Add( "y", param.m_monster.m_globalPos.y );
			sortData.Add( "monster", param.m_monster );
			aList.Add( sortData );
		}

		// Sorts by the `y` entry with `Sort.CheckNUMERIC`, then assigns child indices from 0 in
		// sorted order, so stacking follows vertical position.
		AScomp.sort( aList, delegate( object a, object b ) {
			return( Sort.CheckNUMERIC( a, b, delegate( object x ) { return (x as Hashtable)[ "y" ]; } ) > 0 );
		} );

		int			index					= 0;
		foreach( Hashtable entry in aList ) {
			SynthesizeIcon		icon		= entry[ "monster" ] as SynthesizeIcon;

			icon.m_mcMons.parent.setChildIndex( icon.m_mcMons, index );
			++index;
		}

		// The base is moved to index 0, the back, only when its clip sits directly in
		// `bgTopMc.monsterMc`.
		if(		_baseMonsterParam.m_monster != null
			&&	_baseMonsterParam.m_monster.m_mcMons != null
			&&	_baseMonsterParam.m_monster.m_mcMons.parent == _baseMc.getChildByTree( "bgTopMc.monsterMc" )
			)
		{
			_baseMonsterParam.m_monster.m_mcMons.parent.setChildIndex( _baseMonsterParam.m_monster.m_mcMons, 0 );
		}
	}


	/// <summary>
	/// Works only during the animation. Material icons are hidden with their x set to 2048, and the
	/// button is disabled so `skip()` is called once.
	/// </summary>
	private					void			_cbSkip							( ButtonBase		button,	AsPoint pt )
	{
		if(		_phase					== PHASE_SYNTH_ANIME
			&&	_synthesizeAnime		!= null
			)
		{
			ArrayList	aAdd			= _addMonsterParam.selectSynthesizeParam(false);
			foreach( MonsterSynthesizeParam aAddParam in aAdd )
			{
				aAddParam.m_monster.m_bVisible	= false;
				aAddParam.m_monster.m_posX	= 2048f;
			}

			_skipButton.enable( false );

			_synthesizeAnime.skip();
		}
	}

	private					void			_cbAutoSelect					( ButtonBase		button,	AsPoint pos )
	{
		_step( PHASE_AUTO_SELECT_ON_SELECT_BASE );
	}


	private					void			_removeSkipButton				()
	{
		ButtonManager.getInstance().delButton( _skipButton, false);
		_skipButton.visible( false );
	}

	/// <summary>
	/// Turns news on and goes straight to `_endAction`; `_controlAddExp` never gets a frame with
	/// work to do.
	/// </summary>
	private					void			_stepAddExp						()
	{
		_newsEnableController.enableNews( true );
		_endAction();
	}

	private					void			_controlAddExp					()
	{
	}

	/// <summary>
	/// Marks the base icon and attaches the level-up data to its profile before the messages read
	/// it. The skip button is removed only after the nested phase steps return.
	/// </summary>
	private					void			_endAction						()
	{
		_nextPhase				= PHASE_EXIST;

		_selectMonster			= _baseMonsterParam.m_monster;
		_selectMonster.m_profMons.m_profLvup	= _levelUpData;

		_step(PHASE_SUCCESS_MESSAGE);

		_removeSkipButton();
	}


	/// <summary>
	/// The message gets the base's nickname and the top material's nickname. More than one material
	/// selects the combo text, otherwise the single text.
	/// </summary>
	private					void			_stepSuccessMessage				()
	{
		string					baseName			= _baseMonsterParam.m_monster.m_profMons.m_nick;
		string					materialName		= _addMonsterParam.m_topMonster.m_profMons.m_nick;

		int						mesId				= _addMonsterParam.calcSize() > 1 ? (int)TextId.COMBO_SUCCESS : (int)TextId.SUCCESSION_COMPLETE;
		string					mes					= Printf.printf(
																		MessageManager.getInstance().getMessage( mesId ),
																		baseName,
																		materialName
																	);

		_openCharacterWindow(	mes
						,	2
						,	_cbSyhthYesNoDecide
						,	false
						);
	}

	/// <summary>
	/// The success window is closed by `_cbSyhthYesNoDecide`; the level-up info follows once it is
	/// closed.
	/// </summary>
	private					void			_controlSuccessMessage				()
	{
		if( _charWnd.isClosed() )
		{
			_step(PHASE_LEVELUP_INFO);
		}
	}

	/// <summary>
	/// Builds an optional message from two checks, a gain in skill slots and a raised level cap,
	/// joined by a newline. It opens a window only if either applies.
	/// </summary>
	private					void			_stepLevelupInfo				()
	{
		string					mes;
		bool					bNumSkillSlot	= false;

		mes							= "";

		_selectMonster				= _baseMonsterParam.m_monster;

		// Slot count at the new rank minus the count at the old rank. For example, rank 5 with
		// `ofsRank` 1 compares rank 5 against rank 4; a positive difference means slots were
		// gained.
		int						diff		= MonsterCommon.getNumSkillSlotByRank( _selectMonster.m_profMons.m_rank ) - MonsterCommon.getNumSkillSlotByRank( _selectMonster.m_profMons.m_rank - _levelUpData.ofsRank );
		if( diff > 0 )
		{
			mes					= ( mes + MessageManager.getInstance().getMessage( (int)TextId.NEW_SYNTHE_CAPTION ) );//381 );//合成で習得できるスキルが増えました!
			bNumSkillSlot		= true;
		}

		if( _levelUpData.ofsMaxLevel > 0 )
		{
			if( bNumSkillSlot )
			{
				mes				= ( mes + "\n" );
			}

			mes					= ( mes + Printf.printf(
																		MessageManager.getInstance().getMessage( (int)TextId.SYNTHE_BONUS_LV )//390
																		, _levelUpData.ofsMaxLevel
																	)
									)
									;
		}

		// With an empty message no window opens, and `_controlLevelupInfo` relies on the window
		// still being closed from the success message.
		if( mes != "" )
		{
			_openCharacterWindow(	mes
								,	2
								,	_cbCharWndDecide
								,	false
								);
		}
	}

	private					void			_controlLevelupInfo				()
	{
		if( _charWnd.isClosed() )
		{
			_step(PHASE_EXIST);
		}
	}

	/// <summary>
	/// Refreshes the material count and the list window from the updated profile, re-enables the
	/// grand menu, lets the direction object finish, and applies the stored monster status to the
	/// base profile.
	/// </summary>
	private					void			_stepSyntheEnd					()
	{
		_updateAddMonsterNum();

		_selectList.resetAddMonster();

		_selectList.resetSelect();
		_selectList.setMonsterList(ProfileSystem.m_profileUser.m_aMonsterList,true);
		_selectList.updateMonsterNum();

		ProcessMain.getInstance().m_grandmenu.enable( true );

		_synthesizeAnime.messageWaitFinish();
		_baseMonsterParam.m_monster.m_profMons.setProfile( _responseMonsStatus );
		_responseMonsStatus		= null;

	}
	/// <summary>
	/// The direction object is released only after it reports `m_bEnd`; the flow then continues to
	/// the new-title check.
	/// </summary>
	private					void			_controlSyntheEnd				()
	{
		if( _synthesizeAnime.m_bEnd )
		{
			_synthesizeAnime.release();
			_synthesizeAnime	= null;
			_step(PHASE_NEW_TITLE);
		}
	}

	/// <summary>
	/// Lets the profile manager show any newly earned title with the grand menu disabled;
	/// `_controlNewTitle` waits until it finishes.
	/// </summary>
	protected					void			_stepNewTitle					()
	{
		ProcessMain.getInstance().m_grandmenu.enable( false );

		PlayerProfileManager.getInstance().openNewTitle( this, null );
	}
	protected					void			_controlNewTitle					()
	{
		if( PlayerProfileManager.getInstance().newTitleEnd() )
		{
			ProcessMain.getInstance().m_grandmenu.enable( true );

			_step(PHASE_CHECK_RETRY);
		}
	}

	/// <summary>
	/// If the base can still level up, selection continues with the same base and the remaining
	/// state. Otherwise a warning leads to a full reset.
	/// </summary>
	protected					void			_stepCheckRetry					()
	{
		SynthesizeIcon		baseMonster			= _baseMonsterParam.m_monster;
		if(		baseMonster != null
			&&	baseMonster.m_profMons.m_level<baseMonster.m_profMons.m_levelMax
			)
		{
			_step(PHASE_SELECT_BASE);
		}
		else
		{
			_step(PHASE_RETRY_WARNING);
		}
	}
	protected					void			_controlCheckRetry					()
	{

	}

	/// <summary>
	/// Locks the decide button and shows a waiting message naming the base; its callback closes the
	/// window.
	/// </summary>
	protected					void			_stepRetryWarning				()
	{
		// ボタンの有効無効切り替え
		_enableSelectButton( false );

		string					mes					= Printf.printf(
													MessageManager.getInstance().getMessage( (int)TextId.SYNTHE_LEVELMAX ), //402
													_baseMonsterParam.m_monster.m_profMons.m_nick
												);
		_openCharacterWindow(	mes
						,	0
						,	delegate( CharaWnd charWnd )
							{
								_charWnd.close( null );
								return;
							}
						,	true
						);
	}
	/// <summary>
	/// After the warning, every icon walks off and selection restarts empty.
	/// </summary>
	protected					void			_controlRetryWarning			()
	{
		if( _charWnd.isClosed() )
		{
			_resetSelectMonster( PHASE_SELECT_BASE );
		}
	}

	/// <summary>
	/// Clears level-up markers, queues the equipment worn by consumed materials for removal,
	/// removes their icons and continues to equipment removal.
	/// </summary>
	private					void			_stepExist						()
	{
		AsSoundManager.getInstance().resumeBgm( (int)BgmFile.BGM_BATTLE , 0, false );

		ProfileSystem.m_profileUser.clearAllMonsterProfLvup();

		if( _selectMonster != null && _bNameChange) {
			_selectMonster.updateNameLvRank();
		}

		ArrayList		aParam	= _addMonsterParam.selectSynthesizeParam(false);

		// 合成に使ったモンスターに装備してた装備も全部消す。
		foreach( MonsterSynthesizeParam aMonster in aParam )
		{
			// A unique id above 0 marks equipment to collect.
			if(aMonster.m_monster.m_profMons.m_equipUniqueId > 0) {
				_aEquipRemoveId.Add(aMonster.m_monster.m_profMons.m_equipUniqueId);
			}

			SynthesizeIcon	monster	= aMonster.m_monster;
			int				index	= _addMonsterParam.indexOf( monster );
			if( index != -1 )
			{
				_addMonsterParam.removeMonster( index );
				if(_addMonsterParam.calcSize() <= 0 )
				{
					_addMonsterParam.visibleAndUpdateInfo( false, _baseMonsterParam, false );
				}
			}

			_removeMonster( monster );
		}

		_nextPhase	= PHASE_SELECT_BASE;

		_step(PHASE_EQUIP_REMOVE);
	}
	private					void			_controlExist					()
	{
	}

	/// <summary>
	/// If no end script starts, the phase stays `PHASE_END_SCRIPT`, and `_controlEndScript` moves
	/// to `PHASE_OUT` on the next frame. A started script returns here when `_exitEventScript`
	/// restores the phase.
	/// </summary>
	private					void			_stepEndScript					()
	{
		if( EventScriptManager.getInstance().checkStart( null, 501, delegate( uint eventId , ArrayList aParam ) { return true; } ) ) {
			_step( PHASE_EVENT_SCRIPT );
		}
	}

	private					void			_controlEndScript				()
	{
		_step(PHASE_OUT);
	}
	/// <summary>
	/// The wipe is centred on the back button: its global top-left plus half its size. A button at
	/// (10, 20) that is 80 by 40 gives a centre of (50, 40).
	/// </summary>
	private					void			_stepOut						()
	{
		ProcessMain.getInstance().m_grandmenu.enable(false);
		AsPoint			wipeCenter		= new AsPoint( _backButton.getMc().localToGlobal( default( Vector2 ) ) );
		wipeCenter.x						+= (float)_backButton.getMc().width/2f;
		wipeCenter.y						+= (float)_backButton.getMc().height/2f;

		ProcessMain.getInstance().wipeOut( Config.DEFAULT_WIPE_FRAME, wipeCenter );
		AsSoundManager.getInstance().fadeOutBgm( (int)BgmFile.BGM_BATTLE_CHAPTER_CLEAR,false );
	}
	private					void			_controlOut						()
	{
		if(ProcessMain.getInstance().isWipeStop())
		{
			_step( PHASE_EXIT );
		}
	}

	/// <summary>
	/// `ButtonManager.push()` saves the button state, and `_cbStatusExit` restores it with `pop()`
	/// when the status window sends `APPEVENT_WND_END_CLOSE`.
	/// </summary>
	private					void			_stepStatus						()
	{
		ButtonManager.getInstance().push();

		_statusWindow	= new MonsterStatusWindow(this, true);
		_statusWindow.open( _statusMonster.m_profMons,false,true,false, false, null, _bNameChange, false, true, false, true );
		((EventDispatcher)_statusWindow).addEventListener( "APPEVENT_WND_END_CLOSE", _cbStatusExit );

		AsSoundManager.getInstance().resumeBgm( (int)BgmFile.BGM_BATTLE , 0, false );
	}

	private					void			_controlStatus					()
	{
		_statusWindow.control();
	}

	private					void			_startStatus					( MonsterIconProf	monster, int nextPhase )
	{
		_statusMonster	= monster;
		_nextPhase	= nextPhase;
		_step( PHASE_STATUS );
	}

	/// <summary>
	/// Restores the button state, clears level-up markers, releases the status window and continues
	/// to `_nextPhase`.
	/// </summary>
	private					void			_cbStatusExit					( CEvent				cevent )
	{
		ButtonManager.getInstance().pop();

		_statusMonster	= null;

		ProfileSystem.m_profileUser.clearAllMonsterProfLvup();

		if( _bNameChange ) {
			foreach( SynthesizeIcon param in _aMonster ) {
				param.updateNameLvRank();
			}
		}

		_bNameChange	= false;

		_statusWindow.release();
		_statusWindow		= null;

				if( _checkLockMonster() ) {

				}
				else {
					_step( _nextPhase );
				}
	}

	private					bool			_checkLockMonster				()
	{
		return( false );
	}

	/// <summary>
	/// Compares the shown icons with the list window's selection. It keeps icons whose monster is
	/// still selected, queues swf loads for new ones and releases the rest.
	/// `_controlMonsterLoading` builds the new icons once the loads finish.
	/// </summary>
	private					void			_stepMonsterLoading				()
	{
		_buttonEnable(false);

		_aFallMonster				= new ArrayList();

		_loadBaseMonster				= null;
		_aLoadAddMonster			= new ArrayList();
		_aSwfName					= new ArrayList();

		SynthesizeIcon		remove	= null;
		SynthesizeIcon		baseMonster				= _baseMonsterParam.m_monster;
		ProfileMonster		selectBase				= _selectList.m_baseMonster;

		// No base in the list window removes the current base icon. A different base, or none
		// shown yet, removes the current one and queues the new base's swf. The same base keeps
		// its icon untouched.
		if( selectBase					== null )
		{
			remove						= baseMonster;
		}
		else if(	baseMonster                  == null
				 ||	baseMonster.m_profMons.m_uniqId	!= selectBase.m_uniqId
				)
		{
			remove						= baseMonster;
			_aSwfName.Add( "Monster/" + selectBase.m_profSpecies.m_swfName );
			_loadBaseMonster				= selectBase;
		}

		if( remove					!= null )
		{
			_removeMonster( remove );
			_baseMonsterParam.setMonster( null );
			remove						= null;
		}

		bool				bRemove		= false;
		ArrayList			aNext		= _selectList.m_aAddMonster;
		ArrayList			aRemove		= new ArrayList();
		ArrayList			aSame		= new ArrayList();
		ArrayList			aAdd		= new ArrayList();

		// Every current material is taken out of `_addMonsterParam`. In this method `aAdd` starts
		// as the set of icons to discard and loses each icon that is reused.
		ArrayList				aParam				= _addMonsterParam.selectSynthesizeParam(false);
		foreach( MonsterSynthesizeParam param in aParam ) {
			SynthesizeIcon	icon	= param.m_monster;
			int				index	= _addMonsterParam.indexOf( icon );
			if( index != -1 )
			{
				_addMonsterParam.removeMonster( index );
				if(_addMonsterParam.calcSize() <= 0 )
				{
					_addMonsterParam.visibleAndUpdateInfo( false, _baseMonsterParam, false );
				}
			}

			aRemove.Add( icon );
			aAdd.Add(icon);
		}

		// For each selected material, a shown icon with the same unique id is put back into
		// `_addMonsterParam` and recorded in `aSame`. Otherwise the material is queued for
		// loading.
		foreach( ProfileMonster next in aNext ) {
			SynthesizeIcon		last	= null;

			foreach( SynthesizeIcon cur in aRemove ) {
				if( next.m_uniqId == cur.m_profMons.m_uniqId ) {
					last		= cur;
					aAdd.Remove(cur);
					break;
				}
			}

			if(last == null)
			{
				bRemove				= true;
				_aLoadAddMonster.Add( next );
				_aSwfName.Add( "Monster/" + next.m_profSpecies.m_swfName );
			}
			else
			{
				_addMonsterParam.setMonster( last );
				aSame.Add( last );
			}
		}

		// Icons no longer selected are released, which also marks that the layout changed.
		foreach( SynthesizeIcon remain in aAdd )
		{
			bRemove			= true;
			_removeMonster( remain );
		}

		// When the layout changed or auto-select ran, reused icons are moved to slots 0, 1, 2 and
		// so on in selection order, hidden, and queued to fall again alongside the new icons.
		if(bRemove || _bAutoSelected) {
			_expInfoWindow.close();
			for(int i=0; i<aSame.Count;i++) {
				SynthesizeIcon		icon	= aSame[i] as SynthesizeIcon;

				AsPoint				aPos	= SYNTH_ADD_MONS_POS[i] as AsPoint;


				// The material circle's origin is taken to global coordinates and then into
				// `bgTopMc`'s local space, and the slot offset is added to that.
				AsPoint				aRotate	= new AsPoint( _baseMc.getChildByName("bgTopMc").globalToLocal( _baseMc.getChildByTree("bgTopMc.addCircleMc").localToGlobal( new AsPoint().v ) ) );
				aRotate.x			+= aPos.x;
				aRotate.y			+= aPos.y;

				icon.m_pos			= aRotate;
				icon.m_bVisible		= false;

				_aFallMonster.Add( icon );
			}

			_bAutoSelected			= false;
		}
	}
	/// <summary>
	/// Submits the queued swf paths once, then waits for loading to finish and the list window to
	/// be fully closed before creating icons.
	/// </summary>
	private					void			_controlMonsterLoading			()
	{
		// リソース読み込み指示出し //
		if(		_aSwfName						!= null
			&&	_aSwfName.Count						> 0
			)
		{
			ResourceManager.getInstance().loadArray( _aSwfName );
			_aSwfName						= null;
		}

		if(	ResourceManager.getInstance().isLoaded( "" )
			&& _selectList.m_bClosed ) {
			if( _loadBaseMonster != null ) {
				SynthesizeIcon		icon		= _addMonster( _loadBaseMonster );
				// The base icon is placed at the base circle's origin, converted into the icon's
				// layer with `globalToLayer`.
				icon.m_pos			= icon.globalToLayer( new AsPoint( _baseMc.getChildByTree("bgTopMc.baseCircleMc").localToGlobal( new AsPoint().v ) ) );
				_baseMonsterParam.setMonster( icon );
				_aFallMonster.Add( icon );

				_loadBaseMonster				= null;
			}

			// New materials take the slots after the reused ones. With 2 reused icons in slots 0
			// and 1, three new ones land in slots 2, 3 and 4.
			int							i		= _addMonsterParam.selectSynthesizeParam( false ).Count;
			foreach( ProfileMonster param in _aLoadAddMonster ) {
				SynthesizeIcon		icon		= _addMonster( param );
				_addMonsterParam.setMonster( icon );

				AsPoint				aPos	= SYNTH_ADD_MONS_POS[i] as AsPoint;
				AsPoint				aRotate	= new AsPoint( _baseMc.getChildByName("bgTopMc").globalToLocal( _baseMc.getChildByTree("bgTopMc.addCircleMc").localToGlobal( new AsPoint().v ) ) );
				aRotate.x					+= aPos.x;
				aRotate.y					+= aPos.y;

				icon.m_pos			= aRotate;

				_aFallMonster.Add( icon );

				i++;
			}

			_aLoadAddMonster	= null;

			_dispInfo( true );
			// Buttons stay disabled through the landing, even though `_dispInfo(true)` enabled
			// some of them; `_controlLanding` re-enables them.
			_buttonEnable(false);
			_updateAddMonsterNum();

			_step(PHASE_LANDING);
		}
	}

	/// <summary>
	/// Starts each queued icon's fall with an increasing delay, 0, then `_FALL_INTERVAL`, then
	/// twice that, in queue order: reused materials first, then the new base, then new materials.
	/// </summary>
	private					void			_stepLanding						()
	{
		int			frame						= 0;
		foreach( SynthesizeIcon param in _aFallMonster )
		{
			param.m_bVisible = true;
			param.setFall( frame );
			frame								+= _FALL_INTERVAL;
		}
	}

	/// <summary>
	/// Returns to base selection once no icon is still falling. An empty fall list returns on the
	/// first frame.
	/// </summary>
	private					void			_controlLanding						()
	{
		bool		bEnd						= true;
		foreach( SynthesizeIcon param in _aFallMonster )
		{
			if( param.m_bFall )
			{
				bEnd							= false;
				break;
			}
		}

		if( bEnd )
		{
			_buttonEnable(true);
			_step(PHASE_SELECT_BASE);
		}
	}

	/// <summary>
	/// With nothing to remove it goes straight to `PHASE_SYNTH_END`; otherwise `EquipRemoveList`
	/// handles the queued ids.
	/// </summary>
	private					void			_stepEquipRemove						()
	{
		if( _aEquipRemoveId.Count == 0 ) {
			_step( PHASE_SYNTH_END );
			return;
		}

		_equipRemoveList	= new EquipRemoveList( this, _aEquipRemoveId.ToArray() );
	}
	/// <summary>
	/// When the removal list ends, it is released and the id list is cleared so the next synthesis
	/// starts empty.
	/// </summary>
	private					void			_controlEquipRemove						()
	{
		if( _equipRemoveList != null && _equipRemoveList.m_bEnd ) {
			_equipRemoveList.release();
			_equipRemoveList	= null;

			_aEquipRemoveId.Clear();

			_step( PHASE_SYNTH_END );
		}
	}

	// 実行
	private					void			_stepEventScript				()
	{
	}

	/// <summary>
	/// Waits for the script manager to shut down, then returns to the phase that started the
	/// script.
	/// </summary>
	private					void			_controlEventScript				()
	{
		if( EventScriptManager.getInstance().isShutdown() )
		{
			_exitEventScript();
		}
	}

	/// <summary>
	/// Restores `_phase` directly instead of calling `_step`, so the restored phase's step method
	/// does not run again; only its control method resumes.
	/// </summary>
	private					void			_exitEventScript				()
	{
		_phase					= _prevPhase;
	}

	/// <summary>
	/// Registers the external command callback for id 327; `_releaseEvent` unregisters it before
	/// the base class releases its own events.
	/// </summary>
	protected override		void			_initEvent						()
	{
		base._initEvent();
		EventScriptManager.getInstance().registerExternalCommandCallBack(	327	, _cbReturnAreaMap		);
	}

	protected override		void			_releaseEvent					()
	{
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(	327	);
		base._releaseEvent();
	}


	private					EventScriptReturnObject	_cbReturnAreaMap		( ArrayList				aParam )
	{
		return( null );
	}

	/// <summary>
	/// Builds the screen once the assets are loaded: layers, title bar, buttons, the character
	/// window, the parameter objects, the experience window and the list window. It ends with info
	/// hidden and buttons disabled until `_stepMenu`.
	/// </summary>
	private					void			_setup							()
	{
		_prioMonster			= new Sprite();
		_prioUI				= new Sprite();
		_prioMes			= new Sprite();


		// リソース配置 //
		_baseMc								= (MovieClip)ResourceManager.getInstance().createResource( "SynthesizeMc" ,	(string)(getRegistFileNameArray()[0]) );
		_titleBarMc							= (MovieClip)ResourceManager.getInstance().createResource( "titlebarMc" ,	(string)(getRegistFileNameArray()[0]) );
		_titlebackBtn						= _titleBarMc.getChildByName( "backBtn" ) as MovieClip;
		_captionSpr							= new Sprite();

		// Child order sets stacking: scene, title bar, captions, message window, then the UI layer
		// on top.
		this.addChild( (DisplayObject)_baseMc );
		this.addChild( (DisplayObject)_titleBarMc );
		this.addChild( (DisplayObject)_captionSpr );
		this.addChild( (DisplayObject)_prioMes );
		this.addChild( (DisplayObject)_prioUI );

		((MovieClip)_baseMc.getChildByTree( "bgTopMc.monsterMc" )).addChild( (DisplayObject)_prioMonster );

		// Stores the telop's layout x as the origin for its slides. The telop is masked by the
		// `maskMonster` clip.
		_telopWarningOrgPos			= _baseMc.getChildByName( "baybayTextMc" ).x;
		MovieClip			telopWarningText													= _baseMc.getChildByName( "baybayTextMc" ) as MovieClip;
		MovieClip			monsterMask		= _baseMc.getChildByName( "maskMonster" ) as MovieClip;
		telopWarningText.setMask( monsterMask );

		ProcessMain.getInstance().openStatusBar( _titleBarMc );

		TextControl.setIdText( _titleBarMc.getChildByTree( "titleMc.textDt" ),	(int)TextId.SYNTHE_ADMIN,	false, true );
		TextControl.setIdText( _titlebackBtn.getChildByTree( "textMc.textDt" ),	(int)TextId.MODAN_BACK,		false, true );

		// The select buttons and the back button are registered now. The decide button is
		// registered on demand by `_enableSelectButton`, and the skip button by `_stepSynthAnime`.
		_selectBaseButton	= new ButtonBase( _baseMc.getChildByName( "setABtn" ), _cbSelectBase );
		ButtonManager.getInstance().addButton( _selectBaseButton, 0, false);

		_selectAddButton	= new ButtonBase( _baseMc.getChildByName( "setBBtn" ), _cbSelectAdd );
		ButtonManager.getInstance().addButton( _selectAddButton, 0, false);

		_decideButton		= new ButtonBase( _baseMc.getChildByName( "fixBtn" ), _cbDecideGo );
		_decideButton.visible( false );

		_skipButton			= new ButtonBase( _baseMc.getChildByName( "cancelBtn" ), _cbSkip );
		TextControl.setIdText( _baseMc.getChildByTree( "cancelBtn.textMc.textDt" ), (int)TextId.MENU_OPERATE_CANCEL, false, true );
		_skipButton.visible( false );


		_backButton			= new ButtonBase( _titlebackBtn, _cbBack);
		ButtonManager.getInstance().addButton( _backButton, 0, false);

		_menuMc				= (MovieClip)ResourceManager.getInstance().createResource( "menuMc" ,	(string)(getRegistFileNameArray()[0]) );
		((MovieClip)_baseMc.getChildByName("menuMc")).addChild( (DisplayObject)_menuMc );

		_menuInfoBtn		= new ButtonBase( _menuMc.getChildByTree( "menuWindowMc.explanationBtn" ), _cbMenuInfo );
		_menuInfoBtn.enable( false );
		TextControl.setIdText( _menuInfoBtn.getMc().getChildByTree( "textMc.textDt" ), (int)TextId.MENU_DESCRIPTION, false, true );
		ButtonManager.getInstance().addButton( _menuInfoBtn, 0, false);

		_autoSelectBtn	= new ButtonBase(
											_baseMc.getChildByName("autoSelectBtn")
											, _cbAutoSelect);
		TextControl.setIdText( _autoSelectBtn.movie.getChildByTree( "textMc.textDt" ), (int)TextId.MENU_AUTO_SELECT, false, true );
		ButtonManager.getInstance().addButton( _autoSelectBtn, 0, false);

		// Maps the Android back key to the back button, so it follows that button's enabled state.
		_backkey = new AndroidBackKey( this , 0 );
		_backkey.addBackKeyButton( _backButton );

		_charWnd			= new CharaWnd( 0 , 745 , null );
		_charWnd.setParentAndPos( _prioMes, new AsPoint() );

		_createMonster();

		_baseMonsterParam = new MonsterSynthesizeParamBase(	_baseMc.getChildByName("baseMonsterMc") as MovieClip
															, _baseMc.getChildByTree("bgTopMc.baseCircleMc") as MovieClip
															);
		_expInfoWindow	= new MonsterSynthesizeExpInfoWindow(	_baseMc.getChildByName("expWindow1Mc") as MovieClip
																,	_expTable
															);

		// The experience balloon is re-added to `_baseMc`, which puts it on top of the scene, and
		// it starts hidden; `_addMonsterParam` controls it from then on.
		MovieClip			titleBalloon	= _baseMc.getChildByName( "expBalloonMc" ) as MovieClip;
		TextControl.setIdText( 		titleBalloon.getChildByTree( "addExpMc.textDt" )		, (int)TextId.SYNTHE_TOTAL_EXP ,false	, true );
		ZnUtils.StopLabel(			titleBalloon.getChildByName("teamSkill1Mc")				, "bigSuccess" );
		TextControl.setIdText( 		titleBalloon.getChildByTree( "teamSkill1Mc.textMc.textDt" ), (int)TextId.TEAM_SKILL_COMBO, false, true );
		_baseMc.addChild( titleBalloon );
		titleBalloon.visible	= false;

		_setupTeamOnTitle( _titleBarMc );

		_addMonsterParam					= new MonsterSynthesizeParamAdd(	_baseMc.getChildByName("addMonsterMc") as MovieClip
																				, _baseMc.getChildByTree("bgTopMc.addCircleMc") as MovieClip
																				, titleBalloon
																				, _baseMc.getChildByName("metalBonusMc") as MovieClip
																			);

		// The ratios read from the entry response are copied into the material display, together
		// with the shared calculator.
		_addMonsterParam.m_campainExpProb					= _campainExpProb;
		_addMonsterParam.m_teamExpProb					    = _teamExpProb;
		_addMonsterParam.m_teamGreatSuccessAddProb			= _teamGreatSuccessAddProb	;

		_addMonsterParam.m_calculator = _calculator;

		// The list window is filled from the user's monster list and stays disabled until opened.
		_selectList			= new MonsterSynthesizeSelectWindow( _titleBarMc.getChildByName( "monsListNull" ) as DisplayObjectContainer, 0 );
		_selectList.setMonsterList(ProfileSystem.m_profileUser.m_aMonsterList,true);
		_selectList.updateMonsterNum();
		_selectList.m_calculator = _calculator;
		_selectList.enable(false);

		_telopMessageId		= (int)TextId.SYNTHE_MES1;		//合成素材を選択

		_updateAddMonsterNum();
		_setAddMonsterNumMax();



		_dispInfo( false );
		_buttonEnable(false);
	}

	private					void			_setupTeamOnTitle							(MovieClip titleBarMc)
	{
		_titleTeamRightMc= titleBarMc.getChildByTree( "teamSkill1Mc" ) as MovieClip;
		_titleTeamRightMc.visible	= false;
		_titleTeamLeftMc= titleBarMc.getChildByTree( "teamSkill2Mc" ) as MovieClip;
		_titleTeamLeftMc.visible	= false;
	}


	/// <summary>
	/// `Clone` on an `ArrayList` is shallow, so the entries are the same profile objects as in the
	/// user profile.
	/// </summary>
	private					void			_createMonster					()
	{
		_aMonster = ProfileSystem.m_profileUser.m_aMonsterList.Clone() as ArrayList;
	}

	/// <summary>
	/// Creates an icon in the monster layer in its "stay" motion and scales it down so its limiting
	/// side fits `LIMIT_MONS_SIZE`.
	/// </summary>
	protected					SynthesizeIcon	_addMonster						( ProfileMonster	profile )
	{
		SynthesizeIcon				icon		= new SynthesizeIcon( profile );
		icon.setParent( _prioMonster );
		icon.setMotion( "stay",false,false );
		icon.m_landingMotion		= "stay";
		icon.m_bExtraTitleIcon		= true;
		icon.m_bEnableLockIcon		= false;


		icon.m_bExtraTitleIcon		= false;

		// A rectangle wider than tall is limited by its height; otherwise by its width. For
		// example, 200 by 150 gives 120 / 150 = 0.8, and 100 by 300 keeps a scale of 1 because its
		// width is only 100.
		float		scale			= 1f;
		Rectangle			rect			= icon.m_collisionGlobalRect;
		if( rect.width > rect.height ) {
			if( rect.height > LIMIT_MONS_SIZE ) {
				scale				= (float)LIMIT_MONS_SIZE / rect.height;
			}
		}
		else if( rect.width > LIMIT_MONS_SIZE ) {
			scale					= (float)LIMIT_MONS_SIZE / rect.width;
		}

		icon.m_baseScale				= scale;

		_aMonsterIcon.Add( icon );

		return(icon);
	}

	/// <summary>
	/// Releases the icon and unloads its swf through the same "Monster/" path used when it was
	/// queued for loading.
	/// </summary>
	protected					void			_removeMonster					( SynthesizeIcon	icon )
	{
		string				file		= "Monster/" + icon.m_profMons.m_profSpecies.m_swfName;
		icon.release();
		ResourceManager.getInstance().unload( file );
		_aMonsterIcon.Remove( icon );
	}


	/// <summary>
	/// Clears level-up markers, locks the buttons, records the target process and starts the exit
	/// sequence at the end-script phase.
	/// </summary>
	private					void			_exitOut						( int				processId )
	{
		ProfileSystem.m_profileUser.clearAllMonsterProfLvup();
		_backButton.enable( false );

		_dispInfo( false );
		_enableSelectButton( false );
		if( _menuInfoBtn != null )
		{
			_menuInfoBtn.enable( false );
		}

		_nextProcessId					= processId;
		_step(PHASE_END_SCRIPT);
	}



	private					void			_openCharacterWindowId			( int				mesId
																			, int				btnType
																			, ZnCallback.CharWndCallback		_cbFunc
																			, bool				bWait = false
																			)
	{
		_openCharacterWindow(	MessageManager.getInstance().getMessage( mesId )
									,	btnType
									,	_cbFunc
									,	bWait
									);
	}

	/// <summary>
	/// Sets the character and window style, positions the window in the message layer and shows the
	/// text. A waiting message gets the "&lt;end&gt;" marker appended, and the text is split on
	/// "@\n" into the array passed to `setMessage`.
	/// </summary>
	private					void			_openCharacterWindow			( string			mes
																			, int				btnType
																			, ZnCallback.CharWndCallback		_cbFunc
																			, bool				bWait = false
																			)
	{
		_charWnd.changeCharacter( 42 );
		_charWnd.changeWindow( 0 );
		AsPoint				a				= new AsPoint( AScomp.toFloat( CharaWnd.LARGE_R_CENTER_W ), AScomp.toFloat( 568 ) );
		_charWnd.setParentAndPos( _prioMes, a );
		if( bWait )
		{
			mes			= ( mes + "<end>" );
		}

		_charWnd.setMessage(	AScomp.split( mes, "@\n" )
							,	btnType
							,	_cbFunc
							, bWait
							);

	}

	/// <summary>
	/// Recomputes the material experience and passes it to both parameter objects. It then sets the
	/// two select buttons' labels and visibility, the telop and the title banner from `bDisp`.
	/// </summary>
	private					void			_dispInfo							( bool  bDisp )
	{
		MonsterIconProf	       selectMonster = _baseMonsterParam.m_monster;

		int				       synthExp		= _calculator.calcTotalExpAdd( _baseMonsterParam, _addMonsterParam.selectSynthesizeParam( false ) );

		_addMonsterParam.setSynthExp( synthExp );

		_baseMonsterParam.setSynthExp( 0 );
		if(		bDisp
			&&	selectMonster					!= null
			)
		{
			// The base's target experience is its current experience plus the material total, for
			// example 1200 + 300 = 1500. Hidden info or no base leaves it at 0.
			int			nowExp		= selectMonster.m_profMons.m_nowExp;
			int			toExp		= nowExp + synthExp;
			_baseMonsterParam.setSynthExp( toExp );
		}

		_visibleTelopWarning( bDisp );

		// The base button's label depends on whether a base exists; the material button's label
		// depends on whether the material total is 0.
		string mes							= selectMonster == null ?
												MessageManager.getInstance().getMessage( (int)TextId.SYNTHE_BASE_SELECT )  //419
												:
												MessageManager.getInstance().getMessage( (int)TextId.SYNTHE_BASE_SELECT_2 ); //420
		TextControl.setText( _baseMc.getChildByTree( "setABtn.textMc.textDt" ), mes, false, true);
		_baseMc.getChildByName("bgMessAMc").visible	= bDisp;
		_selectBaseButton.enable( bDisp );
		_selectBaseButton.visible( bDisp );


		mes									= synthExp == 0 ?
												MessageManager.getInstance().getMessage( (int)TextId.SYNTHE_BASE_SELECT ) :		//419
												MessageManager.getInstance().getMessage( (int)TextId.SYNTHE_BASE_SELECT_2 ) ;	//420
		TextControl.setText( 	_baseMc.getChildByTree( "setBBtn.textMc.textDt" ), mes, false, true);
		_baseMc.getChildByName("bgMessBMc").visible	= bDisp;
		_selectAddButton.enable( bDisp );
		_selectAddButton.visible( bDisp );
		_autoSelectBtn.visibleAndEnable(bDisp);

		_updateTeamBonusOnTitle( bDisp );
	}


	/// <summary>
	/// Acts only when visibility changes. It resets the slide to start 650 pixels left of the
	/// layout x and refreshes the text. When shown, the telop starts transparent with `_telopCount`
	/// at 450, so its first move is the exit slide from the resting position.
	/// </summary>
	private					void			_visibleTelopWarning			( bool				bVisible )
	{
		if( _bTelopWarning != bVisible )
		{
			_baseMc.getChildByName( "baybayTextMc" ).visible	= bVisible;
			_bTelopWarning					= bVisible;
			_telopWarningPos				= _telopWarningOrgPos - 650f;
			_telopCount = 0;
			_updateTelopText();
			if( bVisible )
			{
				_telopCount					= TELOP_WAIT + 300;
				_telopAlpha					= 0;
				_baseMc.getChildByName( "baybayTextMc" ).alpha	= 0;
				_baseMc.getChildByName( "baybayTextMc" ).x		= _telopWarningPos;
			}
		}
	}

	/// <summary>
	/// Counts one step per call. `_telopAlpha` runs to 25, and opacity is min(1, alpha / 10), so
	/// the telop is fully visible after 10 calls and holds for 15 more. After that `_telopCount`
	/// drives the slides.
	/// </summary>
	private					void			_controlTelopWarning			()
	{
		if( _bTelopWarning )
		{
			if(_telopAlpha < 25)
			{
				_telopAlpha += 1;
				_baseMc.getChildByName( "baybayTextMc" ).alpha = Mathf.Min(1f,(float)_telopAlpha/(float)10);
			}
			else
			{
				_telopCount += 1;

				// Above 450 the telop slides from the resting x toward 1000 pixels further left,
				// interpolated over counts 450 to 900. Above 750 the text changes and the count
				// restarts at 0.
				if( _telopCount > 450 )
				{
					// 移動
					_baseMc.getChildByName( "baybayTextMc" ).x = Interpolate.GetF(450, 900, _telopWarningPos, _telopWarningPos - 1000f	, 0f,_telopCount );
					// 切り替え
					if(_telopCount > 750)
					{
						_updateTelopText();
						_telopCount				= 0;
					}
				}
				else
				{
					// Counts 0 to `TELOP_TIME` slide the telop from its layout x to the resting x,
					// 650 pixels left.
					_baseMc.getChildByName( "baybayTextMc" ).x = Interpolate.GetF(0, TELOP_TIME, _telopWarningOrgPos, _telopWarningPos	, 0f,_telopCount );
				}
			}
		}
	}

	/// <summary>
	/// Chooses the telop text from the selection: no base gives `SYNTHE_MES1`, a base alone gives
	/// `SYNTHE_MES2`, and a base with materials gives `SYNTHE_MES3`.
	/// </summary>
	private					void			_updateTelopText					()
	{
		if( _baseMonsterParam.m_monster != null )
		{
				_telopMessageId = (int)TextId.SYNTHE_MES2;		//369

			if( _addMonsterParam.calcSize() > 0 ) {
				_telopMessageId = (int)TextId.SYNTHE_MES3;		//370
			}
		}
		else
		{
			_telopMessageId = (int)TextId.SYNTHE_MES1;		//368
		}

		string					mes					= MessageManager.getInstance().getMessage( _telopMessageId );
		TextControl.setText( _baseMc.getChildByTree( "baybayTextMc.textDt" ), mes, false, true);

		bSkilTelop = !bSkilTelop;
	}



	/// <summary>
	/// Tells the player the campaign values changed. The decide button is hidden, and the flow
	/// returns to base selection once the window closes.
	/// </summary>
	private					void			_stepValueChangedEndWarning		()
	{
		_newsEnableController.enableNews( true );
		_decideButton.visible( false );

		string					mes					= "";
		mes										= MessageManager.getInstance().getMessage( (int)TextId.EVENT_END );	 	//393


		_openCharacterWindow(	mes
						,	2
						,	_cbCampainEndWarning
						,	false
						);
	}

	private					void			_controlValueChangedEndWarning	()
	{
		if( _charWnd.isClosed() )
		{
			_step( PHASE_SELECT_BASE );
		}
	}

	private					void			_cbCampainEndWarning			( CharaWnd				charWnd )
	{
		charWnd.close( null );
	}

	/// <summary>
	/// Sets the title counter's label from the material count, OFF for 0, MAX for 10 or more and
	/// ADD otherwise, then writes the number.
	/// </summary>
	private					void			_updateAddMonsterNum			()
	{
		int					num		= _addMonsterParam.calcSize();

		MovieClip			numNum2	= _titleBarMc.getChildByTree( "monsNumMc.numNawMc" ) as MovieClip;
		if( num == 0 ) {
			ZnUtils.StopLabel( numNum2, MonsterSynthesizeSelectWindow.LABEL_MONSTER_NUM_OFF );
		}
		else if( num >= 10 ) {
			ZnUtils.StopLabel( numNum2, MonsterSynthesizeSelectWindow.LABEL_MONSTER_NUM_MAX );
		}
		else {
			ZnUtils.StopLabel( numNum2, MonsterSynthesizeSelectWindow.LABEL_MONSTER_NUM_ADD );
		}
		MonsterSynthesizeSelectWindow.setMonsterNum( numNum2, num );
	}


	protected				void			_setAddMonsterNumMax			()
	{
		MonsterSynthesizeSelectWindow.setMonsterNum( _titleBarMc.getChildByTree( "monsNumMc.numMaxMc" ) as MovieClip, 10 );
	}

	private					void			_visibleAddMonsterNum			( bool				bVisible )
	{
		_titleBarMc.getChildByName( "monsNumMc" ).visible	= bVisible;
	}

	/// <summary>
	/// Shows up to two title banners from the team ratios when both `bDisp` and
	/// `_bDispTitleTeamBalloon` allow it. With both bonuses, experience goes on the left and great
	/// success on the right; a single bonus uses the right banner.
	/// </summary>
	private					void			_updateTeamBonusOnTitle			( bool				bDisp )
	{
		// ----------------------
		// ----右上の合成ボーナス閾用 ---
		// ----------------------
		if( !bDisp || !_bDispTitleTeamBalloon)
		{
			_titleTeamLeftMc.visible	    = false;
			_titleTeamRightMc.visible	    = false;
			return;
		}

		// Ratios are compared with small margins so rounded values do not show an empty bonus:
		// experience must exceed 1.0001 and great success 0.0001.
		bool		teamExpProb		= 1.0001 < _teamExpProb;
		bool		teamSuccess		= 0.0001 < _teamGreatSuccessAddProb;

		if( teamExpProb && teamSuccess )
		{
			_setTextVisibleTrueTeamExp( _titleTeamLeftMc, _teamExpProb );
			_setTextVisibleTrueTeamSuccess( _titleTeamRightMc );
		}
		else if( teamExpProb )
		{
			_titleTeamLeftMc.visible	    = false;
			_setTextVisibleTrueTeamExp( _titleTeamRightMc, _teamExpProb );
		}
		else if( teamSuccess )
		{
			_titleTeamLeftMc.visible	    = false;
			_setTextVisibleTrueTeamSuccess( _titleTeamRightMc );
		}
		else
		{
			_titleTeamLeftMc.visible	    = false;
			_titleTeamRightMc.visible	    = false;
		}
	}

	/// <summary>
	/// Fills the "/percentage/" placeholder with the experience bonus above 1 in percent format:
	/// 1.25 gives "25%", and 1.155 gives "15.5%".
	/// </summary>
	private					void			_setTextVisibleTrueTeamExp		( MovieClip			targetMc
																			, double				expProb
																			)
	{
		ZnUtils.StopLabel( targetMc, "expUp" );

		string			mes			= MessageManager.getInstance().getMessage( 425 );//「選択したモンスターの経験値獲得量 percentage%UP」
		double			upNum		= expProb - 1.0;
		mes			= mes.Replace( "/percentage/", upNum.ToString("0.#%") );
		TextControl.setText( targetMc.getChildByTree( "textMc.textDt" ), mes, false, true );

		targetMc.visible             =true;
	}


	private					void			_setTextVisibleTrueTeamSuccess	( MovieClip targetMc )
	{
		ZnUtils.StopLabel( targetMc, "bigSuccess" );

		TextControl.setIdText( targetMc.getChildByTree( "textMc.textDt" ), (int)TextId.TEAM_SKILL_COMBO, false, true );
		targetMc.visible             =true;
	}



    // public gets
    public bool isMonsterSelected()
    {
        // True only when a base exists and at least one material is selected; gates the decide
        // button and the info display after a value-changed response.
        return _baseMonsterParam.m_monster != null && _addMonsterParam.selectSynthesizeParam(false).Count > 0;
    }

	private					int						_calcAliveCarriagePartyNum		()
	{
		ArrayList				aActive			=	new ArrayList();
		aActive		.AddRange( ProfileSystem.m_profileUser.getPartyMonsterAry() );

		int						num				= 0;
		foreach( ProfileMonster aTarget in aActive )
		{
			if( aTarget.m_bCarriageParty ) {
				num++;
			}

			if( aTarget.m_bCarriageParty && aTarget.m_bDead ) {
				num--;
			}
		}

		return(	num );
	}

	/// <summary>
	/// Refreshes the list window's monster count when the farm maximum changes.
	/// </summary>
	private					void					_cbExtend							( CEvent				cevent ) {
		_selectList.updateMonsterNum();
	}

	/// <summary>
	/// Back handling works only in selection or menu phases and only while the back button is
	/// enabled. The button is disabled first so a repeated press does nothing, and true is returned
	/// when the press was handled.
	/// </summary>
	protected bool _cbCancel()
	{
		if( _phase == PHASE_SELECT_BASE || _phase == PHASE_SELECT_MONSTER || _phase == PHASE_MENU ) {
			if( _backButton.isEnable() ) {
				_backButton.enable( false );
				_cbBack( null, null );
				return( true );
			}
		}

		return( false );
	}

}
