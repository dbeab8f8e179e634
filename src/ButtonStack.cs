/*
 * Holds one entry of ButtonManager's stack. It stores the button list, the no-click callbacks and
 * the all-button callbacks saved by a push, and returns them to pop. It also carries a tag flag
 * that resumeTag searches for. The lists are held by reference, so later in-place changes to those
 * list objects also show up in the entry.
 */
using System.Collections;

/// <summary>
/// ボタンの保存を行いそれを保持する
/// </summary>
public class ButtonStack {
	ArrayList _aButton;
	ArrayList _aNoClickCallback;

	InputManager.InputCallbackFunc _clickFunc;

	InputManager.InputCallbackFunc _onFunc;
	InputManager.InputCallbackFunc _offFunc;
	bool _bGlobalCallback;

	// スタック区切り用のタグ
	bool _bTag;

	public ButtonStack(ArrayList aButton, ArrayList aCallback, InputManager.InputCallbackFunc clickFunc, InputManager.InputCallbackFunc onFunc, InputManager.InputCallbackFunc offFunc, bool bGlobalCallback) {
		_aButton			= aButton;
		_aNoClickCallback	= aCallback;

		_clickFunc			= clickFunc;

		_onFunc				= onFunc;
		_offFunc			= offFunc;
		_bGlobalCallback	= bGlobalCallback;

		// Starts untagged; ButtonManager.setTag marks the entry it has just pushed.
		_bTag				= false;
	}
	public ArrayList m_aButton {
		get {
			return _aButton;
		}
	}

	public ArrayList m_aNoClickCallback {
		get {
			return _aNoClickCallback;
		}
	}

	public InputManager.InputCallbackFunc m_clickFunc {
		get {
			return _clickFunc;
		}
	}

	public InputManager.InputCallbackFunc m_onFunc {
		get {
			return _onFunc;
		}
	}
	public InputManager.InputCallbackFunc m_offFunc {
		get {
			return _offFunc;
		}
	}
	public bool m_bGlobalCallback {
		get {
			return _bGlobalCallback;
		}
	}

	public void SetTag() {
		_bTag = true;
	}

	public void ResetTag() {
		_bTag = false;
	}

	public bool IsTag() {
		return _bTag;
	}
}
