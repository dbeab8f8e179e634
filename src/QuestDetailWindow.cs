using pumpkin.display;

/// <summary>
/// Stands in for the missing quest detail window of the event scripts (EQUESTDETAILTASK): it
/// shows a quest phase through EquestDetailDisp, plays the clear stamp for a completion report
/// (mode 1), and on its close button shows the second page set by setup2nd with the continued
/// stamp, or ends (isDone).
/// </summary>
public class QuestDetailWindow
{
	private const string _SWF = "Event/questDetailWindow.swf";

	private MovieClip _windowMc;
	private EquestDetailDisp _disp;
	private ButtonManager _buttonManager;
	private ButtonBase _closeButton;
	private Equest _2ndEquest;
	private EquestPhaseData _2ndPhase;
	private ZnCallback.DefaultCallback _cbEnd;
	private bool _bDone = false;

	public QuestDetailWindow(DisplayObjectContainer parent)
	{
		_windowMc = ResourceManager.getInstance().createResource("questDetailWindowMc", _SWF);
		_disp = new EquestDetailDisp(_windowMc.getChildByName("detailMc") as MovieClip, _windowMc.getChildByName("termsMc") as MovieClip);
		parent.addChild(_windowMc);
		_windowMc.visible = false;
	}

	//! 表示する (mode 1:完了報告)
	public void open(Equest equest, EquestPhaseData phaseData, int inputLevel, int mode, int page, int pageMax, ZnCallback.DefaultCallback cbEnd)
	{
		_cbEnd = cbEnd;
		_disp.setEquest(equest, phaseData);
		if (mode == 1) _disp.startClearAnim(null);
		_windowMc.visible = true;
		_buttonManager = new ButtonManager();
		_buttonManager.initialize(inputLevel);
		_buttonManager.enable(true);
		_closeButton = new ButtonBase(_windowMc.getChildByName("closeBtn") as MovieClip, _cbClose);
		_buttonManager.addButton(_closeButton);
	}

	//! 閉じるボタンの後に出すページ
	public void setup2nd(Equest equest, EquestPhaseData phaseData, int inputLevel, int mode)
	{
		_2ndEquest = equest;
		_2ndPhase = phaseData;
	}

	public void setClearVisible(bool bVisible)
	{
		_disp.setClearVisible(bVisible);
	}

	private void _cbClose(ButtonBase button, AsPoint pt)
	{
		if (_2ndEquest != null) {
			_disp.setEquest(_2ndEquest, _2ndPhase);
			_disp.startContinuedAnim(null);
			_2ndEquest = null;
			_2ndPhase = null;
			return;
		}
		_bDone = true;
		if (_cbEnd != null) _cbEnd();
	}

	//! ボタンは InputManager から動くので、毎フレームの処理は無い
	public void control()
	{
	}

	public bool isDone()
	{
		return _bDone;
	}

	public void release()
	{
		if (_buttonManager != null) _buttonManager.finalize();
		_buttonManager = null;
		_closeButton = null;
		if (_disp != null) _disp.release();
		_disp = null;
		if (_windowMc != null && _windowMc.parent != null) _windowMc.parent.removeChild(_windowMc);
		_windowMc = null;
	}
}
