using System;
using System.Collections;

/// <summary>
/// 通信タスクの基底。NetMediator が順番に request を呼び、応答を receive に渡す。
/// receive が true を返せば受信コールバックを呼び、false ならエラーダイアログを出す。
/// </summary>
public abstract class NetTask
{
	protected Hashtable _param = new Hashtable();
	private ZnCallback.NetResultCallback _cbRecv;
	private bool _bDispAccess;

	// bDispAccess: 通信中表示を出すか(URL直接取得のタスクは出さない)
	public NetTask( ZnCallback.NetResultCallback cbRecv, bool bDispAccess )
	{
		_cbRecv = cbRecv;
		_bDispAccess = bDispAccess;
	}

	public virtual void release()
	{
		_param = null;
		_cbRecv = null;
	}

	/// <summary>
	/// プロトコルID(URL直接取得のタスクは0)
	/// </summary>
	public abstract int m_protocolId { get; }

	/// <summary>
	/// プロトコル送信
	/// </summary>
	public abstract void request( NetSender.EndCallback cbResult );

	/// <summary>
	/// プロトコル受信。処理できたら true
	/// </summary>
	public abstract bool receive( NetResult res );

	public bool m_bDispAccess
	{
		get { return _bDispAccess; }
	}

	public ZnCallback.NetResultCallback m_cbRecv
	{
		get { return _cbRecv; }
	}

	/// <summary>
	/// 通信できなかったときのリトライ確認
	/// </summary>
	protected void _cbRetry( Action<object> retryProc, ZnCallback.DefaultCallback endProc )
	{
		ProcessMain.getInstance().dispNetRetryDialog( retryProc, endProc );
	}

	/// <summary>
	/// 各応答に共通の受信処理: サーバ時刻、ユーザー情報一式、ミッション
	/// </summary>
	protected void _receiveCommon( NetResult res )
	{
		Hashtable data = res.data;
		if( data.ContainsKey( "serverTime" ) )
		{
			ProfileSystem.getInstance().setServerTime( AScomp.toInt( data[ "serverTime" ] ) );
		}
		// inquiryId があればユーザー情報一式(ログイン時)
		if( data.ContainsKey( "inquiryId" ) )
		{
			ProfileSystem.getInstance().setLoginProfile( data );
		}
		if( data[ "aMission" ] is ArrayList )
		{
			ProfileSystem.getInstance().m_mission.setProfile( data[ "aMission" ] as ArrayList );
		}
	}
}
