/*
 * Runs a skill-synthesis screen as a small phase machine that control() advances once per frame.
 * The constructor waits for A_RESOURCE_PATH to load, then _setup builds the UI windows and
 * animation performances, hooks their events to the handlers here, and subscribes them as
 * observers of data, buff, selection, edit data, sort setting and percentage. start() needs that
 * setup to be finished, because _stepStart dereferences _uiMain. The handlers chain the flow: base
 * selection leads to instructor selection and then to the monster entry animation, and confirm
 * sends a network request whose answer leads to the result or to a warning. release() unhooks
 * everything in the same groups that _setup hooked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillSynthesizeUIControl
{
	public const string SWF_SKILL_SYNTHESIZE  = "SkillSynthesize/SkillSynthesize.swf";
	public const string SWF_UI_COMMONMONS_LIST= "UserInterface/UI_CommonMonsList.swf";

	/// <summary>
	/// Only these two files gate the LOADING phase. The effect SWFs listed in m_aPreloadFileName
	/// are not waited on here.
	/// </summary>
	public static readonly ArrayList A_RESOURCE_PATH = new ArrayList()
	{
		SWF_SKILL_SYNTHESIZE,
		SWF_UI_COMMONMONS_LIST,
	};

	/// <summary>
	/// Builds a new array on each get, so callers may change the returned array without touching
	/// this class.
	/// </summary>
	public static string[] m_aPreloadFileName
	{
		get
		{
			string[] a_ret = new string[] {
				SWF_SKILL_SYNTHESIZE,
				SWF_UI_COMMONMONS_LIST,
				EffectPinch.getSwfPath(),
				EffectMystify.getSwfPath(),
			};
			return a_ret;
		}
	}

	/// <summary>
	/// These three come from the caller, but release() calls release() on _data and _buff and then
	/// nulls them. _layer is only read for its movie clips.
	/// </summary>
	private SkillSynthesizeLayer	_layer;
	private SkillSynthesizeData		_data;
	private SkillSynthesizeBuff		_buff;

	/// <summary>
	/// Both maps stay empty until _setup and are updated by control() every frame. Handlers read
	/// them by indexer and cast to concrete types, so each key used must already be registered.
	/// </summary>
	private Dictionary<_UI, ISkillSynthesizeUI>					_uiMap								= new Dictionary<_UI, ISkillSynthesizeUI>();
	private Dictionary<_PERFORMANCE, ISkillSynthesizePerformance>	_performanceMap						= new Dictionary<_PERFORMANCE, ISkillSynthesizePerformance>();
	private SkillSynthesizeEditDataManager							_editDataManager					= new SkillSynthesizeEditDataManager();
	private SkillSynthesizeSelectMonsterManager						_selectMonsterManager				= new SkillSynthesizeSelectMonsterManager();
	private SkillSynthesizeNetTaskResolver							_netTaskResolver					= new SkillSynthesizeNetTaskResolver();
	private SkillSynthesizeSortSetting								_sortSetting						= new SkillSynthesizeSortSetting();
	private NewsEnableController									_news								= new NewsEnableController();
	/// <summary>
	/// Starts at NONE so that the constructor's first _step never matches the current phase and is
	/// never skipped.
	/// </summary>
	private _PHASE													_phase								= _PHASE.NONE;
	private float													__percentage						= 0.0f;
	/// <summary>
	/// Cancel and close arrive as separate events from the base window. The cancel handler sets
	/// this flag and _uiBaseMonsterClosed reads it and clears it.
	/// </summary>
	private bool													_bCancelOnSelectBase				= false;
	/// <summary>
	/// Same pattern for the instructor window: _uiInstructorSelectCanceled sets it,
	/// _uiInstructorDecided clears it, and _uiInstructorClosed branches on it.
	/// </summary>
	private bool													_bCancelOnSelectInstructor			= false;

	/// <summary>
	/// Starts with an empty handler, so raising it never needs a null check while the screen is
	/// alive. In _setup, performances implementing ISkillSynthesizeObservable&lt;float&gt;
	/// subscribe to it.
	/// </summary>
	public event Action<float>	m_percentageUpdated	= ( _a )=>{};

	//============================================================
	// コンストラクタ
	//============================================================
	public SkillSynthesizeUIControl( SkillSynthesizeLayer layer, SkillSynthesizeData data, SkillSynthesizeBuff buff )
	{
		_layer		= layer;
		_data		= data;
		_buff		= buff;
		// When the resources are already loaded, _setup runs inside the constructor and m_bSetuped
		// is true on return. Otherwise loading starts here and _controlLoading polls for it.
		if( ResourceManager.getInstance().isLoadedArray( A_RESOURCE_PATH ) )
		{
			_step(_PHASE.SETUP);
		}
		else
		{
			_step(_PHASE.LOADING);
		}
	}

	//============================================================
	// 他クラス参照関連
	//============================================================
	public	SkillSynthesizeUIMain	_uiMain
	{
		get
		{
			// Returns null until _setup has stored the main UI, which lets
			// m_backButtonCenterPosition fall back to a default point.
			if( !_uiMap.ContainsKey( _UI.MAIN ) ) return null;
			return _uiMap[_UI.MAIN] as SkillSynthesizeUIMain;
		}
	}

	//============================================================
	// プロパティー
	//============================================================
	public bool		m_bSetuped						{ get; private set; }
	/// <summary>
	/// Set only by _stepExit, after the back button has moved the phase to EXIT.
	/// </summary>
	public bool		m_bEnd							{ get; private set; }

	private float	_percentage//イベント発行
	{
		get
		{
			return __percentage;
		}
		set
		{
			// Observers hear only real changes, compared with exact float equality. Setting 0.0
			// while the value is already 0.0 fires nothing.
			if( __percentage != value )
			{
				__percentage = value;
				m_percentageUpdated( __percentage );
			}
		}
	}

	//============================================================
	// アクセサ
	//============================================================
	public AsPoint	m_backButtonCenterPosition { get{ return _uiMain != null ? _uiMain.m_backButtonCenterPosition : new AsPoint(); } }

	//============================================================
	// イベント
	//============================================================
	// UI
	private void _uiMainSelectBaseButtonClicked()
	{
		// Saves the current selection first so that _uiBaseMonsterSelectCanceled can roll back to
		// it if the user backs out of the window.
		_selectMonsterManager.save();
		_selectMonsterManager.resetIgnoreBase();
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.OPEN_OTHER, true );
		_uiMap[_UI.SELECT_BASE].open();

		// GO演出停止
		var telopPerformance	= _performanceMap[_PERFORMANCE.TELOP] as SkillSynthesizePerformanceTelop;
		// The telop stays stopped while selection windows are open. It restarts from the cancel
		// path in _uiBaseMonsterClosed or from later performance callbacks.
		telopPerformance.stop();

		// ゲージ便演出停止＆アクティブオフ(邪魔だから)
		var balloonPerformance	= _performanceMap[_PERFORMANCE.EXP_BALLOON] as SkillSynthesizePerformanceBalloon;
		balloonPerformance.visible( false );
	}

	private void _uiMainStartSynthesizeButtonClicked()
	{
		// The answer arrives in _uiConfirmClosed once the confirm window closes.
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.CONFIRM );
		_uiMap[_UI.CONFIRM].open();
	}

	private void _uiMainSkipButtonClicked()
	{
		// Skipping jumps the main UI straight to INSTRUCTED, the same mode
		// _performanceEndTelopEnded and _performanceInstructionEnded set.
		var performance	= _performanceMap[_PERFORMANCE.INSTRUCTION] as SkillSynthesizePerformanceInstruction;
		performance.skip();
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.INSTRUCTED );
	}

	private void _uiMainBackButtonClicked()
	{
		// _step ignores a repeated phase, so a second back click does not run _stepExit again.
		_step( _PHASE.EXIT );
	}

	private void _uiMainMenuExplainButtonClicked()
	{
		_uiMap[ _UI.EXPLAIN ].open();
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.OPEN_OTHER );
	}

	private void _uiBaseMonsterSelected( ProfileMonster monster )
	{
		_selectMonsterManager.m_baseMonster	= monster;
		// Clearing the flag makes the following window close continue on to instructor selection.
		_bCancelOnSelectBase				= false;
	}

	private void _uiBaseMonsterSelectCanceled()
	{
		_bCancelOnSelectBase	= true;

		// Restores the state stored by save() in _uiMainSelectBaseButtonClicked.
		_selectMonsterManager.rollback();

		var performance						= _performanceMap[_PERFORMANCE.INSTRUCTION] as SkillSynthesizePerformanceInstruction;
		performance.lockMonsterRemoveIcon();				// 取り消した場合ベースモンスターになるやつはアイコン削除させない

		if( _selectMonsterManager.m_selectStatus.m_bSelectCompleted )
		{// 選択済みプロフィール復帰成功してるなら演出として残っている素材側もデータと同期する
			var aSupporterNew	= SkillSynthesizeMonsterExtractor.createSupporters( new ArrayList( _selectMonsterManager.m_aSupporter ), _selectMonsterManager.m_selectStatus );
			var a_supporterNew	= aSupporterNew.OfType<ProfileMonster>().ToList();
			// Only a change in count triggers the resync. For example, with 3 saved supporters of
			// which only 2 are extracted again, the list is replaced and the performance checks
			// its icons against the 2 left.
			var bResetSupporter	= _selectMonsterManager.m_aSupporter.Count != a_supporterNew.Count;	// 取り消した時手持ちに同期の時リストにあって手持ちに無いものは削除されるため保存している手持ちの方も削除
			if( bResetSupporter )
			{
				_selectMonsterManager.m_aSupporter	= a_supporterNew;
				performance.verifySupporter( _selectMonsterManager.m_aSupporter );
			}
		}
	}

	private void _uiBaseMonsterClosed()
	{
		// Without a cancel, base selection leads straight into instructor selection, and the main
		// UI stays in OPEN_OTHER mode.
		if( !_bCancelOnSelectBase )
		{
			_uiMap[ _UI.SELECT_INSTRUCTOR ].open();
			return;
		}
		// The flag is reset here so that the next opening of the base window starts with no cancel
		// recorded.
		_bCancelOnSelectBase	= false;						// 後始末

		if( _selectMonsterManager.m_selectStatus.m_bSelectCompleted )
		{
			var balloonPerformance		= _performanceMap[_PERFORMANCE.EXP_BALLOON] as SkillSynthesizePerformanceBalloon;
			balloonPerformance.visible( true );

			// Assigning _percentage raises m_percentageUpdated for the observing performances. The
			// balloon animation is restarted only when the value actually moved.
			float	fPercentageNext		= SkillSynthesizePercentageCalculator.calcPercentage( _data, _selectMonsterManager.m_selectStatus, _buff );
			if( fPercentageNext != _percentage )
			{// 更新確定　ゲージを移動さす
				_percentage = fPercentageNext;
				balloonPerformance.start();
			}
		}

		// メイン復帰
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.DEFAULT, true );

		// GO演出再件
		_performanceMap[ _PERFORMANCE.TELOP ].start();
	}

	private void _uiInstructorDecided( SkillSynthesizeSelectMonsterStatus status )
	{
		// Stores a clone so that later edits inside the instructor window do not change the
		// manager's status object.
		_selectMonsterManager.setSelectStatus( (SkillSynthesizeSelectMonsterStatus)status.Clone() );
		(_performanceMap[ _PERFORMANCE.INSTRUCTION ] as SkillSynthesizePerformanceInstruction).resetMonsterIcon();
		_bCancelOnSelectInstructor = false;
	}

	private void _uiInstructorSelectCanceled()
	{
		_bCancelOnSelectInstructor = true;
	}

	private void _uiInstructorClosed()
	{
		// Cancelling the instructor window steps back to base selection. Otherwise the chosen
		// monsters are animated in, and that performance later reports through
		// m_monsterSetupEnded.
		if( _bCancelOnSelectInstructor )
		{
			_bCancelOnSelectInstructor = false;
			_uiMap[_UI.SELECT_BASE].open();
		}
		else
		{
			(_performanceMap[_PERFORMANCE.INSTRUCTION] as SkillSynthesizePerformanceInstruction).monsterIn();
		}
	}

	private void _uiInstructorSortSettingChanged( SkillSynthesizeSortType sortType )
	{
		// Only records the type. Observers of _sortSetting were subscribed in _setup.
		_sortSetting.m_type = sortType;
	}

	private void _uiSkillSlotSelected( SkillSynthesizeSkillSlot obj )
	{
		_selectMonsterManager.m_skillSlot = obj;
	}

	private void _uiConfirmClosed( bool bYes )
	{
		// Yes hides the balloon and telop, turns news off and sends the request. News is turned
		// back on in _performanceInstructionEnded or in release().
		if( bYes )
		{
			_news.enableNews( false );
			_uiMain.changeMode( SkillSynthesizeUIMain.Mode.INSTRUCTING );

			var balloonPerformance	= _performanceMap[ _PERFORMANCE.EXP_BALLOON ] as SkillSynthesizePerformanceBalloon;
			balloonPerformance.visible( false );

			// GO演出消す
			var telopPerformance	= _performanceMap[_PERFORMANCE.TELOP] as SkillSynthesizePerformanceTelop;
			// The request below carries the current selection, percentage, buff and couple count,
			// and calls _netTaskSkillSynthesizeEnded when it finishes.
			telopPerformance.stop();

			// 通信クラス
			NetMediator.getInstance().request( new NetTaskSkillSynthesize( _netTaskSkillSynthesizeEnded, _selectMonsterManager.m_selectStatus, _percentage, _buff, _data.m_effectiveCoupleNum ) );
		}
		else
		{
			// No returns to the default mode with nothing sent.
			_uiMain.changeMode( SkillSynthesizeUIMain.Mode.DEFAULT, true );
		}
	}

	private void _netTaskSkillSynthesizeEnded( NetResult res )
	{
		var result = _netTaskResolver.resolve( res );

		switch( result.m_result )
		{
		case SkillSynthesizeNetTaskResolveAnswer.Result.Normal:
			// Only a Success answer writes the updated monsters back to the edit data.
			if( result.m_answer == SkillSynthesizeNetTaskResolveAnswer.Answer.Success )
			{
				// 成功の場合のみ
				_editDataManager.varifyToMonster( result.m_data.m_updatedMonsterHash );
			}
			// Material monsters are removed for every Normal result, whether or not the answer was
			// Success.
			_editDataManager.removeMonsters( _selectMonsterManager.getDeleteTargets() );

			_uiMain.changeMode( SkillSynthesizeUIMain.Mode.INSTRUCTING, true );

			// 結果設定
			var ui = _uiMap[_UI.RESULT] as SkillSynthesizeUIResult;
			ui.setAnswer( result );

			// 演出結果設定
			var performance = _performanceMap[_PERFORMANCE.INSTRUCTION] as SkillSynthesizePerformanceInstruction;
			performance.setAnswer( result );

			// 演出開始
			performance.start();

			// The BGM faded here is resumed in _uiResultEnded when the result screen ends.
			AsSoundManager.getInstance().fadeOutBgm(30, false);

			break;

		case SkillSynthesizeNetTaskResolveAnswer.Result.Warning:
			// Each false validity flag means the server's value differs from the local one, so
			// that value is copied into the buff or reloaded into the data before the warning is
			// shown.
			if( !result.m_data.m_bTeamAddValValid			)
			{
				_buff.m_teamAddVal	= result.m_data.m_teamAddVal;
			}

			if( !result.m_data.m_bEventAddValValid			)
			{
				_buff.m_campaignAddVal	= result.m_data.m_eventAddVal;
			}

			if( !result.m_data.m_bSynthesizeParamValid		)
			{
				_data.updateBasicData( result.m_data.m_netResult );
			}

			if( !result.m_data.m_bCoupleMaxValid			)
			{
				_data.updateEffectiveCoupleNum( result.m_data.m_netResult );
			}

			// 演出中に止めているのでここで復帰
			_uiMain.changeMode( SkillSynthesizeUIMain.Mode.DEFAULT );

			// Closing this warning calls _netWarningClosed, which shows the balloon again and
			// recomputes the percentage.
			var uiWarning = _uiMap[_UI.NET_TASK_WARNING] as SkillSynthesizeUINetWarning;
			uiWarning.setNetTaskAnswer( result );
			uiWarning.open();

			_performanceMap[_PERFORMANCE.TELOP].start();

			break;

		case SkillSynthesizeNetTaskResolveAnswer.Result.Error:		// NetTaskSkillSynthesize でエラーハンドリングしているのでここは来ない
		default:
			break;
		}
	}

	private void _netWarningClosed()
	{
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.DEFAULT, true );
		var balloonPerformance		= _performanceMap[_PERFORMANCE.EXP_BALLOON] as SkillSynthesizePerformanceBalloon;
		balloonPerformance.visible( true );		// 演出始める前に visible( false ) していたのを戻す
		// Reset and start run before the recompute here. In _uiBaseMonsterClosed the new value is
		// assigned first and the animation started after it.
		balloonPerformance.reset();

		// 保存しているデータは減っているので無条件で再計算
		balloonPerformance.start();
		_percentage	= SkillSynthesizePercentageCalculator.calcPercentage( _data, _selectMonsterManager.m_selectStatus, _buff );
	}

	private void _performanceFallEnded()
	{
		// Bound to m_monsterSetupEnded, so this runs once the monsters have finished entering
		// after instructor selection.
		var balloonPerformance = _performanceMap[ _PERFORMANCE.EXP_BALLOON ] as SkillSynthesizePerformanceBalloon;
		balloonPerformance.visible( true );
		balloonPerformance.reset();
		balloonPerformance.start();

		// 保存しているデータは減っているので無条件で再計算
		_percentage	= SkillSynthesizePercentageCalculator.calcPercentage( _data, _selectMonsterManager.m_selectStatus, _buff );

		// メインメニュー有効
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.DEFAULT, true );
	}

	/// <summary>
	/// Bound to the balloon's m_performEnded, so the telop restarts after each gauge animation.
	/// </summary>
	private void _performanceBalloonEnded()
	{
		// GO演出再件
		_performanceMap[ _PERFORMANCE.TELOP ].start();
	}

	private void _performanceEndTelopEnded()
	{
		// Bound to m_endTelopEnded of the instruction performance.
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.INSTRUCTED );
	}

	/// <summary>
	/// Bound to m_performEnded of the instruction performance. It re-enables the news that
	/// _uiConfirmClosed turned off before the request.
	/// </summary>
	private void _performanceInstructionEnded()
	{
		//結果ウィンドウ出す直前にニュース可否送
		_news.enableNews( true );
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.INSTRUCTED, true );
		_uiMap[ _UI.RESULT ].open();
	}

	private void _performanceDirectCompleted()
	{
		// Bound to m_directCompleted of the instruction performance.
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.DEFAULT, true );

		// GO演出再件
		_performanceMap[ _PERFORMANCE.TELOP ].start();
	}

	private void _uiResultMessageWindowClosed()
	{
		// Runs when the result message window closes, and ends the monster exit performance
		// through closeEndTelop.
		_selectMonsterManager.resetIgnoreBase();

		// モンスター退場演出の終了
		var performance = _performanceMap[ _PERFORMANCE.INSTRUCTION ] as SkillSynthesizePerformanceInstruction;
		performance.closeEndTelop();
	}

	private void _uiResultEnded()
	{
		AsSoundManager.getInstance().resumeBgm(9, 0, false);
		// The gauge goes back to zero after a finished synthesis. This raises m_percentageUpdated
		// only if it was not already zero.
		_percentage	= 0.0f;
		(_performanceMap[_PERFORMANCE.INSTRUCTION] as SkillSynthesizePerformanceInstruction).zoomOut();
	}

	private void _uiExplainClosed()
	{
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.DEFAULT, true );
	}

	//============================================================
	// 後始末
	//============================================================
	public void release()
	{
		// オブザーバ解除
		foreach( var ui in _uiMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeData> ).Where( _p=>_p != null ) )
		{
			// Unsubscribes in the same observer groups that _setup used, then releases and drops
			// each source in turn.
			_data.m_update -= ui.notify;
		}
		_data.release();
		_data			= null;

		// オブザーバ解除
		foreach( var ui in _uiMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus> ).Where( _p=>_p != null ) )
		{
			_selectMonsterManager.m_updateSelectStatus -= ui.notify;
		}
		foreach( var performance in _performanceMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus> ).Where( _p=>_p != null ) )
		{
			_selectMonsterManager.m_updateSelectStatus -= performance.notify;
		}
		_selectMonsterManager.release();
		_selectMonsterManager= null;

		// オブザーバ解除
		foreach( var ui in _uiMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeEditData> ).Where( _p=>_p != null ) )
		{
			_editDataManager.m_editDataUpdated -= ui.notify;
		}
		_editDataManager.release();
		_editDataManager	= null;

		// オブザーバ解除
		foreach( var ui in _uiMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeBuff> ).Where( _p=>_p != null ) )
		{
			_buff.m_update -= ui.notify;
		}
		foreach( var performance in _performanceMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeBuff> ).Where( _p=>_p != null ) )
		{
			_buff.m_update -= performance.notify;
		}
		_buff.release();
		_buff				= null;

		// オブザーバ解除
		foreach( var performance in _performanceMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<float> ).Where( _p=>_p != null ) )
		{
			m_percentageUpdated -= performance.notify;
		}
		// After this the event is null, so _percentage must not be set once release() has run.
		m_percentageUpdated	= null;

		// オブザーバ解除
		foreach( var performance in _performanceMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeSortSetting> ).Where( _p=>_p != null ) )
		{
			_sortSetting.m_update -= performance.notify;
		}
		_sortSetting.release();
		_sortSetting		= null;

		// UI
		if( _uiMain != null )
		{
			_uiMain.m_selectButtonClicked		-= _uiMainSelectBaseButtonClicked;
			_uiMain.m_startButtonClicked		-= _uiMainStartSynthesizeButtonClicked;
			_uiMain.m_skipButtonClicked			-= _uiMainSkipButtonClicked;
			_uiMain.m_backButtonClicked			-= _uiMainBackButtonClicked;
			_uiMain.m_menuExplainButtonClicked	-= _uiMainMenuExplainButtonClicked;
		}

		{
			// The indexer needs every key that _setup stored, so release() expects setup to have
			// completed.
			var	ui	= _uiMap[_UI.SELECT_BASE] as SkillSynthesizeUISelectBasicMonster;
			if( ui != null )
			{
				ui.m_selected		-= _uiBaseMonsterSelected;
				ui.m_selectCanceled	-= _uiBaseMonsterSelectCanceled;
				ui.m_windowClosed	-= _uiBaseMonsterClosed;
			}
		}

		{
			var	ui	= _uiMap[_UI.SELECT_INSTRUCTOR] as SkillSynthesizeUISelectInstructor;
			if( ui != null )
			{
				ui.m_decided				-= _uiInstructorDecided;
				ui.m_canceled				-= _uiInstructorSelectCanceled;
				ui.m_windowClosed			-= _uiInstructorClosed;
				ui.m_sortSettingChanged		-= _uiInstructorSortSettingChanged;
			}
		}

		{
			var	ui	= _uiMap[_UI.CONFIRM] as SkillSynthesizeUIConfirm;
			if( ui != null )
			{
				ui.m_windowClosed		-= _uiConfirmClosed;
			}
		}

		{
			var	ui	= _uiMap[_UI.NET_TASK_WARNING] as SkillSynthesizeUINetWarning;
			if( ui != null )
			{
				ui.m_windowClosed	-= _netWarningClosed;
			}
		}

		{
			var	ui	= _uiMap[_UI.RESULT] as SkillSynthesizeUIResult;
			if( ui != null )
			{
				ui.m_messageWindowClosed	-= _uiResultMessageWindowClosed;
				ui.m_ended					-= _uiResultEnded;
			}
		}

		{
			var	ui	= _uiMap[_UI.EXPLAIN] as SkillSynthesizeUIExplain;
			if( ui != null )
			{
				ui.m_windowClosed	-= _uiExplainClosed;
			}
		}

		// Handlers are detached above before each UI is released, so a UI firing events while it
		// is released cannot call back into this class.
		foreach( var ui in _uiMap.Values )
		{
			ui.release();
		}
		_uiMap.Clear();
		_uiMap							= null;

		// Performance
		{
			var	performance	= _performanceMap[ _PERFORMANCE.INSTRUCTION	] as SkillSynthesizePerformanceInstruction;
			if( performance != null )
			{
				performance.m_performEnded		-= _performanceInstructionEnded;
				performance.m_monsterSetupEnded	-= _performanceFallEnded;

				performance.m_endTelopEnded		-= _performanceEndTelopEnded;
				performance.m_directCompleted	-= _performanceDirectCompleted;
			}
		}

		{
			var	performance	= _performanceMap[ _PERFORMANCE.EXP_BALLOON ] as SkillSynthesizePerformanceBalloon;
			if( performance != null )
			{
				performance.m_performEnded		-= _performanceBalloonEnded;
			}
		}

		// Performances are released only after their events to this class have been removed.
		foreach( var performance in _performanceMap.Values )
		{
			performance.release();
		}
		_performanceMap.Clear();
		_performanceMap					= null;

		// News is turned back on in case the screen closes between the confirm and the end of the
		// instruction performance.
		_news.enableNews( true );
		_news=null;
	}

	//============================================================
	// 制御
	//============================================================
	public void start()
	{
		_step( _PHASE.START );
	}

	//============================================================
	// セットアップ
	//============================================================
	private void _setup()
	{
		// UI
		SkillSynthesizeUIMain						uiMain;
		// The main UI is built first because the other windows and performances take its movie
		// clips: m_monsListNull, m_baseMc, m_balloonMc and m_meterMc.
		uiMain										= new SkillSynthesizeUIMain( _layer.m_base, _layer.m_title );
		uiMain.m_selectButtonClicked				+= this._uiMainSelectBaseButtonClicked;
		uiMain.m_startButtonClicked					+= this._uiMainStartSynthesizeButtonClicked;
		uiMain.m_skipButtonClicked					+= this._uiMainSkipButtonClicked;
		uiMain.m_backButtonClicked					+= this._uiMainBackButtonClicked;
		uiMain.m_menuExplainButtonClicked			+= this._uiMainMenuExplainButtonClicked;
		_uiMap[_UI.MAIN]							= uiMain;

		SkillSynthesizeUISelectBasicMonster			uiSelectBasicMonster;
		uiSelectBasicMonster						= new SkillSynthesizeUISelectBasicMonster( uiMain.m_monsListNull, _selectMonsterManager.m_selectStatus );
		uiSelectBasicMonster.m_selected				+= this._uiBaseMonsterSelected;
		uiSelectBasicMonster.m_selectCanceled		+= this._uiBaseMonsterSelectCanceled;
		uiSelectBasicMonster.m_windowClosed			+= this._uiBaseMonsterClosed;
		_uiMap[_UI.SELECT_BASE]						= uiSelectBasicMonster;

		SkillSynthesizeUISelectInstructor			uiSelectInstructor;
		uiSelectInstructor							= new SkillSynthesizeUISelectInstructor( uiMain.m_monsListNull );
		uiSelectInstructor.m_decided				+= this._uiInstructorDecided;
		uiSelectInstructor.m_canceled				+= this._uiInstructorSelectCanceled;
		uiSelectInstructor.m_windowClosed			+= this._uiInstructorClosed;
		uiSelectInstructor.m_sortSettingChanged		+= this._uiInstructorSortSettingChanged;
		_uiMap[_UI.SELECT_INSTRUCTOR]				= uiSelectInstructor;

		SkillSynthesizeUIConfirm					uiConfirm;
		uiConfirm									= new SkillSynthesizeUIConfirm();
		uiConfirm.initialize( _layer.m_message );
		uiConfirm.m_windowClosed					+= this._uiConfirmClosed;
		_uiMap[_UI.CONFIRM]							= uiConfirm;

		SkillSynthesizeUINetWarning					uiNetWarning;
		uiNetWarning								= new SkillSynthesizeUINetWarning( _layer.m_message );
		uiNetWarning.m_windowClosed					+= this._netWarningClosed;
		_uiMap[_UI.NET_TASK_WARNING]				= uiNetWarning;

		SkillSynthesizeUIResult						uiResult;
		uiResult									= new SkillSynthesizeUIResult( _layer.m_base );
		uiResult.m_messageWindowClosed				+= this._uiResultMessageWindowClosed;
		uiResult.m_ended							+= this._uiResultEnded;
		_uiMap[_UI.RESULT]							= uiResult;

		SkillSynthesizeUIExplain					uiExplain;
		uiExplain									= new SkillSynthesizeUIExplain();
		uiExplain.initialize( _layer.m_base );
		uiExplain.m_windowClosed					+= this._uiExplainClosed;
		_uiMap[_UI.EXPLAIN]							= uiExplain;

		// Performance
		SkillSynthesizePerformanceTelop				performanceTelop;
		performanceTelop							= new SkillSynthesizePerformanceTelop();
		performanceTelop.initialize( uiMain.m_baseMc );
		performanceTelop.stop();	// 演出開始まで消しておく
		_performanceMap[_PERFORMANCE.TELOP]			= performanceTelop;

		SkillSynthesizePerformanceInstruction		performanceInstruction;
		// Takes the manager's own status object, the same one the base selection window was given.
		performanceInstruction						= new SkillSynthesizePerformanceInstruction( _layer.m_base, _selectMonsterManager.m_selectStatus, uiMain.m_baseMc );
		performanceInstruction.m_performEnded		+= this._performanceInstructionEnded;
		performanceInstruction.m_monsterSetupEnded	+= this._performanceFallEnded;
		performanceInstruction.m_endTelopEnded		+= this._performanceEndTelopEnded;
		performanceInstruction.m_directCompleted	+= this._performanceDirectCompleted;
		_performanceMap[_PERFORMANCE.INSTRUCTION]	= performanceInstruction;

		SkillSynthesizePerformanceBalloon			performanceBalloon;
		performanceBalloon							= new SkillSynthesizePerformanceBalloon( uiMain.m_balloonMc, uiMain.m_meterMc );
		performanceBalloon.m_performEnded			+= this._performanceBalloonEnded;
		_performanceMap[_PERFORMANCE.EXP_BALLOON]	= performanceBalloon;

		// オブザーバ設定
		foreach( var ui in _uiMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeData> ).Where( _p=>_p != null ) )
		{
			// Classes opt in by implementing ISkillSynthesizeObservable<T> for a source type. A
			// class implementing several such interfaces is hooked to several sources.
			_data.m_update	+= ui.notify;
		}
		// Called after every subscription so the new observers receive the current data straight
		// away.
		_data.forceNotify();

		foreach( var ui in _uiMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus> ).Where( _p=>_p != null ) )
		{
			_selectMonsterManager.m_updateSelectStatus	+= ui.notify;
		}

		foreach( var performance in _performanceMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus> ).Where( _p=>_p != null ) )
		{
			_selectMonsterManager.m_updateSelectStatus	+= performance.notify;
		}

		foreach( var ui in _uiMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeEditData> ).Where( _p=>_p != null ) )
		{
			_editDataManager.m_editDataUpdated			+= ui.notify;
		}
		// Initialized only after the edit-data observers are subscribed.
		_editDataManager.initialize();

		foreach( var ui in _uiMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeBuff> ).Where( _p=>_p != null ) )
		{
			_buff.m_update	+= ui.notify;
		}
		foreach( var performance in _performanceMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeBuff> ).Where( _p=>_p != null ) )
		{
			_buff.m_update	+= performance.notify;
		}
		_buff.forceNotify();

		// No forceNotify follows for the percentage, so observers first hear it on its first
		// change away from 0.0.
		foreach( var performance in _performanceMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<float> ).Where( _p=>_p != null ) )
		{
			m_percentageUpdated	+= performance.notify;
		}

		foreach( var ui in _uiMap.Values.Select( _p=>_p as ISkillSynthesizeObservable<SkillSynthesizeSortSetting> ).Where( _p=>_p != null ) )
		{
			_sortSetting.m_update	+= ui.notify;
		}
		_sortSetting.forceNotify();

		// Set last, once every UI, performance and subscription exists.
		m_bSetuped = true;
	}

	//============================================================
	// 制御
	//============================================================
	private void _step( _PHASE phase )
	{
		// Asking for the current phase again does nothing. For example, two back clicks run
		// _stepExit only once.
		if( _phase==phase )
		{
			return;
		}
		// The phase is stored before the step method runs, so a nested call such as START moving
		// to STAY within _stepStart is not swallowed.
		_phase	= phase;

		switch( _phase )
		{
		case _PHASE.LOADING:	_stepLoading();		break;
		case _PHASE.SETUP:		_stepSetup();		break;
		case _PHASE.START:		_stepStart();		break;
		case _PHASE.STAY:		_stepStay();		break;
		case _PHASE.EXIT:		_stepExit();		break;
		}
	}

	//------------------------------------------------------------
	public void control()
	{
		// The phase handler runs first, then every UI and every performance is updated. During
		// LOADING both maps are still empty.
		switch( _phase )
		{
		case _PHASE.LOADING:	_controlLoading();	break;
		case _PHASE.SETUP:		_controlSetup();	break;
		case _PHASE.START:		_controlStart();	break;
		case _PHASE.STAY:		_controlStay();		break;
		case _PHASE.EXIT:		_controlExit();		break;
		}

		// ui 制御
		foreach( var ui in _uiMap.Values )
		{
			ui.control();
		}

		// performance 制御
		foreach( var performance in _performanceMap.Values )
		{
			performance.control();
		}
	}

	//------------------------------------------------------------
	private void _stepLoading()
	{
		// Starts the load only. _controlLoading checks each frame whether it is done.
		ResourceManager.getInstance().loadArray( A_RESOURCE_PATH );
	}

	private void _controlLoading()
	{
		if( ResourceManager.getInstance().isLoadedArray( A_RESOURCE_PATH ) )
		{
			_step( _PHASE.SETUP );
		}
	}

	//------------------------------------------------------------
	private void _stepSetup()
	{
		_setup();
	}

	private void _controlSetup()
	{
	}

	//------------------------------------------------------------
	private void _stepStart()
	{
		// Needs _setup finished, since _uiMain is null until the main UI is in _uiMap.
		_uiMain.open();

		// 演出開始(表示するのはまだ、再生方法のルートを作っとかないとアクティブオフるとコールバックが発火しない可能性)
		_performanceMap[_PERFORMANCE.TELOP].start();

		// START lasts no frame: the phase moves to STAY at once, and STAY does nothing per frame.
		_step( _PHASE.STAY );
	}

	private void _controlStart()
	{
	}

	//------------------------------------------------------------
	private void _stepStay()
	{
	}

	private void _controlStay()
	{
	}

	//------------------------------------------------------------
	private void _stepExit()
	{
		// m_bEnd is the only outward signal that the screen has finished.
		_uiMain.changeMode( SkillSynthesizeUIMain.Mode.CLOSE );
		m_bEnd	= true;
	}

	private void _controlExit()
	{
	}

	//============================================================
	// 定義
	//============================================================
	enum _PERFORMANCE
	{
		INSTRUCTION,
		EXP_BALLOON,
		TELOP,
	}

	/// <summary>
	/// LOADING moves to SETUP by polling, START moves to STAY immediately, and EXIT comes only from
	/// the back button. NONE is the value before the first step.
	/// </summary>
	enum _PHASE
	{
		NONE,
		LOADING,
		SETUP,
		START,
		STAY,
		EXIT,
	}

	/// <summary>
	/// Keys for _uiMap. Every key is filled in _setup and read by indexer in the handlers and in
	/// release().
	/// </summary>
	enum _UI
	{
		MAIN,
		SELECT_BASE,
		SELECT_INSTRUCTOR,
		CONFIRM,
		RESULT,
		NET_TASK_WARNING,
		EXPLAIN,
	}
}
