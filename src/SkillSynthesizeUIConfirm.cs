using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// 技能合成.確認ウィンドウUIクラス
/// </summary>
public class SkillSynthesizeUIConfirm : ISkillSynthesizeUI
{
	//-------------------------------------------------------
	// シンボル・定数
	//-------------------------------------------------------
	#region 定数
	/// <summary>
	/// 確認メッセージダイアログ表示に使うメッセージ.
	/// </summary>
	private static readonly ArrayList _MESSAGE = 
		new ArrayList(){MessageManager.getInstance().getMessage(2596)};

	/// <summary>
	/// ウィンドウ表示位置.
	/// </summary>
	private static readonly AsPoint _WINDOW_POSITION = 
		new AsPoint(AScomp.toFloat(CharaWnd.LARGE_R_CENTER_W), 
						AScomp.toFloat(568f));
	#endregion
	//-------------------------------------------------------
	#region メンバ変数
	/// <summary>
	/// 確認メッセージダイアログ.
	/// </summary>
	private CharaWnd _charaWnd;
	/// <summary>
	/// uiコンテナ
	/// </summary>
	private DisplayObjectContainer _parent;
	/// <summary>
	/// 選択結果
	/// </summary>
	private bool _bIsYes = false;

	#endregion
	//-------------------------------------------------------
	#region イベント
	public event Action<bool> m_windowClosed = (bool a) => {};
	#endregion
	//-------------------------------------------------------
	#region キャラクターウインドウ 周り
	/// <summary>
	/// ウィンドウ閉じた.
	/// </summary>
	/// <param name="wnd"></param>
	private void _charaWindowClosed(CharaWnd wnd)
	{
		// ウィンドウを閉じた時は, 選択結果をコールバック.
		m_windowClosed(_bIsYes);
			
		// キャラクターウィンドウ終了.
		_charaWnd.release();
		// The reference is cleared so a later open builds a new window, and release and close skip
		// it.
		_charaWnd = null;
	}

	/// <summary>
	/// ウィンドウ閉じるボタンイベント.
	/// </summary>
	/// <param name="wnd"></param>
	private void _charaWindowDecided(CharaWnd wnd)
	{
		// Button id 0 is taken as "yes"; any other button counts as "no".
		_bIsYes = _charaWnd.selectedBtnId == 0;
		// The result is stored before closing, so _charaWindowClosed reports the choice that was
		// made.
		_charaWnd.close(_charaWindowClosed);
	}

	#endregion
	//-------------------------------------------------------
	#region *** ISkillSynthesizeUI 実装 *** 
	/// <summary>
	///  initialize.
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void initialize(DisplayObjectContainer parent)
	{
		_parent = parent;
	}
	
	/// <summary>
	/// see ISkillSynthesizeUI.
	/// </summary>
	public void release()
	{
		// キャラクターウィンドウを解放.
		if (_charaWnd != null) {
			_charaWnd.release();
			_charaWnd = null;
		}

		// Only the reference is dropped; the parent container belongs to the caller.
		_parent = null;

		// イベント.
		m_windowClosed = null;
	}
	
	/// <summary>
	/// see ISkillSynthesizeUI.
	/// </summary>
	public void control()
	{
		// ウィンドウ制御...
		if (_charaWnd != null) {
			_charaWnd.control();
		}
	}
	
	/// <summary>
	/// see ISkillSynthesizeUI.
	/// </summary>
	public void open()
	{
		// キャラクター読み込みしてなかったら、
		if (!ResourceManager.getInstance().isLoaded("Event/Chr/" 
		  + (CharaWndId.A_CHAR_DATA[49] as Hashtable)["swf"]))
		{
			// The window opens from the load callback, so it appears only after the character data
			// has loaded.
			ResourceManager.getInstance().load("Event/Chr/" 
				  + (CharaWndId.A_CHAR_DATA[49] as Hashtable)["swf"]
		  		, _openCharaWindow
			);
		}
		else
		{
			// The loader argument is not used, so null is passed when the data is already loaded.
			_openCharaWindow(null);
		}
	}
	
	/// <summary>
	/// see ISkillSynthesizeUI.
	/// </summary>
	public void enable(bool bEnable)
	{
		// This window ignores enable requests; input goes only through the character window's
		// buttons.
		return;
	}
	
	/// <summary>
	/// see ISkillSynthesizeUI.
	/// </summary>
	public void close()
	{
		// 親が終了を許可したので呼ぶ時、
		if (_charaWnd  != null) {
 			// A null callback means _charaWindowClosed does not run, so m_windowClosed is not
 			// raised and _charaWnd is left in place for release.
 			_charaWnd.close(null);		// キャラクター選択を閉じる.
		}
	}
	#endregion
	//-------------------------------------------------------
	/// <summary>
	/// キャラクターウィンドウを表示する.
	/// </summary>
	/// <param name="loader"></param>
	private void _openCharaWindow(ResourceManager.IResourceLoader loader)
	{
		// キャラクターウィンドウ
		if (_charaWnd == null) {
			// An existing window is reused; its character, window type, position and message are
			// set again on each open.
			_charaWnd = new CharaWnd(0, 745, null);
		}
		_charaWnd.changeCharacter(42);
		_charaWnd.changeWindow(0);
		_charaWnd.setParentAndPos(_parent, _WINDOW_POSITION);
		_charaWnd.setMessage(_MESSAGE, 1, _charaWindowDecided);
	}
}
