/*
 * Moves a Synchronizer through the connect, login, join and room phases, doing one step each time
 * control() is polled. The public calls store callbacks and enter a phase through _setPhase, which
 * starts the matching synchronizer request; for connect and login it also sets a deadline
 * CONNECT_TIME_OUT after the current epoch time. control() then checks response() and either
 * advances, fires the stored success callback once, or reports an error code through _callError,
 * which drops back to CLOSEING. After a login with no callback, JOIN_WAIT holds until
 * MultiNetworkManager has room data and then joins that room.
 */
using UnityEngine;
using System.Collections;

public class MultiSynchronizerController
{
	enum _PHASE
	{
		CLOSEING		= 0,
		CONNECT			= 10,
		CONNECTED		= 11,
		LOGIN			= 20,
		JOIN_WAIT		= 30,
		JOIN			= 31,

		CLOSE			= 50,
		ROOM			= 100,
		ERROR			= 1000,
	};

	/// <summary>
	/// Added to getNowEpochTime in _setPhase to set the connect and login deadlines.
	/// </summary>
	private static int					CONNECT_TIME_OUT = 15;

	private _PHASE				_phase;
	private Synchronizer		_synchronizer;
	private string				_loginId;
	private ZnCallback.IntCallback			_cbConnected;
	private ZnCallback.IntCallback			_cbError;
	private ZnCallback.DefaultCallback		_cbLogin;
	private int					_timeOut;

	public Synchronizer m_synchronizer
	{
		get {
			return this._synchronizer;
		}
	}

	public MultiSynchronizerController()
	{

	}

	public MultiSynchronizerController(Synchronizer synchronizer, string loginId)
	{
		this._synchronizer = synchronizer;
		this._loginId = loginId;
		this._setPhase(_PHASE.CLOSEING);
	}

	/// <summary>
	/// Starts in CONNECTED with no callbacks and never calls connect(), so setConnect is refused
	/// until the phase goes back to CLOSEING.
	/// </summary>
	public static MultiSynchronizerController createLocalSynchronizerController(Synchronizer synchronizer, string loginId)
	{
		MultiSynchronizerController con = new MultiSynchronizerController();

		con._synchronizer = synchronizer;
		con._loginId = loginId;
		con._phase = _PHASE.CONNECTED;

		return con;
	}

	public void release()
	{
		this._synchronizer	= null;
	}

	public void control()
	{
		switch (this._phase)
		{
		case _PHASE.CLOSEING:
			break;
		case _PHASE.CONNECT:
			if (this._synchronizer.response())
			{
				this._setPhase(_PHASE.CONNECTED);
			}

			// A synchronizer error counts only when an error callback is set, while passing the
			// deadline always counts; the error code becomes NG only when m_bError is set.
			if ((this._synchronizer.m_bError && this._cbError != null)
			    || ProfileSystem.getInstance().getNowEpochTime() > this._timeOut)
			{
				this._callError(this._synchronizer.m_bError ?
				                MultiNetworkId.SYNC_RES_NG : MultiNetworkId.SYNC_RES_DISCONNECTED);
			}
			break;
		case _PHASE.CONNECTED:
			if (this._cbConnected != null)
			{
				// The error callback is cleared first so that a late failure cannot reach the
				// caller after a success, and the connect callback is cleared after it runs so
				// later polls do nothing.
				this._cbError = null;
				this._cbConnected(this._synchronizer.m_recieveResult);
				this._cbConnected = null;
			}
			break;
		case _PHASE.LOGIN:
			if (this._synchronizer.response())
			{
				// With no login callback the controller goes on to JOIN_WAIT; otherwise it calls
				// the callback once and stays in LOGIN.
				if (this._cbLogin == null)
				{
					this._setPhase(_PHASE.JOIN_WAIT);
					break;
				}
				else
				{
					this._cbLogin();
					this._cbLogin = null;
				}
				this._cbError = null;
			}
			if (ProfileSystem.getInstance().getNowEpochTime() > this._timeOut)
			{
				this._callError(MultiNetworkId.SYNC_RES_DISCONNECTED);
			}
			break;
		case _PHASE.JOIN_WAIT:
			// Joins only after room data exists and no login callback is pending, and passes along
			// the stored error callback.
			if (MultiNetworkManager.getInstance().m_roomData != null
			    && this._cbLogin == null)
			{
				MultiRoomData	d = MultiNetworkManager.getInstance().m_roomData;
				this._synchronizer.join(d.m_roomId, this._cbError);
				this._setPhase(_PHASE.JOIN);
			}
			break;
		case _PHASE.JOIN:
			if (this._synchronizer.response())
			{
				this._setPhase(_PHASE.ROOM);
			}
			break;
		case _PHASE.CLOSE:
			if (!this._synchronizer.isConnect())
			{
				this._setPhase(_PHASE.CLOSEING);
			}
			break;
		case _PHASE.ROOM:
			// A dropped connection inside a room leads to ERROR, where control() takes no further
			// action.
			if (!this._synchronizer.isConnect())
			{
				this._setPhase(_PHASE.ERROR);
			}
			break;
		case _PHASE.ERROR:
			break;
		}
	}

