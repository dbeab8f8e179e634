/*
 * Base for list screens. It builds the "ReferenceList" clip, a back button also bound to the
 * Android back key, and a simple phase flow. Phase none moves to 2; the "in" animation moves to 3
 * once it reaches "stay"; the back button disables the grand menu and moves to 4; out moves to 5.
 * Subclasses fill _scrollList and extend initialize.
 */
using pumpkin.display;
using UnityEngine;

public class ListBaseView2 : BaseView
{
	protected MovieClip _baseMc = null;
	protected ScrollList _scrollList = null;

	protected ButtonBase _backBtn = null;

    private AndroidBackKey _backkey = null;

	
	//******************************************************************************
	// setup
	//******************************************************************************
	public ListBaseView2()
	{
		// initialize is virtual, so a subclass override runs here, before the subclass constructor
		// body, while the subclass's field initializers have already run.
		initialize();
	}
	
	public override void release()
	{
        if (_backkey != null)
        {
            this._backkey.release();
        }
        this._backkey = null;

		if( _backBtn != null )
		{
			ButtonManager.getInstance().delButton( _backBtn, true );
			_backBtn = null;
		}

		// The clip is removed and cleared only if it is still attached to a parent.
		if( _baseMc != null && _baseMc.parent != null )
		{
			(_baseMc.parent).removeChild( _baseMc );
			_baseMc = null;
		}
		base.release();
	}
	public override bool control()
	{
        return base.control();
	}

	
	public virtual void enableButton(bool bEnable)
	{
		if( _backBtn != null )
		{
			_backBtn.enable( bEnable );
		}
	}

	public AsPoint getBackButtonCenterPos()
	{
		// Global top-left of the back button plus half its size gives the centre: at (100, 50)
		// with size 80x40 it returns (140, 70).
		AsPoint ret = new AsPoint(_backBtn.getMc().localToGlobal(new Vector2()));
		ret.x += _backBtn.getMc().width/2;
		ret.y += _backBtn.getMc().height/2;

		return ret;
	}

	
	//******************************************************************************
	// private method
	//******************************************************************************
	protected virtual void initialize()
	{
		_baseMc = ResourceManager.getInstance().createResource( "ReferenceList", ReferenceBookMain._SWF_FILE_NAME );
		addChild( _baseMc );
		_backBtn = ButtonManager.getInstance().createButton(((DisplayObjectContainer)_baseMc).getChildByTree("titleBarMc.backBtn"),
											   new ZnCallback.ButtonCallback( cbClickBackButton ),
											   null, null );

		_setZenText(((DisplayObjectContainer)_baseMc).getChildByTree("titleBarMc.backBtn.textMc.textDt"),
								   MessageManager.getInstance().getMessage(3), "", false, true );

        // Registers the back button with the Android back key handler; release frees the handler.
        this._backkey = new AndroidBackKey(this);
        this._backkey.addBackKeyButton(this._backBtn);
	}

	protected override void _controlNone()
	{
		_step( 2 );
	}
	
	protected override void _stepIn()
	{
		ZnUtils.playLabel(_baseMc, "in" );
	}
	protected override void _controlIn()
	{
		if( AScomp.currentFrameLabel(_baseMc) == "stay" )
		{
			_step( 3 );
		}
	}
	protected override void _stepOut()
	{
	}
	protected override void _controlOut()
	{
		_step( 5 );
	}

	protected override void _stepDestroy()
	{
		base._stepDestroy();
	}
		
	protected virtual void addScrollListItem()
	{}

	protected virtual void cbClickBackButton( ButtonBase btn, AsPoint ps )
	{
		// The grand menu is disabled before leaving; phase 4 then runs the out step.
		ProcessMain.getInstance().m_grandmenu.enable( false );
		_step( 4 );
	}
}
