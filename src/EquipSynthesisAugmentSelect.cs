/*
 * Runs a modal picker where the player checks one of four augment entries and confirms it in a
 * yes/no window. The four entries are the incoming augment (id -1) and the equipment's three
 * existing augments (ids 0 to 2). Each phase number selects an entry method from _phaseList, which
 * setPhase runs once, and a per-frame method from _controlList, which control runs. The caller
 * constructs the picker and calls control every frame until m_bEnd is true. It then reads
 * m_selectIndex and calls release. The flow is open (intro tween), select, yes/no, close (outro),
 * end; a No answer goes back to open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.display;

/// <summary>
/// 合成拡張付け替え選択画面
/// 
/// 
/// </summary>
public class EquipSynthesisAugmentSelect
{
	/// <summary>
	/// Phase numbers double as indexes into _phaseList and _controlList, so a new phase needs
	/// entries in both lists at the same position.
	/// </summary>
	private const int PHASE_NONE = 0;		//なし	
	private const int PHASE_OPEN = 1;		//表示	
	private const int PHASE_SELECT = 2;		//選択待ち	
	private const int PHASE_YES_NO = 3;		//YesNo
	private const int PHASE_CLOSE = 4;		//クローズ
	private const int PHASE_END = 5;		//終わり

	private int _phase = PHASE_NONE;

	/// <summary>
	/// Button ids run from -1 to 2; cbAugSelectBtn stores 3 when nothing is checked, and
	/// cbDecideBtn ignores 3.
	/// </summary>
	private int _selectIndex;	//決定したinedx -1は拡張を反映しない、それ以外はサービスでの枠確認


	private List<ZnCallback.DefaultCallback> _phaseList;

	private List<ZnCallback.DefaultCallback> _controlList;

	private Dictionary<int, string> _aText;
	private ArrayList _aButton;


	//汎用パーツ---------

	private DisplayObjectContainer _parent;
	private MovieClip _baseMc;	//表示物

	private InStayOutClip _iso;

	WindowYesNoWindow _ynWindow;

	//--------------------

	//チェック用プロパティ

	ProfileEquip _selectEquip;	//ベースにした装備
	ProfileEquipAugment _newAugment;

	MovieClip _decideMc;
	ButtonBase _decideBtn;

	//-------------------------

	public EquipSynthesisAugmentSelect(DisplayObjectContainer parent, ProfileEquip selectEquip, ProfileEquipAugment newAugment)
	{
		//処理のリスト化 フラグと内容を分ける
		_phaseList = new List<ZnCallback.DefaultCallback>();
		// Index 0 (none) and index 5 (end) are null, so setPhase and control do nothing in those
		// phases.
		_phaseList.Add(null);
		_phaseList.Add(phaseOpen);	//表示
		_phaseList.Add(phaseSelect);	//選択
		_phaseList.Add(phaseYesNo);	//YESNO
		_phaseList.Add(phaseClose);	//閉じる

		_phaseList.Add(null);

		//コントロールメソッドリスト/
		_controlList = new List<ZnCallback.DefaultCallback>();
		_controlList.Add(null);
		_controlList.Add(controlOpen);	//表示
		_controlList.Add(controlSelect);	//選択
		_controlList.Add(controlYesNo);	//YESNO
		_controlList.Add(controlClose);	//閉じる
		_controlList.Add(null);


		_parent = parent;

		_selectEquip = selectEquip;

		_newAugment = newAugment;

		_selectIndex = -1;

		// init must run before setPhase(PHASE_OPEN) because phaseOpen uses the _iso created there;
		// _phase starts at PHASE_NONE, so this call is not skipped as a repeat.
		init();

		setPhase(PHASE_OPEN);


	}

	/// <summary>
	/// 後処理領域
	/// </summary>
	public void release()
	{

		// Expects init to have run, and _aButton is iterated without a null check, so a second
		// release call would throw here.
		foreach(ButtonBase wButton in _aButton)
		{
			ButtonManager.getInstance().delButton(wButton, true);
		}




		_aButton = null;

		if (_decideBtn != null)
		{
			ButtonManager.getInstance().delButton(_decideBtn, true);
		}

		_decideBtn = null;

		_decideMc = null;

		

		if (_ynWindow != null)
		{
			_ynWindow.release();
		}
		_ynWindow = null;

		
		if (_iso != null)
		{
			_iso.release();
		}

		_iso = null;


		if (_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);

		}

		_baseMc = null;

	}


	public void control()
	{
		
		// Runs the current phase's per-frame method first; controlYesNo may release and null
		// _ynWindow, which is why the window is null-checked before it is ticked.
		if ( _controlList != null && _controlList[_phase] != null)
		{
			_controlList[_phase]();
		}


		if (_ynWindow != null)
		{
			_ynWindow.control();
		}

	}


	/// <summary>
	/// 初期化
	/// </summary>
	private void init()
	{
		_baseMc = ResourceManager.getInstance().createResource("itemDeleteContinueMc", EquipSynthesizeMain.fileName) as MovieClip;

		_parent.addChild(_baseMc);

		_iso = new InStayOutClip(_baseMc, false);

		MovieClip wSetMc = _baseMc.getChildByName("windowSetMc") as MovieClip;


		//タイトルセット-----------------
		TextControl.setIdText(wSetMc.getChildByTree("deletePreviewMc.captionTextMc.textDt"), 2031, false, true);

		TextControl.setIdText(wSetMc.getChildByTree("deletePreviewMc.deleteItemMc.titleMc.textDt"), 2005, false, true);


		_decideMc = wSetMc.getChildByTree("decideBtnSetMc") as MovieClip;

		//決定ボタン
		_decideBtn = ButtonManager.getInstance().createButton(_decideMc.getChildByTree("decideBtn"),
			cbDecideBtn
			);

		TextControl.setIdText(_decideBtn.movie.getChildByTree("textMc.textDt"), 9, false, true);

		_decideBtn.enable(false);


		//拡張の一覧	一覧に無ければ問答無用で追加で不成立
		_aText = new Dictionary<int, string>();

		//選択肢ボタン
		_aButton = new ArrayList();

		// Button order maps delete1Btn to -1 (the incoming augment), and delete2Btn to delete4Btn
		// to existing slots 0 to 2.
		List<int >wIds = new List<int>(new int[]{-1 , 0, 1, 2});

		//拡張部分設定
		for (int wI = 0; wI < 4; wI++)
		{
			
			string wS = "delete"+ (wI+1) + "Btn";

			// For ids 0 to 2, augmentText indexes _selectEquip.m_aAugments directly, so the
			// equipment must already hold three augments or the ArrayList indexer throws.
			string wN = augmentText(wIds[wI]);

			MovieClip wMc = wSetMc.getChildByTree("deletePreviewMc.deleteItemMc." + wS) as MovieClip;

			ButtonBase wButton = ButtonManager.getInstance().createButton(wMc,
				cbAugSelectBtn
				);

			MovieClip wCheckIconMc = wButton.movie.getChildByName("checkIcon") as MovieClip;

			wCheckIconMc.visible = false;

			//テキストセット
			TextControl.setText(wButton.movie.getChildByTree("textMc.textDt"), wN, false, true);

			wButton.setId(wIds[wI]);

			_aText.Add(wIds[wI], wN);

			_aButton.Add(wButton);

		}



		// Options stay disabled during the intro; phaseSelect enables them.
		setEnableButton(false);

	}


	/// <summary>
	/// 終了ならtrue
	/// </summary>
	public bool m_bEnd { get { return _phase == PHASE_END; } }

	/// <summary>
	/// 決定したindex
	/// </summary>
	public int m_selectIndex { get { return _selectIndex; } }


	/// <summary>
	/// 処理フェーズ移行
	/// </summary>
	/// <param name="phase"></param>
	private void setPhase(int phase)
	{
		// Setting the current phase again does nothing, so entry methods run only on a real
		// change.
		if (_phase == phase)
		{
			return;
		}

		_phase = phase;

		if (_phaseList != null && _phaseList[_phase] != null)
		{
			_phaseList[_phase]();
		}


	}

	private void phaseOpen()
	{
		_iso.startIn(null, false);

	}

	private void controlOpen()
	{
		if( _iso.m_bStay)
		{

			setPhase(PHASE_SELECT);

		}
	}



	//----選択の処理
	private void phaseSelect()
	{
		// Runs on first entry and again after a No answer; since check icons are not reset, a
		// decide button whose tween already reached its end label is re-enabled so the kept choice
		// can be confirmed.
		setEnableButton(true);

		//決定ボタンが表示済みなら有効化
		if (_decideMc.currentLabel == "end")
		{
			_decideBtn.enable(true);
		}


	}

	private void controlSelect()
	{
	}


	private void phaseYesNo()
	{

		setEnableButton(false);

		//ウインドウ部分
		MovieClip wListMc = ResourceManager.getInstance().createResource("confirmationDeleteContinueMc", EquipSynthesizeMain.fileName) as MovieClip;

		string wN = MessageManager.getInstance().getMessage(2032);

		// Message 2032 has its %d token replaced by the chosen entry's text, e.g. the incoming
		// augment's name and value when _selectIndex is -1.
		wN = wN.Replace("%d", augmentText(_selectIndex));

		// The new icon shows only when the incoming augment (-1) is the chosen entry.
		wListMc.getChildByTree("newIcon").visible = (_selectIndex == -1);
		//タイトルテキスト
		TextControl.setIdText(wListMc.getChildByTree("titleMc.textDt"), 2029, false, true);

		//文章テキスト
		TextControl.setText(wListMc.getChildByTree("textMc.textDt"), wN, false, true);

		TextControl.setText(wListMc.getChildByTree("delete1Btn.textMc.textDt"), augmentText(_selectIndex), false, true);



		//表示
		_ynWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
								.addParent(_parent)
								.addYesNoButton(1, 2)
								.addImage(wListMc)
								.addAutoClose(true)
								);

	}

	private void controlYesNo()
	{

		// Waits for the auto-closing window; Yes moves on to the outro, and No replays the intro
		// and returns to selection with the previous check state kept.
		if (_ynWindow.m_bClosed == true)
		{
			if (_ynWindow.m_bWasYes == true)
			{
				setPhase(PHASE_CLOSE);

			}
			else
			{
				setPhase(PHASE_OPEN);
				
			}

			// Released after setPhase, which does not touch _ynWindow; nulling it stops control
			// from ticking a released window.
			_ynWindow.release();
			_ynWindow = null;
		}
	}


	private void phaseClose()
	{
		_iso.startOut(null, false);

	}

	private void controlClose()
	{
		if (_iso.m_bEnd)
		{

			setPhase(PHASE_END);

		}
	}


	//-----------以下個別の関数



	//-------------------強化状態のテキスト取得
	private string augmentText(int id)
	{

		string wS = string.Empty;

		// -1 describes the incoming augment; any other id reads the equipment's existing augment
		// in that slot.
		if(id == -1)
		{
			wS = EquipCommon.statusNameAndParam(_newAugment.m_type, _newAugment.m_valaue);
		}
		else
		{

			ProfileEquipAugment wA = _selectEquip.m_aAugments[id] as ProfileEquipAugment;

			wS = EquipCommon.statusNameAndParam(wA.m_type, wA.m_valaue);

			
		}

		return wS;
	}

	private void setEnableButton(bool bEnable)
	{
		foreach (ButtonBase wButton in _aButton)
		{
			wButton.enable(bEnable);
		}

	}


	//---決定ボタンをONにする tween表示、ボタン有効化
	private void openDecideBtn(bool bOpen)
	{
		// Plays the intro tween only from the stop label, so switching to another option while the
		// button is already shown does not restart it.
		if (bOpen == true && _decideMc.currentLabel == "stop")
		{
			ZnUtils.playLabel(_decideMc, "in");
			_decideBtn.enable(true);

		}
		else if (bOpen == false)
		{
			ZnUtils.StopLabel(_decideMc, "stop");
			_decideBtn.enable(false);
		}
	}


	private void cbDecideBtn(ButtonBase btn, AsPoint pos)
	{
		if (_selectIndex == 3)	//未選択なら何もしない
		{
			return;
		}

		// Options and the decide button are locked before the yes/no window opens, so further taps
		// cannot change _selectIndex.
		setEnableButton(false);

		_decideBtn.enable(false);

		setPhase(PHASE_YES_NO);
	}

	//選択肢ボタン
	private void cbAugSelectBtn(ButtonBase btn, AsPoint pos)
	{
		bool bSelect = false;

		// Works like a radio group with toggle-off. Pressing a checked button clears every check
		// and leaves 3; pressing another button checks only that one. Example: slot 0 checked,
		// press slot 1, and _selectIndex becomes 1 with slot 0 unchecked; press slot 1 again, and
		// it becomes 3 and the decide button hides.
		_selectIndex = 3;	//デフォルトはきかない

		//選択肢
		foreach (ButtonBase wButton in _aButton)
		{
			if (wButton.m_id == btn.m_id)	//押した
			{
				if (wButton.movie.getChildByTree("checkIcon").visible == false)
				{
					bSelect = true;
					_selectIndex = wButton.m_id;
					wButton.movie.getChildByTree("checkIcon").visible = true;
				}
				else
				{
					wButton.movie.getChildByTree("checkIcon").visible = false;
				}

			}
			else
			{
				wButton.movie.getChildByTree("checkIcon").visible = false;
			}
		}

		openDecideBtn(bSelect);
	}


}
