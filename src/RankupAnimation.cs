/*
 * Plays the rank-up presentation for one monster as a chain of phases: an entry movie the player
 * can skip, a caption showing the old and new rank, a result message window, the new-title
 * display, and an exit movie, after which the ended event is raised. start builds the movie clip
 * and skip button on its first call only, fills in the per-run content and enters START, and
 * control must then be called every frame. Each phase has a _step method that runs once on
 * entering it and a _control method that polls movie labels or callbacks to move on. control also
 * updates the message window and icon and plays each label-bound sound effect once per run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

public class RankupAnimation {

	/// <summary>
	/// Both events start with empty handlers so they can be raised without a null check; release
	/// sets them to null.
	/// </summary>
	public event Action m_captionDisplaying = ()=>{};
	public event Action m_ended = ()=>{};
	public const string SWF_PATH = "MonsterRankup/MonsterRankup.swf";
	/// <summary>
	/// The controller preloads these ids before the animation starts; they are the same ids that
	/// _aSeDefines plays.
	/// </summary>
	public static readonly int[] A_SE_PATH = new int[]{
		153, 154, 155, 156, 157, 158, 48
	};

	private const string _SYMBOL_NAME = "rankUpMovieMc";
	private static readonly AsPoint _MESSAGE_WINDOW_POSITION = new AsPoint(CharaWnd.LARGE_R_CENTER_W, 568f);
	private const string _LABEL_RANKUP_CAPTION = "rankUpCaption";

	/// <summary>se定義。</summary>
	private class SeDefine {
		public int m_seId {get;set;}
		public string m_label {get;set;}
		public bool m_bSounded {get;set;}
	}

	private enum _PHASE {
		NONE,
		START,
		RANKUP_CAPTION,
		STAY,
		GET_TITLE,
		OUT,
		EXIT,
	}

	private pumpkin.display.MovieClip _animMc;
	private pumpkin.display.MovieClip _captionMc;
	
	private ButtonBase			_skipButton;
	
	private IRankupSetting _setting;

	private MonsterIconProf _monsIcon;
	private CharaWnd _messageWindow;
	
	private _PHASE _phase;

	private bool _bIsInitialized;
	private bool _bSkipButtonClicked;
	/// <summary>
	/// Smaller side of the "monsSize" placeholder, measured once in _initialize; _setup scales down
	/// any monster icon larger than this.
	/// </summary>
	private float _iconSizeMax;
	private string[] _aResultMessage;

	/// <summary>
	/// Each entry plays its sound once, on the first frame the main clip's current label equals
	/// m_label; _setup clears m_bSounded so every run plays them again.
	/// </summary>
	private readonly List<SeDefine> _aSeDefines = new List<SeDefine>() {
		new SeDefine() { m_seId = 153, m_label = "se1" },
		new SeDefine() { m_seId = 154, m_label = "se2" },
		new SeDefine() { m_seId = 155, m_label = "se3" },
		new SeDefine() { m_seId = 156, m_label = "se4" },
		new SeDefine() { m_seId = 157, m_label = "se5" },
		new SeDefine() { m_seId = 158, m_label = "se6" },
		new SeDefine() { m_seId = 48, m_label = _LABEL_RANKUP_CAPTION },
	};

#region callback
	private void _onCaptionDisplaying() {
		this.m_captionDisplaying();
	}
	private void _onEnded() {
		this.m_ended();
	}
	private void _onSkipButtonClicked(ButtonBase btn, AsPoint pos) {
		this._bSkipButtonClicked = true;
	}
#endregion
	
	/// <summary>
	/// Every field is null-checked and nulled, so a second call does nothing further.
	/// </summary>
	public void release() {
		if(this._animMc != null) {
			this._animMc.removeParent();
			this._animMc = null;
		}
		if(this._skipButton != null) {
			ButtonManager.getInstance().delButton(this._skipButton, true);
			this._skipButton = null;
		}
		if(this._messageWindow != null) {
			this._messageWindow.release();
			this._messageWindow = null;
		}
		if(this._monsIcon != null) {
			this._monsIcon.release();
			this._monsIcon = null;
		}
		this.m_captionDisplaying = null;
		this.m_ended = null;
	}
	
	/// <summary>
	/// Only the first call builds the clip; later calls reuse it and redo just the per-run setup.
	/// _step ignores a move to the current phase, so START's entry action runs only if the previous
	/// run has returned to NONE.
	/// </summary>
	public void start(IRankupSetting setting, string[] aResultMessage) {
		if(this._bIsInitialized == false) {
			this._initialize();
		}

		this._setup(setting, aResultMessage);
		this._step(_PHASE.START);
	}
	
	/// <summary>
	/// The skip button stays hidden until _stepStart shows it.
	/// </summary>
	private void _initialize() {
		this._animMc = ResourceManager.getInstance().createResource(_SYMBOL_NAME, SWF_PATH);

		this._skipButton = ButtonManager.getInstance().createButton(
			this._animMc.getChildByName("skipBtn"),
			this._onSkipButtonClicked,
			null,
			null);
		TextControl.setIdText(this._skipButton.getMc().getChildByTree("textMc.textDt"), 7, false, true);

		this._skipButton.visibleAndEnable(false);

		this._captionMc = this._animMc.getChildByName("rankUpCaptionMc") as pumpkin.display.MovieClip;
		
		DisplayObject iconTestMc = this._animMc.getChildByTree("monsNull.monsSize");
		// For a 120 x 80 placeholder the limit is 80.
		this._iconSizeMax = (iconTestMc.width < iconTestMc.height) ? iconTestMc.width : iconTestMc.height;

		this._bIsInitialized = true;
	}
	
	private void _setup(IRankupSetting setting, string[] aResultMessage) {
		// Parks the clip at "stop" so it stays still until _stepStart plays "in".
		this._animMc.StopLabel("stop");

		this._setting = setting;
		setting.m_parent.addChild(this._animMc);

		
		this._aResultMessage = aResultMessage;
		
		// The previous run's icon and window are released before being replaced, so repeated
		// starts do not stack them.
		if(this._monsIcon != null) {
			this._monsIcon.release();
		}
		this._monsIcon = new MonsterIconProf(setting.m_target) {
			m_bIcon = false
		};
		this._monsIcon.setMotion("stay", false, false);
		this._monsIcon.setParent(this._animMc.getChildByName("monsNull"));

		pumpkin.geom.Rectangle iconRect = this._monsIcon.m_collisionGlobalRect;
		// Example: a 200 x 100 collision rect gives 200, and with a limit of 80 the base scale
		// becomes 0.4; icons at or under the limit keep their scale.
		float iconSize = Mathf.Max(iconRect.width, iconRect.height);
		if(this._iconSizeMax < iconSize) {
			this._monsIcon.m_baseScale = this._iconSizeMax / iconSize;
		}


		if(this._messageWindow != null) {
			this._messageWindow.release();
		}
		this._messageWindow = new CharaWnd(0, 745, null);
		this._messageWindow.changeCharacter(745);
		this._messageWindow.changeWindow(0);
		this._messageWindow.setParentAndPos(setting.m_parent, _MESSAGE_WINDOW_POSITION);


		// The caption's rank frames are set here, before the caption is ever played.
		pumpkin.display.MovieClip statusMc = this._captionMc.getChildByName("rankUpStatusMc") as pumpkin.display.MovieClip;
		statusMc.getChildByName("nowRankMc").StopLabel(MonsterCommon.getRankLabel(setting.m_fromRank));
		statusMc.getChildByName("nextRankMc").StopLabel(MonsterCommon.getRankLabel(setting.m_toRank));

		this._aSeDefines.ForEach((p)=>{
			p.m_bSounded = false;
		});
	}

	/// <summary>
	/// Phase logic runs first, then the window and icon updates, then the sound check, so a label
	/// reached by a skip this frame can still trigger its sound.
	/// </summary>
	public void control() {
		switch(this._phase) {
			case _PHASE.NONE:
				break;
			case _PHASE.START:
				this._controlStart();
				break;
			case _PHASE.RANKUP_CAPTION:
				this._controlRankupCaption();
				break;
			case _PHASE.STAY:
				this._controlStay();
				break;
			case _PHASE.GET_TITLE:
				this._controlGetTitle();
				break;
			case _PHASE.OUT:
				this._controlOut();
				break;
			case _PHASE.EXIT:
				this._controlExit();
				break;
		}

		if(this._messageWindow != null) {
			this._messageWindow.control();
		}
		if(this._monsIcon != null) {
			this._monsIcon.control();
		}

		// No sounds play in NONE or EXIT. Example: when the label becomes "se3", entry 155 plays
		// and is flagged; later frames on "se3" find it already sounded.
		if(this._animMc != null && 
			(this._phase != _PHASE.NONE) && 
			(this._phase != _PHASE.EXIT)
		) {
			string nowLabel = this._animMc.currentLabel;
			var seInfo = this._aSeDefines
				.Where((p)=>{
					return (p.m_bSounded == false);
				})
				.FirstOrDefault((p)=>{
					return p.m_label == nowLabel;
				});
			if(seInfo != null) {
				AsSoundManager.getInstance().playSe(seInfo.m_seId, 1.0f, 2, 0);
				seInfo.m_bSounded = true;
			}
		}
	}
	
	/// <summary>
	/// A request for the current phase is ignored, so each entry action runs once per transition.
	/// </summary>
	private void _step(_PHASE phase) {
		if(this._phase == phase) return;
		
		this._phase = phase;
		switch(this._phase) {
			case _PHASE.NONE:
				break;
			case _PHASE.START:
				this._stepStart();
				break;
			case _PHASE.RANKUP_CAPTION:
				this._stepRankupCaption();
				break;
			case _PHASE.STAY:
				this._stepStay();
				break;
			case _PHASE.GET_TITLE:
				this._stepGetTitle();
				break;
			case _PHASE.OUT: 
				this._stepOut();
				break;
			case _PHASE.EXIT:
				this._stepExit();
				break;
		}
	}
	
	private void _stepStart() {
		// Clears any skip press left over from a previous run.
		this._bSkipButtonClicked = false;
		this._skipButton.visibleAndEnable(true);
		this._animMc.playLabel("in");
	}
	/// <summary>
	/// A skip jumps the clip straight to the caption label; reaching that label, by skipping or by
	/// playing through, moves to RANKUP_CAPTION.
	/// </summary>
	private void _controlStart() {
		if(this._bSkipButtonClicked) {
			this._animMc.playLabel(_LABEL_RANKUP_CAPTION);
		}
		if(this._animMc.currentLabel == _LABEL_RANKUP_CAPTION) {
			this._step(_PHASE.RANKUP_CAPTION);
		}
	}
	
	/// <summary>
	/// The event lets the controller re-enable news and run its callback; the skip button is hidden
	/// because the caption cannot be skipped.
	/// </summary>
	private void _stepRankupCaption() {
		this._onCaptionDisplaying();
		this._skipButton.visibleAndEnable(false);
		this._captionMc.playLabel("in");
	}
	private void _controlRankupCaption() {
		if(this._animMc.currentLabel == "stay") {
			this._step(_PHASE.STAY);
		}
	}
	
	/// <summary>
	/// The phase advances only from the window's completion callback, which closes and releases the
	/// window and nulls the field so control stops updating it; _controlStay therefore does
	/// nothing.
	/// </summary>
	private void _stepStay() {
		this._messageWindow.setMessage(
			new ArrayList(this._aResultMessage),
			2,
			(_)=>{
				this._messageWindow.close((CharaWnd wnd)=>{
					this._messageWindow.release();
					this._messageWindow = null;
					this._step(_PHASE.GET_TITLE);
				});
			},
			false);
	}
	private void _controlStay() {
	}

	/// <summary>
	/// The title display opens on the same parent, and _controlGetTitle polls newTitleEnd each
	/// frame to leave this phase.
	/// </summary>
	private void _stepGetTitle() {
		var titleManager = PlayerProfileManager.getInstance();
		titleManager.openNewTitle(this._setting.m_parent, null);
	}
	private void _controlGetTitle() {
		var titleManager = PlayerProfileManager.getInstance();
		if(titleManager.newTitleEnd()) {
			this._step(_PHASE.OUT);
		}
	}

	/// <summary>
	/// Both clips play "out", but only the main clip reaching "end" moves to EXIT.
	/// </summary>
	private void _stepOut() {
		this._animMc.playLabel("out");
		this._captionMc.playLabel("out");
	}
	private void _controlOut() {
		if(this._animMc.currentLabel == "end") {
			this._step(_PHASE.EXIT);
		}
	}

	/// <summary>
	/// The clip is detached but kept for the next start. The ended event is raised while the phase
	/// is still EXIT, and the phase then drops to NONE.
	/// </summary>
	private void _stepExit() {
		if(this._monsIcon != null) {
			this._monsIcon.release();
			this._monsIcon = null;
		}
		
		this._animMc.removeParent();
		this._onEnded();
		this._step(_PHASE.NONE);
	}
	private void _controlExit() {

	}
}
