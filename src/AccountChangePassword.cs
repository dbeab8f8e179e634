/*
 * Runs a modal window for changing the account password. The user enters the current password, a
 * new one and its confirmation through AccountInput pop-ups; registration then checks them locally
 * and sends the current and new passwords to the server. The phase machine matches the mail
 * address window: _setPhase runs a phase's entry step once per change, control() runs its polling
 * step, and the flow goes from Init (fade in) through Exec, Input and InputConnection to Close
 * (fade out). No close callback is stored, so closing is visible only through m_isClosed. A
 * forgotten-password request can be sent from Exec without changing the phase.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

public class AccountChangePassword : WindowInStayOut {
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
	/// Field that the open pop-up writes into; each of the three field buttons sets it before
	/// entering Input.
	/// </summary>
	enum Select {
		None,
		CurrentPassword,
		NewPassword,
		NewPasswordConfirm
	}

	/// <summary>
	/// Client-side check results, produced by _validateInputed in order: blank fields first, then a
	/// mismatch.
	/// </summary>
	enum Error {
		None,
		BlankField,
		PasswordNotMatch
	}

	DisplayObjectContainer _parent = null;
	MovieClip _changePasswordMc = null;
	
	/// <summary>
	/// All buttons, tracked so they can be enabled together and unregistered from ButtonManager in
	/// release.
	/// </summary>
	List<ButtonBase> _aButton = null;
	ButtonBase _cancelButton = null;
	ButtonBase _registrationButton = null;
	ButtonBase _forgotPasswordButton = null;
	ButtonBase _inputCurrentPasswordButton = null;
	ButtonBase _inputNewPasswordButton = null;
	ButtonBase _inputNewPasswordConfirmButton = null;
	
	AndroidBackKey _backKey = null;

	AccountInput _input = null;
	/// <summary>
	/// Each stays null until confirmed with non-empty text. Only the current and new values are
	/// sent; the confirmation is used just for the local match check.
	/// </summary>
	string _inputCurrentPassword = null;
	string _inputNewPassword = null;
	string _inputNewPasswordConfirm = null;
	Select _selectedInputField;

	WindowYesNoWindow _changeCompletionWindow = null;

	/// <summary>
	/// Result code of the last reset-password request, read when the result window is built.
	/// </summary>
	int _resetPasswordResult = 0;
	WindowYesNoWindow _resetPasswordResultWindow = null;

	Phase _currentPhase = Phase.None;

	/// <summary>
	/// Builds the window from the SWF, sets the labels, wires six buttons and sends the Android
	/// back key to cancel. Every button stays disabled until Init reaches Exec.
	/// </summary>
	public AccountChangePassword(DisplayObjectContainer parent) : base(0) {
		_parent = parent;
		_aButton = new List<ButtonBase>();

		_changePasswordMc = ResourceManager.getInstance().createResource("changePasswordWindowMc", m_accountUiSwfPath);
		_parent.addChild(_changePasswordMc);

		DisplayObject windowMc = _changePasswordMc.getChildByName("windowMc");

		TextControl.setIdText(windowMc.getChildByTree("titleTextMc.textDt"), TextManager.TextId.ACCOUNT_CHANGE_PASSWORD_TITLE);
		TextControl.setIdText(windowMc.getChildByTree("currentPasswordTextMc.textDt"), TextManager.TextId.ACCOUNT_CHANGE_PASSWORD_CURRENT_PASSWORD);
		TextControl.setIdText(windowMc.getChildByTree("newPasswordTextMc.textDt"), TextManager.TextId.ACCOUNT_CHANGE_PASSWORD_NEW_PASSWORD);
		TextControl.setIdText(windowMc.getChildByTree("newPasswordConfirmTextMc.textDt"), TextManager.TextId.ACCOUNT_CHANGE_PASSWORD_NEW_PASSWORD_CONFIRM);
		
		_inputCurrentPasswordButton = new ButtonBase(windowMc.getChildByName("inputCurrentPasswordMc"), _onPressInputCurrentPasswordButton);
		addButton(_inputCurrentPasswordButton);
		// A single space is the placeholder until setInputText writes a confirmed value.
		TextControl.setText(windowMc.getChildByTree("inputCurrentPasswordMc.textDt"), " ");
		
		_inputNewPasswordButton = new ButtonBase(windowMc.getChildByName("inputNewPasswordMc"), _onPressInputNewPasswordButton);
		addButton(_inputNewPasswordButton);
		TextControl.setText(windowMc.getChildByTree("inputNewPasswordMc.textDt"), " ");
		
		_inputNewPasswordConfirmButton = new ButtonBase(windowMc.getChildByName("inputNewPasswordConfirmMc"), _onPressInputNewPasswordConfirmButton);
		addButton(_inputNewPasswordConfirmButton);
		TextControl.setText(windowMc.getChildByTree("inputNewPasswordConfirmMc.textDt"), " ");

		_forgotPasswordButton = new ButtonBase(windowMc.getChildByName("forgotButton"), _onPressForgotButton);
		addButton(_forgotPasswordButton);
		TextControl.setIdText(windowMc.getChildByTree("forgotButton.textMc.textDt"), TextManager.TextId.ACCOUNT_PASSWORD_FORGOT);
		
		_cancelButton = new ButtonBase(windowMc.getChildByName("cancelButton"), _onPressCancelButton);
		addButton(_cancelButton);
		TextControl.setIdText(windowMc.getChildByTree("cancelButton.textMc.textDt"), TextManager.TextId.PUBLIC_CANCEL);

		_registrationButton = new ButtonBase(windowMc.getChildByName("registrationButton"), _onPressRegistrationButton);
		addButton(_registrationButton);
		TextControl.setIdText(windowMc.getChildByTree("registrationButton.textMc.textDt"), TextManager.TextId.ACCOUNT_REGISTRATION_REGISTRATION);

		
		_backKey = new AndroidBackKey(this);
		_backKey.addBackKeyButton(_cancelButton);

		_buttonEnable(false);
		_setPhase(Phase.Init);
	}

	/// <summary>
	/// True once the clip is on the "end" label; this is the only closing signal the class gives,
	/// since _controlClose does nothing.
	/// </summary>
	public bool m_isClosed {
		get {
			return _changePasswordMc.currentLabel == "end";
		}
	}

	/// <summary>
	/// Detaches the clip and releases a completion window if one is still open, the back key
	/// handler and every tracked button.
	/// </summary>
	public override void release() {
		_parent = null;

		if (_changePasswordMc != null) {
			if (_changePasswordMc.parent != null) {
				_changePasswordMc.parent.removeChild(_changePasswordMc);
			}
			_changePasswordMc = null;
		}

		if (_changeCompletionWindow != null) {
			_changeCompletionWindow.release();
			_changeCompletionWindow = null;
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
	/// Runs a phase's entry step only on a real change; repeating the current phase is ignored, so,
	/// for example, a second _setPhase(Exec) does not re-enable the buttons.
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
	/// Dispatches to the current phase's polling step; Exec and InputConnection advance only
	/// through button and network callbacks.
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
		ZnUtils.playLabel(_changePasswordMc, "in");
	}
	
	public void FadeOut() {
		ZnUtils.playLabel(_changePasswordMc, "out");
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
	/// Waits for the fade-in to reach the "stay" label before enabling interaction.
	/// </summary>
	private void _controlInit() {
		if (_changePasswordMc.currentLabel == "stay") {
			_setPhase(Phase.Exec);
		}
	}
	
	private void _phaseExec() {
		_buttonEnable(true);
	}
	
	private void _controlExec() {
	}

	/// <summary>
	/// Buttons stay disabled while the pop-up is open; returning to Exec turns them back on.
	/// </summary>
	private void _phaseInput() {
		_buttonEnable(false);
		openInputWindow();
	}
	
	/// <summary>
	/// Forwards control to the pop-up that openInputWindow created on entering Input.
	/// </summary>
	private void _controlInput() {
		_input.control();
	}

	/// <summary>
	/// Cancelled or empty input keeps the previous value. The pop-up is always released before the
	/// switch back to Exec.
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
	/// The new and confirmation fields share one title; every field accepts up to 20 characters in
	/// password mode.
	/// </summary>
	private void openInputWindow() {
		string title = null;

		MessageManager mm = MessageManager.getInstance();

		switch (_selectedInputField) {
		case Select.CurrentPassword:
			title = mm.getMessage(TextManager.TextId.ACCOUNT_AUTHENTICATION_INPUT_CURRENT_PASSWORD);
			break;
		case Select.NewPassword:
		case Select.NewPasswordConfirm:
			title = mm.getMessage(TextManager.TextId.ACCOUNT_AUTHENTICATION_INPUT_NEW_PASSWORD);
			break;
		}

		_input = new AccountInput(_parent, title, 20, _onEndInput, true);
	}
	
	private void saveInputText(string inputText) {
		switch (_selectedInputField) {
		case Select.CurrentPassword:
			_inputCurrentPassword = inputText;
			break;
		case Select.NewPassword:
			_inputNewPassword = inputText;
			break;
		case Select.NewPasswordConfirm:
			_inputNewPasswordConfirm = inputText;
			break;
		}
	}

	/// <summary>
	/// Redraws all three fields from the stored values; a field that is still null keeps its
	/// placeholder.
	/// </summary>
	private void setInputText() {
		// 現在のパスワード
		if (_inputCurrentPassword != null) {
			DisplayObject textDt = _changePasswordMc.getChildByTree("windowMc.inputCurrentPasswordMc.textDt");
			TextControl.setText(textDt, _inputCurrentPassword, false, true, null, true);
		}

		// 新しいパスワード
		if (_inputNewPassword != null) {
			DisplayObject textDt = _changePasswordMc.getChildByTree("windowMc.inputNewPasswordMc.textDt");
			TextControl.setText(textDt, _inputNewPassword, false, true, null, true);
		}

		// 新しいパスワード(確認の為の入力)
		if (_inputNewPasswordConfirm != null) {
			DisplayObject textDt = _changePasswordMc.getChildByTree("windowMc.inputNewPasswordConfirmMc.textDt");
			TextControl.setText(textDt, _inputNewPasswordConfirm, false, true, null, true);
		}
	}

	/// <summary>
	/// Sends the new and current passwords; the reply comes to _receiveSetAccount while this phase
	/// waits.
	/// </summary>
	private void _phaseInputConnection() {
		NetMediator.getInstance().request(new NetTaskSetAccount(_receiveSetAccount, 2, String.Empty,  _inputNewPassword, _inputCurrentPassword));
	}
	
	private void _controlInputConnection() {
		// サーバーからの応答待ち
	}

	/// <summary>
	/// On failure, shows the note and returns to Exec, which re-enables the buttons. On success,
	/// opens the completion window and stays in InputConnection until it closes.
	/// </summary>
	private void _receiveSetAccount(NetResult ret) {
		int result = AScomp.toInt(ret.data["result"]);

		if (result != (int)NetError.SUCCESS) {
			_showInputError(result);
			_setPhase(Phase.Exec);
			return;
		}

		_openChangeCompletionWindow();
	}

	/// <summary>
	/// Only ACCOUNT_PASSWORD_IS_INVALID has its own message; any other code passes textId 0 to
	/// setIdText.
	/// </summary>
	private void _showInputError(int serverError) {
		DisplayObject textDt = _changePasswordMc.getChildByTree("windowMc.notesTextMc.textDt");
		int textId = 0;
		switch (serverError) {
		case (int)NetError.ACCOUNT_PASSWORD_IS_INVALID:
			textId = TextManager.TextId.ACCOUNT_PASSWORD_IS_INVALID;
			break;
		}
		
		TextControl.setIdText(textDt, textId);
	}
	
	/// <summary>
	/// Shows the note for a local validation failure; _onPressRegistrationButton calls this only
	/// when the result is not None.
	/// </summary>
	private void _showInputError(Error clientError) {
		DisplayObject textDt = _changePasswordMc.getChildByTree("windowMc.notesTextMc.textDt");
		int textId = 0;
		switch (clientError) {
		case Error.BlankField:
			textId = TextManager.TextId.ERROR_NOT_FILLED_ALL_FIELD;
			break;
		case Error.PasswordNotMatch:
			textId = TextManager.TextId.ACCOUNT_PASSWORD_NOT_MATCH;
			break;
		}
		
		TextControl.setIdText(textDt, textId);
	}

	/// <summary>
	/// Places the completion window on the system priority layer with one yes button; its close
	/// handler starts the fade-out.
	/// </summary>
	private void _openChangeCompletionWindow() {
		DisplayObjectContainer parent = ProcessMain.getInstance().getPriority((int)StayPriority.system);
		
		int titleId = TextManager.TextId.ACCOUNT_CHANGE_PASSWORD_TITLE;
		string changeCompletionMessage = MessageManager.getInstance().getMessage(TextManager.TextId.ACCOUNT_CHANGE_PASSWORD_COMPLETION);
		
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addParent(parent);
		config.addTitle(titleId);
		config.addTexts(new string[] {
			changeCompletionMessage
		});
		config.addCloseButton(ButtonBase.ButtonLabel.BUTTON_YES);
		config.addClosedCallback(_onClosedChangeCompleteWindow);
		
		_changeCompletionWindow = new WindowYesNoWindow(config);
	}

	/// <summary>
	/// Buttons are disabled before Close because _phaseClose only fades out.
	/// </summary>
	private void _onClosedChangeCompleteWindow(WindowYesNoWindow window) {
		_changeCompletionWindow.release();
		_changeCompletionWindow = null;
		
		// 閉じる
		_buttonEnable(false);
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
	/// The phase stayed Exec throughout the reset request, so _setPhase(Exec) is a no-op and
	/// _buttonEnable(true) is what restores the buttons.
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
	/// Nothing happens after the fade-out; closing is observed through m_isClosed.
	/// </summary>
	private void _controlClose() {
	}

	private void _onPressInputCurrentPasswordButton(ButtonBase btn, AsPoint pt) {
		_selectedInputField = Select.CurrentPassword;
		_setPhase(Phase.Input);
	}

	private void _onPressInputNewPasswordButton(ButtonBase btn, AsPoint pt) {
		_selectedInputField = Select.NewPassword;
		_setPhase(Phase.Input);
	}

	private void _onPressInputNewPasswordConfirmButton(ButtonBase btn, AsPoint pt) {
		_selectedInputField = Select.NewPasswordConfirm;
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
	/// Buttons are disabled here because entering Close does not do it.
	/// </summary>
	private void _onPressCancelButton(ButtonBase btn, AsPoint pt) {
		_buttonEnable(false);
		_setPhase(Phase.Close);
	}

	/// <summary>
	/// Validates locally before any request. On an error it shows the note and stays in Exec, where
	/// _setPhase is a no-op and the buttons remain enabled.
	/// </summary>
	private void _onPressRegistrationButton(ButtonBase btn, AsPoint pt) {
		Error clientError = _validateInputed();
		if (clientError == Error.None) {
			_buttonEnable(false);
			_setPhase(Phase.InputConnection);
		}
		else {
			_showInputError(clientError);
			_setPhase(Phase.Exec);
		}
	}

	/// <summary>
	/// Example: current "a", new "xyz" and confirm "xyw" pass the blank check and return
	/// PasswordNotMatch; if confirm is null, BlankField is returned before any comparison.
	/// </summary>
	private Error _validateInputed() {
		if (!_isFilledAllInputFields()) {
			return Error.BlankField;
		}
		if (!_isMatchConfirmPassword()) {
			return Error.PasswordNotMatch;
		}

		return Error.None;
	}
	
	/// <summary>
	/// Any one null or empty field fails the check; all three are required.
	/// </summary>
	private bool _isFilledAllInputFields() {
		if (String.IsNullOrEmpty(_inputCurrentPassword)) {
			return false;
		}
		if (String.IsNullOrEmpty(_inputNewPassword)) {
			return false;
		}
		if (String.IsNullOrEmpty(_inputNewPasswordConfirm)) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Compares by value with C# string equality, so every character, including case, must match.
	/// </summary>
	private bool _isMatchConfirmPassword() {
		if (_inputNewPassword == _inputNewPasswordConfirm) {
			return true;
		}
		
		return false;
	}
}
