/*
 * Lets the player pick a monster strategy. There is one select button per A_STRATEGY_ID entry, the
 * one matching the given id starts checked, and a selection stores its id for m_selectId, which
 * stays -1 until something is chosen. Mouse-down on a button's DetailsBtnMc opens a
 * MonsterStrategyWindowDetail popup beside that button, and mouse-up closes it. The popup loads
 * UI_Status.swf first if it is not loaded yet, then places itself left of the button, vertically
 * centred on it, with both coordinates clamped to zero or more.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;


public class MonsterStrategyWindow : WindowSelectSingleWindowBase
{
	protected int _selectId;
	
	private MonsterStrategyWindowDetail _strategyWindowDetail;

	public MonsterStrategyWindow(DisplayObjectContainer parent, int strategyId)
	{
		// Stays -1 until _cbSelect receives an id.
		_selectId = -1;
		
		List<WindowSelectButtonBase> aBtnList = new List<WindowSelectButtonBase>();
		foreach(var id in MonsterCommon.A_STRATEGY_ID)
		{
			WindowSelectButtonSelect btn = new WindowSelectButtonSelect(MessageManager.getInstance().getMessage(MonsterCommon.A_STRATEGY_MSG_ID[id]), _cbSelect, id, null);
			// Pre-checks the button whose id equals the strategy passed in.
			btn.m_bCheck = id == strategyId;
			
			aBtnList.Add(btn);
		}
		
		_changeSymbolName = "OperationsSelectWinMc";
		construct(parent, MessageManager.getInstance().getMessage(695), new System.Collections.ArrayList(), aBtnList);
		
		setStrategyIcon(aBtnList);
		
		InputManager.getInstance().addMouseCallback(
			this,
			0,
			null,
			null,
			_cbMouseUp,
			_cbMouseDown,
			0
		);
	}
	
	public int m_selectId
	{ 
		get { return _selectId; }
	}
	
	protected void _cbSelect(int retId)
	{
		_selectId = retId;        
	}
	
    public override void release()
    {
        // Removes the mouse callback registered in the constructor, then closes any open popup,
        // before the base release.
        InputManager.getInstance().delMouseCallback(this);
        
        if(_strategyWindowDetail != null)
		{
			_strategyWindowDetail.release();
		}
		
		_strategyWindowDetail = null;
        
		base.release();
    }
	
	private void setStrategyIcon(List<WindowSelectButtonBase> btnList)
	{
		for(int i=0; i<6; ++i)
		{
			WindowSelectButtonSelect btn = btnList[i] as WindowSelectButtonSelect;
			
			MovieClip btnMc = _mc.getChildByTree("WindowMc.Btn" + (i + 1)) as MovieClip;
			
			// The icon label is picked by the button's m_selectId, so it follows the strategy id
			// rather than the button's position.
			ZnUtils.StopLabel(btnMc.getChildByTree("iconMc"), MonsterCommon.A_STRATEGY_ICON_LABEL[btn.m_selectId]);
		}
	}
	
	private bool _cbMouseDown(CEvent e)
	{
		AsPoint pos = InputManager.getInstance().getPoint();
		
		for(int i=0; i<MonsterCommon.A_STRATEGY_ID.Length; ++i)
		{
			// Buttons with no details clip, or whose clip is not under the pointer, are skipped.
			MovieClip detailsBtnMc = _mc.getChildByTreeNullable("WindowMc.Btn" + (i + 1) + ".DetailsBtnMc") as MovieClip;
			if(detailsBtnMc == null || !AScomp.hitTestPoint(detailsBtnMc, pos.x, pos.y))
			{
				continue;
			}
			
			// Releases any open popup first, so only one exists at a time.
			if(_strategyWindowDetail != null)
			{
				_strategyWindowDetail.release();
			}
			
			_strategyWindowDetail = new MonsterStrategyWindowDetail(_parent, MonsterCommon.A_STRATEGY_ID[i], detailsBtnMc);
			break;
		}
		
		return false;
	}
	
	private bool _cbMouseUp(CEvent e)
	{
		if(_strategyWindowDetail != null)
		{
			_strategyWindowDetail.release();
		}
		
		_strategyWindowDetail = null;

		return false;
	}
}


class MonsterStrategyWindowDetail
{
	MovieClip _mc;
	DisplayObjectContainer _parent;
	
	readonly int _strategyId;
	DisplayObject _mcPosCorrection;

	public MonsterStrategyWindowDetail(DisplayObjectContainer parent, int strategyId, DisplayObject mcPosCorrection = null)
	{
		_parent = parent;
		_strategyId = strategyId;
		_mcPosCorrection = mcPosCorrection;
		
		// If the file is already loaded the popup is built now; otherwise _createWindow runs from
		// the load callback.
		if(!ResourceManager.getInstance().isLoaded("UserInterface/UI_Status.swf"))
		{
			ResourceManager.getInstance().load(
				"UserInterface/UI_Status.swf",
				_cbLoaded
			);
		}
		else
		{
			_createWindow();
		}
	}
	
	public MovieClip m_mc
	{
		get{ return _mc; }
	}
	
	private void _cbLoaded(ResourceManager.IResourceLoader loader)
	{
		_createWindow();
	}
	
	private void _createWindow()
	{
		// release clears _parent, so if the popup was closed before loading finished, no window is
		// created.
		if(_parent == null)
		{
			return;
		}
		
		_mc = ResourceManager.getInstance().createResource("abilityWindowMc", "UserInterface/UI_Status.swf");
		_parent.addChild(_mc);
		
		TextControl.setIdText(_mc.getChildByTree("TypeTextMc.textDt"), 59, false, true);
		TextControl.setIdText(_mc.getChildByTree("NameTextMc.textDt"), MonsterCommon.A_STRATEGY_MSG_ID[_strategyId], false, true);
		TextControl.setIdText(_mc.getChildByTree("DetailsTextMc.textDt"), MonsterCommon.A_STRATEGY_DETAIL_MSG_ID[_strategyId], false, true);
		
		if(_mcPosCorrection != null)
		{
			AsPoint pos = new AsPoint();
			// Aligns the popup's right edge with the button's x; for example, tx 100 and width 240
			// give -140, which is clamped to 0.
			pos.x = _mcPosCorrection.getFullMatrix().tx - _mc.width;
			
			if(pos.x < 0)
			{
				pos.x = 0;
			}
			// Centres the popup vertically on the button; for example, ty 300, button height 40
			// and popup height 200 give 300 + 20 - 100 = 220.
			pos.y = _mcPosCorrection.getFullMatrix().ty + _mcPosCorrection.height * 0.5f - _mc.height * 0.5f;
			if(pos.y < 0)
			{
				pos.y = 0;
			}
			
			this.setPos(pos);
		}
	}
	
	public void release()
	{
		ZnUtils.removeParent(_mc);
		
		_mc = null;
		_mcPosCorrection = null;
		_parent = null;
	}
	
	public void setPos(AsPoint pos)
	{
		_mc.x = pos.x;
		_mc.y = pos.y;
	}
}
