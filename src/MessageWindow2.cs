/*
 * Runs a paged text window step by step. startMessage builds the window clip if it is closed,
 * picks the name or background variant, and stores the page list; control() then runs the current
 * step's handler each frame and advances the TextControl. Steps go from open (waiting for the
 * "stay" label) to work (text advancing), then page (a click shows the next entry), stay (a click
 * after the last page when key wait is on) or next, and finally wait, where the end callback
 * fires. Clicks arrive through one mouse callback that is registered on open and removed on close
 * or release.
 */
using pumpkin.display;
using System;
using System.Collections;
using pumpkin.text;
using pumpkin.events;
using pumpkin.geom;


	/// <summary>
	/// メッセージウインドウ
	/// </summary>
public class MessageWindow2
{
	public delegate void CallbackFunc(MessageWindow2 wnd);

	/// <summary>
	/// _stepNo holds one of these values; _step runs the entry action once and control runs the
	/// matching per-frame action. NONE means closed, which isOpen and isClosed test.
	/// </summary>
	protected const int _STEP_NONE       = 0;
	protected const int _STEP_OPEN       = 1;
	protected const int _STEP_WORK       = 2;
	protected const int _STEP_PAGE       = 3;
	protected const int _STEP_STAY       = 4;
	protected const int _STEP_NEXT       = 5;
	protected const int _STEP_WAIT       = 6;
	protected const int _STEP_CLOSE      = 7;
	protected const int _STEP_CLOSE_FAST = 8;

	/// <summary>
	/// When true, a click while text is typing finishes the page at once; when false, clicks during
	/// typing do nothing.
	/// </summary>
	private bool _bMessageWait = false;

	protected int                          _stepNo;        //ステップ番号
	protected MovieClip                    _windowMc;      //ウインドウMC
	protected DisplayObjectContainer       _parent;        //親
	protected bool                         _bWindowSe;     //音を鳴らす
	protected AsPoint                      _pos;           //位置
	protected bool                         _bNoBack;       //背景なし
	protected ArrayList                    _aMsg;          //メッセージ
	protected int                          _msgIndex;      //メッセージインデックス
	protected CallbackFunc                 _cbOpen;        //オープンコールバック
	protected CallbackFunc                 _cbClose;       //閉じ終わった際のコールバック
	protected ZnCallback.DefaultCallback   _cbMessageEnd;  //メッセージ終了時コールバック
	protected TextControl                  _textControl;   //テキスト制御
	protected bool                         _bAddMouseCallback;
	protected int                          _voiceSeId;
	protected bool                         _bWaitKey;
	/// <summary>
	/// Set by the open step and cleared by both close steps; while it is set, a new message skips
	/// the open animation.
	/// </summary>
	protected bool                         _bOpen;
	protected bool                         _bName;
	/// <summary>
	/// Both flags are set by _decodeMessage for each page and read by the stay step to show the
	/// cursor and choose its label.
	/// </summary>
	protected bool                         _bCusorMark = false;
	protected bool                         _bNextMark  = false;
	protected int                          _align;
	/// <summary>
	/// Level used when the mouse callback is registered, so it must be set before the window opens.
	/// </summary>
	protected int                          _inputLevel;

	/// <summary>
	/// Set by clearMessage and reset whenever _changeWindow builds a new TextControl.
	/// </summary>
	protected bool _bClear;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MessageWindow2(DisplayObjectContainer parent)
	{
		_align      = 0;//デフォルトの位置指定
		_parent     = parent;
		_aMsg       = new ArrayList();
		_bClear     = false;
		_bMessageWait = false;
		_bWindowSe  = true;
		_inputLevel = 0;
	}

	public bool m_bMessageWait
	{
		get { return _bMessageWait; }
		set { _bMessageWait = value; }
	}

	/// <summary>
	/// リリース
	/// </summary>
	public void release()
	{
		// The callback is removed first, then the parent and callbacks are dropped and the clip
		// destroyed, so the window cannot be reopened afterwards.
		_delMouseCallback();

		_parent     = null;
		_cbClose    = null;
		_cbOpen     = null;
		_bName      = true;
		
		_releaseWnd();
	}

	/// <summary>
	/// オープン中かどうか
	/// </summary>
	public bool isOpen()
	{
		return _stepNo != _STEP_NONE;
	}

