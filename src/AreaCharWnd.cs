using System.Collections;
using pumpkin.display;

/// <summary>
/// Stands in for the missing character message window of the area map: pages of text by a
/// character (CharaWnd) at the bottom right; the button type gives none (a click ends it), yes or
/// no, or a close button. When the pages end the window closes, and then the click callback runs.
/// </summary>
public class AreaCharWnd
{
	private const int _SE_OPEN = 2;

	private CharaWnd _wnd;
	private ZnCallback.DefaultCallback _cbClick;
	private bool _bSe = true;
	private bool _bClosed = true;

	public AreaCharWnd(DisplayObjectContainer parent)
	{
		_wnd = new CharaWnd(0, 0);
		_wnd.setParentAndPos(parent, new AsPoint(CharaWnd.LARGE_R_CENTER_W, 550f));
	}

	//! 窓を開く音を鳴らすか
	public void enableSe(bool bEnable)
	{
		_bSe = bEnable;
	}

	public void open(string message, int chrId, int windowType, int btnType, bool isZenkaku = false, ZnCallback.DefaultCallback cbClick = null)
	{
		openMessages(new ArrayList() { message }, chrId, windowType, btnType, isZenkaku, cbClick);
	}

	public void openMessages(ArrayList aMessage, int chrId, int windowType, int btnType, bool isZenkaku = false, ZnCallback.DefaultCallback cbClick = null)
	{
		_cbClick = cbClick;
		_bClosed = false;
		if (_bSe) AsSoundManager.getInstance().playSe(_SE_OPEN);
		ArrayList aMsg = new ArrayList();
		foreach (object msg in aMessage) {
			aMsg.Add(isZenkaku ? ZnUtils.str2zenkaku(AScomp.toString(msg)) : AScomp.toString(msg));
		}
		_wnd.changeCharacter(chrId);
		_wnd.changeWindow(windowType);
		_wnd.setMessage(aMsg, btnType, delegate(CharaWnd wnd) {
			_wnd.close(delegate(CharaWnd closed) {
				_bClosed = true;
				ZnCallback.DefaultCallback cb = _cbClick;
				_cbClick = null;
				if (cb != null) cb();
			});
		});
	}

	//! 閉じたあとで呼ぶ
	public void setClickCallback(ZnCallback.DefaultCallback cbClick)
	{
		_cbClick = cbClick;
	}

	public bool isClosed()
	{
		return _bClosed;
	}

	//! 選ばれたボタン (はい・閉じる:0 いいえ:1)
	public int getSelectId()
	{
		return _wnd.selectedBtnId;
	}

	public void control()
	{
		_wnd.control();
	}

	public void release()
	{
		_wnd.release();
	}
}
