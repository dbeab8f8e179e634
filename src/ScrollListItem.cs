/*
 * Displays one row of up to six reference book entries in the slot clips list1 to list6 and
 * reports which entry was touched. After setup, _afterLoad fills each slot from _aMons by index,
 * creating a monster icon for each visible entry, and _inRange and _outOfRange attach and detach
 * those icons as the row scrolls. Touch handling maps the hit slot back to its entry and exposes
 * it through m_selectInfo until touchEnd clears it.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

public class ScrollListItem : ScrollViewItemBase
{
    
    private int _cnt;
    private float _itemSize;
    private bool _bLoadEnd;
    private ArrayList   _aMons;
    private ArrayList   _aIcon;
    private ArrayList   _aHitMc;
    private ReferenceBookInfoBase _selectInfo;    
    private int ICON_SIZE = 106;
    private int ITEM_MAX = 6;
    
	public ScrollListItem( ArrayList aMons )
        : base( ResourceManager.getInstance().createResource( "ReferenceListItem" , ReferenceBookMain._SWF_FILE_NAME ) )
    {
        // _bLoadEnd starts true and _afterLoad sets it false, so control only polls loadEndCheck
        // after setup.
        _bLoadEnd = true;

        _itemSize = 0;
        // The row's scroll size is the height of the first slot's button.
        _itemSize = ( _mc.getChildByTree( "list1.listBtn1" ) as MovieClip ).height;

        _aMons = aMons;
        _aIcon = new ArrayList();
        _aHitMc = new ArrayList();
    }
    public override void release()
    {
        base.release();

        foreach( MonsterImageIcon icon in _aIcon )
        {
            if( icon != null )
            {
                icon.release();
            }
        }
        _aIcon = null;
    }
    public override void control()
    {
        base.control();

        if( _bLoadEnd == false )
        {
            loadEndCheck();
        }
    }

    protected override bool _touch()
    {
        bool value = false;

        AsPoint point = InputManager.getInstance().getPoint();
        _selectInfo = null;
        // _aHitMc holds only slots that have an entry, added in slot order, so index i here is
        // also the entry's index in _aMons.
        for( int i = 0; i < _aHitMc.Count; i++ )
        {
            MovieClip mc = _aHitMc[ i ] as MovieClip;
            if( AScomp.hitTestPoint( mc, point.x, point.y ) == true )
            {
                ReferenceBookInfoBase info = _aMons[ i ] as ReferenceBookInfoBase;
                // A hit on an obscured entry ends the search without selecting anything, so the
                // touch reports false.
                if( info.m_bIsHatena == false )
                {
                    _selectInfo = info;
                    value = true;
                }
                break;
            }
        }

        return value;
    }

    protected override bool _longTouch()
    {
        return false;
    }

    protected override bool _touchDown()
    {
        return false;
    }

    // === セットアップ後呼び出し ===
    protected override void _afterLoad()
    {
        _bLoadEnd = false;

        for( int i = 0; i < ITEM_MAX; i++ )
        {
            MovieClip mc = _mc.getChildByName( "list" + ( i + 1 ) ) as MovieClip;
            mc.getChildByName( "accessAnimMc" ).visible = false;

            // Every slot adds exactly one _aIcon element, null for obscured or empty slots, so
            // _aIcon index i belongs to slot clip list(i+1).
            if( _aMons.Count > i )
            {
                ReferenceBookInfoBase info = _aMons[ i ] as ReferenceBookInfoBase;

                _aHitMc.Add( mc );
                TextControl.setText( mc.getChildByTree( "listBtn1.textMc.textDt" ), info.m_name );
                
                mc.getChildByTree( "listBtn1.newIconMc" ).visible = false;

                if( info.m_bIsHatena )
                {
                   
                    // Obscured entries still show their name text but get no icon and cannot be
                    // selected in _touch.
                    ZnUtils.StopLabel( mc, "Obscure" );

                    _aIcon.Add( null );

                }
                else
                {
                    MonsterImageIcon icon = new MonsterImageIcon( info.m_id
                       );

                    icon.setIconSize( ICON_SIZE );
                    icon.setIconCenter();

                    mc.getChildByTree( "listBtn1.newIconMc" ).visible = info.m_bIsNew;

                    _aIcon.Add( icon );
                   
                    ZnUtils.StopLabel( mc, "Normal" );
                }
 
            }
            else
            {
                ZnUtils.StopLabel( mc, "Hide" );

                _aIcon.Add( null );
            }
        }
        base._afterLoad();

    }

    // === 画面外・外行き ===
    protected override void _outOfRange()
    {
        foreach( MonsterImageIcon icon in _aIcon )
        {
            if( icon != null )
            {
                icon.setParent( null );
            }
        }
    }
    protected override void _inRange()
    {
        for( int i = 0; i < ITEM_MAX; i++ )
        {
            MovieClip mc = _mc.getChildByName( "list" + ( i + 1 ) ) as MovieClip;
           
            // Only slots with an icon are reattached; each goes under the listBtn1.monsters
            // container of its own slot.
            if( i < _aIcon.Count && _aIcon[ i ] != null )
            {
                MonsterImageIcon icon = _aIcon[ i ] as MonsterImageIcon;
                icon.setParent( mc.getChildByTree( "listBtn1.monsters" ) as DisplayObjectContainer );
            }
            
        }
    }

    private void loadEndCheck()
    {
        for( int i = 0; i < _aIcon.Count; i++ )
        {
            MonsterImageIcon icon = _aIcon[ i ] as MonsterImageIcon;
            MovieClip mc = _mc.getChildByName( "list" + ( i + 1 ) ) as MovieClip;
            // _cnt persists between calls and grows by one per call for each slot whose icon has
            // loaded and whose accessAnimMc is visible; loading is treated as finished once it
            // equals the number of slots.
            if( icon != null &&
                icon.m_bLoaded == true &&
                mc.getChildByName( "accessAnimMc" ).visible == true )
            {
                _cnt++;
            }
        }
        if( _cnt == _aIcon.Count )
        {
            _bLoadEnd = true;
        }
    }

    public void touchEnd()
    {
        _selectInfo = null;

        // Clears the selection before notifying the base class through _touchEnd.
        _touchEnd( this );
    }

    protected override float _getScrollSize()
    {
        return _itemSize;
    }
    
    public ReferenceBookInfoBase m_selectInfo
    {
        get { return _selectInfo; }
    }
}
