/*
 * Shows a panel listing the levels of one event below a decorated copy of its event bar. The
 * constructor adds the panel to the parent, fills the scroll list, starts the in-animation and
 * binds the back key to the close button. close disables input and plays the out-animation.
 * release unregisters the buttons, releases the parts and detaches the panel.
 */
using System.Collections.Generic;

using pumpkin;
using pumpkin.events;
using pumpkin.display;

using Hashtable = System.Collections.Hashtable;

public class ParadeEventListSub : ScrollViewBase {
    private InStayOutClip   _instayout = null;
    private MovieClip       _mc = null;
    private ButtonBase      _btnClose = null;
    private ParadeEventBar  _bar = null;
    private AndroidBackKey  _backkey = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ParadeEventListSub( DisplayObjectContainer parent, ProfileEventList profile, List<ProfileEventLevel> aLevel, ParadeEventListView.callbackEventDetail callbackEventDetail, CallbackFunc cbTouch )
    {
        _mc = ResourceManager.getInstance().createResource( "eventSeedListSubMc", "UserInterface/UI_ParadeEvent.swf" );
        parent.addChild( _mc );

        _inputPrio = ParadeEventListView.INPUT_SCROLL;
        // Called explicitly, after _inputPrio is set, because this constructor uses the
        // parameterless base constructor.
        construct( _mc.getChildByTree("eventSubMc.listMc"), cbTouch );


        foreach( ProfileEventLevel level in aLevel )
        {
            ParadeEventItemSub item = new ParadeEventItemSub( profile, level );
            // A row is disabled when isParadeLimitNG rejects its stamina cost.
            item.enable( !ParadeEventListView.isParadeLimitNG( level.m_stamina ) );
            _addItem( item );
        }

        _btnClose = ButtonManager.getInstance().createButton(_mc.getChildByTree("eventSubMc.backBtn"), _cbClose);
		TextControl.setIdText( _mc.getChildByTree("eventSubMc.backBtn.textMc.textDt"), 3, false, true);
		// The close button stays disabled until the in-animation finishes.
		_btnClose.enable(false);

        _instayout = new InStayOutClip( _mc, false );
        _instayout.startIn((InStayOutClip isoClip ) => { 
			_btnClose.enable( true );
        });

        MovieClip listMc = ResourceManager.getInstance().createResource( "eventSeedListBaseBtn", "UserInterface/UI_ParadeEvent.swf" );
        (_mc.getChildByTree( "eventSubMc.eventSeedListBaseBtnNull" ) as DisplayObjectContainer).addChild( listMc );
        _bar = new ParadeEventBar( listMc, profile, callbackEventDetail, true );
        _bar.setImage();

        // Registered with ButtonManager here and removed from it in release.
        if( _bar.m_btnDetail != null ) { ButtonManager.getInstance().addButton( _bar.m_btnDetail ); }

        _backkey = new AndroidBackKey( this );
		_backkey.addBackKeyButton( _btnClose );
    }

	public bool		m_btnCloseEnable { get { return _btnClose != null ? _btnClose.isEnable() : false;}}
	public bool		bEnd { get { return _instayout.m_bEnd; } }

	public override void release()
	{
        if( _backkey != null ) { _backkey.release(); }
        _backkey = null;

        if( _bar != null )
        {
            // The detail button is taken out of ButtonManager before the bar releases it.
            if( _bar.m_btnDetail != null ) { ButtonManager.getInstance().delButton( _bar.m_btnDetail, true ); }
            _bar.release();
        }
        _bar = null;

        if( _instayout != null ) { _instayout.release(); }
        _instayout	= null;
		
		if( _btnClose != null )
		{
			ButtonManager.getInstance().delButton(_btnClose, true);
			_btnClose.release();
		}
		_btnClose = null;

		ZnUtils.removeParent( _mc );
		_mc = null;

		base.release();
	}

	public override void enable(bool bEnable)
	{
		if( bEnable == true )
		{
			// The cast holds because only ParadeEventItemSub rows are added; each ends its pending
			// touch before the list is re-enabled.
			foreach( ParadeEventItemSub item in _aItem )
			{
				item.touchEnd();
			}
		}

		_btnClose.enable( bEnable );
        if( _bar.m_btnDetail != null ) { _bar.m_btnDetail.enable( bEnable ); }

		base.enable( bEnable );
	}

	public void close()
	{
		enable( false );
		// Input is disabled first so nothing can be pressed during the out-animation.
		_instayout.startOut( null );
	}

	/// <summary>
	/// 終了クリックコールバック
	/// </summary>
	private void _cbClose( ButtonBase btn, AsPoint pos )
	{

		close();
	}
}
