/*
 * Implements the built-in commands of the event script VM. The constructor binds each command id
 * to a callback on EventScriptVM and fills a table of per-frame executors indexed by the same ids.
 * When a script calls a command, the VM runs its callback with the argument list. The callback
 * either returns a result at once, or stores the id in _activeCommand and puts the VM to sleep.
 * control(), called each frame, runs that executor until the awaited state is reached, then clears
 * _activeCommand and resumes the VM through _VM.wakeup with the result. Some waits end instead
 * through window, mouse or network callbacks. Waiting commands share _aArg, the frame counters and
 * a few flags, so these fields describe one pending command at a time.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;

#region EventScriptInternalCommandクラス

/**
*	スクリプト内部コマンド実行処理クラス
*/
public class EventScriptInternalCommand {
	
	/// <summary>
	/// Signature of the per-frame executors held in _aInternalCommand. control() discards the bool
	/// each one returns, so the value has no effect on scheduling.
	/// </summary>
	private delegate bool InternalFunc();	//!< 内部コマンド呼び出し用
	
	#region メンバ変数
	
	/// <summary>
	/// Set once in the constructor. Every callback is registered on this VM, and every wait started
	/// here ends with a call to its wakeup.
	/// </summary>
	private EventScriptVM		_VM;					//!< VMのポインタ
	/// <summary>
	/// Indexed directly by command id and sized 483, so the largest id used (407) fits. Ids without
	/// an executor stay null, and control() skips them.
	/// </summary>
	private InternalFunc[]		_aInternalCommand;		//!< 内部コマンドの実行処理
	/// <summary>
	/// Id of the command whose executor control() runs each frame, or _DISABLE_COMMAND when nothing
	/// is pending. Waiting callbacks set it, and the matching executor or close callback resets it
	/// when the wait ends.
	/// </summary>
	private int					_activeCommand;			//!< アクティブなコマンド
	/// <summary>
	/// The value and flag set by PAIRINGCALL, exposed read-only through the properties below. In
	/// this class only the constructor and reset() clear them.
	/// </summary>
	private int					_pairingCallValue;		//!< ペアリングコールの値
	private bool				_bPairingCallRequest;	//!< ペアリングコールの要求フラグ
	/// <summary>
	/// The value and flag set by PROC, exposed like the pairing pair. A later PROC before reset()
	/// overwrites the value.
	/// </summary>
	private int					_processChangeValue;	//!< プロセス変更の値
	private bool				_bProcessChangeRequest;	//!< プロセス変更の要求フラグ
	/// <summary>
	/// Argument list of the command now waiting, kept as a reference to the VM's list so executors
	/// and reply delegates can read it after the callback has returned. Executors, reset() and some
	/// callbacks set it back to null.
	/// </summary>
	private ArrayList			_aArg;					//!< 引数情報(最大6)
	/// <summary>
	/// Target and running count shared by WAIT and EQUESTMESSAGE. The count grows by
	/// ASutil.GetProgressFrame() on each control() call, and the wait ends once it reaches the
	/// target.
	/// </summary>
	private int					_waitFrameValue;		//!< WAIT：終了までのフレーム数
	private int					_waitFrameCount;		//!< WAIT：現在のフレーム数
	
	
	/// <summary>
	/// Set by the EQUEST message window's completion delegate. The executor closes the window only
	/// after this flag and the sound flag are both true.
	/// </summary>
	private bool				_bWindowClick;
	/// <summary>
	/// Makes EQUESTMESSAGE call close() once, even though its executor keeps running until the
	/// window reports closed.
	/// </summary>
	private bool				_bWindowCloseCallDone;	/**< ウィンドウを閉じるコールバックを行ったかどうか */
	/// <summary>
	/// Sound id for EQUESTMESSAGE; a -1 from the script is replaced by 2 in the callback.
	/// </summary>
	private int					_playSeNo;				/**< 演奏するSEの番号 */
	/// <summary>
	/// Makes the EQUESTMESSAGE sound play once. The close step also waits for this flag.
	/// </summary>
	private bool				_bSePlayCallDone;		/**< SE演奏を行ったかどうか */
	
	/// <summary>
	/// Sentinel for _activeCommand. control() compares against it before indexing, since -1 is not
	/// a valid table index.
	/// </summary>
	private const int			_DISABLE_COMMAND = -1;
	
	/// <summary>
	/// Reply flag cleared before a request by EQUESTSENDACCEPTPROTOCOL, EQUESTDETAILTASK and
	/// SENDTUTORIALOFF. The replies of the first and last set it to true, and their executors poll
	/// it.
	/// </summary>
	private bool				_bRecieve;
	
	/// <summary>
	/// Script-local flag store keyed by the boxed int id, holding argument objects exactly as
	/// passed. reset() does not clear it, so flags persist for the life of this object.
	/// </summary>
	private Hashtable			_oLocalFlag;			/**< ローカルフラグテーブル */
	
	private const string		_WAITCLICK_CBNAME = "ScriptCommand CMD_WAITCLICK";
	
	/// <summary>
	/// Created by the three YESNOSELECT variants and ticked by control(). It is released either by
	/// _cbCloseYesNo or by reset().
	/// </summary>
	private WindowYesNoWindow	_yesnoWindow;			/**< Yes/Noウィンドウ */
	/// <summary>
	/// Built by CREATESELECTWINDOW, filled by ADDSELECTWINDOW and opened by EXECSELECTWINDOW. It is
	/// released by _cbSelectWindow, by reset(), or by the next CREATESELECTWINDOW.
	/// </summary>
	private WindowMenu			_selectWindow;			/**< 選択ウィンドウ */
	
	/// <summary>
	/// A new CharaWnd for each EQUESTMESSAGE. The executor releases it and sets this to null once
	/// the window reports closed.
	/// </summary>
	private CharaWnd			_equestMessageWnd;		/**< EQUESTメッセージウィンドウ */
	
	/// <summary>
	/// Stays null while EQUESTDETAILTASK waits for a network reply. Its executor does nothing until
	/// the window exists.
	/// </summary>
	private QuestDetailWindow	_questDetailWindow;		/**< クエスト詳細ウィンドウ */
	
	/// <summary>
	/// Integer array visible to scripts, created by CREATEARRAY and found by id. It holds its own
	/// copy of the argument list, so later changes to the list the VM passed in do not reach it.
	/// </summary>
	private class esicArrayData
	{
		private int		_id;
		private ArrayList	_aArray;
		
		public esicArrayData(int id, ArrayList aArg)
		{
			_id = id;
			// Clone() copies the list object itself (the elements are shared), unlike _aArg, which
			// keeps the VM's reference.
			_aArray = aArg.Clone() as ArrayList;
		}
		
		public int m_id
		{
			get{ return _id; }
		}
		
		public ArrayList m_aArray
		{
			get{ return _aArray; }
		}
		
		public int indexOf(int num)
		{
			// Delegates to AScomp.indexOf over the stored list and returns its result unchanged.
			return AScomp.indexOf(_aArray, num);
		}
		
		public int length()
		{
			return _aArray.Count;
		}
		
		public int getNum(int index)
		{
			// Elements are whatever objects the script passed, so each read goes through
			// AScomp.toInt. The index must lie within 0..Count-1.
			return AScomp.toInt(_aArray[index]);
		}
		
		public void setNum(int index,int num)
		{
			// Replaces the element with a boxed int. The index must already exist, because an
			// ArrayList indexer does not grow the list.
			_aArray[index] = num;
		}
	}
	/// <summary>
	/// Every array made by CREATEARRAY since construction or the last reset(). Lookups scan it in
	/// creation order.
	/// </summary>
	private ArrayList _aArray;
	/// <summary>
	/// Source of the clip manager, adventure system manager, message and telop windows, and the
	/// wait mark. The constructor falls back to the singleton when no manager is given.
	/// </summary>
	private EventScriptManager		_manager;
	
	/// <summary>
	/// Created by OPENTUTORIALGUIDE. It is released by that command's executor when its control()
	/// returns false, or by release().
	/// </summary>
	private TutorialGuideWindow		_tutorialGuideWindow;	/**< チュートリアルガイドウィンドウ */
	/// <summary>
	/// Shared by OPENTUTORIALGUIDE and OPENINSTAYOUTPOP. It is false while the preloaded sound is
	/// pending and true once the window has been opened.
	/// </summary>
	private bool					_bSeInformation;		/**< 情報ウィンドウのSE再生が行われたかどうか */
	/// <summary>
	/// Created by OPENINSTAYOUTPOP and released by its executor when its control() returns false.
	/// </summary>
	private PopInStayOutWindow		_popInStayOutWindow;	/**< ポップインステイアウトウィンドウ */

	/// <summary>
	/// Created by TRAILERMESSAGE. It is released by _cbTRAILERMESSAGE when the message completes,
	/// or by release().
	/// </summary>
	private EventTrailerMessage	_trailer;		//　予告メッセージ
	#endregion

