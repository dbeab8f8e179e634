/*
 * Lets the user reorder a row of emote buttons by dragging, keeping the id order list, the button
 * list and the fixed slot positions in step. _setPhase runs a phase machine: the constructor
 * enters INIT, which builds buttons from the numbered stamp children, attaches their images and
 * moves to EXEC. In EXEC, mouseDown picks the slot under the pointer and enters DRAG. In DRAG,
 * control() follows the pointer each frame and slides other buttons into the gap. mouseUP enters
 * DROP, which returns to EXEC once no button is sliding. Leaving DROP re-registers the buttons and
 * reports the end of the operation; release frees loaders and buttons.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// 選択スタンプ設置
/// </summary>
public class MultiEmoteCustomizeSetSeat {

	/// <summary>
	/// Called with this seat's set list type when the change button is pressed.
	/// </summary>
	public delegate	void	CallBackEmoteChange(
		int			setListType);
	/// <summary>
	/// Called with true when a drag starts and with false when the drop has finished.
	/// </summary>
	public delegate	void	CallBackEmoteOperate(
		int			setListType,
		bool		bOperating);

	/// <summary>
	/// NONE exists only as the starting value, so the constructor's first _setPhase(INIT) counts as
	/// a change and runs.
	/// </summary>
	enum _PHASE {
		NONE,
		INIT,
		EXEC,
		DRAG,
		DROP,
		DISABLE,
	}

	MovieClip		_mainMc;
	MovieClip		_topMc;

	_PHASE			_phase;

	/// <summary>
	/// Emote ids in slot order: the id at index i is shown on the button at index i. It holds the
	/// caller's list until updateOrder replaces it with a copy, and drags reorder it in place.
	/// </summary>
	List<int>		_aIdOrder;

	/// <summary>
	/// Loaders keyed by emote id; entries are only added, so ids dropped by updateOrder keep their
	/// loaders until release.
	/// </summary>
	Dictionary<int, PngImageLoader>		_pngLoaderMap;

	ButtonBase		_btnChange;
	CallBackEmoteChange			_cbChange;
	CallBackEmoteOperate		_cbOperate;
	/// <summary>
	/// Buttons in current slot order, reordered together with _aIdOrder during a drag.
	/// </summary>
	List<ButtonBase>			_aBtnEmote;
	/// <summary>
	/// Home position of each slot, recorded at init in the buttons' parent space and never
	/// reordered, so an index here always means a slot.
	/// </summary>
	List<AsPoint>				_aBtnPos;
	/// <summary>
	/// Stage-space bounds of each slot, recorded at init and used for every hit test.
	/// </summary>
	List<Rectangle>				_aBtnRect;
	/// <summary>
	/// Slot of the dragged button; it follows the button as it is moved and is -1 after a drop.
	/// </summary>
	int			_selectIndex;
	/// <summary>
	/// _hitIndex and _hitIndexOld compare this frame's slot under the dragged button with last
	/// frame's, so entering a slot rearranges only once.
	/// </summary>
	int			_hitIndex;
	int			_hitIndexOld;
	/// <summary>
	/// Slot currently left empty for the dragged button to land in.
	/// </summary>
	int			_emptyIndex;
	ButtonBase	_dragButton;
	/// <summary>
	/// Pointer position in the dragged button's own space at mouseDown, so the button keeps its
	/// grip point instead of jumping to the pointer.
	/// </summary>
	UnityEngine.Vector2			_dragOffset;
	/// <summary>
	/// Parent the dragged button is returned to on drop.
	/// </summary>
	MovieClip	_btnParent;

	/// <summary>
	/// INIT runs inside the constructor, so mc must already hold changeBtn and the stamp buttons
	/// when this is called.
	/// </summary>
	public MultiEmoteCustomizeSetSeat(
		MovieClip				mc,
		MovieClip				topMc,
		int						setListType,
		List<int>				aIdList,
		CallBackEmoteOperate	cbOperate,
		CallBackEmoteChange		cbChange)
	{
		_mainMc = mc;
		_topMc = topMc;
		_btnChange = null;
		_aBtnEmote = new List<ButtonBase>();
		_aBtnPos = new List<AsPoint>();
		_aBtnRect = new List<Rectangle>();
		_pngLoaderMap = new Dictionary<int, PngImageLoader>();
		m_setlistType = setListType;
		_aIdOrder = aIdList;
		_cbOperate = cbOperate;
		_cbChange = cbChange;

		_phase = _PHASE.NONE;
		_setPhase(_PHASE.INIT);
	}

	//=================================================================
	// 取得
	//=================================================================
	//-----------------------------------------------------------------
	public int		m_setlistType{ get; private set; }
	//-----------------------------------------------------------------
	public List<int>	m_aIdOrder{
		get{
			return _aIdOrder;}}
	//=================================================================
	// 解放
	//=================================================================
	//-----------------------------------------------------------------
	public void release() {
		// Loaders are released before the map is cleared so none is left alive.
		foreach(var it in _pngLoaderMap) {
			it.Value.release();}
		_pngLoaderMap.Clear();

		if(_btnChange != null) {
			ButtonManager.getInstance().delButton(_btnChange, true);
			_btnChange = null;}

		_dragButton = null;
		_aBtnEmote.ForEach(	(ButtonBase btn) => {
			ButtonManager.getInstance().delButton(btn, true);});
		_aBtnEmote.Clear();
		_aBtnPos.Clear();
		_aBtnRect.Clear();

		_mainMc = null;
		_topMc = null;

		_cbOperate = null;
		_cbChange = null;

		_btnParent = null;
	}
	//=================================================================
	// 制御
	//=================================================================
	//-----------------------------------------------------------------
	public void setEnable(bool bEnable) {
		if(bEnable) {
			_setPhase(_PHASE.EXEC);}
		else {
			_setPhase(_PHASE.DISABLE);}
	}
	//-----------------------------------------------------------------
	void _setPhase(_PHASE phase) {
		// Requests for the current phase are ignored; leaving DROP always runs _endDrop before the
		// new phase's entry step, even when setEnable cuts a drop short.
		if(_phase != phase) {
			switch(_phase) {
			case _PHASE.DROP:	_endDrop();	break;}

			_phase = phase;

			switch(_phase) {
			case _PHASE.INIT:		_phaseInit();		break;
			case _PHASE.EXEC:		_phaseExec();		break;
			case _PHASE.DRAG:		_phaseDrag();		break;
			case _PHASE.DROP:		_phaseDrop();		break;
			case _PHASE.DISABLE:	_phaseDisable();	break;
			}
		}
	}

	//-----------------------------------------------------------------
	public void control() {
		// move() runs for every button in every phase, so slide animations finish even after the
		// drop.
		switch(_phase) {
		case _PHASE.DRAG:	_controlDrag();	break;
		case _PHASE.DROP:	_controlDrop();	break;}

		_aBtnEmote.ForEach(	(ButtonBase btn) => {
			(btn as EmoteButton).move();
		});
	}

	//-----------------------------------------------------------------
	public void updateOrder(List<int> aOrderList) {
		// A copy is stored so later drag reorders leave the caller's list untouched; loaders are
		// added only for new ids before images are reattached.
		_aIdOrder = new List<int>(aOrderList);
		_addPngLoader(_aIdOrder);
		_updateEmotePng();
	}
	//-----------------------------------------------------------------
	void _phaseInit() {
		// Images are attached before the buttons exist, so _getPosMc finds the image holders by
		// child name here.
		_addPngLoader(_aIdOrder);
		_updateEmotePng();

		_btnChange = ButtonManager.getInstance().createButton(
						_mainMc.getChildByName("changeBtn"),
						_cbBtnChange);
		TextControl.setIdText(_mainMc.getChildByTree("changeBtn.textMc.textDt"), 2568);

		// Scans stamp1Btn, stamp2Btn and so on, stopping at the first missing name, so the
		// numbering must run from 1 without gaps.
		int		i = 0;
		while(true) {
			++i;
			DisplayObject	dispObj = _mainMc.getChildByNameNullable(string.Format("stamp{0}Btn", i));
			if(dispObj == null) {
				break;}

			EmoteButton	btn = new EmoteButton(dispObj, null);
			btn.m_bSe     = false;
			btn.m_bDownSe = true;
			_aBtnEmote.Add(btn);
			// Position and bounds are captured once; later layout changes are not seen by the hit
			// tests.
			_aBtnPos.Add(new AsPoint(btn.movie.x, btn.movie.y));
			_aBtnRect.Add(btn.movie.getBounds(btn.movie.stage));
		}
		_emoteAddButton();

		_setPhase(_PHASE.EXEC);
	}
	//-----------------------------------------------------------------
	void _emoteAddButton() {
		// Each button is registered with its current list position, so after a drop the new order
		// is what gets registered.
		int		idx = 0;
		_aBtnEmote.ForEach(	(ButtonBase btn) => {
			ButtonManager.getInstance().addButton(btn, idx, false);
			++idx;
		});
	}
	//-----------------------------------------------------------------
	void _addPngLoader(List<int> aIdOrder) {
		// Ids with no param, or already loaded, are skipped; the load callback does nothing.
		aIdOrder.ForEach(	(int id) => {
			MultiEmoteParam param = MultiEmoteManager.getInstance().getParamById(id);
			if(param != null && !_pngLoaderMap.ContainsKey(id)) {
				PngImageLoader loader = new PngImageLoader("stamp/balloon/" + param.m_fileName, 
															(PngImageLoader l) => {});
				_pngLoaderMap.Add(id, loader);
			}
		});
	}
	//-----------------------------------------------------------------
	void _phaseExec() {
		_btnEnable(true);
	}
	//-----------------------------------------------------------------
	void _phaseDrag() {
		_cbOperate(m_setlistType, true);
		_btnChangeEnable(false);

		// ボタンクリック処理の削除（重なり防止）
		_aBtnEmote.ForEach(	(ButtonBase btn) => {
			ButtonManager.getInstance().delButton(btn, false);
		});

		// The gap starts at the dragged button's own slot, and no slot counts as hit yet.
		_hitIndex    = -1;
		_hitIndexOld = -1;
		_emptyIndex  = _selectIndex;

		// ドラッグ
		_btnParent = _dragButton.movie.parent as MovieClip;
		// Reparenting to _topMc draws the dragged button above the others; later frames convert
		// through the new parent, so coordinates stay consistent.
		_btnParent.removeChild(_dragButton.movie);
		_topMc.addChild(_dragButton.movie);
	}
	//-----------------------------------------------------------------
	void _controlDrag() {
		// Example: with offset (10,5) and the pointer at (200,100) in the parent's space, the
		// button is placed at (190,95).
		AsPoint	pt = InputManager.getInstance().getPoint();
		UnityEngine.Vector2	lpt = _dragButton.movie.parent.globalToLocal(pt.v);
		_dragButton.movie.x = lpt.x - _dragOffset.x;
		_dragButton.movie.y = lpt.y - _dragOffset.y;

		// 当たり判定
		_hitIndex = _hitButton();
		// Rearranges only on entering a new, real slot that is not already the gap.
		if(_hitIndex != _hitIndexOld &&
		   _hitIndex != _emptyIndex  &&
		   _hitIndex >= 0) {

			// 移動リスト作成
			for(int i = _hitIndex; i != _emptyIndex; ) {
				var		btn  = (_aBtnEmote[i] as EmoteButton);
				int		next = _emptyIndex < i ? (i - 1) : (i + 1);
				btn.setMovePos(_aBtnPos[next]);
				i = next;
			}

			_emptyIndex = _hitIndex;
			// Afterwards the lists match the slots again. Example: [a,b,c,d] with select 1 and hit
			// 3 removes b to give [a,c,d], then appends it because 3 is not below the count,
			// giving [a,c,d,b].
			_swapButtonData(_selectIndex, _hitIndex);
			_selectIndex = _hitIndex;
		}
		_hitIndexOld = _hitIndex;
	}
	//-----------------------------------------------------------------
	int _hitButton() {
		// The point used is x/y plus half the width and height, converted to stage space to match
		// _aBtnRect.
		AsPoint		pt = new AsPoint(	_dragButton.movie.x + _dragButton.movie.width  / 2,
										_dragButton.movie.y + _dragButton.movie.height / 2);
		UnityEngine.Vector2	gpt = _dragButton.movie.parent.localToGlobal(new UnityEngine.Vector2(pt.x, pt.y));
		return _checkHitRect(new AsPoint(gpt.x, gpt.y));
	}
	//-----------------------------------------------------------------
	int _checkHitRect(AsPoint pt) {
		// FindIndex returns the first rectangle containing the point, so overlaps favour the lower
		// slot, and -1 means none.
		return _aBtnRect.FindIndex(	(Rectangle rect) => {
			return AScomp.containsPoint(rect, pt);
		});
	}
	//-----------------------------------------------------------------
	void _swapButtonData(int selectIndex, int swapIndex) {
		int			id  = _aIdOrder[selectIndex];
		ButtonBase	btn = _aBtnEmote[selectIndex];

		_aIdOrder.RemoveAt(selectIndex);
		_aBtnEmote.RemoveAt(selectIndex);

		// An index at or past the end, after the removal, means append.
		if(swapIndex >= _aIdOrder.Count) {
			_aIdOrder.Add(id);
			_aBtnEmote.Add(btn);}
		else {
			_aIdOrder.Insert(swapIndex, id);
			_aBtnEmote.Insert(swapIndex, btn);}
	}
	//-----------------------------------------------------------------
	void _phaseDrop() {
		// ドロップ
		_dragButton.movie.parent.removeChild(_dragButton.movie);
		// The original parent is restored first because _aBtnPos is in that parent's space; the
		// button snaps to the slot last hit, or to its own slot if the pointer was outside every
		// slot.
		_btnParent.addChild(_dragButton.movie);
		AsPoint pt = _aBtnPos[(_hitIndex >= 0) ? _hitIndex : _selectIndex];
		_dragButton.movie.x = pt.x;
		_dragButton.movie.y = pt.y;

		_selectIndex = -1;
		_hitIndex    = -1;
	}
	//-----------------------------------------------------------------
	void _controlDrop() {
		// Stays in DROP while any button is still sliding; clicks on buttons remain unregistered
		// until then.
		bool	bMove = false;
		foreach(ButtonBase btn in _aBtnEmote) {
			if((btn as EmoteButton).isMoving()) {
				bMove = true;
				break;}
		}

		if(!bMove) {
			// 保持
			_setPhase(_PHASE.EXEC);
		}
	}
	//-----------------------------------------------------------------
	void _endDrop() {
		// Runs only when leaving DROP, undoing what _phaseDrag removed and disabled.
		_emoteAddButton();
		_btnChangeEnable(true);
		_cbOperate(m_setlistType, false);
	}
	//-----------------------------------------------------------------
	void _phaseDisable() {
		_btnEnable(false);
	}
	//-----------------------------------------------------------------
	void _updateEmotePng() {
		// pos counts ids, and _getPosMc indexes the button list with it, so once buttons exist the
		// order must hold no more ids than there are buttons.
		int		pos = 0;
		_aIdOrder.ForEach(	(int id) => {
			MovieClip	pMc = _getPosMc(pos);
			if(pMc != null) {
				// Clears the previous image before the new one is attached.
				pMc.removeAllChildren();
				// An id in the order with no loader, which happens for ids without a param, leaves
				// the slot empty.
				PngImageLoader	loader;
				if(_pngLoaderMap.TryGetValue(id, out loader)) {
					pMc.addChild(loader);
				}
			}
			++pos;
		});
	}
	//-----------------------------------------------------------------
	MovieClip	_getPosMc(int index) {
		// Once buttons exist, the holder comes from the button now in that list position, so
		// images follow reordered buttons.
		if(_aBtnEmote.Count > 0) {
			return _aBtnEmote[index].movie.getChildByName("stampNull") as MovieClip;}
		return _mainMc.getChildByTree(string.Format("stamp{0}Btn", index + 1) + ".stampNull") as MovieClip;
	}
	//-----------------------------------------------------------------
	void _btnEnable(bool bEnable) {
		_btnChangeEnable(bEnable);
		_aBtnEmote.ForEach(	(ButtonBase btn) => {
			btn.enable(bEnable);
		});
	}
	//-----------------------------------------------------------------
	void _btnChangeEnable(bool bEnable) {
		if(_btnChange != null) {
			_btnChange.enable(bEnable);}
	}
	//-----------------------------------------------------------------
	void _cbBtnChange(ButtonBase button, AsPoint pt) {
		// The seat is disabled first and stays so until setEnable(true).
		_setPhase(_PHASE.DISABLE);
		if(_cbChange != null) {
			_cbChange(m_setlistType);}
	}

	//=================================================================
	// コールバック
	//=================================================================
	//-----------------------------------------------------------------
	public void mouseDown() {
		// Only EXEC starts a drag, so presses during a drop animation or while disabled are
		// ignored.
		if(_phase != _PHASE.EXEC) {
			return;
		}

		AsPoint		pt = InputManager.getInstance().getPoint();
		// The slot index also selects the button, because _aBtnEmote is kept in slot order.
		int			idx = _checkHitRect(pt);
		if(idx >= 0) {
			_selectIndex = idx;
			_dragButton  = _aBtnEmote[idx];
			_dragOffset  = _dragButton.movie.globalToLocal(pt.v);

			_setPhase(_PHASE.DRAG);
		}
	}
	//-----------------------------------------------------------------
	public void mouseUP() {
		if(_phase != _PHASE.DRAG) {
			return;
		}
		_setPhase(_PHASE.DROP);
	}
	//-----------------------------------------------------------------
	public void mouseMove() {
	}

	//=================================================================
	// Class
	//=================================================================
	/// <summary>
	/// STAMP-BTN
	/// Emote Button
	/// </summary>
	class EmoteButton : ButtonBase {

		/// <summary>
		/// Fraction passed to the easing on each move() step.
		/// </summary>
		const float	_MOVE_RATIO = 0.5f;	// 移動割合

		// 移動
		AsPoint		_startPos;
		AsPoint		_movePos;
		float		_endLength;

		//-----------------------------------------------------------------
		public EmoteButton(
				DisplayObject		dispObj,
				ZnCallback.ButtonCallback clickFunc,
				ZnCallback.ButtonCallback onFunc   = null,
				ZnCallback.ButtonCallback offFunc  = null,
				ZnCallback.ButtonCallback downFunc = null)
			: base(dispObj, clickFunc, onFunc, offFunc, downFunc) {

			// A null _movePos means the button is not sliding.
			_startPos  = null;
			_movePos   = null;
			_endLength = 0;
		}

		//-----------------------------------------------------------------
		public override bool downButton(AsPoint pt) {
			// Runs the base behaviour but always reports false.
			base.downButton(pt);
			return false;
		}
		//-----------------------------------------------------------------
		public override bool clickButton(AsPoint pt) {
			base.clickButton(pt);
			return false;
		}
		//-----------------------------------------------------------------
		public bool isMoving() {
			return _movePos != null;
		}
		//-----------------------------------------------------------------
		public void move() {
			if(_movePos != null) {
				// Only x is eased toward the target; the slide ends when x equals the target
				// exactly, which clears both points.
				movie.x = Interpolate.getDecelerationN(movie.x,
													   _movePos.x,
													   _MOVE_RATIO,
													   _endLength,
													   0);
				if(movie.x == _movePos.x) {
					_movePos  = null;
					_startPos = null;
				}
			}
		}

		//-----------------------------------------------------------------
		public void setMovePos(AsPoint pos) {
			// Setting the same target while already sliding to it is ignored, so the start point
			// is not reset.
			if(_movePos != null && _movePos == pos) {
				return;
			}

			_movePos  = pos;
			_startPos = new AsPoint(movie.x, movie.y);
			// A tenth of the horizontal distance; for example, moving from 40 to 140 gives 10.
			_endLength = AScomp.Abs(_movePos.x - _startPos.x) / 10;
		}

	}
}