	/// <summary>
	/// クローズ中かどうか
	/// </summary>
	public bool isClosed()
	{
		return _stepNo == _STEP_NONE;
	}

	/// <summary>
	/// メッセージの終了の終了待か？
	/// </summary>
	public bool isMessageEnd()
	{
		// True only in the wait step, that is after the last page and any key wait.
		return _stepNo == _STEP_WAIT;
	}

	/// <summary>
	/// 音を鳴らす制御
	/// </summary>
	public UnityEngine.Object m_bWindowSe
	{
		set {
			_bWindowSe = (bool)value;
		}
	}

	
	public void dispKeyMark(bool bDisp)
	{
		if (bDisp)
		{
			// Requires the window clip to exist; both branches read it directly.
			_windowMc.getChildByTree("windowMc.cursorMc").visible = true;
			ZnUtils.StopLabel(_windowMc.getChildByTree("windowMc.cursorMc"), "close");
		}
		else
		{
			_windowMc.getChildByTree("windowMc.cursorMc").visible = false;
		}
	}

	/// <summary>
	/// 入力レベル
	/// </summary>
	public int m_inputLevel
	{
		set { _inputLevel = value; }
	}

	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="pos">ウインドウ位置</param>
	/// <param name="bNoBack">背景なし</param>
	/// <param name="name">ネーム名</param>
	/// <param name="aMsg">メッセージ配列</param>
	/// <param name="se">音声</param>
	/// <param name="bWaitKey">キー入力を待つかどうか</param>
	/// <param name="cbMessageEnd">メッセージ完了通知</param>
	/// <param name="cbOpen">オープン完了通知</param>
	public void startMessage(AsPoint pos, bool bNoBack, string name, ArrayList aMsg, int se, bool bWaitKey, ZnCallback.DefaultCallback cbMessageEnd = null, CallbackFunc cbOpen = null)
	{
		// The point is cloned, so later changes to the caller's point do not move the window; null
		// keeps the clip's own position.
		_pos           = pos != null ? pos.clone() : null;
		_bNoBack       = bNoBack;
		_cbOpen        = cbOpen;
		_cbMessageEnd  = cbMessageEnd;
		_voiceSeId     = se;
		_bWaitKey      = bWaitKey;
		
		_setMessage(name, aMsg);
	}

	/// <summary>
	/// ウインドウを閉じる
	/// </summary>
	public void close(CallbackFunc cbClose = null)
	{
		// Always takes the fast path: the clip jumps to "end" and is removed in this same call,
		// with the callback run before close returns.
		_cbClose = cbClose;

		_step(_STEP_CLOSE_FAST);
	}

	/// <summary>
	/// 横幅ピッタリ文字列
	/// </summary>
	public void setAlign(int align)
	{
		_align = align;
	}

	public void clearMessage()
	{
		if (_textControl != null)
		{
			// _changeWindow resets _bClear, so the flag has to be set after it.
			_changeWindow(string.Empty);
			_textControl.setText(string.Empty);
			_bClear = true;
		}
	}

	/// <summary>
	/// 制御
	/// </summary>
	public bool control()
	{
		switch (_stepNo)
		{
		case _STEP_OPEN:       _controlOpen();       break;
		case _STEP_WORK:       _controlWork();       break;
		case _STEP_PAGE:       _controlPage();       break;
		case _STEP_STAY:       _controlStay();       break;
		case _STEP_NEXT:       _controlNext();       break;
		case _STEP_WAIT:       _controlWait();       break;
		case _STEP_CLOSE:      _controlClose();      break;
		case _STEP_CLOSE_FAST: _controlCloseFast(); break;
		}

		if (_textControl != null)
		{
			_textControl.control();
		}
		// Always returns true.
		return true;
	}


	///////////////////////////////////////////////////////////////////////////////
	// 実処理
	///////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// メッセージ設定
	/// </summary>
	protected void _setMessage(string name, ArrayList aMsg)
	{
		// A window is built only when closed; if the old one is still open, the text restarts at
		// once in the work step instead of replaying the open animation.
		if (!isOpen())
		{
			_createWindow();
		}

		_changeWindow(name);

		_aMsg     = aMsg;
		_msgIndex = 0;

		if (_bOpen)
		{
			_startMessage();
			_step(_STEP_WORK);
		}
		else
		{
			_step(_STEP_OPEN);
		}
	}

