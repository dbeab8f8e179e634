/*
 * Each process runs its _initEvent setup lazily on its first proc call, then calls control every
 * frame. release undoes that setup only if it ran, and clears the flag so a later proc would set
 * it up again. Subclasses override the two id properties, control and the two event hooks.
 */
using System.Collections;
using pumpkin.display;

/// <summary>
/// 画面一つ分の処理 (プロセス)。ProcessMain が毎フレーム proc() を呼び、false が返ると
/// m_nextProcessId の処理に切り替える。
/// </summary>
public class ProcessBase : Sprite
{
	//! 処理IDの定数
	public const int PROCESS_ID_INVALID				= 0;
	/// <summary>
	/// These alias ProcessDefineList values, so both names always give the same number.
	/// </summary>
	public const int PROCESS_ID_SPLASH				= ProcessDefineList.TITLE_SELECT;
	public const int PROCESS_ID_BATTLE_SKIP_JOURNEY	= ProcessDefineList.BATTLESKIP_JOURNEY;
	public const int PROCESS_ID_MULTI_LOBBY_MAIN	= ProcessDefineList.MULTI_LOBBY;
	public const int PROCESS_ID_MULTI_BATTLE		= ProcessDefineList.MULTI_BATTLE_PARADE;
	public const int PROCESS_ID_QUIT				= ProcessDefineList.FINISH_GAME;
	/// <summary>
	/// Debug ids start at 1000. No ProcessDefineList value falls in 1000–1002, so they do not
	/// clash.
	/// </summary>
	public const int PROCESS_ID_DEBUG_MENU			= 1000;
	public const int PROCESS_ID_DEBUG_SCROLL_VIEW	= 1001;
	public const int PROCESS_ID_DEBUG_MONSTER_LIST	= 1002;

	private bool _bInitEvent;

	public ProcessBase()
	{
	}

	//! この処理のID
	public virtual int m_processId { get { return PROCESS_ID_INVALID; } }

	//! 終わったあとに移る処理のID
	public virtual int m_nextProcessId { get { return PROCESS_ID_INVALID; } }

	//! ウィンドウなどを載せる親
	public DisplayObjectContainer m_Parent { get { return this; } }

	//! 毎フレーム。false で終了
	public bool proc()
	{
		// Setup waits for the first frame instead of the constructor.
		if (!_bInitEvent) {
			_bInitEvent = true;
			_initEvent();
		}
		return control();
	}

	public virtual bool control()
	{
		return true;
	}

	public virtual void release()
	{
		// Runs _releaseEvent only if _initEvent ran.
		if (_bInitEvent) {
			_bInitEvent = false;
			_releaseEvent();
		}
		if (parent != null) {
			parent.removeChild(this);
		}
	}

	//! イベントスクリプトの拡張命令を登録する (最初の proc で一度だけ)
	protected virtual void _initEvent()
	{
	}

	//! _initEvent で登録したものを外す (release で)
	protected virtual void _releaseEvent()
	{
	}

	//! エリア変更の拡張命令
	protected virtual EventScriptReturnObject _cbChangeArea(ArrayList aParam)
	{
		// A null result is what the base gives for an area change.
		return null;
	}
}
