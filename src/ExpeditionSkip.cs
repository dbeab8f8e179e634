/*
 * Shows a skip button overlay. The button starts disabled and becomes clickable only after the
 * in-animation calls _cbOpen. A click sets m_bSkip. close() disables the button and plays the
 * out-animation, and _cbClose sets m_bEnd when it finishes.
 */
using System;
using pumpkin.display;
using pumpkin.text;

public class ExpeditionSkip {
	private MovieClip	_mc;

	private InStayOutClip _isoMain;
	private ButtonBase _btnSkip;

	private bool	_bSkip;
	private bool	_bEnd;

	public ExpeditionSkip( DisplayObjectContainer parent) {
		_mc = ResourceManager.getInstance().createResource( "EffectSkipBtnMc", "Expedition/UI_Expedition.swf");
		parent.addChild( _mc);

		_btnSkip = new ButtonBase( _mc.getChildByName("skipBtn"), _cbBtnClick);
		_btnSkip.enable( false);
		ButtonManager.getInstance().addButton( _btnSkip);
		
		TextControl.setIdText((_mc.getChildByTree( "skipBtn.textMc.textDt") as TextField), 1476);

		_isoMain = new InStayOutClip( _mc);
		_isoMain.startIn(_cbOpen,false);
	}

	public bool m_bSkip { get { return _bSkip; } }
	public bool m_bEnd { get { return _bEnd; } }

	public void release() {
		if( Object.ReferenceEquals(_btnSkip, null) == false) {
			ButtonManager.getInstance().delButton( _btnSkip , true);
		}
		_btnSkip = null;

		if( _isoMain != null) _isoMain.release();
		_isoMain = null;
		
		if( Object.ReferenceEquals( _mc, null) == false)
		{
			if( _mc.parent != null)
			{
				_mc.parent.removeChild( _mc);
			}
		}
		_mc = null;
	}

	public void close() {
		_btnSkip.enable( false);
		_isoMain.startOut( _cbClose, false);
	}

	private void _cbOpen( InStayOutClip iso) {
		_btnSkip.enable(true);
	}
	private void _cbClose( InStayOutClip iso) {
		_bEnd = true;
	}
	/// <summary>
	/// Disabling here lets only the first click count; nothing resets _bSkip.
	/// </summary>
	private	void _cbBtnClick( ButtonBase btn, AsPoint pos) {
		_bSkip = true;
		_btnSkip.enable( false);
	}

}
