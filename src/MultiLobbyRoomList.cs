/*
 * Builds a room list through a small phase machine that control() advances one step per call. INIT
 * waits until the resource manager reports loaded, then enters GET_LIST. The GET_LIST entry step
 * builds six rooms from fixed local data and moves straight on to MAIN. m_bEnd reports the END
 * phase. The MAIN, CLOSE and GET_LIST control steps have empty bodies.
 */
using	System.Collections;
using	System.Collections.Generic;

using	UnityEngine;

using	pumpkin;

/// <summary>
/// マルチロビールーム：ルーム一覧.
/// </summary>
public class MultiLobbyRoomList
{
	//--------------------------------------------------
	// members.
	//--------------------------------------------------
	private enum _PHASE {
		//----
		INIT		= 1,
		MAIN,

		//----
		GET_LIST	= 10,

		//----
		CLOSE		= 100,
		END,
	}

	private _PHASE					_phase;
	private List<MultiRoomData>	_aRoomList;
	private MultiRoomData			_roomData;


	//--------------------------------------------------
	// 生成と破棄.
	//--------------------------------------------------

	public MultiLobbyRoomList(
		pumpkin.display.DisplayObjectContainer	parent
	){
		this._aRoomList	= new List<MultiRoomData>();

		this._roomData	= null;
		// _setPhase runs the entry method of the new phase inside this call, so entry work is done
		// at the change and control() only runs the per-call step.
		this._setPhase(_PHASE.INIT);
	}

	/// <summary>
	/// True once the phase is END; owners poll it after calling control().
	/// </summary>
	public bool m_bEnd
	{
		get { return this._phase == _PHASE.END; }
	}

	public MultiRoomData m_roomData
	{
		get { return this._roomData; }
	}

	public void release()
	{
		// Clears the list and the selected room but leaves the phase as it is.
		this._aRoomList.Clear();

		this._roomData	= null;
	}

	//--------------------------------------------------
	// 制御.
	//--------------------------------------------------
	public void control()
	{
		switch (this._phase)
		{
		case _PHASE.INIT		: this._controlInit();		break;
		case _PHASE.MAIN		: this._controlMain();		break;
		case _PHASE.GET_LIST	: this._controlGetList();	break;
		case _PHASE.CLOSE		: this._controlClose();		break;
		}
	}

	//--------------------------------------------------
	// フェーズ変更.
	//--------------------------------------------------
	private void _setPhase(_PHASE phase)
	{
		this._phase = phase;
		switch (this._phase)
		{
		case _PHASE.INIT		: _phaseInit();		break;
		case _PHASE.MAIN		: _phaseMain();		break;
		case _PHASE.GET_LIST	: _phaseGetList();	break;
		case _PHASE.CLOSE		: _phaseClose();	break;
		}
	}

	//--------------------------------------------------
	// フェーズ：初期化.
	//--------------------------------------------------
	private void _phaseInit()
	{
	}

	//--------------------------------------------------
	// 制御：初期化.
	//--------------------------------------------------
	private void _controlInit()
	{
		if (ResourceManager.getInstance().isLoaded(string.Empty))
		{
			this._setPhase(_PHASE.GET_LIST);
		}
	}

	//--------------------------------------------------
	// フェーズ：メイン処理.
	//--------------------------------------------------
	private void _phaseMain()
	{}

	//--------------------------------------------------
	// 制御：メイン処理.
	//--------------------------------------------------
	private void _controlMain()
	{}

	//--------------------------------------------------
	// フェーズ：一覧取得.
	//--------------------------------------------------
	private void _phaseGetList()
	{
		// n runs from 0 to 5 inclusive, so six rooms are built, with ids Room0 to Room5 before the
		// override below.
		for(int n = 0; n <= 5; ++n)
		{
			Hashtable	data	= this._createRoomData(n);

			//一時対処
			if (n == 0)
			{
				// Only room 0 gets a new id: "random" followed by the value from getRange16(11,
				// 0x100).
				data["roomId"] = "random" + ZnRandom.globalInstance().getRange16(11, 0x100);
			}
			// Only roomId and bPassword from the Hashtable are carried into MultiRoomData, and 0
			// is passed as setup's second argument.
			MultiRoomData	roomData	= new MultiRoomData().setup(AScomp.toString(data["roomId"]), 0);
			roomData.m_bPassWord	= (bool)data["bPassword"];
			this._aRoomList.Add(roomData);
		}


		// The switch to MAIN happens inside the GET_LIST entry, so _controlGetList is never
		// reached through control().
		this._setPhase(_PHASE.MAIN);
	}

	//--------------------------------------------------
	// 制御：一覧取得.
	//--------------------------------------------------
	private void _controlGetList()
	{}

	private Hashtable		_createRoomData(int no)
	{
		Hashtable	result	= new Hashtable();
		result["roomId"]		= "Room" + no;
		result["userName"]		= "ユーザー名テスト";
		result["bPassword"]		= false;
		return result;
	}

	//--------------------------------------------------
	// フェーズ：終了処理.
	//--------------------------------------------------
	private void _phaseClose()
	{}

	//--------------------------------------------------
	// 制御：終了処理.
	//--------------------------------------------------
	private void _controlClose()
	{}
}
