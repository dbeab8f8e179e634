/// <summary>
/// A button that keeps a bool check state and shows it as the visibility of the child clip
/// "checkIcon". The constructor sets the starting state, a click flips the state before base click
/// handling runs, and check sets the state directly without going through a click.
/// </summary>
public class MonsterSynthesizeCheckButton : ButtonBase
{
    public bool     m_bCheck { get; private set; }
    

    public MonsterSynthesizeCheckButton( pumpkin.display.DisplayObject dispObj , ZnCallback.ButtonCallback clickFunc , bool bCheck , int textId = -1 ) : base( dispObj , clickFunc , null , null , null )
    {
        if( textId != -1) TextControl.setIdText( _movie.getChildByTree( "textMc.textDt" ) , textId , false, true );
        // _toggle inverts the state, so it starts from the opposite of bCheck.
        m_bCheck = !bCheck;
        _toggle();
    }

    protected sealed override void  _clickMouse( AsPoint pt)
    {
        m_bCheck = !m_bCheck;
        base._clickMouse( pt );

        _movie.getChildByName( "checkIcon" ).visible = m_bCheck;

    }

    public void check( bool bEnable )
    {
        m_bCheck = bEnable;
        _movie.getChildByName( "checkIcon" ).visible = m_bCheck;
    }

    
    void _toggle()
    {
        m_bCheck = !m_bCheck;
        _movie.getChildByName( "checkIcon" ).visible = m_bCheck;
    }
}
