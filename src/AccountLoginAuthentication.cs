/*
 * Runs a login window that collects a mail address and a password and hands them to its owner. The
 * owner calls control() each frame, and _setPhase moves the window through four phases. Init plays
 * "in" and waits for the "stay" label. Exec enables the buttons. Input hosts an AccountInput until
 * its callback saves the text and returns to Exec. Close plays "out", and at "end" the callback
 * gets the pressed Button plus whatever mail address and password are stored, either of which may
 * be null.
 */
using System;
using pumpkin.display;

/// <summary>
/// アカウント認証を行うログインウィンドウクラス
/// </summary>
public class AccountLoginAuthentication : WindowInStayOut {
	public enum Button {
		None,

		Login,		// ログインボタン
		Cancel,		// キャンセルボタン
	};
	private enum Phase {
		None,

		Init,
		Exec,
		Input,
		Close,
	};
	private enum Select {
		None,

		MailAddress,
		Password,
	};


	public const string m_accountUiSwfPath = "UserInterface/UI_AccountAuthentication.swf";



	/// <summary>
	/// True once the "out" animation started in Close has reached the "end" label, the same
	/// condition _controlClose waits for.
	/// </summary>
	public bool m_isClosed { get { return _loginMc.currentLabel == "end"; } }

	//--------------------------------------------------------------------------------
	//  メンバ変数
	//--------------------------------------------------------------------------------
	private string	m_inputMailAddress = null;
	private string	m_inputPassword = null;
	/// <summary>
	/// Stays None until login or cancel is pressed, and becomes the first argument of the close
	/// callback.
	/// </summary>
	private Button	m_selectedButton = Button.None;
	private Action<Button, string, string> m_onClosed = null;

	// ワーク
	private DisplayObjectContainer			_parent = null;
	private MovieClip						_loginMc = null;
	private ButtonBase						_cancelButton = null;
	private ButtonBase						_loginButton = null;
	private ButtonBase						_inputMailAddressButton = null;
	private ButtonBase						_inputPasswordButton = null;
	private AndroidBackKey					_backKey;
	private AccountInput					_input = null;
	/// <summary>
	/// Set by a field button just before entering Input. openInputWindow and saveInputText both
	/// branch on it, so it must not change while an AccountInput is open.
	/// </summary>
	private Select							_selectedInputField = Select.None;
	private Phase							_currentPhase = Phase.None;	// 現在之フェイズ

	//--------------------------------------------------------------------------------
	//  コンストラクタ
	//--------------------------------------------------------------------------------
	public AccountLoginAuthentication(DisplayObjectContainer parent, Action<Button, string, string> callback) : base() {
		_parent = parent;
		m_onClosed = callback;

		_loginMc = ResourceManager.getInstance().createResource("accountLoginWindowMc", m_accountUiSwfPath);
		_parent.addChild(_loginMc);

		TextControl.setIdText(_loginMc.getChildByTree("windowMc.titleTextMc.textDt"), 2688);
		TextControl.setIdText(_loginMc.getChildByTree("windowMc.mailAddressTextMc.textDt"), 2700);
		TextControl.setIdText(_loginMc.getChildByTree("windowMc.passwordTextMc.textDt"), 2702);

		// メールアドレス入力欄
		_inputMailAddressButton = new ButtonBase(_loginMc.getChildByTree("windowMc.inputMailAddressMc") as MovieClip, _onPressInputMailAddressButton, null, null, null);
		ButtonManager.getInstance().addButton(_inputMailAddressButton);
		// A single space is the initial field text. setInputText replaces it only for fields that
		// hold a value.
		TextControl.setText(_loginMc.getChildByTree("windowMc.inputMailAddressMc.textDt"), " ");

		// パスワード入力欄
		_inputPasswordButton = new ButtonBase(_loginMc.getChildByTree("windowMc.inputPasswordMc") as MovieClip, _onPressInputPasswordButton, null, null, null);
		ButtonManager.getInstance().addButton(_inputPasswordButton);
		TextControl.setText(_loginMc.getChildByTree("windowMc.inputPasswordMc.textDt"), " ");

		// キャンセルボタン
		_cancelButton = new ButtonBase(_loginMc.getChildByTree("windowMc.cancelButton") as MovieClip, _onPressCancelButton, null, null, null);
		ButtonManager.getInstance().addButton(_cancelButton);
		TextControl.setIdText(_loginMc.getChildByTree("windowMc.cancelButton.textMc.textDt"), 5);

		// ログインボタン
		_loginButton = new ButtonBase(_loginMc.getChildByTree("windowMc.loginButton") as MovieClip, _onPressLoginButton, null, null, null);
		ButtonManager.getInstance().addButton(_loginButton);
		TextControl.setIdText(_loginMc.getChildByTree("windowMc.loginButton.textMc.textDt"), 2689);

		// The Android back key is tied to the cancel button, so it goes through the same Cancel
		// close path.
		_backKey = new AndroidBackKey(this);
		_backKey.addBackKeyButton(_cancelButton);

		// Buttons start disabled so nothing can be pressed during the fade-in. _phaseExec enables
		// them once the "stay" label is reached.
		_buttonEnable(false);
		_setPhase(AccountLoginAuthentication.Phase.Init);
	}

