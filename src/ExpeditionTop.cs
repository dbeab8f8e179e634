/*
 * Builds the expedition top screen: a movie clip holding side-scrolling scout windows, one per
 * expedition (padded with clones when there are fewer than three), page buttons, and an input
 * mediator that routes mouse events to the windows and the scroll controller. The constructor
 * creates everything disabled and starts an in-animation; its completion callback turns input on.
 * The owner must call control() every frame to advance scrolling, and release() tears everything
 * down in reverse. Window and scroll events are forwarded to the four callbacks given at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class ExpeditionTop
{
	private bool _bEnd = false;
	/// <summary>
	/// Requested input state; set true during construction and read by _cbIn, so a close() before
	/// the in-animation finishes keeps the screen disabled.
	/// </summary>
	private bool _bEnable = false;
	private MovieClip? _mc = null;
	private InStayOutClip? _isoMain = null;
	private ExpeditionBanner? _bannerView = null;
	private List<BannerInfo> _aBanner = null;
	/// <summary>
	/// Scout windows in scroll order, including any clones added for padding.
	/// </summary>
	private List<ExpeditionTopScoutWindowBase> _aScoutSet = null;
	
	private Action<ExpeditionSelectInfo> _cbSelected;
	private Action<ExpeditionInfoParam> _cbMonsterInfoSelected;
	private Action<ExpeditionViewedInfo> _cbItemFocused;
	private Action<ExpeditionInfoParam> _cbHeld;
	
	private SideScrollController? _sideScrollController;
	
	private InputMediator? _inputMediator;
	
	private bool _bTutorial;
	
	public ExpeditionTop(DisplayObjectContainer parent, List<ExpeditionInfoParam> aExpeditionInfoParam, List<BannerInfo> aBanner, Action<ExpeditionSelectInfo> cbSelected, Action<ExpeditionInfoParam> cbMonsterInfoSelected, Action<ExpeditionViewedInfo> cbItemFocused, Action<ExpeditionInfoParam> cbHeld)
	{
		this._cbSelected = cbSelected;
		this._cbMonsterInfoSelected = cbMonsterInfoSelected;
		this._cbItemFocused = cbItemFocused;
		this._cbHeld = cbHeld;
		
		this._mc = ResourceManager.getInstance().createResource("informationMc", "Expedition/UI_Expedition.swf");
		parent.addChild(this._mc);
		this._bEnable = true;
		
		// Scout windows are parented here; its global x becomes the scroll center.
		MovieClip parentMc = this._mc.getChildByTree("windowAnimMc.scoutSetNull") as MovieClip;
		this._aScoutSet = this._createScoutSets(aExpeditionInfoParam);
		
		// Scroll geometry comes from the first window's width, assuming equal widths: with a
		// global center of 512 and width 400, the base slot spans 312 to 712 inside a 0–1024 mask.
		SideScrollSetting sideScrollSetting = new SideScrollSetting
		{
			m_parent = parentMc,
			m_itemWidth = this._aScoutSet.First().width,
			m_maskLeft = 0f,
			m_maskRight = 1024f,
			
			m_globalCenter = parentMc.parent.localToGlobal(new Vector2(parentMc.x, parentMc.y)).x,
			m_globalBaseLeft = parentMc.parent.localToGlobal(new Vector2(parentMc.x, parentMc.y)).x - this._aScoutSet.First().width / 2f,
			m_globalBaseRight = parentMc.parent.localToGlobal(new Vector2(parentMc.x, parentMc.y)).x + this._aScoutSet.First().width / 2f
		};
		this._aScoutSet.ForEach(
			p => p.setSetting(sideScrollSetting)
		);
		
		// The controller takes the windows as ISideScrollItem, so they are copied into a list of
		// that type.
		List<ISideScrollItem> aSideItem = new List<ISideScrollItem>();
		this._aScoutSet.ForEach(
			p => aSideItem.Add(p)
		);
		
		MovieClip? pageAGetMc = this._mc.getChildByTree("windowAnimMc.scoutPageMc") as MovieClip;
		MovieClip? pageAButtonLGetMc = this._mc.getChildByTree("windowAnimMc.nextbutton_l") as MovieClip;
		MovieClip? pageAButtonRGetMc = this._mc.getChildByTree("windowAnimMc.nextbutton_r") as MovieClip;
		this._sideScrollController = new(
			setting: sideScrollSetting,
			aSideScrollItem: aSideItem,
			pageView: new SideScrollPageTransitionMenu(pageAGetMc, pageAButtonLGetMc, pageAButtonRGetMc, aSideItem),
			cbButtonCreted: this._pageTransitionMenuPageButtonCreated
		);
		this._sideScrollController.m_itemFocused += this._onItemFocused;
		this._sideScrollController.m_itemButtonNewed += this._pageTransitionMenuPageButtonNewed;
		
		// Each window's mouseDown is tried on press; scrolling gets moves and releases only
		// through the mediator.
		List<Func<CEvent, bool>> aDefaultMouseDownFunc = new();
		this._aScoutSet.ForEach(
			p => aDefaultMouseDownFunc.Add(p.mouseDown)
		);
		this._inputMediator = new(
			aDefaultDownFunc: aDefaultMouseDownFunc,
			moveInitialFunc: this._sideScrollController.initializeMouseMove,
			moveFunc: this._sideScrollController.mouseMove,
			upFunc: this._sideScrollController.endMouseMove
		);
		
		// Clears selections and _bEnd before the in-animation starts; the windows are still
		// disabled at this point.
		this.reset();
		
		this._isoMain = new (this._mc!, false);
		this._isoMain.startIn(_cbIn, false);
	}
	
	
	public bool m_bEnd
	{
		get
		{
			// Set by close(); the owner polls this to learn the screen has finished.
			return this._bEnd;
		}
	}
	
	public bool m_bTutorial
	{
		get
		{
			return this._bTutorial;
		}
		
		set
		{
			// Pushed to every window at once, so the mode change takes effect immediately.
			this._bTutorial = value;
			this._updateScoutSet();
		}
	}
	
	
	public void release()
	{
		// Callbacks are dropped first so teardown of children cannot forward events to the owner.
		this._cbSelected = null!;
		this._cbMonsterInfoSelected = null!;
		this._cbHeld = null!;
		
		if(this._bannerView != null) {
			this._bannerView.release();
		}
		this._bannerView = null;
		
		if(this._aScoutSet != null) {
			this._aScoutSet.ForEach((a) => {a.release();});
			this._aScoutSet.Clear();
		}
		
		if(this._isoMain != null) {
			this._isoMain.release();
		}
		this._isoMain = null;
		
		if(this._sideScrollController != null)
		{
			this._sideScrollController.release();
		}
		this._sideScrollController = null;
		
		if(this._inputMediator != null)
		{
			this._inputMediator.release();
			this._inputMediator = null;
		}
		
		// Detaches the clip from its display parent only if it is still attached.
		if(this._mc != null && this._mc.parent != null)
		{
			this._mc.parent.removeChild(this._mc);
		}
		
		this._mc = null;
	}
	
	//；フレーム制御
	public void control()
	{
		// Per-frame tick; only the banner and scroll controller animate, and each is skipped once
		// released.
		if(this._bannerView != null) {
			this._bannerView.control();
		}
		
		if(this._sideScrollController != null)
		{
			this._sideScrollController.control();
		}
	}
	
	private void _cbIn(InStayOutClip wnd)
	{
		// Enables input only if close() has not run while the animation played.
		if(this._bEnable) {
			this.enable(true);
		}
	}

	public void close()
	{
		// Disables input before flagging the end so no further selections arrive.
		this.enable(false);
		this._bEnd = true;
	}

	private void _cbOut(InStayOutClip wnd)
	{
		this._bEnd = true;
	}

	public void enable(bool sw)
	{
		// Windows, scrolling and the mediator are switched together; the controller and mediator
		// are dereferenced unconditionally, so this must not be called after release().
		this._bEnable = sw;
		
		foreach(var wnd in this._aScoutSet) {
			wnd.enable(sw);
		}
		
		this._sideScrollController!.enable(sw);
		this._inputMediator!.enable(sw);
	}
	
	public void changeTutorialMode()
	{
		// Stops only scrolling; windows and mouse routing stay active.
		this._sideScrollController!.enable(false);
	}

	public void reset()
	{
		foreach(var wnd in this._aScoutSet) {
			wnd.resetSelect();
		}
		this._bEnd = false;
	}

	public void initialMoveScoutPage(ExpeditionInfoParam infoParam)
	{
		ISideScrollLogic? sideScrollLogic;
		// Either system condition forces the tutorial positioning and ignores infoParam.
		if(
			ProfileSystem.getInstance().isSystemSwitch(EnumPbbConstant.SYSTEM_SWITCH.EXPEDITION_SS_FUNCTION) ||
			ProfileSystem.getInstance().m_profileLoginBonus.m_bChange
		)
		{
			sideScrollLogic = this._createTutorialMovePageLogic();
		}
		else
		{
			sideScrollLogic = this._createInitialMovePageLogic(infoParam);
		}
		
		// A null infoParam yields no logic, leaving the current page untouched.
		if(sideScrollLogic != null)
		{
			this._sideScrollController!.movePage(sideScrollLogic);
		}
		
		if(sideScrollLogic is ExpeditionInitialSideScrollLogic)
		{
			// Runs one frame at once so the jump to the target page shows without waiting for the
			// next tick.
			this.control();
		}
	}

	private List<ExpeditionTopScoutWindowBase> _createScoutSets(List<ExpeditionInfoParam> aExpeditionInfoParam)
	{
		List<ExpeditionTopScoutWindowBase> aScoutSet = new();
		
		// タブが均等になるように、足りない分は複製して追加
		for(int i=0; i<aExpeditionInfoParam.Count; ++i)
		{
			// Originals go first so their indices match aExpeditionInfoParam.
			ExpeditionInfoParam exp = aExpeditionInfoParam[i];
			this.addScoutSet(aScoutSet, exp, false);
		}
		
		// One entry A becomes A, A', A' (three windows); two entries A, B become A, B, A', B'
		// (four). Three or more are left as is.
		if(aScoutSet.Count == 1)
		{
			for(int i=1; i<3; ++i)
			{
				ExpeditionInfoParam exp = aExpeditionInfoParam[0];
				this.addScoutSet(aScoutSet, exp, true);
			}
		}
		else if(aScoutSet.Count == 2) 
		{
			for(int i=0; i<2; ++i)
			{
				ExpeditionInfoParam exp = aExpeditionInfoParam[i];
				this.addScoutSet(aScoutSet, exp, true);
			}
		}
		
		return aScoutSet;
	}
	
	private void addScoutSet(List<ExpeditionTopScoutWindowBase> aScoutSet, ExpeditionInfoParam expeditionInfoParam, bool bCloned)
	{
		// Every window routes its events back through this instance's handlers.
		ExpeditionTopScoutWindowBase scoutSet = ExpeditionTopScoutWindowBuilder.getScoutWindow(expeditionInfoParam, this._cbScoutSelected, this._cbScoutInfoSelected, this._cbMonsStatusWnd, this._onHeld);
		// Windows start disabled; enable() turns them on after the in-animation.
		scoutSet.enable(false);
		scoutSet.m_bCloned = bCloned;
		
		aScoutSet.Add(scoutSet);
	}
	
	private ExpeditionTutorialSideScrollLogic _createTutorialMovePageLogic()
	{
		// Offset is focused minus tutorial index: focused 0 and tutorial window at 2 give page -2
		// of that window's width. With no tutorial window the offset is 0.
		int tutorialIndex = this._aScoutSet.FindIndex(p => p.isTutorialScout());
		if(tutorialIndex != -1)
		{
			int focusedIndex = this._aScoutSet.FindIndex(p => p.m_bFocused);
			if(focusedIndex == -1)
			{
				focusedIndex = 0;
			}
			return new ExpeditionTutorialSideScrollLogic(focusedIndex - tutorialIndex, this._aScoutSet[tutorialIndex].width);
		}
		return new ExpeditionTutorialSideScrollLogic(0, this._aScoutSet.First().width);
	}
	
	private ExpeditionInitialSideScrollLogic? _createInitialMovePageLogic(ExpeditionInfoParam infoParam)
	{
		if(infoParam == null)
		{
			return null;
		}
		
		// Offset is target minus focused index: target 3 with focus at 1 gives page 2. An
		// unmatched id gives offset 0.
		int targetIndex = this._aScoutSet.FindIndex(p => p.m_expeditionInfo.m_uniqueId == infoParam.m_uniqueId);
		if(targetIndex != -1)
		{
			int focusedIndex = this._aScoutSet.FindIndex(p => p.m_bFocused);
			if(focusedIndex == -1)
			{
				focusedIndex = 0;
			}
			return new ExpeditionInitialSideScrollLogic(targetIndex - focusedIndex, this._aScoutSet[targetIndex].width);
		}
		return new ExpeditionInitialSideScrollLogic(0, this._aScoutSet.First().width);
	}
	
	public class ExpeditionTutorialSideScrollLogic : SideScrollLogicTransition
	{
		public ExpeditionTutorialSideScrollLogic(int page, float moveAmmount) : base(page, moveAmmount)
		{
			
		}
	}
	
	public class ExpeditionInitialSideScrollLogic : ISideScrollLogic
	{
		private readonly int _movePage;
		private readonly float _moveAmmount;
		private float _endPoint;
		
		public ExpeditionInitialSideScrollLogic(int page, float moveAmmount)
		{
			this._movePage = page;
			this._moveAmmount = moveAmmount;
		}
		
		public void start(float startPoint)
		{
			// start() must run before update(), since the end point is fixed here: start 100,
			// width 400, page 2 gives 900.
			this._endPoint = startPoint + this._moveAmmount * this._movePage;
		}
		
		public SideScrollTransitionTransitionData update()
		{
			// Returns the same end point on every call with the flag set true.
			return new SideScrollTransitionTransitionData(
				this._endPoint,
				_movePage,
				_moveAmmount,
				true
			);
		}
	}
	
	private void _cbBannerTouch(ScrollViewItemBase item)
	{
	}
	
	private void _updateScoutSet()
	{
		foreach(ExpeditionTopScoutWindowBase window in this._aScoutSet)
		{
			window.m_bTutorial = this._bTutorial;
		}
	}

	private void _cbScoutSelected(ExpeditionSelectInfo info)
	{
		// Guarded because release() clears the callback.
		if(this._cbSelected == null) return;
		this._cbSelected(info);
	}
	
	private void _cbScoutInfoSelected(ExpeditionTopScoutWindowBase scoutSet)
	{
		if(this._cbMonsterInfoSelected == null) return;
		this._cbMonsterInfoSelected(scoutSet.m_expeditionInfo);
	}
	
	private void _cbMonsStatusWnd(ExpeditionTopScoutWindowBase scoutSet, bool bOpened)
	{
		// Opening a monster status window disables the whole screen; closing it re-enables it.
		this.enable(!bOpened);
	}

	private void _onHeld(ExpeditionInfoParam heldInfoParam)
	{
		string strHeldId = heldInfoParam.m_uniqueId;
		
		// Marks the held expedition's entry as new in the controller before notifying the owner.
		this._sideScrollController!.updateNew(true, strHeldId);
		
		this._cbHeld(heldInfoParam);
	}
	
	private void _onItemFocused(ISideScrollItem item)
	{
		// Non-scout items are ignored, so the owner only receives expedition data.
		if(!(item is ExpeditionTopScoutWindowBase exp))
		{
			return;
		}
		
		ExpeditionViewedInfo expeditionViewedInfo = new(exp.m_expeditionInfo);
		this._cbItemFocused(expeditionViewedInfo);
	}
	
	private void _pageTransitionMenuPageButtonNewed(ISideScrollItem item, MovieClip buttonRootMc)
	{
		if(!(item is ExpeditionTopScoutWindowBase exp))
		{
			return;
		}
		
		// Only turns the icon on; a button created hidden stays hidden when the campaign is
		// absent.
		if(exp.m_expeditionInfo.isValidCampaign(EnumPbbConstant.CAMPAIGN_ID.SELECTIVE_RECRUITMENT))
		{
			((DisplayObjectContainer)buttonRootMc).getChildByName("ssGetIconMc").visible = true;
		}
	}
	
	/// <summary>
	/// Pairs a page button with the expedition whose unique id equals the button id; clones share
	/// ids, so the first window in scroll order supplies the match.
	/// </summary>
	private class ButtonInfoContainer
	{
		private readonly SideScrollPageButton _button;
		private readonly ExpeditionInfoParam _info;
		
		public ButtonInfoContainer(SideScrollPageButton button, List<ExpeditionTopScoutWindowBase> aWindowList)
		{
			this._button = button;
			this._info = aWindowList.Select(
				p => this._getExpeditionInfo(p)
			).Where(
				info => info != null
			).Where(
				info => info.m_uniqueId == button.m_id
			).FirstOrDefault()!;
		}
		
		public MovieClip m_rootMc
		{
			get => this._button.m_rootMc;
		}
		
		private bool _bIsHeld
		{
			get => ExpeditionPolicy.isHeld(this._info);
		}
		
		private ExpeditionInfoParam? _getExpeditionInfo(ExpeditionTopScoutWindowBase window)
		{
			return window == null ? null : window.m_expeditionInfo;
		}
		
		public bool isValidSSCampaign()
		{
			// The icon requires both an active selective-recruitment campaign and the expedition
			// being held.
			return this._info.isValidCampaign(EnumPbbConstant.CAMPAIGN_ID.SELECTIVE_RECRUITMENT) && this._bIsHeld;
		}
	}
	
	private void _pageTransitionMenuPageButtonCreated(List<SideScrollPageButton> aButtons)
	{
		// Sets icon visibility on or off for each button when the page menu builds them.
		aButtons.Select(
			button => new ButtonInfoContainer(button, this._aScoutSet)
		).ToList().ForEach(
			p => ((DisplayObjectContainer)p.m_rootMc).getChildByName("ssGetIconMc").visible = p.isValidSSCampaign()
		);
	}
	
	// 誰かが、touch_mask的なの敷いたらしいので、すこしサービスな感じの為にMouseStopみたいな処置をいれる。
	private class InputMediator
	{
		/// <summary>
		/// Press handlers tried in order; the first one returning true stops the rest.
		/// </summary>
		private List<Func<CEvent, bool>> _aDefaultDownFunc;
		private Func<CEvent, bool> _moveInitialFunc;
		private Func<CEvent, bool> _moveFunc;
		private Func<CEvent, bool> _upFunc;
		/// <summary>
		/// Copy of the press event, then of the latest accepted move; used to start a drag from the
		/// press point and to synthesize a release.
		/// </summary>
		private CEvent? _recentDownEvent = null;
		
		/// <summary>
		/// Set once the controller has accepted the start of a drag.
		/// </summary>
		private bool _bFired = false;
		private bool _bDowned = false;
		
		private bool _bMoving = false;
		
		public InputMediator(List<Func<CEvent, bool>> aDefaultDownFunc, Func<CEvent, bool> moveInitialFunc, Func<CEvent, bool> moveFunc, Func<CEvent, bool> upFunc)
		{
			this._aDefaultDownFunc = aDefaultDownFunc;
			this._moveInitialFunc = moveInitialFunc;
			this._moveFunc = moveFunc;
			this._upFunc = upFunc;
			
			InputManager im = InputManager.getInstance();
			InputManager.InputCallbackFunc cbUp = this._cbMouseUp;
			
			// Registers move, up and down handlers on this object so enable and delMouseCallback
			// can refer to them later.
			im.addMouseCallback(this, 0, this._cbMouseMove, null, cbUp, this._cbMouseDown, 0);
		}
		
		public void enable(bool bEnable)
		{
			InputManager.getInstance().enableMouseCallback(this, bEnable);
			
			// Disabling mid-drag sends a synthetic release built from the last recorded event, so
			// the controller finishes its scroll.
			if(this._bMoving) {
				this._cbMouseUp(this._recentDownEvent!);
			}
			
			if(!bEnable)
			{
				this._reset();
			}
		}
		
		public void release()
		{
			InputManager.getInstance().delMouseCallback(this);
			
			this._aDefaultDownFunc.Clear();
			this._moveInitialFunc = null!;
			this._moveFunc = null!;
			this._upFunc = null!;
		}
		
		private void _reset()
		{
			this._bFired = false;
			this._bDowned = false;
			
			this._bMoving = false;
		}
		
		/// <summary>
		/// Each press starts a fresh gesture and clears any half-finished one.
		/// </summary>
		private bool _cbMouseDown(CEvent e)
		{
			this._reset();
			this._bDowned = true;
			
			this._recentDownEvent = new(e);

			return this._aDefaultDownFunc.Any(func => func(e));
		}
		
		private bool _cbMouseMove(CEvent e)
		{
			// Moves without a preceding press inside this screen are ignored.
			if(!this._bDowned)
			{
				return false;
			}
			
			this._bMoving = true;
			
			bool bSucceed = false;
			if(!this._bFired)
			{
				// The first move passes the press event so the drag is measured from where the
				// finger went down; if refused, the next move retries with the same event.
				if(this._moveInitialFunc(this._recentDownEvent!))
				{
					bSucceed = true;
					this._bFired = true;
				}
			}
			else
			{
				bSucceed = true;
			}
			
			if(bSucceed)
			{
				// Only accepted moves replace the recorded event, so a refused start keeps the
				// press position.
				this._recentDownEvent = new(e);
			}
			
			return bSucceed && this._moveFunc(e);
		}
		
		private bool _cbMouseUp(CEvent e)
		{
			if(!this._bDowned)
			{
				return false;
			}
			
			// State is cleared before forwarding, so a release ends the gesture even if the
			// controller returns false.
			this._reset();
			
			return this._upFunc(e);
		}
	}
}
