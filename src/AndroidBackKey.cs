using System.Collections.Generic;

/// <summary>
/// Android の戻るキー
/// Written from its callers: each screen or window makes one at its input level, names the
/// buttons (or a function) that the back key presses, and releases it when it goes.
/// InputManager hands the key to the newest one at or above the current input level.
/// </summary>
public class AndroidBackKey {
	public enum LayerType {
		BASE = 0,
		WINDOW = 1,
	}

	public enum KEYUP {
		NORMAL = 0,
		IMMEDIATE = 1,
	}

	private ButtonManager _buttonManager;
	private List<ButtonBase> _aButton = new List<ButtonBase>();
	private System.Func<bool> _func;

	public AndroidBackKey(object owner, int inputLevel = 0) {
		InputManager.getInstance().addBackKeyCallback(this, inputLevel, _onBackKey);
	}

	public AndroidBackKey(object owner, LayerType layer) : this(owner, (int)layer) {
	}

	public AndroidBackKey(object owner, KEYUP keyup) : this(owner, 0) {
	}

	public void release() {
		InputManager.getInstance().delBackKeyCallback(this);
		_aButton.Clear();
		_func = null;
		_buttonManager = null;
	}

	public void setButtonManager(ButtonManager buttonManager) {
		_buttonManager = buttonManager;
	}

	public void addBackKeyButton(ButtonBase button) {
		if (button != null && !_aButton.Contains(button)) _aButton.Add(button);
	}

	public void addBackKeyFunc(System.Func<bool> func) {
		_func = func;
	}

	public void clearButton() {
		_aButton.Clear();
	}

	/// <summary>関数が受けなければ、押せる最初のボタンを押す</summary>
	private void _onBackKey() {
		if (_func != null && _func()) return;
		foreach (ButtonBase button in _aButton) {
			if (!button.isEnable() || !button.isControl()) continue;
			// ボタンマネージャが指定されていればそこに登録中のボタンのみ
			if (_buttonManager != null && !_buttonManager.isEnableButton(button)) continue;
			if (button.clickButton(new AsPoint(0, 0))) return;
		}
	}
}