	/// <summary>
	/// Each id is bound on its own, so registration order does not matter. The ids registered here
	/// without an executor slot, such as 139, do not schedule one in their callbacks either.
	/// </summary>
	public EventScriptInternalCommand(EventScriptVM VM, EventScriptManager manager=null)
	{
		_manager = (manager != null) ? manager : EventScriptManager.getInstance();
		
		_VM = VM;
		// The VM calls the bound callback with the command's argument list when a script invokes
		// that id. The callback's return value, or null, becomes the command's immediate result.
		_VM.registerInternalCommandCallBack( 100, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MYTEST) );
		_VM.registerInternalCommandCallBack( 101, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_PAIRINGCALL) );
		_VM.registerInternalCommandCallBack( 102, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EXECSCRIPT) );
		_VM.registerInternalCommandCallBack( 103, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_WAIT) );
		_VM.registerInternalCommandCallBack( 104, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_PROC) );
		_VM.registerInternalCommandCallBack( 105, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ITEMGET) );
		
		_VM.registerInternalCommandCallBack( 106, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_FADEIN) );
		_VM.registerInternalCommandCallBack( 107, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_FADEOUT) );
		_VM.registerInternalCommandCallBack( 109, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCLOAD) );
		_VM.registerInternalCommandCallBack( 110, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCREADY) );
		_VM.registerInternalCommandCallBack( 111, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCMAKE) );
		_VM.registerInternalCommandCallBack( 112, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCDELETE) );
		_VM.registerInternalCommandCallBack( 113, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCFADEIN) );
		_VM.registerInternalCommandCallBack( 114, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCFADEOUT) );
		_VM.registerInternalCommandCallBack( 115, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCMOVE) );
		_VM.registerInternalCommandCallBack( 116, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCLABEL) );
		_VM.registerInternalCommandCallBack( 117, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCMASK) );
		_VM.registerInternalCommandCallBack( 118, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCUNMASK) );
		
		
		_VM.registerInternalCommandCallBack( 120, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCWAIT) );
		_VM.registerInternalCommandCallBack( 121, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCCOLOR) );
		_VM.registerInternalCommandCallBack( 122, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCBUTTON) );
		_VM.registerInternalCommandCallBack( 123, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCFILTER) );
		
		_VM.registerInternalCommandCallBack( 124, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_SEPLAY) );			//SE再生
		_VM.registerInternalCommandCallBack( 125, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MEPLAYNORESUME) );	//ME再生
		_VM.registerInternalCommandCallBack( 126, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_WAITME) );		//ME再生完了待ち
		_VM.registerInternalCommandCallBack( 127, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_BGMLOAD) );		//BGMロード
		_VM.registerInternalCommandCallBack( 128, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_BGMPLAY) );		//BGM再生
		_VM.registerInternalCommandCallBack( 129, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_BGMSTOP) );		//BGM停止
		_VM.registerInternalCommandCallBack( 131, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_BGMFADEOUT) );	//BGM フェードアウト開始
		_VM.registerInternalCommandCallBack( 130, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_BGMRESUME) );	//BGM 再生再開
		_VM.registerInternalCommandCallBack( 132, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_SHAKE) );		//画面振動発生

		_VM.registerInternalCommandCallBack( 119, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCDISP) );	//クリップ表示にする

		_VM.registerInternalCommandCallBack( 150, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRMAKE) );
		_VM.registerInternalCommandCallBack( 151, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRDELETE) );
		_VM.registerInternalCommandCallBack( 152, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRSPOT) );
		_VM.registerInternalCommandCallBack( 153, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRIN) );
		_VM.registerInternalCommandCallBack( 154, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHROUT) );
		_VM.registerInternalCommandCallBack( 155, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHROFSMOVE) );
		_VM.registerInternalCommandCallBack( 156, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRUPTDATE) );
		_VM.registerInternalCommandCallBack( 157, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRANIM) );
		_VM.registerInternalCommandCallBack( 158, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRWAIT) );
		_VM.registerInternalCommandCallBack( 159, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRSETPRM) );
		_VM.registerInternalCommandCallBack( 160, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRMASK) );
		_VM.registerInternalCommandCallBack( 161, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRMASK2) );
		_VM.registerInternalCommandCallBack( 162, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MCFLIP) );
		_VM.registerInternalCommandCallBack( 163, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRFLIP) );
		_VM.registerInternalCommandCallBack( 164, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRAUTOADJUST) );
		_VM.registerInternalCommandCallBack( 165, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRVISIBLE) );
		_VM.registerInternalCommandCallBack( 166, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRFADEIN) );
		_VM.registerInternalCommandCallBack( 167, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRFADEOUT) );
		_VM.registerInternalCommandCallBack( 168, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRPOSITION) );
		_VM.registerInternalCommandCallBack( 169, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRMOVE) );
		_VM.registerInternalCommandCallBack( 170, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHREMO) );
		
		_VM.registerInternalCommandCallBack( 133, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MESPRINT) );
		_VM.registerInternalCommandCallBack( 134, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MESCLOSE) );
		_VM.registerInternalCommandCallBack( 135, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MESALIGN) );
		_VM.registerInternalCommandCallBack( 136, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_MESCLEAR) );
		_VM.registerInternalCommandCallBack( 137, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_TELOPPRINT) );
		_VM.registerInternalCommandCallBack( 138, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_TELOPCLOSE) );
		
		_VM.registerInternalCommandCallBack( 139, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRLOAD) );
		_VM.registerInternalCommandCallBack( 140, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRPRINT) );
		_VM.registerInternalCommandCallBack( 141, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHRCLOSE) );
		
		_VM.registerInternalCommandCallBack( 142, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_YESNOSELECT) );
		_VM.registerInternalCommandCallBack( 143, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_YESNOSELECTPOS) );
		_VM.registerInternalCommandCallBack( 144, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_YESNOSELECTEX) );
		
		_VM.registerInternalCommandCallBack( 145, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_WAITCLICK) );
		
		_VM.registerInternalCommandCallBack( 146, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CREATESELECTWINDOW) );
		_VM.registerInternalCommandCallBack( 147, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ADDSELECTWINDOW) );
		_VM.registerInternalCommandCallBack( 148, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EXECSELECTWINDOW) );
		
		_VM.registerInternalCommandCallBack( 149, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_SETEVENTOFFTMP) );
		
		_VM.registerInternalCommandCallBack( 171, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EQUESTACCEPTDISP) );
		_VM.registerInternalCommandCallBack( 172, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EQUESTCLEARDISP) );
		_VM.registerInternalCommandCallBack( 173, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EQUESTCONTINUEDISP) );
		_VM.registerInternalCommandCallBack( 174, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EQUESTMESSAGE) );
		_VM.registerInternalCommandCallBack( 175, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EQUESTDETAILTASK) );
		_VM.registerInternalCommandCallBack( 176, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EQUESTVISIBLETITLE) );
		_VM.registerInternalCommandCallBack( 177, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EQUESTVISIBLEITEM) );
		_VM.registerInternalCommandCallBack( 178, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EQUESTSENDACCEPTPROTOCOL) );
		_VM.registerInternalCommandCallBack( 179, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EQUESTGETSTATUS) );
		_VM.registerInternalCommandCallBack( 180, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EQUESTFINISHDELIVERY) );
		
		_VM.registerInternalCommandCallBack( 181, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_DQWSETVISIBLE) );
		
		_VM.registerInternalCommandCallBack( 182, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_SETCURSORICONCLIENT) );
		
		_VM.registerInternalCommandCallBack( 183, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_SETLOCALFLAG) );
		_VM.registerInternalCommandCallBack( 184, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_GETLOCALFLAG) );
		
		_VM.registerInternalCommandCallBack( 185, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ISREMOTEMONSTERINPARTY) );
		_VM.registerInternalCommandCallBack( 186, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ISSKYMONSTERINPARTY) );
		_VM.registerInternalCommandCallBack( 187, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ISHUGEMONSTERINPARTY) );
		_VM.registerInternalCommandCallBack( 188, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ISREMOTEMONSTERINCARAVAN) );
		_VM.registerInternalCommandCallBack( 189, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ISSKYMONSTERINCARAVAN) );
		_VM.registerInternalCommandCallBack( 190, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ISHUGEMONSTERINCARAVAN) );
		
		_VM.registerInternalCommandCallBack( 191, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_NEWTITLETASK) );
		_VM.registerInternalCommandCallBack( 192, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ISSCRIPTBLOCK) );
		_VM.registerInternalCommandCallBack( 328, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_EXECDONEINTROJS) );
		
		_VM.registerInternalCommandCallBack( 329, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_SENDTUTORIALOFF) );
		_VM.registerInternalCommandCallBack( 108, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_WHITEOUT) );

		_VM.registerInternalCommandCallBack( 193, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ISHAVEITEM) );
		_VM.registerInternalCommandCallBack( 194, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_GETITEMNUM) );

		_VM.registerInternalCommandCallBack( 195, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CHANGECAMPICON) );
		
		// The script array commands use ids 336 to 339. All of them return at once.
		_VM.registerInternalCommandCallBack( 336, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_CREATEARRAY) );
		_VM.registerInternalCommandCallBack( 337, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ARRAYLENGTH) );
		_VM.registerInternalCommandCallBack( 338, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ARRAYINDEXOF) );
		_VM.registerInternalCommandCallBack( 339, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ARRAYGET) );
		
		_VM.registerInternalCommandCallBack( 335, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_GETFLAGDATA) );
		
		_VM.registerInternalCommandCallBack( 407, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_RUNRESOURCEDL) );
		
		_VM.registerInternalCommandCallBack( 196, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_OPENTUTORIALGUIDE) );
		
		_VM.registerInternalCommandCallBack( 197, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_OPENINSTAYOUTPOP) );
		
		_VM.registerInternalCommandCallBack( 342, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_GETGOLD) );
		
		_VM.registerInternalCommandCallBack( 343, new EventScriptVM.EventScriptCallback(_commandCallBack_CMD_ADDGOLD) );
		_VM.registerInternalCommandCallBack( 347, new EventScriptVM.EventScriptCallback(_commandCallback_CMD_CHECKPERIOD) );

		_VM.registerInternalCommandCallBack( 348, new EventScriptVM.EventScriptCallback(_commandCallback_CMD_TRAILERMESSAGE) );
				
		// The executor table uses the same ids as the registrations above. A callback that
		// schedules an id with no entry here leaves the VM asleep, because control() skips null
		// slots.
		_aInternalCommand = new InternalFunc[483];
		_aInternalCommand[100] = new InternalFunc(_commandExecute_CMD_MYTEST);
		_aInternalCommand[101] = new InternalFunc(_commandExecute_CMD_PAIRINGCALL);
		_aInternalCommand[102] = new InternalFunc(_commandExecute_CMD_EXECSCRIPT );
		_aInternalCommand[103] = new InternalFunc(_commandExecute_CMD_WAIT);
		_aInternalCommand[104] = new InternalFunc(_commandExecute_CMD_PROC);
		_aInternalCommand[105] = new InternalFunc(_commandExecute_CMD_ITEMGET);
		_aInternalCommand[106] = new InternalFunc(_commandExecute_CMD_FADEIN);
		_aInternalCommand[107] = new InternalFunc(_commandExecute_CMD_FADEOUT);
		_aInternalCommand[109] = new InternalFunc(_commandExecute_CMD_MCLOAD);
		_aInternalCommand[110] = new InternalFunc(_commandExecute_CMD_MCREADY);
		_aInternalCommand[111] = new InternalFunc(_commandExecute_CMD_MCMAKE);
		_aInternalCommand[112] = new InternalFunc(_commandExecute_CMD_MCDELETE);
		_aInternalCommand[113] = new InternalFunc(_commandExecute_CMD_MCFADEIN);
		_aInternalCommand[114] = new InternalFunc(_commandExecute_CMD_MCFADEOUT);
		_aInternalCommand[115] = new InternalFunc(_commandExecute_CMD_MCMOVE);
		_aInternalCommand[116] = new InternalFunc(_commandExecute_CMD_MCLABEL);
		_aInternalCommand[117] = new InternalFunc(_commandExecute_CMD_MCMASK);
		_aInternalCommand[118] = new InternalFunc(_commandExecute_CMD_MCUNMASK);
		_aInternalCommand[120] = new InternalFunc(_commandExecute_CMD_MCWAIT);
		_aInternalCommand[121] = new InternalFunc(_commandExecute_CMD_MCCOLOR);
		_aInternalCommand[122] = new InternalFunc(_commandExecute_CMD_MCBUTTON);
		_aInternalCommand[123] = new InternalFunc(_commandExecute_CMD_MCFILTER);
		
		_aInternalCommand[124] = new InternalFunc(_commandExecute_CMD_SEPLAY);
		_aInternalCommand[125] = new InternalFunc(_commandExecute_CMD_MEPLAYNORESUME);
		_aInternalCommand[126] = new InternalFunc(_commandExecute_CMD_WAITME);
		_aInternalCommand[127] = new InternalFunc(_commandExecute_CMD_BGMLOAD);
		_aInternalCommand[128] = new InternalFunc(_commandExecute_CMD_BGMPLAY);
		_aInternalCommand[129] = new InternalFunc(_commandExecute_CMD_BGMSTOP);
		_aInternalCommand[131] = new InternalFunc(_commandExecute_CMD_BGMFADEOUT);
		_aInternalCommand[130] = new InternalFunc(_commandExecute_CMD_BGMRESUME);
		_aInternalCommand[132] = new InternalFunc(_commandExecute_CMD_SHAKE);
		
		_aInternalCommand[119] = new InternalFunc(_commandExecute_CMD_MCDISP);		//クリップ表示にする
		
		_aInternalCommand[133] = new InternalFunc(_commandExecute_CMD_MESPRINT);
		_aInternalCommand[134] = new InternalFunc(_commandExecute_CMD_MESCLOSE);
		_aInternalCommand[135] = new InternalFunc(_commandExecute_CMD_MESALIGN);
		_aInternalCommand[136] = new InternalFunc(_commandExecute_CMD_MESCLEAR);
		_aInternalCommand[137] = new InternalFunc(_commandExecute_CMD_TELOPPRINT);
		_aInternalCommand[138] = new InternalFunc(_commandExecute_CMD_TELOPCLOSE);
		
		_aInternalCommand[150] = new InternalFunc(_commandExecute_CMD_CHRMAKE);
		_aInternalCommand[151] = new InternalFunc(_commandExecute_CMD_CHRDELETE);
		_aInternalCommand[152] = new InternalFunc(_commandExecute_CMD_CHRSPOT);
		_aInternalCommand[153] = new InternalFunc(_commandExecute_CMD_CHRIN);
		_aInternalCommand[154] = new InternalFunc(_commandExecute_CMD_CHROUT);
		_aInternalCommand[155] = new InternalFunc(_commandExecute_CMD_CHROFSMOVE);
		_aInternalCommand[156] = new InternalFunc(_commandExecute_CMD_CHRUPTDATE);
		_aInternalCommand[157] = new InternalFunc(_commandExecute_CMD_CHRANIM);
		_aInternalCommand[158] = new InternalFunc(_commandExecute_CMD_CHRWAIT);
		_aInternalCommand[159] = new InternalFunc(_commandExecute_CMD_CHRSETPRM);
		_aInternalCommand[160] = new InternalFunc(_commandExecute_CMD_CHRMASK);
		_aInternalCommand[161] = new InternalFunc(_commandExecute_CMD_CHRMASK2);
		_aInternalCommand[162] = new InternalFunc(_commandExecute_CMD_MCFLIP);
		_aInternalCommand[163] = new InternalFunc(_commandExecute_CMD_CHRFLIP);
		_aInternalCommand[164] = new InternalFunc(_commandExecute_CMD_CHRAUTOADJUST);
		_aInternalCommand[165] = new InternalFunc(_commandExecute_CMD_CHRVISIBLE);
		_aInternalCommand[166] = new InternalFunc(_commandExecute_CMD_CHRFADEIN);
		_aInternalCommand[167] = new InternalFunc(_commandExecute_CMD_CHRFADEOUT);
		_aInternalCommand[168] = new InternalFunc(_commandExecute_CMD_CHRPOSITION);
		_aInternalCommand[169] = new InternalFunc(_commandExecute_CMD_CHRMOVE);
		_aInternalCommand[169] = new InternalFunc(_commandExecute_CMD_CHRMOVE);
		_aInternalCommand[170] = new InternalFunc(_commandExecute_CMD_CHREMO);
		
		_aInternalCommand[140] = new InternalFunc(_commandExecute_CMD_CHRPRINT);
		_aInternalCommand[141] = new InternalFunc(_commandExecute_CMD_CHRCLOSE);
		
		_aInternalCommand[142] = new InternalFunc(_commandExecute_CMD_YESNOSELECT);
		_aInternalCommand[143] = new InternalFunc(_commandExecute_CMD_YESNOSELECTPOS);
		_aInternalCommand[144] = new InternalFunc(_commandExecute_CMD_YESNOSELECTEX);
		
		_aInternalCommand[145] = new InternalFunc(_commandExecute_CMD_WAITCLICK);
		
		_aInternalCommand[146] = new InternalFunc(_commandExecute_CMD_CREATESELECTWINDOW);
		_aInternalCommand[147] = new InternalFunc(_commandExecute_CMD_ADDSELECTWINDOW);
		_aInternalCommand[148] = new InternalFunc(_commandExecute_CMD_EXECSELECTWINDOW);
		
		_aInternalCommand[149] = new InternalFunc(_commandExecute_CMD_SETEVENTOFFTMP);
		
		_aInternalCommand[171] = new InternalFunc(_commandExecute_CMD_EQUESTACCEPTDISP);
		_aInternalCommand[172] = new InternalFunc(_commandExecute_CMD_EQUESTCLEARDISP);
		_aInternalCommand[173] = new InternalFunc(_commandExecute_CMD_EQUESTCONTINUEDISP);
		_aInternalCommand[174] = new InternalFunc(_commandExecute_CMD_EQUESTMESSAGE);
		_aInternalCommand[175] = new InternalFunc(_commandExecute_CMD_EQUESTDETAILTASK);
		_aInternalCommand[176] = new InternalFunc(_commandExecute_CMD_EQUESTVISIBLETITLE);
		_aInternalCommand[177] = new InternalFunc(_commandExecute_CMD_EQUESTVISIBLEITEM);
		_aInternalCommand[178] = new InternalFunc(_commandExecute_CMD_EQUESTSENDACCEPTPROTOCOL);
		_aInternalCommand[179] = new InternalFunc(_commandExecute_CMD_EQUESTGETSTATUS);
		_aInternalCommand[180] = new InternalFunc(_commandExecute_CMD_EQUESTFINISHDELIVERY);
		
		_aInternalCommand[181] = new InternalFunc(_commandExecute_CMD_DQWSETVISIBLE);
		
		_aInternalCommand[182] = new InternalFunc(_commandExecute_CMD_SETCURSORICONCLIENT);
		
		_aInternalCommand[183] = new InternalFunc(_commandExecute_CMD_SETLOCALFLAG);
		_aInternalCommand[184] = new InternalFunc(_commandExecute_CMD_GETLOCALFLAG);
		
		_aInternalCommand[185] = new InternalFunc(_commandExecute_CMD_ISREMOTEMONSTERINPARTY);
		_aInternalCommand[188] = new InternalFunc(_commandExecute_CMD_ISREMOTEMONSTERINCARAVAN);
		_aInternalCommand[186] = new InternalFunc(_commandExecute_CMD_ISSKYMONSTERINPARTY);
		_aInternalCommand[189] = new InternalFunc(_commandExecute_CMD_ISSKYMONSTERINCARAVAN);
		_aInternalCommand[187] = new InternalFunc(_commandExecute_CMD_ISHUGEMONSTERINPARTY);
		_aInternalCommand[190] = new InternalFunc(_commandExecute_CMD_ISHUGEMONSTERINCARAVAN);
		
		_aInternalCommand[191] = new InternalFunc(_commandExecute_CMD_NEWTITLETASK);
		_aInternalCommand[192] = new InternalFunc(_commandExecute_CMD_ISSCRIPTBLOCK);
		_aInternalCommand[328] = new InternalFunc(_commandExecute_CMD_EXECDONEINTROJS);
		
		_aInternalCommand[329] = new InternalFunc(_commandExecute_CMD_SENDTUTORIALOFF);
		// WHITEOUT has its own slot at 108, but its callback schedules slot 107. Both executors
		// run the same fade-stop check.
		_aInternalCommand[108] = new InternalFunc(_commandExecute_CMD_WHITEOUT);
		
		_aInternalCommand[193] = new InternalFunc(_commandExecute_CMD_ISHAVEITEM);
		_aInternalCommand[194] = new InternalFunc(_commandExecute_CMD_GETITEMNUM);
		
		_aInternalCommand[195] = new InternalFunc(_commandExecute_CMD_CHANGECAMPICON);
		
		_aInternalCommand[336] = new InternalFunc(_commandExecute_CMD_CREATEARRAY);
		_aInternalCommand[337] = new InternalFunc(_commandExecute_CMD_ARRAYLENGTH);
		_aInternalCommand[338] = new InternalFunc(_commandExecute_CMD_ARRAYINDEXOF);
		_aInternalCommand[339] = new InternalFunc(_commandExecute_CMD_ARRAYGET);
		
		_aInternalCommand[335] = new InternalFunc(_commandExecute_CMD_GETFLAGDATA);
		
		_aInternalCommand[407] = new InternalFunc(_commandExecute_CMD_RUNRESOURCEDL);
		
		_aInternalCommand[196] = new InternalFunc(_commandExecute_CMD_OPENTUTORIALGUIDE);
		
		_aInternalCommand[197] = new InternalFunc(_commandExecute_CMD_OPENINSTAYOUTPOP);
		
		_aInternalCommand[342] = new InternalFunc(_commandExecute_CMD_GETGOLD);
		
		_aInternalCommand[343] = new InternalFunc(_commandExecute_CMD_ADDGOLD);
		_aInternalCommand[347] = new InternalFunc(_commandExecute_CMD_CHECKPERIOD);

		_aInternalCommand[348] = new InternalFunc(_commandExecute_CMD_TRAILERMESSAGE);
		
		// Starts idle: control() runs nothing until a callback schedules an id.
		_activeCommand = _DISABLE_COMMAND;
		
		_pairingCallValue = 0;
		_bPairingCallRequest = false;
		
		_processChangeValue = 0;
		_bProcessChangeRequest = false;
		
		// No saved arguments exist until a waiting command stores them.
		_aArg = null;
		
		_equestMessageWnd = null;
		
		_questDetailWindow = null;
		
		_oLocalFlag = new Hashtable();
		
		_yesnoWindow = null;
		_selectWindow = null;
		
		_aArray = new ArrayList();
		
	}
	
	
	
	#region 公開関数
	
	/// <summary>
	/// Value stored by the latest PAIRINGCALL. This class only records it and does not act on it.
	/// </summary>
	public int m_pairingCallValue
	{
		get{ return _pairingCallValue; }
	}
	
	/// <summary>
	/// True from the first PAIRINGCALL until reset(). Nothing in this class lowers it after a read.
	/// </summary>
	public bool m_bPairingCallRequest
	{
		get{ return _bPairingCallRequest; }
	}
	
	/// <summary>
	/// Value stored by the latest PROC, recorded but not acted on in this class.
	/// </summary>
	public int m_processChangeValue
	{
		get{ return _processChangeValue; }
	}
	
	/// <summary>
	/// True from the first PROC until reset().
	/// </summary>
	public bool m_bProcessChangeRequest
	{
		get{ return _bProcessChangeRequest; }
	}

	/// <summary>
	/// Releases the tutorial guide and the trailer, which reset() leaves alone. The popup, yes/no
	/// and select windows are not handled here.
	/// </summary>
	public void release()
	{
		// ガイドWindow破棄
		if (_tutorialGuideWindow != null)
		{
			_tutorialGuideWindow.release();
		}
		_tutorialGuideWindow = null;
		
		// 予告破棄
		if (_trailer != null)
		{
			_trailer.release();
		}

		_trailer = null;

	}
	
	/// <summary>
	/// Returns to idle between scripts. It cancels the pending command without waking the VM,
	/// clears request flags and saved arguments, discards all script arrays, and releases open
	/// yes/no and select windows. Local flags in _oLocalFlag are kept.
	/// </summary>
	public void reset()
	{
		// Hides the wait mark that loading commands such as MCLOAD, MCMAKE and CHRMAKE show.
		_manager.hideWaitMark();
		
		// Dropping the active id stops polling. No wakeup is sent for the command that was cut
		// off.
		_activeCommand = _DISABLE_COMMAND;
		
		_pairingCallValue = 0;
		_bPairingCallRequest = false;
		
		_processChangeValue = 0;
		_bProcessChangeRequest = false;
		
		_aArg = null;
		
		// A fresh list, so arrays from the previous script cannot be found by id.
		_aArray = new ArrayList();
		
		// Open windows are released and set to null so that control() stops ticking them.
		if (_yesnoWindow != null)
		{
			_yesnoWindow.release();
			_yesnoWindow = null;
		}
		
		if (_selectWindow != null)
		{
			_selectWindow.release();
			_selectWindow = null;
		}
	}
	
	
	/**
	 * 動作コントロール
	 */
	public void control()
	{
		// Runs at most one executor per call, the one for the id now stored in _activeCommand.
		if( _activeCommand != _DISABLE_COMMAND )
		{
			// The null check covers any scheduled id whose slot holds no executor.
			if(_aInternalCommand[_activeCommand] != null)
			{
				_aInternalCommand[_activeCommand]();
			}
		}
		
		// The windows are ticked whatever _activeCommand holds. YESNOSELECT and EXECSELECTWINDOW
		// sleep the VM without scheduling an executor, and they finish through their close
		// callbacks.
		if(_yesnoWindow != null) _yesnoWindow.control();
		
		if(_selectWindow != null) _selectWindow.control();
	}
	
	#endregion
	
	#region 内部コマンド関連
	
	
	//====================================================================
	//
	// ■ CMD_MYTEST	：	テスト用
	//
	// MYTEST()
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_MYTEST(ArrayList aArg)
	{
		// Scheduling its executor makes the VM resume on the next control() call rather than
		// inside this callback.
		_activeCommand = 100;
		
		_VM.sleep();
		
		return null;
	}
	
	/**
	 *	コマンド内部実行：MYTEST　テスト用
	 */
	private bool _commandExecute_CMD_MYTEST()
	{
		//コマンドを無効化
		_activeCommand = _DISABLE_COMMAND;
		
		//外部処理へ戻り値を返却　（VMの動きを再始動させる。自分からは_VMを変更しないこと）
		_VM.wakeup( EventScriptReturnObject.CreateInteger( 987654321 ) );	//渡す必要がないのであればnullで
		
		return false;
	}
	
	
	/// <summary>
	/// Returns without sleeping and only records the request for the properties. A second
	/// PAIRINGCALL before reset() overwrites the value.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_PAIRINGCALL(ArrayList aArg)
	{
		int value = AScomp.toInt( aArg[0] );
		_pairingCallValue = value;
		_bPairingCallRequest = true;
		
		return null;
	}
	/// <summary>
	/// Its callback does not schedule slot 101, so control() does not run this.
	/// </summary>
	private bool _commandExecute_CMD_PAIRINGCALL()
	{
		return false;
	}
	
	//
	//	CMD_EXECSCRIPT
	//
	
	private EventScriptReturnObject _commandCallBack_CMD_EXECSCRIPT(ArrayList aArg)
	{
		// Queues the script id with the manager as an unsigned value. The current script keeps
		// running without waiting for the queued one.
		_manager.addNextRunScript(AScomp.toUint(aArg[0]));
		return null;
	}

	private bool _commandExecute_CMD_EXECSCRIPT()
	{
		return false;
	}

	//
	//	CMD_WAIT
	//

	private EventScriptReturnObject _commandCallBack_CMD_WAIT(ArrayList aArg)
	{
		// The script's count is converted with Calc15FrameRateTo before it becomes the target for
		// the progress counter.
		_waitFrameValue = ASutil.Calc15FrameRateTo((int)AScomp.toInt(aArg[0]));
		_waitFrameCount = 0;
		// From now on control() runs executor 103 each frame to count progress.
		_activeCommand = 103;
		_VM.sleep();
		
		return null;
	}
	
	/// <summary>
	/// Adds the frames elapsed since the last call. With a target of 30 and two frames per call,
	/// the wait ends on the 15th call. A target of 0 or less ends on the first call, because the
	/// count starts at 0.
	/// </summary>
	private bool _commandExecute_CMD_WAIT()
	{
		_waitFrameCount += ASutil.GetProgressFrame();
		if( _waitFrameCount >= _waitFrameValue )
		{
			// Both counters are zeroed before waking, so the next user of these shared fields
			// starts from a clean state.
			_waitFrameValue = 0;
			_waitFrameCount = 0;
			
			_activeCommand = _DISABLE_COMMAND;
			
			_VM.wakeup(null);
		}
		
		return true;
	}
	
	//
	//	CMD_PROC
	//

	private EventScriptReturnObject _commandCallBack_CMD_PROC(ArrayList aArg)
	{
		// Only recorded; the flag stays set until reset().
		int procNo = AScomp.toInt(aArg[0]);
		_processChangeValue = procNo;
		_bProcessChangeRequest = true;
		
		return null;
	}
	
	private bool _commandExecute_CMD_PROC()
	{
		return false;
	}
	
	
	//
	//	CMD_ITEMGET
	//
	private EventScriptReturnObject _commandCallBack_CMD_ITEMGET(ArrayList aArg)
	{
		// Returns the inventory count for the item, or 0 when the profile has no inventory entry
		// for it. It never sleeps.
		int id = AScomp.toInt( aArg[0] );
		
		ItemSpec spec = ItemSpec.getSpecFromId(id);
		// The spec's category and id select the inventory entry. The spec must exist, because its
		// fields are read directly.
		ProfileItemInventory inven = ProfileSystem.m_profileUser.getProfileItemInventory( spec.m_category , spec.m_id , false );
		
		int iNum = 0;
		if( inven != null )
		{
			iNum = inven.m_num;
		}
		
		EventScriptReturnObject returnObj = EventScriptReturnObject.CreateInteger(iNum);
		
		return returnObj;
	}
	
	private bool _commandExecute_CMD_ITEMGET()
	{
		return false;
	}
	
	
	//====================================================================
	//
	// ■ CMD_FADEIN		：指定したフレーム数でフェードイン
	//
	// FADEIN(フレーム数)
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_FADEIN(ArrayList aArg)
	{
		
		int frame = AScomp.toInt( aArg[0] );

		// The wait mark that MCLOAD, MCMAKE and CHRMAKE show is hidden before the fade starts.
		_manager.hideWaitMark();
		ProcessMain.getInstance().fadeIn(frame);
		_activeCommand = 106;
		
		_VM.sleep();
		
		return null;
	}
	
	/// <summary>
	/// Polls ProcessMain's fade state each frame. The VM resumes on the first frame the fade
	/// reports stopped.
	/// </summary>
	private bool _commandExecute_CMD_FADEIN()
	{
		if( ProcessMain.getInstance().isFadeStop() )
		{
			_activeCommand = _DISABLE_COMMAND;
			
			_VM.wakeup(null);
		}
		
		return true;
	}
	
	
	//====================================================================
	//
	// ■ CMD_FADEOUT	：指定したフレーム数で黒へフェードアウト
	//
	// FADEOUT(フレーム数)
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_FADEOUT(ArrayList aArg)
	{
		int frame = AScomp.toInt( aArg[0] );
		
		// Unlike FADEIN, this leaves the wait mark as it is.
		ProcessMain.getInstance().fadeOut( frame , Fade.FadeType.Black );	//黒

		_activeCommand = 107;
		
		_VM.sleep();
		
		return null;
	}
	
	/// <summary>
	/// Also runs for WHITEOUT, whose callback schedules this slot. Both fades end on the same
	/// isFadeStop() check.
	/// </summary>
	private bool _commandExecute_CMD_FADEOUT()
	{
		if( ProcessMain.getInstance().isFadeStop() )
		{
			_activeCommand = _DISABLE_COMMAND;
			
			_VM.wakeup(null);
		}
		
		return true;
	}
	
	
	//====================================================================
	//
	// ■ CMD_MCLOAD		：スクリプト実行に使用するリソースファイル（背景など）を読み込みます。
	// MCLOAD(ファイル位置と名前)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCLOAD(ArrayList aArg)
	{
		// Starts loading without waiting; MCREADY is the command that waits for the load to
		// finish.
		string pathAndFileName = AScomp.toString( aArg[0] );
		
		// The mark stays up until a later command hides it, for example FADEIN, MCFADEIN, MESPRINT
		// or BGMPLAY.
		_manager.showWaitMark();
		
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			manager.loadResource( pathAndFileName );
		}
		// Adventure system resources are requested in the same step, even when there is no clip
		// manager.
		_manager.m_advSysManager.loadResourceFiles();
		
		return null;
	}
	
	private bool _commandExecute_CMD_MCLOAD()
	{
		return false;
	}
	
	
	//
	//	CMD_MCREADY
	//
	private EventScriptReturnObject _commandCallBack_CMD_MCREADY(ArrayList aArg)
	{
		// Reads no arguments. The wait covers the loads started by earlier MCLOAD calls.
		_activeCommand = 110;
		_VM.sleep();
		
		return null;
	}
	
	/// <summary>
	/// The load check is made only on a non-null clip manager, so without one the VM stays asleep.
	/// </summary>
	private bool _commandExecute_CMD_MCREADY()
	{
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null && manager.isLoadedResource("") )
		{
			_activeCommand = _DISABLE_COMMAND;
			
			_VM.wakeup(null);
		}
		
		return true;
	}
	
	
	//====================================================================
	//
	// ■ CMD_MCMAKE		：クリップを作成する
	// MCMAKE(ファイル名、クリップ名、場所X、場所Y、サイズX、サイズY)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCMAKE(ArrayList aArg)
	{
		// ウェイトマーク操作
		_manager.showWaitMark();		
		
		// 返り値
		int iMcId;
		
		// 引数取得
		string fileName = AScomp.toString( aArg[0] );
		string clipName = AScomp.toString( aArg[1] );
		int iPositionX = AScomp.toInt( aArg[2] );
		int iPositionY = AScomp.toInt( aArg[3] );
		int iScaleX = AScomp.toInt( aArg[4] );
		int iScaleY = AScomp.toInt( aArg[5] );
		
		//クリップの作成
		{
			
			// クリップマネージャを使用
			EventClipManager manager = _manager.m_clipManager;
			// The new clip id goes back to the script. With no clip manager the script gets -1 and
			// no clip is made.
			if( manager != null )
			{
				iMcId = manager.makeClip(fileName,clipName,iPositionX,iPositionY,iScaleX,iScaleY);
			}
			else
			{
				iMcId = -1;
			}
			
			//返り値
			EventScriptReturnObject returnObj = EventScriptReturnObject.CreateInteger(iMcId);
		
			return returnObj;
		}
	}
	
	private bool _commandExecute_CMD_MCMAKE()
	{
		return false;
	}
	
	
	//====================================================================
	//
	// ■ CMD_MCDELETE			：クリップを破棄
	// MCDELETE(クリップID)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCDELETE(ArrayList aArg)
	{
		// The clip is removed through the clip manager when one exists. Otherwise the command does
		// nothing, and it never waits.
		int mcId = AScomp.toInt( aArg[0] );
		
		// クリップマネージャを使用
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			manager.deleteClip(mcId);
		}

		return null;
	}
	
	private bool _commandExecute_CMD_MCDELETE()
	{
		return false;
	}
	
	
	
	//====================================================================
	//
	// ■ CMD_MCFADEIN			：クリップをフェードインさせる
	// MCFADEIN(クリップID、待ち、フェードイン時間)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCFADEIN(ArrayList aArg)
	{
		// Arguments are kept so the executor can read the clip id on later frames.
		_aArg = aArg;
		
		int mcId = AScomp.toInt( aArg[0] );
		int wait = AScomp.toInt( aArg[1] );
		int frame = AScomp.toInt( aArg[2] );
		
		// ウェイトマーク操作
		_manager.hideWaitMark();
		
		// クリップマネージャを使用
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			manager.fadeClip(mcId, 0, frame);	// 0がフェードイン、1がフェードアウト
			
			//ウェイト要求
			if( wait > 0 )
			{
				// Only a positive wait sleeps. Without a clip manager the command never sleeps,
				// even when wait is set.
				_activeCommand = 113;
				_VM.sleep();
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Completes when the clip manager reports this clip's fade finished. Without a manager the VM
	/// stays asleep.
	/// </summary>
	private bool _commandExecute_CMD_MCFADEIN()
	{
		
		int mcId = AScomp.toInt( _aArg[0] );
		
		// クリップマネージャを使用
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null && manager.isFadedClip(mcId) )
		{
			_activeCommand = _DISABLE_COMMAND;
			
			_VM.wakeup(null);
		}
		
		return true;
	}
	
	//====================================================================
	//
	// ■ CMD_MCFADEOUT			：クリップをフェードアウトさせる
	// MCFADEOUT(クリップID、待ち、フェードアウト時間)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCFADEOUT(ArrayList aArg)
	{
		_aArg = aArg;
		
		int mcId = AScomp.toInt( aArg[0] );
		int wait = AScomp.toInt( aArg[1] );
		int frame = AScomp.toInt( aArg[2] );
		
		// ウェイトマーク操作
		_manager.hideWaitMark();
		
		// クリップマネージャを使用
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			manager.fadeClip(mcId, 1, frame);	// 0がフェードイン、1がフェードアウト
			
			//ウェイト要求
			if( wait > 0 )
			{
				// Schedules slot 113, the fade-in executor. It runs the same isFadedClip check on
				// the saved clip id, so slot 114 is not used.
				_activeCommand = 113;
				_VM.sleep();
			}
		}
		
		return null;
	}
	
	private bool _commandExecute_CMD_MCFADEOUT()
	{
		
		int mcId = AScomp.toInt( _aArg[0] );
		
		// クリップマネージャを使用
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null && manager.isFadedClip(mcId) )
		{
			_activeCommand = _DISABLE_COMMAND;
			
			_VM.wakeup(null);
		}
		
		return true;
	}
	
	//====================================================================
	//
	// ■ CMD_MCMOVE			：クリップを移動させる
	// MCMOVE(クリップID、場所X、場所Y、移動時間、移動タイプ、待ち)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCMOVE(ArrayList aArg)
	{
		// The whole list is saved because the executor needs the clip id later.
		_aArg = aArg;
		
		int mcId = AScomp.toInt( aArg[0] );
		int iX = AScomp.toInt( aArg[1] );
		int iY = AScomp.toInt( aArg[2] );
		int frame = AScomp.toInt( aArg[3] );
		int moveType = AScomp.toInt( aArg[4] );
		int wait = AScomp.toInt( aArg[5] );
		
		// クリップマネージャを使用
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			// The frame count is passed as given, without the Calc15FrameRateTo conversion that
			// the CHR commands apply.
			manager.moveClip(mcId, iX, iY, frame, moveType);
			
			//ウェイト要求
			if( wait > 0 )
			{
				// Only a positive wait, with a clip manager present, makes the script block until
				// isMovedClip reports the move done.
				_activeCommand = 115;
				_VM.sleep();
			}
		}
		
		return null;
	}
	
	private bool _commandExecute_CMD_MCMOVE()
	{
		
		int mcId = AScomp.toInt( _aArg[0] );
		
		// クリップマネージャを使用
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null && manager.isMovedClip(mcId) )
		{
			_activeCommand = _DISABLE_COMMAND;
			
			_VM.wakeup(null);
		}
		
		return true;
	}
	
	
	
	// CMD_MCLABEL
	// アトリビュートラベルから、クリップにラベル名をつける
	// MCLABEL(クリップID0、ラベル名、クリップＩＤ１)
	private EventScriptReturnObject _commandCallBack_CMD_MCLABEL(ArrayList aArg)
	{
		// ウェイトマーク操作
		_manager.hideWaitMark();		
		
		int iMcId = AScomp.toInt( aArg[0] );
		string sLabel = AScomp.toString( aArg[1] );
		int iMcIdSrc = AScomp.toInt( aArg[2] );
		
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			// Forwards the target id, the label and the source id to setClipLabel in that order.
			manager.setClipLabel( iMcId , sLabel , iMcIdSrc );
		}
		
		return null;
	}
	
	private bool _commandExecute_CMD_MCLABEL()
	{
		return false;
	}
	
	
	//====================================================================
	//
	// ■ CMD_MCMASK ：マスクをかける
	// MCMASK(マスクさせるクリップID、マスクとして使用したいクリップID)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCMASK(ArrayList aArg)
	{
		int mcId = AScomp.toInt( aArg[0] );
		int mskId = AScomp.toInt( aArg[1] );
		
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			// The first argument is the clip to mask and the second the clip used as its mask,
			// forwarded in that order.
			manager.setClipMask(mcId , mskId );
		}
		
		return null;
	}
	private bool _commandExecute_CMD_MCMASK()
	{
		return false;
	}


	//====================================================================
	//
	// ■ CMD_MCUNMASK ：マスクをかけたものを破棄する
	// MCUNMASK(解除させたいクリップID)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCUNMASK(ArrayList aArg)
	{
		int mcId = AScomp.toInt( aArg[0] );
		
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			// Removes the mask from the given clip through the clip manager, without waiting.
			manager.deleteClipMask( mcId );
		}
		
		return null;
	}


	private bool _commandExecute_CMD_MCUNMASK()
	{
		return false;
	}



	//====================================================================
	//
	// ■ CMD_MCWAIT ：クリップの再生完了待ち
	// MCWAIT(mcId,暗号、ラベル名)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCWAIT(ArrayList aArg)
	{
		// The whole list is saved; the executor reads all three values again on every frame.
		_aArg = aArg;

		_activeCommand = 120;
		_VM.sleep();
		
		return null;
	}
	
	private bool _commandExecute_CMD_MCWAIT()
	{

		int mcId = AScomp.toInt( _aArg[0] );
		string cipher = AScomp.toString( _aArg[1] );
		string label = AScomp.toString( _aArg[2] );

		EventClipManager manager = _manager.m_clipManager;
		// The id and both strings are passed through to isEndClip unchanged. The VM resumes on the
		// first frame it returns true.
		if( manager != null && manager.isEndClip(mcId , cipher , label ) )
		{
			_activeCommand = _DISABLE_COMMAND;
			
			_VM.wakeup(null);
		}
		
		return true;
	}
	
	//====================================================================
	//
	// ■ CMD_MCCOLOR ：クリップの着色
	// MCCOLOR(mcId、赤、青、緑、takt、mono)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCCOLOR(ArrayList aArg)
	{
		
		int mcId = AScomp.toInt( aArg[0] );
		// Arguments arrive in red, blue, green order and are forwarded to setClipColor in that
		// same order, followed by the last two values.
		int rednum = AScomp.toInt( aArg[1] );
		int bluenum = AScomp.toInt( aArg[2] );
		int greennum = AScomp.toInt( aArg[3] );
		int taktnum = AScomp.toInt( aArg[4] );
		int mononum = AScomp.toInt( aArg[5] );

		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			// クリップ色設定実行
			manager.setClipColor( mcId , rednum , bluenum , greennum , taktnum , mononum );
		}
		
		return null;
	}
	
	private bool _commandExecute_CMD_MCCOLOR()
	{
		return false;
	}
	
	//====================================================================
	//
	// ■ CMD_MCBUTTON ：処理なし
	// MCBUTTON(mcId、colorType(0-normal,1-overred,2-pushed),red,blue,green)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCBUTTON(ArrayList aArg)
	{
		// Accepts its arguments and does nothing, so the script continues at once.
		return null;
	}
	
	private bool _commandExecute_CMD_MCBUTTON()
	{
		return false;
	}
	
	//====================================================================
	//
	// ■ CMD_MCFILTER ：クリップにフィルターを適用させる
	// MCFILTER(mcId、レベル、filterName)
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MCFILTER(ArrayList aArg)
	{
		int mcId = AScomp.toInt( aArg[0] );
		int level = AScomp.toInt( aArg[1] );
		string filterName = AScomp.toString( aArg[2] );
		
		// クリップマネージャを使用
		EventClipManager manager = EventScriptManager.getInstance().m_clipManager;
		if( manager != null )
		{
			manager.setClipFilter(mcId , level , filterName );
		}

		return null;
	}
	
	private bool _commandExecute_CMD_MCFILTER()
	{
		return false;
	}
	
	
	//
	//	SE再生(単発再生)
	//
	private EventScriptReturnObject _commandCallBack_CMD_SEPLAY(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		
		// Plays at volume 1.0 and returns at once.
		AsSoundManager.getInstance().playSeMe(id,1.0f);
		
		return null;
	}
	private bool _commandExecute_CMD_SEPLAY()
	{
		//これは待ちが入らないコマンド
		return false;
	}
	
	
	
	//
	//	ME再生(単発再生)
	//
	private EventScriptReturnObject _commandCallBack_CMD_MEPLAYNORESUME(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		
		// Plays with volume 1.0 and two true flags. WAITME is the command that waits for it to
		// end.
		AsSoundManager.getInstance().playMe(id, 1.0f, true,true);
		
		return null;
	}
	private bool _commandExecute_CMD_MEPLAYNORESUME()
	{
		return false;
	}
	
	

	//
	//	ME待ち
	//
	private EventScriptReturnObject _commandCallBack_CMD_WAITME(ArrayList aArg)
	{
		// Sleep and scheduling happen in the same callback, so their order does not change what
		// control() sees.
		_VM.sleep();
		
		_activeCommand = 126;
		
		return null;
	}
	/// <summary>
	/// Resumes on the first frame isPlayMe() is false. If nothing is playing, the wait ends on the
	/// next control() call.
	/// </summary>
	private bool _commandExecute_CMD_WAITME()
	{
		//ME再生終了の監視
		if( !AsSoundManager.getInstance().isPlayMe() )	//再生中でない
		{
			//外部処理へ戻り値を返却　（VMの動きを再始動させる。自分からは_VMを変更しないこと）
			_VM.wakeup(null);
			
			//コマンドを無効化
			_activeCommand = _DISABLE_COMMAND;
		}
		
		return true;
	}
	
	
	//
	//	BGMロード
	//
	private EventScriptReturnObject _commandCallBack_CMD_BGMLOAD(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		
		// Loads the BGM resource for the given id and returns at once.
		AsSoundManager.getInstance().loadBgmResource(id);
		
		return null;
	}
	private bool _commandExecute_CMD_BGMLOAD()
	{
		//これは待ちが入らないコマンド
		return false;
	}
	
	
	//
	//	BGM再生
	//
	private EventScriptReturnObject _commandCallBack_CMD_BGMPLAY(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		
		AsSoundManager.getInstance().playBgm(id);	//フェードイン時間：デフォルト1000
		
		//ウェイトマークを行わない
		_manager.hideWaitMark();
		
		return null;
	}
	private bool _commandExecute_CMD_BGMPLAY()
	{
		return false;
	}


	//
	//	CMD_SHAKE
	//
	//指定したパターンで画面を振動させる
	private EventScriptReturnObject _commandCallBack_CMD_SHAKE(ArrayList aArg)
	{
		//パターン番号
		int pattern = AScomp.toInt( aArg[0] );
		
		//振動の適用時間
		int second = AScomp.toInt( aArg[1] );

		//waitするか
		int isWait = AScomp.toInt( aArg[2] );
		
		// クリップマネージャを使用
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			// Shake duration is passed as given, without frame conversion.
			manager.startShake( pattern,second);
			
			//ウェイト要求
			if(isWait>0)
			{
				// Only a positive wait, with a clip manager present, makes the script block until
				// the shake ends.
				_activeCommand = 132;
				
				_VM.sleep();
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The VM stays asleep while there is no clip manager or isEndedShake() is false.
	/// </summary>
	private bool _commandExecute_CMD_SHAKE()
	{
		// クリップマネージャを使用
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null && manager.isEndedShake() )
		{
			_activeCommand = _DISABLE_COMMAND;
			
			_VM.wakeup(null);
		}
		
		return true;
	}	
	
	
	
	// CMD_MCDISP
	// クリップを表示する状態にする
	// MCDISP(mcId、enabled)
	private EventScriptReturnObject _commandCallBack_CMD_MCDISP(ArrayList aArg)
	{
		int mcId = AScomp.toInt( aArg[0] );
		int disp = AScomp.toInt( aArg[1] );
		
		// クリップマネージャを使用
		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			// The second argument is forwarded unchanged as the display setting.
			manager.setClipDisp( mcId , disp );
		}

		return null;
	}
	
	private bool _commandExecute_CMD_MCDISP()
	{
		return false;
	}




	//
	//	BGM停止
	//
	private EventScriptReturnObject _commandCallBack_CMD_BGMSTOP(ArrayList aArg)
	{
		AsSoundManager.getInstance().stopBgm();
		
		return null;
	}
	private bool _commandExecute_CMD_BGMSTOP()
	{
		return false;
	}
	
	//
	//	BGM再開
	//
	private EventScriptReturnObject _commandCallBack_CMD_BGMRESUME(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		
		// Resumes the BGM given by the id argument.
		AsSoundManager.getInstance().resumeBgm(id);
		
		return null;
	}
	private bool _commandExecute_CMD_BGMRESUME()
	{
		return false;
	}


	// CMD_BGMFADEOUT
	// 現在流れてるBGMのフェードアウト開始
	// BGMFADEOUT(フェード時間)
	private EventScriptReturnObject _commandCallBack_CMD_BGMFADEOUT(ArrayList aArg)
	{
		int fadeTime = AScomp.toInt(aArg[0]);

		// Starts the fade and returns at once; nothing here waits for it to end.
		AsSoundManager.getInstance().fadeOutBgm( fadeTime , false );
		
		return null;
	}
	private bool _commandExecute_CMD_BGMFADEOUT()
	{
		return false;
	}



	// CMD_CHRMAKE
	// キャラクタ（スプライトやモデル）をつくる
	// CHRMAKE( fileName , chrId , x,y,z,r )
	// fileName		：ファイル名
	// chrId		：キャラのＩＤ
	// x,y,z,r		：どこにつくるか
	private EventScriptReturnObject _commandCallBack_CMD_CHRMAKE(ArrayList aArg)
	{
		string str_fileName		= AScomp.toString( aArg[0] );
		int chrId	= AScomp.toInt( aArg[1] );
		
		int tmp_x = AScomp.toInt( aArg[2] );
		int tmp_y = AScomp.toInt( aArg[3] );
		int tmp_z = AScomp.toInt( aArg[4] );
		int tmp_r = AScomp.toInt( aArg[5] );

		// ウェイトマーク操作
		_manager.showWaitMark();
			
		AdventureSystemManager itemManager = _manager.m_advSysManager;
		
		// The new character's id goes back to the script.
		int outMcId = itemManager.makeCharacter( str_fileName , chrId, tmp_x,tmp_y,tmp_z,tmp_r );
		
		//返り値
		EventScriptReturnObject returnObj = EventScriptReturnObject.CreateInteger(outMcId);
	
		return returnObj;
	}
	
	private bool _commandExecute_CMD_CHRMAKE()
	{
		return false;
	}



	// CMD_CHRDELETE
	// キャラクタを破棄する
	// CHRDELETE( mcId )
	private EventScriptReturnObject _commandCallBack_CMD_CHRDELETE(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;

		// Deletes the character and returns at once.
		itemManager.deleteCharacter( tmpMcid );

		return null;
	}

	private bool _commandExecute_CMD_CHRDELETE()
	{
		return false;
	}

	// CMD_CHRSPOT
	// キャラクタを上方からのスポットライトで照らす
	// CHRSPOT( mcId , sw )
	private EventScriptReturnObject _commandCallBack_CMD_CHRSPOT(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int tmpSw = AScomp.toInt( aArg[1] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;

		itemManager.setSpotLightCharacter( tmpMcid , tmpSw );

		// If the manager already reports the spotlight done, the command returns without sleeping.
		// Otherwise the arguments are saved and executor 152 polls the same check.
		bool isSpotLightDone = itemManager.isSetSpotLightDoneCharacter( tmpMcid );

		if( isSpotLightDone )
		{
			return null;
		}

		// The sleep comes before the arguments are saved. Both happen before the callback returns,
		// so the executor sees them on its first run.
		_VM.sleep();
		
		// 引数を保存
		_aArg = aArg;
		
		_activeCommand = 152;

		return null;
	}

	/// <summary>
	/// Resumes when isSetSpotLightDoneCharacter reports done for the saved id. It clears the saved
	/// arguments and the active id as it wakes.
	/// </summary>
	private bool _commandExecute_CMD_CHRSPOT()
	{
		int tmpMcid = AScomp.toInt( _aArg[0] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;

		bool isSpotLightDone = itemManager.isSetSpotLightDoneCharacter( tmpMcid );

		if( isSpotLightDone )
		{
			// 外部処理へ戻り値を返却
			_VM.wakeup( null );
			
			_aArg = null;

			// コマンドを無効化
			_activeCommand = _DISABLE_COMMAND;
		}

		return false;
	}

	// CMD_CHRIN
	// キャラクターをイン
	// CHRIN( mcId , prmFlag , 表示する時間 )
	private EventScriptReturnObject _commandCallBack_CMD_CHRIN(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int prmFlag = AScomp.toInt( aArg[1] );

		// The duration is converted with Calc15FrameRateTo, like the other CHR timing arguments.
		// The command returns without waiting.
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt( aArg[2] ));

		AdventureSystemManager itemManager = _manager.m_advSysManager;

		itemManager.screenInCharacter( tmpMcid , prmFlag , frame );

		// ウェイトマーク操作
		_manager.hideWaitMark();

		return null;
	}

	private bool _commandExecute_CMD_CHRIN()
	{
		return false;
	}



	// CMD_CHROUT
	// キャラクターをアウト
	// CHROUT( mcId , prmFlag , 表示する時間 )
	private EventScriptReturnObject _commandCallBack_CMD_CHROUT(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int prmFlag = AScomp.toInt( aArg[1] );
		
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt( aArg[2] ));
		
		AdventureSystemManager itemManager = _manager.m_advSysManager;

		itemManager.screenOutCharacter( tmpMcid , prmFlag , frame );

		return null;
	}

	private bool _commandExecute_CMD_CHROUT()
	{
		return false;
	}



	// CMD_CHROFSMOVE
	// キャラクターをオフセットで移動するCMD
	// CHROFSMOVE( mcId , x , y , num , 移動時間 )
	private EventScriptReturnObject _commandCallBack_CMD_CHROFSMOVE(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int prmX = AScomp.toInt( aArg[1] );
		int prmY = AScomp.toInt( aArg[2] );
		int prmNum = AScomp.toInt( aArg[3] );
		
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt( aArg[4] ));

		AdventureSystemManager itemManager = _manager.m_advSysManager;

		// The third numeric argument is forwarded as given, while only the duration goes through
		// frame conversion.
		itemManager.offsetMoveCharacter( tmpMcid , prmX , prmY , prmNum , frame );

		return null;
	}

	private bool _commandExecute_CMD_CHROFSMOVE()
	{
		return false;
	}	
	
	
	// CMD_CHRUPTDATE
	// キャラクタの更新をやり直す
	// CHRUPTDATE( wait )	1なら更新完了まで待つ
	private EventScriptReturnObject _commandCallBack_CMD_CHRUPTDATE(ArrayList aArg)
	{
		int prmWait = AScomp.toInt( aArg[0] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;

		// Ending and then beginning the update restarts it.
		itemManager.endUpdate();
		itemManager.beginUpdate();

		// Only a value of exactly 1 waits; any other value returns at once.
		if( prmWait == 1 )
		{
			_VM.sleep();
			
			_aArg = aArg;
			
			_activeCommand = 156;
		}

		return null;
	}

	private bool _commandExecute_CMD_CHRUPTDATE()
	{
		AdventureSystemManager itemManager = _manager.m_advSysManager;

		// update() is driven from here only while a script waits on CHRUPTDATE. The VM resumes
		// once isUpdateDone() reports true.
		itemManager.update();

		bool isUpdateDone = itemManager.isUpdateDone();

		if( isUpdateDone )
		{
			// 外部処理へ戻り値を返却
			_VM.wakeup( null );
			
			_aArg = null;

			// コマンドを無効化
			_activeCommand = _DISABLE_COMMAND;
		}

		return false;
	}
	
	
	// CMD_CHRANIM
	// キャラクタのアニメーションを再生する
	// CHRANIM( mcId , animName , prm )
	private EventScriptReturnObject _commandCallBack_CMD_CHRANIM(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		string animName = AScomp.toString( aArg[1] );
		int prmAnim = AScomp.toInt( aArg[2] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;

		// The animation name and parameter are forwarded as given, and the command does not wait.
		// CHRWAIT is the command that blocks until the animation ends.
		itemManager.palyAnimationCharacter( tmpMcid , animName , prmAnim );

		return null;
	}

	private bool _commandExecute_CMD_CHRANIM()
	{
		return false;
	}
	
	
	// CMD_CHRWAIT
	// キャラクタのアニメーション終了を待つ
	// CHRWAIT( mcId , animName )
	private EventScriptReturnObject _commandCallBack_CMD_CHRWAIT(ArrayList aArg)
	{
		_VM.sleep();
		
		// Saves the id and animation name for executor 158.
		_aArg = aArg;
		
		_activeCommand = 158;

		return null;
	}

	private bool _commandExecute_CMD_CHRWAIT()
	{
		int tmpMcid = AScomp.toInt( _aArg[0] );
		string animName = AScomp.toString( _aArg[1] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;

		// A true result counts as the animation being finished. The VM then wakes and the saved
		// arguments are dropped.
		bool isAnimDone = itemManager.waitAnimationCharacter( tmpMcid , animName );

		if( isAnimDone )
		{
			// 外部処理へ戻り値を返却
			_VM.wakeup( null );
			
			_aArg = null;

			// コマンドを無効化
			_activeCommand = _DISABLE_COMMAND;
		}

		return false;
	}
	
	
	// CMD_CHRSETPRM
	// キャラクタのパラメータを設定する
	// CHRSETPRM( prm0 , prm1 )
	private EventScriptReturnObject _commandCallBack_CMD_CHRSETPRM(ArrayList aArg)
	{
		int prm0 = AScomp.toInt( aArg[0] );
		int prm1 = AScomp.toInt( aArg[1] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;

		// Both values are forwarded to setParamater without a character id.
		itemManager.setParamater( prm0 , prm1 );

		return null;
	}

	private bool _commandExecute_CMD_CHRSETPRM()
	{
		return false;
	}
	
	
	// CMD_CHRMASK
	// 連続マスクを設定する（続けて固定値でもう一度設定する）
	// CHRMASK( str0 , str1 , prm0 , prm1 , prm2 , prm3 )
	private EventScriptReturnObject _commandCallBack_CMD_CHRMASK(ArrayList aArg)
	{
		string str0 = AScomp.toString( aArg[0] );
		string str1 = AScomp.toString( aArg[1] );
		int prm0 = AScomp.toInt( aArg[2] );
		int prm1 = AScomp.toInt( aArg[3] );
		int prm2 = AScomp.toInt( aArg[4] );
		int prm3 = AScomp.toInt( aArg[5] );

		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			manager.setClipMaskContinuous( str0 , str1 , prm0 , prm1 , prm2 , prm3 );
			// A second call with the same strings and first two numbers, but with 19 and 1 in
			// place of the script's last two values.
			manager.setClipMaskContinuous( str0 , str1 , prm0 , prm1 , 19 , 1 );
		}

		return null;
	}

	private bool _commandExecute_CMD_CHRMASK()
	{
		return false;
	}
	
	
	// CMD_CHRMASK2
	// 連続マスクを設定する
	// CHRMASK2( str0 , str1 , prm0 , prm1 , prm2 , prm3 )
	private EventScriptReturnObject _commandCallBack_CMD_CHRMASK2(ArrayList aArg)
	{
		string str0 = AScomp.toString( aArg[0] );
		string str1 = AScomp.toString( aArg[1] );
		int prm0 = AScomp.toInt( aArg[2] );
		int prm1 = AScomp.toInt( aArg[3] );
		int prm2 = AScomp.toInt( aArg[4] );
		int prm3 = AScomp.toInt( aArg[5] );

		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			// A single call, unlike CHRMASK, so the script's last two values are the only ones
			// applied.
			manager.setClipMaskContinuous( str0 , str1 , prm0 , prm1 , prm2 , prm3 );
		}

		return null;
	}

	private bool _commandExecute_CMD_CHRMASK2()
	{
		return false;
	}
	
	
	// CMD_MCFLIP
	// クリップを左右反転する
	// MCFLIP( mcId , flip )
	private EventScriptReturnObject _commandCallBack_CMD_MCFLIP(ArrayList aArg)
	{
		int mcId = AScomp.toInt( aArg[0] );
		int flip = AScomp.toInt( aArg[1] );

		EventClipManager manager = _manager.m_clipManager;
		if( manager != null )
		{
			if( flip != 0 )
			{
				// A scale of -1 on x mirrors the clip horizontally. Any nonzero flip mirrors it,
				// and zero restores the scale to 1.
				manager.setClipScale( mcId , -1.0f , 1.0f );
			}
			else
			{
				manager.setClipScale( mcId , 1.0f , 1.0f );
			}
		}

		return null;
	}

	private bool _commandExecute_CMD_MCFLIP()
	{
		return false;
	}
	
	
	// CMD_CHRFLIP
	// キャラクタを左右反転する
	// CHRFLIP( mcId , flip )
	private EventScriptReturnObject _commandCallBack_CMD_CHRFLIP(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int flip = AScomp.toInt( aArg[1] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			if( flip != 0 )
			{
				// Same mirroring rule as MCFLIP, applied through the adventure system manager to a
				// character.
				itemManager.setScaleCharacter( tmpMcid , -1.0f , 1.0f );
			}
			else
			{
				itemManager.setScaleCharacter( tmpMcid , 1.0f , 1.0f );
			}
		}

		return null;
	}

	private bool _commandExecute_CMD_CHRFLIP()
	{
		return false;
	}
	
	
	// CMD_CHRAUTOADJUST
	// キャラクタの自動調整を切り替える
	// CHRAUTOADJUST( enabled )
	private EventScriptReturnObject _commandCallBack_CMD_CHRAUTOADJUST(ArrayList aArg)
	{
		int enabled = AScomp.toInt( aArg[0] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			// Any nonzero argument turns automatic adjustment on, and zero turns it off.
			if( enabled != 0 )
			{
				itemManager.setAutomaticAdjustment( true );
			}
			else
			{
				itemManager.setAutomaticAdjustment( false );
			}
		}

		return null;
	}

	private bool _commandExecute_CMD_CHRAUTOADJUST()
	{
		return false;
	}
	
	
	// CMD_CHRVISIBLE
	// キャラクタの表示を切り替える
	// CHRVISIBLE( mcId , visible )
	private EventScriptReturnObject _commandCallBack_CMD_CHRVISIBLE(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int visible = AScomp.toInt( aArg[1] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			// Any nonzero argument shows the character, and zero hides it.
			if( visible != 0 )
			{
				itemManager.setVisibleCharacter( tmpMcid , true );
			}
			else
			{
				itemManager.setVisibleCharacter( tmpMcid , false );
			}
		}

		return null;
	}

	private bool _commandExecute_CMD_CHRVISIBLE()
	{
		return false;
	}
	
	
	// CMD_CHRFADEIN
	// キャラクタをフェードインさせる
	// CHRFADEIN( mcId , 時間 , wait )
	private EventScriptReturnObject _commandCallBack_CMD_CHRFADEIN(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt( aArg[1] ));
		int prmWait = AScomp.toInt( aArg[2] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			itemManager.setFadeInCharacter( tmpMcid , frame );

			// Sleeps only when the converted duration is positive and wait is nonzero. A zero
			// duration returns at once, even with wait set.
			if( frame > 0 && prmWait != 0 )
			{
				_aArg = aArg;
				_activeCommand = 166;
				
				_VM.sleep();
			}
		}

		return null;
	}

	private bool _commandExecute_CMD_CHRFADEIN()
	{
		int tmpMcid = AScomp.toInt( _aArg[0] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			bool isFadeDone = itemManager.isFadeDoneCharacter( tmpMcid );

			if( isFadeDone )
			{
				// Clears the saved arguments and the active id before waking the VM.
				_aArg = null;

				// コマンドを無効化
				_activeCommand = _DISABLE_COMMAND;

				// 外部処理へ戻り値を返却
				_VM.wakeup( null );
			}
		}

		return false;
	}
	
	
	// CMD_CHRFADEOUT
	// キャラクタをフェードアウトさせる
	// CHRFADEOUT( mcId , 時間 , wait )
	private EventScriptReturnObject _commandCallBack_CMD_CHRFADEOUT(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt( aArg[1] ));
		int prmWait = AScomp.toInt( aArg[2] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			itemManager.setFadeOutCharacter( tmpMcid , frame );

			if( frame > 0 && prmWait != 0 )
			{
				_aArg = aArg;
				_activeCommand = 167;
				
				_VM.sleep();
			}
		}

		return null;
	}

	private bool _commandExecute_CMD_CHRFADEOUT()
	{
		// Uses the same isFadeDoneCharacter check as the fade-in executor.
		int tmpMcid = AScomp.toInt( _aArg[0] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			bool isFadeDone = itemManager.isFadeDoneCharacter( tmpMcid );

			if( isFadeDone )
			{
				_aArg = null;

				// コマンドを無効化
				_activeCommand = _DISABLE_COMMAND;

				// 外部処理へ戻り値を返却
				_VM.wakeup( null );
			}
		}

		return false;
	}
	
	
	// CMD_CHRPOSITION
	// キャラクタの位置を即座に設定する
	// CHRPOSITION( mcId , basePos , 位置 )
	private EventScriptReturnObject _commandCallBack_CMD_CHRPOSITION(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int prmPos = AScomp.toInt( aArg[1] );
		int prmValue = AScomp.toInt( aArg[2] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			// Places the character at once by passing 0 for duration and acceleration to the same
			// call CHRMOVE uses.
			itemManager.setPositionCharacter( tmpMcid , prmPos , prmValue , 0 , 0 );
		}

		return null;
	}

	private bool _commandExecute_CMD_CHRPOSITION()
	{
		return false;
	}
	
	
	// CMD_CHRMOVE
	// キャラクターを移動するCMD
	// CHRMOVE( mcId , basePos , 位置 , 時間 , acceleration , wait )
	private EventScriptReturnObject _commandCallBack_CMD_CHRMOVE(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int prmPos = AScomp.toInt( aArg[1] );
		int prmValue = AScomp.toInt( aArg[2] );
		
		int prmWait = AScomp.toInt( aArg[5]); 
		
		// Script argument order is id, base, value, duration, acceleration, wait. Only the
		// duration goes through Calc15FrameRateTo.
		int prmNum = ASutil.Calc15FrameRateTo(AScomp.toInt( aArg[3] ));
		int prmAcce = AScomp.toInt( aArg[4]);

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			itemManager.setPositionCharacter( tmpMcid , prmPos , prmValue , prmNum ,prmAcce);

			// To sleep, the duration must be positive and both acceleration and wait must be
			// nonzero. An acceleration of 0 returns at once, even with wait set.
			if( prmNum > 0 && prmAcce !=0 && prmWait!=0 )
			{
				_aArg = aArg;
				_activeCommand = 169;
				
				_VM.sleep();		//_activeCommand内のupdate処理にいく
			}
		}

		return null;
	}

	private bool _commandExecute_CMD_CHRMOVE()
	{
		int tmpMcid = AScomp.toInt( _aArg[0] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			// Polls isMoveDoneCharacter for the saved id. When it reports true, the arguments and
			// active id are cleared and the VM wakes.
			bool isExecute = itemManager.isMoveDoneCharacter( tmpMcid );

			if( isExecute )
			{
				_aArg = null;

				// コマンドを無効化
				_activeCommand = _DISABLE_COMMAND;

				// 外部処理へ戻り値を返却
				_VM.wakeup( null );
			}
		}
		
		return false;
	}

	
	
	// CMD_CHREMO
	// キャラクターの、顔を変更するCMD
	// CHREMO( mcId , Emotion )
	private EventScriptReturnObject _commandCallBack_CMD_CHREMO(ArrayList aArg)
	{
		int tmpMcid = AScomp.toInt( aArg[0] );
		int prmEmotion = AScomp.toInt( aArg[1] );

		AdventureSystemManager itemManager = _manager.m_advSysManager;
		if( itemManager != null )
		{
			// The emotion value is forwarded as given, with no wait.
			itemManager.setEmotionCharacter( tmpMcid , prmEmotion );
		}

		return null;
	}

	private bool _commandExecute_CMD_CHREMO()
	{
		return false;
	}
	
	/// <summary>
	/// Returns its argument unchanged. MESPRINT, TELOPPRINT and CHRPRINT pass their message text
	/// through it.
	/// </summary>
	private string _addReturn( string str )
	{
		string output = str;
		return output;
	}



	//====================================================================
	//
	// ■ CMD_MESPRINT			：メッセージウィンドウに通常メッセージを表示させる
	// MESPRINT( mesType , elapsedTime , mesStr )
	//	mesType		目的の表示種別
	//	elapsedTime	ダイアログ経過時間
	//	mesStr		表示するメッセージ
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_MESPRINT(ArrayList aArg)
	{
		// ウェイトマーク操作
		_manager.hideWaitMark();		
		
		// メッセージ文字列を整形
		string mes = _addReturn( AScomp.toString( aArg[2] ) );
		
		//メッセージウィンドウ用意
		MessageWindow2 window = _manager.m_messageWindow;
		// The type string is read from argument 0, the elapsed time from 1 and the text from 2.
		// The window's completion delegate wakes the VM, so no executor is scheduled.
		window.startMessage( new AsPoint(0,0), false, AScomp.toString( aArg[0] ) , new ArrayList() { mes }, AScomp.toInt( aArg[1] ) ,
			true , delegate() {
				//外部処理へ戻り値を返却
				_VM.wakeup(null);
			} );
		
		// The sleep is requested after startMessage. The later wakeup comes from the window's
		// delegate once the message completes.
		_VM.sleep();
		
		return null;
	}
	
	/// <summary>
	/// Never scheduled; the message window's delegate ends the wait.
	/// </summary>
	private bool _commandExecute_CMD_MESPRINT()
	{
		return false;
	}

	
	
	//====================================================================
	//
	// ■ CMD_MESCLOSE			：メッセージウィンドウ閉じる
	// MESCLOSE
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_MESCLOSE(ArrayList aArg)
	{
		MessageWindow2 window = _manager.m_messageWindow;
		// Returns early when the window is already closed, so MESCLOSE can be repeated.
		if( window.isClosed() ) return null;	//もうしまっていた
		
		window.close( null );
		
		return null;
	}
	
	private bool _commandExecute_CMD_MESCLOSE()
	{
		return false;
	}
	


	//====================================================================
	//
	// ■ CMD_MESALIGN			：メッセージに使用するアライン（テキストの配置場所）を設定する
	// MESALIGN( align )
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_MESALIGN(ArrayList aArg)
	{
		int tmpAlign = AScomp.toInt( aArg[0] );
		
		MessageWindow2 window = _manager.m_messageWindow;	//ウィンドウ管理クラスを取得
		MessageWindow2 window2 = _manager.m_telopWindow;	//ウィンドウ管理クラスを取得
		
		//アライン指定
		window.setAlign(tmpAlign);
		// The message and telop windows both get the same alignment.
		window2.setAlign(tmpAlign);
		
		return null;
	}

	private bool _commandExecute_CMD_MESALIGN()
	{
		return false;
	}


	//====================================================================
	//
	// ■ CMD_MESCLEAR			：メッセージウィンドウのテキストをクリアする
	// MESCLEAR
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_MESCLEAR(ArrayList aArg)
	{
		//ウィンドウシステムへテキストクリアを依頼
		MessageWindow2 window = _manager.m_messageWindow;
		// Clears the text without closing the window and without waiting.
		window.clearMessage();
		
		return null;
	}
	
	private bool _commandExecute_CMD_MESCLEAR()
	{
		//なし
		return false;
	}


	//====================================================================
	//
	// ■ CMD_TELOPPRINT:透明なメッセージウィンドウを使用して通常ウィンドウの演出とは別のメッセージを演出する
	//		TELOPPRINT( x , y , mesStr )
	//x			表示位置 X
	//y			表示位置 Y
	//mesStr	表示するメッセージ
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_TELOPPRINT(ArrayList aArg)
	{
		MessageWindow2 win = _manager.m_telopWindow;
		
		// Position comes from float arguments 0 and 1. The telop starts with an empty type string
		// and -1 as its time argument, and its delegate wakes the VM.
		AsPoint tmpAsPoint = new AsPoint(  AScomp.toFloat ( aArg[0] ) ,  AScomp.toFloat ( aArg[1] ) );
		string text = _addReturn( AScomp.toString ( aArg[2] ) );
		
		win.startMessage(
			tmpAsPoint
			,
			true , ""
			, new ArrayList() { text } , -1
			, true , delegate() {
				//外部処理へ戻り値を返却
				_VM.wakeup(null);
			} );
		
		_VM.sleep();

		return null;
	}
	
	private bool _commandExecute_CMD_TELOPPRINT()
	{
		return false;
	}

	//====================================================================
	//
	// ■ CMD_TELOPCLOSE：透明なメッセージウィンドウを閉じる
	// 		TELOPCLOSE
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_TELOPCLOSE(ArrayList aArg)
	{
		MessageWindow2 win = _manager.m_telopWindow;
		// Returns early when the telop is already closed.
		if( win.isClosed() ) return null;	//もうしまっていた
		
		win.close( null );
		
		return null;
	}
	
	private bool _commandExecute_CMD_TELOPCLOSE()
	{
		return false;
	}

	// CMD_CHRLOAD
	// キャラクター表示用のリソースを読み込む
	// CHRLOAD( chrId )
	//	int	chrId			キャラのＩＤ
	private EventScriptReturnObject _commandCallBack_CMD_CHRLOAD(ArrayList aArg)
	{
		int chrId = AScomp.toInt( aArg[0] );
		
		// Looks up the character's data table by id. chrId must be a valid index, and the entry
		// must be a Hashtable with a string under "swf".
		System.Collections.Hashtable hashOneCharaWnd = CharaWndId.A_CHAR_DATA[ chrId ] as System.Collections.Hashtable;
		
		string fileName = (string)hashOneCharaWnd["swf"];
		
		// An empty file name skips the load. Otherwise the file is requested from the Event/Chr/
		// folder and the command does not wait.
		if( fileName != string.Empty )
		{
			ResourceManager.getInstance().load( "Event/Chr/" + fileName );
		}
		return null;
	}
	
	
	
	/// <summary>
	/// CHRLOAD has no executor slot, and its callback never schedules one.
	/// </summary>
	private bool _commandExecute_CMD_CHRLOAD()
	{
		return false;
	}
	


	//====================================================================
	//
	// ■ CMD_CHRPRINT			：メッセージウィンドウに特定のキャラクターのセリフを表示させる
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_CHRPRINT(ArrayList aArg)
	{
		// ウェイトマーク操作
		_manager.hideWaitMark();

		// キャラクタウィンドウを取得
		CharaWnd wnd = _manager.m_chrWindow;
		
		//positionを設定
		wnd.setPos( new AsPoint(AScomp.toFloat( aArg[1] ),AScomp.toFloat( aArg[2] )) );
		
		//ここでウィンドウ変化
		wnd.changeWindow(0);
		
		//ここでキャラも変化
		wnd.changeCharacter( AScomp.toInt(aArg[0]) );

		//メッセージダイアログも同時に開始
		string text = _addReturn( AScomp.toString ( aArg[3] ) );
		// Character id is read from argument 0, window position from 1 and 2, and text from 3. The
		// window layout is set to 0 and the character changed before the message starts. The
		// delegate wakes the VM when the message completes.
		wnd.setMessage( new ArrayList() { text } , 0 , delegate( CharaWnd characterWindow ){
			//外部へ戻る
			_VM.wakeup(null);
		} , true );

		_VM.sleep();
		return null;
	}
	
	private bool _commandExecute_CMD_CHRPRINT()
	{
		return false;
	}


	//====================================================================
	//
	// ■ CMD_CHRCLOSE			：特定のキャラクターのセリフを表示していたメッセージウィンドウを閉じる
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_CHRCLOSE(ArrayList aArg)
	{
		// キャラクタウィンドウを取得
		CharaWnd wnd = _manager.m_chrWindow;
		// Closes the character window with no callback and does not wait.
		wnd.close(null);

		return null;
	}
	
	private bool _commandExecute_CMD_CHRCLOSE()
	{
		return false;
	}


	//====================================================================
	//
	// ■ CMD_YESNOSELECT			：YES/NOダイアログを表示する
	// YESNOSELECT
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_YESNOSELECT(ArrayList aArg)
	{
		// The buttons are built with addYesNoButton(1,2), and no arguments are read. YESNOSELECT
		// and YESNOSELECTPOS build identical windows. The answer reaches the script through
		// _cbCloseYesNo, not through an executor.
		_yesnoWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig().
			addParent( ProcessMain.getInstance().getPriority(PRIORITY.Priority5) ).
			addYesNoButton(1,2).
			addClosedCallback( _cbCloseYesNo )
		);
		
		//外部へ戻らない
		_VM.sleep();
		
		return null;
	}
	
	private bool _commandExecute_CMD_YESNOSELECT()
	{
		return false;
	}
	
	
	private EventScriptReturnObject _commandCallBack_CMD_YESNOSELECTPOS(ArrayList aArg)
	{
		_yesnoWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig().
			addParent( ProcessMain.getInstance().getPriority(PRIORITY.Priority5) ).
			addYesNoButton(1,2).
			addClosedCallback( _cbCloseYesNo ) );
		
		//外部へ戻らない
		_VM.sleep();
		
		return null;
	}
	
	private bool _commandExecute_CMD_YESNOSELECTPOS()
	{
		return false;
	}
	
	
	private EventScriptReturnObject _commandCallBack_CMD_YESNOSELECTEX(ArrayList aArg)
	{
		// The two string arguments take the place of the fixed button values used by the other two
		// variants.
		string limitY		= AScomp.toString( aArg[0] );
		string limitN		= AScomp.toString( aArg[1] );
		
		_yesnoWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig().
			addParent( ProcessMain.getInstance().getPriority(PRIORITY.Priority5) ).
			addYesNoButton(limitY,limitN).
			addClosedCallback( _cbCloseYesNo ) );	
		
		//外部へ戻らない
		_VM.sleep();
		
		return null;
	}
	
	private bool _commandExecute_CMD_YESNOSELECTEX()
	{
		return false;
	}
	
	
	// Yes/Noウィンドウが閉じたコールバック
	private void _cbCloseYesNo(WindowYesNoWindow window)
	{
		//外部へ戻る
		_VM.wakeup(EventScriptReturnObject.CreateInteger(_yesnoWindow.m_bWasYes ? 1 : 0));
		
		//Yes/Noウィンドウを破棄
		_yesnoWindow.release();
		// The answer is read from the window before it is released, and the script receives 1 for
		// yes and 0 otherwise. The field is then set to null so control() stops ticking it.
		_yesnoWindow = null;
	}
	
	
	
	
	//====================================================================
	//
	// ■ CMD_WAITCLICK			：クリックされるまで待つ
	// WAITCLICK
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_WAITCLICK(ArrayList aArg)
	{
		// Registers a mouse callback owned by this object. The click handler removes it again, so
		// one click ends the wait.
		InputManager.getInstance().addMouseCallback( this, 0, null, this._cbClickCmdWaitClick , null, null, 0 );
		
		MessageWindow2 win = _manager.m_messageWindow;
		if( win.isOpen() )
		{
			// The key mark is shown only when WAITCLICK is called with no arguments and the
			// message window is open.
			win.dispKeyMark( (aArg.Count==0) );
		}
		
		_VM.sleep();
		
		
		return null;
	}
	
	/// <summary>
	/// Runs on the click. It unregisters itself, plays sound 17, hides the key mark if the window
	/// is open, and wakes the VM with no value.
	/// </summary>
	private bool _cbClickCmdWaitClick(CEvent cevent)
	{
		InputManager.getInstance().delMouseCallback( this );
		
		AsSoundManager.getInstance().playSe(17 , 1.0f, 2, 0 );	//SE：システム用

		MessageWindow2 win = _manager.m_messageWindow;
		
		if( win.isOpen() )
		{
			win.dispKeyMark(false);
		}
		
		_VM.wakeup(null);
		
		return false;
	}
	
	private bool _commandExecute_CMD_WAITCLICK()
	{
		return false;
	}

	
	
	/////////////////////////////////////////////////////////////////////////////////////////
	//選択CMD
	
	private EventScriptReturnObject _commandCallBack_CMD_CREATESELECTWINDOW(ArrayList aArg){
		// A previous select window is released first, so a second CREATESELECTWINDOW discards the
		// earlier items.
		if( _selectWindow != null ) _selectWindow.release();
		_selectWindow = new WindowMenu( _cbSelectWindow, 0, null );
		return null;
	}

	private bool _commandExecute_CMD_CREATESELECTWINDOW(){
		return false;
	}
	
	
	private EventScriptReturnObject _commandCallBack_CMD_ADDSELECTWINDOW(ArrayList aArg){
		// Expected order is CREATESELECTWINDOW, then one ADDSELECTWINDOW per choice, then
		// EXECSELECTWINDOW. Each choice carries the integer id returned to the script. The label
		// is cast directly, so argument 1 must be a string.
		int id = AScomp.toInt(aArg[0]);
		string text = (string)aArg[1];
		
		_selectWindow.addWindowItem( new WindowTextButton(text,id,1.5f,1.0f) , false );
		
		return null;
	}

	private bool _commandExecute_CMD_ADDSELECTWINDOW(){
		return false;
	}


	private EventScriptReturnObject _commandCallBack_CMD_EXECSELECTWINDOW(ArrayList aArg){
		
		int x = AScomp.toInt( aArg[0] );
		int y = AScomp.toInt( aArg[1] );
		
		// Attached to the message parent before opening. Cancel is disabled, and the wait ends
		// through _cbSelectWindow when an item is chosen.
		_manager.m_messageParentMc.addChild(_selectWindow);

		_selectWindow.setEnableCancel(false);
		
		_selectWindow.open( x,y,1);
		
		_VM.sleep();
		
		return null;
	}

	private bool _commandExecute_CMD_EXECSELECTWINDOW(){
		return false;
	}



	/// <summary>
	/// Wakes the VM with the chosen item's id; resultFlag is not read. The window is then released
	/// and set to null so control() stops ticking it.
	/// </summary>
	private void _cbSelectWindow(int resultFlag , int resultId){
		//選択されたIDを返して復帰
		_VM.wakeup( EventScriptReturnObject.CreateInteger( resultId ) );
		
		_selectWindow.release();
		_selectWindow = null;
	}
	
	
	///////////////////////
	//一時イベント登録解除CMD
	private EventScriptReturnObject _commandCallBack_CMD_SETEVENTOFFTMP(ArrayList aArg){
		// The id goes through toInt before toUint on its way to unregisterTemporaryInfo.
		uint eventId = AScomp.toUint( AScomp.toInt(aArg[0]) );
		
		_manager.unregisterTemporaryInfo(eventId);
		
		
		return null;
	}

	private bool _commandExecute_CMD_SETEVENTOFFTMP(){
		return false;
	}


	
	
	//====================================================================
	//
	// ■ CMD_EQUESTACCEPTDISP			：処理なし
	// EQUESTACCEPTDISP( int equestID , int cutinFlag )
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTACCEPTDISP(ArrayList aArg)
	{
		
		// Accepts its arguments and does nothing; the script continues at once.
		return null;
	}
	
	private bool _commandExecute_CMD_EQUESTACCEPTDISP()
	{
		return false;
	}


	//====================================================================
	//
	// ■ CMD_EQUESTCLEARDISP			：処理なし
	// EQUESTCLEARDISP( int equestID , int cutinFlag )
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTCLEARDISP(ArrayList aArg)
	{
		// Accepts its arguments and does nothing; the script continues at once.
		return null;
	}
	
	private bool _commandExecute_CMD_EQUESTCLEARDISP()
	{
		return false;
	}



	//====================================================================
	//
	// ■ CMD_EQUESTCONTINUEDISP		：処理なし
	// EQUESTCONTINUEDISP( int equestID , int cutinFlag )
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTCONTINUEDISP(ArrayList aArg)
	{
		// Accepts its arguments and does nothing; the script continues at once.
		return null;
	}
	
	private bool _commandExecute_CMD_EQUESTCONTINUEDISP()
	{
		return false;
	}


	//====================================================================
	//
	// ■ CMD_EQUESTMESSAGE		：EQUESTに渡すメッセージを表示する
	// EQUESTMESSAGE( int equestID , int messageType , int playSeNo , int windowWait )
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTMESSAGE(ArrayList aArg)
	{
		int questID		= AScomp.toInt( aArg[0] );
		int messageType	= AScomp.toInt( aArg[1] );
		int playSeNo	= AScomp.toInt( aArg[2] );
		// Converted with Calc15FrameRateTo before the delay rules below are applied.
		int windowWait	= ASutil.Calc15FrameRateTo( AScomp.toInt( aArg[3] ) );
		
		//メッセージの生成
		Equest			equest		= EquestManager.getInstance().findEquest( questID );
		string			message		= null;

		
		// メッセージタイプによって依頼文か完了報告を取得する
		if( messageType == 0 )
		{
			// Type 0 builds the request text from message 861 or 862, chosen by the quest's data
			// type and filled with the current phase title. A messageType other than 0 or 1 leaves
			// message null.
			message = null;

			// メッセージ文字列を取得
			if(equest.m_data.m_type == 0)
			{
				message = MessageManager.getInstance().getMessage(861);
			}
			else if(equest.m_data.m_type == 1)
			{
				message = MessageManager.getInstance().getMessage(862);
			}
			message = Printf.printf(message,equest.m_currentPhaseData.m_title);
		}
		else if( messageType == 1 )
		{
			// Type 1 uses message 865 with the previous phase's title.
			message = MessageManager.getInstance().getMessage(865);

			//クリア報告なのでprevious
			message = Printf.printf(message,equest.m_previousPhaseData.m_title);

		}
		
		ArrayList	messages = new ArrayList(){ message };
		
		Sprite parent = ProcessMain.getInstance().getPriority(PRIORITY.Priority5);
		// A new CharaWnd is placed at (930, 550) under the Priority5 layer. Its delegate only
		// records the click, and the executor decides when to close.
		_equestMessageWnd = new CharaWnd( 0 , 745 );
		
		_equestMessageWnd.setParentAndPos( parent , new AsPoint( 960-30.0f , 550 ) );
		
		_equestMessageWnd.setMessage( messages, 2 , delegate(CharaWnd characterWindow){
			_bWindowClick = true;
		} , false );
        
        //再生するSE番号。指定がなければ2
		_playSeNo		= playSeNo;
		if( _playSeNo == -1 )
		{
			_playSeNo = 2;
		}

		// The delay count restarts at 0; this counter is shared with WAIT.
		_waitFrameCount	= 0;
		
		// Delay before the sound: a converted wait of 2 gives 30 * 2 = 60 frames and -1 gives 60.
		// Any other negative gives 0, so the sound plays on the first control() call.
		if( windowWait >= 0 )
		{
			_waitFrameValue = 30 * windowWait;
		}
		else if(windowWait == -1)
		{
			_waitFrameValue = 60;
		}
		else
		{
			_waitFrameValue = 0;
		}
		
		// All three phase flags are reset so a previous EQUESTMESSAGE leaves no effect.
		_bWindowClick = false;
		_bWindowCloseCallDone = false;
		_bSePlayCallDone = false;
		
		_activeCommand = 174;

		_VM.sleep();
		
		return null;
	}
	
	
	
	/// <summary>
	/// Each frame has three phases. Once the delay passes, the sound plays once. Once the sound has
	/// played and the message was clicked, the window is closed once. When the window reports
	/// closed, it is released and the VM wakes. A click before the delay is remembered and acted on
	/// after the sound.
	/// </summary>
	private bool _commandExecute_CMD_EQUESTMESSAGE()
	{
		if( _equestMessageWnd != null )
		{
			_equestMessageWnd.control();
		}
		
		_waitFrameCount += ASutil.GetProgressFrame();
		if( _waitFrameCount >= _waitFrameValue  &&  _bSePlayCallDone == false )
		{
			AsSoundManager.getInstance().playSeMe(_playSeNo,1.0f);
			_bSePlayCallDone = true;
		}
		
		if( _bSePlayCallDone && _bWindowClick && _bWindowCloseCallDone == false )
		{
			_equestMessageWnd.close(null);
			_bWindowCloseCallDone = true;
		}
		if( _equestMessageWnd.isClosed() )
		{
			_equestMessageWnd.release();
			_equestMessageWnd = null;
			_activeCommand = _DISABLE_COMMAND;
			_VM.wakeup(null);
		}
		
		return false;
	}


	//====================================================================
	//
	// ■ CMD_EQUESTDETAILTASK		：依頼ウィンドウを開く
	// EQUESTDETAILTASK( int equestID , int type )
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTDETAILTASK(ArrayList aArg)
	{
		int questId		= AScomp.toInt( aArg[0] );
		int type		= AScomp.toInt( aArg[1] );
		
		// Sleeps before choosing a branch. Both branches end through the executor's isDone poll.
		_activeCommand = 175;
		
		_VM.sleep();
		
		Equest equest = EquestManager.getInstance().findEquest( questId );
		
		//クエストが見つからなかった場合はクエスト情報を取得してから依頼窓を開く
		if( equest == null && ( type==0 || type==1 || type==2 ) )
		{
			
			// Reply handler for the quest request. It re-reads id and type from _aArg, opens the
			// window with null phase data, and clears m_clearFlag for types 1 and 2. Until it
			// runs, _questDetailWindow stays null and the executor does nothing.
			ZnCallback.NetResultCallback func = delegate(NetResult res){
				
				questId		= AScomp.toInt( _aArg[0] );
				type		= AScomp.toInt( _aArg[1] );
				
				equest = EquestManager.getInstance().findEquest( questId );
				
				Sprite parent = ProcessMain.getInstance().getPriority(PRIORITY.Priority5);
				_questDetailWindow = new QuestDetailWindow(parent);
				
				if( type==0 )	//現在のフェイズを表示
				{
					_questDetailWindow.open( equest , null , 0 , 0 ,1,1, null );
				}
				else if( type==1 )	//完了報告用、受注ボタンなし
				{
					_questDetailWindow.open( equest , null , 0 , 1 ,2,2, null );
					_questDetailWindow.setClearVisible(false);
					equest.m_clearFlag = false;
				}
				else if( type==2 )	//情報伝達２用とみなし、ひとつ前のフェイズ、受注可能状態へ遷移
				{
					_questDetailWindow.setup2nd( equest , null , 0 , 1);
					_questDetailWindow.open( equest , null , 0 , 2 ,2,3, null );
					equest.m_clearFlag = false;
				}
				
			};
			
			// Saved before the request is sent, because the reply delegate reads the arguments
			// from here.
			_aArg = aArg;
			_bRecieve = false;
			
			_questDetailWindow = null;

			NetMediator.getInstance().request( new NetTaskEQuestOrderEntry( func , questId ,false ) );
			
		}
		else
		{
			
			
			// The quest is known locally, or type is outside 0..2. updateSystemEquest runs with
			// the type before the window is created.
			equest = EquestManager.getInstance().findEquest( questId );
			
			Sprite parent = ProcessMain.getInstance().getPriority(PRIORITY.Priority5);
			
			EquestManager.getInstance().updateSystemEquest(questId , type);
			
			_questDetailWindow = new QuestDetailWindow(parent);
			
			if( type==0 )	//現在のフェイズを表示
			{
				_questDetailWindow.open( equest , equest.m_currentPhaseData   , 0 , 0 ,1,1, null );
			}
			else if( type==1 )	//完了報告用、ひとつ前のフェイズ、受注ボタンなし
			{
				_questDetailWindow.open( equest , equest.m_previousPhaseData , 0 , 1 ,2,2, null );
				_questDetailWindow.setClearVisible(false);
				equest.m_clearFlag = false;
			}
			else if( type==2 )	//情報伝達２用とみなし、ひとつ前のフェイズ、受注可能状態へ遷移
			{
				// Type 2 prepares the current phase with setup2nd and then opens on the previous
				// phase. Types 1 and 2 both clear m_clearFlag on the quest.
				_questDetailWindow.setup2nd( equest , equest.m_currentPhaseData  , 0 , 1);
				_questDetailWindow.open( equest , equest.m_previousPhaseData , 0 , 2 ,2,3, null );
				equest.m_clearFlag = false;
			}
			
		}
		
		
		return null;
	}
	
	/// <summary>
	/// Ticks the detail window each frame. When isDone() reports true, it releases the window,
	/// clears the active id and wakes the VM with no value.
	/// </summary>
	private bool _commandExecute_CMD_EQUESTDETAILTASK()
	{
		if( _questDetailWindow != null )
		{
			_questDetailWindow.control();
			
			if( _questDetailWindow.isDone() )
			{
				_questDetailWindow.release();
				_questDetailWindow = null;
				
				_activeCommand = _DISABLE_COMMAND;
				
				_VM.wakeup(null);
			}
		}
		return false;
	}




	//====================================================================
	//
	// ■ CMD_EQUESTVISIBLETITLE		：EQUESTのタイトル表示を切り替える
	// EQUESTVISIBLETITLE( int equestID )
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTVISIBLETITLE(ArrayList aArg)
	{
		int questId			= AScomp.toInt( aArg[0] );
		
		Sprite parent = _manager.m_messageParentMc;
		WindowMenu theWindow = _manager.m_questTitleWindow;
		
		// -1 closes the window and values below -1 do nothing. 0 and above rebuild and reopen it.
		if( questId == -1 )	//クエストIDを-1にするなら閉じる
		{
			theWindow.close();
		}
		else if( questId >= 0 )
		{
			
			int	questNo			= 0;
			// Defaults used when the quest is not found: number 0 and a placeholder title.
			string	questTitle	= "NotFoundQuest!!!";

			//クエストデータを取得
			Equest equest = EquestManager.getInstance().findEquest(questId);
			
			if(equest != null)
			{
				questNo			= equest.m_data.m_questNo;
				questTitle		= equest.m_currentPhaseData.m_title;
			}
			
			// Quest number 7 becomes "007". str2zenkaku converts it to full-width characters, and
			// a space and the title are appended.
			string textValue = Printf.printf("%03d",questNo);	//３桁のゼロ埋め
			textValue = ZnUtils.str2zenkaku(textValue) + " " + questTitle;
			
			WindowText textBtn = new WindowText( textValue, 1.0f, false, true );
			// Right-aligns the text at x = 950, so a text 300 wide starts at 650.
			int posX = AScomp.toInt(950.0f-(textBtn.width));//幅を利用して位置を決める

			// Items are cleared first, so repeated calls replace the title instead of adding to
			// it.
			theWindow.clearWindowItem();
			theWindow.addWindowItem( textBtn , false);
			theWindow.setButtonPush(false);

			parent.addChild(theWindow);
			
			//y=90は決まっている
			theWindow.open( posX , 90.0f ,1);
		}
		
		return null;
	}
	
	private bool _commandExecute_CMD_EQUESTVISIBLETITLE()
	{
		return false;
	}


	//====================================================================
	//
	// ■ CMD_EQUESTVISIBLEITEM		：EQUESTの集めた品物表示を切り替える
	// EQUESTVISIBLEITEM( int itemID )
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTVISIBLEITEM(ArrayList aArg)
	{
		int itemId			= AScomp.toInt( aArg[0] );

		Sprite parent = _manager.m_messageParentMc;
		WindowMenu theWindow = _manager.m_questItemWindow;
		
		if( itemId == -1 )	//アイテムIDを-1にするなら閉じる
		{
			theWindow.close();
		}
		else 
		{
			// Any id other than -1 is treated as an item, including other negatives. The spec and
			// its item data must exist.
			ItemSpec spec = ItemSpec.getSpecFromId( itemId );
			
			
			int iNum = ProfileSystem.m_profileUser.getItemNumBySpec(spec);
			ProfileItem clsProfileItem = new ProfileItem(spec.m_category,spec.m_id);							// アイテム情報生成
			ProfileItemData ItemData = ProfileSystem.m_pItemDataManager.getItemObject(clsProfileItem);				// アイテム情報取得
			
			// Message 892 is filled with the item name and a count formatted "%2d", so 5 becomes "
			// 5". Both parts are converted to full width, and the whole string is converted again.
			string strMessage = Printf.printf( MessageManager.getInstance().getMessage(892), ZnUtils.str2zenkaku(ItemData.m_name) , ZnUtils.str2zenkaku(Printf.printf("%2d",iNum)) );

			strMessage = ZnUtils.str2zenkaku( strMessage );

			WindowText txtBtn = new WindowText( strMessage, 1.0f, false, true );
			int posX = AScomp.toInt(950.0f-(txtBtn.width));//幅を利用して位置を決める

			theWindow.clearWindowItem();
			theWindow.addWindowItem( txtBtn , false);
			theWindow.setButtonPush(false);

			parent.addChild(theWindow);
			
			//y=156は決まっている
			theWindow.open( posX , 156.0f ,1);
		}
		
		return null;
	}
	
	private bool _commandExecute_CMD_EQUESTVISIBLEITEM()
	{
		return false;
	}

	//====================================================================
	//
	// ■ CMD_EQUESTSENDACCEPTPROTOCOL		：EQUEST情報がなければサーバーから受け取る
	// EQUESTSENDACCEPTPROTOCOL( int equestID  )
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTSENDACCEPTPROTOCOL(ArrayList aArg)
	{
		int questId			= AScomp.toInt( aArg[0] );
		
		if ( EquestManager.getInstance().findEquest( questId ) == null )
		{
			//情報が無い場合は情報をサーバーから受け取る
			_bRecieve = false;
			// Requests only when the quest is unknown. The reply sets _bRecieve and starts
			// loadEquestData, and the executor waits for both.
			NetMediator.getInstance().request( new NetTaskEQuestOrderEntry(_cbRecieveEQuestOrderEntry, questId, false ) );
			
			_activeCommand = 178;
			
			_VM.sleep();
		}
		//情報あり　０を返却
		else
		{
			// A known quest returns 0 at once without sleeping.
			return EventScriptReturnObject.CreateInteger(0);
		}
		
		return null;
	}
	
	
	private void _cbRecieveEQuestOrderEntry(NetResult res)
	{
		// The flag is set before loadEquestData starts. res is not read.
		_bRecieve = true;
		EquestManager.getInstance().loadEquestData(null);
	}
	
	
	
	/// <summary>
	/// Wakes with 0 only after the reply has arrived and EquestManager reports the data load
	/// finished.
	/// </summary>
	private bool _commandExecute_CMD_EQUESTSENDACCEPTPROTOCOL()
	{
		
		if( _bRecieve )
		{
			if( EquestManager.getInstance().isEndLoadEeuqstData() )
			{
				_activeCommand = _DISABLE_COMMAND;
				
				//成功時は０を返却
				_VM.wakeup(EventScriptReturnObject.CreateInteger(0));
			}
		}
		
		
		return false;
	}
		


	//====================================================================
	//
	// ■ CMD_EQUESTGETSTATUS		：EQUESTの状態を取得する
	// EQUESTGETSTATUS( int equestID  )
	// 返却値
	// EQUESTの状態
	// -1:無効なEQUEST指定
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTGETSTATUS(ArrayList aArg)
	{
		int equestID = AScomp.toInt( aArg[0] );
		
		Equest equest = EquestManager.getInstance().findEquest( equestID );
		
		//クエストが見つからなかった
		if( equest == null )
		{//定義外の値なのでエラーを知らせるのは-1で
			return EventScriptReturnObject.CreateInteger(-1);
		}
	
		// Returns the quest's m_state as the script value, unchanged.
		int state = equest.m_state;
		return EventScriptReturnObject.CreateInteger(state);
	}
	
	private bool _commandExecute_CMD_EQUESTGETSTATUS()
	{
		return false;
	}



	private EventScriptReturnObject _commandCallBack_CMD_EQUESTFINISHDELIVERY(ArrayList aArg)
	{
		int equestID = AScomp.toInt( aArg[0] );
		
		Equest equest = EquestManager.getInstance().findEquest( equestID );
		
		//クエストが見つからなかった
		if( equest == null )
		{//定義外の値なのでエラーを知らせるのは-1で
			return EventScriptReturnObject.CreateInteger(-1);
		}

		// Sends the delivery and sleeps. The executor wakes with 0 when EquestManager reports the
		// delivery finished. An unknown quest returns -1 at once without sending anything.
		EquestManager.getInstance().sendFinishDelivery( equestID );

		_activeCommand = 180;

		_VM.sleep();

		return null;
	}
	
	private bool _commandExecute_CMD_EQUESTFINISHDELIVERY()
	{
		bool endFd = EquestManager.getInstance().isEndFinishDelivery();
		if( endFd )
		{
			_activeCommand = _DISABLE_COMMAND;
			_VM.wakeup(EventScriptReturnObject.CreateInteger(0));
		}
		return false;
	}




	//====================================================================
	//
	// ■ CMD_DQWSETVISIBLE		：処理なし
	// DQWSETVISIBLE
	//
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_DQWSETVISIBLE(ArrayList aArg)
	{
		// Accepts its arguments and does nothing; the script continues at once.
		return null;
	}
	
	private bool _commandExecute_CMD_DQWSETVISIBLE()
	{
		return false;
	}





	//====================================================================
	//
	// CMD_SETCURSORICONCLIENT
	// カーソルアイコンを切り替える
	// SETCURSORICONCLIENT( type )
	// type			0 = カーソル、1 = 指差し
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_SETCURSORICONCLIENT(ArrayList aArg)
	{
		int type = AScomp.toInt(aArg[0]);
		// Types other than 0 and 1 leave the cursor unchanged.
		switch (type)
		{
			case 0:TargetCursor.getInstance().setHand(false, false);break;		//カーソル
			case 1:TargetCursor.getInstance().setHand(true, false);break;		//指差し
		}
		
		return null;
	}
	
	private bool _commandExecute_CMD_SETCURSORICONCLIENT()
	{
		return false;
	}





	//====================================================================
	//
	// CMD_SETLOCALFLAG
	// ローカルシステムフラグ設定
	// SETLOCALFLAG(flagId, data)
	//	flagId		フラグのＩＤ
	//  data		フラグのデータ
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_SETLOCALFLAG(ArrayList aArg)
	{
		// Stores the raw argument object under the integer id. A repeated id overwrites the
		// earlier value.
		_oLocalFlag[ AScomp.toInt(aArg[0]) ] = aArg[1];
		
		return null;
	}
	
	private bool _commandExecute_CMD_SETLOCALFLAG()
	{
		return false;
	}




	//====================================================================
	//
	// CMD_GETLOCALFLAG
	// ローカルシステムフラグ取得
	// GETLOCALFLAG(flagId)
	//	flagId		フラグのＩＤ
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_GETLOCALFLAG(ArrayList aArg)
	{
		// A missing id gives null from the Hashtable indexer, and that null is passed to
		// AScomp.toInt as is.
		return EventScriptReturnObject.CreateInteger( AScomp.toInt( _oLocalFlag[ (AScomp.toInt(aArg[0])) ] ) );
	}
	
	private bool _commandExecute_CMD_GETLOCALFLAG()
	{
		return false;
	}

	//=====================================================================
	//
	// CMD_ISREMOTEMONSTERINPARTY
	// パーティ内に遠隔操作モンスターがいるかどうか
	// ISREMOTEMONSTERINPARTY()
	//	return 1/0	1:いる 0:いない
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_ISREMOTEMONSTERINPARTY(ArrayList aArg)
	{
		// The bool is turned into 1 or 0 by AScomp.toInt. The other five party and caravan checks
		// follow the same pattern with different profile queries.
		bool f = ProfileSystem.m_profileUser.isExistRemoteMonsterInParty();
		
		return EventScriptReturnObject.CreateInteger( AScomp.toInt(f) );
	}
	private bool _commandExecute_CMD_ISREMOTEMONSTERINPARTY()
	{
		return false;
	}


	//====================================================================
	//
	// CMD_ISSKYMONSTERINPARTY
	// パーティ内に空中モンスターがいるかどうか
	// ISSKYMONSTERINPARTY()
	//	return 1/0	1:いる 0:いない
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_ISSKYMONSTERINPARTY(ArrayList aArg)
	{
		bool f = ProfileSystem.m_profileUser.isExistSkyMonsterInParty();

		return EventScriptReturnObject.CreateInteger( AScomp.toInt(f) );
	}
	private bool _commandExecute_CMD_ISSKYMONSTERINPARTY()
	{
		return false;
	}
	


	//====================================================================
	//
	// CMD_ISHUGEMONSTERINPARTY
	// パーティ内に大型モンスターがいるかどうか
	// ISHUGEMONSTERINPARTY()
	//	return 1/0	1:いる 0:いない
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_ISHUGEMONSTERINPARTY(ArrayList aArg)
	{
		bool f = ProfileSystem.m_profileUser.isExistHugeMonsterInParty();

		return EventScriptReturnObject.CreateInteger( AScomp.toInt(f) );
	}
	private bool _commandExecute_CMD_ISHUGEMONSTERINPARTY()
	{
		return false;
	}
	


	//====================================================================
	//
	// CMD_ISREMOTEMONSTERINCARAVAN
	// 同行キャラに遠隔操作モンスターがいるかどうか
	// ISREMOTEMONSTERINCARAVAN()
	//	return 1/0	1:いる 0:いない
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_ISREMOTEMONSTERINCARAVAN(ArrayList aArg)
	{
		bool f = ProfileSystem.m_profileUser.isExistRemoteMonster();

		return EventScriptReturnObject.CreateInteger( AScomp.toInt(f) );
	}
	private bool _commandExecute_CMD_ISREMOTEMONSTERINCARAVAN()
	{
		return false;
	}


	//====================================================================
	//
	// CMD_ISSKYMONSTERINCARAVAN
	// 同行キャラに空中モンスターがいるかどうか
	// ISSKYMONSTERINCARAVAN()
	//	return 1/0	1:いる 0:いない
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_ISSKYMONSTERINCARAVAN(ArrayList aArg)
	{
		bool f = ProfileSystem.m_profileUser.isExistSkyMonster();

		return EventScriptReturnObject.CreateInteger( AScomp.toInt(f) );
	}
	private bool _commandExecute_CMD_ISSKYMONSTERINCARAVAN()
	{
		return false;
	}
	


	//====================================================================
	//
	// CMD_ISHUGEMONSTERINCARAVAN
	// 同行キャラに大型モンスターがいるかどうか
	// ISHUGEMONSTERINCARAVAN()
	//	return 1/0	1:いる 0:いない
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_ISHUGEMONSTERINCARAVAN(ArrayList aArg)
	{
		bool f = ProfileSystem.m_profileUser.isExistHugeMonster();

		return EventScriptReturnObject.CreateInteger( AScomp.toInt(f) );
	}
	private bool _commandExecute_CMD_ISHUGEMONSTERINCARAVAN()
	{
		return false;
	}
	
	//====================================================================
	//
	// CMD_NEWTITLETASK
	// NEWなタイトル演出を開始する
	// NEWTITLETASK( titleId )
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_NEWTITLETASK(ArrayList aArg)
	{
		int titleId = AScomp.toInt(aArg[0]);
		
		ArrayList arrayIdList = new ArrayList();
		Sprite parent = ProcessMain.getInstance().getPriority(PRIORITY.Priority5);
		arrayIdList.Add( titleId );

		// The single title id is wrapped in a list for openNewTitleVirtual. Executor 191 then
		// polls newTitleEnd().
		PlayerProfileManager.getInstance().openNewTitleVirtual( parent , arrayIdList );
		
		_activeCommand = 191;
		_VM.sleep();
		
		return null;
	}
	
	private bool _commandExecute_CMD_NEWTITLETASK()
	{
		if( PlayerProfileManager.getInstance().newTitleEnd() )
		{
			_activeCommand = _DISABLE_COMMAND;
			_VM.wakeup(null);
		}
		
		return false;
	}
	
	
	
	//====================================================================
	//
	// CMD_ISSCRIPTBLOCK
	// イベントIDの有効状態を判断する
	// ISSCRIPTBLOCK( eventId )
	//	return 1/0	1:有効 0:無効
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_ISSCRIPTBLOCK(ArrayList aArg)
	{
		uint eventId = AScomp.toUint(aArg[0]);
		// Returns 1 when the manager reports the event id enabled, otherwise 0.
		if( _manager.isEnableEventId(eventId) )
		{
			return EventScriptReturnObject.CreateInteger(1);
		}
		return EventScriptReturnObject.CreateInteger(0);
	}
	
	private bool _commandExecute_CMD_ISSCRIPTBLOCK()
	{
		return false;
	}
	
	
	//====================================================================
	//
	// CMD_EXECDONEINTROJS
	// 処理なし
	// EXECDONEINTROJS()
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_EXECDONEINTROJS(ArrayList aArg)
	{
		// Accepts its arguments and does nothing; the script continues at once.
		return null;
	}
	
	private bool _commandExecute_CMD_EXECDONEINTROJS()
	{
		return false;
	}
	
	
	
	//====================================================================
	//
	// CMD_SENDTUTORIALOFF
	// チュートリアルオフを送信
	// SENDTUTORIALOFF()
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_SENDTUTORIALOFF(ArrayList aArg)
	{
		// _bRecieve is cleared before the request goes out, and the reply delegate sets it to
		// true. The polling step tests this flag.
		_bRecieve = false;
		
		NetMediator.getInstance().request( new NetTaskTutorialOff( delegate( NetResult res ){ _bRecieve=true; } ) );
		
		_activeCommand = 329;
		_VM.sleep();
		return null;
	}
	
	private bool _commandExecute_CMD_SENDTUTORIALOFF()
	{
		// Waits until the reply delegate sets _bRecieve, then wakes with 0. The reply contents are
		// not examined.
		if( _bRecieve )
		{
			_activeCommand = _DISABLE_COMMAND;
			_VM.wakeup(EventScriptReturnObject.CreateInteger(0));
		}
		return true;
	}
	
	//白へフェードアウト
	private EventScriptReturnObject _commandCallBack_CMD_WHITEOUT(ArrayList aArg)
	{
		int frame = AScomp.toInt( aArg[0] );
		
		ProcessMain.getInstance().fadeOut( frame , Fade.FadeType.White );
		
		// Schedules slot 107, whose executor runs the same isFadeStop() check as slot 108.
		_activeCommand = 107;
		
		_VM.sleep();

		return null;
	}
	
	private bool _commandExecute_CMD_WHITEOUT()
	{
		// Same fade-stop poll as FADEIN and FADEOUT.
		if( ProcessMain.getInstance().isFadeStop() )
		{
			_activeCommand = _DISABLE_COMMAND;
			
			_VM.wakeup(null);
		}

		return true;
	}
	





	//====================================================================
	//
	// CMD_ISHAVEITEM
	// アイテムを所持しているかどうか
	// ISHAVEITEM(itemId)
	//	itemId		アイテムのＩＤ
	//	ret			0:していない 1:している
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_ISHAVEITEM(ArrayList aArg)
	{
		int itemId = AScomp.toInt( aArg[0] );
		
		// Any count above zero counts as holding the item.
		if( ProfileSystem.m_profileUser.getItemNumById( itemId ) > 0 )
		{
			return EventScriptReturnObject.CreateInteger(1);
		}
		else
		{
			return EventScriptReturnObject.CreateInteger(0);
		}
	}
	
	/// <summary>
	/// Its callback returns at once without scheduling this slot, and control() does not read the
	/// value.
	/// </summary>
	private bool _commandExecute_CMD_ISHAVEITEM()
	{
		return true;
	}




	//====================================================================
	//
	// CMD_GETITEMNUM
	// アイテムの所持数
	// GETITEMNUM(itemId)
	//	itemId		アイテムのＩＤ
	//	ret			所持数
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_GETITEMNUM(ArrayList aArg)
	{
		int itemId = AScomp.toInt( aArg[0] );
		
		// Returns the held count directly, including 0.
		return EventScriptReturnObject.CreateInteger( ProfileSystem.m_profileUser.getItemNumById( itemId ) );
	}
	
	private bool _commandExecute_CMD_GETITEMNUM()
	{
		return true;
	}





	//====================================================================
	//
	// CMD_CHANGECAMPICON
	// キャンプアイコンを変更する
	// CHANGECAMPICON(classType,prefixName)
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_CHANGECAMPICON(ArrayList aArg)
	{
		// The class type goes in as an int and the prefix as a string, and the command returns at
		// once.
		ProfileSystem.m_profileUser.addChangeCampIcon( AScomp.toInt(aArg[0]) , AScomp.toString( aArg[1] ));
		
		return null;
		
	}
	
	private bool _commandExecute_CMD_CHANGECAMPICON()
	{
		
		
		return true;
	}





	//====================================================================
	//
	// CMD_CREATEARRAY
	// 配列を作成する（引数は複製して保持）
	// CREATEARRAY(id,1,2,3,...)
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_CREATEARRAY(ArrayList aArg)
	{
		// The id is obtained with AScomp.shift(aArg), and the list as left by that call is copied
		// into the new array.
		int id = AScomp.toInt( AScomp.shift( aArg ) );
		
		esicArrayData newArray = new esicArrayData(id,aArg);
		
		// Ids are not checked for duplicates. A second array with the same id is appended, and
		// _getArray keeps returning the first one.
		_aArray.Add(newArray);
		
		return null;
	}

	private bool _commandExecute_CMD_CREATEARRAY()
	{
		return true;
	}

	/// <summary>
	/// Linear search in creation order. Returns null when no array has the id.
	/// </summary>
	private esicArrayData _getArray(int id)
	{
		foreach( esicArrayData array in _aArray )
		{
			if( array.m_id == id ){	return array;	}
		}
		return null;
	}

	private EventScriptReturnObject _commandCallBack_CMD_ARRAYLENGTH(ArrayList aArg)
	{
		int id = AScomp.toInt( AScomp.shift( aArg ) );
		
		esicArrayData array = _getArray(id);
		// The id must name an existing array, because the lookup result is used directly.
		return EventScriptReturnObject.CreateInteger(array.m_aArray.Count);
	}
	
	private bool _commandExecute_CMD_ARRAYLENGTH()
	{
		return true;
	}
	private EventScriptReturnObject _commandCallBack_CMD_ARRAYINDEXOF(ArrayList aArg)
	{
		int id = AScomp.toInt( AScomp.shift( aArg ) );
		
		esicArrayData array = _getArray(id);
		// Searches for the raw argument object with AScomp.indexOf, and the position it returns is
		// given to the script unchanged.
		return EventScriptReturnObject.CreateInteger( AScomp.indexOf(array.m_aArray,aArg[0]) );
	}
	
	private bool _commandExecute_CMD_ARRAYINDEXOF()
	{
		return true;
	}
	private EventScriptReturnObject _commandCallBack_CMD_ARRAYGET(ArrayList aArg)
	{
		int id = AScomp.toInt( AScomp.shift( aArg ) );
		
		esicArrayData array = _getArray(id);
		// The index comes from the argument after the id and must lie within 0..Count-1 of that
		// array.
		return EventScriptReturnObject.CreateInteger( AScomp.toInt(array.m_aArray[AScomp.toInt(aArg[0])]) );
	}
	
	private bool _commandExecute_CMD_ARRAYGET()
	{
		return true;
	}



	//====================================================================
	//
	// CMD_GETFLAGDATA
	// フラグデータを取得する
	// GETFLAGDATA(index)
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_GETFLAGDATA(ArrayList aArg)
	{
		
		// The index is taken through AScomp.shift. The flag data is returned as an integer without
		// sleeping.
		int chkIndex		= AScomp.toInt( AScomp.shift( aArg ) );
		int ret = _manager.getFlagData(chkIndex);

		return EventScriptReturnObject.CreateInteger( ret );
	}
	
	private bool _commandExecute_CMD_GETFLAGDATA()
	{
		// The callback never schedules 335, so this runs only if some other path sets
		// _activeCommand to that id.
		DebugUtil.assert( false , "EventScriptInternalCommand.as:_commandExecute_CMD_GETFLAGDATA" );
		return true;
	}
	
	//====================================================================
	//
	// ■ CMD_RUNRESOURCEDL			：チュートリアルのパッチ終了フラグを立てる
	//
	//====================================================================
	private EventScriptReturnObject _commandCallBack_CMD_RUNRESOURCEDL(ArrayList aArg)
	{
		// Sets the profile flag and returns at once.
		ProfileSystem.getInstance().m_bTutorialPatchEnd = true;

		return null;
	}
	
	private bool _commandExecute_CMD_RUNRESOURCEDL()
	{
		return false;
	}
		



	//====================================================================
	//
	// CMD_OPENTUTORIALGUIDE
	// チュートリアルガイドウィンドウを開く
	// OPENTUTORIALGUIDE( infoText, buttonText, ... )
	//	infoText、buttonText		string
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_OPENTUTORIALGUIDE(ArrayList aArg)
	{
		// Sleeps first and then builds the window. The window is not opened until the executor
		// sees that resources have loaded.
		_VM.sleep();
		
		// ウェイトマーク操作
		_manager.hideWaitMark();
		
		// Both popup commands use the Priority14 layer, while the other windows in this class use
		// Priority5.
		Sprite parent = ProcessMain.getInstance().getPriority(PRIORITY.Priority14);
		string infoText = aArg[0] as string;
		// Every argument after the first is a button label, so n arguments give n - 1 buttons and
		// one argument gives none. Non-string arguments become null through the as cast.
		string[] buttonTexts = new string[aArg.Count-1]; 
		for(int i = 0; i < buttonTexts.Length; i++)
		{
			buttonTexts[i] = aArg[i+1] as string;
		}
		
		// SE事前読み込み
		AsSoundManager.getInstance().loadSeResource(125);
		
		_tutorialGuideWindow = new TutorialGuideWindow(parent, infoText, buttonTexts, false);
		
		_bSeInformation = false;
		_activeCommand = 196;
		
		return null;
	}
	
	/// <summary>
	/// Two stages keyed on _bSeInformation. While it is false, the executor waits for
	/// ResourceManager to report loaded, then plays sound 125 and opens the window. Once it is
	/// true, the window is ticked each frame until its control() returns false, then released, and
	/// the VM wakes.
	/// </summary>
	private bool _commandExecute_CMD_OPENTUTORIALGUIDE()
	{
		// SE読み込み中
		if(!_bSeInformation)
		{
			// ロード終わったか
			if(ResourceManager.getInstance().isLoaded(""))
			{
				AsSoundManager.getInstance().playSe(125, 1, 2, 0);	//キー待ち音
				_tutorialGuideWindow.openWindow();
				_bSeInformation = true;
			}
		}
		else
		{
			// ガイドウィンドウを操作
			bool bAlive = _tutorialGuideWindow.control();
			
			// 破棄していたら終了
			if(!bAlive)
			{
				// The field is already non-null here, since its control() was just called.
				if(_tutorialGuideWindow != null)
				{
					_tutorialGuideWindow.release();
				}
				_tutorialGuideWindow = null;

				// Wakes the VM and clears the active id in the same call, so the order does not
				// affect the next control().
				_VM.wakeup(null);
				_activeCommand = _DISABLE_COMMAND;
			}
		}
		
		return true;
	}




	//====================================================================
	//
	// CMD_OPENINSTAYOUTPOP
	// PopInStayOutWindowを開く
	// OPENINSTAYOUTPOP( infoText, buttonText )
	//	infoText、buttonText		string
	//====================================================================
	
	private EventScriptReturnObject _commandCallBack_CMD_OPENINSTAYOUTPOP(ArrayList aArg)
	{
		// Same flow as OPENTUTORIALGUIDE, with exactly two string arguments: the info text and one
		// button label.
		_VM.sleep();
		
		// ウェイトマーク操作
		_manager.hideWaitMark();
		
		Sprite parent = ProcessMain.getInstance().getPriority(PRIORITY.Priority14);
		string infoText = aArg[0] as string;
		string buttonText = aArg[1] as string;
		
		// SE事前読み込み
		AsSoundManager.getInstance().loadSeResource(125);
		
		_popInStayOutWindow = new PopInStayOutWindow(parent, infoText, buttonText);
		
		_bSeInformation = false;
		_activeCommand = 197;
		
		return null;
	}
	
	/// <summary>
	/// Same two stages as the tutorial guide executor, driven by the same _bSeInformation flag but
	/// with _popInStayOutWindow.
	/// </summary>
	private bool _commandExecute_CMD_OPENINSTAYOUTPOP()
	{
		// SE読み込み中
		if(!_bSeInformation)
		{
			// ロード終わったか
			if(ResourceManager.getInstance().isLoaded(""))
			{
				AsSoundManager.getInstance().playSe(125, 1, 2, 0);	//キー待ち音
				_popInStayOutWindow.openWindow();
				_bSeInformation = true;
			}
		}
		else
		{
			// ウィンドウを操作
			bool bAlive = _popInStayOutWindow.control();
			
			// 破棄していたら終了
			if(!bAlive)
			{
				if(_popInStayOutWindow != null)
				{
					_popInStayOutWindow.release();
				}
				_popInStayOutWindow = null;

				_VM.wakeup(null);
				_activeCommand = _DISABLE_COMMAND;
			}
		}
		
		return true;
	}

	
	private EventScriptReturnObject _commandCallBack_CMD_GETGOLD(ArrayList aArg)
	{
		// Returns the current gold without sleeping.
		int gold = ProfileSystem.m_profileUser.m_gold;
		return EventScriptReturnObject.CreateInteger( gold );
	}
	
	private bool _commandExecute_CMD_GETGOLD()
	{
		return true;
	}


	private EventScriptReturnObject _commandCallBack_CMD_ADDGOLD(ArrayList aArg)
	{
		// Adds the first argument to the current gold and bounds the sum with ZnUtils.limit to 0
		// and 99999999 before storing it. A negative amount subtracts.
		int gold = ZnUtils.limit(ProfileSystem.m_profileUser.m_gold + AScomp.toInt(AScomp.shift(aArg)),0,99999999);
		ProfileSystem.m_profileUser.m_gold = gold;
		return null;
	}
	
	private bool _commandExecute_CMD_ADDGOLD()
	{
		return true;
	}
	
	
	private EventScriptReturnObject _commandCallback_CMD_CHECKPERIOD(ArrayList aArg){
		// Each argument is a date and a time joined by '-'. The date splits on '/' into year,
		// month and day, and the time splits on ':' into hour and minute. Seconds are always 0.
		string[] startAry = AScomp.toString(aArg[0]).Split('-');
		string[] endAry = AScomp.toString(aArg[1]).Split('-');
		
		string[] startDateSplit = AScomp.toString(startAry[0]).Split('/');
		string[] endDateSplit = AScomp.toString(endAry[0]).Split('/');
		
		string[] startTimeSplit = AScomp.toString(startAry[1]).Split(':');
		string[] endTimeSplit = AScomp.toString(endAry[1]).Split(':');
		
		// Epoch reference used to turn the parsed times into second counts.
		System.DateTime unixTime = new System.DateTime( 1970,1,1,0,0,0 , System.DateTimeKind.Utc);
		
		System.DateTime startTime = new System.DateTime( AScomp.toInt(startDateSplit[0]), AScomp.toInt(startDateSplit[1]),AScomp.toInt(startDateSplit[2]),
			AScomp.toInt(startTimeSplit[0]), AScomp.toInt(startTimeSplit[1]),0);
		System.DateTime endTime = new System.DateTime( AScomp.toInt(endDateSplit[0]), AScomp.toInt(endDateSplit[1]),AScomp.toInt(endDateSplit[2]),
			AScomp.toInt(endTimeSplit[0]), AScomp.toInt(endTimeSplit[1]),0);
		
		// Ticks are 100-nanosecond units, so dividing the difference from the epoch by 10,000,000
		// gives seconds. Then 9 * 3600 = 32,400 seconds are subtracted.
		long start = (startTime.Ticks - unixTime.Ticks)/10000000 - 9*3600;		//日本時間からUTCへ
		long end = (endTime.Ticks - unixTime.Ticks)/10000000 - 9*3600;
		
		// Both values are cast to uint for the request. The VM sleeps until the reply handler
		// wakes it, and no executor is scheduled.
		NetMediator.getInstance().request(new NetTaskCheckPeriod( _cbCMD_CHECKPERIOD_REQUEST, (uint)start , (uint)end ) );
	
		_VM.sleep();
		
		return null;
	}
	/// <summary>
	/// Gives the reply's "result" field to the script as an integer.
	/// </summary>
	private void _cbCMD_CHECKPERIOD_REQUEST(NetResult res){
		_VM.wakeup( EventScriptReturnObject.CreateInteger( AScomp.toInt(res.data["result"]) ) );
		
	}
	private bool _commandExecute_CMD_CHECKPERIOD(){
		return true;
	}



	private EventScriptReturnObject _commandCallback_CMD_TRAILERMESSAGE( ArrayList aArg )
	{
		Sprite parent = ProcessMain.getInstance().getPriority(PRIORITY.Priority5);
		
		// The trailer is built with the text argument and a completion callback. Executor 348
		// ticks it while _trailer is set.
		_trailer = new EventTrailerMessage( parent , AScomp.toString( aArg[0] ) ,_cbTRAILERMESSAGE ); 
		_VM.sleep();
		
		_activeCommand =348;
		
		return null;
	}
	
	/// <summary>
	/// Clears the active id before releasing and waking, so control() stops calling the executor.
	/// </summary>
	private void _cbTRAILERMESSAGE()
	{
		_activeCommand = _DISABLE_COMMAND;
		
		_trailer.release();
		_trailer = null;
		
		_VM.wakeup( null );
	}
	
	private bool _commandExecute_CMD_TRAILERMESSAGE()
	{
		// The null check covers frames after _cbTRAILERMESSAGE or release() has set the field to
		// null.
		if( _trailer != null )
		{
			_trailer.control();
		}
		
		return true;
	}
	
	#endregion
	
}

#endregion
