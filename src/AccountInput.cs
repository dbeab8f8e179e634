/*
 * Hosts one text-entry step for the account windows. It places the "inputMc" clip under the given
 * parent with a title, opens the system keyboard, and mirrors the typed text into the clip. The
 * owner calls control() every frame until the callback fires, then calls release() to close the
 * keyboard and remove the clip.
 */
using System;
using pumpkin.display;

public class AccountInput {
	protected int _inputMax = 0;
	protected MovieClip _textMc = null;
	private bool	m_isPassword = false;
	/// <summary>
	/// Receives (true, text) when the keyboard reports done, or (false, string.Empty) on cancel.
	/// </summary>
	private Action<bool, string> _onEndInput = null;
	private string	m_inputText = null;

	//--------------------------------------------------------------------------------
	//  コンストラクタ
	//--------------------------------------------------------------------------------
	public AccountInput(DisplayObjectContainer parent, string titleText, int inputMax, Action<bool, string> callback, bool isPassword = false, string startText = "") {
		_construct(parent, titleText, inputMax, callback, isPassword, startText);
	}

	//--------------------------------------------------------------------------------
	//  コンストラクタ実装
	//--------------------------------------------------------------------------------
	protected void _construct(DisplayObjectContainer parent, string titleText, int inputMax, Action<bool, string> callback, bool isPassword, string startText) {
		const string swfPath = AccountLoginAuthentication.m_accountUiSwfPath;
		_textMc = ResourceManager.getInstance().createResource("inputMc", swfPath);
		parent.addChild(_textMc);

		m_isPassword = isPassword;

		TextControl.setText(_textMc.getChildByName("titleDt"), titleText);

		_onEndInput = callback;
		_inputMax = inputMax;

		m_inputText = startText;
		// Runs after _inputMax is set, because setInputText trims and truncates against it.
		setInputText();

		VirtualKeyboard.Config config = new VirtualKeyboard.Config();
		config.text(startText);
		config.keyboardType(UnityEngine.TouchScreenKeyboardType.EmailAddress);
		config.secure(m_isPassword);
		SystemKeyboard.getInstance().Open(config);
	}

	public void release() {
		SystemKeyboard.getInstance().Close();

		if (_textMc != null && _textMc.parent != null) {
			_textMc.parent.removeChild(_textMc);
			_textMc = null;
		}
	}

	/// <summary>
	/// Cancel is checked before any text is read, so a cancelled session never reports text. On
	/// done, the raw keyboard text is reported, not the trimmed and truncated form shown in the
	/// clip.
	/// </summary>
	public void control() {
		if (SystemKeyboard.getInstance().isCancel()) {
			_onEndInput(false, string.Empty);
			return;
		}

		string inputText = SystemKeyboard.getInstance().getText();
		if (m_inputText != inputText) {
			m_inputText = inputText;
			setInputText();
		}

		if (SystemKeyboard.getInstance().isDone()) {
			_onEndInput(true, m_inputText);
			return;
		}

		// If the keyboard has gone inactive without done or cancel, it is reactivated with the
		// trimmed, truncated text.
		if (SystemKeyboard.getInstance().isActive() == false) {
			SystemKeyboard.getInstance().Active(_checkCodeLength(m_inputText));
		}
	}

	/// <summary>
	/// Trims, then cuts to _inputMax characters. With _inputMax 20, " abc " gives "abc", and a
	/// 25-character string keeps its first 20.
	/// </summary>
	protected string _checkCodeLength(string inputText) {
		inputText = inputText.Trim();

		if (_inputMax < inputText.Length) {
			inputText = inputText.Substring(0, _inputMax);
		}
		return inputText;
	}

	protected void setInputText() {
		TextControl.setText(_textMc.getChildByName("TextInput"), _checkCodeLength(m_inputText), false, true, null, m_isPassword);
	}
}
