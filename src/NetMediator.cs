/*
 * Runs network tasks one at a time: request queues a task, and each frame control starts the next
 * one when none is current, then advances NetManager. The result goes to _onResult, which clears
 * the current task before calling its receive and callback, so a callback can queue a follow-up
 * that starts on a later frame. initialize may run more than once, but it adds the frame listener
 * only on its first call.
 */
using System.Collections.Generic;
using pumpkin.events;

/// <summary>
/// 通信タスクの順番待ち。1件ずつ NetManager で送信し、応答をタスクの receive に渡す。
/// 毎フレーム control で進む(initialize で EnterFrame に登録する)。
/// </summary>
public class NetMediator
{
	private static NetMediator _inscance = null;
	public static NetMediator getInstance()
	{
		if( _inscance == null )
		{
			_inscance = new NetMediator();
		}
		return _inscance;
	}

	private Queue<NetTask> _queue = new Queue<NetTask>();
	private NetTask _current;
	private bool _bRegistered;

	private NetMediator()
	{
	}

	public void initialize()
	{
		restart();
		if( !_bRegistered )
		{
			_bRegistered = true;
			EnterFrame.m_dispatcher.addEventListener( CEvent.ENTER_FRAME, delegate( CEvent e ) { control(); } );
		}
	}

	// 順番待ちの追加
	public void request( NetTask task )
	{
		_queue.Enqueue( task );
	}

	// 通信中または順番待ちがあるか
	public bool isRequest()
	{
		return _current != null || _queue.Count > 0;
	}

	// 順番待ちと通信中のタスクを捨てて最初から(タイトルへ戻るとき)
	public void restart()
	{
		if( _current != null )
		{
			_current.release();
			_current = null;
		}
		while( _queue.Count > 0 )
		{
			_queue.Dequeue().release();
		}
		NetManager.getInstance().cancelAll();
		NetAccessDisp.getInstance().hide();
	}

	// 毎フレーム
	public void control()
	{
		if( _current == null && _queue.Count > 0 )
		{
			_current = _queue.Dequeue();
			if( _current.m_bDispAccess )
			{
				NetAccessDisp.getInstance().show();
			}
			NetTask task = _current;
			// The task is captured in a local so the result can be checked against _current even
			// after restart has replaced it.
			task.request( delegate( NetResult res ) { _onResult( task, res ); } );
		}
		NetManager.getInstance().control();
	}

	private void _onResult( NetTask task, NetResult res )
	{
		// restart 後に届いた古い応答は捨てる
		if( task != _current ) return;
		if( task.m_bDispAccess )
		{
			NetAccessDisp.getInstance().hide();
		}
		_current = null;
		if( task.receive( res ) )
		{
			if( task.m_cbRecv != null )
			{
				task.m_cbRecv( res );
			}
		}
		else
		{
			ProcessMain.getInstance().dispNetErrorDialog( task.m_protocolId, res.errorCode );
		}
		task.release();
	}
}
