/*
 * Queues battle directions and runs them. addDirect places a direction in a wait list, and
 * _nextWait moves waiting directions into the running list. Non-pausing ones start at once, but
 * only one pausing direction starts per promotion. control ticks every running direction; when one
 * finishes it dispatches BATEVENT_DIRECT_END and releases it. If a pausing direction ends while in
 * pause mode, control promotes the next waiting ones. BATEVENT_DIRECT_COLOR_TRANS events from
 * directions are dispatched again from the manager.
 */
using System.Collections;
using pumpkin.events;
using pumpkin.display;

// 演出　制御クラス
public class DirectManager : EventDispatcherEx
{
	protected ArrayList _aList;
	protected ArrayList _aWait;
	protected bool _bPauseMode;
	/// <summary>
	/// While false, addDirect ignores new directions entirely, with no listener attached and
	/// nothing queued.
	/// </summary>
	protected bool _bAddEnable;

	public DirectManager()
	{
		_aList = new ArrayList();
		_aWait = new ArrayList();
		_bPauseMode = false;
		_bAddEnable = true;
	}
	
	
	public bool m_bAddEnable
	{
		get{ return _bAddEnable; }
		set{ _bAddEnable = value; }
	}
	
	
	public override void release()
	{
		foreach( DirectBase direct in _aList )
		{
			direct.release();
		}
		
		foreach( DirectBase direct in _aWait )
		{
			direct.release();
		}
		
		_aList = null;
		_aWait = null;
		
		base.release();
	}
	
	
	/**									子クラス解放
	 * 
	 * @memo	解放するとイベント処理に支障が出るのでそれ以外を解放する.
	 *			Battleではrelease()のタイミングでサウンドが再生されなくなった
	 */
	public void exitChild()
	{
		foreach( DirectBase direct in _aList )
		{
			direct.exit();
		}
		
		foreach( DirectBase direct in _aWait )
		{
			direct.exit();
		}
	}
	
	
	/**									制御処理
	 * 
	 */
	public void control()
	{
		int AllCnt = _aList.Count;
		
		if (AllCnt > 0)
		{
			// Builds the list of directions still running. Directions promoted during this loop
			// are appended to it and first ticked on the next control call.
			ArrayList workList = new ArrayList();
			
			for (int i = 0; i < AllCnt; i++)
			{
				DirectBase direct = _aList[i] as DirectBase;
				
				direct.control();
				
				if (direct.isEnd())
				{
					base.dispatchEvent( new BattleEvent( "BATEVENT_DIRECT_END", direct ));
					direct.release();
					
					// Only the end of a pausing direction advances the queue here; ending a
					// non-pausing one does not.
					if( _bPauseMode && direct.m_bPause )
						_nextWait(workList);
				}
				else
				{
					workList.Add(direct);
				}
			}

			_aList = workList;
		}
		else
			_nextWait(_aList);
	}

	
	/**									演出情報の登録
	 * 
	 */
	public void addDirect(DirectBase direct_)
	{
		if( _bAddEnable )
		{
			direct_.addEventListener( "BATEVENT_DIRECT_COLOR_TRANS", _cbColorTrans );
			
			_aWait.Add( direct_ );
			
			// If any running direction pauses, the new one waits until control advances the queue.
			foreach( DirectBase d in _aList )
			{
				if( d.m_bPause )
					return;
			}
			_nextWait( _aList );
		}
	}
	
	public bool isPauseMode()
	{
		return _bPauseMode;
	}
	
	protected void _nextWait( ArrayList aList )
	{
		if( _aWait.Count > 0 )
		{
			bool bWait = false;
			ArrayList aWait = new ArrayList();
			foreach( DirectBase direct in _aWait )
			{
				bool bStart = false;
				// Only the first pausing direction in the queue starts. For example, queue [A
				// pausing, B non-pausing, C pausing] starts A and B and leaves C waiting.
				if( direct.m_bPause )
				{
					if( bWait )
					{
						aWait.Add( direct );
					}
					else
					{
						bWait = true;
						bStart = true;
					}
				}
				else
				{
					bStart = true;
				}
				
				if( bStart )
				{
					_start( direct );
					aList.Add( direct );
				}
			}
			
			_aWait = aWait;
		}
		else
		{
			// Reached only with an empty queue. It recomputes pause mode from _aList, whichever
			// list was passed in.
			_updatePauseMode();
		}
	}
	
	protected virtual void _updatePauseMode()
	{
		_bPauseMode = false;
		foreach( DirectBase direct in _aList )
		{
			if( direct.m_bPause )
			{
				_bPauseMode = true;
				break;
			}
		}
	}
	
	private void _start( DirectBase direct )
	{
		if( direct != null )
		{
			if( direct.m_bPause )
			{
				// Pause mode is announced with a null parameter before the pausing direction's
				// start runs.
				base.dispatchEvent( new BattleEvent( "BATEVENT_DIRECT_PAUSE", null ) );
				_bPauseMode = true;
			}
			
			direct.start();
		}
	}
	
	
	//----------------------------------------------
	public bool isPlaying()
	{
		return (_aList.Count > 0);
	}
	
	
	//----------------------------------------------
	public void stopAll()
	{
		foreach( DirectBase direct in _aList )
		{
			// Running directions get exit and then release, while waiting ones only get release.
			direct.exit();
			direct.release();
			
			// 終了処理
			base.dispatchEvent( new BattleEvent( "BATEVENT_DIRECT_END", direct ));
		}
		_aList.Clear();
		
		foreach( DirectBase direct in _aWait )
		{
			direct.release();
		}
		_aWait.Clear();
	}
	
	private void _cbColorTrans( CEvent cevent )
	{
		BattleEvent be = (BattleEvent)cevent;
		base.dispatchEvent( new BattleEvent( "BATEVENT_DIRECT_COLOR_TRANS", be.param ) );
	}
	
	public void setPauseMenu( bool bPause )
	{
		for( int i = 0;i < _aList.Count;i++ )
		{
			DirectBase direct = _aList[ i ] as DirectBase;
			direct.setPauseMenu( bPause );
		}
	}
}