	/// <summary>
	/// ウインドウ作成
	/// </summary>
	protected void _createWindow()
	{
		// Any previous clip is released first, so only one window clip exists at a time.
		_releaseWnd();
		_windowMc = (MovieClip)ResourceManager.getInstance().createResource("MessageWndMc", "UserInterface/UI_MessageWindow.swf");
		_windowMc.getChildByTree("windowMc.cursorMc").visible = false;
		_bName = true;
		_textControl = new TextControl(_windowMc.getChildByTree("windowMc.textMc.textDt"), true, 3, null);
	}

	/// <summary>
	/// ウインドウ変更
	/// </summary>
	protected void _changeWindow(string name)
	{
		bool       bName;

		// The inner clip's current label is saved before the outer variant changes and restored
		// afterwards, so its open or stay state survives the switch.
		string nowLabel = (this._windowMc.getChildByName("windowMc") as MovieClip).currentLabel;

		//背景あり/なし/NAME有り/NAME無し
		if (_bNoBack)
		{
			ZnUtils.StopLabel(_windowMc,                            "noback");
			ZnUtils.StopLabel(_windowMc.getChildByName("windowMc"), nowLabel);
			bName = false;
		}
		else if (name == null || name == string.Empty)
		{
			ZnUtils.StopLabel(_windowMc,                            "noname");
			ZnUtils.StopLabel(_windowMc.getChildByName("windowMc"), nowLabel);
			bName = false;
		}
		else
		{
			ZnUtils.StopLabel(_windowMc,                            "name");
			ZnUtils.StopLabel(_windowMc.getChildByName("windowMc"), nowLabel);
			TextControl.setText(_windowMc.getChildByTree("windowMc.nameMc.textDt"), name, false, true);
			bName = true;
		}
		// The old TextControl is replaced by one bound to the text field found after the label
		// change; the first one comes from _createWindow.
		if (_textControl != null)
		{
			_textControl.release();
			_textControl = new TextControl(_windowMc.getChildByTree("windowMc.textMc.textDt"), true, 3, null);
			_bClear = false;
			_bName = bName;
		}

		// key再生はスキップ
		_windowMc.getChildByTree("windowMc.cursorMc").visible = false;
	}

	/// <summary>
	/// ウインドウリリース
	/// </summary>
	protected void _releaseWnd()
	{
		if (_windowMc != null)
		{
			// _createWindow always sets both fields, so a live clip implies a live TextControl.
			_textControl.release();
			_textControl = null;

			if (_windowMc.parent != null)
			{
				_windowMc.parent.removeChild(_windowMc);
			}
			_windowMc = null;
		}
	}

	/// <summary>
	/// マウスコールバック登録
	/// </summary>
	protected void _addMouseCallback()
	{
		// The flag prevents a second registration; the window itself is the key, which is what
		// deletion uses.
		if (!_bAddMouseCallback)
		{
			_bAddMouseCallback = true;
			InputManager.getInstance().addMouseCallback(this, _inputLevel, null, _cbMouseClick);
		}
	}
	
	/// <summary>
	/// マウスコールバック削除
	/// </summary>
	protected void _delMouseCallback()
	{
		if (_bAddMouseCallback)
		{
			_bAddMouseCallback = false;
			InputManager.getInstance().delMouseCallback(this);
		}
	}

	/// <summary>
	/// マウスコールバック
	/// </summary>
	protected bool _cbMouseClick(CEvent cevent)
	{
		bool bGo = true;

		switch  (_stepNo)
		{
		// All three click handlers return false, so clicks in work, page or stay return true;
		// clicks in any other step return false.
		case _STEP_WORK: bGo = _procMouseClickWork(cevent); break;
		case _STEP_PAGE: bGo = _procMouseClickPage(cevent); break;
		case _STEP_STAY: bGo = _procMouseClickStay(cevent); break;
		}
		return !bGo;
	}

	/// <summary>
	/// ステップ開始
	/// </summary>
	protected void _step(int sStep)
	{
		// The step is stored before its entry action runs, so an entry action that calls _step
		// again (the fast close setting NONE) leaves the later step in place.
		_stepNo = sStep;

		switch  (_stepNo)
		{
		case _STEP_OPEN:       _stepOpen();       break;
		case _STEP_WORK:       _stepWork();       break; 
		case _STEP_PAGE:       _stepPage();       break; 
		case _STEP_STAY:       _stepStay();       break; 
		case _STEP_NEXT:       _stepNext();       break; 
		case _STEP_WAIT:       _stepWait();       break; 
		case _STEP_CLOSE:      _stepClose();      break; 
		case _STEP_CLOSE_FAST: _stepCloseFast(); break; 
		}
	}

