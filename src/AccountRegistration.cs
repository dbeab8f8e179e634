/*
 * Runs an account registration window where the user fills in a mail address, a password and a
 * confirmation. The input is checked locally, sent to the server, and a completion dialog is shown
 * before the window closes. The phases follow the login window's pattern, plus an InputConnection
 * phase that waits for the NetTaskSetAccount reply. Every button is kept in _aButton, so enabling,
 * disabling and release act on all five together. When the "out" animation reaches "end", the
 * callback gets (true, server mail address, server time value) after a successful registration, or
 * (false, null, 0) otherwise.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;

public class AccountRegistration : WindowInStayOut {
	/// <summary>
	/// Results of the client-side check. _validateInputted returns exactly one of them, in priority
	/// order.
	/// </summary>
	private enum Error {
		None,

		BlankField,
		PasswordNotMatch,
	};
	private enum Phase {
		None,

		Init,
		Exec,
		Input,
		InputConnection,
		Close,
	};
	private enum Select {
		None,

		MailAddress,
		Password,
		PasswordConfirm,
	};


	public const string m_accountUiSwfPath = "UserInterface/UI_AccountAuthentication.swf";



	//--------------------------------------------------------------------------------
	//  メンバ変数
	//--------------------------------------------------------------------------------
	private DisplayObjectContainer _parent = null;
	private MovieClip _registrationMc = null;
	/// <summary>
	/// Holds every button registered through addButton. _buttonEnable and release iterate this
	/// list, so a button not added here is neither toggled nor unregistered.
	/// </summary>
	private List<ButtonBase> _aButton = null;
	private ButtonBase _cancelButton = null;
	private ButtonBase _registrationButton = null;
	private ButtonBase _inputMailAddressButton = null;
	private ButtonBase _inputPasswordButton = null;
	private ButtonBase _inputPasswordConfirmButton = null;
	private AndroidBackKey _backKey;
	private AccountInput _input = null;
	private string _inputMailAddress = null;
	private string _inputPassword = null;
	private string _inputPasswordConfirm = null;
	private Select _selectedInputField = Select.None;
	private WindowYesNoWindow _registrationCompleteWindow = null;
	private Phase _currentPhase = Phase.None;
	private Action<bool, string, int> _onClosed = null;
	/// <summary>
	/// Set only when the server returns result 0. Together with _mailAddress and
	/// _registeredEpochTime, it forms the close callback's arguments.
	/// </summary>
	private bool _registeredCompletion = false;
	private string _mailAddress = null;
	/// <summary>
	/// Filled from the server's "mailAdded" value via AScomp.toInt. It stays 0 unless registration
	/// succeeded.
	/// </summary>
	private int _registeredEpochTime = 0;


	//--------------------------------------------------------------------------------
	//  コンストラクタ
	//--------------------------------------------------------------------------------
	public AccountRegistration(DisplayObjectContainer parent, Action<bool, string, int> callback) : base() {
		_parent = parent;
		_onClosed = callback;
		_aButton = new List<ButtonBase>();

		_registrationMc = ResourceManager.getInstance().createResource("registrationWindowMc", m_accountUiSwfPath);
		_parent.addChild(_registrationMc);

		// ウィンドウMCの取得
		DisplayObject window = _registrationMc.getChildByName("windowMc");

		TextControl.setIdText(window.getChildByTree("titleTextMc.textDt"), 2686);
		TextControl.setIdText(window.getChildByTree("mailAddressTextMc.textDt"), 2700);
		TextControl.setIdText(window.getChildByTree("passwordTextMc.textDt"), 2702);
		TextControl.setIdText(window.getChildByTree("passwordConfirmTextMc.textDt"), 2703);

		// メールアドレス入力欄
		_inputMailAddressButton = new ButtonBase(window.getChildByName("inputMailAddressMc"), _onPressInputMailAddressButton, null, null, null);
		addButton(_inputMailAddressButton);
		TextControl.setText(window.getChildByTree("inputMailAddressMc.textDt"), " ");

		// パスワード入力欄
		_inputPasswordButton = new ButtonBase(window.getChildByName("inputPasswordMc"), _onPressInputPasswordButton, null, null, null);
		addButton(_inputPasswordButton);
		TextControl.setText(window.getChildByTree("inputPasswordMc.textDt"), " ");

		// 再入力パスワード入力欄
		_inputPasswordConfirmButton = new ButtonBase(window.getChildByName("inputPasswordConfirmMc"), _onPressInputPasswordConfirmButton, null, null, null);
		addButton(_inputPasswordConfirmButton);
		TextControl.setText(window.getChildByTree("inputPasswordConfirmMc.textDt"), " ");

		// キャンセルボタン
		_cancelButton = new ButtonBase(window.getChildByName("cancelButton"), _onPressCancelButton, null, null, null);
		addButton(_cancelButton);
		TextControl.setIdText(window.getChildByTree("cancelButton.textMc.textDt"), 5);

		// 登録ボタン
		_registrationButton = new ButtonBase(window.getChildByTree("registrationButton"), _onPressRegistrationButton, null, null, null);
		addButton(_registrationButton);
		TextControl.setIdText(window.getChildByTree("registrationButton.textMc.textDt"), 2687);

		// The Android back key is tied to the cancel button, so it takes the same close path.
		_backKey = new AndroidBackKey(this);
		_backKey.addBackKeyButton(_cancelButton);

		// All buttons stay disabled through the fade-in. _phaseExec enables them once the "stay"
		// label is reached.
		_buttonEnable(false);
		_setPhase(AccountRegistration.Phase.Init);
	}

	public override void release() {
		_parent = null;

		if (_registrationMc != null) {
			if (_registrationMc.parent != null) {
				_registrationMc.parent.removeChild(_registrationMc);
			}
			_registrationMc = null;
		}

		if (_backKey != null) {
			_backKey.release();
		}
		_backKey = null;

		// Each button is unregistered from ButtonManager and released. The list is then emptied,
		// so a second release call finds nothing left to free.
		foreach (ButtonBase button in _aButton) {
			ButtonManager.getInstance().delButton(button, true);
			button.release();
		}
		_aButton.Clear();
	}



	//--------------------------------------------------------------------------------
	//  フェイズ関連
	//--------------------------------------------------------------------------------
	private void _setPhase(Phase phase) {
		// Setting the current phase again is a no-op, so entry methods such as _phaseExec run only
		// on a real change.
		if (_currentPhase == phase) { return; }		// 変わりなし

		_currentPhase = phase;
		switch (_currentPhase) {
		case Phase.Init:				_phaseInit();				break;
		case Phase.Exec:				_phaseExec();				break;
		case Phase.Input:				_phaseInput();				break;
		case Phase.InputConnection:		_phaseInputConnection();	break;
		case Phase.Close:				_phaseClose();				break;

		default:	DebugUtil.assert(false, "定義されていないフェイズIDです。");	break;
		}
	}
	public override void control() {
		switch (_currentPhase) {
		case Phase.Init:			_controlInit();				break;
		case Phase.Exec:			_controlExec();				break;
		case Phase.Input:			_controlInput();			break;
		case Phase.InputConnection:	_controlInputConnection();	break;
		case Phase.Close:			_controlClose();			break;

		default:	DebugUtil.assert(false, "定義されていないフェイズIDです。");	break;
		}
	}

	public void FadeIn() {
		ZnUtils.playLabel(_registrationMc, "in");
	}
	public void FadeOut() {
		ZnUtils.playLabel(_registrationMc, "out");
	}


	/// <summary>
	/// Registers the button with ButtonManager and records it in _aButton. Every button must go
	/// through here to be toggled and released.
	/// </summary>
	private void addButton(ButtonBase button) {
		ButtonManager.getInstance().addButton(button);
		_aButton.Add(button);
	}

	/// <summary>
	/// Toggles all five buttons, field buttons included, unlike the login window, which toggles
	/// only cancel and login.
	/// </summary>
	private void _buttonEnable(bool val) {
		foreach (ButtonBase button in _aButton) {
			button.enable(val);
		}
	}

	//--------------------------------------------------------------------------------
	//  画面生成待ち
	//--------------------------------------------------------------------------------
	private void _phaseInit() {
		FadeIn();
	}

	private void _controlInit() {
		if (_registrationMc.currentLabel == "stay") {
			_setPhase(AccountRegistration.Phase.Exec);
		}
	}

	//--------------------------------------------------------------------------------
	//  操作受付
	//--------------------------------------------------------------------------------
	private void _phaseExec() {
		_buttonEnable(true);
	}

	private void _controlExec() {
	}

	//--------------------------------------------------------------------------------
	//  入力
	//--------------------------------------------------------------------------------
	private void _phaseInput() {
		// Disabling every button, including the fields, keeps a second field press from changing
		// _selectedInputField while the AccountInput is open.
		_buttonEnable(false);

		openInputWindow();
	}

	private void _controlInput() {
		_input.control();
	}

	/// <summary>
	/// Only a confirmed, non-empty entry overwrites the stored value, so each stored field is
	/// either null or non-empty. The AccountInput is released in every case, and Exec re-enables
	/// the buttons.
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
	/// Password and confirmation share the title, the 20-character limit and masked entry; the mail
	/// address allows 256 characters. No start text is passed, so the keyboard opens empty every
	/// time.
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
		case Select.PasswordConfirm:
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
		case Select.MailAddress:		_inputMailAddress = inputText;			break;
		case Select.Password:			_inputPassword = inputText;				break;
		case Select.PasswordConfirm:	_inputPasswordConfirm = inputText;		break;
		default: break;
		}
	}

	/// <summary>
	/// Refreshes every field that holds a value, with both password fields masked through the final
	/// flag. Null fields keep their placeholder space.
	/// </summary>
	private void setInputText() {
		if (_inputMailAddress != null) {
			DisplayObject target = _registrationMc.getChildByTree("windowMc.inputMailAddressMc.textDt");
			TextControl.setText(target, _inputMailAddress);
		}
		if (_inputPassword != null) {
			DisplayObject target = _registrationMc.getChildByTree("windowMc.inputPasswordMc.textDt");
			TextControl.setText(target, _inputPassword, false, true, null, true);
		}
		if (_inputPasswordConfirm != null) {
			DisplayObject target = _registrationMc.getChildByTree("windowMc.inputPasswordConfirmMc.textDt");
			TextControl.setText(target, _inputPasswordConfirm, false, true, null, true);
		}
	}

	//--------------------------------------------------------------------------------
	//  サーバーとの通信
	//--------------------------------------------------------------------------------
	private void _phaseInputConnection() {
		// Sends the mail address and password. The confirmation is not sent, because
		// _validateInputted has already required it to equal the password. The reply arrives
		// through _receiveSetAccount while control() idles in this phase.
		NetTaskSetAccount task = new NetTaskSetAccount(_receiveSetAccount, 0, _inputMailAddress, _inputPassword, string.Empty);
		NetMediator.getInstance().request(task);
	}
	private void _controlInputConnection() {
	}
	/// <summary>
	/// A non-zero "result" shows the server error and returns to Exec, which re-enables the
	/// buttons. Zero stores the returned mail address and time value, marks completion and opens
	/// the completion dialog. The buttons then stay disabled, and the phase stays InputConnection
	/// until that dialog closes.
	/// </summary>
	private void _receiveSetAccount(NetResult ret) {
		int result = AScomp.toInt(ret.data["result"]);
		if (result != 0) {
			_showInputError(result);
			_setPhase(Phase.Exec);
			return;
		}

		_mailAddress = AScomp.toString(ret.data["mailAddress"]);
		_registeredEpochTime = AScomp.toInt(ret.data["mailAdded"]);
		_registeredCompletion = true;

		_openRegistrationCompleteWindow();
	}

	/// <summary>
	/// Maps server result 1 to message 2717 and 2 to message 2718. Any other code leaves id at 0,
	/// which is passed on as it is.
	/// </summary>
	private void _showInputError(int serverError) {
		DisplayObject target = _registrationMc.getChildByTree("windowMc.notesTextMc.textDt");
		int id = 0;
		switch (serverError) {
		case 1:	id = 2717;	break;
		case 2:	id = 2718;	break;
		}
		TextControl.setIdText(target, id);
	}

	/// <summary>
	/// Maps the client error to its note message. Error.None leaves id at 0.
	/// </summary>
	private void _showInputError(Error clientError) {
		DisplayObject target = _registrationMc.getChildByTree("windowMc.notesTextMc.textDt");
		int id = 0;
		switch (clientError) {
		case Error.BlankField:			id = 2720;	break;
		case Error.PasswordNotMatch:	id = 2721;	break;
		}
		TextControl.setIdText(target, id);
	}

	/// <summary>
	/// Builds a one-button dialog with title 2686 and message 2712. Its close callback drives the
	/// move to Close.
	/// </summary>
	private void _openRegistrationCompleteWindow() {
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		int titleId = 2686;
		string text = MessageManager.getInstance().getMessage(2712);

		config.addTitle(titleId);
		config.addTexts(new string[] { text });
		config.addCloseButton(1);
		config.addClosedCallback(_onClosedRegistrationCompleteWindow);
		_registrationCompleteWindow = new WindowYesNoWindow(config);
	}
	/// <summary>
	/// Releases the dialog, then starts the fade-out. The owner's callback fires later, from
	/// _controlClose.
	/// </summary>
	private void _onClosedRegistrationCompleteWindow(WindowYesNoWindow window) {
		_registrationCompleteWindow.release();
		_registrationCompleteWindow = null;

		_setPhase(Phase.Close);
	}

	//--------------------------------------------------------------------------------
	//  ウィンドウを閉じる
	//--------------------------------------------------------------------------------
	private void _phaseClose() {
		FadeOut();
	}

	/// <summary>
	/// Nothing here changes the phase or clears the callback, so after "end" is reached the
	/// callback is invoked on every later control() call.
	/// </summary>
	private void _controlClose() {
		if (_registrationMc.currentLabel != "end") { return; }

		// 決定時の処理登録
		if (_onClosed != null) {
			_onClosed(_registeredCompletion, _mailAddress, _registeredEpochTime);
		}
	}

	//--------------------------------------------------------------------------------
	//  コールバック関数
	//--------------------------------------------------------------------------------
	private void _onPressInputMailAddressButton(ButtonBase btn, AsPoint pt) {
		// There is no Input-phase check here because _phaseInput disables these buttons along with
		// the others.
		_selectedInputField = Select.MailAddress;
		_setPhase(Phase.Input);
	}

	private void _onPressInputPasswordButton(ButtonBase btn, AsPoint pt) {
		_selectedInputField = Select.Password;
		_setPhase(Phase.Input);
	}

	private void _onPressInputPasswordConfirmButton(ButtonBase btn, AsPoint pt) {
		_selectedInputField = Select.PasswordConfirm;
		_setPhase(Phase.Input);
	}

	/// <summary>
	/// Closes without touching the stored fields. Unless a registration has succeeded,
	/// _registeredCompletion is still false, so the callback reports false, null and 0.
	/// </summary>
	private void _onPressCancelButton(ButtonBase btn, AsPoint pt) {
		_buttonEnable(false);
		_setPhase(Phase.Close);
	}

	/// <summary>
	/// Valid input disables all buttons and starts the server request. Otherwise the note shows the
	/// error and the window stays in Exec, where the _setPhase call is a no-op.
	/// </summary>
	private void _onPressRegistrationButton(ButtonBase btn, AsPoint pt) {
		Error error = _validateInputted();
		if (error == Error.None) {
			_buttonEnable(false);
			_setPhase(Phase.InputConnection);
		} else {
			_showInputError(error);
			_setPhase(Phase.Exec);
		}
	}

	/// <summary>
	/// Blank fields take priority. With mail "a@b" and password "abc", a null confirmation gives
	/// BlankField, "abd" gives PasswordNotMatch, and "abc" gives None.
	/// </summary>
	private Error _validateInputted() {
		if (_isFilledAllInputFields() == false) { return Error.BlankField; }
		if (_isMachedConfirmPassword() == false) { return Error.PasswordNotMatch; }
		return Error.None;
	}

	private bool _isFilledAllInputFields() {
		if (string.IsNullOrEmpty(_inputMailAddress)) { return false; }
		if (string.IsNullOrEmpty(_inputPassword)) { return false; }
		if (string.IsNullOrEmpty(_inputPasswordConfirm)) { return false; }
		return true;
	}

	/// <summary>
	/// Uses the string == operator, an ordinal, case-sensitive comparison, so "Abc" and "abc" do
	/// not match.
	/// </summary>
	private bool _isMachedConfirmPassword() {
		if (_inputPassword == _inputPasswordConfirm) { return true; }
		return false;
	}
}
