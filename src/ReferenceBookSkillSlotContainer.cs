/*
 * Binds one skill slot's movie clips and text fields inside a reference book display container for
 * use through HelperSkillSlot.ISkillSlotContainer. createContainers makes one container per slot 1
 * to 4, and each looks up its clips by name when constructed.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;


/// <summary>
/// スキルスロットの表示用コンテナ
/// </summary>
public class ReferenceBookSkillSlotContainer : HelperSkillSlot.ISkillSlotContainer
{
    private const string _PREFIX = "skillName";
    private const string _SUFFIX = "Mc";


    public static List< HelperSkillSlot.ISkillSlotContainer > createContainers( DisplayObjectContainer objectContainer )
    {
        List< HelperSkillSlot.ISkillSlotContainer > list = new List< HelperSkillSlot.ISkillSlotContainer >( 4 );
        
        // Slots are numbered from 1, so slot 2 looks up the child named "skillName2Mc".
        for( int i = 1; i <= 4; ++i )
        {
            list.Add( new ReferenceBookSkillSlotContainer( objectContainer, i ) );
        }

        return list;
    }


    public ReferenceBookSkillSlotContainer( DisplayObjectContainer objectContainer, int slot )
    {
        m_slot      = slot;
        m_skillMc   = objectContainer.getChildByName( _PREFIX + slot + _SUFFIX ) as MovieClip;
        // The seat clip and text fields are only looked up when the slot clip exists; otherwise
        // they stay null and m_bExist is false.
        if( m_bExist )
        {
            m_skillSeatMc   = m_skillMc.getChildByName( "skillSeatMc" ) as MovieClip;
            m_skillTextDt   = m_skillMc.getChildByTree( "textDt"   )   as TextField;
            m_noSkillTextDt = m_skillMc.getChildByTree( "noTextDt" )   as TextField;
        }
    }


    public bool m_bExist { get { return ( m_skillMc != null ); } }


    public int m_slot { get; private set; }

    // 枠のみの表示オブジェクト
    public MovieClip m_skillMc     { get; private set; }
    public MovieClip m_skillSeatMc { get; private set; }

    // レベル表示テキストは参照しないコンテナなので固定でnull
    public TextField m_levelTextField { get { return null;  } }
    public TextField m_skillTextDt { get; private set; }
    public TextField m_noSkillTextDt { get; private set; }






    public void reset()
    {
        // Restores the default look: seat visible and stopped on the skill1 label, both texts
        // empty.
        changeVisibleSeat( true );
        resetText();
    }

    public void resetText()
    {
        if( m_skillTextDt != null ) { TextControl.setText( m_skillTextDt, string.Empty ); }
        if( m_noSkillTextDt != null ) { TextControl.setText( m_noSkillTextDt, string.Empty ); }
    }

    public void changeVisibleSeat( bool bVisible )
    {
        m_skillSeatMc.visible = bVisible;

        // The seat clip is stopped on the "skill1" label every time its visibility changes,
        // whether shown or hidden.
        ZnUtils.StopLabel( m_skillSeatMc, "skill1" );
    }
}