	/// <summary>
	/// ウインドウオープンステップ
	/// </summary>
	protected void _stepOpen()
	{
		_parent.addChild(_windowMc);
		if (_pos != null)
		{
			_windowMc.x = _pos.x;
			_windowMc.y = _pos.y;
		}
		_addMouseCallback();
		// The first page starts typing while the "in" animation plays, before the work step
		// begins.
		_startMessage();
		_bOpen = true;
		ZnUtils.playLabel(_windowMc.getChildByName("windowMc"), "in");
		if (!_bNoBack && _bWindowSe)
		{
			AsSoundManager.getInstance().playSe(42, 1f, 2, 0);
		}
	}

	/// <summary>
	/// ウインドウオープンステップ
	/// </summary>
	protected void _controlOpen()
	{
		// Waits for the inner clip to reach "stay"; the callback is cleared before it runs, so it
		// fires only once, even if it starts another message.
		if ((this._windowMc.getChildByName("windowMc") as MovieClip).currentLabel == "stay")
		{
			_step(_STEP_WORK);
			if (_cbOpen != null)
			{
				var func = _cbOpen;
				_cbOpen = null;
				func(this);
			}
		}
	}

	/// <summary>
	/// メッセージ作業ステップ
	/// </summary>
	protected void _stepWork()
	{
	}

	/// <summary>
	/// メッセージ作業
	/// </summary>
	protected void _controlWork()
	{
		// Once nextMessage returns false the page is finished and _endMessage chooses the next
		// step.
		if (!_textControl.nextMessage())
		{
			_endMessage();
		}
	}

	/// <summary>
	/// メッセージ作業のマウスクリック
	/// </summary>
	protected bool _procMouseClickWork(CEvent cevent)
	{
		if (this._bMessageWait)
		{
			// Advances the text and its control until it is finished or starts scrolling; the page
			// ends here only when no scroll is in progress.
			while (_textControl.nextMessage() && !_textControl.isScroll())
			{
				_textControl.control();
			}
			if (!_textControl.isScroll())
			{
				_endMessage();
			}
		}
		return false;
	}

	/// <summary>
	/// メッセージ終了処理
	/// </summary>
	protected void _endMessage()
	{
		AsSoundManager.getInstance().stopTalkSe();

		// Pre-increment: with 3 pages, index 0 becomes 1, which is less than 3, so a page wait
		// follows; index 2 becomes 3, which is not less than 3, so stay or next follows.
		if (_aMsg.Count > ++_msgIndex)
		{
			_step(_STEP_PAGE);
		}
		else if (_bWaitKey)
		{
			_step(_STEP_STAY);
		}
		else
		{
			_step(_STEP_NEXT);
		}

		_textControl.adjustScroll();
	}

	/// <summary>
	/// ページ待ちステップ
	/// </summary>
	protected void _stepPage()
	{
		_windowMc.getChildByTree("windowMc.cursorMc").visible = true;
		ZnUtils.StopLabel(_windowMc.getChildByTree("windowMc.cursorMc"), "next");
	}

	/// <summary>
	/// ページ待ち
	/// </summary>
	protected void _controlPage()
	{
	}

	/// <summary>
	/// ページ待ちのマウスクリック
	/// </summary>
	protected bool _procMouseClickPage(CEvent cevent)
	{
		_windowMc.getChildByTree("windowMc.cursorMc").visible = false;
		// _msgIndex was already advanced by _endMessage, so this starts the following page.
		_startNextMessage();
		return false;
	}

	/// <summary>
	/// マウス入力待ちステップ
	/// </summary>
	protected void _stepStay()
	{
		// The cursor shows only when the page lacked <endNoneMark>, and uses "end" when the page
		// had <end>, otherwise "close".
		if (_bCusorMark)
		{
			_windowMc.getChildByTree("windowMc.cursorMc").visible = true;
			ZnUtils.StopLabel(_windowMc.getChildByTree("windowMc.cursorMc"), _bNextMark ? "end" : "close");
		}
	}

	/// <summary>
	/// マウス入力待ち
	/// </summary>
	protected void _controlStay()
	{
	}

