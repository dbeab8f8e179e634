/*
 * Runs the expedition send sequence as a phase machine. The constructor sets up the gauge, the
 * signboard clip and mouse callbacks that start disabled, then enters the wait phase. The owner
 * calls control() once per frame. It runs the current phase's per-frame step, ticks the icons,
 * gauge, effects and start window, and plays sounds when the action clip reaches certain labels or
 * frames. _setPhase runs a phase's one-time setup, and phases move on when a clip label, event
 * script, icon fall or fade finishes. The owner reads m_bSend, m_bStay and m_bEnd, and drives the
 * sequence with setPullMode() and close().
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.tween;
using pumpkin.geom;
using pumpkin.swf;

public class ExpeditionSendControler
{

	#region member variables

	/// <summary>
	/// Frame labels on the action clip. The setSignboard methods also play _LABEL_STOP, _LABEL_IN,
	/// _LABEL_NEXT and _LABEL_STAY_NEXT on the signboard clip.
	/// </summary>
	private const string _LABEL_STOP = "stop";
	private const string _LABEL_IN = "in";
	private const string _LABEL_STAY_FIRST = "stay1";
	private const string _LABEL_PULL = "pull";
	private const string _LABEL_PULL_END = "pullEnd";
	private const string _LABEL_NEXT = "next";
	private const string _LABEL_STAY_NEXT = "stay_next";
	private const string _SYMBOL = "HitPowerfulEffectMc";
	/// <summary>
	/// Phase ids that both _setPhase and control() switch on. _PHASE_END has no case in either
	/// switch, so reaching it stops all phase work while the icons, gauge and effects keep ticking.
	/// </summary>
	private const int _PHASE_WAIT = 0;
	private const int _PHASE_SCRIPT = 1;
	private const int _PHASE_INPUT_WAIT = 2;
	private const int _PHASE_PULL_WAITING = 3;
	private const int _PHASE_PULL_INPUT = 4;
	private const int _PHASE_PULL_END = 5;
	private const int _PHASE_CLOSE_START_POPUP = 90;
	private const int _PHASE_END = 100;
	/// <summary>
	/// Signboard labels checked in _controlPullInput to decide whether the board swings forward or
	/// back.
	/// </summary>
	private const string _LABEL_SIGNBOARD_IN = "in";
	private const string _LABEL_SIGNBOARD_STAY = "stay";
	private const string _LABEL_SIGNBOARD_NEXT = "next";
	private const string _LABEL_SIGNBOARD_STAY_NEXT = "stay_next";
	private const string _LABEL_SIGNBOARD_RETURN = "return";
	private const string _LABEL_SIGNBOARD_RETURN_NEXT = "return_next";
	
	private int _phase = 0;
	
	private MovieClip _mcBase = null;
	private MovieClip _mcAction = null;
	private ExpeditionStartWindow _expeditionStartWindow;

	private ExpeditionGauge _expeditionGauge;
	private ExpeditionMonsterIcon _iconMons;
	private List<ExpeditionMeatIcon> _aMeatIcon;


	private MovieClip _mcSignboard;

	private ExpeditionMainField _expeditionMainField;
	private ExpeditionSelectInfo _selectInfo;
	private ExpeditionScoutTimesType _timesType;
	/// <summary>
	/// Drag state. _touchStart is the press point, _bTouch is true between mouse down and up, and
	/// _pow is the pull strength from 0 to 1.
	/// </summary>
	private AsPoint _touchStart;
	private bool _bTouch;
	private float _pow;
	private EffectManager _effectManager;
	/// <summary>
	/// Label and frame the action clip showed at the previous control(). Sounds fire only on a
	/// change, and the phases test the last label seen.
	/// </summary>
	private string _label;
	private int _frame;
	/// <summary>
	/// Copied from the start window's result when it ends; false until then.
	/// </summary>
	private bool _bSend;
	/// <summary>
	/// Frames of the "pull" and "pullEnd" labels, read on entering pull input. The pull animation
	/// is scrubbed between them.
	/// </summary>
	private int _framePull;
	private int _framePullEnd;
	private Fade _fade;

	#endregion

	public ExpeditionSendControler( PriorityExpedition priorityExpedition
			, ExpeditionMainField expeditionMainField
		, ExpeditionSelectInfo selectInfo
	    , ExpeditionScoutTimesType selectScout
		, Fade fadeProcess
		) {
		
		{
			_frame = 0;
			_fade = fadeProcess;

			_aMeatIcon = new List<ExpeditionMeatIcon>();
		}

		_pow = 0.0f;
		_expeditionMainField = expeditionMainField;
		_effectManager = new EffectManager();
		_mcBase = expeditionMainField.m_mcBase;
		_mcAction = expeditionMainField.m_mcStart;

		_selectInfo = selectInfo;
		_timesType = selectScout;

		{
			for( int i = 0; i < 4; i++)
			{
				// For i of 1 to 3 the cast result is used directly, so those three clips must
				// exist under _mcAction.
				MovieClip subTramMc = _mcAction.getChildByName( "subTram" + (i+1) + "Mc") as MovieClip;
				if ( i > 0)	//!< 1番目以外は、好きな時に用
				{
					subTramMc.visible = selectScout == ExpeditionScoutTimesType.Repeat;
				}
			}
		}
		{
			_expeditionGauge = new ExpeditionGauge( _mcBase.getChildByName( "gaugeNull") as DisplayObjectContainer);
		}

		// Adds the signboard to its priority layer and parks it on "stop" before anything plays.
		_mcSignboard = ResourceManager.getInstance().createResource( "signboardSetMc", "Expedition/UI_Expedition.swf");
		(priorityExpedition.getPriorityMc(PriorityExpedition.PRIO_SIGNBOARD) as DisplayObjectContainer).addChild( _mcSignboard);
		setSignboardStop();
		
		// The callbacks are registered but switched off at once. They are enabled only in
		// _phasePullInput, so earlier drags never change _pow.
		InputManager.getInstance().addMouseCallback( this, 0, _cbMouseMove, null, _cbMouseUp, _cbMouseDown);
		InputManager.getInstance().enableMouseCallback( this, false);
		
		_touchStart = new AsPoint();
		_bTouch = false;
		_pow = 0.0f;
		
		_setPhase( _PHASE_WAIT);
	}
	
	/// <summary>
	/// Becomes true once the action clip's timeline reaches "stay1"; this same condition moves the
	/// wait phase on.
	/// </summary>
	public bool m_bStay { get { return _label == _LABEL_STAY_FIRST; } }
	public bool m_bEnd { get { return _phase == _PHASE_END; } }

	public bool m_bSend { get { return _bSend; } }

	/// <summary>
	/// Removes the mouse callback first so no drag reaches a half-released object. control() must
	/// not run afterwards, because it iterates _aMeatIcon, which becomes null.
	/// </summary>
	public void release() {
		InputManager.getInstance().delMouseCallback( this);

		_expeditionMainField = null;
		if (_expeditionStartWindow != null) _expeditionStartWindow.release();
		_expeditionStartWindow = null;
		if (_effectManager != null) _effectManager.release();
		_effectManager = null;
		foreach( ExpeditionMeatIcon icon in _aMeatIcon) {
			icon.release();
		}
		_aMeatIcon = null;
		
		_mcBase = null;
		if (_expeditionGauge != null) _expeditionGauge.release();
		_expeditionGauge = null;
		
		if( _mcSignboard != null && _mcSignboard.parent != null)
		{
			_mcSignboard.parent.removeChild( _mcSignboard);
		}
		_mcSignboard = null;
		if (_iconMons != null) _iconMons.release();
		_iconMons = null;
	}

	/// <summary>
	/// _phase is stored before the setup runs. A setup that calls _setPhase itself, as _phaseScript
	/// can, therefore leaves the later phase in place.
	/// </summary>
	private void _setPhase( int phase) {
		_phase = phase;
		switch( _phase) {
		case _PHASE_WAIT:            _phaseWait();           break;
		case _PHASE_SCRIPT:          _phaseScript();          break;
		case _PHASE_INPUT_WAIT:      _phaseInputWait();      break;
		case _PHASE_PULL_WAITING:            _phasePullWaiting();           break;
		case _PHASE_PULL_INPUT:           _phasePullInput();          break;
		case _PHASE_PULL_END:      _phasePullEnd();      break;
		case _PHASE_CLOSE_START_POPUP:      _phaseCloseStartPopup();      break;
		}
	}

	/// <summary>
	/// If a phase step changes the phase, the new phase's step first runs on the next call.
	/// </summary>
	public void control() {
		int	phase;
		phase = _phase;
		switch( phase) {
		case _PHASE_WAIT:            _controlWait();           break;
		case _PHASE_SCRIPT:          _controlScript();          break;
		case _PHASE_INPUT_WAIT:      _controlInputWait();      break;
		case _PHASE_PULL_WAITING:            _controlPullWaiting();           break;
		case _PHASE_PULL_INPUT:           _controlPullInput();          break;
		case _PHASE_PULL_END:      _controlPullEnd();      break;
		case _PHASE_CLOSE_START_POPUP:      _controlCloseStartPopup();      break;
		}

		foreach(ExpeditionMeatIcon icon in _aMeatIcon)
		{
			icon.control();
		}
		if( _iconMons != null)
		{
			_iconMons.control();
		}
		if( _expeditionGauge != null)
		{
			_expeditionGauge.control();
		}
		if (_effectManager != null) _effectManager.control();
		if( _expeditionStartWindow != null)
		{
			_expeditionStartWindow.control();
		}
		
		
		string label = _mcAction.currentLabel;
		if( _label != label)
		{
			switch( label) {
			case "land":
				break;
			case "dash":
				AsSoundManager.getInstance().playSe( 120);
				break;
			case "next":
				break;
			case "charge":
					break;
			}
			_label = label;
		}
		int frame = _mcAction.currentFrame;
		// Frames 4 and 34 are absolute frames of the action clip. Each sound plays on entering
		// that frame, and plays again if the clip comes back to it.
		if( _frame != frame)
		{
			if( frame == 4)
			{
				AsSoundManager.getInstance().playSe( 121);
			}
			if( frame == 34)
			{
				AsSoundManager.getInstance().playSe( 123);
			}
			_frame = frame;
		}
	}


	//!< マウスが押された時に呼ばれる
	protected bool _cbMouseDown( CEvent cevent) {
		// Every new press restarts the pull at zero power.
		_touchStart = InputManager.getInstance().getPoint();
		_bTouch = true;
		_pow = 0.0f;
		return false;		
	}

	//!< マウスが離された時に呼ばれる
	protected bool _cbMouseUp( CEvent cevent) {
		_bTouch = false;
		return false;
	}

	/// <summary>
	/// Only leftward drags count, and 250 units left gives full power. For example, moving from x
	/// 400 to x 275 gives -(-125)/250 = 0.5. A rightward position returns early and leaves _pow
	/// unchanged.
	/// </summary>
	protected bool _cbMouseMove( CEvent cevent) {
		if( !_bTouch)
		{
			return false;
		}
		AsPoint now = InputManager.getInstance().getPoint();
		AsPoint size = new AsPoint( now.x - _touchStart.x, now.y - _touchStart.y);
		if( size.x > 0) {
			return false;
		}
		
		_pow = -size.x / 250.0f;
		if( _pow > 1.0f) {
			_pow = 1.0f;
		}
		return false;
	}



	void _phaseWait() {
	}
	/// <summary>
	/// When the main field is staying and the clip shows "stop", plays "in". Once the timeline
	/// reaches "stay1", moves on to the script phase.
	/// </summary>
	void _controlWait() {
		if( _expeditionMainField.m_bStay && _label == _LABEL_STOP)
		{
			ZnUtils.playLabel( _mcAction, _LABEL_IN);
		}
		if( _label == _LABEL_STAY_FIRST) {
			_setPhase( _PHASE_SCRIPT);
		}

	}
	void _phaseScript() {
		
		// If checkStart reports that a script started, the phase waits for _cbEndEventScript.
		// Otherwise it goes straight to input wait.
		if( EventScriptManager.getInstance().checkStart( new ZnCallback.IntCallback( _cbEndEventScript), 1902, (uint eventId, ArrayList aArg) => {
			return true;
		},null)  == true)
		{
			return;
		}
		_setPhase( _PHASE_INPUT_WAIT);
	}
	void _controlScript() {
	}
	void _cbEndEventScript( int value) {
			_setPhase( _PHASE_INPUT_WAIT);		
	}

	/// <summary>
	/// Opens the confirmation window, passing true for single scouting. This phase never leaves by
	/// itself; the owner reads m_bSend and then calls setPullMode() or close().
	/// </summary>
	void _phaseInputWait() {
		_expeditionStartWindow = new ExpeditionStartWindow( _selectInfo, _timesType == ExpeditionScoutTimesType.Single);
	}
	
	void _controlInputWait() {
		if( _expeditionStartWindow != null && _expeditionStartWindow.m_bEnd) {
			_bSend = _expeditionStartWindow.m_bSelect;
			_expeditionStartWindow.release();
			_expeditionStartWindow = null;
		}
	}

	void _phasePullWaiting() {
		DisplayObject[]	aParent = new DisplayObject[] {
			_mcAction.getChildByTree( "mainTramMc.meatMc.meatNull1"),
			_mcAction.getChildByTree( "mainTramMc.meatMc.meatNull2"),
			_mcAction.getChildByTree( "mainTramMc.meatMc.meatNull3"),
			_mcAction.getChildByTree( "mainTramMc.meatMc.meatNull4"),
			_mcAction.getChildByTree( "mainTramMc.meatMc.meatNull5"),
			_mcAction.getChildByTree( "mainTramMc.meatMc.meatNull6"),
			_mcAction.getChildByTree( "mainTramMc.meatMc.meatNull7"),
			_mcAction.getChildByTree( "mainTramMc.meatMc.meatNull8"),
			_mcAction.getChildByTree( "mainTramMc.meatMc.meatNull9"),
			_mcAction.getChildByTree( "mainTramMc.meatMc.meatNull10")
		};
		// Repeat gets ten meat icons and anything else gets one. Each icon gets its index as a
		// fall stagger, and the monster gets i + 10. Single scouting ends with i = 1, giving
		// setFall(11); repeat gives setFall(20).
		int count = _timesType == ExpeditionScoutTimesType.Repeat ? 10 : 1;
		int i = 0;
		for( i = 0; i < aParent.Length && i < count; i++)
		{
			MovieClip	mc = aParent[ i] as MovieClip;
			ExpeditionMeatIcon icon = new ExpeditionMeatIcon( mc, _selectInfo);
			icon.setFall( i);
			_aMeatIcon.Add( icon);
		}
		_iconMons = new ExpeditionMonsterIcon( _mcAction.getChildByTree( "mainTramMc.slimeNull") as DisplayObjectContainer, false);
		_iconMons.setFall(i + 10);
	}
	/// <summary>
	/// Moves to pull input only when every meat icon and the monster icon report m_bFallEnd.
	/// </summary>
	void _controlPullWaiting() {
		bool	bAllEnd = true;
		foreach( ExpeditionMeatIcon icon in _aMeatIcon)
		{
			if( !icon.m_bFallEnd) {
				bAllEnd = false;
			}
		}
		if( !_iconMons.m_bFallEnd) {
			bAllEnd = false;
		}
		if( bAllEnd)
		{
			_setPhase( _PHASE_PULL_INPUT);
		}
	}

	/// <summary>
	/// If a label is missing from currentLabels, its frame field stays 0.
	/// </summary>
	void _phasePullInput() {
		_expeditionGauge.setIn();
		setSignboardIn();
		InputManager.getInstance().enableMouseCallback( this, true);
		foreach( FrameLabel label in _mcAction.currentLabels)
		{
			if( label.name == _LABEL_PULL) {
				_framePull = label.frame;
			}
			if( label.name == _LABEL_PULL_END) {
				_framePullEnd = label.frame;
			}
		}
	}
	/// <summary>
	/// While released below full power, _pow decays by 0.2 per frame down to 0. Releasing at full
	/// power ends the pull. While held, _pow follows the drag.
	/// </summary>
	void _controlPullInput() {
		bool	bEnd = false;
		if( !_bTouch) {
			if( _pow >= 1.0f) {
				bEnd = true;
			}
			else {
				_pow -= 0.2f;
				if( _pow < 0.0f) {
					_pow = 0.0f;
				}
			}
		}
		{
			string	label = _mcSignboard.currentLabel;
			// At full power the board swings to "next" once, with a sound. Dropping below full
			// while it shows "next" or "stay_next" sends it back with "return".
			if( _pow >= 1.0) {
				if( label == _LABEL_SIGNBOARD_IN || label == _LABEL_SIGNBOARD_STAY
				  || label == _LABEL_SIGNBOARD_RETURN || label == _LABEL_SIGNBOARD_RETURN_NEXT) {
					setSignboardNext();
					AsSoundManager.getInstance().playSe(122);
				}
			}
			else if( label == _LABEL_SIGNBOARD_NEXT || label == _LABEL_SIGNBOARD_STAY_NEXT) {
				setSignboardReturn();
			}
		}
	
		_expeditionGauge.updatePow( _pow);
		_expeditionGauge.setInputMode( _bTouch);
		// For example, with "pull" at 100, "pullEnd" at 130 and _pow 0.7, the frame is 100 +
		// (int)21.0 = 121. The cast truncates toward the start.
		int	frame = _framePull + (int)( ( _framePullEnd - _framePull) * _pow);
		ZnUtils.StopLabel( _mcAction, frame);
		
		if( bEnd) {
			_setPhase( _PHASE_PULL_END);
		}
	}
	
	/// <summary>
	/// Plays the launch sound and animations. _controlPullEnd then waits for the action clip's
	/// labels.
	/// </summary>
	void _phasePullEnd() {
		AsSoundManager.getInstance().playSe(122);
		_expeditionGauge.setOut();
		setSignboardLaunch();
		ZnUtils.playLabel( _mcAction, _LABEL_PULL_END);
	}
	void _controlPullEnd() {
		// On "next", once the fade is idle, switches the field to the next UI and starts the fade.
		// On "stay_next", once the fade shows, the sequence ends.
		if( _label == _LABEL_NEXT && _fade.IsStop()) {
			_expeditionMainField.setNextUI();
			_fade.FadeOut(1);
		}
		if( _label == _LABEL_STAY_NEXT && _fade.IsFadeShow()) {
			_setPhase( _PHASE_END);
		}
	}

	void _phaseCloseStartPopup() {
		_expeditionStartWindow.close();
	}
	/// <summary>
	/// Releases the window only after its close animation reports m_bEnd, then ends.
	/// </summary>
	void _controlCloseStartPopup() {
		if( _expeditionStartWindow.m_bEnd) {
			_expeditionStartWindow.release();
			_expeditionStartWindow = null;
			_setPhase( _PHASE_END);
		}
	
	}

	/// <summary>
	/// With a start window open, ends only after that window has closed; otherwise ends at once.
	/// </summary>
	public void close() {
		if( _expeditionStartWindow != null)
		{
			_setPhase( _PHASE_CLOSE_START_POPUP);
		} else {
			_setPhase( _PHASE_END);
		}
	}

	public void setPullMode() {
		_setPhase( _PHASE_PULL_WAITING);
	}
	
	public void setSignboardStop()
	{
		ZnUtils.playLabel( _mcSignboard, _LABEL_STOP);
	}
	public void setSignboardIn()
	{
		ZnUtils.playLabel( _mcSignboard, _LABEL_IN);
	}
	public void setSignboardStay()
	{
		ZnUtils.playLabel( _mcSignboard, _LABEL_SIGNBOARD_STAY);
	}
	public void setSignboardNext()
	{
		ZnUtils.playLabel( _mcSignboard, _LABEL_NEXT);
	}
	public void setSignboardStayNext()
	{
		ZnUtils.playLabel( _mcSignboard, _LABEL_STAY_NEXT);
	}
	public void setSignboardReturn()
	{
		ZnUtils.playLabel( _mcSignboard, _LABEL_SIGNBOARD_RETURN);
	}
	public void setSignboardReturnNext()
	{
		ZnUtils.playLabel( _mcSignboard, _LABEL_SIGNBOARD_RETURN_NEXT);
	}
	public void setSignboardLaunch()
	{
		ZnUtils.playLabel( _mcSignboard, "launch");
	}
	public void setSignboardStayLaunch()
	{
		ZnUtils.playLabel( _mcSignboard, "stay_launch");
	}
	public void setSignboardOut()
	{
		ZnUtils.playLabel( _mcSignboard, "out");
	}
	public void setSignboardEnd()
	{
		ZnUtils.playLabel( _mcSignboard, "end");
	}
	
}
