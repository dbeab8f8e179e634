/*
 * Shows a single decide button in the second command slot of the action-select clip and enables it
 * only when four flags are all true. Menu events set the palette and physical-attack flags, open()
 * sets the opened flag once the in-animation ends, and the inherited m_bEnabled supplies the
 * fourth. Every change to these flags goes through _updateButton. A click on the button, an
 * OpenActionSkillMenuCommandEvent, or a gauge update with m_bForceOut all go through _forceClose,
 * which clears the opened flag before the out-animation plays.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class MultiUIActionMenuPhysical : MultiUIContainer
{
	private MovieClip _selectActionMc = null;
	private InStayOutClip _isoClip = null;
	private ButtonManager _buttonManager = null;
	private ButtonBase _button = null;
	private bool _bEnableCommandPalette = false;
	private bool _bOpened = false;
	private bool _bCanPhysicalAttack = false;
	
	public MultiUIActionMenuPhysical( MultiUIEvent.IMultiUIEventTrigger trigger, DisplayObjectContainer parent ) : base( trigger )
	{
		// The manager starts disabled and turns on only when _updateButton sees all four flags
		// true.
		_buttonManager = new ButtonManager();
		_buttonManager.initialize( MultiUIConfig.INPUT_LEVEL );
		_buttonManager.enable( false );

		_selectActionMc = ResourceManager.getInstance().createResource( "SelectActionMc", MultiUIConfig.UI_MultiParade );
		ZnUtils.StopLabel( _selectActionMc, "stay" );
		parent.addChild( _selectActionMc );

		_isoClip = new InStayOutClip( ResourceManager.getInstance().createResource( "commandDecisionBtnMc", MultiUIConfig.UI_MultiParade ), true );
		( _isoClip.m_mc as DisplayObjectContainer ).getChildByTree( "SkillNameMc" ).visible = false;
		
		(_selectActionMc.getChildByTree( "btnMc.commandBtn2" ) as DisplayObjectContainer).addChild( _isoClip.m_mc );
		
		_button = _buttonManager.createButton( ( _isoClip.m_mc as DisplayObjectContainer ).getChildByTree( "btn" ),
		                                      delegate( ButtonBase b, AsPoint p )
		   {
				// The handler closes first, so the button is already disabled by the time
				// DecideActionEvent is fired.
				_forceClose();
				fireEvent( new MultiUIEvent.DecideActionEvent() );
		   }, null, null );

		
		TextControl.setIdText( ( _button.getMc() as DisplayObjectContainer ).getChildByTree( "textMc.textDt" ), 9 );
	}
	
	public override void release()
	{
		// _forceClose must run before the fields below are released, because it calls
		// _updateButton and reads _isoClip.
		_forceClose();

		if( _isoClip != null ) _isoClip.release();
		_isoClip = null;
		
		if( _button != null ) _button.release();
		_button = null;
		
		if( _buttonManager != null ) _buttonManager.finalize();
		_buttonManager = null;
		
		_selectActionMc = ZnUtils.removeParent( _selectActionMc );

		 
		base.release();
	}
	
	public override bool onEvent( MultiUIEvent.IMultiUIEvent e )
	{
		if( e is MultiUIEvent.OpenActionSkillMenuCommandEvent ){
			_forceClose();
		}
		else if( e is MultiUIEvent.EnableCommandPaletteEvent ){
			_bEnableCommandPalette = ( e as MultiUIEvent.EnableCommandPaletteEvent ).m_bEnable;
			_updateButton();
		}
		else if( e is MultiUIEvent.UpdateActionGaugeEvent ){
			if( ( e as MultiUIEvent.UpdateActionGaugeEvent ).m_bForceOut ) _forceClose();
		}
		else if( e is MultiUIEvent.UpdateCanPhysicalAttackEvent ){
			_bCanPhysicalAttack = ( e as MultiUIEvent.UpdateCanPhysicalAttackEvent ).m_bCanPhysicalAttack;
			_updateButton();
		}
		
		return base.onEvent( e );
	}
	
	
	public override bool m_bEnabled {
		get { return base.m_bEnabled; }
		set
		{
			base.m_bEnabled = value;
			_updateButton();
		}
	}
	
	
	
	public void open()
	{
		// If the clip can't play its in-animation now, nothing happens. _bOpened becomes true only
		// in the completion callback, so the button stays disabled while the clip animates in.
		// After that, TargetSelectWaitEvent is fired with -1.
		if( _isoClip.m_bCanInAnim ){
			_isoClip.startIn( delegate( InStayOutClip i ){
				_bOpened = true;
				_updateButton();
				fireEvent( new MultiUIEvent.TargetSelectWaitEvent( -1 ) );
			}, false );
		}
	}
	
	
	private void _forceClose()
	{
		_bOpened = false;
		_updateButton();
		
		if( _isoClip.m_bCanOutAnim ){
			_isoClip.startOut( null, true );
		}
	}
	
	private void _updateButton()
	{
		// Example: with the palette enabled, physical attack allowed and m_bEnabled true, but
		// open() still animating, the result is false, so both the manager and the button stay
		// off.
		bool bEnable = ( m_bEnabled && _bEnableCommandPalette && _bOpened && _bCanPhysicalAttack );
		if( _buttonManager != null) _buttonManager.enable( bEnable );
		if( _button != null ) _button.enable( bEnable );
	}
}