	/// <summary>
	/// マウス入力待ちのマウスクリック
	/// </summary>
	protected bool _procMouseClickStay(CEvent cevent)
	{
		AsSoundManager.getInstance().playSe(17, 1f, 2, 0);
		_windowMc.getChildByTree("windowMc.cursorMc").visible = false;
		_step(_STEP_NEXT);
		return false;
	}

	/// <summary>
	/// メッセージ終了待ちステップ
	/// </summary>
	protected void _stepNext()
	{
	}

	/// <summary>
	/// メッセージ終了待ち
	/// </summary>
	protected void _controlNext()
	{
		// Holds the end until any scrolling has finished.
		if (!_textControl.isScroll())
		{
			_step(_STEP_WAIT);
		}
	}


	/// <summary>
	/// メッセージ終了ステップ
	/// </summary>
	protected void _stepWait()
	{
		// Fires the end callback once, on entry; the window stays up until close is called.
		if (_cbMessageEnd != null)
		{
			_cbMessageEnd();
		}
	}

	/// <summary>
	/// メッセージ終了
	/// </summary>
	protected void _controlWait()
	{
	}

	/// <summary>
	/// メッセージの解析
	/// </summary>
	protected string _decodeMessage(string orgText)
	{
	    RegexPack regex = new RegexPack("\n", "gi");
		string text = orgText;

		// マーク無し/有り
		int pos = orgText.IndexOf("<end>", 0, StringComparison.Ordinal);
		// The tags are detected here and stripped from the returned text.
		_bNextMark  = pos != -1;

		pos = orgText.IndexOf("<endNoneMark>", 0, StringComparison.Ordinal);
		_bCusorMark = (pos == -1);

		pos = orgText.IndexOf("<noKeyWait>", 0, StringComparison.Ordinal);
		// Only ever clears key wait, so a <noKeyWait> on any page also skips the key wait after
		// the last page of this message list.
		if (pos != -1)
		{
			_bWaitKey   = false;
		}

		text = text.Replace("<end>", string.Empty).Replace("<endNoneMark>", string.Empty).Replace("<noKeyWait>", string.Empty);
		return text;
	}

	/// <summary>
	/// メッセージ開始
	/// </summary>
	protected void _startMessage()
	{
		// Alignment is applied only when a message list starts; later pages keep the same setting.
		_textControl.m_bAlignLineMode = _align != 0;
		_textControl.m_align          = _align;

		_textControl.startMessage(_decodeMessage((string)_aMsg[_msgIndex]));
	}

	/// <summary>
	/// メッセージ次ページ開始
	/// </summary>
	protected void _startNextMessage()
	{
		_textControl.startMessage(_decodeMessage((string)_aMsg[_msgIndex]));
		AsSoundManager.getInstance().playSe(17, 1f, 2, 0);
		_step(_STEP_WORK);
	}

	/// <summary>
	/// ウインドウクロージングステップ
	/// </summary>
	protected void _stepClose()
	{
		_delMouseCallback();
		_bOpen = false;
		// Plays the "out" animation; _controlClose removes the clip once the inner label reaches
		// "end".
		ZnUtils.playLabel(_windowMc.getChildByName("windowMc"), "out");
	}

	/// <summary>
	/// ウインドウクロージング
	/// </summary>
	protected void _controlClose()
	{
		if ((this._windowMc.getChildByName("windowMc") as MovieClip).currentLabel == "end")
		{
			if (_windowMc.parent != null)
			{
				_windowMc.parent.removeChild(_windowMc);
			}
			_step(_STEP_NONE);
			if (_cbClose != null)
			{
				// The callback is cleared before it runs, so it fires once even if it reopens the
				// window.
				var func = _cbClose;
				_cbClose = null;
				func(this);
			}
		}
	}

	/// <summary>
	/// フルで隠すステップ
	/// </summary>
	protected void _stepCloseFast()
	{
		_delMouseCallback();
		_bOpen = false;
		ZnUtils.StopLabel(_windowMc.getChildByName("windowMc"), "end");
		if (_windowMc.parent != null)
		{
			_windowMc.parent.removeChild(_windowMc);
		}
		_step(_STEP_NONE);
		if (_cbClose != null)
		{
			var func = _cbClose;
			_cbClose = null;
			func(this);
		}
	}

	/// <summary>
	/// フルで隠すステップ
	/// </summary>
	protected void _controlCloseFast()
	{
	}
}
