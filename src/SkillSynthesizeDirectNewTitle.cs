/*
 * Opens the player profile's new-title window on start and raises m_newTitleWindowEnded once the
 * manager reports it finished; it takes no icons, and skip does nothing.
 */
using System;
using System.Collections.Generic;

using pumpkin.display;
using UnityEngine;

public class SkillSynthesizeDirectNewTitle : ISkillSynthesizeDirect
{
    public event Action m_newTitleWindowEnded = ()=>{};

    private DisplayObjectContainer _parent;

    private bool _bStart;

    public SkillSynthesizeDirectNewTitle( DisplayObjectContainer parent ) {
        _parent = parent;
    }

    public void release() {
        _bStart = false;
        _parent = null;
        m_newTitleWindowEnded = null;
    }

    public void control()
    {
        // Polled after start; the event fires once, because _bStart is cleared first.
        if ( _bStart == false ) {
            return;
        }

        if ( PlayerProfileManager.getInstance().newTitleEnd() ) {
            _bStart = false;
            m_newTitleWindowEnded();
        }
    }

    public void enable(bool bEnable)
    {
    }

    public void start()
    {
        _bStart = true;
        PlayerProfileManager.getInstance().openNewTitle( _parent, null );
    }

    public void skip()
    {
    }

    public void setIcon( SynthesizeIcon baseIcon, SynthesizeIcon addIcon, List<SynthesizeIcon> list )
    {
    }
}