	public override void release() {
		_parent = null;

		if (_loginMc != null) {
			if (_loginMc.parent != null) {
				_loginMc.parent.removeChild(_loginMc);
			}
			_loginMc = null;
		}

		if (_loginButton != null)			{ _loginButton.release();				ButtonManager.getInstance().delButton(_loginButton, true);				_loginButton = null;				}
		if (_cancelButton != null)			{ _cancelButton.release();				ButtonManager.getInstance().delButton(_cancelButton, true);				_cancelButton = null;				}
		if (_inputMailAddressButton != null){ _inputMailAddressButton.release();	ButtonManager.getInstance().delButton(_inputMailAddressButton, true);	_inputMailAddressButton = null;		}
		if (_inputPasswordButton != null)	{ _inputPasswordButton.release();		ButtonManager.getInstance().delButton(_inputPasswordButton, true);		_inputPasswordButton = null;		}
		if (_backKey != null)				{ _backKey.release();													}
		_backKey = null;
	}



	//--------------------------------------------------------------------------------
	//  フェイズ関連
	//--------------------------------------------------------------------------------
	private void _setPhase(Phase phase) {
		// Setting the current phase again is a no-op, so a phase entry method such as _phaseExec
		// runs only on a real change.
		if (_currentPhase == phase) { return; }		// 変わりなし

		_currentPhase = phase;
		switch (_currentPhase) {
		case Phase.Init:	_phaseInit();	break;
		case Phase.Exec:	_phaseExec();	break;
		case Phase.Input:	_phaseInput();	break;
		case Phase.Close:	_phaseClose();	break;

		default:	DebugUtil.assert(false, "定義されていないフェイズIDです。");	break;
		}
	}
	/// <summary>
	/// Called every frame by the owner. Each phase's control method only polls; transitions happen
	/// through _setPhase, from those polls or from button callbacks.
	/// </summary>
	public override void control() {
		switch (_currentPhase) {
		case Phase.Init:		_controlInit();		break;
		case Phase.Exec:		_controlExec();		break;
		case Phase.Input:		_controlInput();	break;
		case Phase.Close:		_controlClose();	break;

		default:	DebugUtil.assert(false, "定義されていないフェイズIDです。");	break;
		}
	}

	public void FadeIn() {
		ZnUtils.playLabel(_loginMc, "in");
	}
	public void FadeOut() {
		ZnUtils.playLabel(_loginMc, "out");
	}


	/// <summary>
	/// Only cancel and login are toggled. The two field buttons stay enabled in every phase, which
	/// is why their callbacks check for the Input phase themselves.
	/// </summary>
	private void _buttonEnable(bool val) {
		if (_cancelButton != null)	 { _cancelButton.enable(val); }
		if (_loginButton != null)	 { _loginButton.enable(val); }
	}

	//--------------------------------------------------------------------------------
	//  画面生成待ち
	//--------------------------------------------------------------------------------
	private void _phaseInit() {
		FadeIn();
	}

	private void _controlInit() {
		if (_loginMc.currentLabel == "stay") {
			_setPhase(Phase.Exec);
		}
	}

	//--------------------------------------------------------------------------------
	//  操作
	//--------------------------------------------------------------------------------
	private void _phaseExec() {
		_buttonEnable(true);
	}

	private void _controlExec() {}

	//--------------------------------------------------------------------------------
	//  入力
	//--------------------------------------------------------------------------------
	private void _phaseInput() {
		// Cancel and login stay disabled for as long as the AccountInput is open.
		_buttonEnable(false);

		openInputWindow();
	}

	/// <summary>
	/// Forwards the per-frame poll to the AccountInput, which reports back through _onEndInput.
	/// </summary>
	private void _controlInput() {
		_input.control();
	}

	/// <summary>
	/// Only a confirmed, non-empty entry overwrites the stored value; a cancel or an empty entry
	/// keeps the previous one. This keeps each stored field either null or non-empty. In every case
	/// the AccountInput is released, and Exec re-enables the buttons.
	/// </summary>
	private void _onEndInput(bool isDecided, string inputText) {
		if (isDecided && inputText.Length > 0) {
			saveInputText(inputText);
			setInputText();
		}

		_input.release();
		_input = null;

		_setPhase(Phase.Exec);
	}

