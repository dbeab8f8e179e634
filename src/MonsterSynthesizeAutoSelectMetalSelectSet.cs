/*
 * Builds a group of check buttons from child clips named metalSelect1Btn, metalSelect2Btn and so
 * on under a root clip, and shows which metal-select type is chosen by checking one button and
 * unchecking the rest. setup scans the clips, turns each zero-based position into an enum key,
 * registers the buttons with ButtonManager, gives each button its saved id and sets its label. A
 * click goes from the button's m_id through convertFromSavedId to the m_buttonClicked event.
 * release deletes the buttons and drops the subscribers, so setup comes first and release last.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterSynthesizeAutoSelectMetalSelectSet
{
    /// <summary>
    /// Keys are enum values cast from the zero-based scan position. setup replaces this whole map.
    /// </summary>
    private Dictionary<MonsterSynthesizeAutoSelectMetalSelect , CheckButton> _buttonMap = new Dictionary< MonsterSynthesizeAutoSelectMetalSelect , CheckButton >();

    /// <summary>
    /// Holds no bool of its own: the checked state exists only as the visibility of the child clip
    /// "checkIconMc".
    /// </summary>
    private class CheckButton : ButtonBase
    {
        public CheckButton( pumpkin.display.DisplayObject dispObj , ZnCallback.ButtonCallback clickFunc ) : base( dispObj , clickFunc , null , null , null )
        {
        }


        public void check()
        {
            movie.getChildByName( "checkIconMc" ).visible = true; 
        }
         public void uncheck()
        {
                movie.getChildByName( "checkIconMc" ).visible = false; 
        }
    }


    /// <summary>
    /// Starts as a no-op lambda so it can be raised without a null check while nothing has
    /// subscribed.
    /// </summary>
    public event System.Action< MonsterSynthesizeAutoSelectMetalSelect > m_buttonClicked = _ => {};

    void _onButtonClicked( int id ){
    // id is the saved id that setup stored on the button, turned back into the enum before the
    // event is raised.
    m_buttonClicked( MonsterSynthesizeAutoSelectMetalSelectHelper.convertFromSavedId( id ));
}

void _buttonClicked( ButtonBase btn , AsPoint pos )
{
    _onButtonClicked( btn.m_id );
}

public void release()
{
    // ToList snapshots the values before each button is deleted. The map is then cleared and the
    // subscribers are dropped.
    _buttonMap.Values.ToList().ForEach( p => 
    {
        ButtonManager.getInstance().delButton( p , true );
    });
    _buttonMap.Clear();
    m_buttonClicked = null;
}

public void setup( pumpkin.display.MovieClip rootMc )
{
    TextControl.setIdText(rootMc.getChildByTree("SelectTitleMc.textDt"), 2455, false, true);

    // ボタンをまとめて登録
    var dispObjMap = new Dictionary< int , pumpkin.display.MovieClip >();
    // nowIndex is the zero-based key and enum value; nowNameIndex is the one-based name suffix. So
    // key 0 pairs with metalSelect1Btn.
    int nowIndex = 0;
    int nowNameIndex = 1;

    // Stops at the first missing name. If metalSelect3Btn is absent, metalSelect4Btn is never
    // looked at, even if it exists.
    while( true ){
        var dispObj = rootMc.getChildByNameNullable( $"metalSelect{nowNameIndex}Btn" ) as pumpkin.display.MovieClip;
        if( dispObj == null )break;
        dispObjMap[ nowIndex ] = dispObj;
        ++nowIndex;
        ++nowNameIndex;                                 
    }

    // Casting the int key to the enum pairs the clips in order with enum values 0, 1, 2 and
    // upward.
    _buttonMap = dispObjMap
               .Select( p => new { type = ( MonsterSynthesizeAutoSelectMetalSelect )p.Key , button = new CheckButton( p.Value , _buttonClicked )})
               .ToDictionary( p => p.type , p => p.button ); 
    
    _buttonMap.Values.ToList().ForEach( p => 
    {
        ButtonManager.getInstance().addButton( p , 0 , false );
    });

    // setId has to run before the label step below, because that step reads m_id back.
    _buttonMap.ToList().ForEach( p => 
    {
        p.Value.setId( MonsterSynthesizeAutoSelectMetalSelectHelper.toSavedId( p.Key ));
    });

    // The message id comes from a round trip: enum, to saved id, back to enum.
    _buttonMap.Values.Select( p => new { textDt = p.movie.getChildByTree( "textMc.textDt" ) , msgId = MonsterSynthesizeAutoSelectMetalSelectHelper.getMessageId( MonsterSynthesizeAutoSelectMetalSelectHelper.convertFromSavedId( p.m_id ))})
                    .ToList().ForEach( p => 
                    {
                        TextControl.setIdText( p.textDt , p.msgId , false, true );
                    });
}

public void enable( bool bEnable )
{
    _buttonMap.Values.ToList().ForEach( p => p.enable( bEnable ));
}

public void updateButtonCheck( MonsterSynthesizeAutoSelectParameter parameter )
{
    // The dictionary indexer throws KeyNotFoundException if the chosen type has no button.
    _buttonMap[ parameter.m_metalSelectType ].check();
    _buttonMap.Where( p => p.Key != parameter.m_metalSelectType ).Select( p => p.Value ).ToList().ForEach( p => p.uncheck() );
}


}
