/*
 * Starts each given icon falling with a staggered delay and reports when all have landed. The base
 * class passes its newly created icons to setIcon, calls start, and then calls control repeatedly.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class SkillSynthesizeDirectFall : ISkillSynthesizeDirect
{
    public event Action m_monsterFallEnded = ()=>{} ;

    private static readonly int _FALL_INTERVAL = ASutil.Calc15FrameRateTo(1);

    private bool _bStart;
    private List<SynthesizeIcon> _iconList = new List<SynthesizeIcon>();

    public SkillSynthesizeDirectFall() {
    }

    public void release() {
        m_monsterFallEnded = null;
        _iconList = null;
    }

    public void control()
    {
        // The end event fires once, because _bStart is cleared; an empty list ends on the first
        // call after start.
        if ( _bStart == false ) {
            return;
        }

        // m_bFallがfalseになったら全員着地したということなので演出終わり.
        bool bEnd = true;
        for ( int i = 0; i < _iconList.Count; ++i ) {
            SynthesizeIcon icon = _iconList[ i ];
            if ( icon.m_bFall == true ) {
                bEnd = false;
                break;
            }
        }

        if ( bEnd ) {
            _bStart = false;
            m_monsterFallEnded();
        }
    }

    public void enable( bool bEnable ) {
    }

    public void start()
    {
        _bStart = true;
    }

    public void setIcon( SynthesizeIcon baseIcon, SynthesizeIcon addIcon, List<SynthesizeIcon> list ) {

        if ( _iconList == null ) {
            _iconList = new List<SynthesizeIcon>();
        }else {
            _iconList.Clear();
        }

        _iconList.AddRange( list );

        // 降り時間計算
        int wait = 0;
        _iconList.ForEach( (icon) =>
        {
            icon.m_bVisible = true;
            icon.setFall( wait );
            icon.control();
            wait += _FALL_INTERVAL;
        });
    }

    public void skip() {
    }
}
