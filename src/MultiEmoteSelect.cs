/*
 * Runs the emote selection screen. It fetches the owned emotes from the server, loads the UI swf,
 * builds and animates in the screen, lets the user edit the selection in a scroll list, then
 * animates out. The RECEIVE callback moves to LOAD; control() polls the load into INIT; INIT
 * builds the UI and enters OPEN. The end of the in-animation gives EXEC, decide or back enter
 * CLOSE, and the out-animation ends in END, which m_bEnd reports. control() must be called every
 * frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// 選択スタンプカスタマイズ
/// </summary>
public class MultiEmoteSelect {
	enum _PHASE {
		NONE,
		RECEIVE,
		LOAD,
		INIT,
		OPEN,
		EXEC,
		CLOSE,
		END,
	}
	
	DisplayObjectContainer			_parent;
	InStayOutClip					_mainMc;

	_PHASE							_phase;
	
	List<MultiEmoteInfo>			_aEmoteInfo;
	uint							_lastOpenTime;

	int								_setListType;
	/// <summary>
	/// Copy taken at construction or restart, put back by the back button.
	/// </summary>
	List<int>						_aOldSelectId;
	/// <summary>
	/// Current selection, where -1 marks an empty slot; its length is the most that can be chosen.
	/// </summary>
	List<int>						_aSelectIdList;
	/// <summary>
	/// True when no slot holds -1; the decide button can be enabled only then.
	/// </summary>
	bool							_bSelectMax;
	MultiEmoteSelectScroll	_scrollList;

	ButtonBase						_btnDecide;
	ButtonBase						_btnBack;

	AndroidBackKey					_backkey;
	
	//-----------------------------------------------------------------
	public MultiEmoteSelect(
			DisplayObjectContainer	parent,
			List<int>				aSelectIdList,
			int						setListType)
	{
		_parent          = parent;
		_aOldSelectId    = new List<int>(aSelectIdList);
		_aSelectIdList   = new List<int>(aSelectIdList);
		_setListType     = setListType;

		_mainMc          = null;
		_aEmoteInfo      = null;
		_bSelectMax      = false;
		_scrollList      = null;
		_btnDecide       = null;
		_btnBack         = null;

		// NONE first so the RECEIVE entry step runs.
		_phase           = _PHASE.NONE;
		_setPhase(_PHASE.RECEIVE);
	}
	//=================================================================
	// 取得
	//=================================================================
	//-----------------------------------------------------------------
	public static string	m_swfName{
		get{
			return "MultiBattle/UI_StampCustomize.swf";}}
	//-----------------------------------------------------------------
	public List<int>	m_aSelectIdList{
		get{
			return _aSelectIdList;}}
	//-----------------------------------------------------------------
	public bool	m_bEnd{
		get{
			return _phase == _PHASE.END;}}
	//=================================================================
	// 解放・再設定
	//=================================================================
	//-----------------------------------------------------------------
	/// <summary>
	/// 解放処理
	/// </summary>
	public void release() {
		// Each part is null-checked, so this can run before INIT has built them.
		if(_backkey != null) {
			_backkey.release();}
		_backkey = null;
		if(_mainMc != null) {
			_mainMc.release();
			_mainMc = null;}

		if(_scrollList != null) {
			_scrollList.release();
			_scrollList = null;}

		if(_btnDecide != null) {
			ButtonManager.getInstance().delButton(_btnDecide, true);
			_btnDecide = null;}
		if(_btnBack != null) {
			ButtonManager.getInstance().delButton(_btnBack, true);
			_btnBack = null;}
	}
	//-----------------------------------------------------------------
	/// <summary>
	/// 再設定
	/// </summary>
	public void restart(
			List<int>	aSelectIdList,
			int			setLisType)
	{
		// Reuses the screen built by INIT and goes straight to OPEN, so it needs INIT to have run
		// first.
		_aOldSelectId  = new List<int>(aSelectIdList);
		_aSelectIdList = new List<int>(aSelectIdList);
		_setListType   = setLisType;
		_updateScrollList();
		_updateSelectNum();
		_setPhase(_PHASE.OPEN);
	}
	//=================================================================
	// 制御
	//=================================================================
	//-----------------------------------------------------------------
	void _setPhase(_PHASE phase) {
		// Only entry steps exist; LOAD then advances through polling in control().
		if(_phase != phase) {
			_phase = phase;
			switch(_phase) {
			case _PHASE.RECEIVE:	_phaseReceive();	break;
			case _PHASE.LOAD:		_phaseLoad();		break;
			case _PHASE.INIT:		_phaseInit();		break;
			case _PHASE.OPEN:		_phaseOpen();		break;
			case _PHASE.EXEC:		_phaseExec();		break;
			case _PHASE.CLOSE:		_phaseClose();		break;
			}
		}
	}

	//-----------------------------------------------------------------
	public void control() {
		// LOAD is the only phase that needs polling.
		switch(_phase) {
		case _PHASE.LOAD:
			_controlLoad();
			break;
		}

		// スクロールエリア
		if(_scrollList != null) {
			_scrollList.control();}
	}

	//-----------------------------------------------------------------
	void _phaseReceive() {
		// Each server row becomes a MultiEmoteInfo; the last open date is kept for the scroll
		// list.
		_aEmoteInfo  = new List<MultiEmoteInfo>();
		NetMediator.getInstance().request(
			new NetTaskMultiGetEmoteList(delegate(NetResult result) {
				// スタンプリスト
				ArrayList		aEmoteList = result.data["aEmoteList"] as ArrayList;
				foreach(Hashtable emoteObj in aEmoteList) {
					MultiEmoteInfo	info = new MultiEmoteInfo();
					info.setInfo(emoteObj);
					_aEmoteInfo.Add(info);
				}
				_lastOpenTime = AScomp.toUint(result.data["lastOpenDate"]);

				_setPhase(_PHASE.LOAD);
		}));
	}
	//-----------------------------------------------------------------
	void _phaseLoad() {
		// Started with no callback; completion is polled in _controlLoad.
		ResourceManager.getInstance().load(
			m_swfName,
			null);
	}
	//-----------------------------------------------------------------
	void _controlLoad() {
		if(ResourceManager.getInstance().isLoaded(string.Empty)) {
			_setPhase(_PHASE.INIT);
		}
	}
	//-----------------------------------------------------------------
	void _phaseInit() {
		_mainMc = new InStayOutClip(
							ResourceManager.getInstance().createResource("StampSelectMc", m_swfName),
							true);
		_parent.addChild(_mainMc.m_mc);

		_btnDecide = ButtonManager.getInstance().createButton(
						_mainMc.m_mc.getChildByTree("baseMc.fixBtn"), _cbBtnDecide);
		_btnBack   = ButtonManager.getInstance().createButton(
						_mainMc.m_mc.getChildByTree("baseMc.backBtn"), _cbBtnBack);
		TextControl.setIdText(_mainMc.m_mc.getChildByTree("baseMc.fixBtn.textMc.textDt"), 9);
		TextControl.setIdText(_mainMc.m_mc.getChildByTree("baseMc.backBtn.textMc.textDt"), 3);
		// Buttons stay disabled until the in-animation ends.
		_enableButton(false);

		// ボトムスクロールエリア
		_scrollList = new MultiEmoteSelectScroll(_mainMc.m_mc.getChildByTree("baseMc.stampSelectListMc") as MovieClip);
		_updateScrollList();

		// 選択数基本
		TextControl.setIdText(
				_mainMc.m_mc.getChildByTree("baseMc.selectNumTitleMc.textDt"), 2571);
		// The maximum is drawn once here from the length of the selection list.
		new MCNumeric(_mainMc.m_mc.getChildByTree("baseMc.selectNumMc.numMaxMc"),
					  _aSelectIdList.Count,
					  true);
		_updateSelectNum();

		// StartPhase
		_backkey = new AndroidBackKey(this, 0);
		// The device back key is tied to the back button.
		_backkey.addBackKeyButton(_btnBack);
		_setPhase(_PHASE.OPEN);
	}
	//-----------------------------------------------------------------
	// スクロールリスト更新
	void _updateScrollList() {
		// Sorting first lists the chosen emotes, in selection order, before the rest.
		_aEmoteInfo.Sort(_sortEmoteInfo);
		_scrollList.setEmoteList(_aEmoteInfo, m_aSelectIdList, _lastOpenTime, _cbUpdateEmoteIdList);
	}
	//-----------------------------------------------------------------
	// スクロールリスト更新完了
	void _cbUpdateEmoteIdList(List<int> aIdList) {
		// The decide button is enabled only when every slot is filled.
		_aSelectIdList = new List<int>(aIdList);
		_updateSelectNum();
		_enableDecideButton(_bSelectMax);
	}
	//-----------------------------------------------------------------
	// 選択数更新
	void _updateSelectNum() {
		// Example: [3,-1,7] counts 2 of 3, so the label shows off and decide stays disabled.
		int		selectNum = 0;
		m_aSelectIdList.ForEach(	(int id) => {
			if(id != -1) {
				++selectNum;}
		});
		new MCNumeric(_mainMc.m_mc.getChildByTree("baseMc.selectNumMc.numNawMc"),
					  selectNum,
					  true);

		bool	bValue = (selectNum == m_aSelectIdList.Count);
		ZnUtils.StopLabel(_mainMc.m_mc.getChildByTree("baseMc.selectNumMc.numNawMc"),
						  bValue ? "add" : "off");

		_scrollList.updateEmoteButton(bValue);
		_bSelectMax = bValue;
	}
	//-----------------------------------------------------------------
	// ソートルール
	int		_sortEmoteInfo(MultiEmoteInfo l, MultiEmoteInfo r) {
		int		lId = m_aSelectIdList.IndexOf(l.m_id);
		int		rId = m_aSelectIdList.IndexOf(r.m_id);
		if(lId >= 0 && rId >= 0) {
			return lId - rId;}
		if(lId >= 0) {
			return -1;}
		if(rId >= 0) {
			return 1;}
		return (l.m_id - r.m_id);
	}
	//-----------------------------------------------------------------
	void _phaseOpen() {
		// The title depends only on whether the set list type is 0.
		int		textId = (_setListType == 0) ? 2569 : 2570;
		TextControl.setIdText(_mainMc.m_mc.getChildByTree("baseMc.titleMc.textDt"), textId);
		// EXEC and the enabled buttons follow only when the in-animation completes.
		_mainMc.startIn(delegate(InStayOutClip mc){
			_setPhase(_PHASE.EXEC);
		});
	}
	//-----------------------------------------------------------------
	void _phaseExec() {
		_enableButton(true);
	}
	//-----------------------------------------------------------------
	void _phaseClose() {
		_enableButton(false);
		_mainMc.startOut(delegate(InStayOutClip mc){
			_setPhase(_PHASE.END);
		});
	}
	//-----------------------------------------------------------------
	/// <summary>
	/// ボタンの状態を設定
	/// </summary>
	void _enableButton(bool bEnable) {
		// Decide also needs _bSelectMax, so it stays off while slots are empty.
		_enableDecideButton(bEnable);

		if(_btnBack != null) {
			_btnBack.enable(bEnable);}

		if(_scrollList != null) {
			_scrollList.enable(bEnable);}
	}
	//-----------------------------------------------------------------
	void _enableDecideButton(bool bEnable) {
		if(_btnDecide != null) {
			_btnDecide.enable(bEnable && _bSelectMax);}
	}

	//=================================================================
	// コールバック
	//=================================================================
	//-----------------------------------------------------------------
	void _cbBtnDecide(ButtonBase btn, AsPoint pos) {
		// Decide keeps the edited selection, which m_aSelectIdList returns once END is reached.
		_setPhase(_PHASE.CLOSE);
	}
	//-----------------------------------------------------------------
	void _cbBtnBack(ButtonBase btn, AsPoint pos) {
		// 戻すのでOldを.
		_aSelectIdList = new List<int>(_aOldSelectId);
		_setPhase(_PHASE.CLOSE);
	}
}
