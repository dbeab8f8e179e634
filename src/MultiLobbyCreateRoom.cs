/*
 * Runs a small phase machine. control() runs the current phase's per-call handler, while _setPhase
 * runs the new phase's entry handler at once. Init waits until ResourceManager reports loaded,
 * then moves to main, which does nothing by itself. Room creation picks a name, builds
 * MultiRoomData and goes straight to close; the next control() then reaches end, where m_bEnd
 * becomes true.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;


public class MultiLobbyCreateRoom
{
	// メンバー変数
	const int			_PHASE_INIT			= 1;
	const int			_PHASE_MAIN			= 2;
	const int			_PHASE_CREATE_ROOM	= 10;
	const int			_PHASE_CLOSE		= 100;
	const int			_PHASE_END			= 101;
	int					_phase;

	MultiRoomData		_roomData;

	public MultiLobbyCreateRoom()
	{
		_roomData		= null;
		_setPhase( _PHASE_INIT );
	}
	public bool m_bEnd
	{
		get{ return (_phase == _PHASE_END); }
	}
	public MultiRoomData m_roomData
	{
		get{ return _roomData; }
	}
	public void release()
	{
		_roomData		= null;
	}

	public void control()
	{
		switch( _phase ) {
		// 初期化
		case _PHASE_INIT:						_controlInit();					break;
		case _PHASE_MAIN:						_controlMain();					break;
		case _PHASE_CREATE_ROOM:				_controlCreateRoom();			break;
		case _PHASE_CLOSE:						_controlClose();				break;
		}
	}

	// フェーズ機能
	private void _setPhase( int phase )
	{
		_phase = phase;
		switch( _phase ) {
		case _PHASE_INIT:						_phaseInit();					break;
		case _PHASE_MAIN:						_phaseMain();					break;
		case _PHASE_CREATE_ROOM:				_phaseCreateRoom();				break;
		case _PHASE_CLOSE:						_phaseClose();					break;
		}
	}

	// 初期化
	private void _phaseInit()
	{
	}
	private void _controlInit()
	{
		// Polled on each control() call until this returns true.
		if ( ResourceManager.getInstance().isLoaded( string.Empty ) )
		{
			_setPhase( _PHASE_MAIN );
		}
	}
	// メイン
	private void _phaseMain()
	{
	}
	private void _controlMain()
	{
	}

	// ルーム作成
	private void _phaseCreateRoom()
	{
		// The random value is zero-padded to three digits, so 7 gives testroom007.
		string roomName = "testroom" + string.Format( "{0:D3}", ZnRandom.globalInstance().getRange16(0, 999) );

		_roomData	= new MultiRoomData().setup( roomName, 0 );
		_setPhase( _PHASE_CLOSE );
	}
	private void _controlCreateRoom()
	{
	}

	// 終了
	private void _phaseClose()
	{
	}
	private void _controlClose()
	{
		_setPhase( _PHASE_END );
	}
}