	private void _setPhase(_PHASE phase)
	{
		this._phase = phase;
		switch (this._phase)
		{
		case _PHASE.CLOSEING:
			break;
		case _PHASE.CONNECT:
			this._synchronizer.connect();
			this._timeOut = ProfileSystem.getInstance().getNowEpochTime() + CONNECT_TIME_OUT;
			break;
		case _PHASE.CONNECTED:
			break;
		case _PHASE.LOGIN:
			this._synchronizer.login(this._loginId);
			this._timeOut = ProfileSystem.getInstance().getNowEpochTime() + CONNECT_TIME_OUT;
			break;
		case _PHASE.JOIN_WAIT:
			break;
		case _PHASE.JOIN:
			break;
		case _PHASE.CLOSE:
			this._synchronizer.close();
			break;
		case _PHASE.ROOM:
			break;
		case _PHASE.ERROR:
			break;
		}
	}

	public void setClose()
	{
		this._setPhase(_PHASE.CLOSE);
	}

	public void setConnect(ZnCallback.IntCallback cbConnect, ZnCallback.IntCallback cbError)
	{
		// Ignored unless the controller is closed, so a connect in progress or an open room is
		// never restarted.
		if (this._phase != _PHASE.CLOSEING)
		{
			return;
		}
		

		this._cbConnected		= cbConnect;
		this._cbError			= cbError;
		this._setPhase(_PHASE.CONNECT);
	}

	public void login(ZnCallback.DefaultCallback cbLogin, ZnCallback.IntCallback cbError)
	{
		this._cbLogin			= cbLogin;
		this._cbError			= cbError;
		this._setPhase(_PHASE.LOGIN);
	}

	public void createRoom(MultiRoomData roomData, ZnCallback.IntCallback cbError)
	{
		this._synchronizer.create(roomData.m_eventId, cbError);
		this._setPhase(_PHASE.JOIN);
	}

	public void joinRoom(MultiRoomData roomData, ZnCallback.IntCallback cbError)
	{
		this._synchronizer.join(roomData.m_roomId, cbError);
		this._setPhase(_PHASE.JOIN);
	}

	public void lockRoom(bool bLock)
	{
		this._synchronizer.lockRoom(bLock);
	}

	public void leave(string roomId)
	{
		this._synchronizer.leave(roomId);
	}

	public Hashtable getRoomResponse()
	{
		// Null outside ROOM or when the synchronizer has no response ready.
		if (this._phase == _PHASE.ROOM
		    && this._synchronizer.response())
		{
			return this._synchronizer.receiveData;
		}

		return null;
	}

	public void changeLocal()
	{
		if (this.m_synchronizer != null)
		{
			this.m_synchronizer.changeLocalSocket();
		}
	}

	private void _callError(int result)
	{
		// Without an error callback the phase stays as it is, so a timed-out phase keeps polling.
		if (this._cbError != null)
		{
			this._cbError(result);
			this._cbError = null;
			this._setPhase(_PHASE.CLOSEING);
		}
	}
}
