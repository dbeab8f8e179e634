/// <summary>
/// Base for battle scene effects. start sets the running flag, after which each control call
/// forwards to the overridable _control. Subclasses report completion through _bEnd, which isEnd
/// returns, and request a pause through _bPause.
/// </summary>
public class DirectBase : EventDispatcherEx
{
	// メンバー変数
	protected bool _bPause; // Pause要求
	protected bool _bExec; // 演出実行中
	protected bool _bEnd; // 演出終了済み

	// コンストラクタ
	public DirectBase()
	{
		_bPause = false;
		_bExec = false;
		_bEnd = false;
	}

	// pause要求があるかどうか
	public bool m_bPause { get { return _bPause; } }

	// 演出の開始通知
	public virtual void start()
	{
		_bExec = true;
	}

	// 演出の終了処理
	public virtual void exit() { }

	// 演出の制御処理
	public virtual void control()
	{
		if ( _bExec ) {
			_control();
		}
	}
	protected virtual void _control() { }

	// 終了したかどうかを調べる
	public virtual bool isEnd() { return _bEnd; }

	// ポーズメニューの状態の表示設定
	public virtual void setPauseMenu( bool bPause ) { }
}
