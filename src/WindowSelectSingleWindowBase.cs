using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// 1 枚の選択ウィンドウの基底
/// Written from its subclasses (the sort, strategy and title windows) and their owners:
/// construct builds it (hidden), open shows it; choosing an entry runs its callback and closes the window
/// with m_bSelected, the close button closes it without. The owner polls m_bClose and then
/// releases it. _changeSymbolName, set before construct, picks another window symbol.
/// </summary>
public class WindowSelectSingleWindowBase {
	protected DisplayObjectContainer _parent;
	protected MovieClip _mc;
	protected string _changeSymbolName;
	protected bool _bClose;
	protected bool _bSelected;

	protected List<WindowSelectDisplay> _aDisplay = new List<WindowSelectDisplay>();

	public bool m_bClose { get { return _bClose; } }
	public bool m_bSelected { get { return _bSelected; } }

	public void construct(DisplayObjectContainer parent, string title, ArrayList aText, List<WindowSelectButtonBase> aEntry) {
		_parent = parent;
		_mc = _openDisplay(title, aText, aEntry).m_mc;
		_mc.visible = false;
	}

	public void open() {
		_aDisplay[0].show();
	}

	public virtual void release() {
		foreach (WindowSelectDisplay wnd in _aDisplay) wnd.release();
		_aDisplay.Clear();
		_mc = null;
		_parent = null;
	}

	protected WindowSelectDisplay _openDisplay(string title, ArrayList aText, List<WindowSelectButtonBase> aEntry) {
		string symbolName = _changeSymbolName != null ? _changeSymbolName : "SelectWinMc";
		WindowSelectDisplay wnd = new WindowSelectDisplay(_parent, symbolName, title, aText, aEntry, _cbSelectEntry, _cbClose);
		_aDisplay.Add(wnd);
		return wnd;
	}

	protected virtual void _cbSelectEntry(WindowSelectButtonBase entry) {
		if (_bClose) return;
		WindowSelectChildWindow child = entry.select();
		if (child != null) {
			_openDisplay(entry.m_label, new ArrayList(), child.m_aButton).show();
		} else {
			_bSelected = true;
			_bClose = true;
		}
	}

	protected virtual void _cbClose(WindowSelectDisplay wnd) {
		// 子ウィンドウなら一つ前に戻る
		if (_aDisplay.Count > 1 && _aDisplay[_aDisplay.Count - 1] == wnd) {
			_aDisplay.Remove(wnd);
			wnd.release();
			return;
		}
		_bClose = true;
	}
}
