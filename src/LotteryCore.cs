/*
 * Plays a lottery draw animation and then hands off to a result screen, as a phase machine that
 * run() starts from idle and control() advances each frame. _changePhase_* methods do phase entry
 * work, _control_* methods poll, and _step is a sub-step counter every phase reuses. One ball is
 * shown per entry in the manager's result list, coloured by its id, and the jingle follows the
 * best rank. After a start press or tap the drop plays; another press or tap runs LotteryResult
 * until done, then a black clip fades out, restoring the earlier BGM, and isDone turns true.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using System.Collections;

public class LotteryCore
{	
	public const bool	_DEBUG = false;					/*!< デバッグモード */
	public const bool	_RELEASE = true;				/*!< リリースモード */
	/// <summary>
	/// Ball colour IDs; _getBallColorNum converts them into the frame label number used on the ball
	/// clips.
	/// </summary>
	public const int	BALL_COLOR_INVALID = -1;		/// ボールの色指定の有効値範囲：INVALID
	public const int	BALL_COLOR_RAINBOW = 1;		/// ボールの色指定の有効値範囲：RAINBOW
	public const int	BALL_COLOR_GOLD = 2;			/// ボールの色指定の有効値範囲：GOLD
	public const int	BALL_COLOR_SILVER = 3;			/// ボールの色指定の有効値範囲：SILVER
	public const int	BALL_COLOR_BRONZE = 4;			/// ボールの色指定の有効値範囲：BRONZE
	public const int	BALL_COLOR_PINK = 5;			/// ボールの色指定の有効値範囲：PINK
	public const int	BALL_COLOR_CYAN = 6;			/// ボールの色指定の有効値範囲：CYAN
	public const int	BALL_COLOR_RED = 7;			/// ボールの色指定の有効値範囲：RED
	public const int	BALL_COLOR_ORANGE = 8;			/// ボールの色指定の有効値範囲：ORANGE
	public const int	BALL_COLOR_PURPLE = 9;			/// ボールの色指定の有効値範囲：PURPLE
	public const int	BALL_COLOR_BLUE = 10;			/// ボールの色指定の有効値範囲：BLUE
	public const int	BALL_COLOR_GREEN = 11;			/// ボールの色指定の有効値範囲：GREEN
	public const int	BALL_COLOR_BLACK = 12;			/// ボールの色指定の有効値範囲：BLACK
	public const int	BALL_COLOR_WHITEN = 13;		/// ボールの色指定の有効値範囲：WHITEN
	
	public const int	BALL_COLOR_DEFAULT = BALL_COLOR_RAINBOW;	/// ボールの色指定のデフォルト
	
	/// <summary>
	/// Rank IDs where a smaller value is a better rank; _changePhase_INIT keeps the smallest across
	/// all results.
	/// </summary>
	public const int	RANK_INVALID = -1;		/// 当たりランクの有効値範囲：INVALID
	public const int	RANK_DELUXE = 1;		/// 当たりランクの有効値範囲：DELUXE
	public const int	RANK_ONE = 2;			/// 当たりランクの有効値範囲：ONE
	public const int	RANK_TWO = 3;			/// 当たりランクの有効値範囲：TWO
	public const int	RANK_THREE = 4;			/// 当たりランクの有効値範囲：THREE
	public const int	RANK_FOUR = 5;			/// 当たりランクの有効値範囲：FOUR
	public const int	RANK_FIVE = 6;			/// 当たりランクの有効値範囲：FIVE
	public const int	RANK_SIX = 7;			/// 当たりランクの有効値範囲：SIX
	public const int	RANK_SEVEN = 8;			/// 当たりランクの有効値範囲：SEVEN
	public const int	RANK_EIGHT = 9;			/// 当たりランクの有効値範囲：EIGHT
	public const int	RANK_NINE = 10;			/// 当たりランクの有効値範囲：NINE
	
	public const int	RANK_DEFAULT = RANK_DELUXE;	/// 当たりランクのデフォルト
	
	/// <summary>
	/// Phase IDs dispatched by _changePhase and control.
	/// </summary>
	private const int	_PHASE_INVALID	= -1;
	private const int	_PHASE_UNKNOWN	= -1;	//!< フェーズ番号：
	private const int	_PHASE_IDLE		=  0;	//!< フェーズ番号：何もしていない
	private const int	_PHASE_INIT		=  1;	//!< フェーズ番号：初期化
	private const int	_PHASE_FADE_IN	=  2;	//!< フェーズ番号：フェードイン
	private const int	_PHASE_START_WAIT=  3;	//!< フェーズ番号：開始ボタンがお押されるまで待ち
	private const int	_PHASE_MAIN		=  4;	//!< フェーズ番号：抽選処理（玉が出てくる）
	private const int	_PHASE_WAIT		=  5;	//!< フェーズ番号：結果の当たり画像待ち（ジングルアニメ）
	private const int	_PHASE_RESULT	=  6;	//!< フェーズ番号：結果を表示
	private const int	_PHASE_FADE_OUT	=  7;	//!< フェーズ番号：フェードアウト
	private const int	_PHASE_EXIT		=  8;	//!< フェーズ番号：終了後
	private const int	_PHASE_DONE		=  9;	//!< フェーズ番号：終了
	
	private const int	FADE_IN			=  0;	//!< フェードイン
	private const int	FADE_STAY		=  1;	//!< フェードステイ
	
	/// <summary>
	/// Sub-steps of the main phase held in _step: wait for the stay label, count down and start the
	/// jingle, then wait for the jingle to finish.
	/// </summary>
	private const int	_MAIN_IN		=  0;	//!< メイン開始直後
	private const int	_MAIN_JINGLE	=  1;	//!< もう2回目終了で結果表示
	private const int	_MAIN_SE_WAIT	=  2;//!< SE終了待ち
	
	private DisplayObjectContainer		_parent;		//!< 親のディスプレイオブジェクトコンテナ
	private DisplayObjectContainer		_sellParent;	//!< 親のディスプレイオブジェクトコンテナ

	private Sprite							_mainEffector;	//!< メインスプライト
	private Sprite							_blackEffector;	//!< 黒画面スプライト
	private MovieClip						_mainMc;		//!< メインムービークリップ
	private MovieClip						_blackMc;		//!< 黒画面ムービークリップ
	private string							_lotterySymbol;	//!< くじシンボル名
	private int								_ballColor;		//!< ボールの色番号
	/// <summary>
	/// Best rank among all results, the smallest RANK value found.
	/// </summary>
	private int								_rank;			//!< 当たりランクカラーコード
	
	private int							_phase;		//!< フェーズ
	/// <summary>
	/// Sub-step counter shared by every phase; each phase's entry method resets it to 0, and the
	/// button callback sets it to 1.
	/// </summary>
	private int							_step;		//!< ステップ
	private int								_jingle_id;			//!< ジングルのID
	/// <summary>
	/// Frame countdown reused for the delay before the draw starts and the delay before the
	/// single-draw jingle.
	/// </summary>
	private int								_jingle_wait;		//!< ジングル待ちの時間

	/// <summary>
	/// BGM that was playing on entry, restarted when fading out.
	/// </summary>
	private int							_playingBgmId;			//!< 現在再生中のBGM
	
	private ButtonBase						_button;			//!< ボタン

	private ButtonBase						_closeButton;			//!< ボタン

	private LotteryManager					_lotManager;
	/// <summary>
	/// Result list from the lottery manager; its count picks the single or multi-ball labels and
	/// sounds, and each entry becomes one ball.
	/// </summary>
	private ArrayList						_aInfo;

	/// <summary>
	/// Animation labels for the draw, chosen in _changePhase_INIT by whether there is one result or
	/// several.
	/// </summary>
	private string							_inLabel;
	private string							_stayLabel;
	private string							_outLabel;

	private ZnCallback.BoolCallback			_titleDispFunc;			//!< タイトルバー表示切り替え関数
	private ZnCallback.BoolCallback			_backBtnEnableFunc;		//!< 戻るボタンの有効無効情報取得関数
	private ZnCallback.DefaultCallback		_goldFunc;				//!< ゴールド取得ボタンアクション

	private AreaCampFacilitiesConversation	_messageSet;			//!< メッセージセット

	/// <summary>
	/// Remaining drop sounds allowed during the main phase, one per ball.
	/// </summary>
	private int								_dropSeNum;				//!< ドロップSE再生カウント

	private	LotteryResult					_result;				//!< 結果表示クラス

	/// <summary>
	/// Keeps registration with InputManager to at most one; _addMouseCallback and _delMouseCallback
	/// keep it in step.
	/// </summary>
	private bool							_bAddMouseCallback = false;		//!< マウスコールバック登録
	private bool							_bScreenClick = false;			//!< Click検出フラグ
	
	// --------------------------------------------

	/**
	 * コンストラクタ
	 * @param	parent	親のディスプレイオブジェクトコンテナ
	 * @param	sellParent	親のディスプレイオブジェクトコンテナ
	 * @param	messageSet
	 */
	public LotteryCore(
		DisplayObjectContainer	parent,
		DisplayObjectContainer	sellParent,
		AreaCampFacilitiesConversation	messageSet)
	{
		_parent = parent;
		_sellParent = sellParent;
		_messageSet = messageSet;

		_mainEffector	= new Sprite();
		_blackEffector	= new Sprite();
		
		// The black sprite is added after the main sprite, so the fade clip is layered over the
		// lottery clip.
		_parent.addChild(_mainEffector);
		_parent.addChild(_blackEffector);
		
		_mainMc		= null;
		_blackMc	= null;

		_button		= null;

		_closeButton = null;
		
		_titleDispFunc = null;
		_backBtnEnableFunc = null;

		_goldFunc	= null;
		
		// Starting idle is what lets run accept its first call.
		_phase		= _PHASE_IDLE;
		_step		= 0;
	}
	
	/**
	 * 解放
	 */
	public void release()
	{
		// Buttons are removed from ButtonManager before being released.
		if (_button != null) {
			ButtonManager.getInstance().delButton(_button, false);
			_button.release();
			_button = null;
		}

		if (_closeButton != null) {
			ButtonManager.getInstance().delButton(_closeButton, false);
			_closeButton.release();
			_closeButton = null;
		}

		// Each effector is detached from whatever parent it has before its reference is dropped.
		if (_mainEffector != null) {
			if (_mainEffector.parent != null) {
				_mainEffector.parent.removeChild(_mainEffector);
			}
			_mainEffector = null;
		}
		
		if (_blackEffector != null) {
			if (_blackEffector.parent != null) {
				_blackEffector.parent.removeChild(_blackEffector);
			}
			_blackEffector = null;
		}
		
		_parent		= null;
		_sellParent		= null;
		_mainMc		= null;
		_blackMc	= null;
		
		_titleDispFunc	= null;
		_backBtnEnableFunc	= null;
		
		_goldFunc		= null;
	}

	/**
	 * タイトル表示制御用コールバック登録
	 * @param	dispFunc	表示切り替え関数
	 * @param	enableFunc	有効無効情報取得関数
	 */
	public void	setTitleBarFunc(
		ZnCallback.BoolCallback		dispFunc,
		ZnCallback.BoolCallback		enableFunc,
		ZnCallback.DefaultCallback	goldFunc
	){
		// Only _titleDispFunc is checked for null before use here; the other two are passed to
		// LotteryResult as given.
		_titleDispFunc		= dispFunc;
		_backBtnEnableFunc	= enableFunc;
		_goldFunc			= goldFunc;
	}
	
	/**
	 * 開始
	 *
	 * @param[in]	lotterySymbol		くじシンボル名
	 * @param[in]	lotManager			くじ管理
	 */
	public void	run(
		string					lotterySymbol,
		LotteryManager			lotManager
	){
		// Ignored unless idle, so a call during a draw has no effect; after completion the phase
		// stays done, so later calls are ignored as well.
		if (_phase == _PHASE_IDLE) {
			
			_lotterySymbol	= lotterySymbol;
			_lotManager			= lotManager;

			// The result list must already be filled, since INIT reads it straight away through
			// the phase change below.
			_aInfo			= _lotManager.m_aResultInfo;

			_changePhase(_PHASE_INIT);
		}
	}
	
	/**
	 * 終了判定
	 */
	public bool	isDone()
	{
		if (_phase == _PHASE_DONE) {
			return true;
		}
		return false;
	}
	
	/**
	 * 次のフェーズへ移行する
	 */
	void	_changePhase(int phase)
	{
		// A repeated phase is ignored; entry methods call _changePhase themselves, so INIT falls
		// through to FADE_IN and EXIT to DONE within one call.
		if (_phase != phase) {
			_phase = phase;
			
			switch (_phase) {
			case _PHASE_INIT:		_changePhase_INIT();	break;
			case _PHASE_FADE_IN:	_changePhase_FADE_IN();	break;
			case _PHASE_START_WAIT:	_changePhase_START_WAIT();	break;
			case _PHASE_MAIN:		_changePhase_MAIN();	break;
			case _PHASE_WAIT:		_changePhase_WAIT();	break;
			case _PHASE_RESULT:		_changePhase_PHASE_RESULT();	break;
			case _PHASE_FADE_OUT:	_changePhase_FADE_OUT();	break;
			case _PHASE_EXIT:		_changePhase_EXIT();	break;
			case _PHASE_DONE:		_changePhase_DONE();	break;
			}
		}
	}
	
	/**
	 * 制御処理
	 */
	public void	control()
	{
		switch (_phase) {
		case _PHASE_INIT:			_control_INIT();	break;
		case _PHASE_FADE_IN:		_control_FADE_IN();	break;
		case _PHASE_START_WAIT:		_control_START_WAIT();	break;
		case _PHASE_MAIN:			_control_MAIN();	break;
		case _PHASE_WAIT:			_control_WAIT();	break;
		case _PHASE_RESULT:			_control_PHASE_RESULT();	break;
		case _PHASE_FADE_OUT:		_control_FADE_OUT();	break;
		case _PHASE_EXIT:			_control_EXIT();	break;
		case _PHASE_DONE:			_control_DONE();	break;
		}
	}
	
	//----------------------------------
	// INIT
	//----------------------------------
	
	void	_changePhase_INIT()										// 初期化開始
	{
		// An empty symbol trips the assert and leaves _mainMc null, which the next assert reports.
		if (_lotterySymbol.Length > 0) {
			_mainMc = ResourceManager.getInstance().createResource(	// メインムービー作成
				_lotterySymbol,
				"main/fukubiki.swf"
			);
		}
		else {
			DebugUtil.assert(false, "LotteryCore.as:232");
		}

		DebugUtil.assert(_mainMc != null, "LotteryCore.as:234");
		_mainEffector.addChild(_mainMc);				// メインムービーをメインエフェクタに追加
		_mainMc.visible = false;
		
		_blackMc = ResourceManager.getInstance().createResource(				// ブラックムービー作成
			"blackInOutMc",
			"main/fukubiki.swf"
		);
		
		DebugUtil.assert(_blackMc != null, "LotteryCore.as:240");
		_blackEffector.addChild(_blackMc);				// ブラックムービーをブラックエフェクタに追加
		_blackMc.visible = false;

		// One result uses the single-ball in, stay and out2 labels; any other count uses in2,
		// stay2 and out3.
		if (_aInfo.Count == 1) {
			_inLabel = "in";
			_stayLabel = "stay";
			_outLabel = "out2";
		} else {
			_inLabel = "in2";
			_stayLabel = "stay2";
			_outLabel = "out3";
		}

		// 結果表示させる
		MovieClip maskMc = _mainMc.getChildByTree("maskMc") as MovieClip;
		// Starts above every rank value, so the first result always replaces it.
		_rank = 999;
		int ballNum = 1;
		foreach (LotteryResultInfo info in _aInfo) {
			// Example: a result with id 2 maps to BALL_COLOR_GOLD, at position 2 of the label
			// table, so its ball stops at label 2; id 5 maps to BALL_COLOR_RED, which sits at
			// position 5.
			int col = _getBallColorNum(_getBallColor(info));
			// The first ball's clip is named balMc rather than bal1Mc; every ball is masked by
			// maskMc.
			if (ballNum == 1) {
				_mainMc.getChildByName("balMc").setMask(maskMc);
				ZnUtils.StopLabel(_mainMc.getChildByName("balMc"), col);
			} else {
				_mainMc.getChildByName("bal" + ballNum + "Mc").setMask(maskMc);
				ZnUtils.StopLabel(_mainMc.getChildByName("bal" + ballNum + "Mc"), col);
			}
			if (_rank > _getRankColor(info)) {
				_rank = _getRankColor(info);
			}
			ballNum++;
		}

		// 利用していない玉は表示しない
		for (; ballNum <= 10; ballNum++) {
			_mainMc.getChildByName("bal" + ballNum + "Mc").visible = false;
			_mainMc.getChildByName("shadow" + ballNum + "Mc").visible = false;
		}

		// The number display is stopped at the frame matching the best rank.
		ZnUtils.StopLabel(_mainMc.getChildByName("fukubikiNumMc"), _rank);

		// ボタン生成
		_button = new ButtonBase(
			_mainMc.getChildByName("startBtn"), 
			new ZnCallback.ButtonCallback(_cbStartClick), 
			null, 
			null,
			null
		);
		// Both buttons route to _cbStartClick and start disabled; the start button is enabled at
		// the end of the fade-in and the next button when the wait phase begins.
		_button.enable(false);
		_closeButton = new ButtonBase(
			_mainMc.getChildByName("nextBtn"), 
			new ZnCallback.ButtonCallback(_cbStartClick), 
			null, 
			null,
			null
		);
		_closeButton.enable(false);

		TextControl.setIdText(_mainMc.getChildByTree("nextBtn.textMc.textDt"), 14);	// 「次へ」

		// The jingle ID passed to playMe depends on the best rank: deluxe, ranks one and two, and
		// all others each get their own ID.
		switch (_rank) {
		case RANK_DELUXE:		_jingle_id = 9;	break;
		case RANK_ONE:
		case RANK_TWO:			_jingle_id = 8;	break;
		default:				_jingle_id = 7;	break;
		}
		
		// Chaining here means INIT never receives a control tick.
		_changePhase(_PHASE_FADE_IN);										// 初期化終了
	}
	
	void	_control_INIT()
	{
		// 何もしない
	}

	void	_changePhase_FADE_IN()								// フェードイン開始
	{
		_mainMc.visible		= false;
		ZnUtils.StopLabel(_mainMc, "stop");
		_blackMc.visible	= true;
		ZnUtils.playLabel(_blackMc, "out");
		// _step 0 waits for the black clip's end label; the BGM ID read next is saved before the
		// fade so _changePhase_FADE_OUT can restart it.
		_step = 0;

		// 現在再生中のBGMを保存しておく
		_playingBgmId = AsSoundManager.getInstance().m_playingBgmId;
		// 登場をあわせるため、すぐにBGM鳴らさないようにする
		AsSoundManager.getInstance().fadeOutBgm(15, false);
	}
	
	void	_control_FADE_IN()
	{
		switch (_step) {
		case 0:
			// Step 0: once the black clip reaches end it plays in and the lottery clip is made
			// visible.
			if (_blackMc.currentLabel == "end") {
				ZnUtils.playLabel(_blackMc, "in");
				_mainMc.visible = true;
				ZnUtils.StopLabel(_mainMc, "stop");
				_step = 1;
			}
			break;
		case 1:
			// Step 1: when the black clip reaches stay it is hidden and the start wait begins.
			if (_blackMc.currentLabel == "stay") {
				_blackMc.visible = false;
				// The phase change resets _step to 0, so the button and mouse callback are set up
				// after it; _addMouseCallback also clears any earlier click.
				_changePhase(_PHASE_START_WAIT);
				_button.enable(true);
				ButtonManager.getInstance().addButton(_button, 0, false);

				_addMouseCallback();
			}
			break;
		default:
			DebugUtil.assert(false, "LotteryCore.as:311");
			break;
		}
	}

	/// <summary>
	/// Waits for the start button or a screen tap, then counts 10 frames before the draw.
	/// </summary>
	void _changePhase_START_WAIT() {
		_step = 0;
		_jingle_wait = 10;	// 適当に待つ
	}

	void _control_START_WAIT() {
		// _step 0 waits; the button sets it to 1 and a tap sets the click flag. A tap goes 0 to 1,
		// then 1 to 2 next frame; a press goes 1 to 2. At 2 the countdown runs 10 frames to 0,
		// then the draw starts.
		if (_step == 2) {
			if (_jingle_wait > 0) {
				_jingle_wait--;
			} else {
				_changePhase(_PHASE_MAIN);
			}
		} else {
			if (_step == 1 || _isScreenClicked() == true){
				_button.enable(false);
				_mainMc.getChildByName("startBtn").visible = false;
				_delMouseCallback();	
				_step++;
			}
		}
	}
	
	void	_changePhase_MAIN()										// くじ開始
	{
		ZnUtils.playLabel(_mainMc, _inLabel);
		_step = _MAIN_IN;
		// A single draw waits 40 frames after reaching stay before its jingle; several balls skip
		// the jingle wait.
		_jingle_wait = _aInfo.Count == 1 ? 40 : 0;
		_dropSeNum = _aInfo.Count;
	}

	void	_control_MAIN()
	{
		// Sound cues come from frame labels on the main clip; only the part before the first
		// underscore is compared.
		if (AScomp.currentFrameLabel(_mainMc) != null) {
			ArrayList param = AScomp.split(AScomp.currentFrameLabel(_mainMc), "_");
			if ((string)param[0] == "startSe") {
				AsSoundManager.getInstance().playSe(85, 1.0f, 2, 0);
			} else if ((string)param[0] == "dropSe" && _dropSeNum != 0) {
				// Drop sounds are capped at one per result, using the single or multi-ball sound
				// ID.
				_dropSeNum--;
				AsSoundManager.getInstance().playSe((_aInfo.Count == 1) ? 86 : 87, 1.0f, 2, 0);
			}
		}

		switch (_step) {
		case _MAIN_IN:
			// Reaching the stay label of the chosen layout ends the drop animation.
			if (_mainMc.currentLabel == _stayLabel) {
				_step = _MAIN_JINGLE;
			}

			break;
		case _MAIN_JINGLE:
			// A single draw plays its jingle after the countdown and moves to _MAIN_SE_WAIT (2) to
			// wait for it; several balls go straight to the wait phase with no jingle.
			if (_jingle_wait > 0) {
				_jingle_wait--;
			} else if (_aInfo.Count == 1) {
				AsSoundManager.getInstance().playMe(_jingle_id, 1.0f, false, true);
				_step = 2;
			} else {
				_changePhase(_PHASE_WAIT);
			}
			break;
		case _MAIN_SE_WAIT:
			// Polled until the jingle stops playing.
			if (!AsSoundManager.getInstance().isPlayMe()) {
				_changePhase(_PHASE_WAIT);
			}
			break;
		default:
			DebugUtil.assert(false, "LotteryCore.as:339");
			break;
		}
	}
	
	/// <summary>
	/// Arms the next button and tap handling, clearing any earlier click, while the out label
	/// plays.
	/// </summary>
	void _changePhase_WAIT() {
		// ボタン生成
		_closeButton.enable(true);
		ButtonManager.getInstance().addButton(_closeButton, 0, false);
		_addMouseCallback();	
		ZnUtils.playLabel(_mainMc, _outLabel);
		_step = 0;
	}

	void _control_WAIT() {
		// A next button press, which sets _step to 1, or a screen tap moves to the result screen.
		if (_step > 0 || _isScreenClicked() == true) {
			_closeButton.enable(false);
			_delMouseCallback();
			if (_aInfo.Count == 1) {
				_changePhase(_PHASE_RESULT);
			} else {
				_changePhase(_PHASE_RESULT);
			}
		}
	}

	void _changePhase_PHASE_RESULT() {
		// くじが終わったので、画面タイトルも表示
		if (_titleDispFunc != null) {
			_titleDispFunc(true);
		}
		// LotteryResult takes over with the same parents, manager, callbacks and message set;
		// control keeps ticking it until it reports done.
		_result = new LotteryResult(_parent, _sellParent, _lotManager, _backBtnEnableFunc, _goldFunc, _messageSet);
		_result.start();
	}

	void _control_PHASE_RESULT() {
		_result.control();
		// The result object is released and dropped before the fade-out begins.
		if (_result.isDone()) {
			_result.release();
			_result = null;
			_changePhase(_PHASE_FADE_OUT);
		}
	}

	void	_changePhase_FADE_OUT()								// フェードアウト開始（失敗）
	{
		
		_blackMc.visible = true;
		ZnUtils.playLabel(_blackMc, "out");
		_step = 0;
		// Restarts the BGM saved in _changePhase_FADE_IN.
		AsSoundManager.getInstance().playBgm(_playingBgmId, 1000);

	}

	void	_control_FADE_OUT()
	{
		// The same two-step wait as the fade-in, except the lottery clip is hidden instead of
		// shown and the last step goes to EXIT.
		if (_step == 0) {
			if (_blackMc.currentLabel == "end")
			{
				ZnUtils.playLabel(_blackMc, "in");
				_mainMc.visible = false;
				ZnUtils.StopLabel(_mainMc, "stop");
				_step++;
			}
		} else if (_step == 1) {
			if (_blackMc.currentLabel == "stay") {
				_blackMc.visible = false;

				_changePhase(_PHASE_EXIT);
				
			}
		} else {
			DebugUtil.assert(false, "LotteryCore.as:385");
		}
	}
	
	void	_changePhase_EXIT()										// 退出開始
	{
		// EXIT has no work of its own and passes straight to DONE, which isDone reports.
		_changePhase(_PHASE_DONE);
	}
	
	void	_control_EXIT()
	{}
	
	void	_changePhase_DONE()										// 終了
	{}
	
	void	_control_DONE()
	{}
	
	void _addMouseCallback()
	{
		// Registers at most once; the click flag is cleared on every call, so only taps after this
		// point count.
		if (_bAddMouseCallback == false) {
			_bAddMouseCallback = true;
			InputManager.getInstance().addMouseCallback(this, 0, null, _cbMouseClick, null, null, 0);
		}
		
		_bScreenClick = false;
	}
	
	void _delMouseCallback()
	{	
		if (_bAddMouseCallback == true) {
			_bAddMouseCallback = false;
			InputManager.getInstance().delMouseCallback(this);
		}
	}
	
	bool _cbMouseClick(CEvent cevent)
	{
		bool ifIsOwnControl = true;
		
		// クリック音再生
		AsSoundManager.getInstance().playSe(17, 1.0F, 2, 0);
		
		// Plays the click sound and records the tap for the next control tick; the handler returns
		// false in every case.
		_bScreenClick = true;
		
		return !ifIsOwnControl;
	}
	
	bool _isScreenClicked()
	{
		return _bScreenClick;
	}
	
	/**
	* スタートボタンクリック
	*/
	void _cbStartClick(
		ButtonBase	buttonMc,		//!< コールバック発生元のボタンクラス
		AsPoint		pt				//!< クリック位置
	) {
		// Shared by both buttons; _control_START_WAIT and _control_WAIT read _step to see the
		// press.
		_step = 1;
	}
	
	int _getBallColor(LotteryResultInfo info) {
		// Indexed by the result's m_info.m_id, which must be 0 to 7; ids 0 and 1 both map to
		// rainbow.
		ArrayList ball = new ArrayList(new int[]{BALL_COLOR_RAINBOW, BALL_COLOR_RAINBOW, BALL_COLOR_GOLD, BALL_COLOR_SILVER, BALL_COLOR_BRONZE, BALL_COLOR_RED, BALL_COLOR_CYAN, BALL_COLOR_BLUE});
		return AScomp.toInt(ball[info.m_info.m_id]);
	}
	
	int _getBallColorNum(int color) {
		// Returns the colour's position in this table, which is the frame label number on the ball
		// clips; position 0 holds -1, so real colours start at 1. A colour not in the table
		// asserts and returns -1.
		ArrayList ballNum = new ArrayList(new int[]{-1, BALL_COLOR_RAINBOW, BALL_COLOR_GOLD, BALL_COLOR_SILVER, BALL_COLOR_BRONZE, BALL_COLOR_RED, BALL_COLOR_CYAN, BALL_COLOR_BLUE, BALL_COLOR_WHITEN, BALL_COLOR_PURPLE, BALL_COLOR_PINK, BALL_COLOR_GREEN, BALL_COLOR_BLACK, BALL_COLOR_ORANGE});
		for (int i = 0; i < ballNum.Count; i++) {
			if (color == AScomp.toInt(ballNum[i])) {
				return i;
			}
		}
		DebugUtil.assert(false, "ボール色指定が間違っているよ");
		return -1;
	}
	
	int _getRankColor(LotteryResultInfo info) {
		// Indexed by m_info.m_id like _getBallColor; ids 0 and 1 give RANK_DELUXE, id 2 RANK_ONE,
		// and so on up to id 7, RANK_SIX.
		ArrayList rankNum = new ArrayList(new int[]{RANK_DELUXE, RANK_DELUXE, RANK_ONE, RANK_TWO, RANK_THREE, RANK_FOUR, RANK_FIVE, RANK_SIX});
		return AScomp.toInt(rankNum[info.m_info.m_id]);
	}
}
