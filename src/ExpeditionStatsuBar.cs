/*
 * Shows the top status bar. It plays the in-animation, sets the title, registers the title bar
 * with ProcessMain, shows the gem counts, and binds the back button to the Android back key too.
 * control() refreshes the gem display and clears m_bReturn. A back click is therefore visible only
 * until the next control() call, so the owner must read the flag before calling it.
 */
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;

public class ExpeditionStatsuBar {

	#region member variables
	
	private bool	_bEnd;

	private MovieClip	_mc;

	public StatusGemDetail _statusGemDetail;
	
	private InStayOutClip _isoMain;
	private ButtonBase	_btnReturn;

	private bool	_bReturn;
	
	private bool	_bTutorial;

	private AndroidBackKey _backkey;

	#endregion
	
	public ExpeditionStatsuBar( DisplayObjectContainer parent, Gem gemDetail) {

		_mc = ResourceManager.getInstance().createResource( "topBarMc", "Expedition/UI_Expedition.swf");
		parent.addChild( _mc);

		_isoMain = new InStayOutClip( _mc);
		_isoMain.startIn( null, false);
		
		TextControl.setIdText( _mc.getChildByTree( "titleBarMc.titleMc.textDt") as TextField, 1440);
		_btnReturn = new ButtonBase( _mc.getChildByTree( "titleBarMc.backBtn"), _cbReturnClick);
		ButtonManager.getInstance().addButton( _btnReturn);

		TextControl.setIdText(_mc.getChildByTree("titleBarMc.backBtn.textMc.textDt") as TextField, 3);
		ProcessMain.getInstance().openStatusBar( _mc.getChildByName( "titleBarMc") as MovieClip);
		// Gem

		_statusGemDetail = new StatusGemDetail( _mc.getChildByTree("titleBarMc.jemLayNull"), gemDetail.m_pay, gemDetail.m_free);

		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_btnReturn);
	}

	public bool	m_bEnd { get { return _bEnd; } }
	public bool	m_bReturn { get { return _bReturn; } }

	/// <summary>
	/// During a tutorial the back button is disabled, and enable() does nothing until this is set
	/// back to false.
	/// </summary>
	public bool m_bTutorial { set {
			_bTutorial = value;
			_btnReturn.enable( !_bTutorial);
		} }

	public AsPoint getReturnButtonCenterPos()
	{
		// Converts the button's local origin to global coordinates, then adds half its width and
		// height to reach its center.
		AsPoint global = new AsPoint( _btnReturn.getMc().localToGlobal( default(UnityEngine.Vector2)) );
		global.x += _btnReturn.getMc().width / 2;
		global.y += _btnReturn.getMc().height / 2;
		return global;
	}

	public void release() {
		if (_backkey != null)
			_backkey.release ();
		_backkey = null;
		ProcessMain.getInstance().closeStatusBar();
		if( _btnReturn != null) {
			ButtonManager.getInstance().delButton( _btnReturn ,true);
		}
		_btnReturn = null;

		if( _isoMain != null) {
			_isoMain.release();
		}
		_isoMain = null;
		_statusGemDetail.release ();
		_statusGemDetail	= null;
		

		if( _mc != null)
		{
			if( _mc.parent != null)
			{
				_mc.parent.removeChild( _mc);
			}
		}
		_mc = null;
		
		
	}

	public void control()
	{
		_statusGemDetail.update ();
		_bReturn = false;
	}
	
	private void _cbReturnClick(ButtonBase btn, AsPoint pos) {
		_bReturn = true;
	}

	public void enable( bool sw) {
		if( !_bTutorial) {
			_btnReturn.enable( sw);
		}
	}

	/// <summary>
	/// Sets m_bEnd at once. No out-animation is started here.
	/// </summary>
	public void close() {
		enable( false);
		_bEnd = true;
	}

	private void _cbClose( InStayOutClip wnd) {
		_bEnd = true;
	}
}