	/// <summary>
	/// The mail address allows 256 characters; the password allows 20, with masked entry. No start
	/// text is passed, so the keyboard opens empty even when a value is already stored, and a
	/// confirmed entry replaces that value.
	/// </summary>
	private void openInputWindow() {
		string title = null;
		int inputMax = 0;
		bool isPassword = false;
		MessageManager messageManager = MessageManager.getInstance();

		switch (_selectedInputField) {
		case Select.MailAddress:
			title = messageManager.getMessage(2707);
			inputMax = 256;
			break;
		case Select.Password:
			title = messageManager.getMessage(2709);
			inputMax = 20;
			isPassword = true;
			break;
		default:
			break;
		}

		_input = new AccountInput(_parent, title, inputMax, _onEndInput, isPassword);
	}

	private void saveInputText(string inputText) {
		switch (_selectedInputField) {
		case Select.MailAddress:	m_inputMailAddress = inputText;	break;
		case Select.Password:		m_inputPassword = inputText;	break;
		default: break;
		}
	}

	/// <summary>
	/// Refreshes every field that has a value, not only the one just edited, while null fields keep
	/// their placeholder space. The password is written with the final flag set, the same argument
	/// position where AccountInput passes its password flag.
	/// </summary>
	private void setInputText() {
		if (m_inputMailAddress != null) {
			DisplayObject target = _loginMc.getChildByTree("windowMc.inputMailAddressMc.textDt");
			TextControl.setText(target, m_inputMailAddress);
		}
		if (m_inputPassword != null) {
			DisplayObject target = _loginMc.getChildByTree("windowMc.inputPasswordMc.textDt");
			TextControl.setText(target, m_inputPassword, false, true, null, true);
		}
	}

	private void _showInputError() {
		DisplayObject target = _loginMc.getChildByTree("windowMc.notesTextMc.textDt");
		TextControl.setIdText(target, 2720);
	}

	//--------------------------------------------------------------------------------
	//  ウィンドウを閉じる
	//--------------------------------------------------------------------------------
	private void _phaseClose() {
		FadeOut();
	}

	private void _controlClose() {
		// Nothing here changes the phase or clears the callback. Once the "end" label is reached,
		// the callback is therefore invoked again on every later control() call.
		if (_loginMc.currentLabel != "end") { return; }

		// 決定時の処理登録
		if (m_onClosed != null) {
			m_onClosed(m_selectedButton, m_inputMailAddress, m_inputPassword);
		}
	}

	//--------------------------------------------------------------------------------
	//  コールバック関数
	//--------------------------------------------------------------------------------
	private void _onPressInputMailAddressButton(ButtonBase btn, AsPoint pt) {
		// The guard exists because _buttonEnable leaves the field buttons enabled. Without it, a
		// press during Input would change _selectedInputField while an AccountInput is open, and
		// the text would be saved to the other field.
		if (_currentPhase == Phase.Input) { return; }
		_selectedInputField = Select.MailAddress;
		_setPhase(Phase.Input);
	}

	private void _onPressInputPasswordButton(ButtonBase btn, AsPoint pt) {
		if (_currentPhase == Phase.Input) { return; }
		_selectedInputField = Select.Password;
		_setPhase(Phase.Input);
	}

	/// <summary>
	/// Stores Cancel and closes whatever the fields contain. The callback still receives any values
	/// that were entered.
	/// </summary>
	private void _onPressCancelButton(ButtonBase btn, AsPoint pt) {
		m_selectedButton = Button.Cancel;
		_buttonEnable(false);
		_setPhase(Phase.Close);
	}

	private void _onPressLoginButton(ButtonBase btn, AsPoint pt) {
		// If either field is null or empty, the note text shows message 2720 and the window stays
		// in Exec. The window is already in Exec, so the _setPhase call changes nothing.
		if (_isFilledAllInputFields() == false) {
			_showInputError();
			_setPhase(Phase.Exec);
			return;
		}

		m_selectedButton = Button.Login;
		_buttonEnable(false);
		_setPhase(Phase.Close);
	}

	/// <summary>
	/// IsNullOrEmpty covers both a field never entered (null) and an empty string.
	/// </summary>
	private bool _isFilledAllInputFields() {
		if (string.IsNullOrEmpty(m_inputMailAddress)) { return false; }
		if (string.IsNullOrEmpty(m_inputPassword)) { return false; }
		return true;
	}
}
