/*
 * Runs a modal window for changing the account's mail address. The user types a new address and
 * the sign-in password into AccountInput pop-ups, registration sends both to the server, and a
 * completion window follows on success. A phase machine drives it: _setPhase runs a phase's entry
 * step once per change, and control() runs that phase's polling step. Flow goes from Init (fade
 * in, wait for the "stay" label) to Exec (buttons live), out to Input or InputConnection and back,
 * and ends in Close (fade out, then the closed callback). Buttons are enabled only on entering
 * Exec or when the reset-password result window closes.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

public class AccountChangeMailAddress : WindowInStayOut {
	/// <summary>
	/// Path of the SWF asset that the constructor creates the window's movie clip from.
	/// </summary>
	public const string m_accountUiSwfPath = "UserInterface/UI_AccountAuthentication.swf";

	/// <summary>
	/// None is only the starting value, so the first _setPhase(Init) gets past the same-phase
	/// guard.
	/// </summary>
	enum Phase {
		None,
		Init,
		Exec,
		Input,
		InputConnection,
		Close
	}

	/// <summary>
	/// Field that the open AccountInput pop-up writes into; each field button handler sets it
	/// before entering Input.
	/// </summary>
	enum Select {
		None,
		NewMailAddress,
		SignInPassword
	}

	/// <summary>
	/// Client-side validation errors; only BlankField is ever produced, by _isFilledAllInputField.
	/// </summary>
	enum Error {
		None,
		BlankField
	}

	DisplayObjectContainer _parent = null;
	MovieClip _changeMailAddressMc = null;

	/// <summary>
	/// Every button created in the constructor, kept so they can be enabled together and
	/// unregistered from ButtonManager in release.
	/// </summary>
	List<ButtonBase> _aButton = null;
	ButtonBase _forgotPasswordButton = null;
	ButtonBase _cancelButton = null;
	ButtonBase _registrationButton = null;
	ButtonBase _inputMailAddressButton = null;
	ButtonBase _inputPasswordButton = null;
	
	AndroidBackKey _backKey = null;

	/// <summary>
	/// Pop-up for the field being edited; non-null only from entering Input until _onEndInput.
	/// </summary>
	AccountInput _input = null;
	/// <summary>
	/// Each stays null until the user confirms non-empty text for that field; a null or empty value
	/// fails registration.
	/// </summary>
	string _inputNewMailAddress = null;
	string _inputSignInPassword = null;
	Error _inputErrorId;
	Select _selectedInputField;

	WindowYesNoWindow _changeCompletionWindow = null;

	/// <summary>
	/// Result code of the last reset-password request, read when the result window is built.
	/// </summary>
	int _resetPasswordResult = 0;
	WindowYesNoWindow _resetPasswordResultWindow = null;

	Phase _currentPhase = Phase.None;

	/// <summary>
	/// Address returned by the server on success; it stays null when the window closes through
	/// cancel, so the closed callback then receives null.
	/// </summary>
	string m_changedMailAddress = null;
	Action<string> m_onClosed = null;


	/// <summary>
	/// Builds the window from the SWF, sets every label, wires five buttons and maps the Android
	/// back key to cancel. All buttons start disabled so nothing can be pressed during the fade-in;
	/// they come on when Init reaches Exec.
	/// </summary>
	public AccountChangeMailAddress(DisplayObjectContainer parent, Action<string> callback) : base(0) {
		_parent = parent;
		m_onClosed = callback;

		_aButton = new List<ButtonBase>();

		_changeMailAddressMc = ResourceManager.getInstance().createResource("changeMailAddressWindowMc", m_accountUiSwfPath);
		_parent.addChild(_changeMailAddressMc);

		DisplayObject windowMc = _changeMailAddressMc.getChildByName("windowMc");

		TextControl.setIdText(windowMc.getChildByTree("titleTextMc.textDt"), TextManager.TextId.ACCOUNT_CHANGE_MAIL_TITLE);
		TextControl.setIdText(windowMc.getChildByTree("mailAddressTextMc.textDt"), TextManager.TextId.ACCOUNT_CHANGE_MAIL_MAIL_ADDRESS);
		TextControl.setIdText(windowMc.getChildByTree("passwordTextMc.textDt"), TextManager.TextId.ACCOUNT_CHANGE_MAIL_PASSWORD);

		_inputMailAddressButton = new ButtonBase(windowMc.getChildByName("inputMailAddressMc"), _onPressInputNewMailAddressButton);
		addButton(_inputMailAddressButton);
		// A single space is shown as a placeholder until a value is confirmed; setInputText later
		// overwrites it.
		TextControl.setText(windowMc.getChildByTree("inputMailAddressMc.textDt"), " ");

		_inputPasswordButton = new ButtonBase(windowMc.getChildByName("inputPasswordMc"), _onPressInputSignInPasswordButton);
		addButton(_inputPasswordButton);
		TextControl.setText(windowMc.getChildByTree("inputPasswordMc.textDt"), " ");
		
		_forgotPasswordButton = new ButtonBase(windowMc.getChildByName("forgotButton"), _onPressForgotButton);
		addButton(_forgotPasswordButton);
		TextControl.setIdText(windowMc.getChildByTree("forgotButton.textMc.textDt"), TextManager.TextId.ACCOUNT_PASSWORD_FORGOT);
		
		_cancelButton = new ButtonBase(windowMc.getChildByName("cancelButton"), _onPressCancelButton);
		addButton(_cancelButton);
		TextControl.setIdText(windowMc.getChildByTree("cancelButton.textMc.textDt"), TextManager.TextId.PUBLIC_CANCEL);

		_registrationButton = new ButtonBase(windowMc.getChildByName("registrationButton"), _onPressRegistrationButton);
		addButton(_registrationButton);
		TextControl.setIdText(windowMc.getChildByTree("registrationButton.textMc.textDt"), TextManager.TextId.ACCOUNT_REGISTRATION_REGISTRATION);

		// A back key press is routed to the cancel button, so it takes the same close path.
		_backKey = new AndroidBackKey(this);
		_backKey.addBackKeyButton(_cancelButton);

		_buttonEnable(false);
		_setPhase(Phase.Init);
	}

	/// <summary>
	/// True once the clip sits on the "end" label, the same label _controlClose waits for after the
	/// fade-out.
	/// </summary>
	public bool m_isClosed {
		get {
			return _changeMailAddressMc.currentLabel == "end";
		}
	}

	/// <summary>
	/// Detaches the clip from its parent, releases the back key handler, and unregisters and
	/// releases every tracked button.
	/// </summary>
	public override void release() {
		_parent = null;

		if (_changeMailAddressMc != null) {
			if (_changeMailAddressMc.parent != null) {
				_changeMailAddressMc.parent.removeChild(_changeMailAddressMc);
			}
			_changeMailAddressMc = null;
		}

		if (_backKey != null) {
			_backKey.release();
		}
		_backKey = null;

		foreach (ButtonBase button in _aButton) {
			ButtonManager.getInstance().delButton(button);
			button.release();
		}
		_aButton.Clear();
	}

	/// <summary>
	/// Runs a phase's entry step only when the phase actually changes. For example, _setPhase(Exec)
	/// while already in Exec does nothing, so it does not re-enable the buttons.
	/// </summary>
	private void _setPhase(Phase phase) {
		if (_currentPhase == phase) return;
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

	/// <summary>
	/// Dispatches to the current phase's polling step; Exec and InputConnection have none, since
	/// they advance through button and network callbacks.
	/// </summary>
	public override void control() {
		switch (_currentPhase) {
			case Phase.Init:				_controlInit();				break;
			case Phase.Exec:				_controlExec();				break;
			case Phase.Input:				_controlInput();			break;
			case Phase.InputConnection:		_controlInputConnection();	break;
			case Phase.Close:				_controlClose();			break;
			default:	DebugUtil.assert(false, "定義されていないフェイズIDです。");	break;
		}
	}

	
	public void FadeIn() {
		ZnUtils.playLabel(_changeMailAddressMc, "in");
	}
	
	public void FadeOut() {
		ZnUtils.playLabel(_changeMailAddressMc, "out");
	}

	private void addButton(ButtonBase button) {
		ButtonManager.getInstance().addButton(button);
		_aButton.Add(button);
	}

	private void _buttonEnable(bool val) {
		foreach (ButtonBase button in _aButton) {
			button.enable(val);
		}
	}

	private void _phaseInit() {
		FadeIn();
	}
	
	/// <summary>
	/// Waits for the fade-in animation to reach the "stay" label before the window becomes
	/// interactive.
	/// </summary>
	private void _controlInit() {
		if (_changeMailAddressMc.currentLabel == "stay") {
			_setPhase(Phase.Exec);
		}
	}

	private void _phaseExec() {
		_buttonEnable(true);
	}
	
	private void _controlExec() {
	}

	/// <summary>
	/// Buttons stay disabled while the pop-up is open; _onEndInput returns to Exec, which turns
	/// them back on.
	/// </summary>
	private void _phaseInput() {
		_buttonEnable(false);
		openInputWindow();
	}
	
	/// <summary>
	/// Forwards control to the pop-up, which openInputWindow created on entering this phase.
	/// </summary>
	private void _controlInput() {
		_input.control();
	}

	/// <summary>
	/// Cancelled or empty input leaves the stored value and the shown text unchanged. In every case
	/// the pop-up is released before returning to Exec.
	/// </summary>
	private void _onEndInput(bool isDecided, string inputText) {
		// 決定された場合
		if (isDecided && inputText.Length > 0) {
			saveInputText(inputText);
			setInputText();
		}

		_input.release();
		_input = null;

		_setPhase(Phase.Exec);
	}

	/// <summary>
	/// The mail address field allows up to 256 characters in normal mode; the password field allows
	/// 20 in password mode.
	/// </summary>
	private void openInputWindow() {
		string title = null;
		int maxLength = 0;
		bool isPasswordMode = false;

		MessageManager mm = MessageManager.getInstance();

		switch (_selectedInputField) {
		case Select.NewMailAddress:
			title = mm.getMessage(TextManager.TextId.ACCOUNT_AUTHENTICATION_INPUT_NEW_MAIL_ADDRESS);
			maxLength = 256;
			break;
		case Select.SignInPassword:
			title = mm.getMessage(TextManager.TextId.ACCOUNT_AUTHENTICATION_INPUT_PASSWORD);
			maxLength = 20;
			isPasswordMode = true;
			break;
		}

		_input = new AccountInput(_parent, title, maxLength, _onEndInput, isPasswordMode);
	}

	private void saveInputText(string inputText) {
		switch (_selectedInputField) {
		case Select.NewMailAddress:
			_inputNewMailAddress = inputText;
			break;
		case Select.SignInPassword:
			_inputSignInPassword = inputText;
			break;
		}
	}

	/// <summary>
	/// Redraws both fields from the stored values; a field that is still null keeps its
	/// placeholder.
	/// </summary>
	private void setInputText() {
		// 新メールアドレス
		if (_inputNewMailAddress != null) {
			DisplayObject textDt = _changeMailAddressMc.getChildByTree("windowMc.inputMailAddressMc.textDt");
			TextControl.setText(textDt, _inputNewMailAddress);
		}

		// サインインパスワード
		if (_inputSignInPassword != null) {
			DisplayObject textDt = _changeMailAddressMc.getChildByTree("windowMc.inputPasswordMc.textDt");
			TextControl.setText(textDt, _inputSignInPassword, false, true, null, true);
		}
	}

	/// <summary>
	/// Sends the new address and the password; the reply arrives in _receiveSetAccount while this
	/// phase waits.
	/// </summary>
	private void _phaseInputConnection() {
		NetMediator.getInstance().request(new NetTaskSetAccount(_receiveSetAccount, 1, _inputNewMailAddress,  String.Empty, _inputSignInPassword));
	}

	private void _controlInputConnection() {
	}

	/// <summary>
	/// On failure, shows the mapped error and returns to Exec, which re-enables the buttons for
	/// another try. On success, keeps the server's address and opens the completion window, staying
	/// in InputConnection until that window closes.
	/// </summary>
	private void _receiveSetAccount(NetResult ret) {
		int result = AScomp.toInt(ret.data["result"]);

		if (result != (int)NetError.SUCCESS) {
			_showInputError(result);
			_setPhase(Phase.Exec);
			return;
		}

		// サーバーから返却してもらったメールアドレス
		m_changedMailAddress = AScomp.toString(ret.data["mailAddress"]);
		_openChangeCompletionWindow();
	}

	/// <summary>
	/// Maps three server codes to messages in the notes text; any other code leaves textId at 0,
	/// which is passed to setIdText as is.
	/// </summary>
	private void _showInputError(int serverError) {
		DisplayObject textDt = _changeMailAddressMc.getChildByTree("windowMc.notesTextMc.textDt");
		int textId = 0;
		switch (serverError) {
		case (int)NetError.ACCOUNT_AUTH_MAIL_ADDR_RULE_MISMATCH:
			textId = TextManager.TextId.ACCOUNT_AUTH_MAIL_ADDR_RULE_MISMATCH;
			break;
		case (int)NetError.ACCOUNT_NEW_MAIL_ADDRESS_DUPLICATED:
			textId = TextManager.TextId.ACCOUNT_NEW_MAIL_ADDRESS_DUPLICATED;
			break;
		case (int)NetError.ACCOUNT_PASSWORD_IS_INVALID:
			textId = TextManager.TextId.ACCOUNT_PASSWORD_IS_INVALID;
			break;
		}
		
		TextControl.setIdText(textDt, textId);
	}

	private void _showInputError(Error clientError) {
		DisplayObject textDt = _changeMailAddressMc.getChildByTree("windowMc.notesTextMc.textDt");
		int textId = 0;
		switch (clientError) {
		case Error.BlankField:
			textId = TextManager.TextId.ERROR_NOT_FILLED_ALL_FIELD;
			break;
		}
		
		TextControl.setIdText(textDt, textId);
	}

	/// <summary>
	/// Places the completion window on the system priority layer with a single yes button; closing
	/// it moves the phase to Close.
	/// </summary>
	private void _openChangeCompletionWindow() {
		DisplayObjectContainer parent = ProcessMain.getInstance().getPriority((int)StayPriority.system);

		int titleId = TextManager.TextId.ACCOUNT_CHANGE_MAIL_TITLE;


		string changeCompletionMessage = MessageManager.getInstance().getMessage(TextManager.TextId.ACCOUNT_CHANGE_MAIL_COMPLETION);

		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addParent(parent);
		config.addTitle(titleId);
		config.addTexts(new string[] {
			changeCompletionMessage
		});
		config.addCloseButton(ButtonBase.ButtonLabel.BUTTON_YES);
		config.addClosedCallback(_onClosedChangeCompletionWindow);

		_changeCompletionWindow = new WindowYesNoWindow(config);
	}

	private void _onClosedChangeCompletionWindow(WindowYesNoWindow window) {
		_changeCompletionWindow.release();
		_changeCompletionWindow = null;

		// 閉じる
		_setPhase(Phase.Close);
	}

	/// <summary>
	/// Any result other than SUCCESS shows the generic failure message.
	/// </summary>
	private void _openResetPasswordResultWindow() {
		string message = null;
		if (_resetPasswordResult == (int)NetError.SUCCESS) {
			message = MessageManager.getInstance().getMessage(TextManager.TextId.ACCOUNT_FORGOT_COMPLETION);
		}
		else {
			message = MessageManager.getInstance().getMessage(TextManager.TextId.ACCOUNT_FORGOT_ERROR);
		}
		
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addTexts(new string[] {
			message
		});
		config.addCloseButton(ButtonBase.ButtonLabel.BUTTON_YES);
		config.addClosedCallback(_onClosedResetPasswordResultWindow);
		
		_resetPasswordResultWindow = new WindowYesNoWindow(config);
	}
	
	/// <summary>
	/// The phase never left Exec during the reset request, so _setPhase(Exec) is a no-op here and
	/// the explicit _buttonEnable(true) is what restores the buttons.
	/// </summary>
	private void _onClosedResetPasswordResultWindow(WindowYesNoWindow window) {
		_resetPasswordResultWindow.release();
		_resetPasswordResultWindow = null;

		_buttonEnable(true);
		_setPhase(Phase.Exec);
	}

	private void _phaseClose() {
		FadeOut();
	}

	/// <summary>
	/// Waits for the fade-out to reach "end", then hands the server-confirmed address, or null
	/// after a cancel, to the callback.
	/// </summary>
	private void _controlClose() {
		if (_changeMailAddressMc.currentLabel != "end") return;

		if (m_onClosed != null) {
			m_onClosed(m_changedMailAddress);
		}
	}

	private void _onPressInputNewMailAddressButton(ButtonBase btn, AsPoint pt) {
		_selectedInputField = Select.NewMailAddress;
		_setPhase(Phase.Input);
	}

	private void _onPressInputSignInPasswordButton(ButtonBase btn, AsPoint pt) {
		_selectedInputField = Select.SignInPassword;
		_setPhase(Phase.Input);
	}

	/// <summary>
	/// Sends the reset request with the buttons disabled until the result window closes, without
	/// changing the phase.
	/// </summary>
	private void _onPressForgotButton(ButtonBase btn, AsPoint pt) {
		_buttonEnable(false);
		NetMediator.getInstance().request(new NetTaskResetPassword(_receiveResetPassword));
	}

	private void _receiveResetPassword(NetResult ret) {
		_resetPasswordResult = AScomp.toInt(ret.data["result"]);
		_openResetPasswordResultWindow();
	}

	/// <summary>
	/// Buttons are disabled here because _phaseClose only starts the fade-out.
	/// </summary>
	private void _onPressCancelButton(ButtonBase btn, AsPoint pt) {
		_buttonEnable(false);
		_setPhase(Phase.Close);
	}

	/// <summary>
	/// Empty fields only show the blank-field note; the phase is already Exec, so _setPhase does
	/// nothing and the buttons stay enabled.
	/// </summary>
	private void _onPressRegistrationButton(ButtonBase btn, AsPoint pt) {
		if (_isFilledAllInputField()) {
			_buttonEnable(false);
			_setPhase(Phase.InputConnection);
		}
		else {
			_showInputError(_inputErrorId);
			_setPhase(Phase.Exec);
		}
	}

	/// <summary>
	/// Both values must be non-null and non-empty; on failure it records BlankField for the caller
	/// to display.
	/// </summary>
	private bool _isFilledAllInputField() {
		if (!string.IsNullOrEmpty(_inputNewMailAddress) &&
		    !string.IsNullOrEmpty(_inputSignInPassword)) {
			return true;
		}

		_inputErrorId = Error.BlankField;
		return false;
	}
}
