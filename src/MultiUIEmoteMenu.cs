/*
 * Builds an emote palette from the user's emote set list, with one button per emote that finds a
 * numbered emotesNBtn slot; pressing a button fires DecideEmoteEvent with that emote's id.
 * _openClose plays the list clip's in and out animations in response to
 * OpenActionSkillMenuCommandEvent, CloseEmoteMenu and EnableEmoteMenuEvent. Buttons are active
 * only when the list is opened, m_bEnabled is true and the last enable event allowed them.
 */
using UnityEngine;
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class MultiUIEmoteMenu : MultiUIContainer
{
	private MovieClip _emotesSetMc = null;
	private InStayOutClip _isoClip = null;
	private ButtonManager _buttonManager = null;
	private List<ButtonBase> _buttonList = new List<ButtonBase>();
	
	private bool _bOpened = false;
	
	private bool _bButtonEnabled = false;
	
	public MultiUIEmoteMenu( MultiUIEvent.IMultiUIEventTrigger trigger, DisplayObjectContainer parent, MultiBattleParam battleParam ) : base( trigger )
	{
		_buttonManager = new ButtonManager();
		_buttonManager.initialize( MultiUIConfig.INPUT_LEVEL );
		
		_emotesSetMc = ResourceManager.getInstance().createResource( "EmotesSetMc", MultiUIConfig.UI_MultiParade );
		parent.addChild( _emotesSetMc );
		ZnUtils.StopLabel( _emotesSetMc, "stay" );
		
		_isoClip = new InStayOutClip( ( _emotesSetMc.getChildByTree( "emotesListMc" ) as DisplayObjectContainer ), false );
		
		
		List<int> aEmoteId = ProfileSystem.m_profileUser.searchMultiEmoteSetList( 1 ).m_aIdList;
		
		
		// pos advances only when a slot is found, so once a slot is missing every later id misses
		// too, and button i always maps to aEmoteId[i]. For example, six ids and four slots give
		// four buttons for the first four ids.
		int pos = 1;
		aEmoteId.ForEach( id => {
			DisplayObject mc = ( _isoClip.m_mc as DisplayObjectContainer ).getChildByTreeNullable( string.Format( "emotes{0}Btn", pos ) );
			if( mc != null ){
				MultiEmoteParam param = MultiEmoteManager.getInstance().getParamById( id );
				Bitmap stampBmp = battleParam.m_emoteBmpManager.createLoadedBitmap( "stamp/btn/" + param.m_fileName );
				
				( (mc.getChildByName( "stampBtnIconNull" ) as MovieClip) as DisplayObjectContainer ).addChild( stampBmp );
				
				_buttonList.Add( new ButtonBase( mc, delegate( ButtonBase b, AsPoint p ){
					fireEvent( new MultiUIEvent.DecideEmoteEvent( aEmoteId[_buttonList.IndexOf(b)] ) );
				}, null, null, null ) );				       
				pos++;
			}
		});
		
		_buttonList.ForEach( a => _buttonManager.addButton( a, MultiUIConfig.INPUT_LEVEL, false ) );
		
		// This runs while _bButtonEnabled is still false, so the buttons start disabled and the
		// list starts closed.
		_updateButton();
		_openClose( false );
	}
	
	public override void release()
	{
		base.release();
		
		_buttonList.ForEach( a => a.release() );
		_buttonList.Clear();
		if( _buttonManager != null ) _buttonManager.finalize();
		_buttonManager = null;
		
		if( _isoClip != null ) _isoClip.release();
		_isoClip = null;
	}
	
	
	public override bool m_bEnabled {
		get { return base.m_bEnabled; }
		set
		{
			base.m_bEnabled = value;
			_updateButton();
		}
	}
	
	
	public override bool onEvent( MultiUIEvent.IMultiUIEvent e )
	{
		if( e is MultiUIEvent.OpenActionSkillMenuCommandEvent ) _openClose( true );		// 再開
		else if( e is MultiUIEvent.CloseEmoteMenu ) _openClose( false );
		else if( e is MultiUIEvent.EnableEmoteMenuEvent ){
			_bButtonEnabled = ( e as MultiUIEvent.EnableEmoteMenuEvent ).m_bEnable;
			
			// A false value only disables the buttons; it does not close the list.
			if( _bButtonEnabled ){
				_openClose( _bButtonEnabled );
			}
			
			_updateButton();
		}
		
		return base.onEvent( e );
	}
	
	// 状態の切り替え
	private void _openClose( bool bOpen )
	{
		_bOpened = bOpen;

		
		// Opening enables the buttons only after the in-animation ends, while closing disables
		// them before the out-animation starts. If the clip can't animate in the requested
		// direction, only _bOpened changes here.
		if( _bOpened && _isoClip.m_bCanInAnim ){
			_isoClip.startIn( delegate( InStayOutClip isoc ){
				_updateButton();
			}, false );
		}
		else if( (_bOpened == false) && _isoClip.m_bCanOutAnim ){
			_updateButton();
			_isoClip.startOut( null, true );
		}
	}

	// ボタンの状態を更新
	private void _updateButton()
	{
		// Returns early once release() has nulled the manager, so later calls do nothing.
		if( _buttonManager == null ) return;
		
		bool bEnable = _bOpened && m_bEnabled && _bButtonEnabled;
		_buttonManager.enable( bEnable );
		
		_buttonManager.forEach( b => b.enable( bEnable ) );
	}
}
